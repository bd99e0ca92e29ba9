/*
 * Window showing fixed, read-only help text for the import fields; the text box fills the whole
 * window.
 */
namespace cMonex
{
	/// <summary>
	/// Read-only text that explains the Importer's fields.
	/// </summary>
	public class ImporterHelp : System.Windows.Forms.Form
	{
		private System.Windows.Forms.TextBox helpText;

		public ImporterHelp()
		{
			InitializeComponent();
		}

		#region Windows Form Designer generated code
		private void InitializeComponent()
		{
			this.helpText = new System.Windows.Forms.TextBox();
			this.SuspendLayout();
			// 
			// helpText
			// 
			this.helpText.Dock = System.Windows.Forms.DockStyle.Fill;
			this.helpText.Multiline = true;
			this.helpText.Name = "helpText";
			this.helpText.ReadOnly = true;
			this.helpText.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
			this.helpText.Text = "Profile Name: the name under which the import settings are saved.\r\n\r\n"
				+ "Source Account / Target Account: the accounts the imported transactions are booked from and to.\r\n\r\n"
				+ "Invert value sign: turns every imported amount negative if it was positive, and the other way round.\r\n\r\n"
				+ "Translator Regular Expression: rewrites the import text line by line before it is read, for example to unify date or number formats.\r\n\r\n"
				+ "Import Regular Expression: matches one transaction per line; its groups give the date, description and amount.\r\n\r\n"
				+ "Import Text: the text to import, for example pasted from a bank statement.\r\n\r\n"
				+ "Import Preview: the transactions read from the text as they would be imported.\r\n\r\n"
				+ "Profile List: the saved profiles; pick one to load its settings, Save Profile stores the current ones.";
			// 
			// ImporterHelp
			// 
			this.ClientSize = new System.Drawing.Size(420, 320);
			this.Controls.Add(this.helpText);
			this.Name = "ImporterHelp";
			this.Text = "Importer Help";
			this.ResumeLayout(false);
			this.PerformLayout();
		}
		#endregion
	}
}
