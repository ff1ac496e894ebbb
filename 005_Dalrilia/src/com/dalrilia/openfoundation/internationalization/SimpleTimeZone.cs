using System;
using System.Globalization;

namespace com.dalrilia.openfoundation.internationalization {
	/// <summary>
	/// The .NET Framework <c>TimeZone</c> for a time zone given by its offset to GMT in ticks, its name
	/// pattern, its daylight saving rule (null for none) and its name.
	/// </summary>
	internal class SimpleTimeZone : TimeZone {

		private long offset;
		private DaylightRule daylightRule;
		private string standardName;
		private string daylightName;

		internal SimpleTimeZone(long offset, string namePattern, DaylightRule daylightRule, string tzName) {
			this.offset = offset;
			this.daylightRule = daylightRule;
			this.TZName = tzName;
			// Every %s takes the rule's letter, so "E%sT" with "S" and "D" gives "EST" and "EDT".
			// A pattern without %s, such as "GMT/BST", gives the same string for both names.
			// Without a rule, the daylight name is null.
			this.standardName = namePattern.Replace("%s", daylightRule != null ? daylightRule.StandardLetter : "");
			this.daylightName = daylightRule != null ? namePattern.Replace("%s", daylightRule.DaylightLetter) : null;
		}

		internal string TZName { get; }

		public override string StandardName {
			get { return standardName; }
		}

		public override string DaylightName {
			get { return daylightName; }
		}

		public override DaylightTime GetDaylightChanges(int year) {
			if (daylightRule == null) {
				// Both dates at MinValue with a zero delta mark a year without daylight saving
				// time.
				return new DaylightTime(DateTime.MinValue, DateTime.MinValue, TimeSpan.Zero);
			}
			return new DaylightTime(daylightRule.GetStart(year), daylightRule.GetEnd(year), new TimeSpan(daylightRule.DaylightOffset));
		}

		/// <summary>
		/// Gets the offset to GMT at the given local time.
		/// </summary>
		public override TimeSpan GetUtcOffset(DateTime time) {
			// time is read as this zone's wall clock. Its Kind is not looked at.
			return new TimeSpan(daylightRule != null && daylightRule.IsDaylightSavingTime(time) ? offset + daylightRule.DaylightOffset : offset);
		}

		/// <summary>
		/// Converts a GMT time to the local time of this time zone (the base class would use the system time zone).
		/// </summary>
		public override DateTime ToLocalTime(DateTime time) {
			// Adding the offset gives the standard wall clock. Take a start at 02:00 standard, an
			// end at 02:00 daylight and a one-hour offset. At the start, standard 02:00 passes
			// both tests and becomes 03:00. At the end, standard 01:30 passes the first test but
			// 02:30 fails the second, so 01:30 stays.
			DateTime local = time.AddTicks(offset);
			// in daylight saving time when both the standard and the daylight clock are past its start and before its end
			if (daylightRule != null && daylightRule.IsDaylightSavingTime(local) && daylightRule.IsDaylightSavingTime(local.AddTicks(daylightRule.DaylightOffset))) {
				local = local.AddTicks(daylightRule.DaylightOffset);
			}
			// The Kind is Local even though the ticks are this zone's, not the system's.
			return DateTime.SpecifyKind(local, DateTimeKind.Local);
		}
	}
}
