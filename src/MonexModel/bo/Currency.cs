/*
 * Holds one currency's descriptive fields and its dated exchange rates, and picks the rate that
 * applies at a given moment. The rates live in a plain array that addExchangeRate grows by one and
 * deleteExchangeRate replaces. getExchangeRate scans the whole array on each call and falls back
 * to a neutral rate of 1 when there are no rates.
 */
using System;

using cMonex.MonexModel.bolist;

using log4net;
using System.Reflection;

namespace cMonex.MonexModel.bo
{
    public class Currency : BaseObject
    {
        private static readonly ILog logger = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);
        private string _country;
        private string _name;
        private string _description;
        private CurrencyRate[] _exchangeRates;
        private bool _isActive;
        private bool _isSystemCurrency;
        private string _exchangeId;

        public Currency()
        {
            _exchangeRates = new CurrencyRate[0];
        }

        #region getter & setter
        public string country
        {
            get { return _country; }
            set { _country = value; }
        }

        public string name
        {
            get { return _name; }
            set { _name = value; }
        }

        public string description
        {
            get { return _description; }
            set { _description = value; }
        }

        public bool isActive
        {
            get { return _isActive; }
            set { _isActive = value; }
        }

        public bool isSystemCurrency
        {
            get { return _isSystemCurrency;}
            set { _isSystemCurrency = value;}
        }

        public string exchangeId
        {
            get { return _exchangeId;}
            set { _exchangeId = value;}
        }
        #endregion

        /// <summary>
        /// Array.Resize allocates a new array one longer and copies the old entries, so an array
        /// obtained earlier from exchangeRates does not see the new rate.
        /// </summary>
        public void addExchangeRate(CurrencyRate rate)
        {
            Array.Resize(ref _exchangeRates, _exchangeRates.Length + 1);
            _exchangeRates[_exchangeRates.Length - 1] = rate;
        }

        public void deleteExchangeRate(CurrencyRate rate)
        {
            _exchangeRates = (CurrencyRate[])BaseList.RemoveFromTypeSafeArray(_exchangeRates, rate, typeof(CurrencyRate));
        }

        #region getter
        public CurrencyRate[] exchangeRates
        {
            get { return _exchangeRates; }
        }
        #endregion

        public CurrencyRate getExchangeRate()
        {
            return getExchangeRate(DateTime.Now);
        }

        /// <summary>
        /// Returns the rate with the latest exchangeDate on or before value; if every rate is dated
        /// after value, the first one in the array is kept. Example: with rates dated on days 10,
        /// 20 and 30, value on day 25 gives the day 20 rate. On equal dates, the earlier entry
        /// wins.
        /// </summary>
        public CurrencyRate getExchangeRate(DateTime value)
        {
            CurrencyRate rate = null;
            for (int i = 0; i < exchangeRates.Length; i++)
            {
                CurrencyRate candidate = exchangeRates[i];
                
                //initial
                if (rate == null)
                {
                    rate = exchangeRates[i];
                }
                else if (rate != null)
                {
                    if ((value >= candidate.exchangeDate) && (rate.exchangeDate < candidate.exchangeDate))
                    {
                        // A later rate that is already valid on value replaces the chosen one.
                        rate = exchangeRates[i];
                    }
                    else if ((rate.exchangeDate > candidate.exchangeDate) && (value >= candidate.exchangeDate) && (value < rate.exchangeDate))
                    {
                        // Reached when the chosen rate is dated after value and this earlier
                        // candidate is not, so a rate that is already valid replaces one that is
                        // not yet valid.
                        rate = exchangeRates[i];
                    }
                }
            }

            // With no rates at all, a new rate of 1 for buying, selling and exchange, with unity
            // 1, is returned; it is not added to exchangeRates.
            if (rate == null)
            {
                rate = new CurrencyRate();
                rate.buyRate = 1;
                rate.sellRate = 1;
                rate.exchangeRate = 1;
                rate.unity = 1;
            }

            return rate;
        }

        public override string ToString()
        {
            // Null text fields appear as empty text in the concatenation, and a non-system
            // currency ends with a trailing space.
            return "[" + id + "] " + name + " " + country + " " + description + " " + (isActive ? "active" : "inactive") + " " + (isSystemCurrency ? "system" : "");
        }
    }
}
