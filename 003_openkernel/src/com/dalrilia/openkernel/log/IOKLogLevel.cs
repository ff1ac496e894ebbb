/*
 * Declares a log level as a name and an int ID.
 */
namespace com.dalrilia.openkernel.log
{
	public interface IOKLogLevel
	{
		string GetName();
		int GetID();
	}
}
