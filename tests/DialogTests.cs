/*
 * Tests that drive the alignment and spacing dialogs and check what they leave behind: moved
 * edges, the returned spacing, the cancel flag and the remembered spacing values. Each test opens
 * its own drawing with Drawings.Open. It arms Drawings.Answer before the call that shows a modal
 * window, because that call blocks until the window is answered from the timer.
 */
using System.Linq;
using System.Windows.Forms;
using Tekla.Structures.Drawing;
using Xunit;
using Point = Tekla.Structures.Geometry3d.Point;
using View = Tekla.Structures.Drawing.View;

namespace CS_Node_Alignment_DR043.Tests
{
	/// <summary>
	/// The two dialogs, answered from a timer as a user would.
	/// </summary>
	public class DialogTests
	{
		[Theory]
		[InlineData(true, new double[] { 450, 450, 45 })]
		[InlineData(false, new double[] { 390, 220, 45 })]
		public void MixedSelectionAlignsWhatTheDialogSays(bool AnswerViews, double[] Expected)
		{
			Drawings.Open("view a 100 300 -20 -30 200 120 10 selected", "view b 400 150 -10 -10 100 80 20 selected", "text a 10 40 40 10 selected", "pick sheet 50 450");
			Point PickedPoint;
			ViewBase Sheet = Drawings.Pick(out PickedPoint);
			// The answerer keeps Texts checked, sets Views, and accepts only when Views is
			// checked; otherwise it cancels.
			Timer Clock = Drawings.Answer(Window =>
			{
				AlignTextView Dialog = (AlignTextView) Window;
				Assert.True(Dialog.Texts.Checked);
				Dialog.Views.Checked = AnswerViews;
				(AnswerViews ? Dialog.AcceptButton : Dialog.CancelButton).PerformClick();
			});

			// The dialog opens and is answered while this call runs.
			Drawings.Service().AlignAllObjectsByPoint((View) Drawings.Selected()[0], Sheet, PickedPoint, TextModule.Alignment.Top, 0.0, true);

			// The timer stops only after it has found a visible window, so a stopped timer proves
			// the dialog was shown.
			Assert.False(Clock.Enabled);
			// Top edges in file order (view a, view b, text a): the views reach 450 only when
			// accepted, and the text ends at 45 in both rows.
			Drawings.AssertEdges(Expected, false);
		}

		[Theory]
		[InlineData("20", false, 20.0, false)]
		[InlineData("1", true, 25.4, false)]
		[InlineData(null, false, 12.5, true)]
		public void EqualSpacingAsksTheSpacing(string Input, bool Imperial, double Expected, bool Cancelled)
		{
			Drawings.Open("view front 50 50 -100 -100 1000 1000 10");
			TextModule Service = Drawings.Service();
			// The two values differ so the test can show that a horizontal dialog opens with the
			// horizontal value.
			Service.lastHorizontalAlignValue = 12.5;
			Service.lastVerticalAlignValue = 99.0;
			Service.UseUSImperialUnitsInInput = Imperial;
			EqualSpacing Dialog = new EqualSpacing(null);
			Dialog.SetAlignment(TextModule.Alignment.Horizontal);
			Dialog.AlignmentService = Service;
			string Opened = null;
			Drawings.Answer(Window =>
			{
				TextBox Field = Window.Controls.OfType<TextBox>().Single();
				Opened = Field.Text;
				Field.Text = Input;
				(Input != null ? Window.AcceptButton : Window.CancelButton).PerformClick();
			});

			Dialog.ShowDialog();

			// In imperial mode the millimetre value is shown in inches, 12.5 / 25.4.
			Assert.Equal((Imperial ? 12.5 / 25.4 : 12.5).ToString(), Opened);
			// An entry of "1" in imperial mode comes back as 25.4 mm, and a cancelled dialog keeps
			// the preset 12.5.
			Assert.Equal(Expected, Dialog.GetSpacings(), 6);
			Assert.Equal(Cancelled, Dialog.GetCancel());
		}

		[Fact]
		public void EqualSpacingRefusesATextThatIsNoNumber()
		{
			Drawings.Open("view front 50 50 -100 -100 1000 1000 10");
			EqualSpacing Dialog = new EqualSpacing(null);
			Dialog.SetAlignment(TextModule.Alignment.Vertical);
			Dialog.AlignmentService = Drawings.Service();
			bool Refused = false;
			Drawings.Answer(Window =>
			{
				Window.Controls.OfType<TextBox>().Single().Text = "ten";
				// Armed before the click so that the refusal message, shown modally from inside
				// the click, is closed; it only counts as a refusal if the window found is not the
				// dialog itself.
				Drawings.Answer(Message =>
				{
					Refused = Message != Window;
					Message.Close();
				});
				Window.AcceptButton.PerformClick();
				// After the refusal the dialog must still be open, so the test can cancel it.
				Assert.True(Window.Visible);
				Window.CancelButton.PerformClick();
			});

			Dialog.ShowDialog();

			Assert.True(Refused);
			Assert.True(Dialog.GetCancel());
		}

		[Fact]
		public void SetLastAlignValueKeepsOnlyTheSpacingModes()
		{
			Drawings.Open("view front 50 50 -100 -100 1000 1000 10");
			TextModule Service = Drawings.Service();

			Service.SetLastAlignValue(TextModule.Alignment.Horizontal, 7.0);
			Service.SetLastAlignValue(TextModule.Alignment.Vertical, 8.0);
			// Left is not a spacing mode, so it must leave both stored values as they are.
			Service.SetLastAlignValue(TextModule.Alignment.Left, 9.0);

			Assert.Equal(7.0, Program.LastHorizontalAlignValue);
			Assert.Equal(8.0, Program.LastVerticalAlignValue);
		}
	}
}
