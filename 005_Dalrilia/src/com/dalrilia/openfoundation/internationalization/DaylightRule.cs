namespace com.dalrilia.openfoundation.internationalization
{
	using System;
	using com.dalrilia.openfoundation.util;

	/// <summary>
	/// <p>A daylight saving rule: the daylight saving offset, when daylight saving time starts and ends
	/// (month, day rule and time of day in ticks, on the local wall clock) and the letters that the
	/// time zone name pattern takes in standard and in daylight saving time. Daylight saving time that
	/// starts later in the year than it ends spans the turn of the year (southern hemisphere).</p>
	/// </summary>
	internal class DaylightRule
	{
		/// <summary>
		/// Months are 1 to 12, as GetDate passes them to the DateTime constructor.
		/// </summary>
		private int startMonth;
		private DayRule startDayRule;
		private int endMonth;
		private DayRule endDayRule;

		internal DaylightRule(long daylightOffset, int startMonth, DayRule startDayRule, long startTime, int endMonth, DayRule endDayRule, long endTime, string standardLetter, string daylightLetter)
		{
			this.DaylightOffset = daylightOffset;
			this.startMonth = startMonth;
			this.startDayRule = startDayRule;
			this.StartTime = startTime;
			this.endMonth = endMonth;
			this.endDayRule = endDayRule;
			this.EndTime = endTime;
			this.StandardLetter = standardLetter;
			this.DaylightLetter = daylightLetter;
		}

		internal long DaylightOffset { get; }
		internal long StartTime { get; }
		internal long EndTime { get; }
		internal string StandardLetter { get; }
		internal string DaylightLetter { get; }

		/// <summary>
		/// <p>Gets the local standard time at which daylight saving time starts in the given year.</p>
		/// </summary>
		internal DateTime GetStart(int year)
		{
			// StartTime is ticks past midnight, so 72000000000 ticks is 02:00.
			return startDayRule.GetDate(year, startMonth).AddTicks(StartTime);
		}

		/// <summary>
		/// <p>Gets the local daylight saving time at which daylight saving time ends in the given year.</p>
		/// </summary>
		internal DateTime GetEnd(int year)
		{
			return endDayRule.GetDate(year, endMonth).AddTicks(EndTime);
		}

		/// <summary>
		/// <p>Tells whether the given local wall clock time is in daylight saving time.</p>
		/// </summary>
		internal bool IsDaylightSavingTime(DateTime time)
		{
			DateTime start = GetStart(time.Year);
			DateTime end = GetEnd(time.Year);
			// Start is inclusive and end exclusive. When start is not before end, the period wraps
			// the new year. With a start in October and an end in March, 15 January lies before
			// the end and so counts as daylight saving time. Both bounds come from the year of
			// time.
			return start < end ? time >= start && time < end : time >= start || time < end;
		}

		internal bool IsDaylightSavingTime(XPDateTime time)
		{
			return IsDaylightSavingTime(time.GetUnderlyingObject());
		}

		/// <summary>
		/// <p>Gets the daylight saving offset in ticks in force at the given time: 0 in standard time.</p>
		/// </summary>
		internal long GetDaylightSavingOffset(XPDateTime time)
		{
			return IsDaylightSavingTime(time) ? DaylightOffset : 0L;
		}
	}
}
