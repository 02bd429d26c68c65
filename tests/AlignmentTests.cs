/*
 * Each test opens a drawing from text lines through Drawings, runs
 * TextModule.AlignAllObjectsByPoint, and checks the box edges of the selected objects. Edges along
 * the aligned axis are compared with worked values. Edges across it are recorded before the run
 * and must come back unchanged.
 */
using System.Collections.Generic;
using System.IO;
using cs_net_lib;
using Tekla.Structures.Drawing;
using Xunit;
using Point = Tekla.Structures.Geometry3d.Point;

namespace CS_Node_Alignment_DR043.Tests
{
	/// <summary>
	/// The alignments, run through TextModule's public methods on the stand-in's drawing.
	/// </summary>
	public class AlignmentTests
	{
		// Boxes in view units: symbol X 5..15 Y 395..405, text X 80..120 Y 295..305,
		// symbol X 190..210 Y 190..210, mark X 285..315 Y 95..105.
		private static readonly string[] Row =
		{
			"view front 50 50 -1000 -1000 3000 3000 10",
			"symbol front 10 400 10 10 selected",
			"text front 100 300 40 10 selected",
			"symbol front 200 200 20 20 selected",
			"mark front 300 100 30 10 selected",
			"pick front 500 600"
		};

		/// <summary>
		/// Fraction picks the edge being lined up: 0 the low edge, 0.5 the centre, 1 the high edge.
		/// AlongX says whether that edge is on X (Left, Center, Right) or on Y.
		/// </summary>
		[Theory]
		[InlineData(TextModule.Alignment.Left, true, 0.0)]
		[InlineData(TextModule.Alignment.Center, true, 0.5)]
		[InlineData(TextModule.Alignment.Right, true, 1.0)]
		[InlineData(TextModule.Alignment.Bottom, false, 0.0)]
		[InlineData(TextModule.Alignment.Middle, false, 0.5)]
		[InlineData(TextModule.Alignment.Top, false, 1.0)]
		public void AlignsEachBoxOnThePickedPoint(TextModule.Alignment AlignMethod, bool AlongX, double Fraction)
		{
			Drawings.Open(Row);
			Point PickedPoint;
			View PickedView = (View) Drawings.Pick(out PickedPoint);
			// These are kept so the last assertion can show that objects moved only along the
			// aligned axis.
			List<double> Across = Drawings.Edges(!AlongX);

			Drawings.Service().AlignAllObjectsByPoint(PickedView, PickedView, PickedPoint, AlignMethod, 0.0, true);

			foreach (DrawingObject Object in Drawings.Selected())
			{
				RectangleBoundingBox Box = Drawings.Box(Object);
				// For Center, the text's box 80..120 gives 100 before the run, and afterwards it
				// must give the pick's X, 500.
				double Edge = AlongX ? Box.LowerLeft.X + Fraction * (Box.UpperRight.X - Box.LowerLeft.X) : Box.LowerLeft.Y + Fraction * (Box.UpperRight.Y - Box.LowerLeft.Y);
				Assert.Equal(AlongX ? PickedPoint.X : PickedPoint.Y, Edge, 6);
			}
			Drawings.AssertEdges(Across, !AlongX);
		}

		// Spacing 20 at the pick's scale 10 is 2 on paper, 20 again in the objects' view.
		[Theory]
		[InlineData(TextModule.Alignment.Horizontal, true, new double[] { 500, 530, 590, 630 })]
		[InlineData(TextModule.Alignment.Vertical, false, new double[] { 600, 570, 540, 500 })]
		public void SpacesTheObjectsFromThePickedPoint(TextModule.Alignment AlignMethod, bool Lefts, double[] Expected)
		{
			Drawings.Open(Row);
			Point PickedPoint;
			View PickedView = (View) Drawings.Pick(out PickedPoint);
			List<double> Across = Drawings.Edges(!Lefts);

			Drawings.Service().AlignAllObjectsByPoint(PickedView, PickedView, PickedPoint, AlignMethod, 20.0, true);

			// Horizontal goes by X: widths 10, 40, 20, 30 with gaps of 20 from 500 give lefts 500,
			// 530, 590, 630. Vertical goes top down: heights 10, 10, 20, 10 from a top of 600 give
			// tops 600, 570, 540, 500.
			Drawings.AssertEdges(Expected, Lefts);
			Drawings.AssertEdges(Across, !Lefts);
		}

		// Without a pick the first object in the order stays; spacing 2 is 20 in a view of scale 10.
		[Theory]
		[InlineData(TextModule.Alignment.Left, 0.0, true, new double[] { 5, 5, 5 })]
		[InlineData(TextModule.Alignment.Vertical, 2.0, false, new double[] { 405, 375, 345 })]
		public void AlignsToTheFirstObjectWithoutAPick(TextModule.Alignment AlignMethod, double Space, bool Lefts, double[] Expected)
		{
			Drawings.Open("view front 50 50 -1000 -1000 3000 3000 10", "symbol front 10 400 10 10 selected", "text front 100 300 40 10 selected", "text front 200 200 60 20 selected");

			Drawings.Service().AlignAllObjectsByPoint((View) Drawings.Selected()[1].GetView(), AlignMethod, Space, false);

			// For Vertical, the symbol keeps its top at 405, the first text (height 10) ends 20
			// lower at 375, and the next starts 20 below that, at 345.
			Drawings.AssertEdges(Expected, Lefts);
		}

		[Fact]
		public void HorizontalOnOneXTakesTheTopObjectFirst()
		{
			Drawings.Open("view front 50 50 -1000 -1000 3000 3000 10", "text front 100 100 20 10 selected", "text front 100 300 20 10 selected", "text front 50 200 20 10 selected", "pick front 500 600");
			Point PickedPoint;
			View PickedView = (View) Drawings.Pick(out PickedPoint);

			Drawings.Service().AlignAllObjectsByPoint(PickedView, PickedView, PickedPoint, TextModule.Alignment.Horizontal, 20.0, true);

			// Every box is 20 wide, so placing them 20 apart gives lefts 500, 540, 580. The
			// expected values put the text at Y 300 first, then Y 200, then Y 100, even though the
			// text at X 50 lies furthest left.
			Drawings.AssertEdges(new double[] { 580, 500, 540 }, true);
		}

		// View a: box 80..280 x 270..390 on the sheet; view b: box 390..490 x 140..220.
		[Theory]
		[InlineData(TextModule.Alignment.Top, 0.0, true, new double[] { 450, 450 })]
		[InlineData(TextModule.Alignment.Vertical, 10.0, false, new double[] { 450, 320 })]
		public void AlignsViewsAndRestoresTheSettingsFile(TextModule.Alignment AlignMethod, double Space, bool SettingsExist, double[] Expected)
		{
			Drawings.Open("view a 100 300 -20 -30 200 120 10 selected", "view b 400 150 -10 -10 100 80 20 selected", "pick sheet 50 450");
			Point PickedPoint;
			ViewBase Sheet = Drawings.Pick(out PickedPoint);
			TextModule Service = Drawings.Service();
			// The run must leave this file as it found it: a missing file stays missing, and
			// written content comes back unchanged.
			string Settings = Service.GetPathToModelAttributesDirectory() + StringResources.GetStringResource(34602);
			if (SettingsExist)
			{
				File.WriteAllText(Settings, "old settings");
			}

			Service.AlignAllObjectsByPoint((View) Drawings.Selected()[0], Sheet, PickedPoint, AlignMethod, Space, true);

			// Top puts both tops at the pick's 450. Vertical with 10 puts view a at 330..450 and
			// view b's top 10 lower, at 320. Lefts 80 and 390 stay put.
			Drawings.AssertEdges(Expected, false);
			Drawings.AssertEdges(new double[] { 80, 390 }, true);
			Assert.Equal(SettingsExist, File.Exists(Settings));
			if (SettingsExist)
			{
				Assert.Equal("old settings", File.ReadAllText(Settings));
			}
			// The run must not leave this second file behind either.
			Assert.False(File.Exists(Service.GetPathToModelAttributesDirectory() + StringResources.GetStringResource(34583)));
		}

		[Fact]
		public void ReplacesDimensionSetsAtThePickOneSpacingApart()
		{
			Drawings.Open("view front 50 50 -1000 -1000 3000 3000 10", "dimset front 0 1 20 0 100 50 100 120 100 selected", "dimset front 0 1 30 0 200 80 200 selected", "pick front 0 500");
			Point PickedPoint;
			View PickedView = (View) Drawings.Pick(out PickedPoint);
			// These are kept to show afterwards that the sets were replaced with new ones rather
			// than moved.
			List<DrawingObject> Originals = Drawings.Selected();

			Drawings.Service().AlignAllObjectsByPoint(PickedView, PickedView, PickedPoint, TextModule.Alignment.Vertical, 10.0, true);

			DrawingObjectEnumerator Sets = PickedView.GetAllObjects(new System.Type[] { typeof(StraightDimensionSet) });
			// There are still two sets, so the originals are gone and one new set stands for each.
			Assert.Equal(2, Sets.GetSize());
			while (Sets.MoveNext())
			{
				Assert.DoesNotContain(Sets.Current, Originals);
				List<double> Lines = new List<double>();
				DrawingObjectEnumerator Dimensions = ((StraightDimensionSet) Sets.Current).GetObjects();
				while (Dimensions.MoveNext())
				{
					StraightDimension Dimension = (StraightDimension) Dimensions.Current;
					// A dimension line lies at its start Y plus Distance along the up direction.
					// Before the run that is 100 + 20 = 120 for the two-dimension set and 200 + 30
					// = 230 for the other.
					Lines.Add(Dimension.StartPoint.Y + Dimension.UpDirection.Y * Dimension.Distance);
				}
				// The higher set (one dimension) goes to the pick, the lower (two) 10 below it.
				Assert.Equal(Lines.Count == 1 ? new List<double> { 500 } : new List<double> { 490, 490 }, Lines);
			}
		}
	}
}
