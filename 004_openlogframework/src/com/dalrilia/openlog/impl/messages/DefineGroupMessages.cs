/*
 * Carries a group's definition as a filter message. constructMessage flattens a group into text
 * after the DEFINE GROUP title. processMessageBody is reached through the title lookup in
 * FilterMessages and rebuilds that text on the other side, defining the group, its subgroups and
 * its components in the receiving application. One shared instance is used, and its title is the
 * routing key.
 */
using com.dalrilia.openfoundation.util;
using com.dalrilia.openlog.impl.transport;
using com.dalrilia.openlog.impl.util;

namespace com.dalrilia.openlog.impl.messages
{
	/// <summary>
	///  This class implements filter commands to communicate the group's
	///  definition across the network from receiver or sender to sender or
	///  receiver.
	/// </summary>
	public class DefineGroupMessages : FilterMessages
	{

		private const string MESSAGE_TITLE = "DEFINE GROUP";

		private static readonly DefineGroupMessages m_singletonInstance = new DefineGroupMessages();

		public static DefineGroupMessages instanceOf()
		{
			return m_singletonInstance;
		}

		private DefineGroupMessages()
		{
			m_messageTitle = MESSAGE_TITLE;
		}

		/// <summary>
		/// After the title, the layout is the group name and a newline, then each subgroup name
		/// followed by a tab, then a newline, then each component name followed by a tab; a group G
		/// with subgroups A and B and component C gives G, newline, A, tab, B, tab, newline, C,
		/// tab.
		/// </summary>
		public static string constructMessage(OLGroup theGroup)
		{
			string group;
			OLGroup[] grouplist;
			int numSubGroups;
			int i;
			OLGroup subGroup;

			OLComponent[] compList;
			int numComponents;

			XPStringBuilder buffer = new XPStringBuilder(512);
			appendTitlePart(buffer, MESSAGE_TITLE);

			group = theGroup.GetName();
			buffer.Append(group);
			buffer.Append(DELIMITER_NEWLINE);

			grouplist = theGroup.getGroupArray();
			// A null subgroup or component array is treated as empty, so both newline separators
			// are still written and the body keeps its three parts.
			numSubGroups = (grouplist == null) ? 0 : grouplist.Length;
			for (i = 0; i < numSubGroups; i++)
			{

				subGroup = grouplist[i];
				buffer.Append(subGroup.GetName());
				buffer.Append(DELIMITER_TAB);
			}

			buffer.Append(DELIMITER_NEWLINE); // terminate the list of functional groups
			compList = theGroup.getComponentArray();

			numComponents = (compList == null) ? 0 : compList.Length;
			for (i = 0; i < numComponents; i++)
			{

				OLComponent comp = compList[i];
				buffer.Append(comp.GetName());
				buffer.Append(DELIMITER_TAB);
			}
			return buffer.ToString();
		}

		/// <summary>
		/// All errors handled in the message handler, log errors only.
		/// </summary>
		protected override string processMessageBody(SenderApplication application, string messageBody)
		{
			const string delimiter = FilterMessages.DELIMITER_NEWLINE;
			string[] splits = StringUtils.split(messageBody, delimiter, 3);
			int numParts = splits.Length;
			// The body must split into exactly three newline-separated parts matching the
			// constructMessage layout; any other count is rejected with OpenLogException.
			if (3 != numParts)
			{
				throw new OpenLogException("Malformed message body. Number of parts =" + numParts);
			}
			string group = splits[0];
			string subgroupList = splits[1];
			string complist = splits[2];

			// Define the group.
			OLGroup OLGROUP = application.defineGroup(group);

			// Add any subgroups (allowed for for compatibility with 3.0b2 - may go away)
			int listlength = (subgroupList == null) ? 0 : subgroupList.Length;
			if (listlength > 0)
			{
				const string tabDelimiter = FilterMessages.DELIMITER_TAB;

				string[] tokens = StringUtils.split(subgroupList, tabDelimiter, 0);
				int numSubGroups = (tokens == null) ? 0 : tokens.Length;
				for (int i = 0; i < numSubGroups; i++)
				{
					string gName = tokens[i];
					OLGroup subg = application.defineGroup(gName);
					OLGROUP.addGroup(subg);
				}
			}

			// Add any components.
			int len = (complist == null) ? 0 : complist.Length;
			if (len > 0)
			{
				string[] parts = StringUtils.split(complist, FilterMessages.DELIMITER_TAB, 0);
				int numComponents = (parts == null) ? 0 : parts.Length;
				for (int i = 0; i < numComponents; i++)
				{
					string cName = parts[i];
					OLComponent comp = application.defineComponent(cName);
					OLGROUP.addComponent(comp);
				}
			}

			// A null response means this message needs no reply.
			return null;
		}
	}

}
