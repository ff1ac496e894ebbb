using System;
using System.Globalization;

using com.dalrilia.openfoundation.util;

namespace com.dalrilia.openfoundation.internationalization {
	/// <summary>
	/// Encapsulates time zone-specific information, such as name of the time zone,  offset of the time zone to GMT,
	/// daylight savings rule for the time zone.
	/// </summary>
	public class XPTimeZone {

		private string namePattern;
		private string standardName;
		private string daylightName;
		private string tzName;
		/// <summary>
		/// Held in ticks. GetUtcOffset converts to milliseconds only on the way out.
		/// </summary>
		private long offset;
		private DaylightRule daylightRule;
		private System.Globalization.DaylightTime daylightTime;

		#region Constructors

		// default time zone meaning the current system time zone
		private static string DEFAULT_TIME_ZONE = "-1";

		/// <summary>
		/// Creates a <c>XPTimeZone</c> object that reflects the system's current time zone.
		/// </summary>
		public XPTimeZone()	{
			// The fields are copied from the system zone, not referenced through it. The daylight
			// rule object itself is shared.
			XPTimeZone systemTimeZone = SystemTimeZone.GetSystemTimeZone();
			this.InitInstanceFrom(systemTimeZone);
		}

		/// <summary>
		/// Creates a <c>XPTimeZone</c> object by wrapping the given native TimeZone object.
		/// </summary>
		/// <param name="nativeTZ">TimeZone object to be wrapped inside the returned XPTimeZone </param>
		public XPTimeZone(TimeZone nativeTZ) {
			XPTimeZone xpTimeZone = SystemTimeZone.GetXPTimeZoneFor(nativeTZ);
			this.InitInstanceFrom(xpTimeZone);
		}

		/// <summary>
		/// Shallow copy. daylightRule and the name strings refer to the same objects as the source
		/// zone.
		/// </summary>
		private void InitInstanceFrom(XPTimeZone timeZone){
			this.namePattern = timeZone.namePattern;
			this.standardName = timeZone.standardName;
			this.daylightName = timeZone.daylightName;
			this.tzName = timeZone.tzName;
			this.offset = timeZone.offset;
			this.daylightRule = timeZone.daylightRule;
			this.daylightTime = timeZone.daylightTime;
		}

		/// <summary>
		/// Non public constructor to create a timezone.
		/// </summary>
		/// <param name="offset">Offset of the timezone relative to GMT</param>
		/// <param name="namePattern">Name pattern to construct tzName and daylightName</param>
		/// <param name="daylightRule">Rule for calculating daylight saving offset</param>
		/// <param name="tzName">Name of timezone</param>
		internal XPTimeZone(long offset, string namePattern, string daylightRule, string tzName) {
			 try {
				// Only an empty string means "no daylight saving". A null rule string is not equal
				// to Empty, so it is passed to GetDaylightRule.
				if (!string.Equals(daylightRule, string.Empty)) {
					this.PrivateConstructor(offset, namePattern, TimeZoneUtility.GetDaylightRule(daylightRule), tzName);
				}
				else {
					this.PrivateConstructor(offset, namePattern, null, tzName);
				}
			}
			catch (Exception ex) {
				throw XPException.GetInstance(ex);
			}
		}

		/// <summary>
		/// Non public constructor to create a timezone.
		/// </summary>
		/// <param name="offset">Offset of the timezone relative to GMT</param>
		/// <param name="namePattern">Name pattern to construct tzName and daylightName</param>
		/// <param name="daylightRule">Rule for calculating daylight saving offset</param>
		/// <param name="tzName">Name of timezone</param>
		internal XPTimeZone(long offset, string namePattern, DaylightRule daylightRule, string tzName) {
			try {
				this.PrivateConstructor(offset, namePattern, daylightRule, tzName);
			}
			catch (Exception ex) {
				throw XPException.GetInstance(ex);
			}
		}

		// helper function for non public constructors
		private void PrivateConstructor(long offset, string namePattern, DaylightRule daylightRule, string tzName) {
			try {
				this.offset = offset;
				this.namePattern = namePattern;
				this.daylightRule = daylightRule;
				this.tzName = tzName;

				// Construct daylight name and standard name based on the name pattern. If no daylight saving, standard name
				// is obtained from name pattern.
				if (this.daylightRule != null){
					// StartTime, EndTime and DaylightOffset are taken as tick counts. DaylightTime
					// is built from them directly.
					this.daylightTime = new System.Globalization.DaylightTime(new DateTime(this.daylightRule.StartTime), new DateTime(this.daylightRule.EndTime), new TimeSpan(this.daylightRule.DaylightOffset));
					
					// name pattern has to be "Some trash %s some trash"
					this.standardName = this.namePattern.Replace("%s", this.daylightRule.StandardLetter);
					this.daylightName = this.namePattern.Replace("%s", this.daylightRule.DaylightLetter);
				}
				else {
					// With no rule the marker is removed, and daylightName and daylightTime stay
					// null.
					this.standardName = this.namePattern.Replace("%s", "");
				}

			}
			catch (Exception ex) {
				throw XPException.GetInstance(ex);
			}
		}
		#endregion

		#region Public static methods

		/// <summary>
		/// Gets the <c>XPTimeZone</c> for the given ID.
		/// </summary>
		/// <param name="timeZone">the ID for a <c>XPTimeZone</c>, either an abbreviation such as "PST", a 
		/// full name such as "America/Los_Angeles", or a custom ID such as "GMT-8:00". Note that the support
		/// of abbreviations is for JDK 1.1.x compatibility only and full names should be used</param>
		/// <returns>the specified <c>XPTimeZone</c>; the ID "-1" gives the current system time zone. </returns>
		public static XPTimeZone GetTimeZone(string timeZone) {
			//if timeZone is -1, then return system time zone
			try {
				// Ordinal string comparison, so only the exact text "-1" selects the system zone.
				if (DEFAULT_TIME_ZONE == timeZone) {
					return XPTimeZone.GetCurrentTimeZone();
				}
				return TimeZoneUtility.GetTimeZoneByNameOrCode(timeZone);
			}
			catch (Exception ex) {
				throw XPException.GetInstance(ex);
			}
		}

		/// <summary>
		/// Gets the default <c>XPTimeZone</c> instance. The default <c>XPTimeZone</c> is created based on the 
		/// timezone of the computer running the application.
		/// </summary>
		/// <returns>An instance of <c>XPTimeZone</c></returns>
		public static XPTimeZone GetCurrentTimeZone() {
			try {
				return SystemTimeZone.GetSystemTimeZone();
			}
			catch (Exception ex) {
				throw XPException.GetInstance(ex);
			}
		}

		/// <summary>
		/// Gets all the available IDs supported.
		/// </summary>
		/// <returns>An array of IDs, where the IDs are of full names such as "America/Los_Angeles"</returns>
		public static string[] GetAvailableTimeZoneNames() {
			try {
				return TimeZoneUtility.AvailableTimeZones;
			}
			catch (Exception ex) {
				throw XPException.GetInstance(ex);
			}
		}

		/// <summary>
		/// Gets all available IDs according to the given time zone offset.
		/// </summary>
		/// <param name="offsetInMilliseconds">offset of <c>XPTimeZone</c> from GMT</param>
		/// <returns>An array of IDs, or an array of zero length if there is no time zone whose offset is equal to the given offset.</returns>
		public static string[] GetAvailableTimeZoneNames(long offsetInMilliseconds) {
			try {
				// Callers pass milliseconds, but the lookup works in ticks.
				return TimeZoneUtility.GetAvailableTimeZones(TimeZoneUtility.MilliSecondsToTicks(offsetInMilliseconds));
			}
			catch (Exception ex) {
				throw XPException.GetInstance(ex);
			}
		}

		#endregion

		#region Public methods

		/// <summary>
		/// Gets standard name of this <c>XPTimeZone</c>.
		/// </summary>
		/// <returns>standard name of this <c>XPTimeZone</c></returns>
		public string GetStandardName() {
			try {
				return this.standardName;
			}
			catch (Exception ex) {
				throw XPException.GetInstance(ex);
			}
		}

		/// <summary>
		/// Gets daylight name of this <c>XPTimeZone</c>.
		/// </summary>
		/// <returns>Daylight name of this <c>XPTimeZone</c></returns>
		public string GetDaylightName() {
			try {
				return this.daylightName;
			}
			catch (Exception ex) {
				throw XPException.GetInstance(ex);
			}
		}

		/// <summary>
		/// Gets the Time Zone name identifier (tzName)
		/// </summary>
		/// <returns>Name of this timezone</returns>
		public string GetTZName() {
			try {
				return tzName;
			}
			catch (Exception ex) {
				throw XPException.GetInstance(ex);
			}
		}

		/// <summary>
		/// Gets the time zone offset for the current time, in number of milliseconds to GMT.
		/// </summary>
		/// <param name="dateTime">datetime to get <c>XPTimeZone</c> offset from</param>
		/// <returns>the time zone offset in milliseconds</returns>
		public long GetUtcOffset(XPDateTime dateTime) {
			try {
				long totalOffsetInTicks = offset;
				if (daylightRule != null) {
					// The daylight part depends on the given date. The base offset does not.
					totalOffsetInTicks = daylightRule.GetDaylightSavingOffset(dateTime) + offset;
				}
				// Both offsets are in ticks up to here. For example, -8 hours is -288,000,000,000
				// ticks before conversion.
				return TimeZoneUtility.TicksToMilliSeconds(totalOffsetInTicks);
			}
			catch (Exception ex) {
				throw XPException.GetInstance(ex);
			}
		}

		/// <summary>
		/// Test if a date time for this time zone's methods return times based on this time zone's daylight saving time rules
		/// </summary>
		/// <param name="time">the XPDateTime to be examined</param>
		/// <returns>true if daylight saving time is on, else return false</returns>
		public bool IsDaylightSavingTime(XPDateTime time) {
			try {
				bool isDaylightSavingOn = false;
				if (this.daylightRule != null) {
					isDaylightSavingOn = this.daylightRule.IsDaylightSavingTime(time);
				}
				return isDaylightSavingOn;
			}
			catch (Exception ex) {
				throw XPException.GetInstance(ex);
			}
		}

		/// <summary>
		/// Converts this wrapper class to it's underlying .NET Framework TimeZone object.
		/// Caution: We cannot guarantee that a strong typed transfer of MultiRuleTimeZone
		/// property descriptions (which it inherits from SimpleTimeZone) will result in an
		/// equivalent .NET Framework TimeZone object. You should not count on this if you 
		/// are using GetObject and intend on using the resultant TimeZone object properties.  
		/// These shortcomings are documented in the SimpleTimeZone and SimpleTimeZoneRule classes.
		/// </summary>
		/// <returns>object that represents the .NET framework TimeZone equivalent</returns>
		public TimeZone GetUnderlyingObject() {
			try {
				// A new SimpleTimeZone is built on every call from namePattern, not from the
				// expanded names.
				return new SimpleTimeZone(this.offset, this.namePattern, this.daylightRule, this.tzName);
			}
			catch (Exception ex) {
				throw XPException.GetInstance(ex);
			}
		}
        #endregion
    }
}
