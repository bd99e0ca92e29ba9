/*
 * Runs the main window: it creates the model controller, points it at a per-user data folder,
 * wires the controller's completion and error events to the status bar, and starts initialisation.
 * Controller events can arrive on worker threads, so status text goes through addMessage and
 * addSelectedMessage, which marshal onto the UI thread and drop messages once closing has begun.
 * Menu items trigger model reload and save or open modal currency and importer dialogs. On close
 * the configuration is saved, the user chooses whether to save data, and the window then waits for
 * the controller's threads to finish.
 */
using System;
using System.Drawing;
using System.IO;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using cMonex.MonexModel;
using cMonex.MonexModel.bo;
using log4net;

namespace cMonex
{
	public class Monex : System.Windows.Forms.Form
	{
		
		#region attributes
		private readonly static ILog logger = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);
		private MonexController _monexController;
		/// <summary>
		/// Signatures used to re-enter addMessage and addSelectedMessage through Control.Invoke.
		/// </summary>
		private delegate void AddMessageCallback(string text);
		private delegate void AddSelectedMessageCallback(string text);

		/// <summary>
		/// Static, so it is shared by every instance of the form; while it is set, cross-thread
		/// messages are dropped. A cancelled close clears it again.
		/// </summary>
		private static bool isClosing = false;


		/// <summary>
		/// Window size at the last accepted resize, first set in Monex_Load; Monex_Resize grows the
		/// child controls by the difference from it.
		/// </summary>
		private int lastWidth, lastHeight;

		private System.ComponentModel.IContainer components;
		
		
		private System.Windows.Forms.StatusStrip monexStatusStrip;
		private System.Windows.Forms.ToolStripStatusLabel monexStatusStripMessage;
		private System.Windows.Forms.ToolStripProgressBar monexStatusStripProgress;
		private System.Windows.Forms.TabControl mainTabControl;
		private System.Windows.Forms.TabPage mainTabPage;
		private System.Windows.Forms.TabPage logTabPage;
		private cMonex.MonexLogger monexLogger;
		private System.Windows.Forms.MenuStrip menuStrip1;
		private System.Windows.Forms.ToolStripMenuItem fileToolStripMenuItem;
		private System.Windows.Forms.ToolStripMenuItem reloadModelToolStripMenuItem;
		private System.Windows.Forms.ToolStripMenuItem saveModelToolStripMenuItem;
		private System.Windows.Forms.ToolStripSeparator toolStripMenuItem1;
		private System.Windows.Forms.ToolStripMenuItem exitToolStripMenuItem;
		private cMonex.AccountOverview accountOverview1;
		private System.Windows.Forms.ToolStripMenuItem currenciesToolStripMenuItem;
		private System.Windows.Forms.ToolStripMenuItem importerToolStripMenuItem;
		private System.Windows.Forms.ToolStripStatusLabel monexStatusStripSelected;
		

		#endregion

		#region constructor

		public Monex()
		{
			//
			// Die Windows Form-Designerunterstützung benötigt diesen Aufruf.
			//
			InitializeComponent();

			this.Text = Application.ProductName + ' ' + Application.ProductVersion;
			// Called on the constructing thread before the controller exists, so it takes the
			// direct branch of addMessage.
			addMessage("Initialising ...");
			monexController = new MonexController();
			accountOverview1.monexController = monexController;
			accountOverview1.parentWindow = this;
			// Per-user folder cMonex under the local application data path; it is created on first
			// start and handed to the controller as its dataPath.
			string localAppDataPath = Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData) + "\\cMonex\\";
			if(!Directory.Exists(localAppDataPath)) {
				Directory.CreateDirectory(localAppDataPath);
			}
			monexController.dataPath = localAppDataPath;
			// Handlers are attached before startInit so a completion or error raised by
			// initialisation is not missed.
			monexController.initComplete += new MonexController.EventDelegate(modelInitComplete);
			monexController.modelReloadComplete += new MonexController.EventDelegate(modelReloadComplete);
			monexController.modelSaveComplete += new MonexController.EventDelegate(modelSaveComplete);
			monexController.modelError += new MonexController.ErrorEventDelegate(modelError);
			monexController.startInit();
		}
		#endregion
		#region methods

		public void modelInitComplete(object from, EventArgs args)
		{
			addMessage("Init complete");
		}
		public void modelReloadComplete(object from, EventArgs args)
		{
			addMessage("Model reload complete");
		}
		public void modelSaveComplete(object from, EventArgs args)
		{
			addMessage("Model save complete");
		}
		public void modelError(object from, cMonex.MonexModel.ErrorEventArgs args)
		{
			string stackTrace = "Model error : " + args.exception.Message;
			// Indents every stack-trace line with a tab and dash, but only the first line reaches
			// the status bar: "Model error : x\r\n\t - at ..." shows as "Model error : x".
			stackTrace += "\r\n\t - " + args.exception.StackTrace.Replace("\r\n","\r\n\t - ");
			addMessage(stackTrace);
		}
		
		public void addMessage(string message)
		{
			// From a worker thread the call is re-issued on the UI thread through Invoke, which
			// blocks until it runs and then takes the else branch.
			if(this.monexStatusStrip.InvokeRequired) {
				if(!isClosing) {
				// It's on a different thread, so use Invoke.
				AddMessageCallback d = new AddMessageCallback(addMessage);
				object[] parameters = new object[1];
				parameters[0] = message;
				this.monexStatusStrip.Invoke(d, parameters);
				}
			} else {
				// The status label shows a single line, so anything after the first CRLF is
				// dropped.
				int newLineIndex = message.IndexOf("\r\n");
				if(newLineIndex >= 0) {
					message = message.Substring(0,newLineIndex);
				} 
				this.monexStatusStripMessage.Text = message;
			}
		}

		public void addSelectedMessage(string message)
		{
			if(this.monexStatusStrip.InvokeRequired) {
				if(!isClosing) {
					// It's on a different thread, so use Invoke.
					AddSelectedMessageCallback d = new AddSelectedMessageCallback(addSelectedMessage);
					object[] parameters = new object[1];
					parameters[0] = message;
					this.monexStatusStrip.Invoke(d, parameters);
				}
			} else {
				this.monexStatusStripSelected.Text = message;
			}
		}
		#endregion

		private void Monex_Resize(object sender, System.EventArgs e)
		{
			// Deltas against the last accepted size: last width 500 and new width 600 widen the
			// tab control, logger and account overview by 100 each.
			int xDiff = this.Width - lastWidth;
			int yDiff = this.Height - lastHeight;
			// don't notice the size of the statusbar, resize has to be called to adjust it properly 
			// which can be managed by setting it's anchor to left and right
			if(this.Width >= this.MinimumSize.Width) {
				// Below the minimum width nothing changes and lastWidth is kept, so the next
				// accepted resize applies the whole difference since then; heights follow the same
				// rule.
				this.mainTabControl.Width = this.mainTabControl.Width + xDiff;
				this.monexLogger.Width = this.monexLogger.Width + xDiff;
				this.accountOverview1.Width = this.accountOverview1.Width + xDiff;
				lastWidth = this.Width;
			} 
			if(this.Height >= this.MinimumSize.Height) {
				this.mainTabControl.Height = this.mainTabControl.Height + yDiff;
				this.monexLogger.Height = this.monexLogger.Height + yDiff;
				this.accountOverview1.Height = this.accountOverview1.Height + yDiff;
				lastHeight = this.Height;
			}
		}

		#region properties

		private MonexController monexController
		{
			get { return this._monexController ;}
			set { this._monexController = value; }
		}
		#endregion

		private void Monex_Load(object sender, System.EventArgs e)
		{
			// Baseline for Monex_Resize; the empty string clears the selection label.
			lastWidth = this.Width;
			lastHeight = this.Height;
			addSelectedMessage("");
		}

		private void reloadModelToolStripMenuItem_Click(object sender, System.EventArgs e)
		{
			monexController.startReloadModel();
		}

		private void saveModelToolStripMenuItem_Click(object sender, System.EventArgs e)
		{
			monexController.startSaveModel();
		}

		private void exitToolStripMenuItem_Click(object sender, System.EventArgs e)
		{
			this.Close();
		}

		private void Monex_FormClosing(object sender, System.Windows.Forms.FormClosingEventArgs e)
		{
			// Set before the prompt so worker messages are dropped while the dialog is up; Cancel
			// resets it because the window stays open.
			isClosing = true;
			// The configuration is saved on every close attempt, before the user answers, Cancel
			// included.
			cMonex.configuration.Configuration.getConfig().saveConfiguration();
			DialogResult result = MessageBox.Show("Save Data ?", "Closing", MessageBoxButtons.YesNoCancel);
			if(result == DialogResult.Yes ) {
				monexController.saveModel();
			} else if(result == DialogResult.Cancel) {
				e.Cancel = true;
				isClosing = false;
			}
			// Runs for every answer, Cancel included: the UI thread pumps messages with DoEvents
			// and checks every 500 ms until the controller reports no active threads.
			while(monexController.activeThreadCount > 0) {
				Application.DoEvents();
				Thread.Sleep(500);
			}
		}

		private void currenciesToolStripMenuItem_Click(object sender, System.EventArgs e)
		{
			CurrencyOverview currencyOverview = new CurrencyOverview();
			currencyOverview.monexController = monexController;
			// The dialog shares the main controller and is disposed explicitly because a form
			// shown with ShowDialog is not disposed when it closes.
			currencyOverview.ShowDialog();
			currencyOverview.Dispose();
		}

		private void importerToolStripMenuItem_Click(object sender, System.EventArgs e)
		{
			Importer importer = new Importer();
			// Same modal pattern as the currency dialog, but the importer is not given the
			// controller.
			importer.ShowDialog();
			importer.Dispose();
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Windows Form-Designer-generierter Code
		/// <summary>
		/// Erforderliche Methode für die Designerunterstützung. 
		/// Der Inhalt der Methode darf nicht mit dem Code-Editor geändert werden.
		/// </summary>
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(Monex));
			this.monexStatusStrip = new System.Windows.Forms.StatusStrip();
			this.monexStatusStripMessage = new System.Windows.Forms.ToolStripStatusLabel();
			this.monexStatusStripProgress = new System.Windows.Forms.ToolStripProgressBar();
			this.mainTabControl = new System.Windows.Forms.TabControl();
			this.mainTabPage = new System.Windows.Forms.TabPage();
			this.accountOverview1 = new cMonex.AccountOverview();
			this.logTabPage = new System.Windows.Forms.TabPage();
			this.monexLogger = new cMonex.MonexLogger();
			this.menuStrip1 = new System.Windows.Forms.MenuStrip();
			this.fileToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.reloadModelToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.saveModelToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.toolStripMenuItem1 = new System.Windows.Forms.ToolStripSeparator();
			this.exitToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.currenciesToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.importerToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.monexStatusStripSelected = new System.Windows.Forms.ToolStripStatusLabel();
			this.monexStatusStrip.SuspendLayout();
			this.mainTabControl.SuspendLayout();
			this.mainTabPage.SuspendLayout();
			this.logTabPage.SuspendLayout();
			this.menuStrip1.SuspendLayout();
			this.SuspendLayout();
			// 
			// monexStatusStrip
			// 
			this.monexStatusStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.monexStatusStripMessage,
            this.monexStatusStripProgress,
            this.monexStatusStripSelected});
			resources.ApplyResources(this.monexStatusStrip, "monexStatusStrip");
			this.monexStatusStrip.Name = "monexStatusStrip";
			// 
			// monexStatusStripMessage
			// 
			this.monexStatusStripMessage.Name = "monexStatusStripMessage";
			resources.ApplyResources(this.monexStatusStripMessage, "monexStatusStripMessage");
			// 
			// monexStatusStripProgress
			// 
			this.monexStatusStripProgress.Name = "monexStatusStripProgress";
			resources.ApplyResources(this.monexStatusStripProgress, "monexStatusStripProgress");
			// 
			// mainTabControl
			// 
			this.mainTabControl.Controls.Add(this.mainTabPage);
			this.mainTabControl.Controls.Add(this.logTabPage);
			resources.ApplyResources(this.mainTabControl, "mainTabControl");
			this.mainTabControl.Name = "mainTabControl";
			this.mainTabControl.SelectedIndex = 0;
			// 
			// mainTabPage
			// 
			this.mainTabPage.Controls.Add(this.accountOverview1);
			resources.ApplyResources(this.mainTabPage, "mainTabPage");
			this.mainTabPage.Name = "mainTabPage";
			this.mainTabPage.UseVisualStyleBackColor = true;
			// 
			// accountOverview1
			// 
			resources.ApplyResources(this.accountOverview1, "accountOverview1");
			this.accountOverview1.monexController = null;
			this.accountOverview1.Name = "accountOverview1";
			// 
			// logTabPage
			// 
			this.logTabPage.Controls.Add(this.monexLogger);
			resources.ApplyResources(this.logTabPage, "logTabPage");
			this.logTabPage.Name = "logTabPage";
			this.logTabPage.UseVisualStyleBackColor = true;
			// 
			// monexLogger
			// 
			resources.ApplyResources(this.monexLogger, "monexLogger");
			this.monexLogger.Name = "monexLogger";
			// 
			// menuStrip1
			// 
			this.menuStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.fileToolStripMenuItem,
            this.currenciesToolStripMenuItem,
            this.importerToolStripMenuItem});
			resources.ApplyResources(this.menuStrip1, "menuStrip1");
			this.menuStrip1.Name = "menuStrip1";
			// 
			// fileToolStripMenuItem
			// 
			this.fileToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.reloadModelToolStripMenuItem,
            this.saveModelToolStripMenuItem,
            this.toolStripMenuItem1,
            this.exitToolStripMenuItem});
			this.fileToolStripMenuItem.Name = "fileToolStripMenuItem";
			resources.ApplyResources(this.fileToolStripMenuItem, "fileToolStripMenuItem");
			// 
			// reloadModelToolStripMenuItem
			// 
			this.reloadModelToolStripMenuItem.Name = "reloadModelToolStripMenuItem";
			resources.ApplyResources(this.reloadModelToolStripMenuItem, "reloadModelToolStripMenuItem");
			this.reloadModelToolStripMenuItem.Click += new System.EventHandler(this.reloadModelToolStripMenuItem_Click);
			// 
			// saveModelToolStripMenuItem
			// 
			this.saveModelToolStripMenuItem.Name = "saveModelToolStripMenuItem";
			resources.ApplyResources(this.saveModelToolStripMenuItem, "saveModelToolStripMenuItem");
			this.saveModelToolStripMenuItem.Click += new System.EventHandler(this.saveModelToolStripMenuItem_Click);
			// 
			// toolStripMenuItem1
			// 
			this.toolStripMenuItem1.Name = "toolStripMenuItem1";
			resources.ApplyResources(this.toolStripMenuItem1, "toolStripMenuItem1");
			// 
			// exitToolStripMenuItem
			// 
			this.exitToolStripMenuItem.Name = "exitToolStripMenuItem";
			resources.ApplyResources(this.exitToolStripMenuItem, "exitToolStripMenuItem");
			this.exitToolStripMenuItem.Click += new System.EventHandler(this.exitToolStripMenuItem_Click);
			// 
			// currenciesToolStripMenuItem
			// 
			this.currenciesToolStripMenuItem.Name = "currenciesToolStripMenuItem";
			resources.ApplyResources(this.currenciesToolStripMenuItem, "currenciesToolStripMenuItem");
			this.currenciesToolStripMenuItem.Click += new System.EventHandler(this.currenciesToolStripMenuItem_Click);
			// 
			// importerToolStripMenuItem
			// 
			this.importerToolStripMenuItem.Name = "importerToolStripMenuItem";
			resources.ApplyResources(this.importerToolStripMenuItem, "importerToolStripMenuItem");
			this.importerToolStripMenuItem.Click += new System.EventHandler(this.importerToolStripMenuItem_Click);
			// 
			// monexStatusStripSelected
			// 
			this.monexStatusStripSelected.Name = "monexStatusStripSelected";
			resources.ApplyResources(this.monexStatusStripSelected, "monexStatusStripSelected");
			// 
			// Monex
			// 
			resources.ApplyResources(this, "$this");
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this.mainTabControl);
			this.Controls.Add(this.monexStatusStrip);
			this.Controls.Add(this.menuStrip1);
			this.MainMenuStrip = this.menuStrip1;
			this.Name = "Monex";
			this.Resize += new System.EventHandler(this.Monex_Resize);
			this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.Monex_FormClosing);
			this.Load += new System.EventHandler(this.Monex_Load);
			this.monexStatusStrip.ResumeLayout(false);
			this.monexStatusStrip.PerformLayout();
			this.mainTabControl.ResumeLayout(false);
			this.mainTabPage.ResumeLayout(false);
			this.logTabPage.ResumeLayout(false);
			this.menuStrip1.ResumeLayout(false);
			this.menuStrip1.PerformLayout();
			this.ResumeLayout(false);
			this.PerformLayout();

		}
		#endregion
	}
}
