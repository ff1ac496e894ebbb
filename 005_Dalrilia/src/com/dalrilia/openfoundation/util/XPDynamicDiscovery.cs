namespace com.dalrilia.openfoundation.util
{
    using System;
    using System.Collections;
    using System.IO;
    using System.Reflection;
    using System.Xml;


    using System.Runtime.CompilerServices;

    /// <summary>
    /// XPDynamicDiscovery allows the application to dynamically load components.
    /// 
    /// It provides the code in order to dynamically load these classes through its GetInstancesFromLib(...),
    /// GetInstancesFromXML(...) and GetObject(...) methods. 
    /// </summary>
    public sealed class XPDynamicDiscovery
    {
        public XPDynamicDiscovery()
        {
        }

        /// <summary>
        /// Returns an array with instances of all classes implementing the given interfaceName from the assembly classesAssemblyName.
        /// 
        /// For example: GetInstancesFromLib(null, "lib", "mylib", "IFready") may return an array with instances of class Foo and class Bar
        /// because IFready is implemented by Foo and Bar.
        /// 
        /// </summary>
        /// <param name="pathName">not used; the assemblies are loaded by name from the running directory</param>
        /// <param name="interfaceAssemblyName">a valid assembly name that has the interface for which the assembly UI is needed e.g. lib </param>
        /// <param name="classesAssemblyName">a valid assembly name that has the classes that implement the interface for which the UI is needed e.g. theme  </param>
        /// <param name="interfaceName">the full name for the interface to be instantiated e.g. IFAssemblyBuilder </param>
        /// <returns>array with instances of any classes in the library that implement the interface</returns>
        public static object[] GetInstancesFromLib(string pathName, string interfaceAssemblyName, string classesAssemblyName, string interfaceName)
        {
            // The guards run outside the try, so bad arguments reach the caller as
            // XPIllegalArgumentException without being rewrapped.
            guardStringArgNotEmptyOrNull("interfaceAssemblyName", interfaceAssemblyName);
            guardStringArgNotEmptyOrNull("classesAssemblyName", classesAssemblyName);
            guardStringArgIsDotQualifiedIdent("interfaceName", interfaceName);
            try
            {
                // create new empty result array
                object[] implementingInstances = new object[0];

                //get the current environment and app domains:
                AppDomain currentApp = AppDomain.CurrentDomain;

                // load assembly into appDomain - it will look by default in the running directory ( /bin for ASP.NET apps)
                Assembly classesAssembly = currentApp.Load(classesAssemblyName);
                Assembly interfaceAssembly = currentApp.Load(interfaceAssemblyName); // load assembly into appDomain - it will look by default in the running directory ( /bin for ASP.NET apps)

                // GetTypes throws ReflectionTypeLoadException if any type in the assembly cannot
                // be loaded. That aborts the whole call through the catch below.
                Type[] classes = classesAssembly.GetTypes();
                Type interfaceType = interfaceAssembly.GetType(interfaceName);
                // If the interface name is not found, the result is an empty array rather than an
                // error.
                if (interfaceType == null)
                {
                    return implementingInstances;
                }
                ArrayList listOfObjects = new ArrayList();
                bool isActualClass = false;
                bool classImplementsTheInterface = false;
                for (int n = 0; n < classes.Length; n++)
                {
                    Type type = classes[n];

                    // check if it is a class, if not continue
                    isActualClass = !(type.IsInterface || type.IsAbstract);

                    //1. if we have in-heritance we check if the class subclasses the interface:
                    if (isActualClass == true && type.IsSubclassOf(interfaceType))
                    {
                        // IsSubclassOf matches only base classes, never interfaces, so this branch
                        // handles an interfaceType that is a class. Activator.CreateInstance needs
                        // a public parameterless constructor, and one failure aborts the whole
                        // call.
                        object instance = Activator.CreateInstance(type);
                        listOfObjects.Add(instance);

                    }
                    else if (isActualClass)
                    {
                        //2. if we have implementing the interface we check if it's implemented by the given class:
                        Type[] implementedInterfaces = type.GetInterfaces();

                        // GetInterfaces lists each interface once, so a matching class is
                        // instantiated only once here.
                        for (int i = 0, length = implementedInterfaces.Length; i < length; i++)
                        {
                            classImplementsTheInterface = interfaceType.Equals(implementedInterfaces[i]);
                            if (classImplementsTheInterface && !type.IsAbstract)
                            {
                                object instance = Activator.CreateInstance(type);
                                listOfObjects.Add(instance);
                            }
                        }
                    }
                }
                // Instances appear in the order the types come back from GetTypes.
                implementingInstances = listOfObjects.ToArray();
                return implementingInstances;
            }
            catch (Exception ex)
            {
                throw XPException.GetInstance(XPException.ExceptionToString(ex), ex);
            }
        }

        private static void guardStringArgNotEmptyOrNull(String strArgName, String strArgValue)
        {
            if (strArgValue == null)
            {
                throw new XPIllegalArgumentException("GetInstancesFromLib: argument " + strArgName + " was null.");
            }
            else if (strArgValue.Length == 0)
            {
                throw new XPIllegalArgumentException("GetInstancesFromLib: argument " + strArgName + " was empty string.");
            }
        }
        private static void guardStringArgIsDotQualifiedIdent(String strArgName, String strArgValue)
        {
            guardStringArgNotEmptyOrNull(strArgName, strArgValue);
            if (!XPRegex.IsMatch(strArgValue, "(([a-zA-Z0-9_]+).)*([a-zA-Z0-9_]+)"))
            {
                throw new XPIllegalArgumentException("GetInstancesFromLib: argument " + strArgName + "=\"" + strArgValue + "\" must be a dot-qualified identifier");
            }
        }


        ///<summary>
        /// Returns an array with all of the object instances from the given xml file which have their class, interface, and interface dll specified and 
        /// that reside in the given assembly folder. 
        /// The array is empty if any of the listed classes cannot be found.
        /// 
        /// XML format:
        /// 
        /// each value is read from the first attribute of its element:
        /// &lt;info>
        /// &lt;classes>
        /// &lt;class name="class name goes here"/> ...
        /// &lt;/classes>
        /// &lt;classprefix name="optional namespace of the classes"/>
        /// &lt;interface name="interface name goes here"/>
        /// &lt;interfaceprefix name="optional namespace of the interface"/>
        /// &lt;interfaceassembly name="assembly name goes here"/>
        /// &lt;/info>
        ///
        /// </summary>
        /// <param name="_strXMLFilePath">the full path of the XML file to be parsed</param>
        /// <param name="_strAssemblyFolderPath">the full path to the folder containing the assemblies to be examined</param>
        /// <returns>an array of object instances</returns>
        public static object[] GetInstancesFromXML(string _strXMLFilePath, string _strAssemblyFolderPath)
        {
            // The folder is checked before the XML is parsed, so a bad folder is reported even
            // when the XML file is bad too.
            if (_strAssemblyFolderPath == null)
            {
                throw new XPIllegalArgumentException("XPDynamicDiscovery.GetInstancesFromXML: null string given as assembly folder");
            }
            if ("".Equals(_strAssemblyFolderPath))
            {
                throw new XPIllegalArgumentException("XPDynamicDiscovery.GetInstancesFromXML: empty string given as assembly folder");
            }
            if (!Directory.Exists(_strAssemblyFolderPath))
            {
                throw new com.dalrilia.openfoundation.io.XPIOException("XPDynamicDiscovery.GetInstancesFromXML: could not find assembly folder " + _strAssemblyFolderPath);
            }

            // load XML file

            XmlDocument xmlDoc = null;
            try
            {
                xmlDoc = LoadXMLFile(_strXMLFilePath);
            }
            catch (Exception _e)
            {
                throw XPException.GetInstance("XPDynamicDiscovery.GetInstancesFromXML: could not load " + _strXMLFilePath + ":", _e);
            }

            // get root
            XmlElement rootNode = xmlDoc.DocumentElement;
            XmlNodeList rootChildren = rootNode.ChildNodes;

            XmlNodeList lstOfClasses = null;
            XmlNodeList lstOfInterfaces = null;
            XmlNodeList lstOfClassprefix = null;
            XmlNodeList lstOfInterfaceprefix = null;
            XmlNodeList lstOfInterfaceAssembly = null;

            string interfaceName = null;
            string interfaceAssemblyName = null;
            string classprefixName = null;
            string interfaceprefixName = null;

            // get tag information and check for proper form.

            try
            {
                lstOfClasses = xmlDoc.GetElementsByTagName("class");
                lstOfInterfaces = xmlDoc.GetElementsByTagName("interface");
                lstOfClassprefix = xmlDoc.GetElementsByTagName("classprefix");
                lstOfInterfaceprefix = xmlDoc.GetElementsByTagName("interfaceprefix");
                lstOfInterfaceAssembly = xmlDoc.GetElementsByTagName("interfaceassembly");
                // Required elements are read by position: the first matching element, then its
                // first attribute, whatever that attribute's name is. A missing element or
                // attribute gives null, and dereferencing it throws, which the catch reports as a
                // format error.
                interfaceName = ((XmlAttribute)((XmlElement)lstOfInterfaces.Item(0)).Attributes.Item(0)).Value;
                // The prefix elements are optional. With none, the name is used without a leading
                // dot.
                classprefixName = (lstOfClassprefix.Count == 0) ? null :
                    ((XmlAttribute)((XmlElement)lstOfClassprefix.Item(0)).Attributes.Item(0)).Value;
                interfaceprefixName = (lstOfInterfaceprefix.Count == 0) ? null :
                    ((XmlAttribute)((XmlElement)lstOfInterfaceprefix.Item(0)).Attributes.Item(0)).Value;
                interfaceAssemblyName = ((XmlAttribute)((XmlElement)lstOfInterfaceAssembly.Item(0)).Attributes.Item(0)).Value;
            }
            catch (Exception _e)
            {
                throw XPException.GetInstance("XPDynamicDiscovery failed to find all needed information in the xml file: "
                    + _strXMLFilePath + ". Please make sure that the file is formatted correctly. (" +
                    _e.GetType().ToString() + ": " + _e.Message + ")", _e);
            }

            // Make sure that we can load the interface used for all of our classes.

            String interfaceFullName = "";
            AppDomain currentApp = null;
            try
            {
                // Load up the interface. 
                interfaceFullName = ((interfaceprefixName == null) ? "" : interfaceprefixName + ".") + interfaceName;
                currentApp = AppDomain.CurrentDomain;
                // This step only proves that the interface assembly loads by name. A failure here
                // aborts before any folder assembly is loaded.
                Assembly theLoadedAssembly = currentApp.Load(interfaceAssemblyName); // load assembly into appDomain - it will look by default in the running directory ( /bin for ASP.NET apps)
                Type theInterface = theLoadedAssembly.GetType(interfaceFullName);
            }
            catch (Exception _e)
            {
                throw XPException.GetInstance("XPDynamic discovery failed to load assembly containing interface: " + interfaceFullName + ".", _e);
            }

            // Now create the classes that implement the interface from the rest of the assemblies.

            bool goodClassesAreFound = true;
            ArrayList listOfObjects = new ArrayList();

            // get all assemblies from the directory
            string[] allDlls = Directory.GetFiles(_strAssemblyFolderPath, "*.dll");
            // Files are gathered by extension and concatenated in the order dll, exe, netmodule.
            // For example, 2 dlls and 1 exe give 3 entries with the exe at index 2.
            string[] allExes = Directory.GetFiles(_strAssemblyFolderPath, "*.exe");
            string[] allNetmodules = Directory.GetFiles(_strAssemblyFolderPath, "*.netmodule");
            int lenDll = allDlls.Length;
            int lenExe = allExes.Length;
            int lenNet = allNetmodules.Length;
            string[] allAssemblies = new string[lenDll + lenExe + lenNet];
            allDlls.CopyTo(allAssemblies, 0);
            allExes.CopyTo(allAssemblies, lenDll);
            allNetmodules.CopyTo(allAssemblies, lenDll + lenExe);

            Assembly[] loadedAssemblies = new Assembly[allAssemblies.Length];

            try
            {
                // load all the assemblies so that we can activate the class instances inside them.
                for (int i = 0; i < allAssemblies.Length; i++)
                {
                    // Any file that cannot be loaded aborts the whole call. A folder with no
                    // matching files leaves the array empty, and then no class can be found.
                    loadedAssemblies[i] = Assembly.LoadFrom(allAssemblies[i]);    // load assembly into appDomain from the file found in the given assembly folder
                }
            }
            catch (Exception _e)
            {
                throw XPException.GetInstance("XPDynamicDiscovery failed to load all assemblies in this directory: " + _strAssemblyFolderPath + "\n" + XPException.ExceptionToString(_e), _e);
            }

            // iterate the classes to find the class names along with their prefixes
            // add each class that is found to the list
            try
            {
                for (int i = 0; i < lstOfClasses.Count; i++)
                {
                    XmlNode currentNode = lstOfClasses.Item(i);
                    if (currentNode.Attributes != null)
                    {
                        // A class element with no attributes gives null here. Dereferencing it
                        // throws, and the catch below reports it.
                        string className = ((XmlAttribute)currentNode.Attributes.Item(0)).Value;
                        // For example, prefix "a.b" and class "C" give "a.b.C".
                        string fullClassName = ((classprefixName == null) ? "" : classprefixName + ".") + className;
                        object currentClass = GetClass(fullClassName, loadedAssemblies);
                        if (currentClass != null)
                        {
                            listOfObjects.Add(currentClass);
                        }
                        else
                        {
                            // One missing class makes the result empty, but classes found before
                            // and after it are still instantiated.
                            goodClassesAreFound = false;
                        }
                    }
                }
            }
            catch (Exception _e)
            {
                throw XPException.GetInstance("XPDynamic discovery encountered a serious error.", _e);
            }
            if (goodClassesAreFound)
                return (System.Object[])listOfObjects.ToArray();
            else
                return new object[0];
        }

        /// <summary>
        /// Create an object using .net's reflection package
        /// </summary>
        /// <param name="fullyQualifiedClassName">a full name of class i.e. namespace.classname</param>
        /// <param name="assemblyName">the full name of the assembly that has the class</param>
        /// <returns>a new instance of the class</returns>
        public static object GetObject(string fullyQualifiedClassName, string assemblyName)
        {
            guardStringArgNotEmptyOrNull("fullyQualifiedClassName", fullyQualifiedClassName);
            guardStringArgNotEmptyOrNull("assemblyName", assemblyName);

            try
            {
                Object theObjectToReturn;
                //get the current environment and app domains:
                AppDomain currentApp = AppDomain.CurrentDomain;

                Assembly asm = null;
                try
                {
                    // Loading by name is tried first. Only FileNotFoundException falls back to
                    // loading from a file; any other load error goes to the outer catch.
                    asm = currentApp.Load(assemblyName);
                }
                catch (FileNotFoundException)
                {
                    //Attempt to load the file directly since it wasn't found in it's usual place
                    //Unfortunately this logic prevents loading by strong assembly name
                    //because strong assembly names include commas
                    //and we need to check for the presence of ".dll"
                    //so that we can "LoadFrom()"
                    if ((!assemblyName.ToLower().EndsWith(".exe")) && (!assemblyName.ToLower().EndsWith(".dll")))
                    {
                        // For example, "mylib" becomes "mylib.dll". A relative path is resolved by
                        // LoadFrom against the current directory.
                        assemblyName = assemblyName + ".dll";
                    }
                    asm = System.Reflection.Assembly.LoadFrom(assemblyName);
                }

                Boolean throwOnError = true; Boolean ignoreCase = true;
                // With throwOnError set, a missing type throws TypeLoadException instead of
                // returning null. The name match ignores case.
                Type theType = asm.GetType(fullyQualifiedClassName, throwOnError, ignoreCase);
                theObjectToReturn = Activator.CreateInstance(theType);
                return theObjectToReturn;
            }
            catch (Exception e)
            {
                throw XPException.GetInstance("XPDynamicDiscovery.GetObject failed: " +
                    e.GetType().FullName + ": " + e.Message, e);
            }
        }

        private static XmlDocument LoadXMLFile(string pathName)
        {
            //Create the new XmlDocument
            XmlDocument xmlDoc = new XmlDocument();

            //Open the path as an xml text reader
            XmlTextReader rdr = new XmlTextReader(pathName);
            // With no resolver, DTDs or entities that point at external resources are not fetched
            // while parsing.
            rdr.XmlResolver = null;

            //Strip out all of the whitespace before loading into the xml text
            //reader in the case that we're currently loading the configuraiton
            //file
            rdr.WhitespaceHandling = WhitespaceHandling.None;

            // load into the Xml document
            xmlDoc.Load(rdr);
            return xmlDoc;
        }

        /*
        *	Creates an instance of the first class with the given name found in the given assemblies.
        */
        private static Object GetClass(string strFullClassName, Assembly[] loadedAssemblies)
        {
            // Assemblies are searched in the order they were loaded, and the first one that
            // defines the name wins. GetType returns null when the type is absent.
            for (int i = 0; i < loadedAssemblies.Length; i++)
            {
                Assembly currentAssembly = loadedAssemblies[i];
                Type classType = null;
                try
                {
                    classType = currentAssembly.GetType(strFullClassName);	// try to load a class inside this assembly with the given path
                }
                catch
                {
                    // squelch -- we rely on classType being null and checking that.
                }
                if (classType != null)
                {
                    try
                    {
                        // A type that is found but cannot be instantiated throws instead of
                        // returning null. That stops the search, and the caller's catch aborts the
                        // whole discovery.
                        return Activator.CreateInstance(classType);
                    }
                    catch (Exception e)
                    {
                        throw XPException.GetInstance(e);
                    }
                }
            }
            return null;
        }
    }
}
