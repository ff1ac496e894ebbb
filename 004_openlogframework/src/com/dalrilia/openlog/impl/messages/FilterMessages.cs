using com.dalrilia.openfoundation.util;
using com.dalrilia.openlog.impl.util;

namespace com.dalrilia.openlog.impl.messages
{
	// only C#
	using LogLogger = com.dalrilia.openlog.impl.util.LogLogger;
	// only C#
	using StringUtils = com.dalrilia.openlog.impl.util.StringUtils;

	/// <summary>
	///  This is the base class of filter commands sent between an OpenLog Sent Application and
	///  its corresponding Receiver Application.
	///  
	///  Building structure so that derived classes can be registered by FilterMessageHandler.
	/// </summary>
	/// <seealso cref= SenderApplication </seealso>
	/// <seealso cref= ReceiverApplication </seealso>
	public abstract class FilterMessages
	{
		/// <summary>
		/// Built on first use in processMessage, and keyed by each handler's own title.
		/// </summary>
		private static XPHashtable titleToHandlerMap = null;

		protected const string DELIMITER_TAB = "\t";
		protected const string DELIMITER_NEWLINE = "\n";
		protected const string DELIMITER_CR = "\r";
		/// <summary>
		/// Only the title is ended by this newline. The body that follows may contain further
		/// newlines, which handlers such as DefineGroupMessages split on.
		/// </summary>
		protected const string TITLE_DELIMITER = DELIMITER_NEWLINE;
		protected string m_messageTitle;

		/// <summary>
		/// Returns the empty string or a non-null string response to the message </summary>
		protected abstract string processMessageBody(SenderApplication application, string message);

		public FilterMessages()
		{
		}

		// This list of handlers cannot be initialized statically, because the
		// static code for FilterMessages gets called BEFORE
		// the static code for the subclasses of FilterMessages

		// so this method will be called a runtime, which will be AFTER the static code
		// of the derived classes has been called.
		private static void initializeMap()
		{
			// create the heirarchy listing of filter message handlers
			// with the message title serving as the hash key

			titleToHandlerMap = new XPHashtable(20);

			// Filters from the Receiver
			GetGroupMessages messages = GetGroupMessages.instanceOf();
			// The title a subclass sets in its constructor is also its routing key. A new
			// FilterMessages subclass receives nothing until it is added here.
			titleToHandlerMap.PutElement(messages.getTitle(), messages);

			DefineGroupMessages dgmessages = DefineGroupMessages.instanceOf();
			titleToHandlerMap.PutElement(dgmessages.getTitle(), dgmessages);

			// Filters from the Sender
			SetComponentMessages setMessages = SetComponentMessages.instanceOf();
			titleToHandlerMap.PutElement(setMessages.getTitle(), setMessages);

			// Filters from both Sender and Receiver
			SetGroupMessages setGroupMessages = SetGroupMessages.instanceOf();
			titleToHandlerMap.PutElement(setGroupMessages.getTitle(), setGroupMessages);
		}

		/// <summary>
		/// Returns a non-null response to the message, if the message requires
		///  a response.
		/// </summary>

		public static string processMessage(SenderApplication application, string message)
		{
			if (LogLogger.isDebugEnabled())
			{
				LogLogger.logMessage(LogLogger.LOG_TRACE_LEVEL_TRACE, "Received filter message: '", StringUtils.encodeWhiteSpaceAsVisible(message), "'");
			}
			// Null and empty messages produce no response.
			if (message == null)
			{
				return null;
			}

			if (message.Length == 0)
			{
				return null;
			}

			// extract the message title
			string[] parts = extractTitlePart(message);
			string title = parts[0];
			string restOfMessage = parts[1];

			// route the filter message appropriately
			if (titleToHandlerMap == null)
			{
				// Deferred to the first message, after the subclasses' static singletons exist.
				initializeMap();
			}

			FilterMessages targetHandler = (FilterMessages) titleToHandlerMap.GetElement(title);
			// An unknown title is only traced, and no response is sent.
			if (targetHandler == null)
			{
				LogLogger.logMessage(LogLogger.LOG_TRACE_LEVEL_TRACE, "No handler found for filter message.");
				return null;
			}

			string response = targetHandler.processMessageBody(application, restOfMessage);
			if (LogLogger.isDebugEnabled())
			{
				LogLogger.logMessage(LogLogger.LOG_TRACE_LEVEL_TRACE, "Response filter message: '", StringUtils.encodeWhiteSpaceAsVisible(response), "'");
			}
			return response;
		}

		/// <summary>
		/// Return the title of this FilterMessage
		/// </summary>

		public virtual string getTitle()
		{
			return m_messageTitle;
		}

		private static string[] extractTitlePart(string message)
		{
			string[] splits = StringUtils.splitOnOneDelimiter(message, TITLE_DELIMITER, false);

			string[] answer = new string[2];
			answer[0] = splits[0];
			// Elements 0 and 2 of the split are used as the title and the body.
			answer[1] = splits[2];

			return answer;
		}

		/// <summary>
		/// Constructs a string for transmission to a receiver or sender
		/// indicating the receipt of a group message by appending the
		/// group message title to a delimited string.
		/// </summary>

		protected static void appendTitlePart(XPStringBuilder buffer, string title)
		{
			// The title is always followed by a newline, which is what extractTitlePart splits on.
			buffer.Append(title + TITLE_DELIMITER);
		}
	}
}
