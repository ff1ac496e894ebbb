namespace com.dalrilia.openfoundation.util
{
/// <summary>
/// An interface used to implement a thread.
/// </summary>
public interface IXPRunnable
{
    /// <summary>
    /// When implemented this is the body of the thread (the "main loop").
    /// </summary>
    void run();
}
}
