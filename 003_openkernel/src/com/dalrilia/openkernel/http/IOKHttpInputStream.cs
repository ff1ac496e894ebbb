/*
 * Declares reading bytes into a buffer range or as a new array, each with a timeout, plus Push,
 * Close and IsOpen.
 */
namespace com.dalrilia.openkernel.http
{
    public interface IOKHttpInputStream
    {
        int Read(byte[] arrBuffer, int iOffset, int iLength, int iTimeout);
        byte[] Read(int iTimeout);
        bool Push(byte[] arrBuffer);
        bool Close();
        bool IsOpen();
    }
}
