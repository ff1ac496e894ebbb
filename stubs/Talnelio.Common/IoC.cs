// Stand-in for the Talnelio exporter host's SDK (Talnelio.Common.IoC): a Unity container set up from the host config's "unity" section.
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Xml;
using Unity;

namespace Talnelio.Common.IoC
{
    public class Container
    {
        private readonly IUnityContainer _container = new UnityContainer();

        public static Container Current { get; } = new Container();

        /// <summary>
        /// Registers the section's type mappings.
        /// </summary>
        public void Configure(ConfigurationSection section)
        {
            foreach (KeyValuePair<string, string> mapping in ((UnityConfigurationSection)section).Mappings)
                _container.RegisterType(Type.GetType(mapping.Key, true), Type.GetType(mapping.Value, true));
        }

        public T Resolve<T>()
        {
            return _container.Resolve<T>();
        }
    }

    /// <summary>
    /// The config's "unity" section: each &lt;register type="..." mapTo="..."/&gt; in it (assembly qualified type names) is a mapping.
    /// </summary>
    public class UnityConfigurationSection : ConfigurationSection
    {
        internal readonly List<KeyValuePair<string, string>> Mappings = new List<KeyValuePair<string, string>>();

        protected override void DeserializeSection(XmlReader reader)
        {
            while (reader.Read())
            {
                if (reader.NodeType == XmlNodeType.Element && reader.LocalName == "register")
                    Mappings.Add(new KeyValuePair<string, string>(reader.GetAttribute("type"), reader.GetAttribute("mapTo")));
            }
        }
    }
}
