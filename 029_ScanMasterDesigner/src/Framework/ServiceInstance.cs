/*
 * Binds a name to a reflected method and the object it runs on, so ServiceCatalog can store the
 * pair and callers can later run it through Execute with an argument array.
 */
using System;
using System.Reflection;

namespace ScanMasterDesigner.Framework
{
    public class ServiceInstance
    {
        private string name;

        private MethodInfo method;

        private object bound;

        public ServiceInstance(string name, MethodInfo methodInfo, object boundValue, params Type[] parameterTypes)
        {
            this.name = name;
            method = methodInfo;
            // Becomes the target of MethodInfo.Invoke; for a static method the target is ignored,
            // so null is acceptable.
            bound = boundValue;
        }

        public string Name
        {
            get
            {
                try
                {
                    return name;
                }
                catch (Exception exception)
                {
                    A.HEL.A(exception, this);
                    throw;
                }
            }
        }

        public object Execute(params object[] parameters)
        {
            object retVal = null;
            try
            {
                try
                {
                    // An exception thrown inside the invoked method arrives wrapped in
                    // TargetInvocationException. The inner catch rethrows it, and the outer catch
                    // then passes it to A.HEL.B and rethrows again. A wrong argument count or type
                    // throws TargetParameterCountException or ArgumentException.
                    retVal = method.Invoke(bound, parameters);
                }
                catch (TargetInvocationException)
                {
                    throw;
                }
                return retVal;
            }
            catch (Exception exception)
            {
                A.HEL.B(exception, this, parameters, retVal);
                throw;
            }
        }
    }
}
