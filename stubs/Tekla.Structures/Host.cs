// Stand-in for Tekla Structures, the CAD system that hosts the alignment tool, and the parts of
// its Open API (Tekla.Structures, .Model, .Datatype) that the tool calls. Tekla Structures counts
// as running when the environment variable TEKLA_DRAWING is set; the drawing open in its editor is
// the text file that it names (see Drawing.cs), and the model folder is that file's folder.
using System;
using System.IO;

namespace Tekla.Structures
{
	public static class TeklaStructures
	{
		public const string DrawingVariable = "TEKLA_DRAWING";

		public static bool IsRunning
		{
			get { return Environment.GetEnvironmentVariable(DrawingVariable) != null; }
		}

		public static class Drawing
		{
			public static bool IsEditorOpen
			{
				get { return Tekla.Structures.Drawing.Drawing.Open() != null; }
			}
		}
	}

	public static class TeklaStructuresSettings
	{
		/// <summary>
		/// An advanced option is read from the environment variable of its name.
		/// </summary>
		public static bool GetAdvancedOption(string Name, ref string Value)
		{
			string Option = Environment.GetEnvironmentVariable(Name);
			if (Option == null)
			{
				return false;
			}
			Value = Option;
			return true;
		}
	}
}

namespace Tekla.Structures.Model
{
	public class Model
	{
		public bool GetConnectionStatus()
		{
			return TeklaStructures.IsRunning;
		}

		public ModelInfo GetInfo()
		{
			ModelInfo Info = new ModelInfo();
			Info.ModelPath = Path.GetDirectoryName(Path.GetFullPath(Environment.GetEnvironmentVariable(TeklaStructures.DrawingVariable)));
			return Info;
		}
	}

	public class ModelInfo
	{
		public string ModelPath;
	}
}

namespace Tekla.Structures.Datatype
{
	/// <summary>
	/// The units in which Tekla Structures shows distances.
	/// </summary>
	public struct Distance
	{
		public enum UnitType
		{
			Millimeter,
			Inch
		}

		public static UnitType CurrentUnitType = UnitType.Millimeter;
		public static bool UseFractionalFormat;
	}
}
