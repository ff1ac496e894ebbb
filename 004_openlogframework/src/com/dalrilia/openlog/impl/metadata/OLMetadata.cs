using com.dalrilia.openfoundation.util;
using com.dalrilia.openkernel.log.metadata;

namespace com.dalrilia.openlog.impl.metadata
{
	/// <summary>
	/// The name/value properties attached to a log message.
	/// </summary>
	public class OLMetadata : IOKLogMetadata
	{
		private XPHashtable m_properties;

		/// <summary>
		/// The capacity is only the initial size. Messages start at 0 and grow as properties are
		/// added.
		/// </summary>
		public OLMetadata(int capacity)
		{
			m_properties = new XPHashtable(capacity);
		}

		public virtual string GetProperty(string name)
		{
			return (string) m_properties.GetElement(name);
		}

		public virtual int GetIntProperty(string name, int defaultValue)
		{
			string value = GetProperty(name);
			// The default is used only when the property is absent, not when its value fails to
			// convert.
			return (value == null) ? defaultValue : XPConvert.ToInteger(value);
		}

		public virtual string SetProperty(string name, string value)
		{
			return (string) m_properties.PutElement(name, value);
		}

		public virtual string SetIntProperty(string name, int value)
		{
			return SetProperty(name, XPConvert.ToString(value));
		}

		public virtual string RemoveProperty(string name)
		{
			return (string) m_properties.RemoveElement(name);
		}

		public virtual void RemoveAllProperties()
		{
			m_properties.Clear();
		}

		public virtual int GetNumProperties()
		{
			return m_properties.GetSize();
		}

		/// <summary>
		/// Used to serialize the properties and to copy them between metadata instances.
		/// </summary>
		internal virtual IXPDictionaryEnumerator GetEnumerator()
		{
			return m_properties.GetEnumerator();
		}
	}
}
