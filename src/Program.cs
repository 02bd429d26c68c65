/*
 * The entry point runs one alignment, named by the first argument, at a point picked in the open
 * drawing. A missing or unknown name prints the usage to standard error and exits with 1. Any
 * other run exits with 0, even when there is no drawing connection and nothing is aligned.
 */
using System;
using cs_net_lib;
using Point = Tekla.Structures.Geometry3d.Point;

namespace Tekla.Structures.Drawing
{
	/// <summary>
	/// The start: aligns the objects selected in the open drawing as its argument says.
	/// </summary>
	public class Program
	{
		public static double LastHorizontalAlignValue = TextModule.CD_SPACING_DEF;
		public static double LastVerticalAlignValue = TextModule.CD_SPACING_DEF;

		[STAThread]
		public static int Main(string[] args)
		{
			TextModule.Alignment AlignmentMethod;
			// TryParse alone also accepts numeric text such as "3", but IsDefined with a string
			// matches names only, so only an exact member name passes.
			if (args.Length == 0 || !Enum.TryParse(args[0], out AlignmentMethod) || !Enum.IsDefined(typeof(TextModule.Alignment), args[0]))
			{
				Console.Error.WriteLine("Usage: CS_Node_Alignment_DR043.exe " + String.Join("|", Enum.GetNames(typeof(TextModule.Alignment))));
				return 1;
			}

			TextModule AlignmentService = new TextModule(CS_Node_Alignment_DR043.RunExecutionMethodType.PickedPoint);
			if (AlignmentService.TeklaDrawingConnection)
			{
				Point PickedPoint;
				ViewBase PickedView;
				AlignmentService.TeklaDrawingHandle.GetPicker().PickPoint(StringResources.GetStringResource(39266), out PickedPoint, out PickedView);
				AlignmentService.Run(AlignmentMethod, PickedPoint, PickedView as View, CS_Node_Alignment_DR043.RunExecutionMethodType.PickedPoint);
			}
			return 0;
		}
	}
}
