/*
 * Reads and writes currencies using two XML files: Currencies.xml holds each currency's master
 * data, and CurrencyRates.xml holds its rates. read loads the currencies first, then attaches
 * rates by matching each rate-file entry's currency reference against currency ids. save rewrites
 * both files in full, currencies first, and leaves each file untouched when the array is null or
 * empty. File access and value conversion come from BasePeer helpers.
 */
using System;
using System.Xml;
using cMonex.MonexModel.bo;
using cMonex.MonexModel.bolist;

namespace cMonex.MonexModel.dao
{
	class CurrencyPeer : BasePeer
	{
		private static readonly log4net.ILog logger = log4net.LogManager.GetLogger(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType);
		
		private string _currencyFile  = "Currencies.xml";
		// Currency File XML Basic Tags
		private string _cfRootNode    = "currencies";
		private string _cfCurrencyNode= "currency";
		private string _cfIdAttribute = "id";
		// Currency File Currency Tags
		private string _cfCountryNode = "country";
		private string _cfNameNode    = "name";
		private string _cfDescriptionNode = "description";
		private string _cfIsActiveNode    = "active";
		private string _cfIsSystemCurrencyNode  = "system";
		
		private string _exchangeFile  = "CurrencyRates.xml";

		// Exchange Rate File XML Basic Tags
		private string _efRootNode    = "rates";
		private string _efCurrencyNode= "currency";
		private string _efIdAttribute = "id";
		/// <summary>
		/// Wraps the list of rate elements inside each currency element of the rate file.
		/// </summary>
		private string _efSubNodes    = "childnodes";
		// Exchange Rate File Currency Tags
		private string _efCurrencyRefNode= "currency";
		private string _efRateIdAttribute  = "rateId";
		private string _efDateNode    = "date";
		private string _efUnityNode   = "unity";
		private string _efSellRate    = "sellRate";
		private string _efExchangeRate= "exchangeRate";
		private string _efBuyRate     = "buyRate";

		public CurrencyPeer(MonexController controller) : base(controller)
		{
		}

		/// <summary>
		/// The currencies must exist before rates can be attached to them, hence this order.
		/// </summary>
		public Currency[] read()
		{
			Currency[] ret = readFromCurrencyXml();
			readFromExchangeXml(ret);
			return ret;
		}
		
		private Currency[] readFromCurrencyXml()
		{
			XmlDocument xmlDoc = null;
			Currency[] ret = new Currency[0];
			try
			{
				xmlDoc = getXmlDocument(currencyFile);
				
				XmlNode rootNode = xmlDoc.SelectSingleNode(_cfRootNode);
				if(rootNode != null)  
				{
					XmlNodeList currencyElements = rootNode.SelectNodes(_cfCurrencyNode);
					
					// The array is sized to the node count, and each node fills one slot in
					// document order.
					ret = new Currency[currencyElements.Count];
					int i = 0;
					foreach(XmlNode currencyNode in currencyElements)
					{
						Currency curr = new Currency();
						curr.isLoading = true;
						
						// Attribute
						curr.id = currencyNode.Attributes[_cfIdAttribute].Value;

						// Sub Nodes
						curr.country = currencyNode.SelectSingleNode(_cfCountryNode).InnerText;
						curr.name = currencyNode.SelectSingleNode(_cfNameNode).InnerText;
						curr.description = currencyNode.SelectSingleNode(_cfDescriptionNode).InnerText;
						curr.isActive = xmlValueToBool(currencyNode.SelectSingleNode(_cfIsActiveNode).InnerText);
						curr.isSystemCurrency = xmlValueToBool(currencyNode.SelectSingleNode(_cfIsSystemCurrencyNode).InnerText);
						
						ret[i] = curr;
						curr.isLoading = false;
						i++;
					}
				}
				else
				{
					if(logger.IsWarnEnabled)
					{
						logger.Warn("Root node "  + _cfRootNode + " not found in " + currencyFile);
					}
				}
			}
			catch(MonexDataException exp)
			{
				throw exp;
			}
			finally
			{
				xmlDoc = null;
			}
			return ret;
		}

		private void readFromExchangeXml(Currency[] currencies)
		{
			XmlDocument xmlDoc = null;
			try
			{
				xmlDoc = getXmlDocument(exchangeFile);
				
				XmlNode rootNode = xmlDoc.SelectSingleNode(_efRootNode);
				if(rootNode != null)  
				{
					XmlNodeList currencyElements = rootNode.SelectNodes(_efCurrencyNode);
					
					foreach(XmlNode currencyNode in currencyElements)
					{
						// Within a currency element, the first direct child named currency is the
						// reference to match. The id attribute is kept separately as exchangeId.
						string currencyId = currencyNode.SelectSingleNode(_efCurrencyRefNode).InnerText;
						
						Currency curr = null;
						// Setting i to the length stops at the first currency with that id, so a
						// duplicate id later in the array never receives rates.
						for (int i=0;i<currencies.Length;i++)
						{
							if(currencies[i].id.Equals(currencyId))
							{
								curr = currencies[i];
								i = currencies.Length;
							}
						}
						if(curr != null)
						{
							// Rates come from the currency elements nested inside childnodes. Only
							// each rate's own fields are read back, not any nested reference.
							XmlNodeList exchangeElements = currencyNode.SelectSingleNode(_efSubNodes).SelectNodes(_efCurrencyNode);
							curr.exchangeId = currencyNode.Attributes[_efIdAttribute].Value;

							foreach(XmlNode exchangeNode in exchangeElements)
							{
								CurrencyRate exchange = new CurrencyRate();
								exchange.isLoading = true;

								exchange.id = exchangeNode.Attributes[_efRateIdAttribute].Value;
								exchange.exchangeDate = xmlValueToDate(exchangeNode.SelectSingleNode(_efDateNode).InnerText);
								exchange.unity = xmlValueToInteger(exchangeNode.SelectSingleNode(_efUnityNode).InnerText);
								exchange.buyRate = xmlValueToDouble(exchangeNode.SelectSingleNode(_efBuyRate).InnerText);
								exchange.sellRate = xmlValueToDouble(exchangeNode.SelectSingleNode(_efSellRate).InnerText);
								exchange.exchangeRate = xmlValueToDouble(exchangeNode.SelectSingleNode(_efExchangeRate).InnerText);
								
								exchange.isLoading = false;
								
								curr.addExchangeRate(exchange);
							}
						}
						else if(logger.IsWarnEnabled)
						{
							// A rate entry whose referenced currency is unknown is skipped, and
							// its rates are dropped.
							logger.Warn("Could not find currency " + currencyId);
						}
					}
				}
				else
				{
					if(logger.IsWarnEnabled)
					{
						logger.Warn("Root node "  + _efRootNode + " not found in " + exchangeFile);
					}
				}
			}
			catch(MonexDataException exp)
			{
				throw exp;
			}
			finally
			{
				xmlDoc = null;
			}
		}
		
		/// <summary>
		/// If writing the currencies throws, the rate file is not written.
		/// </summary>
		public void save(Currency[] currencies)
		{
			saveCurrencies(currencies);
			saveRates(currencies);
		}
		
		private void saveCurrencies(Currency[] currencies)
		{
			XmlTextWriter xmlWriter = null;
			// A null or empty array writes nothing, so the existing file stays as it was.
			if(currencies != null && currencies.Length > 0)
			{
				try
				{
					xmlWriter = getXmlWriter(currencyFile);
					xmlWriter.Formatting = Formatting.Indented;
	
					// write the header
					xmlWriter.WriteStartDocument();
					xmlWriter.WriteStartElement(_cfRootNode);
				
					for(int i=0;i<currencies.Length;i++)
					{
						Currency curr = currencies[i];
						// Null entries are skipped.
						if(curr != null)
						{
							xmlWriter.WriteStartElement(_cfCurrencyNode);
							
							xmlWriter.WriteAttributeString(_cfIdAttribute,      curr.id);
							
							addSimpleNode(xmlWriter, _cfCountryNode, curr.country);
							addSimpleNode(xmlWriter, _cfNameNode,    curr.name);
							addSimpleNode(xmlWriter, _cfDescriptionNode,    curr.description);
							addSimpleNode(xmlWriter, _cfIsActiveNode,    boolToXmlValue(curr.isActive));
							addSimpleNode(xmlWriter, _cfIsSystemCurrencyNode,    boolToXmlValue(curr.isSystemCurrency));
	
							xmlWriter.WriteEndElement();
	
						}
					}
					// WriteEndDocument also closes the still-open root element.
					xmlWriter.WriteEndDocument();
					xmlWriter.Flush();
	
					if(logger.IsDebugEnabled)
					{
						logger.Debug("Saved currencies to " + currencyFile);
					}
				}
				catch(MonexDataException exp)
				{
					throw exp;
				}
				finally
				{
					if(xmlWriter != null)
					{
						xmlWriter.Close();
					}
				}
			}
		}

		private void saveRates(Currency[] currencies)
		{
			XmlTextWriter xmlWriter = null;
			if(currencies != null && currencies.Length > 0)
			{
				try
				{
					xmlWriter = getXmlWriter(exchangeFile);
					xmlWriter.Formatting = Formatting.Indented;
	
					// write the header
					xmlWriter.WriteStartDocument();
					xmlWriter.WriteStartElement(_efRootNode);
					
					for(int i=0;i<currencies.Length;i++)
					{
						Currency curr = currencies[i];
						// Currencies without rates are left out of the rate file, so they load
						// back with no rates.
						if(curr != null && curr.exchangeRates.Length > 0)
						{
							xmlWriter.WriteStartElement(_efCurrencyNode);
							// Holds exchangeId, which readFromExchangeXml restores from this
							// attribute.
							xmlWriter.WriteAttributeString(_efIdAttribute, curr.exchangeId);
							
							xmlWriter.WriteStartElement(_efSubNodes);
							for(int j=0;j<curr.exchangeRates.Length;j++)
							{
								CurrencyRate exch = curr.exchangeRates[j];
								xmlWriter.WriteStartElement(_efCurrencyNode);
								xmlWriter.WriteAttributeString(_efRateIdAttribute,  exch.id);
								
								// Each rate gets a nested childnodes entry and a currency
								// reference, neither of which readFromExchangeXml reads back.
								addSimpleNode(xmlWriter, _efSubNodes,    null);
								addSimpleNode(xmlWriter, _efCurrencyRefNode,     curr.id);
								addSimpleNode(xmlWriter, _efDateNode,     dateToXmlValue(exch.exchangeDate));
								addSimpleNode(xmlWriter, _efUnityNode,   integerToXmlValue(exch.unity));
								addSimpleNode(xmlWriter, _efSellRate,     doubleToXmlValue(exch.sellRate));
								addSimpleNode(xmlWriter, _efBuyRate,      doubleToXmlValue(exch.buyRate));
								addSimpleNode(xmlWriter, _efExchangeRate, doubleToXmlValue(exch.exchangeRate));
								xmlWriter.WriteEndElement();
							}
							xmlWriter.WriteEndElement();
							
							// After the rate list, the currency element gets its own currency
							// reference and the fields of getExchangeRate(). That reference is
							// what readFromExchangeXml matches against currency ids. The rate
							// fields beside it are not read back.
							CurrencyRate exchange = curr.getExchangeRate();
							if(exchange != null)
							{
								addSimpleNode(xmlWriter, _efCurrencyRefNode,     curr.id);
								addSimpleNode(xmlWriter, _efDateNode,     dateToXmlValue(exchange.exchangeDate));
								addSimpleNode(xmlWriter, _efUnityNode,   integerToXmlValue(exchange.unity));
								addSimpleNode(xmlWriter, _efSellRate,     doubleToXmlValue(exchange.sellRate));
								addSimpleNode(xmlWriter, _efBuyRate,      doubleToXmlValue(exchange.buyRate));
								addSimpleNode(xmlWriter, _efExchangeRate, doubleToXmlValue(exchange.exchangeRate));
							}
							xmlWriter.WriteEndElement();
						}
					}
					xmlWriter.WriteEndDocument();
					xmlWriter.Flush();
					
					if(logger.IsDebugEnabled)
					{
						logger.Debug("Saved rates to " + exchangeFile);
					}
				}
				catch(MonexDataException exp)
				{
					throw exp;
				}
				finally
				{
					// The writer is closed even when writing fails partway.
					if(xmlWriter != null)
					{
						xmlWriter.Close();
					}
				}
			}
		}
		
		public string currencyFile
		{
			get {return _currencyFile;}
		}
		
		public string exchangeFile
		{
			get {return _exchangeFile;}
		}
	}
}
