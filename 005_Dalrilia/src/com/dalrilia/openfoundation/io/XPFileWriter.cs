namespace com.dalrilia.openfoundation.io
{
    using System.IO;

    /// <summary>
    /// Writes a XPFile object with a built-in System.IO.FileStream (StreamWriter)
    /// </summary>
    public class XPFileWriter : XPOutputStreamWriter
    {
        /// <summary>  Constructor to create a XPFileWriter object from the file given.
        /// 
        /// </summary>
        public XPFileWriter(System.IO.StreamWriter streamWriter)
            : base(streamWriter)
        {
        }
    }
}
