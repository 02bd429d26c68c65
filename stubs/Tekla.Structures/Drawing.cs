// Stand-in for Tekla Structures' drawing editor and its Open API (Tekla.Structures.Drawing,
// .Drawing.UI, .Drawing.Tools). The drawing open in the editor is read from the text file named by
// TEKLA_DRAWING, once per path, and shared by every DrawingHandler in the process; nothing is
// written back to the file. One object a line, fields apart by spaces, '#' begins a comment:
//     view NAME originX originY boxX boxY width height scale [selected]
//     text|mark|symbol|grid VIEW x y width height [selected]
//     dimset VIEW upX upY distance x1 y1 x2 y2 [x y ...] [selected]
//     pick VIEW x y
// VIEW is the NAME of a view line above, or sheet.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using Tekla.Structures.Geometry3d;

namespace Tekla.Structures.Drawing
{
	public class DrawingHandler
	{
		public bool GetConnectionStatus()
		{
			return TeklaStructures.IsRunning;
		}

		public Drawing GetActiveDrawing()
		{
			return Drawing.Open();
		}

		public Tekla.Structures.Drawing.UI.Picker GetPicker()
		{
			return new Tekla.Structures.Drawing.UI.Picker(GetActiveDrawing());
		}

		public DrawingObjectSelector GetDrawingObjectSelector()
		{
			return new DrawingObjectSelector(GetActiveDrawing());
		}
	}

	public class Drawing
	{
		private static Dictionary<string, Drawing> _OpenDrawings = new Dictionary<string, Drawing>();

		internal List<DrawingObject> Objects = new List<DrawingObject>();
		internal ContainerView Sheet = new ContainerView();
		internal Point PickPoint;
		internal ViewBase PickView;

		internal Drawing()
		{
			Sheet.Owner = this;
		}

		/// <summary>
		/// The drawing open in the editor: the file named by TEKLA_DRAWING, null when there is none.
		/// </summary>
		internal static Drawing Open()
		{
			string FileName = Environment.GetEnvironmentVariable(TeklaStructures.DrawingVariable);
			if (FileName == null || !File.Exists(FileName))
			{
				return null;
			}
			FileName = Path.GetFullPath(FileName);
			if (!_OpenDrawings.ContainsKey(FileName))
			{
				_OpenDrawings[FileName] = Read(FileName);
			}
			return _OpenDrawings[FileName];
		}

		private static Drawing Read(string FileName)
		{
			Drawing NewDrawing = new Drawing();
			Dictionary<string, ViewBase> Views = new Dictionary<string, ViewBase>();
			Views["sheet"] = NewDrawing.Sheet;

			foreach (string Line in File.ReadAllLines(FileName))
			{
				List<string> Fields = new List<string>(Line.Split('#')[0].Split(new char[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries));
				if (Fields.Count == 0)
				{
					continue;
				}
				bool Selected = Fields[Fields.Count - 1] == "selected";
				if (Selected)
				{
					Fields.RemoveAt(Fields.Count - 1);
				}
				List<double> Numbers = new List<double>();
				for (int i = 2; i < Fields.Count; i++)
				{
					Numbers.Add(double.Parse(Fields[i], CultureInfo.InvariantCulture));
				}

				DrawingObject NewObject;
				switch (Fields[0])
				{
					case "view":
						View NewView = new View(Numbers[6]);
						NewView.Place(new Point(Numbers[0], Numbers[1], 0.0), new Point(Numbers[2], Numbers[3], 0.0), Numbers[4], Numbers[5]);
						NewDrawing.Add(NewView, NewDrawing.Sheet, Selected);
						Views[Fields[1]] = NewView;
						continue;
					case "pick":
						NewDrawing.PickPoint = new Point(Numbers[0], Numbers[1], 0.0);
						NewDrawing.PickView = Views[Fields[1]];
						continue;
					case "dimset":
						PointList Points = new PointList();
						for (int i = 3; i + 1 < Numbers.Count; i += 2)
						{
							Points.Add(new Point(Numbers[i], Numbers[i + 1], 0.0));
						}
						NewDrawing.Add(new StraightDimensionSet(Points, new Vector(Numbers[0], Numbers[1], 0.0), Numbers[2]), Views[Fields[1]], Selected);
						continue;
					case "text":
						NewObject = new Text();
						break;
					case "mark":
						NewObject = new Mark();
						break;
					case "symbol":
						NewObject = new Symbol();
						break;
					case "grid":
						NewObject = new GridLine();
						break;
					default:
						throw new FormatException(FileName + ": unknown drawing object: " + Line);
				}
				NewObject.Place(new Point(Numbers[0], Numbers[1], 0.0), new Point(-Numbers[2] / 2.0, -Numbers[3] / 2.0, 0.0), Numbers[2], Numbers[3]);
				NewDrawing.Add(NewObject, Views[Fields[1]], Selected);
			}
			return NewDrawing;
		}

		internal void Add(DrawingObject NewObject, ViewBase InView, bool Selected)
		{
			NewObject.Owner = this;
			NewObject.View = InView;
			NewObject.Selected = Selected;
			Objects.Add(NewObject);
		}

		public ContainerView GetSheet()
		{
			return Sheet;
		}

		public bool CommitChanges()
		{
			return true;
		}
	}

	public class DrawingObjectSelector
	{
		private Drawing _Drawing;

		internal DrawingObjectSelector(Drawing ActiveDrawing)
		{
			_Drawing = ActiveDrawing;
		}

		/// <summary>
		/// The selected objects, in file order.
		/// </summary>
		public DrawingObjectEnumerator GetSelected()
		{
			return new DrawingObjectEnumerator(_Drawing.Objects.FindAll(delegate(DrawingObject Candidate) { return Candidate.Selected; }));
		}
	}

	public class DrawingObjectEnumerator
	{
		private List<DrawingObject> _Objects;
		private int _Index = -1;

		public bool SelectInstances;

		internal DrawingObjectEnumerator(List<DrawingObject> Objects)
		{
			_Objects = Objects;
		}

		public DrawingObject Current
		{
			get { return _Objects[_Index]; }
		}

		public bool MoveNext()
		{
			_Index++;
			return _Index < _Objects.Count;
		}

		public int GetSize()
		{
			return _Objects.Count;
		}
	}
}

namespace Tekla.Structures.Drawing.UI
{
	public class Picker
	{
		private Drawing _Drawing;

		internal Picker(Drawing ActiveDrawing)
		{
			_Drawing = ActiveDrawing;
		}

		/// <summary>
		/// Answers the drawing's pick line; both are null when the drawing has none.
		/// </summary>
		public void PickPoint(string Prompt, out Point PickedPoint, out ViewBase PickedView)
		{
			PickedPoint = null;
			PickedView = _Drawing.PickView;
			if (_Drawing.PickPoint != null)
			{
				PickedPoint = new Point(_Drawing.PickPoint.X, _Drawing.PickPoint.Y, _Drawing.PickPoint.Z);
			}
		}
	}
}

namespace Tekla.Structures.Drawing.Tools
{
	public static class DrawingCoordinateConverter
	{
		/// <summary>
		/// A view's point P lies at its Origin + P / scale on the sheet.
		/// </summary>
		public static Point Convert(ViewBase FromView, ViewBase ToView, Point ThePoint)
		{
			return ToView.FromSheet(FromView.ToSheet(ThePoint));
		}
	}
}
