// Stand-in for Tekla Structures' Open API (Tekla.Structures.Geometry3d): the points and vectors
// that the alignment tool calls, written from its callers.
using System;

namespace Tekla.Structures.Geometry3d
{
	/// <summary>
	/// A point; two points are equal when their coordinates are.
	/// </summary>
	public class Point
	{
		public double X;
		public double Y;
		public double Z;

		public Point()
		{
		}

		public Point(double X, double Y, double Z)
		{
			this.X = X;
			this.Y = Y;
			this.Z = Z;
		}

		public static Point operator +(Point Point1, Point Point2)
		{
			return new Point(Point1.X + Point2.X, Point1.Y + Point2.Y, Point1.Z + Point2.Z);
		}

		public static Point operator -(Point Point1, Point Point2)
		{
			return new Point(Point1.X - Point2.X, Point1.Y - Point2.Y, Point1.Z - Point2.Z);
		}

		public override bool Equals(object Other)
		{
			Point OtherPoint = Other as Point;
			return OtherPoint != null && X == OtherPoint.X && Y == OtherPoint.Y && Z == OtherPoint.Z;
		}

		public override int GetHashCode()
		{
			return X.GetHashCode() ^ Y.GetHashCode() ^ Z.GetHashCode();
		}
	}

	/// <summary>
	/// A direction.
	/// </summary>
	public class Vector : Point
	{
		public Vector(double X, double Y, double Z) : base(X, Y, Z)
		{
		}

		public Vector(Point Point) : base(Point.X, Point.Y, Point.Z)
		{
		}

		public double Dot(Vector Other)
		{
			return X * Other.X + Y * Other.Y + Z * Other.Z;
		}

		public Vector GetNormal()
		{
			double Length = Math.Sqrt(Dot(this));
			return this * (1.0 / Length);
		}

		public static Vector operator *(Vector Vector, double Factor)
		{
			return new Vector(Vector.X * Factor, Vector.Y * Factor, Vector.Z * Factor);
		}
	}
}
