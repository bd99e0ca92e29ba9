/*
 * Flattens a tree of accounts into one list, depth-first, wrapping each account so its display
 * text is its full path. When allowNull is set, the list starts with a wrapper around no account,
 * which displays as an empty string. The result is built once, in the constructor, and returned by
 * comboData.
 */
using System.Collections;
using cMonex.MonexModel.bo;

namespace cMonex
{
	class AccountListComboWrapper
	{
		private ArrayList _comboData;

		public AccountListComboWrapper(Account[] accounts) : this(accounts, false)
		{
		}

		public AccountListComboWrapper(Account[] accounts, bool allowNull)
		{
			_comboData = new ArrayList();

			if (allowNull)
			{
				_comboData.Add(new AccountWrapper());
			}
			accountComboData(_comboData, accounts);
		}

		private void accountComboData(ArrayList comboData, Account[] subAccounts)
		{
			for(int i=0;i<subAccounts.Length;i++)
			{
				if(subAccounts[i] != null)
				{
					comboData.Add(new AccountWrapper(subAccounts[i]));
					// Recursing before the next sibling puts each account's descendants right
					// after it. For example, roots A and B, where A has a child C, give A, C, B.
					accountComboData(comboData, subAccounts[i].accounts);
				}
			}
		}
		
		public ArrayList comboData
		{
			get {return _comboData;}
		}
		
		public class AccountWrapper
		{
			private Account _account;
		
			public AccountWrapper() : this(null)
			{
			}
		
			public AccountWrapper(Account account)
			{
				_account = account;
			}
	
			public Account account
			{
				get {return _account;}
			}
			
			public string fullName
			{
				get 
				{
					if(account != null)
					{
						return account.ToString();
					}
					else
					{
						return "";
					}
				}
			}
					
			public override string ToString()
			{
				return fullName;
			}
		}
	}
}
