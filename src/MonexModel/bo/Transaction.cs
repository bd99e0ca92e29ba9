using System;

using cMonex.MonexModel.bolist;

namespace cMonex.MonexModel.bo
{
	/// <summary>
	/// A booking from one source account to one or more target items; a simple transaction has a
	/// single target item that mirrors its own values.
	/// </summary>
	public class Transaction : BaseObject
	{
		private DateTime _createdDate;
		private DateTime _bookingDate;
		private double   _amount;
		private string   _description;
		private bool     _isBooked;
		private Currency _currency;
		private Account  _sourceAccount;
		private TransactionItem[] _targetTransactions = new TransactionItem[0];

		public DateTime createdDate
		{
			get {return _createdDate;}
			set {_createdDate = value;}
		}

		public DateTime bookingDate
		{
			get {return _bookingDate;}
			set {_bookingDate = value;}
		}

		public double amount
		{
			get {return _amount;}
			set {_amount = value;}
		}

		public string description
		{
			get {return _description;}
			set {_description = value;}
		}

		public bool isBooked
		{
			get {return _isBooked;}
			set {_isBooked = value;}
		}

		public Currency currency
		{
			get {return _currency;}
			set {_currency = value;}
		}

		public Account sourceAccount
		{
			get {return _sourceAccount;}
			set {_sourceAccount = value;}
		}

		/// <summary>
		/// The account of the first target item, or null when there is none.
		/// </summary>
		public Account targetAccount
		{
			get {return _targetTransactions.Length > 0 ? _targetTransactions[0].account : null;}
		}

		public int targetTransactionCount
		{
			get {return _targetTransactions.Length;}
		}

		public TransactionItem getTargetTransaction(int index)
		{
			return _targetTransactions[index];
		}

		public void addTargetTransaction(TransactionItem item)
		{
			_targetTransactions = (TransactionItem[])BaseList.AddToTypeSafeArray(_targetTransactions, item, typeof(TransactionItem));
		}

		/// <summary>
		/// Replaces the target items with one item for the account that takes this transaction's
		/// values.
		/// </summary>
		public void createSimpleTargetTransaction(Account account)
		{
			TransactionItem item = new TransactionItem();
			item.account = account;
			item.createdDate = createdDate;
			item.bookingDate = bookingDate;
			item.amount = amount;
			item.description = description;
			item.isBooked = isBooked;
			item.currency = currency;
			_targetTransactions = new TransactionItem[] {item};
		}

		/// <summary>
		/// True when the source or a target item lies in the account or below it.
		/// </summary>
		public bool belongsToAccount(Account account)
		{
			bool ret = account.containsAccount(sourceAccount);
			foreach(TransactionItem item in _targetTransactions)
			{
				ret = ret || item.belongsToAccount(account);
			}
			return ret;
		}

		/// <summary>
		/// The amount as the account sees it: +amount when it holds the source, less each target
		/// item it holds, so a transfer inside one account tree nets to 0.
		/// </summary>
		public double getAmountForAccount(Account account)
		{
			double ret = account.containsAccount(sourceAccount) ? amount : 0;
			foreach(TransactionItem item in _targetTransactions)
			{
				if(item.belongsToAccount(account))
				{
					ret -= item.amount;
				}
			}
			return ret;
		}
	}
}
