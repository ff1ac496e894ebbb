// Stand-in for the AquaLogic portal's openconfig service (openconfig.dll, not served): an in-memory
// configuration of contexts, components and settings, with what OKConfigFactory, AOKFactory and OpenLog call.
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using com.dalrilia.openfoundation.util;
using com.dalrilia.openkernel.config;
using com.dalrilia.openkernel.exceptions;
using com.dalrilia.openkernel.log;

namespace com.dalrilia.openkernel.impl.config
{
	public class Config : IOKConfig
	{
		private readonly string m_uniqueID = XPUUID.GenerateUUID();
		private readonly Dictionary<string, IOKContext> m_contexts = new Dictionary<string, IOKContext>();
		private readonly Dictionary<string, IOKComponent> m_components = new Dictionary<string, IOKComponent>();
		private string m_root;
		private IOKLogService m_log;

		// the configuration root holds configuration.xml: contexts, their components (by type) and the components' settings
		public void init(string sRoot, IOKLogService log)
		{
			m_root = sRoot;
			m_log = log;
			string file = Path.Combine(sRoot, "configuration.xml");
			if (!File.Exists(file))
				return;
			foreach (XElement xContext in XDocument.Load(file).Root.Elements().Where(e => e.Name.LocalName == "context"))
			{
				IOKContext context = createContext((string)xContext.Attribute("name"), file);
				foreach (XElement xComponent in xContext.Elements().Where(e => e.Name.LocalName == "component"))
				{
					IOKComponent component = createComponent((string)xComponent.Attribute("name"), file);
					component.setType((string)xComponent.Attribute("type"));
					component.addSubscriber(context);
					foreach (XElement xSetting in xComponent.Elements().Where(e => e.Name.LocalName == "setting"))
						component.createSetting((string)xSetting.Attribute("name")).setValue(xSetting.Value);
				}
			}
		}
		public void init(IOKLogService log) { m_log = log; }
		public void setLogService(IOKLogService log) { m_log = log; }

		public IOKContext createContext(string sContextURN, string sSourceURI)
		{
			IOKContext context = new Context(this, sContextURN, sSourceURI);
			m_contexts[sContextURN] = context;
			return context;
		}
		public void deleteContext(string sContextURN) { m_contexts.Remove(sContextURN); }
		public IOKContext[] queryContexts() { return new List<IOKContext>(m_contexts.Values).ToArray(); }
		// a context named by the portal exists in its configuration: it is made on first use
		public IOKContext getContext(string sContextURN)
		{
			IOKContext context;
			return m_contexts.TryGetValue(sContextURN, out context) ? context : createContext(sContextURN, m_root);
		}
		public IOKComponent createComponent(string sComponentURN, string sSourceURI)
		{
			IOKComponent component = new Component(this, sComponentURN, sSourceURI);
			m_components[sComponentURN] = component;
			return component;
		}
		public void deleteComponent(string sComponentURN) { m_components.Remove(sComponentURN); }
		public IOKComponent[] queryComponents() { return new List<IOKComponent>(m_components.Values).ToArray(); }
		public IOKComponent getComponent(string sComponentURN)
		{
			IOKComponent component;
			m_components.TryGetValue(sComponentURN, out component);
			return component;
		}
		// a component that lives in this process only: it is not kept in the configuration
		public IOKComponent createComponentLocal(string sComponentURN) { return new Component(this, sComponentURN, null); }
		public string getUniqueID() { return m_uniqueID; }
	}

	internal class Context : IOKContext
	{
		private string m_name, m_source;
		private IOKConfig m_config;
		private readonly List<IOKComponent> m_subscriptions = new List<IOKComponent>();

		internal Context(IOKConfig config, string name, string source) { m_config = config; m_name = name; m_source = source; }
		public string getName() { return m_name; }
		public void setName(string sNameURN) { m_name = sNameURN; }
		public string getSource() { return m_source; }
		public void setSource(string sURI) { m_source = sURI; }
		public void setConfig(IOKConfig cOwner) { m_config = cOwner; }
		public IOKConfig getConfig() { return m_config; }
		public void subscribe(IOKComponent cSubscription) { if (!m_subscriptions.Contains(cSubscription)) m_subscriptions.Add(cSubscription); }
		public void unsubscribe(IOKComponent cSubscription) { m_subscriptions.Remove(cSubscription); }
		public void unsubscribeAll() { m_subscriptions.Clear(); }
		public IOKComponent[] getSubscriptions() { return m_subscriptions.ToArray(); }
		public IOKComponent getComponentByType(string sComponentTypeURN)
		{
			foreach (IOKComponent component in m_subscriptions)
				if (component.getType() == sComponentTypeURN)
					return component;
			throw new OKConfigItemNotFoundException("No component of type " + sComponentTypeURN + " in context " + m_name);
		}
	}

	internal class Component : IOKComponent
	{
		private string m_name, m_source, m_type;
		private IOKConfig m_config;
		private readonly List<IOKContext> m_subscribers = new List<IOKContext>();
		private readonly Dictionary<string, IOKSetting> m_settings = new Dictionary<string, IOKSetting>();

		internal Component(IOKConfig config, string name, string source) { m_config = config; m_name = name; m_source = source; }
		public string getName() { return m_name; }
		public void setName(string sNameURN) { m_name = sNameURN; }
		public string getSource() { return m_source; }
		public void setSource(string sURI) { m_source = sURI; }
		public string getType() { return m_type; }
		public void setType(string sComponentTypeURN) { m_type = sComponentTypeURN; }
		public IOKContext[] getSubscribers() { return m_subscribers.ToArray(); }
		public IOKConfig getConfig() { return m_config; }
		public void setConfig(IOKConfig cOwner) { m_config = cOwner; }
		public void addSubscriber(IOKContext aSubscriber)
		{
			if (!m_subscribers.Contains(aSubscriber)) m_subscribers.Add(aSubscriber);
			aSubscriber.subscribe(this);
		}
		public void removeSubscriber(IOKContext aSubscriber)
		{
			m_subscribers.Remove(aSubscriber);
			aSubscriber.unsubscribe(this);
		}
		public IOKSetting getSetting(string sSettingURN)
		{
			IOKSetting setting;
			m_settings.TryGetValue(sSettingURN, out setting);
			return setting;
		}
		public IOKSetting[] querySettings() { return new List<IOKSetting>(m_settings.Values).ToArray(); }
		public IOKSetting createSetting(string sSettingURN)
		{
			IOKSetting setting = new Setting(this, sSettingURN);
			m_settings[sSettingURN] = setting;
			return setting;
		}
		public void deleteSetting(string sSettingURN) { m_settings.Remove(sSettingURN); }
		public bool getSettingValue(string sSettingURN, bool bDefault) { IOKSetting s = getSetting(sSettingURN); return s == null ? bDefault : s.getBooleanValue(); }
		public int getSettingValue(string sSettingURN, int nDefault) { IOKSetting s = getSetting(sSettingURN); return s == null ? nDefault : s.getIntValue(); }
		public float getSettingValue(string sSettingURN, float fDefault) { IOKSetting s = getSetting(sSettingURN); return s == null ? fDefault : s.getFloatValue(); }
		public string getSettingValue(string sSettingURN, string sDefault) { IOKSetting s = getSetting(sSettingURN); return s == null ? sDefault : s.getStringValue(); }
		public XPDateTime getSettingValue(string sSettingURN, XPDateTime dtDefault) { IOKSetting s = getSetting(sSettingURN); return s == null ? dtDefault : s.getDateValue(); }
	}

	internal class Setting : IOKSetting
	{
		// data types, in the order of the setValue overloads
		private const int TYPE_BOOLEAN = 0, TYPE_INT = 1, TYPE_FLOAT = 2, TYPE_STRING = 3, TYPE_DATE = 4;
		private string m_name;
		private IOKComponent m_component;
		private object m_value;
		private int m_dataType = TYPE_STRING;

		internal Setting(IOKComponent component, string name) { m_component = component; m_name = name; }
		public string getName() { return m_name; }
		public void setName(string sNameURN) { m_name = sNameURN; }
		public int getDataType() { return m_dataType; }
		public void setConfig(IOKConfig cOwner) { }
		public IOKConfig getConfig() { return m_component.getConfig(); }
		public IOKComponent getComponent() { return m_component; }
		public void setComponent(IOKComponent cOwner) { m_component = cOwner; }
		public void setValue(bool value) { m_value = value; m_dataType = TYPE_BOOLEAN; }
		public void setValue(int value) { m_value = value; m_dataType = TYPE_INT; }
		public void setValue(float value) { m_value = value; m_dataType = TYPE_FLOAT; }
		public void setValue(string value) { m_value = value; m_dataType = TYPE_STRING; }
		public void setValue(XPDateTime value) { m_value = value; m_dataType = TYPE_DATE; }
		public bool getBooleanValue() { return System.Convert.ToBoolean(m_value); }
		public int getIntValue() { return System.Convert.ToInt32(m_value); }
		public float getFloatValue() { return System.Convert.ToSingle(m_value); }
		public string getStringValue() { return m_value == null ? null : m_value.ToString(); }
		public XPDateTime getDateValue() { return (XPDateTime)m_value; }
	}
}
