/*
 * Tests the program's exit codes and error text, the message windows TextModule shows for a
 * missing drawing or an empty selection, and the units option read from the environment. Each test
 * sets TEKLA_DRAWING itself, either through Drawings.Open or directly.
 */
using System;
using System.IO;
using System.Windows.Forms;
using cs_net_lib;
using Tekla.Structures.Datatype;
using Tekla.Structures.Drawing;
using Xunit;

namespace CS_Node_Alignment_DR043.Tests
{
	/// <summary>
	/// The start, the connection to Tekla Structures and what it reads of its settings.
	/// </summary>
	public class StartTests
	{
		[Fact]
		public void StartEndsAtTheRefusedLicence()
		{
			Drawings.Open("view front 50 50 -100 -100 1000 1000 10", "text front 100 300 40 10 selected", "text front 150 200 60 20 selected", "pick front 500 600");
			StringWriter Errors = new StringWriter();
			TextWriter OldErrors = Console.Error;
			Console.SetError(Errors);
			try
			{
				// Exit code 0 even though the error output reports a refused licence.
				Assert.Equal(0, Program.Main(new string[] { "Left" }));
				// An unknown mode name gives 1, and the accepted names are printed.
				Assert.Equal(1, Program.Main(new string[] { "Sideways" }));
			}
			finally
			{
				// Restored in finally so the error stream of later tests is not captured.
				Console.SetError(OldErrors);
			}

			Assert.Contains("refused", Errors.ToString());
			Assert.Contains("Left|Center|Right|Top|Middle|Bottom|Horizontal|Vertical", Errors.ToString());
			// The two lefts differ, so the texts were not aligned after the refusal.
			Drawings.AssertEdges(new double[] { 80, 120 }, true);
		}

		[Theory]
		[InlineData(null)]
		[InlineData("no such drawing")]
		public void NoOpenDrawingIsAMessage(string DrawingFile)
		{
			// Null removes the variable, and the other value names a file that does not exist.
			Environment.SetEnvironmentVariable("TEKLA_DRAWING", DrawingFile);
			Timer Clock = Drawings.Answer(Window => Window.Close());

			TextModule Service = Drawings.Service();

			// The message is shown while the service is built, so the timer is armed before that.
			Assert.False(Clock.Enabled);
			Assert.False(Service.TeklaDrawingConnection);
		}

		[Fact]
		public void NothingSelectedIsAMessage()
		{
			Drawings.Open("view front 50 50 -100 -100 1000 1000 10", "text front 100 300 40 10");
			TextModule Service = Drawings.Service();
			// Building the service with an open drawing shows nothing, so the message can only
			// come from the selection check.
			Timer Clock = Drawings.Answer(Window => Window.Close());

			Assert.False(Service.IsDrawingObjectsSelected());
			Assert.False(Clock.Enabled);
		}

		[Theory]
		[InlineData(40640, true)]
		[InlineData(1, false)]
		public void ImperialOptionSwitchesToInches(int Value, bool Imperial)
		{
			Drawings.Open("view front 50 50 -100 -100 1000 1000 10");
			string Option = StringResources.GetStringResource(34354);
			Environment.SetEnvironmentVariable(Option, StringResources.GetStringResource(Value));
			// Starts from millimetres so that a switch to inches can be seen.
			Distance.CurrentUnitType = Distance.UnitType.Millimeter;
			try
			{
				Assert.Equal(Imperial, Drawings.Service().UseUSImperialUnitsInInput);
				Assert.Equal(Imperial ? Distance.UnitType.Inch : Distance.UnitType.Millimeter, Distance.CurrentUnitType);
				Assert.Equal(Imperial, Distance.UseFractionalFormat);
			}
			finally
			{
				// Reset in finally because the environment and the Distance settings are
				// process-wide and shared by the tests, which run one at a time.
				Environment.SetEnvironmentVariable(Option, null);
				Distance.CurrentUnitType = Distance.UnitType.Millimeter;
				Distance.UseFractionalFormat = false;
			}
		}
	}
}
