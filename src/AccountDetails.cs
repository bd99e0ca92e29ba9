/*
 * Dialog that edits one account in place. Callers must set account, accounts and currencies before
 * the form loads, and read save afterwards to learn whether OK wrote the changes. Loading copies
 * the account's values into the controls and fills both combos through fillCombo, which
 * TransactionDetails also uses. OK copies the controls back into the same account object; Cancel
 * closes without writing.
 */
using System.Collections;
using System.Windows.Forms;
using cMonex.MonexModel.bo;

namespace cMonex
{
	/// <summary>
	/// Edits an account's name, description, currency and parent; OK writes them into the account.
	/// </summary>
	public class AccountDetails : System.Windows.Forms.Form
	{
		private Account[] _accounts;
		private Currency[] _currencies;
		private Account _account;
		/// <summary>
		/// Stays false unless OK wrote the changes, and nothing resets it.
		/// </summary>
		private bool _save;

		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.Label label3;
		private System.Windows.Forms.Label label4;
		private System.Windows.Forms.TextBox nameText;
		private System.Windows.Forms.TextBox descriptionText;
		private System.Windows.Forms.ComboBox currencyCombo;
		private System.Windows.Forms.ComboBox parentCombo;
		private System.Windows.Forms.Button okButton;
		private System.Windows.Forms.Button cancelButton;

		public AccountDetails()
		{
			InitializeComponent();
		}

		public Account[] accounts
		{
			get {return _accounts;}
			set {_accounts = value;}
		}

		public Currency[] currencies
		{
			get {return _currencies;}
			set {_currencies = value;}
		}

		public Account account
		{
			get {return _account;}
			set {_account = value;}
		}

		public bool save
		{
			get {return _save;}
		}

		/// <summary>
		/// Fills the combo with the wrappers and selects the one whose text is selected, so an
		/// account is found by its path and a currency by its id.
		/// </summary>
		internal static void fillCombo(ComboBox combo, ArrayList comboData, object selected)
		{
			// Items are appended, so the combo must start empty; a second call would list every
			// entry twice.
			combo.Items.AddRange(comboData.ToArray());
			string selectedText = selected == null ? "" : selected.ToString();
			// Matching is by display text, and the loop does not stop at a match, so with two
			// equal texts the last one is selected. With no match the selection is left as it was.
			for(int i = 0; i < combo.Items.Count; i++)
			{
				if(combo.Items[i].ToString() == selectedText)
				{
					combo.SelectedIndex = i;
				}
			}
		}

		private void AccountDetails_Load(object sender, System.EventArgs e)
		{
			nameText.Text = account.name;
			descriptionText.Text = account.description;
			fillCombo(currencyCombo, new CurrencyListComboWrapper(currencies).comboData, account.currency);
			fillCombo(parentCombo, new AccountListComboWrapper(accounts, true).comboData, account.parent);
		}

		private void okButton_Click(object sender, System.EventArgs e)
		{
			account.name = nameText.Text;
			account.description = descriptionText.Text;
			// With no currency selected the account keeps its current one, whereas an unselected
			// parent below sets the parent to null.
			if(currencyCombo.SelectedItem != null)
			{
				account.currency = ((CurrencyListComboWrapper.CurrencyWrapper)currencyCombo.SelectedItem).currency;
			}
			// The parent setter refuses the account itself and its children.
			account.parent = parentCombo.SelectedItem == null ? null : ((AccountListComboWrapper.AccountWrapper)parentCombo.SelectedItem).account;
			_save = true;
			Close();
		}

		private void cancelButton_Click(object sender, System.EventArgs e)
		{
			Close();
		}

		#region Windows Form Designer generated code
		private void InitializeComponent()
		{
			this.label1 = new System.Windows.Forms.Label();
			this.label2 = new System.Windows.Forms.Label();
			this.label3 = new System.Windows.Forms.Label();
			this.label4 = new System.Windows.Forms.Label();
			this.nameText = new System.Windows.Forms.TextBox();
			this.descriptionText = new System.Windows.Forms.TextBox();
			this.currencyCombo = new System.Windows.Forms.ComboBox();
			this.parentCombo = new System.Windows.Forms.ComboBox();
			this.okButton = new System.Windows.Forms.Button();
			this.cancelButton = new System.Windows.Forms.Button();
			this.SuspendLayout();
			// 
			// label1
			// 
			this.label1.AutoSize = true;
			this.label1.Location = new System.Drawing.Point(12, 15);
			this.label1.Name = "label1";
			this.label1.Text = "Name";
			// 
			// label2
			// 
			this.label2.AutoSize = true;
			this.label2.Location = new System.Drawing.Point(12, 45);
			this.label2.Name = "label2";
			this.label2.Text = "Description";
			// 
			// label3
			// 
			this.label3.AutoSize = true;
			this.label3.Location = new System.Drawing.Point(12, 75);
			this.label3.Name = "label3";
			this.label3.Text = "Currency";
			// 
			// label4
			// 
			this.label4.AutoSize = true;
			this.label4.Location = new System.Drawing.Point(12, 105);
			this.label4.Name = "label4";
			this.label4.Text = "Parent";
			// 
			// nameText
			// 
			this.nameText.Location = new System.Drawing.Point(100, 12);
			this.nameText.Name = "nameText";
			this.nameText.Size = new System.Drawing.Size(280, 20);
			this.nameText.TabIndex = 0;
			// 
			// descriptionText
			// 
			this.descriptionText.Location = new System.Drawing.Point(100, 42);
			this.descriptionText.Name = "descriptionText";
			this.descriptionText.Size = new System.Drawing.Size(280, 20);
			this.descriptionText.TabIndex = 1;
			// 
			// currencyCombo
			// 
			this.currencyCombo.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.currencyCombo.Location = new System.Drawing.Point(100, 72);
			this.currencyCombo.Name = "currencyCombo";
			this.currencyCombo.Size = new System.Drawing.Size(280, 21);
			this.currencyCombo.TabIndex = 2;
			// 
			// parentCombo
			// 
			this.parentCombo.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.parentCombo.Location = new System.Drawing.Point(100, 102);
			this.parentCombo.Name = "parentCombo";
			this.parentCombo.Size = new System.Drawing.Size(280, 21);
			this.parentCombo.TabIndex = 3;
			// 
			// okButton
			// 
			this.okButton.Location = new System.Drawing.Point(218, 140);
			this.okButton.Name = "okButton";
			this.okButton.Size = new System.Drawing.Size(78, 23);
			this.okButton.TabIndex = 4;
			this.okButton.Text = "&OK";
			this.okButton.Click += new System.EventHandler(this.okButton_Click);
			// 
			// cancelButton
			// 
			this.cancelButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.cancelButton.Location = new System.Drawing.Point(302, 140);
			this.cancelButton.Name = "cancelButton";
			this.cancelButton.Size = new System.Drawing.Size(78, 23);
			this.cancelButton.TabIndex = 5;
			this.cancelButton.Text = "&Cancel";
			this.cancelButton.Click += new System.EventHandler(this.cancelButton_Click);
			// 
			// AccountDetails
			// 
			this.AcceptButton = this.okButton;
			this.CancelButton = this.cancelButton;
			this.ClientSize = new System.Drawing.Size(394, 176);
			this.Controls.Add(this.label1);
			this.Controls.Add(this.label2);
			this.Controls.Add(this.label3);
			this.Controls.Add(this.label4);
			this.Controls.Add(this.nameText);
			this.Controls.Add(this.descriptionText);
			this.Controls.Add(this.currencyCombo);
			this.Controls.Add(this.parentCombo);
			this.Controls.Add(this.okButton);
			this.Controls.Add(this.cancelButton);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "AccountDetails";
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "Account";
			this.Load += new System.EventHandler(this.AccountDetails_Load);
			this.ResumeLayout(false);
			this.PerformLayout();
		}
		#endregion
	}
}
