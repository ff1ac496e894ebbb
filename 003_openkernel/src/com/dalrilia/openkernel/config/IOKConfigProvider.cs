/*
 * Declares one load step that fills a given IOKConfig from a root string.
 */
namespace com.dalrilia.openkernel.config
{
	public interface IOKConfigProvider
	{
		void load(IOKConfig config, string sRoot);
	}
}
