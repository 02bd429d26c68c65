/*
 * A fixed dialog that asks whether to align texts, marks and symbols (checked at start) or views.
 * Enter and Escape act as OK and Cancel, and the caller reads the choice from the public radio
 * buttons.
 */
using System.Windows.Forms;
using cs_net_lib;
using Tekla.Structures.Drawing;

namespace CS_Node_Alignment_DR043
{
	/// <summary>
	/// Asks whether the views or the other objects of a mixed selection are to be aligned.
	/// </summary>
	public class AlignTextView : Form
	{
		public RadioButton Texts;
		public RadioButton Views;
		private Button OkButton;
		private Button CloseButton;

		private CSLocalization _Localization;
		private TextModule _AlignmentService;

		public AlignTextView(CSLocalization localization)
		{
			_Localization = localization;
			InitializeComponent();
		}

		public TextModule AlignmentService
		{
			get { return _AlignmentService; }
			set { _AlignmentService = value; }
		}

		private string GetText(string Text)
		{
			// Without a localization, each text shows as written.
			return _Localization != null ? _Localization.GetText(Text) : Text;
		}

		private void InitializeComponent()
		{
			this.Texts = new System.Windows.Forms.RadioButton();
			this.Views = new System.Windows.Forms.RadioButton();
			this.OkButton = new System.Windows.Forms.Button();
			this.CloseButton = new System.Windows.Forms.Button();
			this.SuspendLayout();
			// 
			// Texts
			// 
			this.Texts.Checked = true;
			this.Texts.Location = new System.Drawing.Point(12, 12);
			this.Texts.Name = "Texts";
			this.Texts.Size = new System.Drawing.Size(196, 20);
			this.Texts.Text = GetText("Texts, marks and symbols");
			// 
			// Views
			// 
			this.Views.Location = new System.Drawing.Point(12, 38);
			this.Views.Name = "Views";
			this.Views.Size = new System.Drawing.Size(196, 20);
			this.Views.Text = GetText("Views");
			// 
			// OkButton
			// 
			this.OkButton.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.OkButton.Location = new System.Drawing.Point(12, 68);
			this.OkButton.Name = "OkButton";
			this.OkButton.Size = new System.Drawing.Size(90, 25);
			this.OkButton.Text = GetText("OK");
			// 
			// CloseButton
			// 
			this.CloseButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.CloseButton.Location = new System.Drawing.Point(118, 68);
			this.CloseButton.Name = "CloseButton";
			this.CloseButton.Size = new System.Drawing.Size(90, 25);
			this.CloseButton.Text = GetText("Cancel");
			// 
			// AlignTextView
			// 
			this.AcceptButton = this.OkButton;
			this.CancelButton = this.CloseButton;
			this.ClientSize = new System.Drawing.Size(220, 105);
			this.Controls.Add(this.Texts);
			this.Controls.Add(this.Views);
			this.Controls.Add(this.OkButton);
			this.Controls.Add(this.CloseButton);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "AlignTextView";
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = GetText("Align");
			this.ResumeLayout(false);
		}
	}
}
