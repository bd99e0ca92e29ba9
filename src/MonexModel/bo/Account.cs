/*
 * An account node in a tree. It keeps its parent and an array of children, and setting parent
 * moves it from the old parent's children to the new one's. A move under itself or any of its
 * descendants is refused. ToString builds a slash path from the root, so a root named Bank with a
 * child named Cash gives "/Bank/Cash". Log lines about moves are skipped while isLoading is set.
 */
using cMonex.MonexModel.bolist;

namespace cMonex.MonexModel.bo
{
	public class Account : BaseObject
	{
		private static readonly log4net.ILog logger = log4net.LogManager.GetLogger(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType);

		private string _name;
		private string _description;
		private Currency _currency;
		
		private Account _parent;
		private Account[] _accounts;

		public Account() : base()
		{
			accounts = new Account[0];
		}
	
		public string name
		{
			get {return _name;}
			set {_name = value;}
		}

		public string description
		{
			get {return _description;}
			set {_description = value;}
		}

		public Currency currency
		{
			get {return _currency;}
			set {_currency = value;}
		}

		public Account[] accounts
		{
			get {return _accounts;}
			set {_accounts = value;}
		}


		public Account parent
		{
			get {return _parent;}
			set 
			{
				changeParent(value);
			}
		}

		public override string ToString()
		{
			return (parent == null ? "" : parent.ToString()) + "/" + name;
		}

		/// <summary>
		/// Returns the depth at which account sits below this one: 0 for a direct child, 1 for a
		/// grandchild, and -1 when it is absent or null.
		/// </summary>
		public int hasChildAccount(Account account)
		{
			return hasChildAccount(account, 0);
		}
		
		private int hasChildAccount(Account account, int level)
		{
			int ret = -1;
			if(account != null)
			{
				for(int i=0; i<accounts.Length; i++)
				{
					if(account == accounts[i])
					{
						ret = level;
					}
					else
					{
						ret = accounts[i].hasChildAccount(account, level + 1);
					}
					// Pushing i past the end stops the loop at the first subtree that contains the
					// account.
					if(ret >= 0){i = accounts.Length;}
				}
			}
			return ret;
		}
		
		public void addChildAccount(Account account)
		{
			// Removing first means adding an account that is already a child does not duplicate
			// it.
			_accounts = (Account[])BaseList.RemoveFromTypeSafeArray(_accounts, account,typeof(Account));
			this.accounts =  (Account[])BaseList.AddToTypeSafeArray(_accounts, account,typeof(Account));
		}
		
		public void removeChildAccount(Account account)
		{
			_accounts = (Account[])BaseList.RemoveFromTypeSafeArray(_accounts, account, typeof(Account));
		}
		
		private void changeParent(Account newParent)
		{
			// Refuses to move an account under itself or one of its own descendants, which would
			// create a cycle; the parent stays unchanged.
			if(newParent != this && hasChildAccount(newParent) < 0)
			{
				// The old parent is detached only when it differs from the new one. Re-setting the
				// same parent goes through addChildAccount, which removes before it adds.
				if(parent != null && parent != newParent)
				{
					parent.removeChildAccount(this);
				}
				if(newParent != null)
				{
					newParent.addChildAccount(this);
				}
				if(logger.IsInfoEnabled && !isLoading)
				{
					logger.Info("Moved account [" + this + "] from ["+_parent+"] to ["+newParent+"]");
				}
				// Assigned after logging, so the message still shows the old parent.
				_parent = newParent;
			}
			else
			{
				if(logger.IsWarnEnabled && !isLoading)
				{
					logger.Warn("Illegal account move : [" + this + "] from ["+_parent+"] to ["+newParent+"]");
				}
			}
		}

		/// <summary>
		/// True when account is this one or any of its descendants, searched depth-first and
		/// stopping at the first hit.
		/// </summary>
		public bool containsAccount(Account account)
		{
			bool ret = this == account;
			if(!ret)
			{
				foreach(Account subAccount in this._accounts)
				{
					ret = subAccount.containsAccount(account);
					if(ret)
					{
						return ret;
					}
				}
			}
			
			return ret;
		}
	}
}
