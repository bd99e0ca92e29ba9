/*
 * Keeps a single lazily created Configuration and saves its settings as an indented UTF-8 XML file
 * in the model's data folder, with the internationalisation settings writing their own elements
 * inside a configuration root element.
 */
using System.Text;
using System.Xml;
using cMonex.MonexModel.dao;

namespace cMonex.configuration
{
	/// <summary>
	/// The program's settings, one instance, written to Configuration.xml in the model's data
	/// folder.
	/// </summary>
	public class Configuration
	{
		private static Configuration _config;
		private Internationalisation _internationalisation = new Internationalisation();

		public static Configuration getConfig()
		{
			if(_config == null)
			{
				_config = new Configuration();
			}
			return _config;
		}

		public void saveConfiguration()
		{
			XmlTextWriter writer = new XmlTextWriter(BasePeer.dataPath + "Configuration.xml", Encoding.UTF8);
			try
			{
				writer.Formatting = Formatting.Indented;
				writer.WriteStartDocument();
				writer.WriteStartElement("configuration");
				_internationalisation.save(writer);
				// WriteEndDocument also closes the still-open configuration element, so no
				// separate WriteEndElement is needed.
				writer.WriteEndDocument();
			}
			finally
			{
				writer.Close();
			}
		}
	}
}
