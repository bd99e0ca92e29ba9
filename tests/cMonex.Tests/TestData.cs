/*
 * Builds a throwaway folder of XML data files for tests, and offers a helper that runs a
 * controller call and waits for it to report. newDir supplies a unique path that ends in a
 * separator, which write relies on because it appends file names directly. waitFor subscribes to
 * the controller's completion and error events before running the action, then pumps messages
 * until one fires or 30 seconds pass.
 */
using System;
using System.IO;
using System.Threading;
using System.Windows.Forms;
using cMonex.MonexModel;
using ErrorEventArgs = cMonex.MonexModel.ErrorEventArgs;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace cMonex.Tests
{
	/// <summary>
	/// Writes a data folder: Bank with child Savings, Bills with child Living, currencies EUR and
	/// USD with two USD rates, a simple and a complex transaction.
	/// </summary>
	static class TestData
	{
		/// <summary>
		/// The directory must end in a separator, and existing files of the same names are
		/// overwritten. Returning dir unchanged allows write(newDir()).
		/// </summary>
		public static string write(string dir)
		{
			// Does nothing if the folder already exists.
			Directory.CreateDirectory(dir);
			File.WriteAllText(dir + "Currencies.xml", "<currencies>"
				+ "<currency id='EUR'><country>DE</country><name>Euro</name><description>e</description><active>True</active><system>True</system></currency>"
				+ "<currency id='USD'><country>US</country><name>Dollar</name><description>d</description><active>True</active><system>False</system></currency>"
				+ "</currencies>");
			// Two rate entries sit under childnodes, followed by the currency they belong to.
			File.WriteAllText(dir + "CurrencyRates.xml", "<rates><currency id='USDX'><childnodes>"
				+ "<currency rateId='r1'><date>01|06|2024|00|00|00</date><unity>1</unity><buyRate>0|9</buyRate><sellRate>0|95</sellRate><exchangeRate>0|8</exchangeRate></currency>"
				+ "<currency rateId='r2'><date>01|01|2024|00|00|00</date><unity>1</unity><buyRate>1</buyRate><sellRate>1</sellRate><exchangeRate>0|9</exchangeRate></currency>"
				+ "</childnodes><currency>USD</currency></currency></rates>");
			File.WriteAllText(dir + "Accounts.xml", "<accounts>"
				+ "<account id='a1'><childnodes><account id='a2'><childnodes/><name>Savings</name><description/><currency>EUR</currency></account></childnodes>"
				+ "<name>Bank</name><description>b</description><currency>EUR</currency></account>"
				+ "<account id='a3'><childnodes><account id='a4'><childnodes/><name>Living</name><description/><currency>EUR</currency></account></childnodes>"
				+ "<name>Bills</name><description/><currency>EUR</currency></account>"
				+ "</accounts>");
			// t1 names its counter account directly under transactions, while t2 nests two child
			// transactions without their own currency, posted to a4 and a3.
			File.WriteAllText(dir + "Transactions.xml", "<transactions>"
				+ "<transaction id='t1'><created>01|03|2024|10|00|00</created><bookedDate>05|03|2024|10|00|00</bookedDate><amount>100</amount><currency>EUR</currency>"
				+ "<description>rent</description><account>a1</account><isBooked>True</isBooked><transactions>a4</transactions></transaction>"
				+ "<transaction id='t2'><created>01|04|2024|10|00|00</created><bookedDate>02|04|2024|10|00|00</bookedDate><amount>50|5</amount><currency>USD</currency>"
				+ "<description>split</description><account>a2</account><isBooked>False</isBooked><transactions>"
				+ "<transaction><created>01|04|2024|10|00|00</created><bookedDate>02|04|2024|10|00|00</bookedDate><amount>30</amount><description>a</description><account>a4</account><isBooked>False</isBooked></transaction>"
				+ "<transaction><created>01|04|2024|10|00|00</created><bookedDate>02|04|2024|10|00|00</bookedDate><amount>20|5</amount><description>b</description><account>a3</account><isBooked>False</isBooked></transaction>"
				+ "</transactions></transaction>"
				+ "</transactions>");
			return dir;
		}

		public static string newDir()
		{
			// The "N" format gives 32 hex digits without hyphens, so each call yields a fresh
			// folder name.
			return Path.Combine(Path.GetTempPath(), "cMonexTest" + Guid.NewGuid().ToString("N")) + Path.DirectorySeparatorChar;
		}

		/// <summary>
		/// Runs the action, then pumps messages until the controller raises one of its events.
		/// </summary>
		public static ErrorEventArgs waitFor(MonexController controller, Action start)
		{
			ErrorEventArgs error = null;
			bool done = false;
			// A parameterless anonymous method converts to any delegate signature, so one handler
			// serves both completion events.
			MonexController.EventDelegate complete = delegate { done = true; };
			MonexController.ErrorEventDelegate failed = delegate(object from, ErrorEventArgs args) { error = args; done = true; };
			controller.initComplete += complete;
			controller.modelReloadComplete += complete;
			controller.modelError += failed;
			// Handlers are attached before start, so an event raised during start itself is not
			// missed.
			start();
			DateTime end = DateTime.Now.AddSeconds(30);
			while(!done && DateTime.Now < end)
			{
				// Processes queued Windows messages, so handlers delivered through this thread's
				// message loop can run while it waits.
				Application.DoEvents();
				Thread.Sleep(20);
			}
			// Detaching keeps later calls on the same controller from touching these locals.
			controller.initComplete -= complete;
			controller.modelReloadComplete -= complete;
			controller.modelError -= failed;
			// A timeout fails the test, and a null result means the controller completed without
			// error.
			Assert.True(done, "the controller raised no event");
			return error;
		}
	}
}
