/*
 * Builds the item list for a currency combo box. Each non-null currency is wrapped so that the
 * list shows its ToString text. With allowNull, the list starts with a wrapper around null, which
 * shows as an empty entry. The list is filled once in the constructor and handed out through
 * comboData.
 */
using System.Windows.Forms;
using System.Collections;
using log4net;

using cMonex.MonexModel.bo;

namespace cMonex
{
    class CurrencyListComboWrapper
    {
        private ArrayList _comboData;

        /// <summary>
        /// Wraps one currency, or null, so that a list control can show it through ToString and
        /// give the currency back through the currency property.
        /// </summary>
        public class CurrencyWrapper
        {
            private Currency _currency;

            public CurrencyWrapper () : this(null)
            {

            }
            public CurrencyWrapper (Currency currency)
            {
                _currency = currency;
            }

            #region getter + setter
            public Currency currency
            {
                get {return _currency;}
            }

            public string fullName
            {
                get
                {
                    if (currency != null)
                        return currency.ToString();
                    else
                        return "";
                }
            }
            #endregion

            public override string ToString()
            {
                return fullName;
            }
        }

        public CurrencyListComboWrapper(Currency[] currencies) : this(currencies, false)
        {

        }

        public CurrencyListComboWrapper(Currency[] currencies, bool allowNull)
        {
            _comboData = new ArrayList();

            if (allowNull)
            {
                _comboData.Add(new CurrencyWrapper());
            }

            // Null entries in currencies are skipped, so the list can be shorter than the array;
            // currencies itself must not be null, since its Length is read.
            currencyComboData(_comboData, currencies);
        }

        private void currencyComboData(ArrayList comboData, Currency[] currencies)
        {
            for (int j = 0; j < currencies.Length; j++)
            {
                if (currencies[j] != null) {
                    comboData.Add(new CurrencyWrapper(currencies[j]));
                }
            }
        }

        #region getter + setter
        public ArrayList comboData
        {
            get { return _comboData; }
        }
        #endregion
    }
}
