/*
 * Declares a context with a name and a source, owned by an IOKConfig, that subscribes to
 * IOKComponent objects. getComponentByType takes the same kind of type URN that
 * IOKComponent.setType stores.
 */
namespace com.dalrilia.openkernel.config
{
    public interface IOKContext
    {
        string getName();
        void setName(string sNameURN);
        string getSource();
        void setSource(string sURI);
        void setConfig(IOKConfig cOwner);
        IOKConfig getConfig();
        void subscribe(IOKComponent cSubscription);
        void unsubscribe(IOKComponent cSubscription);
        void unsubscribeAll();
        IOKComponent[] getSubscriptions();
        IOKComponent getComponentByType(string sComponentTypeURN);
    }
}
