namespace com.dalrilia.openkernel.exceptions
{
    using com.dalrilia.openfoundation.util;

    /// <summary>
    /// Declares no constructors, so only the implicit parameterless one exists.
    /// </summary>
    public class OKHttpException : XPException
    {
    }
}
