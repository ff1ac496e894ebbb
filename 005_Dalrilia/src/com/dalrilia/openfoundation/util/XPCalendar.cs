namespace com.dalrilia.openfoundation.util
{
	/// <summary>
	/// A calendar value; openkernel's IOKHttpHeaders.GetHeaderAsCalendar returns it.
	/// </summary>
	public class XPCalendar
	{
	}
}
