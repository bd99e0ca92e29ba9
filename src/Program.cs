using System;
using System.Windows.Forms;

namespace cMonex
{
	static class Program
	{
		[STAThread]
		static void Main()
		{
			log4net.Config.XmlConfigurator.Configure();
			// List view groups (monthly totals) only show with visual styles.
			Application.EnableVisualStyles();
			Application.Run(new Monex());
		}
	}
}
