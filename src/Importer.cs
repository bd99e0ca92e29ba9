/*
 * Defines the import-profile dialog: a profile list, a profile name, two multiline
 * regular-expression boxes, import text, an import preview, source and target account pickers and
 * a sign-inversion checkbox, all built by InitializeComponent. The Cancel button closes it with
 * DialogResult.Cancel, also on Escape because it is the form's CancelButton, and the title-bar
 * help button opens a separate help window.
 */
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

namespace cMonex
{
	/// <summary>
	/// Summary description for Importer.
	/// </summary>
	public class Importer : System.Windows.Forms.Form
	{
		private System.Windows.Forms.ListBox importProfilesList;
		private System.Windows.Forms.ListView exampleListView;
		private System.Windows.Forms.TextBox importProfileName;
		private System.Windows.Forms.TextBox translatorRegex;
		private System.Windows.Forms.TextBox importerRegex;
		private System.Windows.Forms.TextBox importText;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.Label label3;
		private System.Windows.Forms.Label label4;
		private System.Windows.Forms.Label label5;
		private System.Windows.Forms.ComboBox sourceAccountCombo;
		private System.Windows.Forms.ComboBox targetAccountCombo;
		private System.Windows.Forms.Label label6;
		private System.Windows.Forms.Label label7;
		private System.Windows.Forms.Label label8;
		private System.Windows.Forms.CheckBox checkBox1;
		private System.Windows.Forms.Button cancelDialog;
		private System.Windows.Forms.Button importDialog;
		private System.Windows.Forms.Button saveDialog;
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components = null;

		/// <summary>
		/// Only builds the controls; the caller shows the dialog and disposes it after ShowDialog
		/// returns, since a modal form is not disposed when it closes.
		/// </summary>
		public Importer()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
		}


		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			// disposing is false when called from the finalizer, in which case the contained
			// components are left alone and only the base class cleans up.
			if( disposing )
			{
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(Importer));
			this.importProfilesList = new System.Windows.Forms.ListBox();
			this.exampleListView = new System.Windows.Forms.ListView();
			this.importProfileName = new System.Windows.Forms.TextBox();
			this.translatorRegex = new System.Windows.Forms.TextBox();
			this.importerRegex = new System.Windows.Forms.TextBox();
			this.importText = new System.Windows.Forms.TextBox();
			this.label1 = new System.Windows.Forms.Label();
			this.label2 = new System.Windows.Forms.Label();
			this.label3 = new System.Windows.Forms.Label();
			this.label4 = new System.Windows.Forms.Label();
			this.label5 = new System.Windows.Forms.Label();
			this.sourceAccountCombo = new System.Windows.Forms.ComboBox();
			this.targetAccountCombo = new System.Windows.Forms.ComboBox();
			this.label6 = new System.Windows.Forms.Label();
			this.label7 = new System.Windows.Forms.Label();
			this.label8 = new System.Windows.Forms.Label();
			this.checkBox1 = new System.Windows.Forms.CheckBox();
			this.cancelDialog = new System.Windows.Forms.Button();
			this.importDialog = new System.Windows.Forms.Button();
			this.saveDialog = new System.Windows.Forms.Button();
			this.SuspendLayout();
			// 
			// importProfilesList
			// 
			this.importProfilesList.FormattingEnabled = true;
			this.importProfilesList.Location = new System.Drawing.Point(12, 273);
			this.importProfilesList.Name = "importProfilesList";
			this.importProfilesList.Size = new System.Drawing.Size(136, 108);
			this.importProfilesList.TabIndex = 0;
			// 
			// exampleListView
			// 
			this.exampleListView.Location = new System.Drawing.Point(157, 272);
			this.exampleListView.Name = "exampleListView";
			this.exampleListView.Size = new System.Drawing.Size(390, 109);
			this.exampleListView.TabIndex = 1;
			this.exampleListView.UseCompatibleStateImageBehavior = false;
			// 
			// importProfileName
			// 
			this.importProfileName.Location = new System.Drawing.Point(12, 25);
			this.importProfileName.Name = "importProfileName";
			this.importProfileName.Size = new System.Drawing.Size(133, 20);
			this.importProfileName.TabIndex = 2;
			// 
			// translatorRegex
			// 
			this.translatorRegex.Location = new System.Drawing.Point(154, 25);
			this.translatorRegex.Multiline = true;
			this.translatorRegex.Name = "translatorRegex";
			this.translatorRegex.Size = new System.Drawing.Size(393, 47);
			this.translatorRegex.TabIndex = 3;
			// 
			// importerRegex
			// 
			this.importerRegex.Location = new System.Drawing.Point(154, 91);
			this.importerRegex.Multiline = true;
			this.importerRegex.Name = "importerRegex";
			this.importerRegex.Size = new System.Drawing.Size(393, 52);
			this.importerRegex.TabIndex = 4;
			// 
			// importText
			// 
			this.importText.Location = new System.Drawing.Point(154, 162);
			this.importText.Multiline = true;
			this.importText.Name = "importText";
			this.importText.Size = new System.Drawing.Size(393, 91);
			this.importText.TabIndex = 5;
			// 
			// label1
			// 
			this.label1.AutoSize = true;
			this.label1.Location = new System.Drawing.Point(12, 9);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(67, 13);
			this.label1.TabIndex = 6;
			this.label1.Text = "Profile Name";
			// 
			// label2
			// 
			this.label2.AutoSize = true;
			this.label2.Location = new System.Drawing.Point(154, 9);
			this.label2.Name = "label2";
			this.label2.Size = new System.Drawing.Size(148, 13);
			this.label2.TabIndex = 7;
			this.label2.Text = "Translator Regular Expression";
			// 
			// label3
			// 
			this.label3.AutoSize = true;
			this.label3.Location = new System.Drawing.Point(154, 75);
			this.label3.Name = "label3";
			this.label3.Size = new System.Drawing.Size(130, 13);
			this.label3.TabIndex = 8;
			this.label3.Text = "Import Regular Expression";
			// 
			// label4
			// 
			this.label4.AutoSize = true;
			this.label4.Location = new System.Drawing.Point(154, 146);
			this.label4.Name = "label4";
			this.label4.Size = new System.Drawing.Size(60, 13);
			this.label4.TabIndex = 9;
			this.label4.Text = "Import Text";
			// 
			// label5
			// 
			this.label5.AutoSize = true;
			this.label5.Location = new System.Drawing.Point(154, 256);
			this.label5.Name = "label5";
			this.label5.Size = new System.Drawing.Size(77, 13);
			this.label5.TabIndex = 10;
			this.label5.Text = "Import Preview";
			// 
			// sourceAccountCombo
			// 
			this.sourceAccountCombo.FormattingEnabled = true;
			this.sourceAccountCombo.Location = new System.Drawing.Point(12, 64);
			this.sourceAccountCombo.Name = "sourceAccountCombo";
			this.sourceAccountCombo.Size = new System.Drawing.Size(133, 21);
			this.sourceAccountCombo.TabIndex = 11;
			// 
			// targetAccountCombo
			// 
			this.targetAccountCombo.FormattingEnabled = true;
			this.targetAccountCombo.Location = new System.Drawing.Point(12, 104);
			this.targetAccountCombo.Name = "targetAccountCombo";
			this.targetAccountCombo.Size = new System.Drawing.Size(133, 21);
			this.targetAccountCombo.TabIndex = 12;
			// 
			// label6
			// 
			this.label6.AutoSize = true;
			this.label6.Location = new System.Drawing.Point(9, 48);
			this.label6.Name = "label6";
			this.label6.Size = new System.Drawing.Size(84, 13);
			this.label6.TabIndex = 13;
			this.label6.Text = "Source Account";
			// 
			// label7
			// 
			this.label7.AutoSize = true;
			this.label7.Location = new System.Drawing.Point(9, 88);
			this.label7.Name = "label7";
			this.label7.Size = new System.Drawing.Size(81, 13);
			this.label7.TabIndex = 14;
			this.label7.Text = "Target Account";
			// 
			// label8
			// 
			this.label8.AutoSize = true;
			this.label8.Location = new System.Drawing.Point(12, 256);
			this.label8.Name = "label8";
			this.label8.Size = new System.Drawing.Size(55, 13);
			this.label8.TabIndex = 15;
			this.label8.Text = "Profile List";
			// 
			// checkBox1
			// 
			this.checkBox1.AutoSize = true;
			this.checkBox1.Location = new System.Drawing.Point(12, 131);
			this.checkBox1.Name = "checkBox1";
			this.checkBox1.Size = new System.Drawing.Size(104, 17);
			this.checkBox1.TabIndex = 16;
			this.checkBox1.Text = "Invert value sign";
			this.checkBox1.UseVisualStyleBackColor = true;
			// 
			// cancelDialog
			// 
			this.cancelDialog.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.cancelDialog.Location = new System.Drawing.Point(465, 387);
			this.cancelDialog.Name = "cancelDialog";
			this.cancelDialog.Size = new System.Drawing.Size(82, 22);
			this.cancelDialog.TabIndex = 17;
			this.cancelDialog.Text = "&Cancel";
			this.cancelDialog.UseVisualStyleBackColor = true;
			// 
			// importDialog
			// 
			this.importDialog.Location = new System.Drawing.Point(377, 387);
			this.importDialog.Name = "importDialog";
			this.importDialog.Size = new System.Drawing.Size(82, 22);
			this.importDialog.TabIndex = 18;
			this.importDialog.Text = "&Import";
			this.importDialog.UseVisualStyleBackColor = true;
			// 
			// saveDialog
			// 
			this.saveDialog.Location = new System.Drawing.Point(12, 387);
			this.saveDialog.Name = "saveDialog";
			this.saveDialog.Size = new System.Drawing.Size(136, 22);
			this.saveDialog.TabIndex = 19;
			this.saveDialog.Text = "&Save Profile";
			this.saveDialog.UseVisualStyleBackColor = true;
			// 
			// Importer
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.AutoSize = true;
			this.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
			this.CancelButton = this.cancelDialog;
			this.ClientSize = new System.Drawing.Size(559, 421);
			this.Controls.Add(this.saveDialog);
			this.Controls.Add(this.importDialog);
			this.Controls.Add(this.cancelDialog);
			this.Controls.Add(this.checkBox1);
			this.Controls.Add(this.label8);
			this.Controls.Add(this.label7);
			this.Controls.Add(this.label6);
			this.Controls.Add(this.targetAccountCombo);
			this.Controls.Add(this.sourceAccountCombo);
			this.Controls.Add(this.label5);
			this.Controls.Add(this.label4);
			this.Controls.Add(this.label3);
			this.Controls.Add(this.label2);
			this.Controls.Add(this.label1);
			this.Controls.Add(this.importText);
			this.Controls.Add(this.importerRegex);
			this.Controls.Add(this.translatorRegex);
			this.Controls.Add(this.importProfileName);
			this.Controls.Add(this.exampleListView);
			this.Controls.Add(this.importProfilesList);
			this.HelpButton = true;
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "Importer";
			this.Text = "Importer";
			this.HelpButtonClicked += new System.ComponentModel.CancelEventHandler(Importer_HelpButtonClicked);
			this.ResumeLayout(false);
			this.PerformLayout();

		}
		#endregion

		private void Importer_HelpButtonClicked(object sender, System.ComponentModel.CancelEventArgs e)
		{
			// Shown modeless, so the help window can stay open next to the importer dialog; the
			// event is cancelled so the form does not also enter help mode.
			new ImporterHelp().Show();
			e.Cancel = true;
		}
	}
}
