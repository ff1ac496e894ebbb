/*
 * Logging exception for an invalid name, carrying only a message.
 */
namespace com.dalrilia.openkernel.log
{
    public class OKLogInvalidNameException : OKLogException
    {
        public OKLogInvalidNameException(string message) : base(message)
        {
        }
    }
}
