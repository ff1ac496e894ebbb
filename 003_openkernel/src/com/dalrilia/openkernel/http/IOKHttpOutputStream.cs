/*
 * Declares writing bytes by range or as whole arrays through Put or Push, with Close, IsOpen and a
 * buffered byte count.
 */
namespace com.dalrilia.openkernel.http
{
    public interface IOKHttpOutputStream
    {
        int Write(byte[] arrBuffer, int iOffset, int iLength);
        bool Put(byte[] arrBuffer);
        bool Push(byte[] arrBuffer);

        bool Close();
        bool IsOpen();
        int GetStreamBytesBuffered();
    }
}
