/*
 * Holds an address as a byte array plus a dotted-decimal string built once in the constructor;
 * equality and hashing both go through that string.
 */
namespace com.dalrilia.openkernel.http
{
    using com.dalrilia.openfoundation.util;

    public class OKIPAddress
    {
        private byte[] _byteAddress;
        private string _strAddress;

        public OKIPAddress(byte[] byteAddress)
        {
            this._byteAddress = byteAddress;
            XPStringBuilder builder = new XPStringBuilder();
            for (int i = 0; i < this._byteAddress.Length; i++)
            {
                if (i > 0)
                {
                    builder.Append('.');
                }
                int num2 = (this._byteAddress[i] >= 0) ? this._byteAddress[i] : (0xff + this._byteAddress[i]);
                builder.Append("" + num2);
            }
            this._strAddress = builder.ToString();
        }

        public override bool Equals(object addr)
        {
            // Matches any object whose ToString text equals this address, not only OKIPAddress
            // instances.
            return ((addr != null) && XPStringUtility.EqualsIgnoreCase(this._strAddress, addr.ToString()));
        }

        public virtual byte[] GetAddress()
        {
            // Returns the array given to the constructor itself, not a copy.
            return this._byteAddress;
        }

        public override int GetHashCode()
        {
            return this._strAddress.GetHashCode();
        }

        public override string ToString()
        {
            return this._strAddress;
        }
    }
}
