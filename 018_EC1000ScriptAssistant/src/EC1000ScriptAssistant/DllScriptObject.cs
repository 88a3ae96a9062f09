/*
 * Lets script code load a .NET assembly from a path and use it by reflection: create instances of
 * its types, call static or instance methods, and get or set static or instance properties. Load
 * must succeed first, because every lookup by type name uses the assembly it stores.
 * CreateInstance wraps each new object in a ClassInstanceScriptObject registered with the session,
 * and the instance operations find that wrapper again by object id. Each reply starts with an
 * ErrorCodes value, followed by a message on failure or by the result, if any, on success.
 */
using System;
using System.Reflection;
using System.IO;
using System.Globalization;
using EC1000ScriptAssistant.Logging;
using DLLReader;

namespace EC1000ScriptAssistant
{
    class DllScriptObject : ScriptObject
    {
        /// <summary>
        /// Used to look up instances by id and to unregister this object.
        /// </summary>
        private ISessionService sessionService;
        /// <summary>
        /// Set by Load and replaced by each later successful Load. While it is null, any lookup by
        /// type name throws NullReferenceException, which the catch blocks do not handle.
        /// </summary>
        private Assembly assembly = null;

        public DllScriptObject(ISessionService sessionService)
        {
            this.sessionService = sessionService;
        }

        /// <summary>
        /// Dispatches on the exact, case-sensitive method name. Names not listed, and the two
        /// dependency queries, return null.
        /// </summary>
        public override MethodReturnMessage ExecuteMethod(string methodName, int invocationMessageId, object[] args)
        {
            switch (methodName)
            {
                case "Load":
                    return Load(invocationMessageId, args);
                case "GetDependancyDlls":
                    return null;
                case "GetMissingDependancyDlls":
                    return null;
                case "CreateInstance":
                    return CreateInstance(invocationMessageId, args);
                case "CallMethod":
                    return CallMethod(invocationMessageId, args);
                case "CallStaticMethod":
                    return CallStaticMethod(invocationMessageId, args);
                case "SetProperty":
                    return SetProperty(invocationMessageId, args);
                case "GetProperty":
                    return GetProperty(invocationMessageId, args);
                case "SetStaticProperty":
                    return SetStaticProperty(invocationMessageId, args);
                case "GetStaticProperty":
                    return GetStaticProperty(invocationMessageId, args);
                case "Dispose":
                    return Dispose(invocationMessageId);
                default:
                    return null;
            }
        }

        /// <summary>
        /// args are the type name, the property name and the return type code. The property is
        /// looked up with both Static and Instance flags and read with a null target. A missing
        /// property and a code whose Type differs from the property type produce the same message.
        /// On success the reply is SUCCESS followed by the value.
        /// </summary>
        private MethodReturnMessage GetStaticProperty(int invocationMessageId, object[] args)
        {
            MethodReturnMessage methodReturnMessage = new MethodReturnMessage(invocationMessageId);
            string typeName = (string)args[0];
            string propertyName = (string)args[1];
            // This unboxing cast runs before the try, so a non-int code throws
            // InvalidCastException out of the method.
            int returnType = (int)args[2];

            try
            {
                // Assembly.GetType returns null for an unknown name rather than throwing, which is
                // why the result is checked explicitly.
                Type type = assembly.GetType(typeName);
                object getValue = null;

                if (type == null)
                {
                    methodReturnMessage.AddInt32Arg((int)ErrorCodes.SYSTEM_ERROR);
                    methodReturnMessage.AddStringArg(string.Format(CultureInfo.InvariantCulture,
                        "Type is Null",
                        new object[] { }));
                    LogManager.LogDiagnostic(methodReturnMessage.ToString());
                    return methodReturnMessage;
                }

                PropertyInfo prop = type.GetProperty(propertyName, BindingFlags.Public | BindingFlags.Static | BindingFlags.Instance);

                if (prop == null)
                {
                    methodReturnMessage.AddInt32Arg((int)ErrorCodes.SYSTEM_ERROR);
                    methodReturnMessage.AddStringArg(string.Format(CultureInfo.InvariantCulture,
                        "Static Property {0} does not exist in {1}",
                        new object[] { propertyName, type }));
                }

                else if (ConversionUtil.GetSystemDataType((DotNetDataType)returnType) != prop.PropertyType)
                {
                    methodReturnMessage.AddInt32Arg((int)ErrorCodes.SYSTEM_ERROR);
                    methodReturnMessage.AddStringArg(string.Format(CultureInfo.InvariantCulture,
                        "Static Property {0} does not exist in {1}",
                        new object[] { propertyName, type }));
                }
                else
                {
                    // An exception thrown by the getter arrives wrapped in
                    // TargetInvocationException, which this method does not catch.
                    getValue = prop.GetValue(null, null);
                    methodReturnMessage.AddInt32Arg((int)ErrorCodes.SUCCESS);
                    // The value is tagged with the declared property type, not with the runtime
                    // type of getValue.
                    methodReturnMessage.AddArg(prop.PropertyType, getValue);
                }

            }
            catch (ArgumentException e)
            {
                methodReturnMessage.AddInt32Arg((int)ErrorCodes.SYSTEM_ERROR);
                methodReturnMessage.AddStringArg("Exception: " + string.Format(CultureInfo.InvariantCulture, e.Message, new object[] { }));
            }

            return methodReturnMessage;
        }

        /// <summary>
        /// args are the type name, the property name, the type code and the new value. The Type for
        /// the code must equal the property type before SetValue runs. On success the reply carries
        /// only SUCCESS.
        /// </summary>
        private MethodReturnMessage SetStaticProperty(int invocationMessageId, object[] args)
        {
            MethodReturnMessage methodReturnMessage = new MethodReturnMessage(invocationMessageId);
            string typeName = (string)args[0];
            string propertyName = (string)args[1];
            int dataType = (int)args[2];
            object setValue = args[3];

            try
            {
                Type type = assembly.GetType(typeName);

                if (type == null)
                {
                    methodReturnMessage.AddInt32Arg((int)ErrorCodes.SYSTEM_ERROR);
                    methodReturnMessage.AddStringArg(string.Format(CultureInfo.InvariantCulture,
                        "Type is Null",
                        new object[] { }));
                    LogManager.LogDiagnostic(methodReturnMessage.ToString());
                    return methodReturnMessage;
                }

                PropertyInfo prop = type.GetProperty(propertyName, BindingFlags.Public | BindingFlags.Static | BindingFlags.Instance);

                if (prop == null)
                {
                    methodReturnMessage.AddInt32Arg((int)ErrorCodes.SYSTEM_ERROR);
                    methodReturnMessage.AddStringArg(string.Format(CultureInfo.InvariantCulture,
                        "Static Property {0} does not exist in {1}",
                        new object[] { propertyName, type }));
                }

                else if (ConversionUtil.GetSystemDataType((DotNetDataType)dataType) != prop.PropertyType)
                {
                    methodReturnMessage.AddInt32Arg((int)ErrorCodes.SYSTEM_ERROR);
                    methodReturnMessage.AddStringArg(string.Format(CultureInfo.InvariantCulture,
                        "Static Property {0} does not exist in {1}",
                        new object[] { propertyName, type }));
                }
                else
                {
                    // An ArgumentException, such as one raised for a value the property cannot
                    // accept, is caught below and reported with its message.
                    prop.SetValue(null, setValue, null);
                    methodReturnMessage.AddInt32Arg((int)ErrorCodes.SUCCESS);
                }
            }
            catch (ArgumentException e)
            {
                methodReturnMessage.AddInt32Arg((int)ErrorCodes.SYSTEM_ERROR);
                methodReturnMessage.AddStringArg("Exception: " + string.Format(CultureInfo.InvariantCulture, e.Message, new object[] { }));
            }

            return methodReturnMessage;
        }

        /// <summary>
        /// args are the object id, the property name and the return type code. Only public instance
        /// properties of the wrapped object are searched. On success the reply is SUCCESS followed
        /// by the value, tagged with the declared property type.
        /// </summary>
        private MethodReturnMessage GetProperty(int invocationMessageId, object[] args)
        {
            MethodReturnMessage methodReturnMessage = new MethodReturnMessage(invocationMessageId);
            int objectId = (int)args[0];
            string propertyName = (string)args[1];
            int returnType = (int)args[2];

            // The as-cast gives null both for an unknown id and for a script object of another
            // class, and both cases get the "Object {0} does not exist" reply.
            ClassInstanceScriptObject classInstanceScriptObject = this.sessionService.GetScriptObject(objectId) as ClassInstanceScriptObject;

            if (classInstanceScriptObject != null)
            {
                object getValue = null;

                try
                {
                    // GetType gives the runtime type of the instance, so properties declared on a
                    // derived class are found too.
                    Type type = classInstanceScriptObject.Instance.GetType();

                    if (type == null)
                    {
                        methodReturnMessage.AddInt32Arg((int)ErrorCodes.SYSTEM_ERROR);
                        methodReturnMessage.AddStringArg(string.Format(CultureInfo.InvariantCulture,
                            "Type is Null",
                            new object[] { }));
                        LogManager.LogDiagnostic(methodReturnMessage.ToString());
                        return methodReturnMessage;
                    }

                    PropertyInfo prop = type.GetProperty(propertyName, BindingFlags.Public | BindingFlags.Instance);

                    if (prop == null)
                    {
                        methodReturnMessage.AddInt32Arg((int)ErrorCodes.SYSTEM_ERROR);
                        methodReturnMessage.AddStringArg(string.Format(CultureInfo.InvariantCulture,
                            "Property {0} does not exist in {1}",
                            new object[] { propertyName, type }));
                    }

                    else if (ConversionUtil.GetSystemDataType((DotNetDataType)returnType) != prop.PropertyType)
                    {
                        methodReturnMessage.AddInt32Arg((int)ErrorCodes.SYSTEM_ERROR);
                        methodReturnMessage.AddStringArg(string.Format(CultureInfo.InvariantCulture,
                            "Property {0} does not exist in {1}",
                            new object[] { propertyName, type }));
                    }
                    else
                    {
                        getValue = prop.GetValue(classInstanceScriptObject.Instance, null);
                        methodReturnMessage.AddInt32Arg((int)ErrorCodes.SUCCESS);
                        methodReturnMessage.AddArg(prop.PropertyType, getValue);
                    }
                }
                catch (ArgumentException e)
                {
                    methodReturnMessage.AddInt32Arg((int)ErrorCodes.SYSTEM_ERROR);
                    methodReturnMessage.AddStringArg("Exception: " + string.Format(CultureInfo.InvariantCulture, e.Message, new object[] { }));
                }
            }
            else
            {
                methodReturnMessage.AddInt32Arg((int)ErrorCodes.SYSTEM_ERROR);
                methodReturnMessage.AddStringArg(string.Format(CultureInfo.InvariantCulture,
                    "Object {0} does not exist",
                    new object[] { objectId }));
            }

            return methodReturnMessage;
        }

        /// <summary>
        /// args are the object id, the property name, the type code and the new value. The lookup
        /// and the type check match GetProperty. On success the reply holds SUCCESS alone.
        /// </summary>
        private MethodReturnMessage SetProperty(int invocationMessageId, object[] args)
        {
            MethodReturnMessage methodReturnMessage = new MethodReturnMessage(invocationMessageId);

            int objectId = (int)args[0];
            string propertyName = (string)args[1];
            int dataType = (int)args[2];
            object setValue = args[3];

            ClassInstanceScriptObject classInstanceScriptObject = this.sessionService.GetScriptObject(objectId) as ClassInstanceScriptObject;

            if (classInstanceScriptObject != null)
            {
                try
                {
                    Type type = classInstanceScriptObject.Instance.GetType();

                    if (type == null)
                    {
                        methodReturnMessage.AddInt32Arg((int)ErrorCodes.SYSTEM_ERROR);
                        methodReturnMessage.AddStringArg(string.Format(CultureInfo.InvariantCulture,
                            "Type is Null",
                            new object[] { }));
                        LogManager.LogDiagnostic(methodReturnMessage.ToString());
                        return methodReturnMessage;
                    }

                    PropertyInfo prop = type.GetProperty(propertyName, BindingFlags.Public | BindingFlags.Instance);

                    if (prop == null)
                    {
                        methodReturnMessage.AddInt32Arg((int)ErrorCodes.SYSTEM_ERROR);
                        methodReturnMessage.AddStringArg(string.Format(CultureInfo.InvariantCulture,
                            "Property {0} does not exist in {1}",
                            new object[] { propertyName, type }));
                    }

                    else if (ConversionUtil.GetSystemDataType((DotNetDataType)dataType) != prop.PropertyType)
                    {
                        methodReturnMessage.AddInt32Arg((int)ErrorCodes.SYSTEM_ERROR);
                        methodReturnMessage.AddStringArg(string.Format(CultureInfo.InvariantCulture,
                            "Property {0} does not exist in {1}",
                            new object[] { propertyName, type }));
                    }
                    else
                    {
                        prop.SetValue(classInstanceScriptObject.Instance, setValue, null);
                        // Exceptions thrown by the setter arrive wrapped in
                        // TargetInvocationException and are not caught here.
                        methodReturnMessage.AddInt32Arg((int)ErrorCodes.SUCCESS);
                    }

                }
                catch (ArgumentException e)
                {
                    methodReturnMessage.AddInt32Arg((int)ErrorCodes.SYSTEM_ERROR);
                    methodReturnMessage.AddStringArg("Exception: " + string.Format(CultureInfo.InvariantCulture, e.Message, new object[] { }));
                }
            }
            else
            {
                methodReturnMessage.AddInt32Arg((int)ErrorCodes.SYSTEM_ERROR);
                methodReturnMessage.AddStringArg(string.Format(CultureInfo.InvariantCulture,
                    "Object {0} does not exist",
                    new object[] { objectId }));
            }

            return methodReturnMessage;
        }

        /// <summary>
        /// Unregisters only this loader. Instances already created stay registered, and the
        /// assembly field keeps its value.
        /// </summary>
        private MethodReturnMessage Dispose(int invocationMessageId)
        {
            MethodReturnMessage retMessage = new MethodReturnMessage(invocationMessageId);
            this.sessionService.UnregisterScriptObject(this);
            LogManager.LogDiagnostic(retMessage.ToString());
            return retMessage;
        }

        /// <summary>
        /// args are the type name, the argument count n, a byte array of n type codes, then the n
        /// values. For n = 2 the array is {name, 2, codes, v0, v1}: argTypes[i] comes from codes[i]
        /// and argValues[i] from args[i + 3]. The constructor is chosen by those Types. On success
        /// the new object is wrapped and registered, and its id follows SUCCESS.
        /// </summary>
        private MethodReturnMessage CreateInstance(int invocationMessageId, object[] args)
        {
            MethodReturnMessage returnMessage = new MethodReturnMessage(invocationMessageId);

            string typeName = (string)args[0];
            // args[1] must be a boxed int. A negative count makes the array allocation below throw
            // OverflowException.
            int noOfArgs = (int)args[1];

            // With n = 0 both arrays are empty, so the parameterless constructor is selected and
            // args[2] is never read.
            Type[] argTypes = new Type[noOfArgs];
            Object[] argValues = new object[noOfArgs];

            // Unpack Types of values
            if (noOfArgs != 0)
            {
                for (int i = 0; i < noOfArgs; i++)
                {
                    argTypes[i] = ConversionUtil.GetSystemDataType((DotNetDataType)((byte[])args[2])[i]);
                    argValues[i] = args[i + 3];
                }
            }

            try
            {
                // Assembly.GetType expects the full type name, including the namespace.
                Type type = assembly.GetType(typeName);

                if (type == null)
                {
                    returnMessage.AddInt32Arg((int)(ErrorCodes.SYSTEM_ERROR));
                    returnMessage.AddStringArg(string.Format(CultureInfo.InvariantCulture,
                        "Could not find type named '{0}'",
                        new object[] { typeName }));
                    LogManager.LogDiagnostic(returnMessage.ToString());
                    return returnMessage;
                }                

                // GetConstructor searches public instance constructors only, so a non-public
                // constructor leads to the "Could not find constructor" reply.
                ConstructorInfo ctor = type.GetConstructor(argTypes);

                if (ctor == null)
                {
                    returnMessage.AddInt32Arg((int)(ErrorCodes.SYSTEM_ERROR));
                    returnMessage.AddStringArg(string.Format(CultureInfo.InvariantCulture,
                        "Could not find constructor with the given argument types in class '{0}'",
                        new object[] { typeName }));
                    LogManager.LogDiagnostic(returnMessage.ToString());
                    return returnMessage;
                }
                // ctor.Invoke wraps any exception from the constructor in
                // TargetInvocationException, which is caught below and reported with the inner
                // message.
                ClassInstanceScriptObject classInstanceScriptObject = new ClassInstanceScriptObject(ctor.Invoke(argValues), sessionService);
                SessionService.RegisterScriptObject(classInstanceScriptObject);

                // The returned id is what later CallMethod, GetProperty and SetProperty calls pass
                // as args[0].
                returnMessage.AddInt32Arg((int)(ErrorCodes.SUCCESS));
                returnMessage.AddInt32Arg(classInstanceScriptObject.Id);
                LogManager.LogDiagnostic(returnMessage.ToString());
                return returnMessage;
            }
            catch (TargetInvocationException tie)
            {
                returnMessage.AddInt32Arg((int)(ErrorCodes.SYSTEM_ERROR));
                returnMessage.AddStringArg("Exception: " + string.Format(CultureInfo.InvariantCulture,
                           tie.InnerException.Message,
                           new object[] { }));
                LogManager.LogDiagnostic(returnMessage.ToString());
                return returnMessage;
            }
        }
        
        public override void Cleanup()
        {
            return;
        }

        /// <summary>
        /// args[0] is the assembly path, loaded with Assembly.LoadFrom. A null path, a missing file
        /// or a file that cannot be loaded gives SYSTEM_ERROR and a message. Other exceptions, such
        /// as BadImageFormatException for an invalid image, leave the method.
        /// </summary>
        private MethodReturnMessage Load(int invocationMessageId, object[] args)
        {
            MethodReturnMessage ret = new MethodReturnMessage(invocationMessageId);

            string path = (string)args[0];

            try
            {
                if (path != null)
                {
                    // Assigned only after LoadFrom returns, so a failed load keeps the previous
                    // assembly in use.
                    assembly = Assembly.LoadFrom(path);
                    ret.AddInt32Arg((int)ErrorCodes.SUCCESS);
                }
                else
                {
                    ret.AddInt32Arg((int)ErrorCodes.SYSTEM_ERROR);
                    ret.AddStringArg(string.Format(CultureInfo.InvariantCulture,
                        "Path is null",
                        new object[] { }));
                }

            }
            catch (FileNotFoundException e)
            {
                ret.AddInt32Arg((int)ErrorCodes.SYSTEM_ERROR);
                ret.AddStringArg("Exception: " + string.Format(CultureInfo.InvariantCulture,
                           e.Message,
                           new object[] { }));
            }
            catch (FileLoadException e)
            {
                ret.AddInt32Arg((int)ErrorCodes.SYSTEM_ERROR);
                ret.AddStringArg("Exception: " + string.Format(CultureInfo.InvariantCulture,
                           e.Message,
                           new object[] { }));
            }

            return ret;
        }

        /// <summary>
        /// args are the type name, the method name, the return type code, the argument count n, a
        /// byte array of n type codes, then the n values from args[5] on. For n = 1, args[4][0]
        /// gives methodArgsTypes[0] and args[5] gives methodArgs[0].
        /// </summary>
        private MethodReturnMessage CallStaticMethod(int invocationMessageId, object[] args)
        {
            MethodReturnMessage ret = new MethodReturnMessage(invocationMessageId);

            string typeName = (string)args[0];
            string methodName = (string)args[1];
            int returnType = (int)args[2];
            // These unboxing casts run outside the try, so a non-int code or count throws
            // InvalidCastException out of the method.
            int noOfArgs = (int)args[3];

            object[] methodArgs = new object[noOfArgs];
            System.Type[] methodArgsTypes = new Type[noOfArgs];

            if (noOfArgs != 0)
            {
                for (int i = 0; i < noOfArgs; i++)
                {
                    // Each type-code byte is widened to int and cast to DotNetDataType, then
                    // mapped to a System.Type.
                    methodArgsTypes[i] = ConversionUtil.GetSystemDataType((DotNetDataType)(int)((byte[])args[4])[i]);
                    methodArgs[i] = args[i + 5];
                }
            }

            object returnValue = string.Empty;
            try
            {
                // Resolved against the assembly from Load only, so the type must be declared in
                // that assembly.
                Type type = assembly.GetType(typeName);

                if (type == null)
                {
                    ret.AddInt32Arg((int)ErrorCodes.SYSTEM_ERROR);
                    ret.AddStringArg(string.Format(CultureInfo.InvariantCulture,
                        "Type is Null",
                        new object[] { }));
                    LogManager.LogDiagnostic(ret.ToString());
                    return ret;
                }

                // Only public static methods match. Overloads are told apart by the parameter
                // Types decoded from the argument codes.
                MethodInfo methodInfo = type.GetMethod(methodName, BindingFlags.Public | BindingFlags.Static, null, CallingConventions.Standard, methodArgsTypes, null);

                // The decoded return type must equal the method's declared return type. A mismatch
                // gets the same text as a missing method, so to the script both look alike.
                if (methodInfo == null)
                {
                    ret.AddInt32Arg((int)ErrorCodes.SYSTEM_ERROR);
                    ret.AddStringArg(string.Format(CultureInfo.InvariantCulture,
                        "Method {0} does not exist in {1}",
                        new object[] { methodName, type }));
                }

                else if (ConversionUtil.GetSystemDataType((DotNetDataType)returnType) != methodInfo.ReturnType)
                {
                    ret.AddInt32Arg((int)ErrorCodes.SYSTEM_ERROR);
                    ret.AddStringArg(string.Format(CultureInfo.InvariantCulture,
                        "Method {0} does not exist in {1}",
                        new object[] { methodName, type }));
                }
                else
                {
                    // An exception thrown by the method arrives wrapped in
                    // TargetInvocationException and is reported with its inner message. An
                    // ArgumentException from Invoke, raised when a value does not fit its
                    // parameter, is not caught and leaves the method.
                    returnValue = methodInfo.Invoke(null, methodArgs);

                    ret.AddInt32Arg((int)ErrorCodes.SUCCESS);
                    ret.AddArg(methodInfo.ReturnType, returnValue);
                }
            }
            catch (TargetInvocationException tie)
            {
                ret.AddInt32Arg((int)ErrorCodes.SYSTEM_ERROR);
                ret.AddStringArg("Exception: " + string.Format(CultureInfo.InvariantCulture,
                           tie.InnerException.Message,
                           new object[] { }));
            }

            return ret;
        }
        
        /// <summary>
        /// The args layout is the same as in CallStaticMethod, with the object id in args[0] in
        /// place of the type name. The id must name a ClassInstanceScriptObject registered in the
        /// session.
        /// </summary>
        private MethodReturnMessage CallMethod(int invocationMessageId, object[] args)
        {
            MethodReturnMessage ret = new MethodReturnMessage(invocationMessageId);

            int objectId = (int)args[0];
            string methodName = (string)args[1];
            int returnType = (int)args[2];
            int noOfArgs = (int)args[3];

            object[] methodArgs = new object[noOfArgs];
            System.Type[] methodArgsTypes = new Type[noOfArgs];

            // The arguments are unpacked before the object is looked up, so a malformed argument
            // list throws even when the id is unknown.
            if (noOfArgs != 0)
            {
                for (int i = 0; i < noOfArgs; i++)
                {
                    methodArgsTypes[i] = ConversionUtil.GetSystemDataType((DotNetDataType)(int)((byte[])args[4])[i]);
                    methodArgs[i] = args[i + 5];
                }
            }

            ClassInstanceScriptObject classInstanceScriptObject = this.sessionService.GetScriptObject(objectId) as ClassInstanceScriptObject;

            if (classInstanceScriptObject != null)
            {
                object returnValue = string.Empty;
                try
                {
                    Type type = classInstanceScriptObject.Instance.GetType();

                    if (type == null)
                    {
                        ret.AddInt32Arg((int)ErrorCodes.SYSTEM_ERROR);
                        ret.AddStringArg(string.Format(CultureInfo.InvariantCulture,
                            "Type is Null",
                            new object[] { }));
                        LogManager.LogDiagnostic(ret.ToString());
                        return ret;
                    }

                    // Only public instance methods match. CallingConventions.HasThis is passed
                    // because instance methods take an implicit this.
                    MethodInfo methodInfo = type.GetMethod(methodName, BindingFlags.Public|BindingFlags.Instance, null, CallingConventions.HasThis, methodArgsTypes, null);

                    if (methodInfo == null)
                    {
                        ret.AddInt32Arg((int)ErrorCodes.SYSTEM_ERROR);
                        ret.AddStringArg(string.Format(CultureInfo.InvariantCulture,
                            "Method {0} does not exist in {1}",
                            new object[] { methodName, type }));
                    }

                    else if (ConversionUtil.GetSystemDataType((DotNetDataType)returnType) != methodInfo.ReturnType)
                    {
                        ret.AddInt32Arg((int)ErrorCodes.SYSTEM_ERROR);
                        ret.AddStringArg(string.Format(CultureInfo.InvariantCulture,
                            "Method {0} does not exist in {1}",
                            new object[] { methodName, type }));
                    }
                    else
                    {
                        // Invoked on the wrapped Instance. Exceptions inside the method are
                        // reported through the TargetInvocationException handler below.
                        returnValue = methodInfo.Invoke(classInstanceScriptObject.Instance, methodArgs);

                        ret.AddInt32Arg((int)ErrorCodes.SUCCESS);
                        // As in CallStaticMethod, the value is tagged with the declared return
                        // type.
                        ret.AddArg(methodInfo.ReturnType, returnValue);
                    }
                }
                catch (TargetInvocationException tie)
                {
                    ret.AddInt32Arg((int)ErrorCodes.SYSTEM_ERROR);
                    ret.AddStringArg("Exception: " + string.Format(CultureInfo.InvariantCulture,
                               tie.InnerException.Message,
                               new object[] { }));
                }
            }
            else
            {
                // Unknown ids and ids of other kinds of script objects both end here.
                ret.AddInt32Arg((int)ErrorCodes.SYSTEM_ERROR);
                ret.AddStringArg(string.Format(CultureInfo.InvariantCulture,
                    "Object {0} does not exist",
                    new object[] { objectId }));
            }

            return ret;

        }
    }
}
