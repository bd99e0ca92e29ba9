/*
 * Reads and writes the account tree as an XML file under BasePeer's data path. read starts at the
 * accounts root element, and readChildAccounts walks each account element and its childnodes
 * element recursively. Each currency is looked up in the controller's currency list, so currencies
 * must be loaded first. save writes the same shape through writeAccount, which carries a depth
 * counter into a level element.
 */
using System.Xml;
using cMonex.MonexModel.bo;

using log4net;
using System.Reflection;

namespace cMonex.MonexModel.dao
{
    class AccountPeer : BasePeer
    {
        private static readonly ILog logger = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);
        private string _accountFile = "Accounts.xml";
        private string _rootNode = "accounts";
        private string _accountNode = "account";
        private string _accountIdAttribute = "id";
        private string _accountNameNode = "name";
        private string _accountDescriptionNode = "description";
        private string _accountLevelNode = "level";
        private string _accountCurrencyNode = "currency";
        private string _accountListNode = "childnodes";

        public AccountPeer(MonexController controller) : base(controller)
        {
        }

        public Account[] read()
        {
            XmlDocument doc = null;
            Account[] accounts = new Account[0];

            try
            {
                // A missing file or directory gives an empty document, so the root node is not
                // found and an empty array is returned.
                doc = getXmlDocument(accountFile);

                XmlNode rootNode = doc.SelectSingleNode(_rootNode);
                if (rootNode != null)
                    accounts = readChildAccounts(null, rootNode);
                else
                {
                    if (logger.IsWarnEnabled)
                        logger.Warn("Root node " + _rootNode + " not found in " + accountFile);
                }
            
            }
            catch (MonexDataException mdexception)
            {
                // Data errors raised while opening the file pass on to the caller; other
                // exceptions are not caught here.
                throw mdexception;
            }
            finally
            {
                doc = null;
            }

            return accounts;
        }

        private Account[] readChildAccounts(Account parent, XmlNode accountNode)
        {
            Account[] accounts = new Account[0];

            if (accountNode != null)
            {
                XmlNodeList nodeList = accountNode.SelectNodes(_accountNode);
                // Sized to the element count; any exception on one element ends the whole read,
                // since nothing in this method catches it.
                accounts = new Account[nodeList.Count];

                int i = 0;
                foreach (XmlNode node in nodeList)
                {
                    Account account = new Account();
                    // isLoading is set while the fields are filled and is cleared only after the
                    // account is placed in the array.
                    account.isLoading = true;
                    // The id attribute and the name, description and currency elements must all be
                    // present, or a NullReferenceException is thrown.
                    account.id = node.Attributes[_accountIdAttribute].Value;
                    account.name = node.SelectSingleNode(_accountNameNode).InnerText;
                    account.description = node.SelectSingleNode(_accountDescriptionNode).InnerText;
               
                    /* Load currency */
                    account.currency = controller.currencyList.getCurrencyById(node.SelectSingleNode(_accountCurrencyNode).InnerText);

                    // Root accounts get a null parent. The recursive call passes this account as
                    // parent to its nested accounts, and a missing childnodes element yields no
                    // children.
                    account.parent = parent;

                    /* Load child accounts */
                    readChildAccounts(account, node.SelectSingleNode(_accountListNode));
                    
                    accounts.SetValue(account, i);
                    account.isLoading = false;
                    i++;
                }
            }

            return accounts;
        }

        public void save(Account[] accounts)
        {
            XmlTextWriter xmlWriter = null;

            // A null or empty array writes nothing and leaves any existing file as it was.
            if ((accounts != null) && (accounts.Length > 0))
            {
                try
                {
                    xmlWriter = getXmlWriter(accountFile);
                    xmlWriter.Formatting = Formatting.Indented;
                    
                    xmlWriter.WriteStartDocument();
                    xmlWriter.WriteStartElement(_rootNode);
                    
                    writeAccount(xmlWriter, accounts, 0);

                    // WriteEndDocument closes the still-open root element before the writer is
                    // flushed and, in finally, closed.
                    xmlWriter.WriteEndDocument();
                    xmlWriter.Flush();

                    if (logger.IsDebugEnabled)
                        logger.Debug("Saved accounts to " + accountFile);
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

        /// <summary>
        /// level is the depth written for each account: save passes 0, and the increment makes root
        /// accounts 1, their children 2, and so on. Each account's nested list is written before
        /// its name, description, level and currency; readChildAccounts finds elements by name, so
        /// this order does not matter when reading.
        /// </summary>
        private void writeAccount(XmlWriter xmlWriter, Account[] accounts, int level)
        {
            level++;
            
            for (int i = 0; i < accounts.Length; i++)
            {
                Account account = accounts[i];
                if (account != null)
                {
                    xmlWriter.WriteStartElement(_accountNode);
                    xmlWriter.WriteAttributeString(_accountIdAttribute, account.id);
                    xmlWriter.WriteStartElement(_accountListNode);
                    writeAccount(xmlWriter, account.accounts, level);
                    xmlWriter.WriteEndElement();
                    addSimpleNode(xmlWriter, _accountNameNode, account.name);
                    addSimpleNode(xmlWriter, _accountDescriptionNode, account.description);
                    addSimpleNode(xmlWriter, _accountLevelNode, integerToXmlValue(level));
                    // Every account written needs a currency, since its id is read here.
                    addSimpleNode(xmlWriter, _accountCurrencyNode, account.currency.id); 
                    xmlWriter.WriteEndElement();
                }
            }
        }

        #region getter & setter
        public string accountFile
        {
            get { return _accountFile; }
            set { _accountFile = value; }
        }
        #endregion
    }
}
