/*
 * Builds the account, transaction, currency and importer dialogs on their own with objects made in
 * memory, fills their controls by name and presses their buttons. Each test checks that OK writes
 * the entered values back to the objects and that input which is no number is refused, leaving the
 * objects as they were.
 */
using System;
using System.ComponentModel;
using System.Linq;
using System.Windows.Forms;
using cMonex.MonexModel;
using cMonex.MonexModel.bo;
using Xunit;

namespace cMonex.Tests
{
	public class DialogTests
	{
		/// <summary>
		/// Searches all nested controls and takes the first match; no match throws
		/// IndexOutOfRangeException.
		/// </summary>
		public static T control<T>(Control parent, string name) where T : Control
		{
			return (T)parent.Controls.Find(name, true)[0];
		}

		private static void select(ComboBox combo, object item)
		{
			// Picks the entry whose text equals the item's ToString; if none matches,
			// FindStringExact gives -1 and the selection is cleared.
			combo.SelectedIndex = combo.FindStringExact(item.ToString());
		}

		/// <summary>
		/// Savings starts under Bank in Euro, while Bills and Bank have no parent.
		/// </summary>
		private readonly Account bank = new Account(), savings = new Account(), bills = new Account();
		private readonly Currency eur = new Currency(), usd = new Currency();

		public DialogTests()
		{
			bank.name = "Bank";
			savings.name = "Savings";
			savings.parent = bank;
			bills.name = "Bills";
			eur.name = "Euro";
			usd.name = "Dollar";
			savings.currency = eur;
		}

		[Fact]
		public void accountDetailsWritesTheFieldsOnOk()
		{
			AccountDetails dialog = new AccountDetails();
			dialog.accounts = new Account[] {bank, bills};
			dialog.currencies = new Currency[] {eur, usd};
			dialog.account = savings;
			dialog.Show();
			Assert.Equal("Savings", control<TextBox>(dialog, "nameText").Text);
			// The parent combo shows accounts as a path from the root.
			Assert.Equal("/Bank", control<ComboBox>(dialog, "parentCombo").Text);

			control<TextBox>(dialog, "nameText").Text = "Deposit";
			select(control<ComboBox>(dialog, "currencyCombo"), usd);
			select(control<ComboBox>(dialog, "parentCombo"), bills);
			control<Button>(dialog, "okButton").PerformClick();

			Assert.True(dialog.save);
			Assert.Equal("Deposit", savings.name);
			Assert.Same(usd, savings.currency);
			Assert.Same(bills, savings.parent);
			// Moving Savings under Bills also takes it out of Bank's children.
			Assert.Empty(bank.accounts);
		}

		[Fact]
		public void transactionDetailsRefusesAnAmountThatIsNoNumber()
		{
			Transaction transaction = new Transaction();
			transaction.amount = 5;
			transaction.bookingDate = new DateTime(2024, 5, 1);
			transaction.sourceAccount = savings;
			transaction.currency = eur;
			transaction.createSimpleTargetTransaction(bills);
			TransactionDetails dialog = new TransactionDetails();
			dialog.accounts = new Account[] {bank, bills};
			dialog.currencies = new Currency[] {eur, usd};
			dialog.transaction = transaction;
			dialog.Show();
			TextBox amount = control<TextBox>(dialog, "amountText");
			Button ok = control<Button>(dialog, "okButton");

			amount.Text = "abc";
			ok.PerformClick();
			// A rejected amount keeps the dialog open, leaves save false and keeps the old amount.
			Assert.False(dialog.save);
			Assert.True(dialog.Visible);
			Assert.Equal(5, transaction.amount);

			amount.Text = "12";
			control<TextBox>(dialog, "descriptionText").Text = "rent";
			select(control<ComboBox>(dialog, "targetAccountCombo"), bank);
			ok.PerformClick();
			Assert.True(dialog.save);
			Assert.Equal(12, transaction.amount);
			Assert.Same(bank, transaction.targetAccount);
			// The simple target item follows the new amount and description.
			Assert.Equal(12, transaction.getTargetTransaction(0).amount);
			Assert.Equal("rent", transaction.getTargetTransaction(0).description);
		}

		[Fact]
		public void currencyOverviewAddsCurrenciesAndRefusesARateThatIsNoNumber()
		{
			// The controller is loaded from an empty folder, so the currency list starts empty and
			// the added currency is at index 0.
			MonexController controller = new MonexController();
			controller.dataPath = TestData.newDir();
			TestData.waitFor(controller, controller.startInit);
			CurrencyOverview dialog = new CurrencyOverview();
			dialog.monexController = controller;
			dialog.Show();

			control<Button>(dialog, "addButton").PerformClick();
			control<TextBox>(dialog, "nameText").Text = "Franc";
			control<TextBox>(dialog, "exchangeIdText").Text = "CHF";
			control<Button>(dialog, "applyButton").PerformClick();
			Currency currency = controller.currencyList.currencies[0];
			Assert.Equal("Franc", currency.name);
			Assert.Equal("CHF", currency.exchangeId);

			control<TextBox>(dialog, "buyRateText").Text = "x";
			control<TextBox>(dialog, "sellRateText").Text = "2";
			control<TextBox>(dialog, "exchangeRateText").Text = "2";
			control<Button>(dialog, "addRateButton").PerformClick();
			// The unparsable buy rate stops the whole rate from being added, although the other
			// two fields are numbers.
			Assert.Empty(currency.exchangeRates);

			control<TextBox>(dialog, "buyRateText").Text = "2";
			control<Button>(dialog, "addRateButton").PerformClick();
			Assert.Equal(2, currency.getExchangeRate().exchangeRate);
			Assert.Single(control<ListView>(dialog, "rateList").Items);

			control<Button>(dialog, "deleteButton").PerformClick();
			// Delete removes the selected currency from the controller's list.
			Assert.Equal(0, controller.currencyList.length);
		}

		/// <summary>
		/// Subclassing exposes the protected OnHelpButtonClicked so the help event can be raised
		/// without the title-bar help button.
		/// </summary>
		private class HelpedImporter : Importer
		{
			public void help()
			{
				OnHelpButtonClicked(new CancelEventArgs());
			}
		}

		[Fact]
		public void importerHelpButtonOpensTheHelp()
		{
			HelpedImporter importer = new HelpedImporter();
			importer.Show();
			importer.help();
			Assert.Contains(Application.OpenForms.Cast<Form>(), form => form is ImporterHelp);
		}
	}
}
