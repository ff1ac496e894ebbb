using System;
using System.Reflection;
using com.dalrilia.openfoundation.reflect;
using com.dalrilia.openfoundation.io;

namespace com.dalrilia.openfoundation.util
{
    /// <summary>
    /// <para>This corresponds closely to java.lang.Class in J2SE.</para>
    /// <para>In order to ensure compatibility between classes in openfoundation_java.jar and openfoundation_dotnet.dll, 
    /// XPType must be used in those method that take Class as a parameter, for example XPReflection.newInstance(Object,Class) 
    /// Thus, we can ensure that XPReflection.newInstance(Object,Class) maintains binary compatibility between 
    /// openfoundation_java.jar and openfoundation_dotnet.dll.
    /// </para>
    /// </summary>
    public class XPType
    {
        /// <summary>
        /// XPType for boolean
        /// </summary>
        public readonly static XPType BOOLEAN = new XPType(typeof(bool));
        /// <summary>
        /// XPType for int
        /// </summary>
        public readonly static XPType INTEGER = new XPType(typeof(int));
        /// <summary>
        /// XPType for short
        /// </summary>
        public readonly static XPType SHORT = new XPType(typeof(Int16));
        /// <summary>
        /// XPType for long
        /// </summary>
        public readonly static XPType LONG = new XPType(typeof(long));
        /// <summary>
        /// XPType for float
        /// </summary>
        public readonly static XPType FLOAT = new XPType(typeof(float));
        /// <summary>
        /// XPType for double
        /// </summary>
        public readonly static XPType DOUBLE = new XPType(typeof(double));
        /// <summary>
        /// XPType for char
        /// </summary>
        public readonly static XPType CHAR = new XPType(typeof(char));
        /// <summary>
        /// XPType for byte
        /// </summary>
        public readonly static XPType BYTE = new XPType(typeof(byte));
        /// <summary>
        /// XPType for void
        /// </summary>
        public readonly static XPType VOID = new XPType(typeof(void));

        private System.Type type;
        /// <summary>
        /// Constructs a new instance of XPType.
        /// </summary>
        /// <param name="type">The underlying type contained by this XPType</param>
        public XPType(System.Type type)
        {
            // There is no null check. A null type is accepted here and fails on the first member
            // that reads it.
            this.type = type;
        }

        /// <summary>
        /// Returns the type for the specified fully qualified name
        /// <para>Equivalent to JDK1.6 Class.forName(String)</para>
        /// </summary>
        /// <param name="fullName">Classname of class to load</param>
        /// <returns>The XPType for the named class</returns>
        public static XPType GetType(String fullName)
        {
            XPType classToReturn = null;
            System.Type type = null;

            // if no assembly name is given, then try to find the class in the calling assembly.
            if (fullName.IndexOf(",") == -1)
            {
                try
                {
                    // Only runs when the name has no comma, that is, no assembly qualifier.
                    // Assembly.GetType returns null rather than throwing when the type is absent,
                    // so the lookup below still gets a turn.
                    type = System.Reflection.Assembly.GetCallingAssembly().GetType(fullName);
                }
                catch (Exception ex)
                {
                    throw XPException.GetInstance(ex);
                }
            }

            if (type == null)
            {
                try
                {
                    // get the type given the classname and the assembly name (which must appear in the fullName)
                    // or given solely the classname and the type must appear in the mscorlib.dll library (ie.
                    // int32 (as in .NET for example); corresponds to "int" in Java).
                    type = System.Type.GetType(fullName);
                }
                catch (Exception ex)
                {
                    throw XPException.GetInstance(ex);
                }
            }

            if (type != null)
            {
                // if we found the type, then return a new XPType
                classToReturn = new XPType(type);
            }
            else
            {
                // Both lookups returning null ends up here. Lookup failures inside the try blocks
                // are instead passed through XPException.GetInstance.
                throw new XPClassNotFoundException("Class with the name " + fullName + " can not be located");
            }
            return classToReturn;
        }

        /// <summary>
		/// Returns a new instance of the XPType.
		/// </summary>
		/// <returns>A new instance of the underlying type</returns>
		public Object CreateInstance()
		{
			Object ret_value = null;

			try
			{
				// AppDomain.CreateInstance resolves the type again by its assembly and type names
				// and uses the parameterless constructor. Unwrap takes the object out of the
				// returned ObjectHandle.
				ret_value = System.AppDomain.CurrentDomain.CreateInstance(this.type.Assembly.FullName, this.type.FullName).Unwrap();
			}
			catch (Exception ex)
			{
                throw XPException.GetInstance(ex);
			}

			return ret_value;
		}

        /// <summary>
        /// Returns the fully qualified name of the specified type.
        /// <para>The fully qualified name of the specified type (includes all namespaces. For example, the class com.dalrilia.openfoundation.XPReflection returns "com.dalrilia.openfoundation.XPReflection").</para>
        /// <para>Corresponds to <code>Class.getName()</code> in J2SE.</para>
        /// </summary>
        /// <returns>The fully qualified name</returns>
        static public String GetName(System.Type sysType)
        {
            return sysType.FullName;
        }

        /// <summary>
        /// Returns the fully qualified name of the specified type.
        /// <para>The fully qualified name of the class (includes all namespaces. For example, the class com.dalrilia.openfoundation.XPReflection returns "com.dalrilia.openfoundation.XPReflection").</para>
        /// <para>Corresponds to <code>XPType.getName()</code> in J2SE.</para>
        /// </summary>
        /// <returns>The fully qualified name</returns>
        public String GetName()
        {
            return this.type.FullName;
        }

        /// <summary>
		/// Returns the reflection equivalent of Class.getConstructor(Class[]).
		/// </summary>
		/// <param name="constructorArgs">The parameter types of the constructor for which a XPConstructor object is required.</param>
		/// <returns>The matching constructor</returns>
		public XPConstructor GetConstructor(XPType[] constructorArgs)
		{
			System.Type[] types = null;
			if (constructorArgs != null)
			{
				types = new Type[constructorArgs.Length];
				for (int idx = 0; idx < constructorArgs.Length; idx++)
				{
					// A null element in constructorArgs fails here. This is outside the try, so
					// that exception is not passed through XPException.GetInstance.
					types[idx] = constructorArgs[idx].type;
				}
			}
			else
			{
				// A null argument list is treated as empty, so this looks up the parameterless
				// constructor.
				types = new Type[0];
			}

			try
			{
				System.Reflection.ConstructorInfo constructor = this.type.GetConstructor(types);
                if (constructor == null)
                {
                    // This throw is inside the try, so callers receive whatever
                    // XPException.GetInstance makes of it.
                    throw new XPNoSuchMethodException("method not found");
                }
                else
                {
                    return new XPConstructor(constructor);
                }
			}
			catch (Exception ex)
			{
                throw XPException.GetInstance(ex);
			}
		}

        /// <summary>
        /// Determines if the specified Member is accessible.
        /// <para>Equivalent to J2SE <code>java.lang.reflect.Class.isPublic()</code></para>
        /// </summary>
        /// <returns>true if this class is public and false otherwise</returns>
        public bool IsPublic()
		{
			// Type.IsPublic is false for nested types, even public ones, because those report
			// IsNestedPublic instead.
			return this.type.IsPublic;
		}

		/// <summary>
		/// Returns an XPType for the type this type extends, or null if there is none.
		/// </summary>
		/// <returns>The base type, or null</returns>
		public XPType GetBaseType()
		{
			// BaseType is null for System.Object and for interfaces.
			System.Type baseType = this.type.BaseType;
            if (baseType == null)
            {
                return null;
            }
            else
            {
                return new XPType(this.type.BaseType);
            }
		}

        /// <summary>
        /// Determines if an instance of the specified Type can be assigned to this Type.
        /// </summary>
        /// <param name="thetype">The type to compare.</param>
        /// <returns>true if the current Type is in the inheritance hierarchy of the object represented by the specified Type, otherwise false.</returns>
        /// <remarks>Corresponds to java.lang.Class.isAssignableFrom(Class).</remarks>
        public bool IsAssignableFrom(XPType thetype)
		{
			// The argument's wrapped type is read directly, so a null thetype throws here.
			return this.type.IsAssignableFrom(thetype.type);
		}

		/// <summary>
		/// Returns an XPMethod array corresponding to Class.getMethods() in J2SE
		/// </summary>
		/// <returns>The methods of the type, without those defined in System.Object</returns>
		public XPMethod[] GetMethods()
		{
			// FlattenHierarchy adds public and protected static methods of base classes. Inherited
			// instance methods come back too, except those private to a base class.
			System.Reflection.MethodInfo[] methods = this.type.GetMethods((System.Reflection.BindingFlags) (BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Static | BindingFlags.FlattenHierarchy));

			XPArrayList al_methods = new XPArrayList(methods.Length);
			foreach (System.Reflection.MethodInfo method in methods)
			{
				// skip methods that are defined in System.Object.
				if (method.DeclaringType == typeof(System.Object))
				{
					continue;
				}
				
				al_methods.Add(new XPMethod(method));
			}
	
            XPMethod[] retArray = new XPMethod[al_methods.GetSize()];
			al_methods.ToArray(retArray);
			return retArray;
		}

		/// <summary>
		/// Returns a XPMethod object if this class or one of its base classes implements the method and throws otherwise.
		/// </summary>
		/// <param name="name">The name of the method to look for.</param>
		/// <param name="methodArgs"> The parameters that are wanted for this method.</param>
		/// <returns>The matching method</returns>
		public XPMethod GetMethod(String name, XPType[] methodArgs)
		{
			// Convert XPType[] to System.Type[]
			Type[] types = null;
			if (methodArgs != null)
			{
				types = new Type[methodArgs.Length];
				for (int idx = 0; idx < methodArgs.Length; idx++)
				{
					types[idx] = methodArgs[idx].type;
				}
			}
			else
			{
				types = new Type[0];
			}

			try
			{
				// Walking the base chain lets private methods of base classes be found. A single
				// GetMethod call on this type would not return those.
				MethodInfo method = GetMethodFromTypeOrSuperclass(name, types);
                if (method == null)
                {
                    // This throw is inside the try, so callers receive whatever
                    // XPException.GetInstance makes of it.
                    throw new XPNoSuchMethodException("method not found");
                }
                else
                {
                    return new XPMethod(method);
                }
			}
			catch (Exception ex)
			{
                throw XPException.GetInstance(ex);
			}
		}

		/// <summary>
		/// Gets the methods declared for the object (not through inheritance or the Object class).
		/// </summary>
		/// <returns>The declared methods</returns>
		public XPMethod[] GetDeclaredMethods()
		{
			// DeclaredOnly excludes anything inherited, including System.Object's methods, so no
			// filtering is needed here, unlike GetMethods.
			System.Reflection.MethodInfo[] methods = this.type.GetMethods((System.Reflection.BindingFlags) (BindingFlags.DeclaredOnly | BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance));

			XPMethod [] retArray = new XPMethod[methods.Length];
			for (int idx = 0; idx < methods.Length; idx++)
			{
				retArray[idx] = new XPMethod(methods[idx]);
			}

			return retArray;
		}

		/// <summary>
		/// Returns a XPMethod object if this class declares the method and throws otherwise.
		/// </summary>
		/// <param name="name">The name of the method to look for.</param>
		/// <param name="methodArgs">The parameters that are wanted for this method.</param>
		/// <returns>The matching method</returns>
		public XPMethod GetDeclaredMethod(String name, XPType [] methodArgs)
		{
			// Convert XPType[] to System.Type[]
			Type[] types = null;
			if (methodArgs != null)
			{
				types = new Type[methodArgs.Length];
				for (int idx = 0; idx < methodArgs.Length; idx++)
				{
					types[idx] = methodArgs[idx].type;
				}
			}
			else
			{
				types = new Type[0];
			}

			try
			{
				// DeclaredOnly means a method inherited from a base class is not found and leads
				// to the not-found exception. Use GetMethod for those.
				MethodInfo method = this.type.GetMethod(name, (System.Reflection.BindingFlags) (BindingFlags.DeclaredOnly | BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance), null, CallingConventions.Any, types, null);
                if (method == null)
                {
                    throw new XPNoSuchMethodException("method not found");
                }
                else
                {
                    return new XPMethod(method);
                }
			}
			catch (Exception ex)
			{
                throw XPException.GetInstance(ex);
			}
		}

		/// <summary>
		/// Returns a method in the type or its base class with the specified method name and paraemter list.
		/// </summary>
		/// <param name="methodName">Name of method.</param>
		/// <param name="parameters">Parameter list for method in the parameter order.</param>
		/// <returns>The method found, or null</returns>
		private MethodInfo GetMethodFromTypeOrSuperclass(String methodName, Type[] parameters)
		{
			// First take the type of the class of the object
			Type myType = this.type;
			// The search runs from this type upward, and the first declaring type that matches
			// wins. A method declared in a subclass therefore hides a base declaration with the
			// same signature. The loop ends after System.Object, whose BaseType is null.
			MethodInfo methodToInvoke = null;

			// While we are not at the very top of the inheritance tree and we have not found the method then, attempt to find the 
			while (myType != null && methodToInvoke == null)
			{
				// See if the current class declares the method (NonPublic gets protected and private methods as well as public methods
				methodToInvoke = myType.GetMethod(methodName, (System.Reflection.BindingFlags) (BindingFlags.DeclaredOnly | BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance), null, CallingConventions.Any, parameters, null);
				
				// Take the next level up on the inheritance tree
				myType = myType.BaseType;
			}
			return methodToInvoke;
		}

		/// <summary>
		/// Gets the public fields.
		/// </summary>
		/// <returns>The public fields</returns>
		public XPField[] GetPublicFields()
		{
			// GetFields() without flags returns only public fields, inherited public instance
			// fields included.
			System.Reflection.FieldInfo[] fields = this.type.GetFields();

			XPField[] retArray = new XPField[fields.Length];
			for (int idx = 0; idx < fields.Length; idx++)
			{
				retArray[idx] = new XPField(fields[idx]);
			}

			return retArray;
		}

		/// <summary>
		/// Gets the declared fields.
		/// </summary>
		/// <returns>The declared fields</returns>
		public XPField[] GetDeclaredFields()
		{
			// DeclaredOnly excludes inherited fields. Private, protected and static fields
			// declared here are included.
			System.Reflection.FieldInfo[] fields = this.type.GetFields((System.Reflection.BindingFlags) (BindingFlags.DeclaredOnly | BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance)); 

			XPField[] retArray = new XPField[fields.Length];
			for (int idx = 0; idx < fields.Length; idx++)
			{
				retArray[idx] = new XPField(fields[idx]);
			}

			return retArray;
		}


        /// <summary>
        /// method for getting resource as an inputstream
        /// </summary>
        /// <param name="name"> string resource location</param>
        /// <returns> XPInputStream</returns>
        public XPInputStream GetResourceAsStream(String name)
        {
            String relativePath;
            // A leading "/" makes the name relative to the assembly root; otherwise it is resolved
            // against this type's namespace.
            if (name.StartsWith("/"))
            {
                relativePath = name.Substring(1);
            }
            else
            {
                // For a type in com.dalrilia.openfoundation.util and name "a/b.txt", this gives
                // "com/dalrilia/openfoundation/util/a/b.txt". A type in the global namespace has a
                // null Namespace, which throws here.
                String parentRelativePath = type.Namespace.Replace(".", "/");
                relativePath = parentRelativePath + "/" + name;
            }
            System.IO.Stream stream =  this.type.Assembly.GetManifestResourceStream(relativePath);
            if (stream == null)
            {
                // The retry uses dot-separated names, e.g.
                // "com.dalrilia.openfoundation.util.a.b.txt". The file's own dot is unaffected.
                relativePath = relativePath.Replace("/", ".");
                stream = this.type.Assembly.GetManifestResourceStream(relativePath);
            }

            if (stream == null)
            {
                // A missing resource yields null rather than an exception, as with
                // Class.getResourceAsStream in J2SE.
                return null;
            }
            else
            {
                return new XPInputStream(stream);
            }
        }

        /// <summary>
        /// Checks to see if the underlying type is of the same type as the void datatype.
        /// </summary>
        /// <returns>true if the underlying type is void</returns>
        public bool IsVoidType()
        {
            return this.type.Equals(typeof(void));
        }

        /// <summary>
        /// Returns the underlying type that this XPType wraps around.
        /// </summary>
        /// <returns>System.Type</returns>
        public System.Type GetUnderlyingObject()
        {
            return this.type;
        }

        /// <summary>
        /// returns true if the underlying type and the specified object's underlying type are the same.
        /// </summary>
        /// <param name="obj">The object to compare</param>
        /// <returns>true if both wrap the same type</returns>
        public override bool Equals(object obj)
        {
            if (obj is XPType)
            {
                // Two XPType instances are equal whenever they wrap the same System.Type, even
                // though GetType and GetBaseType create a new wrapper on every call.
                return this.type.Equals(((XPType)obj).GetUnderlyingObject());
            }
            return false;
        }

        /// <summary>
        /// Returns the hashcode of the underlying type.
        /// </summary>
        /// <returns>The hashcode of the underlying type</returns>
        public override int GetHashCode()
        {
            // This must stay consistent with Equals so that separately created wrappers of one
            // type hash alike.
            return this.type.GetHashCode();
        }

        /// <summary>
        /// Returns a string representation of the underlying type. The string representation is the same as what is 
        /// returned by XPType.getName().
        /// </summary>
        /// <returns>A string representation of the type</returns>
        public override string ToString()
        {
            return this.GetName();
        }

    }
}
