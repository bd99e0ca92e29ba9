namespace cMonex
{
    partial class AccountOverview
    {
        /// <summary> 
        /// Erforderliche Designervariable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary> 
        /// Verwendete Ressourcen bereinigen.
        /// </summary>
        /// <param name="disposing">True, wenn verwaltete Ressourcen gelöscht werden sollen; andernfalls False.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Vom Komponenten-Designer generierter Code

        /// <summary> 
        /// Erforderliche Methode für die Designerunterstützung. 
        /// Der Inhalt der Methode darf nicht mit dem Code-Editor geändert werden.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.splitContainer = new System.Windows.Forms.SplitContainer();
            this.accountList = new System.Windows.Forms.TreeView();
            this.accountContextMenu = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.addToolStripMenuItem1 = new System.Windows.Forms.ToolStripMenuItem();
            this.editToolStripMenuItem1 = new System.Windows.Forms.ToolStripMenuItem();
            this.deleteToolStripMenuItem1 = new System.Windows.Forms.ToolStripMenuItem();
            this.cmbFilterMonth = new System.Windows.Forms.ComboBox();
            this.txtFilter = new System.Windows.Forms.TextBox();
            this.btnFilter = new System.Windows.Forms.Button();
            this.label2 = new System.Windows.Forms.Label();
            this.label1 = new System.Windows.Forms.Label();
            this.dtpFilterTo = new System.Windows.Forms.DateTimePicker();
            this.dtpFilterFrom = new System.Windows.Forms.DateTimePicker();
            this.accountDetailList = new System.Windows.Forms.ListView();
            this.transactionContextMenu = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.addToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.editToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.deleteToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem1 = new System.Windows.Forms.ToolStripSeparator();
            this.copyTransactionToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.copyToNextMonthToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.showMonthlyTotalsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem2 = new System.Windows.Forms.ToolStripSeparator();
            this.filterToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.splitContainer.Panel1.SuspendLayout();
            this.splitContainer.Panel2.SuspendLayout();
            this.splitContainer.SuspendLayout();
            this.accountContextMenu.SuspendLayout();
            this.transactionContextMenu.SuspendLayout();
            this.SuspendLayout();
            // 
            // splitContainer
            // 
            this.splitContainer.Dock = System.Windows.Forms.DockStyle.Fill;
            this.splitContainer.FixedPanel = System.Windows.Forms.FixedPanel.Panel1;
            this.splitContainer.Location = new System.Drawing.Point(0, 0);
            this.splitContainer.Name = "splitContainer";
            // 
            // splitContainer.Panel1
            // 
            this.splitContainer.Panel1.Controls.Add(this.accountList);
            // 
            // splitContainer.Panel2
            // 
            this.splitContainer.Panel2.Controls.Add(this.cmbFilterMonth);
            this.splitContainer.Panel2.Controls.Add(this.txtFilter);
            this.splitContainer.Panel2.Controls.Add(this.btnFilter);
            this.splitContainer.Panel2.Controls.Add(this.label2);
            this.splitContainer.Panel2.Controls.Add(this.label1);
            this.splitContainer.Panel2.Controls.Add(this.dtpFilterTo);
            this.splitContainer.Panel2.Controls.Add(this.dtpFilterFrom);
            this.splitContainer.Panel2.Controls.Add(this.accountDetailList);
            this.splitContainer.Size = new System.Drawing.Size(510, 328);
            this.splitContainer.SplitterDistance = 117;
            this.splitContainer.TabIndex = 0;
            this.splitContainer.SplitterMoved += new System.Windows.Forms.SplitterEventHandler(this.splitContainer_SplitterMoved);
            // 
            // accountList
            // 
            this.accountList.ContextMenuStrip = this.accountContextMenu;
            this.accountList.HideSelection = false;
            this.accountList.Location = new System.Drawing.Point(0, 0);
            this.accountList.Name = "accountList";
            this.accountList.Size = new System.Drawing.Size(118, 328);
            this.accountList.TabIndex = 0;
            this.accountList.MouseClick += new System.Windows.Forms.MouseEventHandler(this.accountList_MouseClick);
            this.accountList.DoubleClick += new System.EventHandler(this.accountList_DoubleClick);
            this.accountList.AfterSelect += new System.Windows.Forms.TreeViewEventHandler(this.accountList_AfterSelect);
            this.accountList.KeyUp += new System.Windows.Forms.KeyEventHandler(this.accountList_KeyUp);
            // 
            // accountContextMenu
            // 
            this.accountContextMenu.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.addToolStripMenuItem1,
            this.editToolStripMenuItem1,
            this.deleteToolStripMenuItem1});
            this.accountContextMenu.Name = "contextMenuStrip2";
            this.accountContextMenu.Size = new System.Drawing.Size(117, 70);
            this.accountContextMenu.Opening += new System.ComponentModel.CancelEventHandler(this.accountContextMenu_Opening);
            // 
            // addToolStripMenuItem1
            // 
            this.addToolStripMenuItem1.Name = "addToolStripMenuItem1";
            this.addToolStripMenuItem1.Size = new System.Drawing.Size(116, 22);
            this.addToolStripMenuItem1.Text = "&Add";
            this.addToolStripMenuItem1.Click += new System.EventHandler(this.addToolStripMenuItem1_Click);
            // 
            // editToolStripMenuItem1
            // 
            this.editToolStripMenuItem1.Name = "editToolStripMenuItem1";
            this.editToolStripMenuItem1.Size = new System.Drawing.Size(116, 22);
            this.editToolStripMenuItem1.Text = "&Edit";
            this.editToolStripMenuItem1.Click += new System.EventHandler(this.editToolStripMenuItem1_Click);
            // 
            // deleteToolStripMenuItem1
            // 
            this.deleteToolStripMenuItem1.Name = "deleteToolStripMenuItem1";
            this.deleteToolStripMenuItem1.Size = new System.Drawing.Size(116, 22);
            this.deleteToolStripMenuItem1.Text = "&Delete";
            this.deleteToolStripMenuItem1.Click += new System.EventHandler(this.deleteToolStripMenuItem1_Click);
            // 
            // cmbFilterMonth
            // 
            this.cmbFilterMonth.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbFilterMonth.FormattingEnabled = true;
            this.cmbFilterMonth.Location = new System.Drawing.Point(289, 3);
            this.cmbFilterMonth.Name = "cmbFilterMonth";
            this.cmbFilterMonth.Size = new System.Drawing.Size(97, 21);
            this.cmbFilterMonth.TabIndex = 7;
            this.cmbFilterMonth.SelectedIndexChanged += new System.EventHandler(this.cmbFilterMonth_SelectedIndexChanged);
            // 
            // txtFilter
            // 
            this.txtFilter.Location = new System.Drawing.Point(67, 33);
            this.txtFilter.Name = "txtFilter";
            this.txtFilter.Size = new System.Drawing.Size(216, 20);
            this.txtFilter.TabIndex = 6;
            // 
            // btnFilter
            // 
            this.btnFilter.Location = new System.Drawing.Point(289, 30);
            this.btnFilter.Name = "btnFilter";
            this.btnFilter.Size = new System.Drawing.Size(97, 23);
            this.btnFilter.TabIndex = 5;
            this.btnFilter.Text = "filter";
            this.btnFilter.UseVisualStyleBackColor = true;
            this.btnFilter.Click += new System.EventHandler(this.btnFilter_Click);
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(7, 36);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(20, 13);
            this.label2.TabIndex = 4;
            this.label2.Text = "To";
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(7, 7);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(30, 13);
            this.label1.TabIndex = 3;
            this.label1.Text = "From";
            // 
            // dtpFilterTo
            // 
            this.dtpFilterTo.Format = System.Windows.Forms.DateTimePickerFormat.Short;
            this.dtpFilterTo.Location = new System.Drawing.Point(178, 3);
            this.dtpFilterTo.Name = "dtpFilterTo";
            this.dtpFilterTo.ShowCheckBox = true;
            this.dtpFilterTo.Size = new System.Drawing.Size(105, 20);
            this.dtpFilterTo.TabIndex = 2;
            // 
            // dtpFilterFrom
            // 
            this.dtpFilterFrom.Format = System.Windows.Forms.DateTimePickerFormat.Short;
            this.dtpFilterFrom.Location = new System.Drawing.Point(67, 3);
            this.dtpFilterFrom.Name = "dtpFilterFrom";
            this.dtpFilterFrom.ShowCheckBox = true;
            this.dtpFilterFrom.Size = new System.Drawing.Size(105, 20);
            this.dtpFilterFrom.TabIndex = 1;
            // 
            // accountDetailList
            // 
            this.accountDetailList.Activation = System.Windows.Forms.ItemActivation.OneClick;
            this.accountDetailList.ContextMenuStrip = this.transactionContextMenu;
            this.accountDetailList.FullRowSelect = true;
            this.accountDetailList.GridLines = true;
            this.accountDetailList.HideSelection = false;
            this.accountDetailList.Location = new System.Drawing.Point(3, 56);
            this.accountDetailList.Name = "accountDetailList";
            this.accountDetailList.ShowGroups = false;
            this.accountDetailList.Size = new System.Drawing.Size(383, 269);
            this.accountDetailList.TabIndex = 0;
            this.accountDetailList.UseCompatibleStateImageBehavior = false;
            this.accountDetailList.View = System.Windows.Forms.View.Details;
            this.accountDetailList.MouseClick += new System.Windows.Forms.MouseEventHandler(this.accountDetailList_MouseClick);
            this.accountDetailList.DoubleClick += new System.EventHandler(this.accountDetailList_DoubleClick);
            this.accountDetailList.SelectedIndexChanged += new System.EventHandler(this.accountDetailList_SelectedIndexChanged);
            this.accountDetailList.ColumnClick += new System.Windows.Forms.ColumnClickEventHandler(this.accountDetailList_ColumnClick);
            this.accountDetailList.KeyUp += new System.Windows.Forms.KeyEventHandler(this.accountDetailList_KeyUp);
            // 
            // transactionContextMenu
            // 
            this.transactionContextMenu.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.addToolStripMenuItem,
            this.editToolStripMenuItem,
            this.deleteToolStripMenuItem,
            this.toolStripMenuItem1,
            this.copyTransactionToolStripMenuItem,
            this.copyToNextMonthToolStripMenuItem,
            this.showMonthlyTotalsToolStripMenuItem,
            this.toolStripMenuItem2,
            this.filterToolStripMenuItem});
            this.transactionContextMenu.Name = "contextMenuStrip1";
            this.transactionContextMenu.Size = new System.Drawing.Size(185, 170);
            this.transactionContextMenu.Opening += new System.ComponentModel.CancelEventHandler(this.transactionContextMenu_Opening);
            // 
            // addToolStripMenuItem
            // 
            this.addToolStripMenuItem.Name = "addToolStripMenuItem";
            this.addToolStripMenuItem.Size = new System.Drawing.Size(184, 22);
            this.addToolStripMenuItem.Text = "&Add";
            this.addToolStripMenuItem.Click += new System.EventHandler(this.addToolStripMenuItem_Click);
            // 
            // editToolStripMenuItem
            // 
            this.editToolStripMenuItem.Name = "editToolStripMenuItem";
            this.editToolStripMenuItem.Size = new System.Drawing.Size(184, 22);
            this.editToolStripMenuItem.Text = "&Edit";
            this.editToolStripMenuItem.Click += new System.EventHandler(this.editToolStripMenuItem_Click);
            // 
            // deleteToolStripMenuItem
            // 
            this.deleteToolStripMenuItem.Name = "deleteToolStripMenuItem";
            this.deleteToolStripMenuItem.Size = new System.Drawing.Size(184, 22);
            this.deleteToolStripMenuItem.Text = "&Delete";
            this.deleteToolStripMenuItem.Click += new System.EventHandler(this.deleteToolStripMenuItem_Click);
            // 
            // toolStripMenuItem1
            // 
            this.toolStripMenuItem1.Name = "toolStripMenuItem1";
            this.toolStripMenuItem1.Size = new System.Drawing.Size(181, 6);
            // 
            // copyTransactionToolStripMenuItem
            // 
            this.copyTransactionToolStripMenuItem.Name = "copyTransactionToolStripMenuItem";
            this.copyTransactionToolStripMenuItem.Size = new System.Drawing.Size(184, 22);
            this.copyTransactionToolStripMenuItem.Text = "&Copy";
            this.copyTransactionToolStripMenuItem.Click += new System.EventHandler(this.copyTransactionToolStripMenuItem_Click);
            // 
            // copyToNextMonthToolStripMenuItem
            // 
            this.copyToNextMonthToolStripMenuItem.Name = "copyToNextMonthToolStripMenuItem";
            this.copyToNextMonthToolStripMenuItem.Size = new System.Drawing.Size(184, 22);
            this.copyToNextMonthToolStripMenuItem.Text = "Copy to &next month";
            this.copyToNextMonthToolStripMenuItem.Click += new System.EventHandler(this.copyToNextMonthToolStripMenuItem_Click);
            // 
            // showMonthlyTotalsToolStripMenuItem
            // 
            this.showMonthlyTotalsToolStripMenuItem.Name = "showMonthlyTotalsToolStripMenuItem";
            this.showMonthlyTotalsToolStripMenuItem.Size = new System.Drawing.Size(184, 22);
            this.showMonthlyTotalsToolStripMenuItem.Text = "Show &Monthly Totals";
            this.showMonthlyTotalsToolStripMenuItem.Click += new System.EventHandler(this.showMonthlyTotalsToolStripMenuItem_Click);
            // 
            // toolStripMenuItem2
            // 
            this.toolStripMenuItem2.Name = "toolStripMenuItem2";
            this.toolStripMenuItem2.Size = new System.Drawing.Size(181, 6);
            // 
            // filterToolStripMenuItem
            // 
            this.filterToolStripMenuItem.Name = "filterToolStripMenuItem";
            this.filterToolStripMenuItem.Size = new System.Drawing.Size(184, 22);
            this.filterToolStripMenuItem.Text = "&Filter";
            this.filterToolStripMenuItem.Click += new System.EventHandler(this.filterToolStripMenuItem_Click);
            // 
            // AccountOverview
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.splitContainer);
            this.Name = "AccountOverview";
            this.Size = new System.Drawing.Size(510, 328);
            this.Load += new System.EventHandler(this.AccountOverview_Load);
            this.Resize += new System.EventHandler(this.AccountOverview_Resize);
            this.splitContainer.Panel1.ResumeLayout(false);
            this.splitContainer.Panel2.ResumeLayout(false);
            this.splitContainer.Panel2.PerformLayout();
            this.splitContainer.ResumeLayout(false);
            this.accountContextMenu.ResumeLayout(false);
            this.transactionContextMenu.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        private System.Windows.Forms.SplitContainer splitContainer;
        private System.Windows.Forms.TreeView accountList;
        private System.Windows.Forms.ListView accountDetailList;
        private System.Windows.Forms.ContextMenuStrip transactionContextMenu;
        private System.Windows.Forms.ToolStripMenuItem copyToNextMonthToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem deleteToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem addToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem editToolStripMenuItem;
        private System.Windows.Forms.ToolStripSeparator toolStripMenuItem1;
        private System.Windows.Forms.ToolStripMenuItem showMonthlyTotalsToolStripMenuItem;
        private System.Windows.Forms.ContextMenuStrip accountContextMenu;
        private System.Windows.Forms.ToolStripMenuItem addToolStripMenuItem1;
        private System.Windows.Forms.ToolStripMenuItem editToolStripMenuItem1;
        private System.Windows.Forms.ToolStripMenuItem deleteToolStripMenuItem1;
        private System.Windows.Forms.ToolStripMenuItem copyTransactionToolStripMenuItem;
        private System.Windows.Forms.ToolStripSeparator toolStripMenuItem2;
        private System.Windows.Forms.ToolStripMenuItem filterToolStripMenuItem;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.DateTimePicker dtpFilterTo;
        private System.Windows.Forms.DateTimePicker dtpFilterFrom;
        private System.Windows.Forms.TextBox txtFilter;
        private System.Windows.Forms.Button btnFilter;
        private System.Windows.Forms.ComboBox cmbFilterMonth;

        #endregion
    }
}
