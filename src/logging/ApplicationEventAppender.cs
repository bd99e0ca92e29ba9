/*
 * A log4net appender that formats each event with its configured layout and passes the resulting
 * text to subscribers of a static event, so every instance shares one subscriber list.
 */
using System.IO;

using log4net;
using log4net.Core;
using log4net.Appender;
using log4net.Layout;

namespace cMonex.logging
{
	class ApplicationEventAppender : AppenderSkeleton
	{
		public delegate void LoggingEventDelegate(object sender,LoggingEventArgs args);
	
		static LoggingEventDelegate loggingEvent;
		static public event LoggingEventDelegate OnLoggingEvent 
		{ 
			add 
			{ 
				loggingEvent += value;
			}		
			remove 
			{ 
				loggingEvent -= value;
			}
		}
		public class LoggingEventArgs
		{
			string _logText;
			public string logText
			{
				get {return _logText;}
				set {_logText = value;}
			}
		}

		public ApplicationEventAppender()
		{
		}

		protected override void Append(log4net.Core.LoggingEvent logEvent)
		{
			// The text is formatted even when nobody is subscribed.
			StringWriter writer= new StringWriter();
			Layout.Format(writer, logEvent);
			// Read once, so a subscriber that leaves on another thread cannot null it between the
			// check and the call.
			LoggingEventDelegate handler = loggingEvent;
			if(handler != null)
			{
				LoggingEventArgs args = new LoggingEventArgs();
				args.logText = writer.ToString();
				handler(this, args);
			}
		}

	}
}
