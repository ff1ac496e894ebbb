using System.IO;
using System.Text;
using com.dalrilia.openfoundation.io;
using com.dalrilia.openfoundation.util;
using com.dalrilia.openkernel.log;
using com.dalrilia.openkernel.log.metadata;
using com.dalrilia.openlog.impl.metadata;
using com.dalrilia.openlog.impl.util;
using com.dalrilia.openlog.receiver;

namespace com.dalrilia.openlog.impl.messages
{
	/// <summary>
	/// A log message: built by a logger, serialized for the receivers,
	/// and built again from those bytes at the receiver.
	/// </summary>
	public class OpenLogMessageImpl : OpenLogMessage
	{
		// date, time, server, thread name, level, component, location, message
		private string[] m_fields = new string[8];
		private OLMetadata m_metadata = new OLMetadata(0);

		/// <summary>
		/// The field order here fixes the wire order used by Serialize and by the byte constructor.
		/// </summary>
		public OpenLogMessageImpl(IOKLogLevel level, OLComponent component, string location, string msg)
		{
			OLCalendar now = XPUtils.getNow();
			// Date and time come from one snapshot, so they cannot straddle a second or midnight.
			m_fields[0] = StringUtils.buildDateString(now);
			m_fields[1] = StringUtils.buildTimeString(now);
			m_fields[2] = component.getOwningApplication().GetApplicationName();
			m_fields[3] = XPUtils.GetThreadName();
			m_fields[4] = level.GetName();
			m_fields[5] = component.GetName();
			m_fields[6] = location;
			m_fields[7] = msg;
		}

		/// <summary>
		/// Builds the message from the bytes that Serialize() returned.
		/// </summary>
		public OpenLogMessageImpl(byte[] arrbMessage)
		{
			// This must read in the order Serialize writes: eight length-prefixed strings, an
			// Int32 count, then that many key/value string pairs. Truncated bytes throw
			// EndOfStreamException.
			BinaryReader reader = new BinaryReader(new MemoryStream(arrbMessage), Encoding.UTF8);
			for (int i = 0; i < m_fields.Length; i++)
				m_fields[i] = reader.ReadString();
			int numProperties = reader.ReadInt32();
			for (int i = 0; i < numProperties; i++)
				m_metadata.SetProperty(reader.ReadString(), reader.ReadString());
		}

		public virtual byte[] Serialize()
		{
			XPOutputStream stream = XPUtils.newByteArrayOutputStream(512);
			BinaryWriter writer = new BinaryWriter(stream.GetUnderlyingObject(), Encoding.UTF8);
			for (int i = 0; i < m_fields.Length; i++)
				writer.Write(m_fields[i] ?? "");
			// The count is written before the pairs, and the reader trusts it to match the number
			// of pairs that follow.
			writer.Write(m_metadata.GetNumProperties());
			IXPDictionaryEnumerator properties = m_metadata.GetEnumerator();
			while (properties.MoveNext())
			{
				IXPDictionaryEntry property = properties.GetCurrentDictionaryEntry();
				writer.Write((string) property.GetKey());
				// Null values also come back as "".
				writer.Write((string) property.GetValue() ?? "");
			}
			// Flushed before the bytes are taken, so nothing is left in the writer's buffer.
			writer.Flush();
			return XPUtils.toByteArray(stream);
		}

		/// <summary>
		/// Copies the properties of a metadata callback's instance into this message.
		/// </summary>
		public virtual void addMetadata(OLMetadata metadata)
		{
			if (metadata == null)
				return;
			IXPDictionaryEnumerator properties = metadata.GetEnumerator();
			while (properties.MoveNext())
			{
				IXPDictionaryEntry property = properties.GetCurrentDictionaryEntry();
				// A key already present is overwritten, so the last metadata added wins.
				m_metadata.SetProperty((string) property.GetKey(), (string) property.GetValue());
			}
		}

		public virtual string GetDate()
		{
			return m_fields[0];
		}

		public virtual string GetTime()
		{
			return m_fields[1];
		}

		public virtual string GetServer()
		{
			return m_fields[2];
		}

		public virtual string GetThreadName()
		{
			return m_fields[3];
		}

		public virtual string GetLevel()
		{
			return m_fields[4];
		}

		public virtual string GetComponent()
		{
			return m_fields[5];
		}

		public virtual string GetLocation()
		{
			return m_fields[6];
		}

		public virtual string GetMessage()
		{
			return m_fields[7];
		}

		public virtual IOKLogMetadata GetMetadata()
		{
			return m_metadata;
		}
	}
}
