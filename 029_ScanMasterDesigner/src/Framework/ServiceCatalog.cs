/*
 * Keeps ServiceInstance objects in a dictionary keyed by each instance's Name, so a service
 * registered once can later be fetched by that name.
 */
using System.Collections.Generic;

namespace ScanMasterDesigner.Framework
{
    public class ServiceCatalog
    {
        private Dictionary<string, ServiceInstance> services;

        public ServiceCatalog()
        {
            services = new Dictionary<string, ServiceInstance>();
        }

        /// <summary>
        /// Returns null for an unknown name. A null serviceName makes TryGetValue throw
        /// ArgumentNullException, which is passed to A.HEL.B and rethrown.
        /// </summary>
        public ServiceInstance GetService(string serviceName)
        {
            ServiceInstance ret = null;
            try
            {
                ret = null;
                if (services.TryGetValue(serviceName, out ret))
                {
                    return ret;
                }
                return null;
            }
            catch (System.Exception exception)
            {
                A.HEL.B(exception, this, serviceName, ret);
                throw;
            }
        }

        public void AddService(ServiceInstance serviceInstance)
        {
            try
            {
                // Dictionary.Add throws ArgumentException on a duplicate name, so the first
                // registration for a name stays in place. A null serviceInstance throws
                // NullReferenceException.
                services.Add(serviceInstance.Name, serviceInstance);
            }
            catch (System.Exception exception)
            {
                A.HEL.D(exception, this, serviceInstance);
                throw;
            }
        }
    }
}
