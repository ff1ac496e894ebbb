using com.dalrilia.openfoundation.util;

namespace com.dalrilia.openlog.impl.messages
{
	/// <summary>
	///  This class implements the filter command with which a receiver asks the
	///  sender for a group's definition. The sender answers with DEFINE GROUP.
	/// </summary>
	public class GetGroupMessages : FilterMessages
	{
		private const string MESSAGE_TITLE = "GET GROUP";

		private static readonly GetGroupMessages m_singletonInstance = new GetGroupMessages();

		public static GetGroupMessages instanceOf()
		{
			return m_singletonInstance;
		}

		private GetGroupMessages()
		{
			m_messageTitle = MESSAGE_TITLE;
		}

		public static string constructMessage(OLGroup theGroup)
		{
			XPStringBuilder buffer = new XPStringBuilder(256);
			appendTitlePart(buffer, MESSAGE_TITLE);
			// The body is the group name alone, after the title part.
			buffer.Append(theGroup.GetName());
			return buffer.ToString();
		}

		protected override string processMessageBody(SenderApplication application, string messageBody)
		{
			// The returned DEFINE GROUP text is the response that the handler sends back to the
			// asker.
			return DefineGroupMessages.constructMessage(application.defineGroup(messageBody));
		}
	}
}
