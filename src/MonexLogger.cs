/*
 * A user control that shows the text of each logging event raised by ApplicationEventAppender in a
 * read-only text box, with the newest line on top, and lets the user pick the root logger level
 * from a context menu. The constructor subscribes to the appender's static event and Dispose
 * unsubscribes. Events may arrive on any thread, and addLog moves them onto the text box's thread.
 * After each level change, the menu check marks are read back from the logger named for the
 * appender.
 */
using log4net.Appender;
using cMonex.logging;
using log4net;
using System.Reflection;

namespace cMonex
{
    public class MonexLogger : System.Windows.Forms.UserControl
    {
        private delegate void AddLogCallback(string log);
        private static readonly ILog logger = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

        private ILog eventLogger;

        private int lastWidth;
        private int lastHeight;

        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.TextBox logBox;
        private System.Windows.Forms.ContextMenuStrip contextMenuStrip1;
        private System.Windows.Forms.ToolStripMenuItem eventLevelToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem debugToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem infoToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem warnToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem errorToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem fatalToolStripMenuItem;

        public MonexLogger()
        {
            InitializeComponent();
            // The static event keeps this control referenced until Dispose removes the handler.
            ApplicationEventAppender.OnLoggingEvent += new ApplicationEventAppender.LoggingEventDelegate(ApplicationEventAppender_logEvent);
            
            // Logger named after the appender type; its enabled levels drive the menu check marks.
            eventLogger = LogManager.GetLogger(typeof(ApplicationEventAppender));

            if (eventLogger != null)
            {
                showEventLevels();
            }
        }

        /// <summary>
        /// Check marks reflect the appender logger's levels; called at construction time and after
        /// each change of level.
        /// </summary>
        private void showEventLevels()
        {
            // Is*Enabled is true for every level at or above the effective threshold. So after
            // choosing WARN, the Warn, Error and Fatal items are checked and Debug and Info are
            // not.
            debugToolStripMenuItem.Checked = eventLogger.IsDebugEnabled;
            errorToolStripMenuItem.Checked = eventLogger.IsErrorEnabled;
            fatalToolStripMenuItem.Checked = eventLogger.IsFatalEnabled;
            infoToolStripMenuItem.Checked = eventLogger.IsInfoEnabled;
            warnToolStripMenuItem.Checked = eventLogger.IsWarnEnabled;
        }

        private void ApplicationEventAppender_logEvent(object sender, ApplicationEventAppender.LoggingEventArgs args)
        {
            addLog(args.logText);
        }

        private void MonexLogger_Load(object sender, System.EventArgs e)
        {
            lastWidth = this.Width;
            lastHeight = this.Height;
        }

        /// <summary>
        /// Keeps the text box filling the whole control.
        /// </summary>
        private void MonexLogger_Resize(object sender, System.EventArgs e)
        {
            logBox.Width = this.Width;
            logBox.Height = this.Height;
            
            lastWidth = this.Width;
            lastHeight = this.Height;
        }

        public void addLog(string log)
        {
            // Invoke runs addLog again on the thread that owns the text box and waits for it to
            // finish, so the text is only changed on that thread.
            if (this.logBox.InvokeRequired)
            {
                AddLogCallback callback = new AddLogCallback(addLog);
                logBox.Invoke(callback, log);
            }
            else
            {
                // Prepending puts the newest line first; the whole text is rebuilt for each added
                // line.
                logBox.Text = log + "\r\n" + logBox.Text;
            }
        }

        /// <summary>
        /// Sets the root logger, which feeds the appender, to the level named by the item's Tag.
        /// </summary>
        private void setEventLevel(System.Windows.Forms.ToolStripMenuItem item)
        {
            log4net.Repository.Hierarchy.Hierarchy hierarchy = (log4net.Repository.Hierarchy.Hierarchy)LogManager.GetRepository();
            // The Tag strings set in InitializeComponent are the level names looked up here; for
            // example, "INFO" gives the Info level.
            hierarchy.Root.Level = hierarchy.LevelMap[(string)item.Tag];
            showEventLevels();
        }

        private void debugToolStripMenuItem_Click(object sender, System.EventArgs e)
        {
            setEventLevel(debugToolStripMenuItem);
        }

        private void infoToolStripMenuItem_Click(object sender, System.EventArgs e)
        {
            setEventLevel(infoToolStripMenuItem);
        }

        private void warnToolStripMenuItem_Click(object sender, System.EventArgs e)
        {
            setEventLevel(warnToolStripMenuItem);
        }

        private void errorToolStripMenuItem_Click(object sender, System.EventArgs e)
        {
            setEventLevel(errorToolStripMenuItem);
        }

        private void fatalToolStripMenuItem_Click(object sender, System.EventArgs e)
        {
            setEventLevel(fatalToolStripMenuItem);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            // A new delegate for the same instance and method compares equal to the subscribed
            // one, so this removes it; it runs whether or not disposing is true.
            ApplicationEventAppender.OnLoggingEvent -= new ApplicationEventAppender.LoggingEventDelegate(ApplicationEventAppender_logEvent);
            base.Dispose(disposing);
        }

        /// <summary>
        /// Each level item's Click handler passes that item to setEventLevel, and the text box
        /// takes its right-click menu from contextMenuStrip1.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(MonexLogger));
            this.logBox = new System.Windows.Forms.TextBox();
            this.contextMenuStrip1 = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.eventLevelToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.debugToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.infoToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.warnToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.errorToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.fatalToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.contextMenuStrip1.SuspendLayout();
            this.SuspendLayout();
            // 
            // logBox
            // 
            this.logBox.ContextMenuStrip = this.contextMenuStrip1;
            // Under Mono a TextBox brings its own ContextMenu, which would win over the strip.
            this.logBox.ContextMenu = null;
            resources.ApplyResources(this.logBox, "logBox");
            this.logBox.Name = "logBox";
            this.logBox.ReadOnly = true;
            // 
            // contextMenuStrip1
            // 
            this.contextMenuStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.eventLevelToolStripMenuItem});
            this.contextMenuStrip1.Name = "contextMenuStrip1";
            resources.ApplyResources(this.contextMenuStrip1, "contextMenuStrip1");
            // 
            // eventLevelToolStripMenuItem
            // 
            this.eventLevelToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.debugToolStripMenuItem,
            this.infoToolStripMenuItem,
            this.warnToolStripMenuItem,
            this.errorToolStripMenuItem,
            this.fatalToolStripMenuItem});
            this.eventLevelToolStripMenuItem.Name = "eventLevelToolStripMenuItem";
            resources.ApplyResources(this.eventLevelToolStripMenuItem, "eventLevelToolStripMenuItem");
            // 
            // debugToolStripMenuItem
            // 
            resources.ApplyResources(this.debugToolStripMenuItem, "debugToolStripMenuItem");
            this.debugToolStripMenuItem.Name = "debugToolStripMenuItem";
            this.debugToolStripMenuItem.Tag = "DEBUG";
            this.debugToolStripMenuItem.Click += new System.EventHandler(this.debugToolStripMenuItem_Click);
            // 
            // infoToolStripMenuItem
            // 
            resources.ApplyResources(this.infoToolStripMenuItem, "infoToolStripMenuItem");
            this.infoToolStripMenuItem.Name = "infoToolStripMenuItem";
            this.infoToolStripMenuItem.Tag = "INFO";
            this.infoToolStripMenuItem.Click += new System.EventHandler(this.infoToolStripMenuItem_Click);
            // 
            // warnToolStripMenuItem
            // 
            resources.ApplyResources(this.warnToolStripMenuItem, "warnToolStripMenuItem");
            this.warnToolStripMenuItem.Name = "warnToolStripMenuItem";
            this.warnToolStripMenuItem.Tag = "WARN";
            this.warnToolStripMenuItem.Click += new System.EventHandler(this.warnToolStripMenuItem_Click);
            // 
            // errorToolStripMenuItem
            // 
            resources.ApplyResources(this.errorToolStripMenuItem, "errorToolStripMenuItem");
            this.errorToolStripMenuItem.Name = "errorToolStripMenuItem";
            this.errorToolStripMenuItem.Tag = "ERROR";
            this.errorToolStripMenuItem.Click += new System.EventHandler(this.errorToolStripMenuItem_Click);
            // 
            // fatalToolStripMenuItem
            // 
            resources.ApplyResources(this.fatalToolStripMenuItem, "fatalToolStripMenuItem");
            this.fatalToolStripMenuItem.Name = "fatalToolStripMenuItem";
            this.fatalToolStripMenuItem.Tag = "FATAL";
            this.fatalToolStripMenuItem.Click += new System.EventHandler(this.fatalToolStripMenuItem_Click);
            // 
            // MonexLogger
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.logBox);
            this.Name = "MonexLogger";
            this.Load += new System.EventHandler(this.MonexLogger_Load);
            this.Resize += new System.EventHandler(this.MonexLogger_Resize);
            this.contextMenuStrip1.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
