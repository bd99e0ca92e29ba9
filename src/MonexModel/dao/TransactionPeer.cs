/*
 * Reads and writes transactions as XML under BasePeer's data path. read resolves each
 * transaction's accounts and currency through the controller's account and currency lists, so
 * those must be loaded before it runs. Each transaction has a source account and a nested list,
 * which holds either the text of a target account id or item elements with their own dates,
 * amount, description, account and booked flag. A transaction element that fails to load is logged
 * and left out, while BasePeer's file-level errors reach the caller. save writes every transaction
 * with its targets in item form.
 */
using System;
using System.Xml;
using cMonex.MonexModel.bo;

using log4net;
using System.Reflection;

namespace cMonex.MonexModel.dao
{
    class TransactionPeer : BasePeer
    {
        private static readonly ILog logger = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);
        private string _transactionFile = "Transactions.xml";
        private string _rootNode = "transactions";
        private string _transactionNode = "transaction";
        private string _idAttribute = "id";
        private string _createdNode = "created";
        private string _bookingNode = "bookedDate";
        private string _amountNode = "amount";
        private string _currencyNode = "currency";
        private string _descriptionNode = "description";
        private string _accountNode = "account";
        private string _transactionListNode = "transactions";
        private string _isBookedNode = "isBooked";
        
        /// <summary>
        /// TransactionPeer constructor
        /// </summary>
        /// <param name="controller">the current MonexController</param>
        public TransactionPeer(MonexController controller): base(controller)
        {
        }

        /// <summary>
        /// Load transactions from xml file
        /// </summary>
        /// <returns>An array of transactions, empty array if none</returns>
        public Transaction[] read()
        {
            XmlDocument doc = null;
            Transaction[] transactions = new Transaction[0];

            try
            {
                doc = getXmlDocument(transactionFile);
                
                // A missing file yields an empty document, so this is null, a warning is logged
                // and the empty array is returned.
                XmlNode rootNode = doc.SelectSingleNode(_rootNode);
                if (rootNode != null)
                {                    
                    // SelectNodes with a plain name takes only direct children, so item elements
                    // inside a nested transactions list are not read as transactions here.
                    XmlNodeList nodeList = rootNode.SelectNodes(_transactionNode);

                    // Sized to all nodes, then cut to the transactions that loaded, so a node that
                    // fails to load leaves no null slot.
                    transactions = new Transaction[nodeList.Count];
                    int i = 0;

                    foreach (XmlNode node in nodeList)
                    {
                        // Any exception from one transaction element, such as a missing child
                        // element or a badly formatted value, is logged below and that element is
                        // skipped; later elements still load.
                        try
                        {
                            Transaction transaction = new Transaction();
                            transaction.isLoading = true;

                            // The id attribute and the created, bookedDate, amount, description,
                            // account and isBooked elements are required; dates and amounts use
                            // BasePeer's bar formats.
                            transaction.id = node.Attributes[_idAttribute].Value;
                            transaction.createdDate = xmlValueToDate(node.SelectSingleNode(_createdNode).InnerText);
                            transaction.bookingDate = xmlValueToDate(node.SelectSingleNode(_bookingNode).InnerText);
                            transaction.amount = xmlValueToDouble(node.SelectSingleNode(_amountNode).InnerText);
                            transaction.description = node.SelectSingleNode(_descriptionNode).InnerText;
                            transaction.sourceAccount = controller.accountList.getAccountById(node.SelectSingleNode(_accountNode).InnerText);
                            transaction.isBooked = xmlValueToBool(node.SelectSingleNode(_isBookedNode).InnerText);
                            // A transaction without a currency element gets the currency list's
                            // default currency.
                            if (node.SelectSingleNode(_currencyNode) != null)
                            {
                                transaction.currency = controller.currencyList.getCurrencyById(node.SelectSingleNode(_currencyNode).InnerText);
                            }
                            else
                            {
                                transaction.currency = controller.currencyList.getDefaultCurrency();
                            }

                            XmlNode subnode = node.SelectSingleNode(_transactionListNode);

                            if (subnode != null)
                            {
                                // A list element with no transaction children holds a target
                                // account id as its text; an empty list element also takes this
                                // path, with an empty id.
                                if (subnode.SelectSingleNode(_transactionNode) == null)
                                {
                                    // simple transaction
                                    transaction.createSimpleTargetTransaction(controller.accountList.getAccountById(subnode.InnerText));
                                }
                                else
                                {
                                    // complex transaction
                                    XmlNodeList subnodeList = subnode.SelectNodes(_transactionNode);
                                    if (subnodeList != null)
                                    {
                                        foreach (XmlNode itemNode in subnodeList)
                                        {
                                            // Items carry no id or currency element of their own
                                            // and are appended to the transaction in file order.
                                            TransactionItem titem = new TransactionItem();
                                            titem.createdDate = xmlValueToDate(itemNode.SelectSingleNode(_createdNode).InnerText);
                                            titem.bookingDate = xmlValueToDate(itemNode.SelectSingleNode(_bookingNode).InnerText);
                                            titem.amount = xmlValueToDouble(itemNode.SelectSingleNode(_amountNode).InnerText);
                                            titem.description = itemNode.SelectSingleNode(_descriptionNode).InnerText;
                                            titem.account = controller.accountList.getAccountById(itemNode.SelectSingleNode(_accountNode).InnerText);
                                            titem.isBooked = xmlValueToBool(itemNode.SelectSingleNode(_isBookedNode).InnerText);
                                            transaction.addTargetTransaction(titem);
                                        }
                                    }

                                }
                            }

                            // isLoading is cleared only after all targets are attached, and the
                            // index advances only when the whole element has loaded.
                            transaction.isLoading = false;
                            //add the transaction
                            transactions.SetValue(transaction, i++);
                        }
                        catch (Exception exception)
                        {
                            if (logger.IsErrorEnabled)
                                logger.Error("Error loading node", exception);
                        }
                        
                    }
                    // Example: with five transaction elements of which the second fails, i ends at
                    // 4 and the array keeps the four loaded transactions in file order.
                    Array.Resize(ref transactions, i);
                }
                else
                {
                    if (logger.IsWarnEnabled)
                        logger.Warn("Root node " + _rootNode + " not found in " + transactionFile);
                }
                }
            
            catch (MonexDataException mdexception)
            {
                // MonexDataException from opening the file reaches the caller; per-element errors
                // were already handled inside the loop.
                throw mdexception;
            }
            finally
            {
                doc = null;
            }

            return transactions;
        }

        public void save(Transaction[] transactions)
        {
            XmlTextWriter xmlWriter = null;

            // A null or empty array writes nothing, so any existing file stays as it was.
            if ((transactions != null) && (transactions.Length > 0))
            {
                try
                {
                    xmlWriter = getXmlWriter(transactionFile);
                    xmlWriter.Formatting = Formatting.Indented;

                    xmlWriter.WriteStartDocument();
                    xmlWriter.WriteStartElement(_rootNode);

                    for (int i = 0; i < transactions.Length; i++)
                    {
                        Transaction transaction = transactions[i];
                        if (transaction != null)
                        {
                            xmlWriter.WriteStartElement(_transactionNode);

                            xmlWriter.WriteAttributeString(_idAttribute, transaction.id);
                            addSimpleNode(xmlWriter, _createdNode, dateToXmlValue(transaction.createdDate));
                            addSimpleNode(xmlWriter, _bookingNode, dateToXmlValue(transaction.bookingDate));
                            addSimpleNode(xmlWriter, _amountNode, doubleToXmlValue(transaction.amount));
                            // Currency and source account must be set on every transaction
                            // written, since their ids are read here.
                            addSimpleNode(xmlWriter, _currencyNode, transaction.currency.id);
                            addSimpleNode(xmlWriter, _descriptionNode, transaction.description);
                            addSimpleNode(xmlWriter, _accountNode, transaction.sourceAccount.id);
                            addSimpleNode(xmlWriter, _isBookedNode, boolToXmlValue(transaction.isBooked));

                            // Targets are always written as item elements, never as a bare account
                            // id; a transaction with no targets gets an empty list element.
                            xmlWriter.WriteStartElement(_transactionListNode);
                            
                            int targetCount = transaction.targetTransactionCount;
                            for (int k = 0; k < targetCount; k++)
                            {
                                // Each item needs an account, since its id is written; items get
                                // no currency element.
                                TransactionItem titem = transaction.getTargetTransaction(k);
                                xmlWriter.WriteStartElement(_transactionNode);

                                addSimpleNode(xmlWriter, _createdNode, dateToXmlValue(titem.createdDate));
                                addSimpleNode(xmlWriter, _bookingNode, dateToXmlValue(titem.bookingDate));
                                addSimpleNode(xmlWriter, _amountNode, doubleToXmlValue(titem.amount));
                                addSimpleNode(xmlWriter, _descriptionNode, titem.description);
                                addSimpleNode(xmlWriter, _accountNode, titem.account.id);
                                addSimpleNode(xmlWriter, _isBookedNode, boolToXmlValue(titem.isBooked));

                                xmlWriter.WriteEndElement();
                            }
                            // The first of these two closes the nested list, the second the
                            // transaction element.
                            xmlWriter.WriteEndElement();

                            xmlWriter.WriteEndElement();
                        }
                    }
                    // WriteEndDocument closes the root element, and the writer is closed in
                    // finally even when writing throws.
                    xmlWriter.WriteEndDocument();
                    xmlWriter.Flush();

                    if (logger.IsDebugEnabled)
                        logger.Debug("Saved transactions to " + transactionFile);
                }
                catch (MonexDataException mdexception)
                {
                    throw mdexception;
                }
                finally
                {
                    if (xmlWriter != null)
                        xmlWriter.Close();
                }
            }
        }
        #region getter & setter
        /// <summary>
        /// Read-only, so the file name is the same for every TransactionPeer.
        /// </summary>
        public string transactionFile
        {
            get { return _transactionFile; }
        }
        #endregion
    }
}
