using System;
using System.Collections.Generic;
using System.IO;
using System.Windows.Forms;
using Tekla.Structures.Drawing;
using Xunit;
using Point = Tekla.Structures.Geometry3d.Point;
using View = Tekla.Structures.Drawing.View;

// The stand-in's open drawing and the environment are the process's own.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace CS_Node_Alignment_DR043.Tests
{
	/// <summary>
	/// Opens drawing files in the Tekla Structures stand-in, reads their objects back and answers
	/// the modal windows that a test reaches.
	/// </summary>
	public static class Drawings
	{
		/// <summary>
		/// Writes a new drawing file into a model folder of a new temp folder and opens it.
		/// </summary>
		public static void Open(params string[] Lines)
		{
			string ModelFolder = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName(), "model");
			Directory.CreateDirectory(ModelFolder);
			string FileName = Path.Combine(ModelFolder, "test.drawing");
			File.WriteAllLines(FileName, Lines);
			Environment.SetEnvironmentVariable("TEKLA_DRAWING", FileName);
		}

		public static TextModule Service()
		{
			return new TextModule(RunExecutionMethodType.PickedPoint);
		}

		public static ViewBase Pick(out Point PickedPoint)
		{
			ViewBase PickedView;
			new DrawingHandler().GetPicker().PickPoint("", out PickedPoint, out PickedView);
			return PickedView;
		}

		public static List<DrawingObject> Selected()
		{
			List<DrawingObject> Objects = new List<DrawingObject>();
			DrawingObjectEnumerator Enumerator = new DrawingHandler().GetDrawingObjectSelector().GetSelected();
			while (Enumerator.MoveNext())
			{
				Objects.Add(Enumerator.Current);
			}
			return Objects;
		}

		public static RectangleBoundingBox Box(DrawingObject Object)
		{
			if (Object is Text)
			{
				return ((Text) Object).GetAxisAlignedBoundingBox();
			}
			if (Object is MarkBase)
			{
				return ((MarkBase) Object).GetAxisAlignedBoundingBox();
			}
			if (Object is Symbol)
			{
				return ((Symbol) Object).GetAxisAlignedBoundingBox();
			}
			return ((View) Object).GetAxisAlignedBoundingBox();
		}

		/// <summary>
		/// The left (else the top) edges of the selected objects' boxes, in file order.
		/// </summary>
		public static List<double> Edges(bool Lefts)
		{
			return Selected().ConvertAll(Object => Lefts ? Box(Object).LowerLeft.X : Box(Object).UpperLeft.Y);
		}

		public static void AssertEdges(IList<double> Expected, bool Lefts)
		{
			List<double> Actual = Edges(Lefts);
			Assert.Equal(Expected.Count, Actual.Count);
			for (int i = 0; i < Expected.Count; i++)
			{
				Assert.Equal(Expected[i], Actual[i], 6);
			}
		}

		/// <summary>
		/// Hands the top window to Answerer once one is shown; the timer stops when it has.
		/// </summary>
		public static Timer Answer(Action<Form> Answerer)
		{
			Timer Clock = new Timer();
			Clock.Interval = 50;
			Clock.Tick += delegate
			{
				Form TopWindow = null;
				foreach (Form Window in Application.OpenForms)
				{
					if (Window.Visible)
					{
						TopWindow = Window;
					}
				}
				if (TopWindow != null)
				{
					Clock.Stop();
					Answerer(TopWindow);
				}
			};
			Clock.Start();
			return Clock;
		}
	}
}
