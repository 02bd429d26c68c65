using System;

namespace Tekla.Structures.Drawing
{
	/// <summary>
	/// A drawing object with the coordinates that it is sorted on, ascending X or Y as SortOrder says.
	/// </summary>
	public class ClassId : IComparable
	{
		public enum SortMethod
		{
			XCoord,
			YCoord
		}

		public static SortMethod SortOrder = SortMethod.XCoord;

		private object _ID;
		private double _XCoord;
		private double _YCoord;

		public ClassId(object id, double x, double y)
		{
			_ID = id;
			_XCoord = x;
			_YCoord = y;
		}

		public object ID
		{
			get { return _ID; }
		}

		public int CompareTo(object obj)
		{
			ClassId Other = (ClassId) obj;
			if (SortOrder == SortMethod.XCoord)
			{
				return _XCoord.CompareTo(Other._XCoord);
			}
			return _YCoord.CompareTo(Other._YCoord);
		}
	}
}
