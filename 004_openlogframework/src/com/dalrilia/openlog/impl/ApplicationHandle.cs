/*
 * Declares a single accessor through which implementers hand out a SenderApplication instance.
 */
namespace com.dalrilia.openlog.impl
{
	public interface IApplicationHandle
	{
		SenderApplication getApplication();
	}
}
