// Stand-in for Tekla Structures' Open API (Tekla.Structures.Drawing): the drawing objects that
// the alignment tool reads and moves. The objects are the open drawing's own, so Select and Modify
// have nothing to read or write, and a change shows at once. A text, mark, symbol or grid line
// label has its point in its view's coordinates and a box centred on it; a view has its origin on
// the sheet and its box at an offset from it.
using System;
using System.Collections.Generic;
using Tekla.Structures.Geometry3d;

namespace Tekla.Structures.Drawing
{
	public class DatabaseObject
	{
		public bool Select()
		{
			return true;
		}

		public bool Modify()
		{
			return true;
		}

		public bool IsSameDatabaseObject(DatabaseObject Other)
		{
			return ReferenceEquals(this, Other);
		}
	}

	public class DrawingObject : DatabaseObject
	{
		internal Drawing Owner;
		internal ViewBase View;
		internal bool Selected;
		internal Point Position;
		private Point _Corner;
		internal double BoxWidth;
		internal double BoxHeight;

		/// <summary>
		/// Places the object at Position, its box's lower-left corner at Position + Corner.
		/// </summary>
		internal void Place(Point Position, Point Corner, double Width, double Height)
		{
			this.Position = Position;
			_Corner = Corner;
			BoxWidth = Width;
			BoxHeight = Height;
		}

		internal RectangleBoundingBox GetBox()
		{
			Point LowerLeft = Position + _Corner;
			return new RectangleBoundingBox(LowerLeft, LowerLeft + new Point(BoxWidth, BoxHeight, 0.0));
		}

		public bool Delete()
		{
			return Owner.Objects.Remove(this);
		}

		public ViewBase GetView()
		{
			return View;
		}
	}

	public abstract class ViewBase : DrawingObject
	{
		/// <summary>
		/// This view's objects of the given types; the sheet's are all of the drawing's.
		/// </summary>
		public DrawingObjectEnumerator GetAllObjects(Type[] Types)
		{
			return new DrawingObjectEnumerator(Owner.Objects.FindAll(delegate(DrawingObject Candidate)
			{
				return (this is ContainerView || Candidate.View == this) && Array.Exists(Types, delegate(Type Wanted) { return Wanted.IsInstanceOfType(Candidate); });
			}));
		}

		internal virtual Point ToSheet(Point ViewPoint)
		{
			return new Point(ViewPoint.X, ViewPoint.Y, ViewPoint.Z);
		}

		internal virtual Point FromSheet(Point SheetPoint)
		{
			return new Point(SheetPoint.X, SheetPoint.Y, SheetPoint.Z);
		}
	}

	public class ContainerView : ViewBase
	{
	}

	public class View : ViewBase
	{
		public ViewAttributes Attributes = new ViewAttributes();

		internal View(double Scale)
		{
			Attributes.Scale = Scale;
		}

		public Point Origin
		{
			get { return Position; }
			set { Position = value; }
		}

		public double Width
		{
			get { return BoxWidth; }
		}

		public double Height
		{
			get { return BoxHeight; }
		}

		public RectangleBoundingBox GetAxisAlignedBoundingBox()
		{
			return GetBox();
		}

		internal override Point ToSheet(Point ViewPoint)
		{
			double Scale = Attributes.Scale;
			return Origin + new Point(ViewPoint.X / Scale, ViewPoint.Y / Scale, ViewPoint.Z / Scale);
		}

		internal override Point FromSheet(Point SheetPoint)
		{
			Point Offset = SheetPoint - Origin;
			double Scale = Attributes.Scale;
			return new Point(Offset.X * Scale, Offset.Y * Scale, Offset.Z * Scale);
		}

		public class ViewAttributes
		{
			public double Scale = 1.0;
		}
	}

	public class Text : DrawingObject
	{
		public Point InsertionPoint
		{
			get { return Position; }
			set { Position = value; }
		}

		public RectangleBoundingBox GetAxisAlignedBoundingBox()
		{
			return GetBox();
		}
	}

	public class MarkBase : DrawingObject
	{
		public Point InsertionPoint
		{
			get { return Position; }
			set { Position = value; }
		}

		public RectangleBoundingBox GetAxisAlignedBoundingBox()
		{
			return GetBox();
		}
	}

	public class Mark : MarkBase
	{
	}

	public class MarkSet : MarkBase
	{
	}

	public class Symbol : DrawingObject
	{
		public Point InsertionPoint
		{
			get { return Position; }
			set { Position = value; }
		}

		public RectangleBoundingBox GetAxisAlignedBoundingBox()
		{
			return GetBox();
		}
	}

	public class GridLine : DrawingObject
	{
		public GridLineLabel StartLabel
		{
			get { return new GridLineLabel(GetBox()); }
		}

		public class GridLineLabel
		{
			private RectangleBoundingBox _Box;

			internal GridLineLabel(RectangleBoundingBox Box)
			{
				_Box = Box;
			}

			public RectangleBoundingBox GetAxisAlignedBoundingBox()
			{
				return _Box;
			}
		}
	}

	/// <summary>
	/// An axis-aligned box; each corner is a new point.
	/// </summary>
	public class RectangleBoundingBox
	{
		private Point _LowerLeft;
		private Point _UpperRight;

		internal RectangleBoundingBox(Point LowerLeft, Point UpperRight)
		{
			_LowerLeft = LowerLeft;
			_UpperRight = UpperRight;
		}

		public Point LowerLeft
		{
			get { return new Point(_LowerLeft.X, _LowerLeft.Y, 0.0); }
		}

		public Point LowerRight
		{
			get { return new Point(_UpperRight.X, _LowerLeft.Y, 0.0); }
		}

		public Point UpperLeft
		{
			get { return new Point(_LowerLeft.X, _UpperRight.Y, 0.0); }
		}

		public Point UpperRight
		{
			get { return new Point(_UpperRight.X, _UpperRight.Y, 0.0); }
		}
	}

	public class PointList : List<Point>
	{
	}

	public class DimensionSetBaseAttributes
	{
		public enum Placings
		{
			Free,
			Fixed
		}

		public PlacingAttributes Placing = new PlacingAttributes();

		public class PlacingAttributes
		{
			public Placings Placing = Placings.Free;
		}
	}

	/// <summary>
	/// A set of straight dimensions, one between each two consecutive points.
	/// </summary>
	public class StraightDimensionSet : DrawingObject
	{
		private List<DrawingObject> _Dimensions = new List<DrawingObject>();

		public StraightDimensionSetAttributes Attributes = new StraightDimensionSetAttributes();

		internal StraightDimensionSet(PointList Points, Vector UpDirection, double Distance)
		{
			for (int i = 0; i + 1 < Points.Count; i++)
			{
				StraightDimension Dimension = new StraightDimension();
				Dimension.StartPoint = Points[i];
				Dimension.EndPoint = Points[i + 1];
				Dimension.UpDirection = UpDirection;
				Dimension.Distance = Distance;
				_Dimensions.Add(Dimension);
			}
		}

		public DrawingObjectEnumerator GetObjects()
		{
			return new DrawingObjectEnumerator(_Dimensions);
		}

		public class StraightDimensionSetAttributes : DimensionSetBaseAttributes
		{
		}
	}

	public class StraightDimension : DrawingObject
	{
		public Point StartPoint;
		public Point EndPoint;
		public Vector UpDirection;
		public double Distance;
	}

	public class StraightDimensionSetHandler
	{
		/// <summary>
		/// Makes a new dimension set in the view's drawing.
		/// </summary>
		public StraightDimensionSet CreateDimensionSet(ViewBase InView, PointList Points, Vector UpDirection, double Distance, StraightDimensionSet.StraightDimensionSetAttributes Attributes)
		{
			StraightDimensionSet NewSet = new StraightDimensionSet(Points, UpDirection, Distance);
			NewSet.Attributes = Attributes;
			InView.Owner.Add(NewSet, InView, false);
			return NewSet;
		}
	}
}
