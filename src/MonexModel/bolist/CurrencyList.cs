/*
 * Types the base list as an array of Currency and adds lookups by id and of the default currency,
 * plus add and delete that rebuild the array through BaseList.
 */
using System;
using cMonex.MonexModel.bo;
using log4net;
using System.Reflection;

namespace cMonex.MonexModel.bolist
{
	public class CurrencyList : BaseList
	{
		#region constructor

		public CurrencyList(MonexController monexController) : base (monexController)
		{
		}
		#endregion

		#region logger 
		private readonly static ILog logger = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);
		#endregion
		#region overridden methods
		public override Type internalListType
		{
			get { return typeof(Currency); }
		}
		#endregion

		#region properties
		public Currency[] currencies
		{
			get { return (Currency[])this.internalList; }
			set { this.internalList = value; }
		}
		#endregion

		#region public methods

		public Currency getCurrencyById(string id)
		{
			Currency currency = null;
			// Linear scan returning the first match; setting i to the length ends the loop, and
			// null is returned when no id matches.
			for(int i = 0; i < this.currencies.Length; i++) {
				if(this.currencies[i].id.Equals(id)) {
					currency = this.currencies[i];
					i = currencies.Length;
				}
			}
			return currency;
		}
		/// <summary>
		/// returns the system currency or, if none is set, the first one or a newly created one
		/// </summary>
		/// <returns></returns>
		public Currency getDefaultCurrency()
		{
			Currency currency = null;
			// Takes the first currency, then any later system currency overrides it: for [A, B
			// system, C system] the result is C, and for [A, B] it is A.
			for(int i = 0; i < this.currencies.Length; i++) {
				if( currency == null || this.currencies[i].isSystemCurrency == true) {
					currency = this.currencies[i];
				}
			}
			// Only an empty list gets here; the new default currency is added, so later calls
			// return it.
			if(currency == null) {
				if (logger.IsWarnEnabled) { logger.Warn("No default currency found"); }
				currency = new Currency();
				currency.name = "default";
				this.addCurrency(currency);
			}
			return currency;
		}
		public void deleteCurrency(Currency currency)
		{
			remove(currency);
			if (logger.IsDebugEnabled) { logger.Info("Delete currency " + currency); }
		}

		public void addCurrency(Currency currency)
		{
			add(currency);
			if (logger.IsDebugEnabled) { logger.Info("Added currency "+ currency); }		
		}
		#endregion
	}
}
