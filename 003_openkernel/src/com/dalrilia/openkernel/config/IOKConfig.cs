/*
 * Declares the owner of contexts and components. It creates, deletes, lists and looks each of them
 * up by URN string, and it also has a local component creator that needs no source URI and a
 * unique ID.
 */
namespace com.dalrilia.openkernel.config
{
	public interface IOKConfig
	{
		IOKContext createContext(string sContextURN, string sSourceURI);
		void deleteContext(string sContextURN);
		IOKContext[] queryContexts();
		IOKContext getContext(string sContextURN);
		IOKComponent createComponent(string sComponentURN, string sSourceURI);
		void deleteComponent(string sComponentURN);
		IOKComponent[] queryComponents();
		IOKComponent getComponent(string sComponentURN);
		IOKComponent createComponentLocal(string sComponentURN);
		string getUniqueID();
	}
}
