using com.dalrilia.openfoundation.util;
using com.dalrilia.openkernel.log;
using com.dalrilia.openlog.impl.util;

namespace com.dalrilia.openlog.impl.messages
{
	/// <summary>
	///  This class implements the filter command that sets levels on components:
	///  one line per component, its name and then its levels, tab-separated.
	///  The receiver sends it when a level is enabled and in its all-flags refresh;
	///  the sender sends it back after SET GROUP, for the components it enabled.
	/// </summary>
	public class SetComponentMessages : FilterMessages
	{
		private const string MESSAGE_TITLE = "SET COMPONENT";

		private static readonly SetComponentMessages m_singletonInstance = new SetComponentMessages();

		public static SetComponentMessages instanceOf()
		{
			return m_singletonInstance;
		}

		private SetComponentMessages()
		{
			m_messageTitle = MESSAGE_TITLE;
		}

		/// <summary>
		/// Lists, for each component, those of the levels that are enabled on it.
		/// Returns null if none is.
		/// </summary>
		public static string constructMessage(OLComponent[] components, IOKLogLevel[] levels)
		{
			XPStringBuilder buffer = new XPStringBuilder(512);
			appendTitlePart(buffer, MESSAGE_TITLE);
			bool bAnyLevel = false;
			for (int i = 0; i < components.Length; i++)
			{
				string line = components[i].GetName();
				bool bLevel = false;
				for (int j = 0; j < levels.Length; j++)
				{
					if (components[i].IsEnabled(levels[j]))
					{
						line += DELIMITER_TAB + levels[j].GetName();
						bLevel = true;
					}
				}
				if (bLevel)
				{
					buffer.Append(line + DELIMITER_NEWLINE);
					bAnyLevel = true;
				}
			}
			// Null, not a bare title, so senders skip the message when nothing is enabled.
			return bAnyLevel ? buffer.ToString() : null;
		}

		protected override string processMessageBody(SenderApplication application, string messageBody)
		{
			// This only ever enables levels, so a level missing from the list is not turned off.
			string[] lines = StringUtils.split(messageBody, DELIMITER_NEWLINE, 0);
			for (int i = 0; i < lines.Length; i++)
			{
				string[] parts = StringUtils.split(lines[i], DELIMITER_TAB, 0);
				// Empty lines are skipped. A component or level not yet known is defined by name.
				if (parts.Length == 0)
					continue;
				OLComponent component = application.defineComponent(parts[0]);
				for (int j = 1; j < parts.Length; j++)
					component.enableLoggingLevel(application.defineFlag(parts[j]), true);
			}
			// Setting components never produces a response.
			return null;
		}
	}
}
