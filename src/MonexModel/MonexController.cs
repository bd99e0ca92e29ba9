/*
 * Owns the in-memory model (the currency, account and transaction lists) and the peers that read
 * and write it, and runs init, reload and save jobs on new background threads. startInit must run
 * and finish first: it sets the shared data path, creates the lists and peers, then loads all
 * data. Reload and save use those lists and peers. Each job is counted in before its thread starts
 * and counted out in a finally block, so activeThreadCount drops back once jobs end. Failures
 * inside a job are logged and raised through modelError instead of being thrown, and every event
 * fires on the worker thread.
 */
using System;

using cMonex.MonexModel.dao;
using cMonex.MonexModel.bolist;

using System.Threading;
using System.IO;

namespace cMonex.MonexModel
{
	public class MonexController
	{
		// logging
		private static readonly log4net.ILog logger = 
			log4net.LogManager.GetLogger(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType);
		
		public delegate void ErrorEventDelegate(object from, ErrorEventArgs args);
		/// <summary>
		/// Handlers for modelError. They run on the worker thread whose job failed, with the
		/// exception wrapped in ErrorEventArgs.
		/// </summary>
		private ErrorEventDelegate errorEvent;
		public delegate void EventDelegate(object from, EventArgs args);
		/// <summary>
		/// Raised with null args at the end of init, after modelReloadComplete has already fired
		/// inside it.
		/// </summary>
		private EventDelegate initCompleteEvent;
		public event EventDelegate initComplete  {
			add {initCompleteEvent += value;}
			remove{initCompleteEvent -= value;}
		}
	
		private EventDelegate modelReloadEndEvent;
		public event EventDelegate modelReloadComplete  {
			add {modelReloadEndEvent += value;}
			remove{modelReloadEndEvent -= value;}
		}
	
		private EventDelegate modelSaveEndEvent;
		public event EventDelegate modelSaveComplete  {
			add {modelSaveEndEvent += value;}
			remove{modelSaveEndEvent -= value;}
		}
		
		public event ErrorEventDelegate modelError  {
			add {errorEvent += value;}
			remove{errorEvent -= value;}
		}

		private string _dataPath;
		
		private CurrencyPeer    _currencyPeer;
		private AccountPeer     _accountPeer;
		private TransactionPeer _transactionPeer;
		
		private CurrencyList     _currencyList;
		private AccountList      _accountList;
		private TransactionList  _transactionList;
		
		/// <summary>
		/// Guards _threadCounter in addThread, removeThread and activeThreadCount.
		/// </summary>
		private static readonly Object _threadCounterLock = new Object();
		private int     _threadCounter;
		
		public MonexController()
		{
		}
		
		public void startInit()
		{
			ThreadStart initMethod = new ThreadStart(initJob);
			Thread      initThread = new Thread(initMethod); 
			// Counted before the thread starts, so a caller polling activeThreadCount sees it at once.
			addThread();
			initThread.Start();			
		}
		
		/// <summary>
		/// Needs init to have finished. Before that, _currencyPeer is null, so reloadModel throws a
		/// NullReferenceException, which reloadModelJob reports through modelError.
		/// </summary>
		public void startReloadModel()
		{
			ThreadStart reloadMethod = new ThreadStart(reloadModelJob);
			Thread      reloadThread = new Thread(reloadMethod); 
			addThread();
			reloadThread.Start();			
		}

		public void startSaveModel()
		{
			ThreadStart saveMethod = new ThreadStart(saveModelJob);
			Thread      saveThread = new Thread(saveMethod); 
			addThread();
			saveThread.Start();			
		}
		
		/// <summary>
		/// Runs on the worker thread. Every exception becomes a modelError event, and the finally
		/// block decrements the counter even on failure, undoing the increment from startInit.
		/// </summary>
		private void initJob()
		{
			try
			{
				init();
			}
			catch(Exception exp)
			{
				addError(exp);
			}
			finally
			{
				removeThread();
			}
		}

		private void reloadModelJob()
		{
			try
			{
				reloadModel();
			}
			catch(Exception exp)
			{
				addError(exp);
			}
			finally
			{
				removeThread();
			}
		}
		
		private void saveModelJob()
		{
			try
			{
				saveModel();
			}
			catch(Exception exp)
			{
				addError(exp);
			}
			finally
			{
				removeThread();
			}
		}
		
		private void addThread()
		{
			lock(_threadCounterLock)
			{
				_threadCounter++;
			}
		}
		
		private void removeThread()
		{
			lock(_threadCounterLock)
			{
				_threadCounter--;
			}
		}
		
		public int activeThreadCount
		{
			get {lock(_threadCounterLock){return _threadCounter;}}
		}
		
		private void init()
		{
			if(logger.IsInfoEnabled)
			{
				logger.Info("Starting init");
			}
			// BasePeer.dataPath is set through the type, so every peer shares it. It is copied
			// here only, so changing dataPath later does not reach the peers until init runs
			// again.
			BasePeer.dataPath = this.dataPath;
			_currencyList = new CurrencyList(this);
			_accountList  = new AccountList(this);
			_transactionList = new TransactionList(this);
			_currencyPeer     = new CurrencyPeer(this);
			_accountPeer      = new AccountPeer(this);
			_transactionPeer  = new TransactionPeer(this);
			
			// Loading is part of init, so a failure here skips initComplete but still leaves the
			// lists and peers created.
			reloadModel();
			
			if(initCompleteEvent != null)
			{
				initCompleteEvent(this, null);
			}
			if(logger.IsInfoEnabled)
			{
				logger.Info("Finished init");
			}
		}
		
		private void reloadModel()
		{
			if(logger.IsInfoEnabled)
			{
				logger.Info("Starting reload model");
			}
			// Lists load in order: currencies, accounts, transactions. If one read throws, the
			// later lists keep their previous content and modelReloadComplete is not raised.
			currencyList.currencies = _currencyPeer.read();
			if(logger.IsInfoEnabled){logger.Info("Loaded " + currencyList.length + " Currencies");}
		
			accountList.accounts = _accountPeer.read();
			if(logger.IsInfoEnabled){logger.Info("Loaded " + accountList.length + " Accounts");}
		
			transactionList.transactions = _transactionPeer.read();
			if(logger.IsInfoEnabled){logger.Info("Loaded " + transactionList.length + " Transactions");}
		
			if(modelReloadEndEvent != null)
			{
				modelReloadEndEvent(this, null);
			}
			if(logger.IsInfoEnabled)
			{
				logger.Info("Finished reload model");
			}			
		}
		
		/// <summary>
		/// Public and synchronous. When called directly, it runs on the caller's thread, and an
		/// exception reaches the caller instead of modelError. startSaveModel runs it on a worker
		/// instead.
		/// </summary>
		public void saveModel()
		{
			if(logger.IsInfoEnabled)
			{
				logger.Info("Starting save model");
			}
			// The saves stop at the first one that throws. A failure while saving accounts leaves
			// the currencies written and the transactions unwritten.
			_saveCurrencies();
			_saveAccounts();
			_saveTransactions();
			if(modelSaveEndEvent != null)
			{
				modelSaveEndEvent(this, null);
			}
			if(logger.IsInfoEnabled)
			{
				logger.Info("Finished save model");
			}
		}
		
		private void _saveCurrencies()
		{
			_currencyPeer.save(currencyList.currencies);
		}

		private void _saveAccounts()
		{
			_accountPeer.save(accountList.accounts);
		}
		
		private void _saveTransactions()
		{
			_transactionPeer.save(transactionList.transactions);
		}
		
		/// <summary>
		/// Logs the exception, then raises it to modelError subscribers. If there are none, the
		/// error is only logged.
		/// </summary>
		private void addError(Exception exp)
		{
			if(logger.IsErrorEnabled)
			{
				logger.Error(exp.Message, exp);
			}
			if(errorEvent != null)
			{
				errorEvent(this, new ErrorEventArgs(exp));
			}
		}
		
		public string dataPath
		{
			get {return _dataPath;}
			set {_dataPath = value;}
		}
		
		public CurrencyList currencyList
		{
			get {return _currencyList;}
		}

		public AccountList accountList
		{
			get {return _accountList;}
		}
		
		public TransactionList transactionList
		{
			get {return _transactionList;}
		}
	}
}
