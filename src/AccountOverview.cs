/*
 * Shows the account tree on the left and, for the selected account, a list of its transactions
 * with date and text filters, running totals and optional monthly groups. Selecting a node calls
 * reloadAccountDetailList, which resets the columns and internal state in initializeDetailList,
 * then passes every controller transaction through addTransactionToList. It finishes with
 * updateTransactionList, which writes the running totals, re-sorts and rebuilds the month filter.
 * The shared state is currentAccount, the transaction-to-row map and the list of all the account's
 * transactions. A new map is made on every reload, so a pass that pumps messages compares its
 * saved map with the field and stops when a nested reload has replaced it. monexController must be
 * set before any reload, and parentWindow before a detail reload finishes.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using System.Globalization;
using System.Windows.Forms;
using System.Reflection;
using log4net;
using cMonex.MonexModel.dao;
using cMonex.MonexModel.bo;
using cMonex.MonexModel.bolist;
using cMonex.MonexModel;

namespace cMonex
{
    public partial class AccountOverview : UserControl
    {
        int lastWidth;
        int lastHeight;

        private static readonly ILog logger = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

        /// <summary>
        /// Receives status text: the account total after a detail reload, and the sum of the
        /// selected rows.
        /// </summary>
        private Monex _parentWindow;

        /// <summary>
        /// Source of the accounts, transactions and currencies. Its accountList is the model's
        /// list, not the TreeView field of the same name.
        /// </summary>
        private MonexController _monexController;

        /// <summary>
        /// Maps each transaction that passed the filter to its row; filtered-out transactions have
        /// no entry. A new instance is made in initializeDetailList and serves as the reload
        /// generation token.
        /// </summary>
        Hashtable _internalTransactionHashtable = new Hashtable();

        /// <summary>
        /// Holds every transaction of the current account, shown or filtered out, so running totals
        /// also count hidden rows.
        /// </summary>
        TransactionList _internalTransactionList = new TransactionList(null);

        /// <summary>
        /// Null until an account is first selected; adding transactions and the transaction menu
        /// check for null.
        /// </summary>
        Account currentAccount;

        SortOrder currentColumnOrder = SortOrder.Ascending;

        /// <summary>
        /// Starts at 0, the Date column, which matches the initial date sortType.
        /// </summary>
        int currentColumnSort;

        int sortType = 2;//0..string, 1..double, 2..date

        // The date column is written and read back for sorting in this format.
        const string dateFormat = "dd.MM.yyyy HH:mm";

        /// <summary>
        /// Orders ListView rows by the text of one column, read as a string, a number or a date
        /// according to sortType, with descending order made by negating the result.
        /// </summary>
        public class CompareListViewItems : System.Collections.IComparer
        {
            public readonly int Column;
            public readonly int sortType;
            public readonly SortOrder sortOrder;
            public CompareListViewItems(int columnIndex, int sortType, SortOrder sortOrder)
            {
                this.Column = columnIndex;
                this.sortType = sortType;
                this.sortOrder = sortOrder;
            }

            /// <summary>
            /// In numeric mode, text that does not parse sorts first. For example, "" against
            /// "12.00" gives -1, and "12.00" against "3.50" gives 1; descending order flips these
            /// to 1 and -1. An unknown sortType leaves the value at 0, so every pair counts as
            /// equal.
            /// </summary>
            public int Compare(Object x, Object y)
            {
                string tx_val = ((ListViewItem)x).SubItems[Column].Text;
                string ty_val = ((ListViewItem)y).SubItems[Column].Text;
                int value = 0;
                if (sortType == 0)
                {
                    // String.CompareTo compares by the current culture, not ordinally.
                    value = tx_val.CompareTo(ty_val);
                }
                else if (sortType == 1)
                {//compare numbers
                    bool tryParse;
                    double x_val;
                    // The N2 text written by the list includes group separators, which
                    // Double.TryParse accepts, so "1,234.50" reads back as 1234.5 in a culture
                    // that uses commas for grouping.
                    tryParse = Double.TryParse(tx_val, out x_val);
                    // Text that does not parse, such as an empty cell, comes before every number;
                    // two such cells count as equal.
                    if (!tryParse)
                    {
                        value = Double.TryParse(ty_val, out _) ? -1 : 0;
                    }
                    else
                    {
                        double y_val;
                        tryParse = Double.TryParse(ty_val, out y_val);
                        if (!tryParse)
                        {
                            value = 1;
                        }
                        else
                        {
                            value = x_val > y_val ? 1 : (x_val == y_val ? 0 : -1);
                        }
                    }
                }
                else if (sortType == 2)
                {//compare dates
                    bool tryParse;
                    DateTime x_val;
                    // Only text in exactly dateFormat parses; any other text is treated like the
                    // unparsable numbers above.
                    tryParse = DateTime.TryParseExact(tx_val, dateFormat, null, DateTimeStyles.None, out x_val);
                    if (!tryParse)
                    {
                        value = DateTime.TryParseExact(ty_val, dateFormat, null, DateTimeStyles.None, out _) ? -1 : 0;
                    }
                    else
                    {
                        DateTime y_val;
                        tryParse = DateTime.TryParseExact(ty_val, dateFormat, null, DateTimeStyles.None, out y_val);
                        if (!tryParse)
                        {
                            value = 1;
                        }
                        else
                        {
                            value = DateTime.Compare(x_val, y_val);
                        }
                    }
                }
                if (sortOrder == SortOrder.Descending)
                {
                    value = -value;
                }
                return value;
            }
        }

        /// <summary>
        /// The default filter runs from three days before the first of the current month to the
        /// first of the month after next, both checked. It covers the end of the previous month,
        /// the current month and the next month.
        /// </summary>
        public AccountOverview()
        {
            InitializeComponent();
            // Builds midnight on the first of the current month from text.
            DateTime dateToday = DateTime.Parse(DateTime.Now.Year + "." + DateTime.Now.Month + ".01");
            dtpFilterFrom.Value = dateToday.AddDays(-3);
            dtpFilterTo.Value = dateToday.AddMonths(2);
            dtpFilterFrom.Checked = true;
            dtpFilterTo.Checked = true;
        }

        private void AccountOverview_Load(object sender, EventArgs e)
        {
            // Under Mono the split panels have their size only once laid out, after the first
            // Resize.
            resizePanels();
            lastWidth = this.Width;
            lastHeight = this.Height;
        }

        private void AccountOverview_Resize(object sender, EventArgs e)
        {
            resizePanels();
            
            lastWidth = this.Width;
            lastHeight = this.Height;

        }

        /// <summary>
        /// The tree fills Panel1. The detail list fills the width of Panel2 and the height below
        /// its own top, which leaves room for the filter controls. For example, a Panel2 height of
        /// 328 with Top 56 gives a list height of 272.
        /// </summary>
        private void resizePanels()
        {
            this.accountList.Width = splitContainer.Panel1.Width;
            this.accountList.Height = splitContainer.Panel1.Height;

            this.accountDetailList.Width = splitContainer.Panel2.Width;
            this.accountDetailList.Height = splitContainer.Panel2.Height - accountDetailList.Top;
        }

        private void splitContainer_SplitterMoved(object sender, SplitterEventArgs e)
        {
            resizePanels();
        }

        private delegate void ReloadAccountCallback();
        /// <summary>
        /// When called off the UI thread, the method hands itself to Invoke and waits. Otherwise it
        /// rebuilds the whole tree from the top-level accounts, skipping null slots.
        /// </summary>
        public void reloadAccountList()
        {
            if (accountList.InvokeRequired)
            {
                ReloadAccountCallback myDelegate = reloadAccountList;
                accountList.Invoke(myDelegate);
            }
            else
            {
                // This is the controller's account list; the nodes are cleared from the TreeView
                // field of the same name.
                Account[] accounts = monexController.accountList.accounts;
                accountList.Nodes.Clear();
                for (int i = 0; i < accounts.Length; i++)
                {
                    if (accounts[i] != null)
                    {
                        accountList.Nodes.Add(getAccountNode(accounts[i]));
                    }
                }
            }

        }

        private delegate void ReloadAccountDetailCallback(Account account);
        /// <summary>
        /// Reloads with resetFilter true, so the month filter list is rebuilt.
        /// </summary>
        public void reloadAccountDetailList(Account account)
        {
            reloadAccountDetailList(account,true);
        }
        /// <summary>
        /// The marshalled delegate takes only the account, so a call from another thread runs the
        /// one-argument overload, and resetFilter becomes true there.
        /// </summary>
        public void reloadAccountDetailList(Account account, bool resetFilter)
        {
            if (accountDetailList.InvokeRequired)
            {
                ReloadAccountDetailCallback myDelegate = reloadAccountDetailList;
                accountDetailList.Invoke(myDelegate,new Object[]{account});
            }
            else
            {
                // A null account, for example from the filter button before any selection, leaves
                // the list untouched.
                if (account != null)
                {
                    initializeDetailList(account);
                    // Saves the current map so the loop can tell whether a reload run during
                    // DoEvents has replaced it.
                    Hashtable rows = _internalTransactionHashtable;
                    // Sorting the controller's list first makes rows and internal-list entries
                    // arrive in booking order.
                    monexController.transactionList.sortByBooking();
                    // Sums the current account's amount over every booked transaction in the
                    // controller's list, whether or not it is shown. The message negates it,
                    // matching the sign flip used for running totals: booked amounts of -50 and
                    // +20 give -30, shown as 30.00.
                    double total = 0;
                    Transaction[] transactions = monexController.transactionList.transactions;
                    if (transactions != null)
                    foreach (Transaction transaction in transactions)
                    {
                        addTransactionToList(transaction);
                        if (transaction.isBooked)
                        {
                            total += transaction.getAmountForAccount(currentAccount);
                        }
                        // Every hundred rows the message queue is pumped so the window stays
                        // responsive. Other events, including a new selection, can run inside this
                        // loop; a reload run by them has built the list anew, so this one stops.
                        if (accountDetailList.Items.Count % 100 == 0)
                        {
                            Application.DoEvents();
                            if (rows != _internalTransactionHashtable)
                                return;
                        }
                    }
                
                    // updateTransactionList also pumps messages, so the check after it keeps a
                    // superseded pass from posting its total.
                    updateTransactionList(resetFilter);
                    if (rows != _internalTransactionHashtable)
                        return;
                    
                    // Uses parentWindow and currentAccount without a null check.
                    parentWindow.addMessage("Account total = " + currentAccount.currency.name + " " + (total * -1.0).ToString("N2"));
                }
            }


        }

        /// <summary>
        /// Considers only transactions that belong to the current account. Those that pass the date
        /// and text filters get a row and a map entry, and every one of them goes into the internal
        /// list for the running totals.
        /// </summary>
        private void addTransactionToList(Transaction transaction)
        {
            
            ListViewItem item = new ListViewItem();
            System.Drawing.Color bgColor = System.Drawing.Color.Empty;
            if (transaction.belongsToAccount(this.currentAccount))
            {
                //filter
                bool filtered=false;
                // The bounds compare full date and time, and both are strict, so a booking exactly
                // at a bound is kept.
                if (dtpFilterFrom.Checked && transaction.bookingDate < dtpFilterFrom.Value)
                {
                    filtered = true;
                }
                if (dtpFilterTo.Checked && transaction.bookingDate > dtpFilterTo.Value)
                {
                    filtered = true;
                }
                // The text filter is a case-insensitive substring test on the trimmed text, so
                // "rent" matches "Monthly Rent"; blank text disables it.
                if (txtFilter.Text.Trim() != "" && !transaction.description.ToLower().Contains(txtFilter.Text.Trim().ToLower()))
                {
                    filtered = true;
                }
                if (!filtered)
                {

                    double amount = transaction.getAmountForAccount(currentAccount);
                    // Rows whose amount for this account is negative get a light blue background.
                    if (amount < 0)
                    {
                        bgColor = System.Drawing.Color.LightBlue;
                    }

                    // Column 0 must keep this format, since the date sort reads this text back with
                    // the same format in any culture.
                    item.Text = transaction.bookingDate.ToString(dateFormat);
                    item.BackColor = bgColor;
                    // Column 1 shows "x" for booked transactions and stays empty otherwise.
                    item.SubItems.Add(transaction.isBooked ? "x" : "");
                    item.SubItems.Add(transaction.description);
                    item.SubItems.Add(transaction.sourceAccount.name);
                    item.SubItems.Add(transaction.targetAccount.name);
                    item.SubItems.Add(amount.ToString("N2"));
                    item.SubItems.Add("");//running total complete
                    item.SubItems.Add("");//running total
                    // The details column shows the transaction's own amount, its currency id and
                    // the exchange rate for the booking date. For example, 100 at rate 1.085 shows
                    // "100.00 <id> [1.0850]".
                    item.SubItems.Add(transaction.amount.ToString("N2") + " " + transaction.currency.id + " [" + transaction.currency.getExchangeRate(transaction.bookingDate).exchangeRate.ToString("N4") + "]");

                    // Edit, delete, copy and the selection sum read the transaction back from Tag.
                    item.Tag = transaction;
                    if (accountDetailList.ShowGroups)
                    {
                        // One group a booking month, named like the month filter.
                        string month = transaction.bookingDate.Year + "." + transaction.bookingDate.Month;
                        // Groups[key] returns null for a month with no group yet, and Add then
                        // creates one whose name and header are the key.
                        item.Group = accountDetailList.Groups[month] ?? accountDetailList.Groups.Add(month, month);
                    }
                    this.accountDetailList.Items.Add(item);
                    _internalTransactionHashtable[transaction] = item;
                }
                // Added even when filtered out, so later running totals include hidden
                // transactions.
                _internalTransactionList.addTransaction(transaction);
            }
        }

        /// <summary>
        /// Rebuilds the month filter as well.
        /// </summary>
        private void updateTransactionList()
        {
            updateTransactionList(true);
        }
        /// <summary>
        /// Walks all of the account's transactions in booking order, adds the negated amounts and
        /// writes the running totals into the visible rows only. For example, amounts -100 booked,
        /// -50 unbooked and +30 booked give a Running Total of 100, 150 and 120, and a Running
        /// Total Complete of 100, blank and 70.
        /// </summary>
        private void updateTransactionList(bool resetFilter)
        {
            monexController.transactionList.sortByBooking();
            _internalTransactionList.sortByBooking();
            double total=0;
            double totalComplete=0;
            int index=0;
            // Both bounds start at the current time, so the month range always reaches the current
            // month even when all bookings lie in the past.
            DateTime minDate = DateTime.Now;
            DateTime maxDate = DateTime.Now;
            Hashtable rows = _internalTransactionHashtable;
            foreach (ListViewGroup group in accountDetailList.Groups)
            {
                // Each group's Tag is reset to a boxed double, which the cast below needs.
                group.Tag = 0.0;
            }
            foreach (Transaction transaction in _internalTransactionList.transactions)
            {
               
                if (transaction.bookingDate < minDate)
                    minDate = transaction.bookingDate;
                if (transaction.bookingDate > maxDate)
                    maxDate = transaction.bookingDate;


                // Negated so that the running totals count the account's outgoing amounts as
                // positive.
                double amount = -transaction.getAmountForAccount(currentAccount);
                total += amount;

                if (transaction.isBooked)
                {
                    totalComplete += amount;
                }
                if (_internalTransactionHashtable.ContainsKey(transaction))
                {
                    // Column 7 holds the total over all transactions and column 6 the total over
                    // booked ones only; both indexes must match the column order built in
                    // initializeDetailList.
                    ListViewItem item = (ListViewItem)_internalTransactionHashtable[transaction];
                    // UseItemStyleForSubItems must be false, or the row's style would hide the
                    // salmon colour on negative totals.
                    if (total < 0)
                    {
                        item.SubItems[7].BackColor = System.Drawing.Color.LightSalmon;
                        item.UseItemStyleForSubItems = false;
                    }
                    item.SubItems[7].Text = total.ToString("N2");
                    // The group header shows the month's total of the amounts shown.
                    if (item.Group != null)
                    {
                        // Subtracting the negated amount adds the shown Amount, so a month with
                        // amounts -40 and -10 gets the header "<name>   -50.00", which has the
                        // opposite sign to the running totals.
                        item.Group.Tag = (double)item.Group.Tag - amount;
                        item.Group.Header = item.Group.Name + "   " + ((double)item.Group.Tag).ToString("N2");
                    }

                    if (transaction.isBooked)
                    {
                        if (totalComplete < 0)
                        {
                            item.SubItems[6].BackColor = System.Drawing.Color.LightSalmon;
                            item.UseItemStyleForSubItems = false;
                        }
                        item.SubItems[6].Text = totalComplete.ToString("N2");
                    }
                    // index counts only visible rows, so messages are pumped after every tenth
                    // one.
                    index++;
                    // A reload run inside DoEvents has written the totals anew, so this pass stops.
                    if (index % 10 == 0)
                    {
                        Application.DoEvents();
                        if (rows != _internalTransactionHashtable)
                            return;
                    }
                }
            }
            // The list sort is re-applied after the total cells are written, because columns 6
            // and 7 sort by their texts and the comparer is set again on every resort call.
            resort();

            // A month chosen in the combo reloads with false, so its list and selection survive.
            if (resetFilter)
                rebuildMonthFilter(minDate, maxDate);
        }

        /// <summary>
        /// Lists one "year.month" entry for each month from the month of minDate up to the last
        /// month starting before maxDate. If minDate falls in month 1 and maxDate on the 15th of
        /// month 3, the entries are months 1, 2 and 3. A maxDate at midnight on a first leaves that
        /// month out.
        /// </summary>
        private void rebuildMonthFilter(DateTime minDate, DateTime maxDate)
        {
            DateTime month = DateTime.Parse(minDate.Year + "." + minDate.Month + ".01");
            cmbFilterMonth.Items.Clear();
            while (month < maxDate)
            {
                cmbFilterMonth.Items.Add(month.Year + "." + month.Month);
                month = month.AddMonths(1);
            }
        }

        /// <summary>
        /// The columns are rebuilt in a fixed order whose indexes are used elsewhere: 0 sorts as a
        /// date, 5 to 7 sort as numbers, and 6 and 7 receive the running totals.
        /// </summary>
        private void initializeDetailList(Account account)
        {
            currentAccount = account;

            accountDetailList.Items.Clear();
            accountDetailList.Groups.Clear();
            accountDetailList.Columns.Clear();

            accountDetailList.Columns.Add("Date", 100, HorizontalAlignment.Left);
            accountDetailList.Columns.Add("Booked", 20, HorizontalAlignment.Center);
            accountDetailList.Columns.Add("Description", 250, HorizontalAlignment.Left);
            accountDetailList.Columns.Add("From", 100, HorizontalAlignment.Left);
            accountDetailList.Columns.Add("To", 100, HorizontalAlignment.Left);
            accountDetailList.Columns.Add("Amount", 80, HorizontalAlignment.Right);
            accountDetailList.Columns.Add("Running Total Complete", 90, HorizontalAlignment.Right);
            accountDetailList.Columns.Add("Running Total", 90, HorizontalAlignment.Right);
            accountDetailList.Columns.Add("Details", 150, HorizontalAlignment.Right);

            // Replacing the map makes every pass still running on the old one stop at its next
            // check.
            _internalTransactionHashtable = new Hashtable();
            _internalTransactionList = new TransactionList(null);
            // Starts with an empty array, which updateTransactionList enumerates directly.
            _internalTransactionList.transactions = new Transaction[]{}; 
        }
        
        /// <summary>
        /// Builds a node for the account and recurses into its child accounts, skipping null slots.
        /// Each node's Tag holds its Account, which the selection and menu handlers cast back.
        /// </summary>
        private TreeNode getAccountNode(Account account)
        {
            TreeNode node = new TreeNode();
            node.Text = account.name;
            node.Tag = account;
            for (int i = 0; i < account.accounts.Length; i++ )
            {
                if (account.accounts[i] != null)
                {
                    node.Nodes.Add(getAccountNode(account.accounts[i]));
                }
            }
            return node;
        }

        /// <summary>
        /// Rebuilds the tree whenever the controller reports a model reload; reloadAccountList
        /// moves the work to the UI thread if needed.
        /// </summary>
        public void modelReloadComplete(object from, EventArgs args)
        {
            reloadAccountList();
        }

        public MonexController monexController
        {
            get
            {
                return this._monexController;
            }
            set
            {
                this._monexController = value;
                if (value != null)
                {
                    // Each assignment of a non-null controller subscribes this control to its
                    // reload event.
                    this._monexController.modelReloadComplete += new MonexController.EventDelegate(modelReloadComplete);
                }
            }
        }

        public Monex parentWindow
        {
            get
            {
                return this._parentWindow;
            }
            set
            {
                this._parentWindow = value;
            }
        }

        /// <summary>
        /// Reloads with the month filter list rebuilt.
        /// </summary>
        private void accountList_AfterSelect(object sender, TreeViewEventArgs e)
        {
            reloadAccountDetailList((Account)e.Node.Tag);
        }

        /// <summary>
        /// Column 0 sorts as dates, columns 5 to 7 as numbers, and the rest, including Details, as
        /// strings. Clicking the same column again flips the order, and a new column starts
        /// ascending, so two clicks on Amount give numbers in descending order.
        /// </summary>
        private void accountDetailList_ColumnClick(object sender, ColumnClickEventArgs e)
        {
            sortType = 0;
            if (e.Column == 0)
                sortType = 2;
            if (e.Column == 5 || e.Column == 6 || e.Column == 7)
                sortType = 1;

            if (currentColumnSort == e.Column)//change order
            {
                currentColumnOrder = (currentColumnOrder == SortOrder.Ascending ? SortOrder.Descending : SortOrder.Ascending);
            }
            else
            {
                currentColumnOrder = SortOrder.Ascending;
            }

            currentColumnSort = e.Column;
            resort();
        }

        /// <summary>
        /// A new comparer is made on every call from the current column, type and order, so the
        /// rows are sorted again even when none of these has changed.
        /// </summary>
        private void resort()
        {
            accountDetailList.Sorting = SortOrder.None;
            accountDetailList.Sorting = currentColumnOrder;
            accountDetailList.ListViewItemSorter = new CompareListViewItems(currentColumnSort, sortType, currentColumnOrder);
        }

        /// <summary>
        /// Delete or Backspace deletes the selection, Insert or plus adds a transaction, and Enter
        /// edits the selection.
        /// </summary>
        private void accountDetailList_KeyUp(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Delete || e.KeyCode == Keys.Back)
            {
                deleteTransactions();
            }
            else if (e.KeyCode == Keys.Insert || e.KeyCode == Keys.Oemplus)
            {
                addTransaction();
            }
            else if (e.KeyCode == Keys.Enter)
            {
                editTransactions();
            }
        }

        /// <summary>
        /// After confirmation, each selected transaction is removed from the controller, the view,
        /// the map and the internal list, and then the totals are recomputed.
        /// </summary>
        private void deleteTransactions()
        {
            DialogResult answer = MessageBox.Show("Delete " + accountDetailList.SelectedItems.Count + " transactions ?", "Delete", MessageBoxButtons.YesNo, MessageBoxIcon.Warning);
            if (answer == DialogResult.Yes)
            {
                // Runs backwards because removing an item also drops it from SelectedItems. With
                // three selected, the indexes are 2, 1 and 0.
                for (int i = (accountDetailList.SelectedItems.Count - 1); i >= 0; i--)
                {
                    ListViewItem item = accountDetailList.SelectedItems[i];
                    Transaction transaction = (Transaction)item.Tag;
                    this.monexController.transactionList.deleteTransaction(transaction);
                    accountDetailList.Items.Remove(item);
                    this._internalTransactionHashtable.Remove(transaction);
                    this._internalTransactionList.deleteTransaction(transaction);
                }
                // Also rebuilds the month filter list.
                updateTransactionList();
            }
        }

        /// <summary>
        /// Pre-fills a booked transaction dated now with amount 0, drawn from the current account
        /// in its currency, with the target set to the "/Bills/Living" account if it exists and to
        /// the current account otherwise. The transaction is stored and shown only when the dialog
        /// reports save.
        /// </summary>
        private void addTransaction()
        {
            if (currentAccount != null)
            {
                Transaction transaction = new Transaction();
                TransactionDetails transactionDetailDialog = new TransactionDetails();
                var livingAccount = monexController.accountList.findAccount("/Bills/Living");

                transaction.bookingDate = DateTime.Now;
                transaction.createdDate = DateTime.Now;
                transaction.amount = 0;
                transaction.sourceAccount = currentAccount;
                transaction.currency = currentAccount.currency;
                transaction.isBooked = true;
                transaction.createSimpleTargetTransaction(livingAccount == null ? currentAccount : livingAccount);

                transactionDetailDialog.accounts = monexController.accountList.accounts;
                transactionDetailDialog.currencies = monexController.currencyList.currencies;
                transactionDetailDialog.transaction = transaction;
                transactionDetailDialog.ShowDialog();

                if (transactionDetailDialog.save)
                {
                    monexController.transactionList.addTransaction(transaction);
                    // The new row passes the same filters, so a booking outside them is counted in
                    // the totals but not shown.
                    addTransactionToList(transaction);
                    updateTransactionList();
                }
            }
        }

        /// <summary>
        /// Opens the dialog once for each selected transaction. If any dialog saves, the list is
        /// rebuilt while the month filter list is kept.
        /// </summary>
        private void editTransactions()
        {
            bool updated=false;
            for (int i = 0; i < accountDetailList.SelectedItems.Count; i++)
            {
                // Once a dialog has saved, updated stays true for the rest of the loop.
                updated = editTransaction((Transaction)accountDetailList.SelectedItems[i].Tag) ? true : updated;
            }
            
            if (updated)
            {
                reloadAccountDetailList(currentAccount, false);
            }
        }

        /// <summary>
        /// Returns the dialog's save flag.
        /// </summary>
        private bool editTransaction(Transaction transaction)
        {
            TransactionDetails transactionDetailDialog = new TransactionDetails();
            transactionDetailDialog.accounts = monexController.accountList.accounts;
            transactionDetailDialog.currencies = monexController.currencyList.currencies;
            transactionDetailDialog.transaction = transaction;
            transactionDetailDialog.ShowDialog();
            return transactionDetailDialog.save;
        }

        /// <summary>
        /// Copies each selected transaction as unbooked, with a new created date, moved by addMonth
        /// months and aimed at the old target account. AddMonths clamps the day, so day 31 moved
        /// into a 30-day month lands on day 30. The Copy menu passes (0, true) and the next-month
        /// menu (1, false).
        /// </summary>
        private void copyTransactions(int addMonth,bool showEdit)
        {
            bool updated = accountDetailList.SelectedItems.Count > 0;
            for (int i = 0; i < accountDetailList.SelectedItems.Count; i++)
            {
                Transaction oldTransaction = (Transaction)accountDetailList.SelectedItems[i].Tag;
                Transaction newTransaction = new Transaction();

                newTransaction.description = oldTransaction.description;
                newTransaction.amount = oldTransaction.amount;
                newTransaction.bookingDate = oldTransaction.bookingDate.AddMonths(addMonth);
                newTransaction.createdDate = DateTime.Now;
                newTransaction.isBooked = false;
                newTransaction.sourceAccount = oldTransaction.sourceAccount;
                newTransaction.currency = oldTransaction.currency;
                newTransaction.createSimpleTargetTransaction(oldTransaction.targetAccount);

                // The copy is in the controller's list before the dialog opens, and the dialog's
                // result is not checked, so the copy stays either way.
                this.monexController.transactionList.addTransaction(newTransaction);
                if (showEdit)
                {
                    editTransaction(newTransaction);
                }
                this.addTransactionToList(newTransaction);

                
            }
            if (updated)
            {
                updateTransactionList();
            }
        }

        /// <summary>
        /// The new account becomes a child of the selected account and takes its currency; with no
        /// selection it gets the default currency. The dialog edits the object directly.
        /// </summary>
        private void addAccount()
        {
            Account editable = new Account();
            Account selectedAccount = null;
            AccountDetails accountDetailDialog = new AccountDetails();

            // The type test is exact, so a Tag of a subclass of Account is not taken as the
            // parent.
            if (accountList.SelectedNode != null && accountList.SelectedNode.Tag.GetType() == typeof(Account))
            {
                selectedAccount = (Account)accountList.SelectedNode.Tag;
            }

            editable.name = "";
            editable.description = "";

            if (selectedAccount != null)
            {
                editable.parent = selectedAccount;
                editable.currency = selectedAccount.currency;
            }
            else
            {
                editable.currency = monexController.currencyList.getDefaultCurrency();
            }

            accountDetailDialog.accounts = monexController.accountList.accounts;
            accountDetailDialog.currencies = monexController.currencyList.currencies;
            accountDetailDialog.account = editable;
            accountDetailDialog.ShowDialog();

            if (accountDetailDialog.save)
            {
                monexController.accountList.addAccount(editable);
                reloadAccountList();
            }
            else if (selectedAccount != null)
            {
                // The parent setter already made it a child; a cancelled add takes it out again.
                selectedAccount.removeChildAccount(editable);
            }

        }

        /// <summary>
        /// The dialog edits the selected account in place. On save, the controller is told and the
        /// tree is rebuilt from new nodes, so the old node selection does not carry over.
        /// </summary>
        private void editAccount()
        {
            if (accountList.SelectedNode != null)
            {
                
                Account editable = (Account)accountList.SelectedNode.Tag;

                if (editable != null)
                {
                    AccountDetails accountDetailDialog = new AccountDetails();

                    accountDetailDialog.accounts = monexController.accountList.accounts;
                    accountDetailDialog.currencies = monexController.currencyList.currencies;
                    accountDetailDialog.account = editable;
                    accountDetailDialog.ShowDialog();
                    
                    if (accountDetailDialog.save)
                    {
                        monexController.accountList.editAccount(editable);
                        reloadAccountList();
                    }
                }
            }
        }

        /// <summary>
        /// Asks by account name, then deletes the account through the controller and rebuilds the
        /// tree.
        /// </summary>
        private void deleteAccount()
        {
            if (accountList.SelectedNode != null)
            {
                
                Account account = (Account)accountList.SelectedNode.Tag;

                if (account != null)
                {
                    DialogResult result = MessageBox.Show("Delete " + account.name + " ?", "Delete", MessageBoxButtons.YesNo, MessageBoxIcon.Warning);
                    if (result == DialogResult.Yes)
                    {
                        monexController.accountList.deleteAccount(account);
                        reloadAccountList();
                    }
                }
            }
        }

        private void accountDetailList_DoubleClick(object sender, EventArgs e)
        {
            editTransactions();
        }

        private void copyToNextMonthToolStripMenuItem_Click(object sender, EventArgs e)
        {
            copyTransactions(1,false);
        }

        private void deleteToolStripMenuItem_Click(object sender, EventArgs e)
        {
            deleteTransactions();
        }

        private void addToolStripMenuItem_Click(object sender, EventArgs e)
        {
            addTransaction();
        }

        private void editToolStripMenuItem_Click(object sender, EventArgs e)
        {
            editTransactions();
        }

        private void accountDetailList_MouseClick(object sender, MouseEventArgs e)
        {
            if ((e.Button & (MouseButtons.Right)) != 0)
            {
                transactionContextMenu.Show(accountDetailList, e.X, e.Y);
            }
        }

        /// <summary>
        /// Turning grouping on reloads the list, because rows get a group only while ShowGroups is
        /// set. Turning it off just hides the existing groups.
        /// </summary>
        private void showMonthlyTotalsToolStripMenuItem_Click(object sender, EventArgs e)
        {
            accountDetailList.ShowGroups = !accountDetailList.ShowGroups;
            showMonthlyTotalsToolStripMenuItem.Checked = !showMonthlyTotalsToolStripMenuItem.Checked;

            if (accountDetailList.ShowGroups)
            {
                reloadAccountDetailList(currentAccount);
            }
        }

        /// <summary>
        /// Decimal.Round rounds halves to even by default, so 2.345 gives 2.34.
        /// </summary>
        private double round(double value)
        {
            return (double)Decimal.Round((Decimal)value, 2);
        }

        private void accountList_DoubleClick(object sender, EventArgs e)
        {
            editAccount();
        }

        private void addToolStripMenuItem1_Click(object sender, EventArgs e)
        {
            addAccount();
        }

        private void editToolStripMenuItem1_Click(object sender, EventArgs e)
        {
            editAccount();
        }

        private void deleteToolStripMenuItem1_Click(object sender, EventArgs e)
        {
            deleteAccount();
        }

        private void accountList_MouseClick(object sender, MouseEventArgs e)
        {
            if ((e.Button & (MouseButtons.Right)) != 0)
            {
                accountContextMenu.Show(accountList, e.X, e.Y);
            }
        }

        /// <summary>
        /// Without a current account the whole menu is disabled. Edit, delete and copy to next
        /// month also need a selected row, while Add, Copy, Monthly Totals and Filter stay enabled.
        /// </summary>
        private void transactionContextMenu_Opening(object sender, System.ComponentModel.CancelEventArgs e)
        {
            if (this.currentAccount == null)
            {
                this.transactionContextMenu.Enabled = false;
            }
            else
            {
                this.transactionContextMenu.Enabled = true;
                if (accountDetailList.SelectedItems.Count == 0)
                {
                    editToolStripMenuItem.Enabled = false;
                    deleteToolStripMenuItem.Enabled = false;
                    copyToNextMonthToolStripMenuItem.Enabled = false;
                }
                else
                {
                    editToolStripMenuItem.Enabled = true;
                    deleteToolStripMenuItem.Enabled = true;
                    copyToNextMonthToolStripMenuItem.Enabled = true;
                }
            }
        }

        /// <summary>
        /// Add is always enabled; edit and delete need a selected node.
        /// </summary>
        private void accountContextMenu_Opening(object sender, System.ComponentModel.CancelEventArgs e)
        {
            if (accountList.SelectedNode == null)
            {
                editToolStripMenuItem1.Enabled=false;
                deleteToolStripMenuItem1.Enabled=false;
            }
            else
            {
                editToolStripMenuItem1.Enabled=true;
                deleteToolStripMenuItem1.Enabled = true;
            }

        }

        /// <summary>
        /// Uses the same keys as the transaction list, acting on accounts.
        /// </summary>
        private void accountList_KeyUp(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Delete || e.KeyCode == Keys.Back)
            {
                deleteAccount();
            }
            else if (e.KeyCode == Keys.Insert || e.KeyCode==Keys.Oemplus)
            {
                addAccount();
            }
            else if (e.KeyCode == Keys.Enter)
            {
                editAccount();
            }
        }

        private void copyTransactionToolStripMenuItem_Click(object sender, EventArgs e)
        {
            copyTransactions(0,true);
        }

        /// <summary>
        /// Reloads with the current filter values and rebuilds the month list.
        /// </summary>
        private void filterToolStripMenuItem_Click(object sender, EventArgs e)
        {
            reloadAccountDetailList(currentAccount);
        }

        private void btnFilter_Click(object sender, EventArgs e)
        {
            reloadAccountDetailList(currentAccount);
        }

        /// <summary>
        /// An entry for month 7 of a year becomes a filter from the first of month 7 to the first
        /// of month 8, with both pickers checked. The month list is kept.
        /// </summary>
        private void cmbFilterMonth_SelectedIndexChanged(object sender, EventArgs e)
        {
            DateTime date;
            // Text that does not parse gives a filter from now, not from DateTime.MinValue, which
            // the date picker refuses.
            if (!DateTime.TryParse(cmbFilterMonth.Text + ".01", out date))
                date = DateTime.Now;
            dtpFilterFrom.Value = date;
            dtpFilterTo.Value = date.AddMonths(1);
            dtpFilterFrom.Checked = true;
            dtpFilterTo.Checked = true;

            reloadAccountDetailList(currentAccount,false);
        }

        /// <summary>
        /// Sums the current account's amounts over the selected rows and shows the sum with the
        /// currency name, for example -20 and -5 give "&lt;currency&gt; -25.00".
        /// </summary>
        private void accountDetailList_SelectedIndexChanged(object sender, EventArgs e)
        {
            double sum = 0;
            foreach (ListViewItem item in accountDetailList.SelectedItems)
            {
                Transaction transaction = (Transaction)item.Tag;
                sum += transaction.getAmountForAccount(currentAccount);
            }
            if (this.parentWindow != null)
            {
                this.parentWindow.addSelectedMessage(currentAccount.currency.name +" "+ sum.ToString("N2"));
            }
        }
    }
}
