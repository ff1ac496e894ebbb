/*
 * Declares one boolean query that implementers answer about running on the sender side.
 */
namespace com.dalrilia.openlog.impl
{
	public interface IAppManagerHandle
	{
		bool isRunningOnSender();
	}
}
