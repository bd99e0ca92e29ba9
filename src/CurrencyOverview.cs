/*
 * Currency maintenance window that works directly on the currency list held by monexController,
 * which must be set before the form loads. The list box holds the Currency objects themselves.
 * Selecting one copies its fields into the editors and rebuilds the rate list from its
 * exchangeRates. Add, Delete and Apply change the model, then rebuild the list through
 * reloadCurrencyList, and the reselection there refreshes the editors again. Rates are added from
 * the input row under the rate list and deleted through the Tag of the selected row.
 */
using System;
using System.Windows.Forms;
using cMonex.MonexModel;
using cMonex.MonexModel.bo;

namespace cMonex
{
	/// <summary>
	/// Lists the model's currencies; adds, deletes and changes them and their exchange rates.
	/// </summary>
	public class CurrencyOverview : System.Windows.Forms.Form
	{
		private MonexController _monexController;

		private System.Windows.Forms.ListBox currencyList;
		private System.Windows.Forms.Button addButton;
		private System.Windows.Forms.Button deleteButton;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.Label label3;
		private System.Windows.Forms.Label label4;
		private System.Windows.Forms.TextBox nameText;
		private System.Windows.Forms.TextBox countryText;
		private System.Windows.Forms.TextBox descriptionText;
		private System.Windows.Forms.TextBox exchangeIdText;
		private System.Windows.Forms.CheckBox activeCheck;
		private System.Windows.Forms.CheckBox systemCheck;
		private System.Windows.Forms.Button applyButton;
		private System.Windows.Forms.ListView rateList;
		private System.Windows.Forms.DateTimePicker rateDatePicker;
		private System.Windows.Forms.TextBox unityText;
		private System.Windows.Forms.TextBox buyRateText;
		private System.Windows.Forms.TextBox sellRateText;
		private System.Windows.Forms.TextBox exchangeRateText;
		private System.Windows.Forms.Label label5;
		private System.Windows.Forms.Button addRateButton;
		private System.Windows.Forms.Button deleteRateButton;
		private System.Windows.Forms.Label messageLabel;
		private System.Windows.Forms.Button closeButton;

		public CurrencyOverview()
		{
			InitializeComponent();
		}

		public MonexController monexController
		{
			get {return _monexController;}
			set {_monexController = value;}
		}

		/// <summary>
		/// Null when nothing is selected. The cast holds because the list box is only filled from
		/// the controller's currency array.
		/// </summary>
		private Currency selectedCurrency
		{
			get {return (Currency)currencyList.SelectedItem;}
		}

		/// <summary>
		/// Rebuilds the items from the controller each time, so added, deleted or renamed
		/// currencies show. Setting SelectedItem afterwards reselects the given object; null leaves
		/// nothing selected.
		/// </summary>
		private void reloadCurrencyList(Currency selected)
		{
			currencyList.Items.Clear();
			currencyList.Items.AddRange(monexController.currencyList.currencies);
			currencyList.SelectedItem = selected;
		}

		private void reloadRateList()
		{
			rateList.Items.Clear();
			if(selectedCurrency != null)
			{
				foreach(CurrencyRate rate in selectedCurrency.exchangeRates)
				{
					// Only the day is shown, and the numbers use the current culture's format.
					ListViewItem item = new ListViewItem(rate.exchangeDate.ToString("dd.MM.yyyy"));
					item.SubItems.Add(rate.unity.ToString());
					item.SubItems.Add(rate.buyRate.ToString());
					item.SubItems.Add(rate.sellRate.ToString());
					item.SubItems.Add(rate.exchangeRate.ToString());
					// The row keeps its CurrencyRate here, so deleting needs no lookup by the
					// displayed text.
					item.Tag = rate;
					rateList.Items.Add(item);
				}
			}
		}

		private void CurrencyOverview_Load(object sender, EventArgs e)
		{
			reloadCurrencyList(null);
		}

		private void currencyList_SelectedIndexChanged(object sender, EventArgs e)
		{
			Currency currency = selectedCurrency;
			// With no selection the editors keep their old text, but the rate list below is still
			// cleared.
			if(currency != null)
			{
				nameText.Text = currency.name;
				countryText.Text = currency.country;
				descriptionText.Text = currency.description;
				exchangeIdText.Text = currency.exchangeId;
				activeCheck.Checked = currency.isActive;
				systemCheck.Checked = currency.isSystemCurrency;
			}
			reloadRateList();
		}

		private void addButton_Click(object sender, EventArgs e)
		{
			// The placeholder name marks the new entry, and reloading with it tries to select it
			// so the editors show it at once.
			Currency currency = new Currency();
			currency.name = "new";
			monexController.currencyList.addCurrency(currency);
			reloadCurrencyList(currency);
		}

		private void deleteButton_Click(object sender, EventArgs e)
		{
			if(selectedCurrency != null)
			{
				// The selection is cleared afterwards because the deleted object no longer belongs
				// in the list.
				monexController.currencyList.deleteCurrency(selectedCurrency);
				reloadCurrencyList(null);
			}
		}

		private void applyButton_Click(object sender, EventArgs e)
		{
			Currency currency = selectedCurrency;
			if(currency != null)
			{
				currency.name = nameText.Text;
				currency.country = countryText.Text;
				currency.description = descriptionText.Text;
				currency.exchangeId = exchangeIdText.Text;
				currency.isActive = activeCheck.Checked;
				currency.isSystemCurrency = systemCheck.Checked;
				// Reloading refreshes the entry's displayed text after a rename and reselects the
				// same object, which reloads the editors from the values just written.
				reloadCurrencyList(currency);
			}
		}

		private void addRateButton_Click(object sender, EventArgs e)
		{
			CurrencyRate rate = new CurrencyRate();
			int unity;
			double buyRate, sellRate, exchangeRate;
			// All five inputs must parse with the current culture. Unity takes whole numbers only,
			// so 1.5 is refused while 0.85 passes as a rate. On any failure nothing is added.
			if(selectedCurrency == null || !int.TryParse(unityText.Text, out unity) || !double.TryParse(buyRateText.Text, out buyRate)
			   || !double.TryParse(sellRateText.Text, out sellRate) || !double.TryParse(exchangeRateText.Text, out exchangeRate))
			{
				messageLabel.Text = "Select a currency; unity and rates must be numbers";
				return;
			}
			messageLabel.Text = "";
			// The time of day is dropped, so a rate picked at 14:30 is stored at midnight of that
			// date.
			rate.exchangeDate = rateDatePicker.Value.Date;
			rate.unity = unity;
			rate.buyRate = buyRate;
			rate.sellRate = sellRate;
			rate.exchangeRate = exchangeRate;
			selectedCurrency.addExchangeRate(rate);
			reloadRateList();
		}

		private void deleteRateButton_Click(object sender, EventArgs e)
		{
			if(selectedCurrency != null && rateList.SelectedItems.Count > 0)
			{
				// Only the first selected row is removed, even if several are selected.
				selectedCurrency.deleteExchangeRate((CurrencyRate)rateList.SelectedItems[0].Tag);
				reloadRateList();
			}
		}

		private void closeButton_Click(object sender, EventArgs e)
		{
			Close();
		}

		#region Windows Form Designer generated code
		private void InitializeComponent()
		{
			this.currencyList = new System.Windows.Forms.ListBox();
			this.addButton = new System.Windows.Forms.Button();
			this.deleteButton = new System.Windows.Forms.Button();
			this.label1 = new System.Windows.Forms.Label();
			this.label2 = new System.Windows.Forms.Label();
			this.label3 = new System.Windows.Forms.Label();
			this.label4 = new System.Windows.Forms.Label();
			this.nameText = new System.Windows.Forms.TextBox();
			this.countryText = new System.Windows.Forms.TextBox();
			this.descriptionText = new System.Windows.Forms.TextBox();
			this.exchangeIdText = new System.Windows.Forms.TextBox();
			this.activeCheck = new System.Windows.Forms.CheckBox();
			this.systemCheck = new System.Windows.Forms.CheckBox();
			this.applyButton = new System.Windows.Forms.Button();
			this.rateList = new System.Windows.Forms.ListView();
			this.rateDatePicker = new System.Windows.Forms.DateTimePicker();
			this.unityText = new System.Windows.Forms.TextBox();
			this.buyRateText = new System.Windows.Forms.TextBox();
			this.sellRateText = new System.Windows.Forms.TextBox();
			this.exchangeRateText = new System.Windows.Forms.TextBox();
			this.label5 = new System.Windows.Forms.Label();
			this.addRateButton = new System.Windows.Forms.Button();
			this.deleteRateButton = new System.Windows.Forms.Button();
			this.messageLabel = new System.Windows.Forms.Label();
			this.closeButton = new System.Windows.Forms.Button();
			this.SuspendLayout();
			// 
			// currencyList
			// 
			this.currencyList.Location = new System.Drawing.Point(12, 12);
			this.currencyList.Name = "currencyList";
			this.currencyList.Size = new System.Drawing.Size(200, 290);
			this.currencyList.TabIndex = 0;
			this.currencyList.SelectedIndexChanged += new System.EventHandler(this.currencyList_SelectedIndexChanged);
			// 
			// addButton
			// 
			this.addButton.Location = new System.Drawing.Point(12, 310);
			this.addButton.Name = "addButton";
			this.addButton.Size = new System.Drawing.Size(97, 23);
			this.addButton.TabIndex = 1;
			this.addButton.Text = "&Add";
			this.addButton.Click += new System.EventHandler(this.addButton_Click);
			// 
			// deleteButton
			// 
			this.deleteButton.Location = new System.Drawing.Point(115, 310);
			this.deleteButton.Name = "deleteButton";
			this.deleteButton.Size = new System.Drawing.Size(97, 23);
			this.deleteButton.TabIndex = 2;
			this.deleteButton.Text = "&Delete";
			this.deleteButton.Click += new System.EventHandler(this.deleteButton_Click);
			// 
			// label1
			// 
			this.label1.AutoSize = true;
			this.label1.Location = new System.Drawing.Point(225, 15);
			this.label1.Name = "label1";
			this.label1.Text = "Name";
			// 
			// label2
			// 
			this.label2.AutoSize = true;
			this.label2.Location = new System.Drawing.Point(225, 41);
			this.label2.Name = "label2";
			this.label2.Text = "Country";
			// 
			// label3
			// 
			this.label3.AutoSize = true;
			this.label3.Location = new System.Drawing.Point(225, 67);
			this.label3.Name = "label3";
			this.label3.Text = "Description";
			// 
			// label4
			// 
			this.label4.AutoSize = true;
			this.label4.Location = new System.Drawing.Point(225, 93);
			this.label4.Name = "label4";
			this.label4.Text = "Exchange id";
			// 
			// nameText
			// 
			this.nameText.Location = new System.Drawing.Point(310, 12);
			this.nameText.Name = "nameText";
			this.nameText.Size = new System.Drawing.Size(230, 20);
			this.nameText.TabIndex = 3;
			// 
			// countryText
			// 
			this.countryText.Location = new System.Drawing.Point(310, 38);
			this.countryText.Name = "countryText";
			this.countryText.Size = new System.Drawing.Size(230, 20);
			this.countryText.TabIndex = 4;
			// 
			// descriptionText
			// 
			this.descriptionText.Location = new System.Drawing.Point(310, 64);
			this.descriptionText.Name = "descriptionText";
			this.descriptionText.Size = new System.Drawing.Size(230, 20);
			this.descriptionText.TabIndex = 5;
			// 
			// exchangeIdText
			// 
			this.exchangeIdText.Location = new System.Drawing.Point(310, 90);
			this.exchangeIdText.Name = "exchangeIdText";
			this.exchangeIdText.Size = new System.Drawing.Size(230, 20);
			this.exchangeIdText.TabIndex = 6;
			// 
			// activeCheck
			// 
			this.activeCheck.AutoSize = true;
			this.activeCheck.Location = new System.Drawing.Point(310, 116);
			this.activeCheck.Name = "activeCheck";
			this.activeCheck.TabIndex = 7;
			this.activeCheck.Text = "Active";
			// 
			// systemCheck
			// 
			this.systemCheck.AutoSize = true;
			this.systemCheck.Location = new System.Drawing.Point(390, 116);
			this.systemCheck.Name = "systemCheck";
			this.systemCheck.TabIndex = 8;
			this.systemCheck.Text = "System currency";
			// 
			// applyButton
			// 
			this.applyButton.Location = new System.Drawing.Point(560, 12);
			this.applyButton.Name = "applyButton";
			this.applyButton.Size = new System.Drawing.Size(97, 23);
			this.applyButton.TabIndex = 9;
			this.applyButton.Text = "A&pply";
			this.applyButton.Click += new System.EventHandler(this.applyButton_Click);
			// 
			// rateList
			// 
			this.rateList.Columns.Add("Date", 80);
			this.rateList.Columns.Add("Unity", 50);
			this.rateList.Columns.Add("Buy", 80);
			this.rateList.Columns.Add("Sell", 80);
			this.rateList.Columns.Add("Exchange rate", 90);
			this.rateList.FullRowSelect = true;
			this.rateList.HideSelection = false;
			this.rateList.Location = new System.Drawing.Point(225, 145);
			this.rateList.Name = "rateList";
			this.rateList.Size = new System.Drawing.Size(432, 130);
			this.rateList.TabIndex = 10;
			this.rateList.View = System.Windows.Forms.View.Details;
			// 
			// label5
			// 
			this.label5.AutoSize = true;
			this.label5.Location = new System.Drawing.Point(225, 284);
			this.label5.Name = "label5";
			this.label5.Text = "Date, unity, buy, sell, exchange rate";
			// 
			// rateDatePicker
			// 
			this.rateDatePicker.Format = System.Windows.Forms.DateTimePickerFormat.Short;
			this.rateDatePicker.Location = new System.Drawing.Point(225, 310);
			this.rateDatePicker.Name = "rateDatePicker";
			this.rateDatePicker.Size = new System.Drawing.Size(100, 20);
			this.rateDatePicker.TabIndex = 11;
			// 
			// unityText
			// 
			this.unityText.Location = new System.Drawing.Point(331, 310);
			this.unityText.Name = "unityText";
			this.unityText.Size = new System.Drawing.Size(40, 20);
			this.unityText.TabIndex = 12;
			this.unityText.Text = "1";
			// 
			// buyRateText
			// 
			this.buyRateText.Location = new System.Drawing.Point(377, 310);
			this.buyRateText.Name = "buyRateText";
			this.buyRateText.Size = new System.Drawing.Size(60, 20);
			this.buyRateText.TabIndex = 13;
			// 
			// sellRateText
			// 
			this.sellRateText.Location = new System.Drawing.Point(443, 310);
			this.sellRateText.Name = "sellRateText";
			this.sellRateText.Size = new System.Drawing.Size(60, 20);
			this.sellRateText.TabIndex = 14;
			// 
			// exchangeRateText
			// 
			this.exchangeRateText.Location = new System.Drawing.Point(509, 310);
			this.exchangeRateText.Name = "exchangeRateText";
			this.exchangeRateText.Size = new System.Drawing.Size(60, 20);
			this.exchangeRateText.TabIndex = 15;
			// 
			// addRateButton
			// 
			this.addRateButton.Location = new System.Drawing.Point(575, 309);
			this.addRateButton.Name = "addRateButton";
			this.addRateButton.Size = new System.Drawing.Size(82, 23);
			this.addRateButton.TabIndex = 16;
			this.addRateButton.Text = "Add &rate";
			this.addRateButton.Click += new System.EventHandler(this.addRateButton_Click);
			// 
			// deleteRateButton
			// 
			this.deleteRateButton.Location = new System.Drawing.Point(575, 280);
			this.deleteRateButton.Name = "deleteRateButton";
			this.deleteRateButton.Size = new System.Drawing.Size(82, 23);
			this.deleteRateButton.TabIndex = 17;
			this.deleteRateButton.Text = "Delete ra&te";
			this.deleteRateButton.Click += new System.EventHandler(this.deleteRateButton_Click);
			// 
			// messageLabel
			// 
			this.messageLabel.AutoSize = true;
			this.messageLabel.ForeColor = System.Drawing.Color.Red;
			this.messageLabel.Location = new System.Drawing.Point(12, 350);
			this.messageLabel.Name = "messageLabel";
			// 
			// closeButton
			// 
			this.closeButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.closeButton.Location = new System.Drawing.Point(575, 345);
			this.closeButton.Name = "closeButton";
			this.closeButton.Size = new System.Drawing.Size(82, 23);
			this.closeButton.TabIndex = 18;
			this.closeButton.Text = "&Close";
			this.closeButton.Click += new System.EventHandler(this.closeButton_Click);
			// 
			// CurrencyOverview
			// 
			this.CancelButton = this.closeButton;
			this.ClientSize = new System.Drawing.Size(670, 380);
			this.Controls.Add(this.currencyList);
			this.Controls.Add(this.addButton);
			this.Controls.Add(this.deleteButton);
			this.Controls.Add(this.label1);
			this.Controls.Add(this.label2);
			this.Controls.Add(this.label3);
			this.Controls.Add(this.label4);
			this.Controls.Add(this.nameText);
			this.Controls.Add(this.countryText);
			this.Controls.Add(this.descriptionText);
			this.Controls.Add(this.exchangeIdText);
			this.Controls.Add(this.activeCheck);
			this.Controls.Add(this.systemCheck);
			this.Controls.Add(this.applyButton);
			this.Controls.Add(this.rateList);
			this.Controls.Add(this.label5);
			this.Controls.Add(this.rateDatePicker);
			this.Controls.Add(this.unityText);
			this.Controls.Add(this.buyRateText);
			this.Controls.Add(this.sellRateText);
			this.Controls.Add(this.exchangeRateText);
			this.Controls.Add(this.addRateButton);
			this.Controls.Add(this.deleteRateButton);
			this.Controls.Add(this.messageLabel);
			this.Controls.Add(this.closeButton);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "CurrencyOverview";
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "Currencies";
			this.Load += new System.EventHandler(this.CurrencyOverview_Load);
			this.ResumeLayout(false);
			this.PerformLayout();
		}
		#endregion
	}
}
