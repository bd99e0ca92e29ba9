/*
 * A single booking line: an amount in a currency on an account, with created and booking dates and
 * a booked flag.
 */
using System;

namespace cMonex.MonexModel.bo
{
	public class TransactionItem
	{
		private DateTime _createdDate;
		private DateTime _bookingDate;
		private double   _amount;
		private string   _description;
		private Account  _account;
		private bool     _isBooked;

		private Currency _currency;

		public DateTime createdDate {
			get {return _createdDate;}
			set {_createdDate = value;}
		}
		
		public DateTime bookingDate {
			get {return _bookingDate;}
			set {_bookingDate = value;}
		}

		public double amount {
			get {return _amount;}
			set {_amount = value;}
		}
		
		public string description {
			get {return _description;}
			set {_description = value;}
		}

		public Account account {
			get {return _account;}
			set {_account = value;}
		}

		public bool isBooked {
			get {return _isBooked;}
			set {_isBooked = value;}
		}

		public Currency currency {
			get {return _currency;}
			set {_currency = value;}
		}
		
		public override string ToString()
		{
			// Needs both account and currency to be set, or a NullReferenceException is thrown.
			return account.name + " " + description + " " + bookingDate + " " + amount + " " + currency.exchangeId;
		}

		/// <summary>
		/// True when this item's account is the given account or lies anywhere below it. A null
		/// argument throws.
		/// </summary>
		public bool belongsToAccount(Account account)
		{
			return account.containsAccount(this.account);
		}
	}
}
