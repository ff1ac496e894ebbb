namespace com.dalrilia.openfoundation.util
{
    using System;
    using System.IO;
    using System.Xml;

    /// <summary> XP wrapper around an XML properties file adding a few useful
    /// methods.
    /// 
    /// </summary>
    public class XPFileProperty
    {

        //The (private) fields

        private XPHashtable properties = null;
        /// <summary>
        /// Loaded once in the constructor and rewritten from the property table on every Save, so
        /// edits to it between saves are overwritten.
        /// </summary>
        private XmlDocument dom = null;
        private static System.String PARENTNODENAME = "properties";
        private XmlElement parent = null;
        /// <summary>
        /// Fixed at construction; Save always writes back to this same path.
        /// </summary>
        private System.String xmlFilePath;

        /// <summary> Create a file property object out of the given file in the given directory.
        /// The directory is created if it does not exist; a missing file starts out empty.
        /// 
        /// </summary>
        /// <param name="fileDir">the directory holding the file
        /// </param>
        /// <param name="file_name">the name of the file
        /// </param>
        /// <throws>  XPException thrown if there is a problem
        /// </throws>
        public XPFileProperty(System.String fileDir, System.String file_name)
        {
            // Every failure here, including directory creation and XML parse errors, leaves the
            // constructor as an XPException.
            try
            {
                //If the given directory does not exist then we will create it
                if (!Directory.Exists(fileDir))
                {
                    //Create new directory
                    Directory.CreateDirectory(fileDir);
                }

                xmlFilePath = Path.Combine(fileDir, file_name);

                properties = new XPHashtable();
                dom = new XmlDocument();
                // With no resolver, DTDs and external entities referenced by the file are not
                // fetched while loading.
                dom.XmlResolver = null;

                //If the file doesn't exist, of course then we will create it
                if (!File.Exists(xmlFilePath))
                {
                    //Init with dummy <properties></properties> data
                    dom.LoadXml("<?xml version=\"1.0\" encoding=\"UTF-8\" ?><" + PARENTNODENAME + "/>");
                }
                else
                {
                    // A file that exists but is not well-formed XML makes the constructor throw;
                    // it is not treated as empty.
                    dom.Load(xmlFilePath);
                }

                // The root element's name is not checked, so any root is accepted and its children
                // become properties.
                parent = dom.DocumentElement;

                XmlNodeList children = parent.ChildNodes;
                // Only direct element children become properties. Comments, text and deeper
                // descendants are skipped. Elements that share a name are all put in document
                // order.
                for (int i = 0; i < children.Count; i++)
                {
                    XmlNode item = children.Item(i);
                    if (item.NodeType == XmlNodeType.Element)
                    {
                        // The qualified element name is the key, so a prefixed element keeps its
                        // prefix in the key.
                        System.String key = item.Name;

                        System.String val = null;
                        //If the node has children (should only have one child?) then we'll grab the
                        //first child node and cast it to a text node.  Otherwise return the empty string

                        if (item.HasChildNodes)
                        {
                            // Only the first child is read. If that child is itself an element,
                            // its Value is null and the stored value is null.
                            val = item.FirstChild.Value;
                        }
                        else
                        {
                            // An empty element yields "" rather than null.
                            val = "";
                        }

                        properties.PutElement(key, val);
                    }
                }
            }
            catch (System.Exception _e)
            {
                throw XPException.GetInstance(_e);
            }
        }



        //  ------------------------------------- Properties getters/setters/removers --------------------------------------------
        //  Functions
        //     *  getProperty()
        //     *  setProperty()
        //     *  removeProperty()
        //  -----------------------------------------------------------------------------------------------------------------------



        /// <summary> Gets the property with the specified key
        /// 
        /// </summary>
        /// <param name="key">the key for the property
        /// 
        /// </param>
        public System.String GetProperty(System.String key)
        {
            // A stored value that is not a string makes this cast throw.
            return (System.String)properties.GetElement(key);
        }

        /// <summary> Get all properties from this object as a string dictionary
        /// 
        /// </summary>
        /// <seealso cref=" XPStringDictionary">
        /// </seealso>
        public XPStringDictionary GetStringDictionary()
        {
            return new XPStringDictionary(properties);
        }

        /// <summary> Sets all the properties from a string dictionary to this object.
        /// Note that any properties set on previous invocations of this method will
        /// be discarded. Therefore, if one was to call setStringDictionary(...),
        /// do a setProperty(...), and then a getProperty(...) on the new property,
        /// that set property would not be there.
        /// </summary>
        public void SetStringDictionary(XPStringDictionary sd)
        {
            // Replaces the whole table; nothing is merged with earlier entries, and the file
            // changes only on the next Save.
            this.properties = sd.GetUnderlyingObject();
        }


        public IXPEnumerator GetKeys()
        {
            return (IXPEnumerator)properties.GetKeys();
        }

        /// <summary> Sets a new property into our file property object.
        /// 
        /// No validation is made to the values of key or value and it allows any
        /// arbitrary values to be set
        /// 
        /// </summary>
        /// <param name="key">the key for the property
        /// </param>
        /// <param name="val">the new value for the property
        /// 
        /// </param>
        /// <throws>  XPException thrown if the property cannot be set </throws>

        public void SetProperty(System.String key, System.String val)
        {
            try
            {
                // Only the in-memory table changes; the file is rewritten by Save.
                properties.PutElement(key, val);
            }
            catch (System.Exception _e)
            {
                throw XPException.GetInstance(_e);
            }
        }


        /// <summary> Remove the property specified by the key from the properties
        /// 
        /// </summary>
        /// <param name="key">the key specifying the property
        /// 
        /// </param>
        public void RemoveProperty(System.String key)
        {
            // As with SetProperty, the file keeps the entry until the next Save.
            properties.RemoveElement(key);
        }


        /// <summary>
        /// *  Clear all properties at once
        /// </summary>
        public void Clear()
        {
            properties.Clear();

            if (parent != null)
            {
                // Unlike the setters, Clear also empties the DOM root at once.
                // XmlElement.RemoveAll drops the root's attributes as well as its children.
                parent.RemoveAll();
            }
        }

        /// <summary>
        /// Rebuilds the root from the table. Element order follows key enumeration, not the
        /// original file, and comments or root attributes in the file are dropped.
        /// </summary>
        private void TransferPropertiesToDOM()
        {
            try
            {

                //Make sure that the properties hashtable isn't null
                if (properties != null)
                {
                    //Clear the contents of the parent node
                    parent.RemoveAll();

                    //Initialize our iterator
                    IXPEnumerator i = properties.GetKeys();
                    while (i.MoveNext())
                    {
                        System.String key = (System.String)i.GetCurrent();
                        // The key becomes an element name, so it must be a valid XML name; a key
                        // such as "my key" throws here and Save fails.
                        XmlNode node = dom.CreateNode(XmlNodeType.Element, key, "");
                        // InnerText stores the value as escaped text, so values containing '<' or
                        // '&' round-trip.
                        node.InnerText = (System.String)properties.GetElement(key); ;
                        parent.AppendChild(node);
                    }
                }
            }
            catch (System.Exception _e)
            {
                throw XPException.GetInstance(_e);
            }
        }



        /// <summary> Writes the contents of this object out to the underlying file.
        /// 
        /// If the given file is not valid (for example, individual directory doesn't exist)
        /// the exception is thrown.
        /// 
        /// </summary>
        /// <throws>  XPException if there was a problem writing the file out </throws>
        public void Save()
        {
            try
            {
                //Copy the contents of our local properties to the correct DOM node and then commit it to the filesystem.
                TransferPropertiesToDOM();
                // Writes to the path fixed in the constructor; Save fails if that directory has
                // since been removed.
                dom.Save(xmlFilePath);
            }
            catch (System.Exception _e)
            {
                throw XPException.GetInstance(_e);
            }
        }
    }
}
