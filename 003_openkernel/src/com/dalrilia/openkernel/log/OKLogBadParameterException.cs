/*
 * Parameter error for the logging module, built from a message and typed as
 * OKInvalidParamException.
 */
namespace com.dalrilia.openkernel.log
{
    using com.dalrilia.openkernel.exceptions;

    public class OKLogBadParameterException : OKInvalidParamException
    {
        public OKLogBadParameterException(string message) : base(message)
        {
        }
    }
}
