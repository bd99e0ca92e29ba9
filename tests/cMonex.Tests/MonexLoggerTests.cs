/*
 * Loads the log4net settings from the program's config file, sets one log window to warn and
 * checks that it shows later warn lines but no info lines, that a disposed window shows nothing
 * new, and which level menu items end up ticked.
 */
using System.IO;
using System.Linq;
using System.Windows.Forms;
using log4net;
using Xunit;

namespace cMonex.Tests
{
	public class MonexLoggerTests
	{
		[Fact]
		public void choosingWarnKeepsLaterInfoLinesOutOfTheLog()
		{
			log4net.Config.XmlConfigurator.Configure(new FileInfo(typeof(Monex).Assembly.Location + ".config"));
			MonexLogger monexLogger = new MonexLogger();
			MonexLogger disposed = new MonexLogger();
			disposed.Dispose();
			try
			{
				AccountOverviewTests.field<ToolStripMenuItem>(monexLogger, "warnToolStripMenuItem").PerformClick();
				ILog log = LogManager.GetLogger(typeof(MonexLoggerTests));
				log.Info("info line");
				log.Warn("warn line");
				string text = AccountOverviewTests.field<TextBox>(monexLogger, "logBox").Text;
				Assert.DoesNotContain("info line", text);
				Assert.Contains("warn line", text);
				Assert.DoesNotContain("warn line", AccountOverviewTests.field<TextBox>(disposed, "logBox").Text);
				// Choosing warn ticks warn and every higher level.
				Assert.Equal(new bool[] {false, false, true, true, true}, new string[] {"debug", "info", "warn", "error", "fatal"}
					.Select(level => AccountOverviewTests.field<ToolStripMenuItem>(monexLogger, level + "ToolStripMenuItem").Checked));
			}
			finally
			{
				// Info is chosen afterwards so the level does not stay at warn.
				AccountOverviewTests.field<ToolStripMenuItem>(monexLogger, "infoToolStripMenuItem").PerformClick();
			}
		}
	}
}
