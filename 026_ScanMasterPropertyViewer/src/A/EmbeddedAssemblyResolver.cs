/*
 * Loads an assembly stored as a manifest resource of the assembly containing this code, and hooks
 * it into the application domain's resolve events. The static constructor attaches both handlers
 * and then asks Assembly.Load for the name built by GetMatchingResourceSuffix.
 * CurrentDomain_AssemblyResolve answers requests whose name starts with that string: it reads the
 * resource of that name, turns it into bytes through YVK.A and loads them. The loaded assembly is
 * kept in _currentExecutingAssembly. CurrentDomain_ResolveResourceHandler returns it for resource
 * requests whose name appears in its manifest. Every catch block hands the exception to a ZWK
 * method and rethrows it.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Reflection;

namespace A
{
    /// <summary>
    /// Pairs a StackFrame with a boolean flag; the constructor stores both exactly as passed.
    /// </summary>
    internal class KWK
    {
        internal StackFrame A;
        internal bool ak;

        internal KWK(StackFrame frame, bool flag)
        {
            this.A = frame;
            ak = flag;
        }
    }

    internal class EmbeddedAssemblyResolver
    {
        #region Private Fields

        /// <summary>
        /// Holds the assembly loaded from the embedded resource in the static constructor, not the
        /// assembly that GetExecutingAssembly returns; it stays null until that load completes.
        /// </summary>
        private static readonly Assembly _currentExecutingAssembly;

        #endregion Private Fields

        #region Static Constructors

        /// <summary>
        /// The handlers are attached before Assembly.Load so that, if the runtime cannot locate the
        /// suffix-style name, the request reaches CurrentDomain_AssemblyResolve. A ResourceResolve
        /// raised during this load still sees a null field and gets null.
        /// </summary>
        static EmbeddedAssemblyResolver()
        {
            AppDomain.CurrentDomain.ResourceResolve += CurrentDomain_ResolveResourceHandler;
            AppDomain.CurrentDomain.AssemblyResolve += new ResolveEventHandler(CurrentDomain_AssemblyResolve);
            var currentExecutingAssembly = Assembly.GetExecutingAssembly();

            string resourceMatchString = GetMatchingResourceSuffix(currentExecutingAssembly);
            _currentExecutingAssembly = Assembly.Load(resourceMatchString);
        }

        #endregion Static Constructors

        #region Methods

        internal static void A()
        {
            try
            {
            }
            catch (Exception ex)
            {
                ZWK.C(ex);
                throw;
            }
        }

        static Assembly CurrentDomain_AssemblyResolve(object sender, ResolveEventArgs args)
        {
            Assembly currentExecutingAssembly = default(Assembly);
            string resourceMatchString = default(string);
            Stream objstream = default(Stream);
            byte[] bytes = default(byte[]);

            try
            {
                currentExecutingAssembly = Assembly.GetExecutingAssembly();
                resourceMatchString = GetMatchingResourceSuffix(currentExecutingAssembly);

                // Only names starting with the suffix string are served; any other request gets
                // null from this handler.
                if (args.Name.StartsWith(resourceMatchString) == true)
                {
                    // The resource read is named exactly the suffix string. Its contents pass
                    // through YVK.A with a zero argument to give the bytes handed to
                    // Assembly.Load.
                    objstream = currentExecutingAssembly.GetManifestResourceStream(resourceMatchString);
                    
                    bytes = YVK.A((sbyte)0, objstream);
                    return Assembly.Load(bytes);
                }
                else
                {
                    return null;
                }
            }
            catch (Exception ex)
            {
                ZWK.F(ex, sender, args, currentExecutingAssembly, resourceMatchString, objstream, bytes);
                throw;
            }
        }

        static string GetMatchingResourceSuffix(Assembly currentExecutingAssembly)
        {
            string resourceMatchString = default(string);
            int endOfNameLocation = default(int);

            try
            {
                resourceMatchString = currentExecutingAssembly.FullName;
                endOfNameLocation = resourceMatchString.IndexOf(',');
                if (endOfNameLocation >= 0)
                {
                    resourceMatchString = resourceMatchString.Substring(0, endOfNameLocation);
                }

                return resourceMatchString + '&';
            }
            catch (Exception ex)
            {
                ZWK.B(ex, currentExecutingAssembly, resourceMatchString, endOfNameLocation);
                throw;
            }
        }

        static Assembly CurrentDomain_ResolveResourceHandler(object sender, ResolveEventArgs args)
        {
            string fileName = default(string);
            Assembly returnAssembly = default(Assembly);
            string[] resourceNames = default(string[]);
            int n = default(int);

            try
            {
                // Names are compared with ==, so matching is exact and case-sensitive; a match
                // returns the loaded assembly and no match returns null.
                if (_currentExecutingAssembly != null)
                {
                    resourceNames = _currentExecutingAssembly.GetManifestResourceNames();

                    for (n = 0; n < resourceNames.Length; n++)
                    {
                        fileName = resourceNames[n];
                        if (fileName == args.Name)
                        {
                            returnAssembly = _currentExecutingAssembly;
                            return returnAssembly;
                        }
                    }
                    return null;
                }

                else
                {
                    // This branch runs only while the field is null, so it returns null.
                    return _currentExecutingAssembly;
                }
            }
            catch (Exception ex)
            {
                // The locals are declared before the try so that the catch can pass their last
                // values along with the exception.
                ZWK.F(ex, sender, args, fileName, returnAssembly, resourceNames, n);
                throw;
            }
        }

        #endregion Methods
    }
}
