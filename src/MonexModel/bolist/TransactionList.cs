/*
 * Typed list of Transaction objects over BaseList. internalListType names the element type for the
 * base class, and transactions reads or replaces the underlying array. The remaining methods pass
 * on to BaseList's sort, add and remove.
 */
using System;
using cMonex.MonexModel.bo;
using cMonex.MonexModel.comparators;

namespace cMonex.MonexModel.bolist
{
	public class TransactionList : BaseList
	{
		public TransactionList(MonexController monexController) : base(monexController)
		{
		}

		public override Type internalListType
		{
			get { return typeof(Transaction); }
		}

		public Transaction[] transactions
		{
			get { return (Transaction[])internalList; }
			set { internalList = value; }
		}

		public void sortByBooking()
		{
			sort(new TransactionDateComparer());
		}

		public void addTransaction(Transaction transaction)
		{
			add(transaction);
		}

		public void deleteTransaction(Transaction transaction)
		{
			remove(transaction);
		}
	}
}
