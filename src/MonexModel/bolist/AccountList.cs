/*
 * Holds the root accounts and keeps an id-to-account index over the whole tree. Replacing the
 * accounts and each add, edit and delete rebuild that index from scratch, walking the roots and
 * then their children recursively. Lookups go either by id through the index or by path string
 * through a depth-first search.
 */
using System;
using System.Collections;
using cMonex.MonexModel.bo;

namespace cMonex.MonexModel.bolist
{
	public class AccountList : BaseList
	{
		private static readonly log4net.ILog logger = log4net.LogManager.GetLogger(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType);

		private Hashtable     idIndex                       = new Hashtable();
		
		public AccountList(MonexController monexController) :  base(monexController)
		{
		}
	
		public Account[] accounts
		{
			get 
			{
				return (Account[])internalList; 
			}
			set 
			{
				internalList = value;
				// The index is rebuilt here and after each add, edit and delete.
				reindexAccounts();
			}
		}
		
		public override Type internalListType
		{
			get {return typeof(Account);}
		}
		
		private void reindexAccounts()
		{
			idIndex.Clear();
			reindexAccounts(accounts);
		}
		
		private void reindexAccounts(Account[] accountList)
		{
			for(int i=0;i<accountList.Length;i++)
			{
				// Hashtable.Add throws on a null id, or when two accounts anywhere in the tree
				// share an id.
				idIndex.Add(accountList[i].id, accountList[i]);
				reindexAccounts(accountList[i].accounts);
			}
		}
		
		public Account getAccountById(string id)
		{
			return (Account)idIndex[id];
		}

		public void deleteAccount(Account account)
		{
			if(account.parent == null)
			{
				this.remove(account);
			}
			else
			{
				account.parent.removeChildAccount(account);
			}
			reindexAccounts();
			if(logger.IsDebugEnabled)
			{
				logger.Info("Delete account " + account);
			}
		}

		/// <summary>
		/// Only parentless accounts join the root list. A child account is reached through its
		/// parent's children, so reindexing picks it up once it has been attached there.
		/// </summary>
		public void addAccount(Account account)
		{
			if(account.parent == null)
			{
				add(account);
			}
			reindexAccounts();
			if(logger.IsDebugEnabled)
			{
				logger.Info("Added account " + account);
			}
		}

		/// <summary>
		/// Removing and re-adding leaves the account in the root list only if it is still
		/// parentless. An account moved under a parent drops out of the roots.
		/// </summary>
		public void editAccount(Account account)
		{
			remove(account);
			if(account.parent == null)
			{
				add(account);
			}
			reindexAccounts();
		}
		
		public Account findAccount(string accountAsString)
		{
			return findAccount(accounts, accountAsString);
		}

		/// <summary>
		/// Compares full paths after trimming and lower-casing both sides, so " /bank/CASH "
		/// matches the account whose ToString is "/Bank/Cash". The depth-first search returns the
		/// first match.
		/// </summary>
		public Account findAccount(Account[] accountList, string accountAsString)
		{
			Account ret = null;
			for(int i=0;i<accountList.Length;i++)
			{
				if(accountList[i].ToString().Trim().ToLower().Equals(accountAsString.Trim().ToLower()))
				{
					ret = accountList[i];
				}
				else
				{
					ret = findAccount(accountList[i].accounts, accountAsString);
				}
				if(ret != null)
				{
					i = accountList.Length;
				}
			}
			return ret;
		}
	}
}
