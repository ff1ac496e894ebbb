using com.dalrilia.openfoundation.util;
using com.dalrilia.openkernel.log;
using com.dalrilia.openlog.impl.util;

namespace com.dalrilia.openlog.impl.messages
{
	/// <summary>
	///  This class implements the filter command that enables a level on all the
	///  components of a group. The sender answers with SET COMPONENT for those
	///  components, so that the receivers keep the level set in their refresh.
	/// </summary>
	public class SetGroupMessages : FilterMessages
	{
		private const string MESSAGE_TITLE = "SET GROUP";

		private static readonly SetGroupMessages m_singletonInstance = new SetGroupMessages();

		public static SetGroupMessages instanceOf()
		{
			return m_singletonInstance;
		}

		private SetGroupMessages()
		{
			m_messageTitle = MESSAGE_TITLE;
		}

		public static string constructMessage(OLGroup theGroup, IOKLogLevel level)
		{
			XPStringBuilder buffer = new XPStringBuilder(256);
			appendTitlePart(buffer, MESSAGE_TITLE);
			// The body is the group name, a tab, then the level name.
			buffer.Append(theGroup.GetName() + DELIMITER_TAB + level.GetName());
			return buffer.ToString();
		}

		protected override string processMessageBody(SenderApplication application, string messageBody)
		{
			string[] parts = StringUtils.splitOnOneDelimiter(messageBody, DELIMITER_TAB, true);
			OLGroup group = application.defineGroup(parts[0]);
			IOKLogLevel level = application.defineFlag(parts[2]);
			group.enableLoggingLevel(level, true);
			// A receiver only applies the level locally. Only the sender answers with the affected
			// components.
			if (!application.isRunningOnSender())
				return null;

			XPArrayList components = new XPArrayList(50);
			// The level is the only one listed, so the answer names just the components the group
			// covers.
			addComponents(group, components, new XPHashtable());
			OLComponent[] arrComponents = new OLComponent[components.GetSize()];
			components.ToArray(arrComponents);
			return SetComponentMessages.constructMessage(arrComponents, new IOKLogLevel[] { level });
		}

		// the components of the group and of its subgroups
		private static void addComponents(OLGroup group, XPArrayList components, XPHashtable processedGroups)
		{
			// The group is marked before its subgroups are walked, so a subgroup leading back here
			// is not walked again.
			processedGroups.PutElement(group, group);
			OLComponent[] groupComponents = group.getComponentArray();
			for (int i = 0; i < groupComponents.Length; i++)
				components.Add(groupComponents[i]);
			// For the root group only its direct components are taken, and its subgroups are not
			// walked.
			if (group.isRootGroup())
				return;
			OLGroup[] subGroups = group.getGroupArray();
			for (int i = 0; i < subGroups.Length; i++)
				if (!processedGroups.ContainsKey(subGroups[i]))
					addComponents(subGroups[i], components, processedGroups);
		}
	}
}
