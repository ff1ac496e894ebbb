/*
 * Presents a byte array as a window given by a start index and a length, without copying the
 * array; the length can be changed, or reset to cover the whole array.
 */
namespace com.dalrilia.openkernel.http
{
    using com.dalrilia.openfoundation.util;

    public class OKBuffer
    {
        private byte[] _arrData;
        private int _startIndex;
        private int _length;
        private int _capacity;

        private OKBuffer()
        {
        }

        private OKBuffer(byte[] arrData, int startIndex, int length)
        {
            // Rejects a window that runs past the end of the array: for a 10-byte array, start 4
            // with length 6 is accepted, and length 7 throws.
            if (arrData.Length < (startIndex + length))
            {
                throw new XPIllegalArgumentException();
            }
            this._arrData = arrData;
            this._startIndex = startIndex;
            this._length = length;
            // Capacity is the full array length, which reset restores as the length.
            this._capacity = arrData.Length;
        }

        public static OKBuffer wrap(byte[] arrData)
        {
            return new OKBuffer(arrData, 0, arrData.Length);
        }

        public static OKBuffer wrap(byte[] arrData, int iStart, int iLength)
        {
            return new OKBuffer(arrData, iStart, iLength);
        }

        public virtual int SetLength(int iNewLength)
        {
            this._length = iNewLength;
            return this._length;
        }

        public virtual int GetStartIndex()
        {
            return this._startIndex;
        }

        public virtual int GetLength()
        {
            return this._length;
        }

        public virtual byte[] GetData()
        {
            // Returns the wrapped array itself, so writes through it are seen by every holder of
            // that array.
            return this._arrData;
        }

        public virtual void reset()
        {
            this._startIndex = 0;
            // Makes the window span the whole array again, starting at index 0.
            this._length = this._capacity;
        }
    }
}
