/*
 * Loads, saves and reloads the data model through the controller and checks its accounts,
 * currencies and transactions, how bad data is handled, and the rules of the model objects.
 * Loading runs on a background thread, and TestData.waitFor returns the error it raises, or null
 * if there is none. Later tests build accounts and transactions in memory to check amounts along
 * the account tree, booking order, exchange-rate lookup and tree edits.
 */
using System;
using System.IO;
using System.Reflection;
using System.Threading;
using cMonex.MonexModel;
using ErrorEventArgs = cMonex.MonexModel.ErrorEventArgs;
using cMonex.MonexModel.bo;
using cMonex.MonexModel.bolist;
using Xunit;

namespace cMonex.Tests
{
	public class ModelTests
	{
		private static MonexController load(string dir)
		{
			MonexController controller = new MonexController();
			controller.dataPath = dir;
			// A null error means the load succeeded.
			Assert.Null(TestData.waitFor(controller, controller.startInit));
			return controller;
		}

		private static void assertModel(MonexController controller)
		{
			// The test data holds two currencies, two accounts and two transactions; t1 is a
			// simple payment and t2 a split with two target items.
			Assert.Equal(2, controller.currencyList.length);
			Currency usd = controller.currencyList.getCurrencyById("USD");
			Assert.Equal(2, usd.exchangeRates.Length);
			Assert.Equal("USDX", usd.exchangeId);
			Assert.Equal(2, controller.accountList.length);
			Account savings = controller.accountList.findAccount("/Bank/Savings");
			Assert.Same(controller.accountList.getAccountById("a1"), savings.parent);
			Assert.Same(controller.currencyList.getCurrencyById("EUR"), savings.currency);

			Transaction simple = Array.Find(controller.transactionList.transactions, t => t.id == "t1");
			Assert.Equal(1, simple.targetTransactionCount);
			Assert.Equal("Living", simple.targetAccount.name);
			Assert.Equal(100, simple.getTargetTransaction(0).amount);
			Assert.True(simple.isBooked);

			Transaction complex = Array.Find(controller.transactionList.transactions, t => t.id == "t2");
			Assert.Equal(2, complex.targetTransactionCount);
			Assert.Equal(50.5, complex.amount);
			Assert.Same(usd, complex.currency);
			Assert.Same(savings, complex.sourceAccount);
			Assert.Equal("Bills", complex.getTargetTransaction(1).account.name);
			Assert.Equal(new DateTime(2024, 4, 2, 10, 0, 0), complex.bookingDate);
		}

		[Fact]
		public void loadSaveAndReloadKeepTheModel()
		{
			string dir = TestData.write(TestData.newDir());
			MonexController controller = load(dir);
			assertModel(controller);

			// Deleting the file first proves that the save writes it again instead of leaving the
			// old one.
			File.Delete(dir + "Transactions.xml");
			controller.saveModel();
			Assert.True(File.Exists(dir + "Transactions.xml"));
			Assert.Null(TestData.waitFor(controller, controller.startReloadModel));
			assertModel(controller);
			// Both a reload of the same controller and a fresh controller must give the same
			// model.
			assertModel(load(dir));
		}

		[Fact]
		public void aStartedSaveCountsAsActiveAtOnce()
		{
			MonexController controller = load(TestData.write(TestData.newDir()));
			// Holding the static counter lock keeps the save thread from finishing and lowering
			// the count, so the count must already be 1 when startSaveModel returns; the lock is
			// re-entrant, so the same thread can still take it inside that call.
			object counterLock = typeof(MonexController).GetField("_threadCounterLock", BindingFlags.Static | BindingFlags.NonPublic).GetValue(null);
			lock(counterLock)
			{
				controller.startSaveModel();
				Assert.Equal(1, controller.activeThreadCount);
			}
			DateTime end = DateTime.Now.AddSeconds(30);
			// Waits up to 30 seconds for the save thread to finish.
			while(controller.activeThreadCount > 0 && DateTime.Now < end)
			{
				Thread.Sleep(20);
			}
			Assert.Equal(0, controller.activeThreadCount);
		}

		[Fact]
		public void brokenFileRaisesModelErrorNamingTheValue()
		{
			string dir = TestData.write(TestData.newDir());
			// "maybe" is not a boolean, so reading the active flag fails and the error message
			// must contain the bad value.
			File.WriteAllText(dir + "Currencies.xml", "<currencies><currency id='EUR'><country/><name/><description/><active>maybe</active><system>True</system></currency></currencies>");
			MonexController controller = new MonexController();
			controller.dataPath = dir;
			ErrorEventArgs error = TestData.waitFor(controller, controller.startInit);
			Assert.IsType<MonexDataException>(error.exception);
			Assert.Contains("maybe", error.exception.Message);
		}

		[Fact]
		public void anUnreadableTransactionIsLeftOutAndItsAccountStillShows()
		{
			string dir = AccountOverviewTests.dataFolder();
			// Putting a colon into t1's booking date makes that date unreadable.
			File.WriteAllText(dir + "Transactions.xml", File.ReadAllText(dir + "Transactions.xml").Replace("05|03|2024|10|00|00", "05|03|2024|10:00|00"));
			Monex monex = AccountOverviewTests.start();
			try
			{
				MonexController controller = AccountOverviewTests.field<MonexController>(monex, "_monexController");
				// The unreadable transaction is dropped rather than kept as a null entry, so only
				// t2 remains and Bank still shows its split row.
				Assert.DoesNotContain(null, controller.transactionList.transactions);
				Assert.Equal("t2", Assert.Single(controller.transactionList.transactions).id);
				AccountOverview overview = AccountOverviewTests.field<AccountOverview>(monex, "accountOverview1");
				Assert.Equal("split", ((System.Windows.Forms.ListViewItem)Assert.Single(AccountOverviewTests.showAll(overview, 0).Items)).SubItems[2].Text);
			}
			finally
			{
				monex.Hide();
				monex.Dispose();
			}
		}

		[Fact]
		public void emptyFolderLoadsAnEmptyModel()
		{
			MonexController controller = load(TestData.newDir());
			Assert.Equal(0, controller.accountList.length);
			Assert.Equal(0, controller.transactionList.length);
			// With no currency file a currency named "default" still exists.
			Assert.Equal("default", controller.currencyList.getDefaultCurrency().name);
		}

		private static Account account(string name, Account parent)
		{
			Account account = new Account();
			account.name = name;
			account.parent = parent;
			return account;
		}

		internal static Transaction transaction(Account source, Account target, double amount, DateTime booking)
		{
			Transaction transaction = new Transaction();
			transaction.sourceAccount = source;
			transaction.amount = amount;
			transaction.bookingDate = booking;
			// Source and target may be null, as the sort test passes them.
			transaction.createSimpleTargetTransaction(target);
			return transaction;
		}

		[Fact]
		public void amountAndMembershipFollowTheAccountTree()
		{
			Account bank = account("Bank", null);
			Account savings = account("Savings", bank);
			Account bills = account("Bills", null);
			Account living = account("Living", bills);
			Account cash = account("Cash", null);

			Transaction payment = transaction(savings, living, 100, DateTime.Now);
			// A payment counts positive for its source and every ancestor of it, and negative for
			// its target and that target's ancestors; unrelated accounts get 0.
			Assert.Equal(100, payment.getAmountForAccount(savings));
			Assert.Equal(100, payment.getAmountForAccount(bank));
			Assert.Equal(-100, payment.getAmountForAccount(living));
			Assert.Equal(-100, payment.getAmountForAccount(bills));
			Assert.Equal(0, payment.getAmountForAccount(cash));
			Assert.True(payment.belongsToAccount(bank));
			Assert.True(payment.belongsToAccount(bills));
			Assert.False(payment.belongsToAccount(cash));

			Transaction transfer = transaction(savings, bank, 40, DateTime.Now);
			// Bank is the parent of the source and is also the target, so +40 and -40 cancel to 0.
			Assert.Equal(0, transfer.getAmountForAccount(bank));
			Assert.Equal(40, transfer.getAmountForAccount(savings));

			// A second target item counts on its own account only.
			TransactionItem item = new TransactionItem();
			item.account = cash;
			item.amount = 10;
			payment.addTargetTransaction(item);
			Assert.Equal(-10, payment.getAmountForAccount(cash));
			Assert.True(payment.belongsToAccount(cash));
			// targetAccount still reports the first target item.
			Assert.Same(living, payment.targetAccount);
		}

		[Fact]
		public void sortByBookingOrdersByDateThenLargestAmount()
		{
			DateTime day = new DateTime(2024, 5, 1);
			Transaction late = transaction(null, null, 1, day.AddDays(2));
			Transaction small = transaction(null, null, 5, day);
			Transaction large = transaction(null, null, 9, day);
			TransactionList list = new TransactionList(null);
			list.transactions = new Transaction[] {late, small, large};
			list.sortByBooking();
			// Same-day rows put the larger amount first, and the later day comes last.
			Assert.Equal(new Transaction[] {large, small, late}, list.transactions);
		}

		private static CurrencyRate rate(DateTime date, double value)
		{
			CurrencyRate rate = new CurrencyRate();
			rate.exchangeDate = date;
			rate.exchangeRate = value;
			return rate;
		}

		[Fact]
		public void getExchangeRateTakesTheLatestRateOnOrBeforeTheDate()
		{
			Currency currency = new Currency();
			// A currency without rates gives a rate of 1.
			Assert.Equal(1, currency.getExchangeRate(DateTime.Now).exchangeRate);
			currency.addExchangeRate(rate(new DateTime(2024, 6, 1), 0.8));
			currency.addExchangeRate(rate(new DateTime(2024, 1, 1), 0.9));
			currency.addExchangeRate(rate(new DateTime(2024, 3, 1), 0.85));
			Assert.Equal(0.9, currency.getExchangeRate(new DateTime(2024, 2, 1)).exchangeRate);
			// A rate dated on the asked day counts; the rates were added out of date order.
			Assert.Equal(0.85, currency.getExchangeRate(new DateTime(2024, 3, 1)).exchangeRate);
			Assert.Equal(0.8, currency.getExchangeRate(new DateTime(2025, 1, 1)).exchangeRate);
			// Before every rate the first one in the array is taken.
			Assert.Equal(0.8, currency.getExchangeRate(new DateTime(2023, 1, 1)).exchangeRate);
		}

		[Fact]
		public void accountTreeRefusesCyclesAndFindsByPathAndId()
		{
			Account bank = account("Bank", null);
			Account savings = account("Savings", bank);
			// Making Bank a child of its own child is refused and leaves its parent null, and
			// Savings gets no child.
			bank.parent = savings;
			Assert.Null(bank.parent);
			Assert.Same(bank, savings.parent);
			bank.parent = bank;
			Assert.True(bank.parent == null);
			Assert.Empty(savings.accounts);

			Account other = account("Other", null);
			savings.parent = other;
			// Reparenting moves Savings from Bank's children to Other's.
			Assert.Empty(bank.accounts);
			Assert.Same(savings, other.accounts[0]);

			AccountList list = new AccountList(null);
			list.accounts = new Account[] {bank, other};
			// Path lookup ignores case and surrounding spaces, and the old path no longer
			// resolves.
			Assert.Same(savings, list.findAccount(" /other/SAVINGS "));
			Assert.Null(list.findAccount("/Bank/Savings"));

			Account cash = account("Cash", null);
			list.addAccount(cash);
			Account wallet = account("Wallet", cash);
			list.addAccount(wallet);
			Assert.Same(wallet, list.getAccountById(wallet.id));
			// Deleting Cash also removes its child Wallet from the list.
			list.deleteAccount(cash);
			Assert.Null(list.getAccountById(cash.id));
			Assert.Null(list.getAccountById(wallet.id));
			savings.parent = null;
			list.editAccount(savings);
			// After its parent is cleared, Savings can still be found by its id.
			Assert.Same(savings, list.getAccountById(savings.id));
		}
	}
}
