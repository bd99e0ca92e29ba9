/*
 * Orders Transaction objects by booking date, earliest first, and on equal dates by amount,
 * largest first. It throws MonexException for any object whose exact type is not Transaction.
 */
using System;
using System.Collections.Generic;

using cMonex.MonexModel.bo;
using System.Collections;
using log4net;
using System.Reflection;

namespace cMonex.MonexModel.comparators
{
    class TransactionDateComparer : IComparer
    {
        private static readonly ILog logger = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

        #region IComparer Member

        public int Compare(object x, object y)
        {
            // 10 marks "not yet decided". The null and identity checks below set -1, 1 or 0, and
            // later checks override earlier ones, so two nulls give 0.
            int result = 10;

            if (x == null)
                result = -1;

            if (y == null)
                result = 1;

            if (x == y)
                result = 0;

            if (result > 1)
            {
                if ((x.GetType() != typeof(Transaction)) || (y.GetType() != typeof(Transaction)))
                    throw new MonexException("TransactionDateComparer must have an array of type transaction");

                Transaction a = (Transaction) x;
                Transaction b = (Transaction) y;

                result = DateTime.Compare(a.bookingDate, b.bookingDate);

                if (result == 0)
                {
                    // Example: on the same date, amounts 50 and 20 give -1, so the 50 sorts first;
                    // equal amounts give 0.
                    if (a.amount > b.amount)
                        result = -1;
                    else
                    {
                        if (a.amount < b.amount)
                            result = 1;
                    }
                }
            }

            return result;
        }

        #endregion
    }
}
