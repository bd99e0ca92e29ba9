/*
 * Runs the whole main window against data written to a fresh folder for each test, and reaches its
 * private controls by reflection. Each test instance sets the German culture, writes the data,
 * starts the window and waits for its init message before doing anything. Tests then select tree
 * nodes, press menu items, click column headers or drive modal dialogs through a timer, and check
 * the rows and status text that result. The window is hidden and disposed after every test.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using cMonex.MonexModel;
using cMonex.MonexModel.bo;
using Xunit;

namespace cMonex.Tests
{
	/// <summary>
	/// Drives the account view inside the main window, started on a data folder the test writes.
	/// </summary>
	public class AccountOverviewTests : IDisposable
	{
		private readonly Monex monex;
		private readonly AccountOverview overview;
		private readonly TreeView accountList;

		/// <summary>
		/// Reads a private instance field by name; private fields of base classes are not found,
		/// and a missing name makes GetField return null, so GetValue throws.
		/// </summary>
		public static T field<T>(object owner, string name)
		{
			return (T)owner.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(owner);
		}

		public AccountOverviewTests()
		{
			dataFolder();
			monex = start();
			overview = field<AccountOverview>(monex, "accountOverview1");
			accountList = field<TreeView>(overview, "accountList");
			// The test data has two top-level accounts: node 0 is Bank and node 1 is Bills.
			Assert.Equal(2, accountList.Nodes.Count);
		}

		/// <summary>
		/// Writes the test data into the data folder of a new local application data folder.
		/// </summary>
		public static string dataFolder()
		{
			// The German culture gives the "10.02.2024 00:00" dates and "-120,00" amounts the
			// tests compare against, and makes "12,5" parse as twelve and a half.
			Thread.CurrentThread.CurrentCulture = new CultureInfo("de-DE");
			// On Unix runtimes the local application data folder comes from XDG_DATA_HOME, so
			// pointing it at a new directory gives each test its own data.
			Environment.SetEnvironmentVariable("XDG_DATA_HOME", TestData.newDir());
			return TestData.write(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData) + "\\cMonex\\");
		}

		public static Monex start()
		{
			Monex monex = new Monex();
			monex.Show();
			ToolStripStatusLabel status = field<ToolStripStatusLabel>(monex, "monexStatusStripMessage");
			DateTime end = DateTime.Now.AddSeconds(30);
			// Pumps the message queue so the background init can post its status; after 30 seconds
			// it gives up without failing, leaving the later asserts to fail.
			while(status.Text != "Init complete" && DateTime.Now < end)
			{
				Application.DoEvents();
				Thread.Sleep(20);
			}
			return monex;
		}

		/// <summary>
		/// Selects the account of the node and shows all its rows, with both date bounds unticked.
		/// </summary>
		public static ListView showAll(AccountOverview overview, int node)
		{
			// The node must be selected and both date pickers unticked before the filter is
			// pressed, since the filter builds the rows from the current selection and bounds.
			TreeView accounts = field<TreeView>(overview, "accountList");
			accounts.SelectedNode = accounts.Nodes[node];
			field<DateTimePicker>(overview, "dtpFilterFrom").Checked = false;
			field<DateTimePicker>(overview, "dtpFilterTo").Checked = false;
			field<ToolStripMenuItem>(overview, "filterToolStripMenuItem").PerformClick();
			return field<ListView>(overview, "accountDetailList");
		}

		/// <summary>
		/// Hands the first open modal form of the type to the action once it shows, so a modal
		/// dialog can be driven.
		/// </summary>
		private static void whenShown<T>(Action<T> action) where T : Form
		{
			// A Windows Forms timer ticks on the UI thread, so it still fires inside the message
			// loop of a modal dialog that the caller opens after this call; it must be set up
			// before that call blocks.
			System.Windows.Forms.Timer timer = new System.Windows.Forms.Timer();
			timer.Interval = 100;
			timer.Tick += delegate
			{
				// The ToArray copy lets the action close a dialog without changing the collection
				// being walked; every matching modal form found in the same tick gets the action.
				foreach(T dialog in Application.OpenForms.OfType<T>().Where(form => form.Modal).ToArray())
				{
					// Stopping first keeps later ticks from handing the same dialog to the action
					// again.
					timer.Stop();
					action(dialog);
				}
			};
			timer.Start();
		}

		private static string[] column(ListView rows, int column)
		{
			return rows.Items.Cast<ListViewItem>().Select(item => item.SubItems[column].Text).ToArray();
		}

		public void Dispose()
		{
			monex.Hide();
			monex.Dispose();
		}

		[Fact]
		public void monthlyTotalsGroupTheRowsByMonth()
		{
			ListView rows = showAll(overview, 0);
			Assert.Equal(2, rows.Items.Count);

			ToolStripMenuItem monthlyTotals = field<ToolStripMenuItem>(overview, "showMonthlyTotalsToolStripMenuItem");
			monthlyTotals.PerformClick();
			Assert.True(rows.ShowGroups);
			// Group names are year and month without a leading zero, and each header adds three
			// spaces and that month's total in the current number format.
			Assert.Equal(new string[] {"2024.3", "2024.4"}, rows.Groups.Cast<ListViewGroup>().Select(g => g.Name).OrderBy(n => n));
			Assert.Equal("2024.3   " + 100.0.ToString("N2"), rows.Groups["2024.3"].Header);
			Assert.Equal("2024.4   " + 50.5.ToString("N2"), rows.Groups["2024.4"].Header);
			Assert.All(rows.Items.Cast<ListViewItem>(), item => Assert.NotNull(item.Group));

			// A second click switches the grouping off again.
			monthlyTotals.PerformClick();
			Assert.False(rows.ShowGroups);
		}

		[Fact]
		public void cancelledAddLeavesTheTreeAsItWas()
		{
			accountList.SelectedNode = accountList.Nodes[1];
			Account bills = (Account)accountList.Nodes[1].Tag;
			// The add dialog is cancelled, so Bills must keep exactly its one child, Living.
			whenShown<AccountDetails>(dialog => DialogTests.control<Button>(dialog, "cancelButton").PerformClick());
			field<ToolStripMenuItem>(overview, "addToolStripMenuItem1").PerformClick();

			Assert.Single(bills.accounts);
			Assert.Equal("Living", bills.accounts[0].name);
		}

		[Fact]
		public void aCancelledCloseKeepsTheWindowAndItsStatusMessages()
		{
			// Any modal form matches, so the box shown on closing is answered with Cancel and the
			// window stays open.
			whenShown<Form>(box => box.DialogResult = DialogResult.Cancel);
			monex.Close();
			Assert.True(monex.Visible);

			MonexController controller = field<MonexController>(monex, "_monexController");
			// A null result means the reload raised no error; the status text must still be
			// updated after the refused close.
			Assert.Null(TestData.waitFor(controller, controller.startReloadModel));
			Assert.Equal("Model reload complete", field<ToolStripStatusLabel>(monex, "monexStatusStripMessage").Text);
		}

		[Fact]
		public void anAccountPickedWhileRowsLoadShowsOnlyItsOwnRows()
		{
			MonexController controller = field<MonexController>(monex, "_monexController");
			Account bank = (Account)accountList.Nodes[0].Tag;
			Account living = controller.accountList.findAccount("/Bills/Living");
			// Two hundred added rows make the row loading long enough for the queued selection
			// change below to interleave with it.
			for(int i = 0; i < 200; i++)
			{
				Transaction added = ModelTests.transaction(bank, living, 1, new DateTime(2024, 1, 1));
				added.currency = bank.currency;
				controller.transactionList.addTransaction(added);
			}
			ListView rows = showAll(overview, 0);
			// BeginInvoke only queues the switch to Bills; it runs when messages are next pumped,
			// possibly while the filter is still filling the list.
			overview.BeginInvoke((MethodInvoker)delegate { accountList.SelectedNode = accountList.Nodes[1]; });
			field<ToolStripMenuItem>(overview, "filterToolStripMenuItem").PerformClick();

			// The 200 added rows plus the two loaded ones all belong to both Bank and Bills, so
			// the count is 202 either way and no row may appear twice.
			Assert.Equal(202, rows.Items.Count);
			Assert.Equal(202, rows.Items.Cast<ListViewItem>().Select(item => item.Tag).Distinct().Count());
			Assert.Equal("Account total = Euro " + 100.0.ToString("N2"), field<ToolStripStatusLabel>(monex, "monexStatusStripMessage").Text);
		}

		/// <summary>
		/// Adds three rows to Bank: booked ones on 10 Feb and 1 May, an unbooked one on 1 Jun.
		/// </summary>
		private void addRows()
		{
			MonexController controller = field<MonexController>(monex, "_monexController");
			Account bank = (Account)accountList.Nodes[0].Tag;
			Account living = controller.accountList.findAccount("/Bills/Living");
			foreach(Transaction added in new Transaction[] {
				ModelTests.transaction(bank, living, 20, new DateTime(2024, 2, 10)),
				ModelTests.transaction(bank, living, -500, new DateTime(2024, 5, 1)),
				ModelTests.transaction(bank, living, 30, new DateTime(2024, 6, 1))})
			{
				added.currency = bank.currency;
				// Only the 30 row is left unbooked.
				added.isBooked = added.amount != 30;
				controller.transactionList.addTransaction(added);
			}
		}

		private static void clickColumn(ListView rows, int column)
		{
			// Calls the protected OnColumnClick so the ListView raises ColumnClick as a header
			// click would.
			typeof(ListView).GetMethod("OnColumnClick", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(rows, new object[] {new ColumnClickEventArgs(column)});
		}

		[Fact]
		public void rowsStartInBookingOrderAndEmptyTotalsSortTogether()
		{
			addRows();
			ListView rows = showAll(overview, 0);
			// The 05.03 and 02.04 rows come from the data files; rows start in booking-date order.
			Assert.Equal(new string[] {"10.02.2024 00:00", "05.03.2024 10:00", "02.04.2024 10:00", "01.05.2024 00:00", "01.06.2024 00:00"}, column(rows, 0));

			clickColumn(rows, 6);
			// Ascending puts the two rows with an empty total first; a second click reverses the
			// order and moves them last.
			Assert.Equal(new string[] {"", "", "-120,00", "-20,00", "380,00"}, column(rows, 6));
			clickColumn(rows, 6);
			Assert.Equal(new string[] {"380,00", "-20,00", "-120,00", "", ""}, column(rows, 6));
		}

		[Fact]
		public void rowsKeepTheTotalSortWhenShownAgainAndEdited()
		{
			addRows();
			ListView rows = showAll(overview, 0);
			clickColumn(rows, 7);
			clickColumn(rows, 7);
			showAll(overview, 1);
			showAll(overview, 0);
			// Two clicks leave column 7 sorted descending, and showing another account and coming
			// back keeps that order.
			Assert.Equal(new string[] {"329,50", "299,50", "-20,00", "-120,00", "-170,50"}, column(rows, 7));

			rows.Items.Cast<ListViewItem>().Single(item => item.SubItems[2].Text == "rent").Selected = true;
			whenShown<TransactionDetails>(dialog =>
			{
				DialogTests.control<TextBox>(dialog, "amountText").Text = "500";
				DialogTests.control<Button>(dialog, "okButton").PerformClick();
			});
			field<ToolStripMenuItem>(overview, "editToolStripMenuItem").PerformClick();
			// Raising rent from 100 to 500 lowers every total that includes it by 400, for example
			// 329,50 to -70,50, while -20,00 stays and now sorts first.
			Assert.Equal(new string[] {"-20,00", "-70,50", "-100,50", "-520,00", "-570,50"}, column(rows, 7));
		}

		[Fact]
		public void anEditedRowShowsItsNewValues()
		{
			ListView rows = showAll(overview, 0);
			ListViewItem rent = rows.Items.Cast<ListViewItem>().Single(item => item.SubItems[2].Text == "rent");
			rent.Selected = true;
			whenShown<TransactionDetails>(dialog =>
			{
				DialogTests.control<TextBox>(dialog, "descriptionText").Text = "rent edited";
				DialogTests.control<TextBox>(dialog, "amountText").Text = "12,5";
				DialogTests.control<Button>(dialog, "okButton").PerformClick();
			});
			field<ToolStripMenuItem>(overview, "editToolStripMenuItem").PerformClick();

			Assert.Equal(2, rows.Items.Count);
			// The row is found again by its transaction id because the edit may rebuild the items.
			ListViewItem edited = rows.Items.Cast<ListViewItem>().Single(item => ((Transaction)item.Tag).id == "t1");
			Assert.Equal("rent edited", edited.SubItems[2].Text);
			Assert.Equal("12,50", edited.SubItems[5].Text);
		}
	}
}
