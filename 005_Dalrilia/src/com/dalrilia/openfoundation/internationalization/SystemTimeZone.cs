namespace com.dalrilia.openfoundation.internationalization
{
	using System;

	/// <summary>
	/// <p>Finds the <c>XPTimeZone</c> of the system's time zone and of .NET Framework <c>TimeZone</c> objects
	/// by name: Windows time zone names (also the localized standard names from the registry) are mapped
	/// to TZ names, other names (TZ names, abbreviations) are looked up as they are.</p>
	/// </summary>
	internal class SystemTimeZone
	{
		internal static XPTimeZone GetSystemTimeZone()
		{
			// An Id that the tables do not map is passed on as it is, which suits TZ names.
			XPTimeZone timeZone = GetXPTimeZoneFor(TimeZoneInfo.Local.Id);
			// a name unknown to the tables gives GMT: then try the standard name (an abbreviation on Linux)
			return timeZone.GetTZName() == "GMT" ? GetXPTimeZoneFor(TimeZone.CurrentTimeZone) : timeZone;
		}

		internal static XPTimeZone GetXPTimeZoneFor(TimeZone nativeTZ)
		{
			// A SimpleTimeZone carries its own TZ name. Its standard name, an abbreviation like
			// "CET", would resolve to one representative zone (Europe/Berlin) instead.
			SimpleTimeZone simpleTimeZone = nativeTZ as SimpleTimeZone;
			return GetXPTimeZoneFor(simpleTimeZone != null ? simpleTimeZone.TZName : nativeTZ.StandardName);
		}

		private static XPTimeZone GetXPTimeZoneFor(string name)
		{
			// StringDictionary and Hashtable both give null for a missing key and throw on a null
			// name. StringDictionary matches keys ignoring case.
			string tzName = TimeZoneUtility.winXPTimeZoneToTZTimeZoneDictionary[name];
			object index = TimeZoneUtility.winTimeZoneNameToTimeZoneIndexTable[name];
			if (tzName == null && index != null)
			{
				// This step catches localized standard names from the registry, which reach a TZ
				// name only through their index.
				tzName = (string)TimeZoneUtility.winXPTimeZoneIndexToTZTimeZoneTable[index];
			}
			return TimeZoneUtility.GetTimeZoneByNameOrCode(tzName != null ? tzName : name);
		}
	}
}
