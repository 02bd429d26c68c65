/*
 * A fixed dialog that asks one spacing for a Horizontal or Vertical alignment and returns it in
 * millimetres. AlignmentService and SetAlignment must be set before it is shown, because Load
 * reads the service's last vertical or horizontal value and its unit setting. With imperial input
 * the box holds inches: 50.8 mm shows as 2, and entering 3 gives 76.2 mm. GetCancel stays true
 * unless OK parses a number, so closing any other way leaves GetSpacings at the value the dialog
 * opened with.
 */
using System;
using System.Windows.Forms;
using cs_net_lib;
using Tekla.Structures.Drawing;

namespace CS_Node_Alignment_DR043
{
	/// <summary>
	/// Asks the spacing of a Horizontal or Vertical alignment, in millimetres or, when the
	/// alignment service takes imperial input, in inches.
	/// </summary>
	public class EqualSpacing : Form
	{
		public const double CD_MILLIMETRES_PER_INCH = 25.4;

		private Label SpacingLabel;
		private TextBox SpacingText;
		private Button OkButton;
		private Button CloseButton;

		private CSLocalization _Localization;
		private TextModule _AlignmentService;
		private TextModule.Alignment _Alignment;
		private double _Spacing;
		private bool _Cancel = true;

		public EqualSpacing(CSLocalization localization)
		{
			_Localization = localization;
			InitializeComponent();
		}

		public TextModule AlignmentService
		{
			get { return _AlignmentService; }
			set { _AlignmentService = value; }
		}

		public void SetAlignment(TextModule.Alignment AlignmentMethod)
		{
			_Alignment = AlignmentMethod;
		}

		/// <summary>
		/// The spacing in millimetres: the one given with OK, else the one the dialog opened with.
		/// </summary>
		public double GetSpacings()
		{
			return _Spacing;
		}

		public bool GetCancel()
		{
			return _Cancel;
		}

		private string GetText(string Text)
		{
			return _Localization != null ? _Localization.GetText(Text) : Text;
		}

		private void InitializeComponent()
		{
			this.SpacingLabel = new System.Windows.Forms.Label();
			this.SpacingText = new System.Windows.Forms.TextBox();
			this.OkButton = new System.Windows.Forms.Button();
			this.CloseButton = new System.Windows.Forms.Button();
			this.SuspendLayout();
			// 
			// SpacingLabel
			// 
			this.SpacingLabel.Location = new System.Drawing.Point(12, 15);
			this.SpacingLabel.Name = "SpacingLabel";
			this.SpacingLabel.Size = new System.Drawing.Size(80, 20);
			this.SpacingLabel.Text = GetText("Spacing");
			// 
			// SpacingText
			// 
			this.SpacingText.Location = new System.Drawing.Point(98, 12);
			this.SpacingText.Name = "SpacingText";
			this.SpacingText.Size = new System.Drawing.Size(110, 20);
			// 
			// OkButton
			// 
			this.OkButton.Location = new System.Drawing.Point(12, 45);
			this.OkButton.Name = "OkButton";
			this.OkButton.Size = new System.Drawing.Size(90, 25);
			this.OkButton.Text = GetText("OK");
			this.OkButton.Click += new System.EventHandler(this.OkButton_Click);
			// 
			// CloseButton
			// 
			this.CloseButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.CloseButton.Location = new System.Drawing.Point(118, 45);
			this.CloseButton.Name = "CloseButton";
			this.CloseButton.Size = new System.Drawing.Size(90, 25);
			this.CloseButton.Text = GetText("Cancel");
			// 
			// EqualSpacing
			// 
			this.AcceptButton = this.OkButton;
			this.CancelButton = this.CloseButton;
			this.ClientSize = new System.Drawing.Size(220, 82);
			this.Controls.Add(this.SpacingLabel);
			this.Controls.Add(this.SpacingText);
			this.Controls.Add(this.OkButton);
			this.Controls.Add(this.CloseButton);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "EqualSpacing";
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = GetText("Equal spacing");
			this.Load += new System.EventHandler(this.EqualSpacing_Load);
			this.ResumeLayout(false);
			this.PerformLayout();
		}

		private void EqualSpacing_Load(object sender, EventArgs e)
		{
			// Any alignment other than Vertical takes the horizontal value.
			_Spacing = (_Alignment == TextModule.Alignment.Vertical) ? _AlignmentService.lastVerticalAlignValue : _AlignmentService.lastHorizontalAlignValue;
			SpacingText.Text = (_AlignmentService.UseUSImperialUnitsInInput ? _Spacing / CD_MILLIMETRES_PER_INCH : _Spacing).ToString();
		}

		private void OkButton_Click(object sender, EventArgs e)
		{
			double Spacing;
			// Text that is not a number shows a warning and keeps the dialog open, since
			// DialogResult is not set. Parsing follows the current culture.
			if (!double.TryParse(SpacingText.Text, out Spacing))
			{
				MessageBox.Show(this, GetText("The spacing must be a number."), Text, MessageBoxButtons.OK, MessageBoxIcon.Warning);
				return;
			}
			_Spacing = _AlignmentService.UseUSImperialUnitsInInput ? Spacing * CD_MILLIMETRES_PER_INCH : Spacing;
			_Cancel = false;
			DialogResult = DialogResult.OK;
		}
	}
}
