namespace com.dalrilia.openlog.impl.util
{
	/// <summary>
	/// Dumb class for holding the result of the reentrant OpenLog currentTimeCached
	/// method.  This class exists because we need to know both the millisecond value
	/// and the string representation of the time at which the log event occured.  
	/// Computing this twice is unacceptable.
	/// </summary>

	public class OLCalendar 
	{
	  /// <summary>
	  /// Values are set only by the constructor, and nothing in this class changes them afterwards.
	  /// </summary>
	  private int m_year;
	  /// <summary>
	  /// Month is zero-based: StringUtils.buildDateString prints getMonth() + 1, so 0 stands for
	  /// the first month.
	  /// </summary>
	  private int m_month;
	  private int m_day;
	  private int m_hour;
	  private int m_minute;
	  private int m_second;
	  private int m_millis;

	  public OLCalendar(int year, int month, int day, int hour, int minute, int second, int millis)
	  {
		 m_year = year;
		 m_month = month;
		 m_day = day;
		 m_hour = hour;
		 m_minute = minute;
		 m_second = second;
		 m_millis = millis;
	  }

	  public virtual int getYear()
	  {
		 return m_year;
	  }

	  public virtual int getMonth()
	  {
		 return m_month;
	  }
	  
	  public virtual int getDay()
	  {
		 return m_day;
	  }
	  
	  public virtual int getHour()
	  {
		 return m_hour;
	  }
	  
	  public virtual int getMinute()
	  {
		 return m_minute;
	  }
	  
	  public virtual int getSecond()
	  {
		 return m_second;
	  }
	  
	  public virtual int getMillis()
	  {
		 return m_millis;
	  }
	}
}
