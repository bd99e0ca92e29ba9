/*
 * Declares XML save and reload entry points, a language table field and a nested Language type for
 * configuration.
 */
using System.Collections;
using System.Xml;

namespace cMonex.configuration
{
	/// <summary>
	/// Description of Internationalisation.
	/// </summary>
	public class Internationalisation
	{
		private Hashtable _languages = null;
		
		public void save(XmlTextWriter writer)
		{
			
		}
		
		public void reload(XmlNode node)
		{
			
		}
		
		public class Language 
		{
			
		}
	}
}
