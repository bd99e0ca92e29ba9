/*
 * Dialog that edits one transaction in place. Callers must set transaction, accounts and
 * currencies before the form loads, and read save afterwards. Loading copies the values into the
 * controls and fills the source, target and currency combos through AccountDetails.fillCombo,
 * which preselects by matching text. OK first validates the amount, then writes every field back,
 * and last rebuilds the target items when needed; Cancel closes without writing.
 */
using System.Collections;
using System.Windows.Forms;
using cMonex.MonexModel.bo;

namespace cMonex
{
	/// <summary>
	/// Edits a transaction's date, description, amount, accounts, currency and booked flag; OK
	/// writes them into the transaction.
	/// </summary>
	public class TransactionDetails : System.Windows.Forms.Form
	{
		private Account[] _accounts;
		private Currency[] _currencies;
		private Transaction _transaction;
		private bool _save;

		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.Label label3;
		private System.Windows.Forms.Label label4;
		private System.Windows.Forms.Label label5;
		private System.Windows.Forms.Label label6;
		private System.Windows.Forms.Label messageLabel;
		private System.Windows.Forms.DateTimePicker bookingDatePicker;
		private System.Windows.Forms.TextBox descriptionText;
		private System.Windows.Forms.TextBox amountText;
		private System.Windows.Forms.ComboBox sourceAccountCombo;
		private System.Windows.Forms.ComboBox targetAccountCombo;
		private System.Windows.Forms.ComboBox currencyCombo;
		private System.Windows.Forms.CheckBox bookedCheck;
		private System.Windows.Forms.Button okButton;
		private System.Windows.Forms.Button cancelButton;

		public TransactionDetails()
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

		public Transaction transaction
		{
			get {return _transaction;}
			set {_transaction = value;}
		}

		public bool save
		{
			get {return _save;}
		}

		private void TransactionDetails_Load(object sender, System.EventArgs e)
		{
			bookingDatePicker.Value = transaction.bookingDate;
			descriptionText.Text = transaction.description;
			// ToString here and double.TryParse on OK both use the current culture, so the shown
			// amount reads back in the same format.
			amountText.Text = transaction.amount.ToString();
			bookedCheck.Checked = transaction.isBooked;
			// One wrapper list feeds both account combos. fillCombo copies it into each combo's
			// own items, so the two selections stay independent.
			ArrayList accountComboData = new AccountListComboWrapper(accounts).comboData;
			AccountDetails.fillCombo(sourceAccountCombo, accountComboData, transaction.sourceAccount);
			// For a transaction with several target items, this shows only the first item's
			// account.
			AccountDetails.fillCombo(targetAccountCombo, accountComboData, transaction.targetAccount);
			AccountDetails.fillCombo(currencyCombo, new CurrencyListComboWrapper(currencies).comboData, transaction.currency);
		}

		private void okButton_Click(object sender, System.EventArgs e)
		{
			double amount;
			// On a bad amount the method returns before any field is written, so the transaction
			// stays as it was and the dialog stays open.
			if(!double.TryParse(amountText.Text, out amount))
			{
				messageLabel.Text = "The amount is not a number";
				return;
			}
			transaction.bookingDate = bookingDatePicker.Value;
			transaction.description = descriptionText.Text;
			transaction.amount = amount;
			transaction.isBooked = bookedCheck.Checked;
			// An empty source or currency selection keeps the transaction's current value.
			if(sourceAccountCombo.SelectedItem != null)
			{
				transaction.sourceAccount = ((AccountListComboWrapper.AccountWrapper)sourceAccountCombo.SelectedItem).account;
			}
			if(currencyCombo.SelectedItem != null)
			{
				transaction.currency = ((CurrencyListComboWrapper.CurrencyWrapper)currencyCombo.SelectedItem).currency;
			}
			// With nothing selected the current first target is used, so the check below sees no
			// change.
			Account target = targetAccountCombo.SelectedItem == null ? transaction.targetAccount : ((AccountListComboWrapper.AccountWrapper)targetAccountCombo.SelectedItem).account;
			// Several target items are kept unless another target is picked.
			if(transaction.targetTransactionCount <= 1 || target != transaction.targetAccount)
			{
				// This runs after the fields above are written because the new item copies the
				// transaction's values. For example, one item at 10 with the amount edited to 25
				// becomes a single item at 25. When several items are kept, those edits are not
				// copied into them.
				transaction.createSimpleTargetTransaction(target);
			}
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
			this.label5 = new System.Windows.Forms.Label();
			this.label6 = new System.Windows.Forms.Label();
			this.messageLabel = new System.Windows.Forms.Label();
			this.bookingDatePicker = new System.Windows.Forms.DateTimePicker();
			this.descriptionText = new System.Windows.Forms.TextBox();
			this.amountText = new System.Windows.Forms.TextBox();
			this.sourceAccountCombo = new System.Windows.Forms.ComboBox();
			this.targetAccountCombo = new System.Windows.Forms.ComboBox();
			this.currencyCombo = new System.Windows.Forms.ComboBox();
			this.bookedCheck = new System.Windows.Forms.CheckBox();
			this.okButton = new System.Windows.Forms.Button();
			this.cancelButton = new System.Windows.Forms.Button();
			this.SuspendLayout();
			// 
			// label1
			// 
			this.label1.AutoSize = true;
			this.label1.Location = new System.Drawing.Point(12, 15);
			this.label1.Name = "label1";
			this.label1.Text = "Booking date";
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
			this.label3.Text = "Amount";
			// 
			// label4
			// 
			this.label4.AutoSize = true;
			this.label4.Location = new System.Drawing.Point(12, 105);
			this.label4.Name = "label4";
			this.label4.Text = "From";
			// 
			// label5
			// 
			this.label5.AutoSize = true;
			this.label5.Location = new System.Drawing.Point(12, 135);
			this.label5.Name = "label5";
			this.label5.Text = "To";
			// 
			// label6
			// 
			this.label6.AutoSize = true;
			this.label6.Location = new System.Drawing.Point(12, 165);
			this.label6.Name = "label6";
			this.label6.Text = "Currency";
			// 
			// messageLabel
			// 
			this.messageLabel.AutoSize = true;
			this.messageLabel.ForeColor = System.Drawing.Color.Red;
			this.messageLabel.Location = new System.Drawing.Point(12, 225);
			this.messageLabel.Name = "messageLabel";
			// 
			// bookingDatePicker
			// 
			this.bookingDatePicker.CustomFormat = "dd.MM.yyyy HH:mm";
			this.bookingDatePicker.Format = System.Windows.Forms.DateTimePickerFormat.Custom;
			this.bookingDatePicker.Location = new System.Drawing.Point(100, 12);
			this.bookingDatePicker.Name = "bookingDatePicker";
			this.bookingDatePicker.Size = new System.Drawing.Size(150, 20);
			this.bookingDatePicker.TabIndex = 0;
			// 
			// descriptionText
			// 
			this.descriptionText.Location = new System.Drawing.Point(100, 42);
			this.descriptionText.Name = "descriptionText";
			this.descriptionText.Size = new System.Drawing.Size(280, 20);
			this.descriptionText.TabIndex = 1;
			// 
			// amountText
			// 
			this.amountText.Location = new System.Drawing.Point(100, 72);
			this.amountText.Name = "amountText";
			this.amountText.Size = new System.Drawing.Size(150, 20);
			this.amountText.TabIndex = 2;
			// 
			// sourceAccountCombo
			// 
			this.sourceAccountCombo.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.sourceAccountCombo.Location = new System.Drawing.Point(100, 102);
			this.sourceAccountCombo.Name = "sourceAccountCombo";
			this.sourceAccountCombo.Size = new System.Drawing.Size(280, 21);
			this.sourceAccountCombo.TabIndex = 3;
			// 
			// targetAccountCombo
			// 
			this.targetAccountCombo.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.targetAccountCombo.Location = new System.Drawing.Point(100, 132);
			this.targetAccountCombo.Name = "targetAccountCombo";
			this.targetAccountCombo.Size = new System.Drawing.Size(280, 21);
			this.targetAccountCombo.TabIndex = 4;
			// 
			// currencyCombo
			// 
			this.currencyCombo.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.currencyCombo.Location = new System.Drawing.Point(100, 162);
			this.currencyCombo.Name = "currencyCombo";
			this.currencyCombo.Size = new System.Drawing.Size(280, 21);
			this.currencyCombo.TabIndex = 5;
			// 
			// bookedCheck
			// 
			this.bookedCheck.AutoSize = true;
			this.bookedCheck.Location = new System.Drawing.Point(100, 195);
			this.bookedCheck.Name = "bookedCheck";
			this.bookedCheck.TabIndex = 6;
			this.bookedCheck.Text = "Booked";
			// 
			// okButton
			// 
			this.okButton.Location = new System.Drawing.Point(218, 245);
			this.okButton.Name = "okButton";
			this.okButton.Size = new System.Drawing.Size(78, 23);
			this.okButton.TabIndex = 7;
			this.okButton.Text = "&OK";
			this.okButton.Click += new System.EventHandler(this.okButton_Click);
			// 
			// cancelButton
			// 
			this.cancelButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.cancelButton.Location = new System.Drawing.Point(302, 245);
			this.cancelButton.Name = "cancelButton";
			this.cancelButton.Size = new System.Drawing.Size(78, 23);
			this.cancelButton.TabIndex = 8;
			this.cancelButton.Text = "&Cancel";
			this.cancelButton.Click += new System.EventHandler(this.cancelButton_Click);
			// 
			// TransactionDetails
			// 
			this.AcceptButton = this.okButton;
			this.CancelButton = this.cancelButton;
			this.ClientSize = new System.Drawing.Size(394, 281);
			this.Controls.Add(this.label1);
			this.Controls.Add(this.label2);
			this.Controls.Add(this.label3);
			this.Controls.Add(this.label4);
			this.Controls.Add(this.label5);
			this.Controls.Add(this.label6);
			this.Controls.Add(this.messageLabel);
			this.Controls.Add(this.bookingDatePicker);
			this.Controls.Add(this.descriptionText);
			this.Controls.Add(this.amountText);
			this.Controls.Add(this.sourceAccountCombo);
			this.Controls.Add(this.targetAccountCombo);
			this.Controls.Add(this.currencyCombo);
			this.Controls.Add(this.bookedCheck);
			this.Controls.Add(this.okButton);
			this.Controls.Add(this.cancelButton);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "TransactionDetails";
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "Transaction";
			this.Load += new System.EventHandler(this.TransactionDetails_Load);
			this.ResumeLayout(false);
			this.PerformLayout();
		}
		#endregion
	}
}
