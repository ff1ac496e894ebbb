/*
 * Declares a configuration component that has a name, a source and a type, belongs to one
 * IOKConfig, keeps IOKContext subscribers, and holds named IOKSetting entries. Callers create,
 * fetch, list and delete these settings, or read them through typed getters that take a default.
 */
using com.dalrilia.openfoundation.util;

namespace com.dalrilia.openkernel.config
{
	public interface IOKComponent
	{
		string getName();
		void setName(string sNameURN);
		string getSource();
		void setSource(string sURI);
		string getType();
		void setType(string sComponentTypeURN);
		IOKContext[] getSubscribers();
		IOKConfig getConfig();
		void setConfig(IOKConfig cOwner);
		void addSubscriber(IOKContext aSubscriber);
		void removeSubscriber(IOKContext aSubscriber);
		IOKSetting getSetting(string sSettingURN);
		IOKSetting[] querySettings();
		IOKSetting createSetting(string sSettingURN);
		void deleteSetting(string sSettingURN);
		/// <summary>
		/// The default's static type chooses the overload, so a literal 0 reads an int and 0f reads
		/// a float.
		/// </summary>
		bool getSettingValue(string sSettingURN, bool bDefault);
		int getSettingValue(string sSettingURN, int nDefault);
		float getSettingValue(string sSettingURN, float fDefault);
		string getSettingValue(string sSettingURN, string sDefault);
		XPDateTime getSettingValue(string sSettingURN, XPDateTime dtDefault);
	}
}
