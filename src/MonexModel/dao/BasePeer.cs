/*
 * Shared base for the XML data peers. It opens documents and writers for files under a static data
 * path, writes simple elements, and converts bool, date, integer and double values to and from
 * element text. Each pair of converters uses matching formats, so text written by one parses back
 * with its partner. Listed library exceptions from file access and parsing are wrapped in
 * MonexDataException with the file name or the offending value; a missing input file only logs a
 * warning.
 */
using System;
using System.Text;
using System.IO;
using System.Net;
using System.Xml;
using System.Globalization;

using log4net;
using System.Reflection;

namespace cMonex.MonexModel.dao
{
    class BasePeer
    {
        /// <summary>
        /// Joined to each file name by plain concatenation, so it must end with a path separator;
        /// while null, file names are used alone, relative to the current directory.
        /// </summary>
        private static string _dataPath;
        private static Encoding _xmlEncoding = Encoding.UTF8;
        private static readonly ILog logger = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);
        private MonexController _controller;

        /// <summary>
        /// BasePeer instance
        /// </summary>
        /// <param name="controller">MonexController instance</param>
        public BasePeer(MonexController controller)
        {
            _controller = controller;
        }

        protected XmlDocument getXmlDocument(string fileName)
        {
            XmlDocument doc = new XmlDocument();
            string file = dataPath + fileName;

            try
            {
                XmlTextReader reader = new XmlTextReader(file);
                // With no resolver, external resources named in the file are not fetched while
                // loading.
                reader.XmlResolver = null;
                // Closed when done, so a later save can write the same file.
                using (reader)
                    doc.Load(reader);
            }

            catch (FileNotFoundException fnfe)
            {
                // A missing file or directory is not an error: a warning is logged and an empty
                // document is returned, which the peers read as no data.
                if (logger.IsWarnEnabled)
                    logger.Warn("XmlDocument not found at path " + fileName, fnfe);
            }
            catch (DirectoryNotFoundException dnfe)
            {
                if (logger.IsWarnEnabled)
                    logger.Warn("XmlDocument not found at path " + fileName, dnfe);
            }
            catch (WebException webexception)
            {
                // The other load failures listed here are rethrown as MonexDataException with the
                // full path; exceptions of other types propagate unchanged.
                throw new MonexDataException(webexception.Message, file);
            }
            catch (InvalidOperationException opexception)
            {
                throw new MonexDataException(opexception.Message, file);
            }
            catch (UriFormatException uriexception)
            {
                throw new MonexDataException(uriexception.Message, file);
            }

            return doc;
        }

        protected XmlTextWriter getXmlWriter(string fileName)
        {
            XmlTextWriter writer = null;
            string file = dataPath + fileName;

            try
            {
                // The XmlTextWriter constructor creates the file or overwrites an existing one,
                // and the caller owns the writer and must close it. ArgumentNullException comes
                // before ArgumentException, and DirectoryNotFoundException before IOException,
                // because a derived type must be caught before its base.
                writer = new XmlTextWriter(file, xmlEncoding);
            }
            catch (ArgumentNullException anexception)
            {
                throw new MonexDataException(anexception.Message, file);
            }
            catch (DirectoryNotFoundException dnfexception)
            {
                throw new MonexDataException(dnfexception.Message, file);
            }
            catch (ArgumentException aexception)
            {
                throw new MonexDataException(aexception.Message, file);
            }
            catch (System.Security.SecurityException secexception)
            {
                throw new MonexDataException(secexception.Message, file);
            }
            catch (UnauthorizedAccessException unacexception)
            {
                throw new MonexDataException(unacexception.Message, file);
            }
            catch (IOException ioexception)
            {
                throw new MonexDataException(ioexception.Message, file);
            }

            return writer;
        }

        protected void addSimpleNode(XmlWriter writer, string name, string value)
        {
            try
            {
                writer.WriteStartElement(name);
                // A null value gives an empty element, which reads back as an empty string rather
                // than null.
                if (value != null)
                    writer.WriteValue(value);
                writer.WriteEndElement();
            }
            catch (NullReferenceException nullexception)
            {
                throw new MonexDataException(nullexception.Message, name + " : " + value);
            }
            catch (InvalidOperationException invalidopexception)
            {
                throw new MonexDataException(invalidopexception.Message, name + " : " + value);
            }
        }

        protected bool xmlValueToBool(string value)
        {
            try
            {
                // bool.Parse ignores case, so "True" from boolToXmlValue parses, and so does
                // "true".
                return bool.Parse(value);
            }
            catch (FormatException parseexception)
            {
                throw new MonexDataException(parseexception.Message, value);
            }
            catch (ArgumentNullException nullexception)
            {
                throw new MonexDataException(nullexception.Message, value);
            }
        }

        protected string boolToXmlValue(bool value)
        {
            return (!value ? bool.FalseString : bool.TrueString);
        }

        protected DateTime xmlValueToDate(string value)
        {
            try
            {
                // Day, month, four-digit year, 24-hour hour, minute and second, separated by
                // vertical bars: the same pattern dateToXmlValue writes. The bars are quoted so
                // they are taken literally, and the null provider means the current culture.
                return DateTime.ParseExact(value, "dd'|'MM'|'yyyy'|'HH'|'mm'|'ss", null);
            }
            catch (FormatException parseexception)
            {
                throw new MonexDataException(parseexception.Message, value);
            }
            catch (ArgumentNullException nullexception)
            {
                throw new MonexDataException(nullexception.Message, value);
            }
            catch (ArgumentException argumentexception)
            {
                throw new MonexDataException(argumentexception.Message, value);
            }
        }

        protected string dateToXmlValue(DateTime value)
        {
            return value.ToString("dd|MM|yyyy|HH|mm|ss");
        }

        /// <summary>
        /// Parsed with the current culture, matching integerToXmlValue, which also formats with it.
        /// </summary>
        protected int xmlValueToInteger(string value)
        {
            try
            {
                return int.Parse(value);
            }
            catch (FormatException parseexception)
            {
                throw new MonexDataException(parseexception.Message, value);
            }
            catch (ArgumentNullException nullexception)
            {
                throw new MonexDataException(nullexception.Message, value);
            }
            catch (ArgumentException argumentexception)
            {
                throw new MonexDataException(argumentexception.Message, value);
            }
            catch (OverflowException overflowexception)
            {
                throw new MonexDataException(overflowexception.Message, value);
            }
        }

        protected string integerToXmlValue(int value)
        {
            return value.ToString();
        }

        protected double xmlValueToDouble(string value)
        {
            try
            {
                // Bars stand in for the decimal point and are turned back into dots before parsing
                // with invariant rules; for example, "1234|5" becomes 1234.5.
                return double.Parse(value.Replace('|', '.'), NumberFormatInfo.InvariantInfo);
            }
            catch (FormatException parseexception)
            {
                throw new MonexDataException(parseexception.Message, value);
            }
            catch (ArgumentNullException nullexception)
            {
                throw new MonexDataException(nullexception.Message, value);
            }
            catch (ArgumentException argumentexception)
            {
                throw new MonexDataException(argumentexception.Message, value);
            }
            catch (OverflowException overflowexception)
            {
                throw new MonexDataException(overflowexception.Message, value);
            }
        }

        protected string doubleToXmlValue(double value)
        {
            // With invariant rules, "G" writes a dot as the decimal separator, if there is one,
            // which is then replaced by a bar: 1234.5 becomes "1234|5".
            return value.ToString("G", NumberFormatInfo.InvariantInfo).Replace('.', '|');
        }

        #region getter & setter
        /// <summary>
        /// Static, so one data path and one encoding apply to every peer instance.
        /// </summary>
        public static string dataPath
        {
            get { return _dataPath; }
            set { _dataPath = value; }
        }

        public static Encoding xmlEncoding
        {
            get { return _xmlEncoding; }
            set { _xmlEncoding = value; }
        }

        public MonexController controller
        {
            get { return _controller; }
        }
        #endregion
    }
}
