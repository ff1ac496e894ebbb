/*
 * Declares one typed configuration value that has a name, an owning IOKConfig and an owning
 * IOKComponent. There are setValue overloads for bool, int, float, string and XPDateTime, each
 * matched by its own getter, and getDataType reports the kind as an int.
 */
using com.dalrilia.openfoundation.util;

namespace com.dalrilia.openkernel.config
{
	public interface IOKSetting
	{
		string getName();
		void setName(string sNameURN);
		int getDataType();
		void setConfig(IOKConfig cOwner);
		IOKConfig getConfig();
		IOKComponent getComponent();
		void setComponent(IOKComponent cOwner);
        void setValue(bool value);
        void setValue(int value);
        void setValue(float value);
        void setValue(string value);
        void setValue(XPDateTime value);
		bool getBooleanValue();
		int getIntValue();
		float getFloatValue();
		string getStringValue();
		XPDateTime getDateValue();
	}
}
