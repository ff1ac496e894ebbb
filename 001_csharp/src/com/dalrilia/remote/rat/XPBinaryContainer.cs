namespace com.dalrilia.remote.rat
{
    using XPInputStream = com.dalrilia.openfoundation.io.XPInputStream;
    using XPFile = com.dalrilia.openfoundation.io.XPFile;
    using XPFileInputStream = com.dalrilia.openfoundation.io.XPFileInputStream;
    using XPException = com.dalrilia.openfoundation.util.XPException;
    using XPNullPointerException = com.dalrilia.openfoundation.util.XPNullPointerException;
    using XPIllegalStateException = com.dalrilia.openfoundation.util.XPIllegalStateException;
    /// <summary>
    /// Each constructor sets exactly one of inStream and file and rejects null for it, so isFile
    /// tells which source backs the container.
    /// </summary>
    public class XPBinaryContainer
    {
        internal string name;
        internal string contentType;
        internal XPInputStream inStream;
        internal XPFile file;
        /// <summary>
        /// Always throws, so a container cannot be built without a source.
        /// </summary>
        public XPBinaryContainer()
        {
            throw new XPException("Cannot create an empty container.");
        }
        public XPBinaryContainer(XPInputStream inStream) : this(null, "*/*", inStream)
        {
        }
        public XPBinaryContainer(string name, string contentType, XPInputStream inStream)
        {
            if (inStream == null)
                throw new XPNullPointerException("inStream cannot be null.");
            this.name = name;
            this.contentType = contentType;
            this.inStream = inStream;
        }
        public XPBinaryContainer(XPFile file) : this(null, null, file)
        {
        }
        public XPBinaryContainer(string name, string contentType, XPFile file)
        {
            if (file == null)
                throw new XPNullPointerException("file cannot be null.");
            this.name = name;
            this.contentType = contentType;
            this.file = file;
        }
        public virtual string getName()
        {
            return name;
        }
        public virtual string getContentType()
        {
            return contentType;
        }
        public virtual bool isFile()
        {
            return !(file == null);
        }
        public virtual XPFile retrieveFile()
        {
            return file;
        }
        /// <summary>
        /// A file-backed container opens a new stream on every call, while a stream-backed one
        /// returns the same instance each time.
        /// </summary>
        public virtual XPInputStream retrieveInputStream()
        {
            if (inStream == null)
            {
                if (file == null)
                    throw new XPIllegalStateException("This container can only be used to read data.");
                else
                    return new XPFileInputStream(file.GetFullPath());
            }
            else
                return inStream;
        }
    }
}
