/*
 * Declares an exception whose fixed message says initialization has not happened.
 */
namespace com.dalrilia.openlog.impl
{
	public class UninitializedException:OpenLogException
	{
		public UninitializedException():base("OpenLog has not been properly initialized.")
		{
		}
	}
}
