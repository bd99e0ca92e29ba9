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
			Application.Run(new Monex());
		}
	}
}
