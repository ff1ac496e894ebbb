using System;

namespace com.dalrilia.openkernel.sharedcache.serialization
{
    /// <summary>
    /// IOKSerializer encodes cached values for transport within the cluster and decodes them again.
    /// </summary>
    public interface IOKSerializer
    {
        /// <summary>
        /// converts the specified value to bytes
        /// </summary>
        /// <param name="val">the value to convert</param>
        /// <returns>the encoded value</returns>
        Byte[] Serialize(Object val);

        /// <summary>
        /// converts the specified bytes back to a value
        /// </summary>
        /// <param name="val">the encoded value</param>
        /// <returns>the decoded value</returns>
        Object Deserialize(Byte[] val);
    }
}
