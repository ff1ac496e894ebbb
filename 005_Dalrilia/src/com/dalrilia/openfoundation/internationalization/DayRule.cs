namespace com.dalrilia.openfoundation.internationalization
{
	using System;

	/// <summary>
	/// <p>The day of the month on which a daylight saving change falls: a fixed date, the first given
	/// weekday on or after a date, or the last given weekday of the month. Weekdays are numbered as
	/// in Java, 1 = Sunday to 7 = Saturday.</p>
	/// </summary>
	internal class DayRule
	{
		// 0 for a fixed date
		private int dayOfWeek;
		// 0 for the last weekday of the month
		private int day;

		internal void InitializeDate(int day)
		{
			// A fixed day of the month. The month must have that day, or GetDate throws
			// ArgumentOutOfRangeException.
			this.dayOfWeek = 0;
			this.day = day;
		}

		internal void InitializeWeekDayGTE(int dayOfWeek, int day)
		{
			this.dayOfWeek = dayOfWeek;
			this.day = day;
		}

		internal void InitializeLastWeekDay(int dayOfWeek)
		{
			this.dayOfWeek = dayOfWeek;
			this.day = 0;
		}

		/// <summary>
		/// <p>Gets the day this rule gives in the given month (1 to 12) of the given year.</p>
		/// </summary>
		internal DateTime GetDate(int year, int month)
		{
			if (dayOfWeek == 0)
			{
				return new DateTime(year, month, day);
			}
			if (day == 0)
			{
				DateTime last = new DateTime(year, month, DateTime.DaysInMonth(year, month));
				// .NET numbers Sunday 0, so Java weekday d is .NET weekday d - 1. The + 8 is + 7 +
				// 1 and keeps the dividend positive. Example: 31 October 2023 is a Tuesday (2).
				// For Sunday (1), (2 - 1 + 8) % 7 = 2, which steps back to 29 October.
				return last.AddDays(-(((int)last.DayOfWeek - dayOfWeek + 8) % 7));
			}
			DateTime first = new DateTime(year, month, day);
			// Steps forward 0 to 6 days to the first match. Example: 1 April 2006 is a Saturday
			// (6). For Sunday (1), (0 - 6 + 7) % 7 = 1, which gives 2 April.
			return first.AddDays((dayOfWeek - 1 - (int)first.DayOfWeek + 7) % 7);
		}
	}
}
