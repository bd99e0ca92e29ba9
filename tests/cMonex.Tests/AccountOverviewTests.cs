using System;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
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

		private static T field<T>(object owner, string name)
		{
			return (T)owner.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(owner);
		}

		public AccountOverviewTests()
		{
			Thread.CurrentThread.CurrentCulture = new CultureInfo("de-DE");
			Environment.SetEnvironmentVariable("XDG_DATA_HOME", TestData.newDir());
			TestData.write(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData) + "\\cMonex\\");
			monex = new Monex();
			monex.Show();
			ToolStripStatusLabel status = field<ToolStripStatusLabel>(monex, "monexStatusStripMessage");
			DateTime end = DateTime.Now.AddSeconds(30);
			while(status.Text != "Init complete" && DateTime.Now < end)
			{
				Application.DoEvents();
				Thread.Sleep(20);
			}
			overview = field<AccountOverview>(monex, "accountOverview1");
			accountList = field<TreeView>(overview, "accountList");
			Assert.Equal(2, accountList.Nodes.Count);
		}

		public void Dispose()
		{
			monex.Hide();
			monex.Dispose();
		}

		[Fact]
		public void monthlyTotalsGroupTheRowsByMonth()
		{
			accountList.SelectedNode = accountList.Nodes[0];
			field<DateTimePicker>(overview, "dtpFilterFrom").Checked = false;
			field<DateTimePicker>(overview, "dtpFilterTo").Checked = false;
			field<ToolStripMenuItem>(overview, "filterToolStripMenuItem").PerformClick();
			ListView rows = field<ListView>(overview, "accountDetailList");
			Assert.Equal(2, rows.Items.Count);

			ToolStripMenuItem monthlyTotals = field<ToolStripMenuItem>(overview, "showMonthlyTotalsToolStripMenuItem");
			monthlyTotals.PerformClick();
			Assert.True(rows.ShowGroups);
			Assert.Equal(new string[] {"2024.3", "2024.4"}, rows.Groups.Cast<ListViewGroup>().Select(g => g.Name).OrderBy(n => n));
			Assert.Equal("2024.3   " + 100.0.ToString("N2"), rows.Groups["2024.3"].Header);
			Assert.Equal("2024.4   " + 50.5.ToString("N2"), rows.Groups["2024.4"].Header);
			Assert.All(rows.Items.Cast<ListViewItem>(), item => Assert.NotNull(item.Group));

			monthlyTotals.PerformClick();
			Assert.False(rows.ShowGroups);
		}

		[Fact]
		public void cancelledAddLeavesTheTreeAsItWas()
		{
			accountList.SelectedNode = accountList.Nodes[1];
			Account bills = (Account)accountList.Nodes[1].Tag;
			System.Windows.Forms.Timer cancel = new System.Windows.Forms.Timer();
			cancel.Interval = 100;
			cancel.Tick += delegate
			{
				foreach(AccountDetails dialog in Application.OpenForms.OfType<AccountDetails>().ToArray())
				{
					cancel.Stop();
					DialogTests.control<Button>(dialog, "cancelButton").PerformClick();
				}
			};
			cancel.Start();
			field<ToolStripMenuItem>(overview, "addToolStripMenuItem1").PerformClick();

			Assert.Single(bills.accounts);
			Assert.Equal("Living", bills.accounts[0].name);
		}
	}
}
