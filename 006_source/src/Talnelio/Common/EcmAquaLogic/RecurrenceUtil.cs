/*
 * Builds an XML recurrence rule string from recurrence columns read through an IALRecordSet.
 * GetRecurrenceStr lays out recurrence/rule with firstDayOfWeek and repeat children, picks a
 * daily, weekly or monthly helper by recurrence type to fill repeat, and then adds either
 * repeatForever or windowEnd depending on the end date. Every element is created by one static
 * XmlDocument shared by all instances, and the helpers read columns by name from whatever row the
 * record set currently holds.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Xml;

namespace Talnelio.Common.EcmAquaLogic
{
    /// <summary>
    /// This class generate recurrence string and return it
    /// </summary>
    public class RecurrenceUtil
    {
        /// <summary>
        /// Used only as a factory for elements and attributes; the built elements are never added
        /// to this document, and the result is taken from OuterXml of the detached root.
        /// </summary>
        private static readonly XmlDocument doc = new XmlDocument();
        /// <summary>
        /// End dates falling on this day are treated as "no end"; only the date part is compared,
        /// so any time of day on that date matches.
        /// </summary>
        public static readonly DateTime NoEnd = new DateTime(2051, 2, 1, 12, 0, 0, 0);
        /// <summary>
        /// Indexed by the monthly recurrence type minus one: type 1 selects "first", type 5 selects
        /// "last".
        /// </summary>
        private static string[] instances = new[]
            {
                "first", "second", "third", "fourth", "last"
            };
        private static string firstDayOfWeekName;

        /// <summary>
        /// Sets the shared static field, so the firstDayOfWeek text is "su" for every instance once
        /// any instance has been constructed.
        /// </summary>
        public RecurrenceUtil()
        {
            firstDayOfWeekName = "su";
        }

        /// <summary>
        /// Create recurrence information
        /// </summary>
        /// <param name="recurrenceType">applicable option like 1 -> daily, 2-> weekly, 4 -> monthly</param>
        /// <param name="recordSet">record set holding the recurrence columns</param>
        /// <param name="startDate">start date of recurrence</param>
        /// <param name="endDate">end date of recurrence</param>
        /// <returns>returns xml string that describe the recurrence information</returns>
        public string GetRecurrenceStr(int recurrenceType, IALRecordSet recordSet, DateTime startDate, DateTime endDate)
        {
            // Resulting layout: recurrence > rule > (firstDayOfWeek, repeat > frequency element,
            // then repeatForever or windowEnd).
            XmlElement recurElement = doc.CreateElement("recurrence");
            XmlElement ruleElement = doc.CreateElement("rule");
            recurElement.AppendChild(ruleElement);
            XmlElement startDayElement = doc.CreateElement("firstDayOfWeek");
            ruleElement.AppendChild(startDayElement);
            startDayElement.InnerText = firstDayOfWeekName;
            XmlElement repeatElement = doc.CreateElement("repeat");
            ruleElement.AppendChild(repeatElement);
            XmlElement frequencyElement = null;
            switch (recurrenceType)
            {
                // Type 0 means no recurrence and returns an empty string before anything is
                // serialised.
                case 0:
                    return string.Empty;
                case 1:
                    frequencyElement = CreateDailyElement(recordSet);
                    break;
                case 2:
                    frequencyElement = CreateWeeklyElement(recordSet, startDate);
                    break;
                case 4:
                    frequencyElement = CreateMonthlyElement(recordSet);
                    break;
            }

            // A type other than 0, 1, 2 or 4 matches no case, leaving the repeat element with no
            // child.
            if (frequencyElement != null) repeatElement.AppendChild(frequencyElement);
            if (endDate.Date == NoEnd.Date)
            {
                XmlElement repeatForeverElement = doc.CreateElement("repeatForever");
                ruleElement.AppendChild(repeatForeverElement);
                repeatForeverElement.InnerText = "TRUE";
            }
            else
            {
                // DateTime.MinValue means no end date was read, and then neither repeatForever nor
                // windowEnd is written.
                if (endDate != DateTime.MinValue)
                {
                    XmlElement endElement = doc.CreateElement("windowEnd");
                    ruleElement.AppendChild(endElement);
                    // The "s" sortable pattern with the invariant culture gives
                    // yyyy-MM-ddTHH:mm:ss, independent of the machine's regional settings.
                    endElement.InnerText = endDate.ToString("s", CultureInfo.InvariantCulture);
                }
            }
            
            return recurElement.OuterXml;
        }

        /// <summary>
        /// Creates daily element
        /// </summary>
        /// <param name="recordSet">record set holding the daily frequency</param>
        /// <returns></returns>
        private static XmlElement CreateDailyElement(IALRecordSet recordSet)
        {
            // A frequency of exactly 1 gives daily with dayFrequency="1"; any other value gives
            // daily with weekday="TRUE" instead of a day interval.
            int frequency = recordSet.GetInt("RECURRENCEFREQUENCY");
            XmlElement element = null;
            if (frequency == 1)
            {
                element = doc.CreateElement("daily");
                XmlAttribute dayFrequencyAtt = doc.CreateAttribute("dayFrequency");
                dayFrequencyAtt.Value = 1.ToString();
                element.Attributes.Append(dayFrequencyAtt);
            }
            else
            {
                element = doc.CreateElement("daily");
                XmlAttribute everyWeekDayAtt = doc.CreateAttribute("weekday");
                // bool.TrueString is "True"; upper-casing it gives "TRUE", the form used for every
                // flag attribute in this class.
                everyWeekDayAtt.Value = bool.TrueString.ToUpperInvariant();
                element.Attributes.Append(everyWeekDayAtt);
            }

            return element;
        }

        /// <summary>
        /// Creates days attributes specified day
        /// </summary>
        /// <param name="day">day of week</param>
        /// <returns>array of XmlAttribute</returns>
        private static XmlAttribute[] GetDaysAtts(DayOfWeek day)
        {
            // Always returns exactly one attribute, named by the two-letter day code and valued
            // "TRUE"; the array form lets callers append it in a loop.
            List<XmlAttribute> attList = new List<XmlAttribute>();
            XmlAttribute attribute = null;
            switch (day)
            {
                case DayOfWeek.Friday:
                    attribute = doc.CreateAttribute("fr");
                    break;
                case DayOfWeek.Monday:
                    attribute = doc.CreateAttribute("mo");
                    break;
                case DayOfWeek.Saturday:
                    attribute = doc.CreateAttribute("sa");
                    break;
                case DayOfWeek.Sunday:
                    attribute = doc.CreateAttribute("su");
                    break;
                case DayOfWeek.Thursday:
                    attribute = doc.CreateAttribute("th");
                    break;
                case DayOfWeek.Tuesday:
                    attribute = doc.CreateAttribute("tu");
                    break;
                case DayOfWeek.Wednesday:
                    attribute = doc.CreateAttribute("we");
                    break;
            }
            attribute.Value = bool.TrueString.ToUpperInvariant();
            attList.Add(attribute);
            return attList.ToArray();
        }

        /// <summary>
        /// creates weekly element
        /// </summary>
        /// <param name="recordSet">record set holding the weekly frequency</param>
        /// <param name="startDate">start date of recurrence </param>
        /// <returns></returns>
        private static XmlElement CreateWeeklyElement(IALRecordSet recordSet, DateTime startDate)
        {
            // weekFrequency comes from RECURRENCEFREQUENCY, and the single day attribute comes
            // from the start date, so a series starting on a Wednesday gets we="TRUE".
            XmlElement element = doc.CreateElement("weekly");
            int frequency = recordSet.GetInt("RECURRENCEFREQUENCY");
            XmlAttribute weekFrequencyAtt = doc.CreateAttribute("weekFrequency");
            weekFrequencyAtt.Value = frequency.ToString(CultureInfo.InvariantCulture);
            element.Attributes.Append(weekFrequencyAtt);
            foreach (XmlAttribute attribute in GetDaysAtts(startDate.DayOfWeek))
            {
                element.Attributes.Append(attribute);
            }
            return element;
        }

        /// <summary>
        /// Creates monthly element
        /// </summary>
        /// <param name="recordSet">record set holding the monthly frequency, recurrence type and type value</param>
        /// <returns></returns>
        private static XmlElement CreateMonthlyElement(IALRecordSet recordSet)
        {
            // RECURRENCEMONTHLYTYPE chooses the form: 0 means a fixed day of the month, and 1 to 5
            // mean a weekday position indexed into instances.
            int monthlyRecurrenceType = recordSet.GetInt("RECURRENCEMONTHLYTYPE");
            int frequency = recordSet.GetInt("RECURRENCEFREQUENCY");
            int monthlyTypeValue = recordSet.GetInt("RECURRENCEMONTHLYTYPEDAY");
            XmlElement frequencyElement = null;
            // Fixed-day form: with frequency 2 and type day 15 the result is monthly
            // monthFrequency="2" day="15".
            if (monthlyRecurrenceType == 0)
            {
                frequencyElement = doc.CreateElement("monthly");
                XmlAttribute monthFrequencyAtt = doc.CreateAttribute("monthFrequency");
                monthFrequencyAtt.Value = frequency.ToString(CultureInfo.InvariantCulture);
                frequencyElement.Attributes.Append(monthFrequencyAtt);
                XmlAttribute dayAtt = doc.CreateAttribute("day");
                dayAtt.Value = monthlyTypeValue.ToString(CultureInfo.InvariantCulture);
                frequencyElement.Attributes.Append(dayAtt);
            }
            else
            {
                frequencyElement = doc.CreateElement("monthlyByDay");
                // The stored day value is shifted down by one before the cast, so 1 gives
                // DayOfWeek.Sunday (0) and attribute su, 2 gives Monday and mo, and so on up to 7
                // for Saturday.
                foreach (XmlAttribute attribute in GetDaysAtts((DayOfWeek)(monthlyTypeValue - 1)))
                {
                    frequencyElement.Attributes.Append(attribute);
                }
                XmlAttribute weekDayAtt = doc.CreateAttribute("weekdayOfMonth");
                // Example: type 2 with day value 3 and frequency 1 yields monthlyByDay tu="TRUE"
                // weekdayOfMonth="second" monthFrequency="1".
                weekDayAtt.Value = instances[monthlyRecurrenceType - 1];
                frequencyElement.Attributes.Append(weekDayAtt);
                XmlAttribute monthFrequencyAtt = doc.CreateAttribute("monthFrequency");
                monthFrequencyAtt.Value = frequency.ToString(CultureInfo.InvariantCulture);
                frequencyElement.Attributes.Append(monthFrequencyAtt);
            }
            return frequencyElement;
        }
    }
}
