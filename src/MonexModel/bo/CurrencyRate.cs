/*
 * One exchange-rate record for a currency as of a date. It holds a unit count and buy, sell and
 * exchange rates, and CurrencyPeer reads and writes it through the rate file. ToString shows only
 * the date and the exchange rate.
 */
using System;

namespace cMonex.MonexModel.bo
{
	public class CurrencyRate : BaseObject
	{
		private static readonly log4net.ILog logger = log4net.LogManager.GetLogger(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType);
		
		private DateTime _exchangeDate;
		private int      _unity;
		private double   _buyRate;
		private double   _sellRate;
		private double	 _exchangeRate;

		public DateTime exchangeDate
		{
			get {return _exchangeDate;}
			set {_exchangeDate = value;}
		}

		public int unity
		{
			get {return _unity;}
			set {_unity = value;}
		}

		public double buyRate
		{
			get {return _buyRate;}
			set {_buyRate = value;}
		}
	
		public double sellRate
		{
			get {return _sellRate;}
			set {_sellRate = value;}
		}

		public double exchangeRate
		{
			get {return _exchangeRate;}
			set {_exchangeRate = value;}
		}

		public override string ToString()
		{
			return exchangeDate + " " + exchangeRate;
		}
	}
}
