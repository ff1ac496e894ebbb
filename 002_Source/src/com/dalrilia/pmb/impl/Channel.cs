/*
 * Represents a channel name of the form //application@group/machine/user and converts between that
 * string and its four parts. The one-string constructor parses a full name by finding the '@' and
 * the next two '/' characters after position 2. The other constructors assemble the string from
 * parts, and the three-part form puts the wildcard '*' in the machine slot. The static
 * ReceiverChannel helpers only build strings and create no Channel.
 */
using System;
using com.dalrilia.openfoundation.util;
namespace com.dalrilia.pmb.impl
{
	public class Channel
	{
		/// <summary>
		/// Marks a part that matches anything; IsMachineNameSpecified treats a machine name equal
		/// to it as unspecified.
		/// </summary>
		public const System.String STR_WILDCARD = "*";
		
		private System.String m_strChannelName;
		private System.String m_strApplicationName;
		private System.String m_strGroupName;
		private System.String m_strMachineName;
		private System.String m_strUserSpecified;
		
		//Parse the string from 2 up to the first /
		public Channel(System.String strChannelName)
		{
			m_strChannelName = strChannelName;
			
			// For "//app@grp/host/t", '@' is at 5 and the two slashes are at 9 and 14, so the
			// parts are the spans 2–5, 6–9, 10–14 and 15 onward: app, grp, host and t.
			int nIndex1 = 2;//start after //
			int nIndex2 = XPStringUtility.IndexOf(strChannelName, '@', nIndex1); //move onto the @
			int nIndex3 = nIndex2 + 1;
			int nIndex4 = XPStringUtility.IndexOf(strChannelName, '/', nIndex3); //move onto the /
			int nIndex5 = nIndex4 + 1; //move 1 past / 
			int nIndex6 = XPStringUtility.IndexOf(strChannelName, '/', nIndex5); //move onto the /
			int nIndex7 = nIndex6 + 1; //move 1 past / 
			
			//first, extract the application name
			m_strApplicationName = XPStringUtility.Substring(strChannelName, nIndex1, nIndex2);
			m_strGroupName = XPStringUtility.Substring(strChannelName, nIndex3, nIndex4);
			m_strMachineName = XPStringUtility.Substring(strChannelName, nIndex5, nIndex6);
			m_strUserSpecified = XPStringUtility.Substring(strChannelName, nIndex7);
		}
		
		public Channel(System.String strApplicationName, System.String strGroupName, System.String strMachineName, System.String strUserSpecified)
		{
			m_strApplicationName = strApplicationName;
			m_strGroupName = strGroupName;
			m_strMachineName = strMachineName;
			m_strUserSpecified = strUserSpecified;
			
			// The extra 5 covers the separators "//", "@" and the two "/".
			int nCapacity = strApplicationName.Length + strGroupName.Length + strMachineName.Length + strUserSpecified.Length + 5;
			XPStringBuilder stringBuilder = new XPStringBuilder(nCapacity);
			
			stringBuilder.Append("//");
			stringBuilder.Append(m_strApplicationName);
			stringBuilder.Append("@");
			stringBuilder.Append(strGroupName);
			stringBuilder.Append("/");
			stringBuilder.Append(strMachineName);
			stringBuilder.Append("/");
			stringBuilder.Append(strUserSpecified);
			
			m_strChannelName = stringBuilder.ToString();
		}

		/// <summary>
		/// The machine is set to the wildcard, so IsMachineNameSpecified returns false for channels
		/// made this way.
		/// </summary>
		public Channel(System.String strApplicationName, System.String strGroupName, System.String strUserSpecified)
			: this(strApplicationName, strGroupName, STR_WILDCARD, strUserSpecified)
		{
		}
		
		private Channel()
		{
		}
		
		// used to generate a channel that will receive messages sent to the supplied application and group on any machine
		public static System.String ReceiverChannel(System.String strApplicationName, System.String strGroupName)
		{
			int nCapacity = strApplicationName.Length + strGroupName.Length + STR_WILDCARD.Length + 16;
			XPStringBuilder stringBuilder = new XPStringBuilder(nCapacity);
			
			stringBuilder.Append("//");
			stringBuilder.Append(strApplicationName);
			stringBuilder.Append("@");
			stringBuilder.Append(strGroupName);
			stringBuilder.Append("/");
			stringBuilder.Append(STR_WILDCARD);
			
			System.String strChannelName = stringBuilder.ToString();
			return strChannelName;
		}
		
		// used to generate a channel that will receive packets sent to the supplied
		// app/group/machine/user
		public static System.String ReceiverChannel(System.String strApplicationName, System.String strGroupName, System.String strMachineName, System.String strUserSpecified)
		{
			int nCapacity;
			// A null user part is left out but the trailing '/' is kept, giving for example
			// "//app@grp/host/".
			if (strUserSpecified != null)
				nCapacity = strApplicationName.Length + strGroupName.Length + strMachineName.Length + strUserSpecified.Length + 16;
			else
				nCapacity = strApplicationName.Length + strGroupName.Length + strMachineName.Length + 16;
			XPStringBuilder stringBuilder = new XPStringBuilder(nCapacity);
			
			stringBuilder.Append("//");
			stringBuilder.Append(strApplicationName);
			stringBuilder.Append("@");
			stringBuilder.Append(strGroupName);
			stringBuilder.Append("/");
			stringBuilder.Append(strMachineName);
			stringBuilder.Append("/");
			if (strUserSpecified != null)
				stringBuilder.Append(strUserSpecified);
			
			System.String strChannelName = stringBuilder.ToString();
			return strChannelName;
		}
		
		public virtual System.String GetChannelName()
		{
			return m_strChannelName;
		}
		
		public virtual System.String GetApplicationName()
		{
			return m_strApplicationName;
		}
		
		public virtual System.String GetGroupName()
		{
			return m_strGroupName;
		}
		
		public virtual bool IsMachineNameSpecified()
		{
			// Only an exact "*" counts as unspecified; a null machine name returns true.
			if (STR_WILDCARD.Equals(m_strMachineName))
				return false;
			return true;
		}
		
		public virtual System.String GetMachineName()
		{
			return m_strMachineName;
		}
		
		public virtual System.String GetUserSpecified()
		{
			return m_strUserSpecified;
		}
	}
}
