/*
 * Keeps one shared table that maps licensing names to reflected methods and calls them by name.
 * Initialize must run before any Invoke. It first reflects on CryptoConfig, then passes an
 * embedded text resource to LicenseCodeGenerator, and finally registers seven names. After that,
 * callers reach the registered methods only through Instance.Invoke, so the singleton's table is
 * the state that links these steps.
 */
using System;
using System.Collections;
using System.Reflection;
using System.Reflection.Emit;
using System.Security;
using System.Security.Cryptography;
using LogicNP.CryptoLicensing;

namespace A
{
    internal class RuntimeLicense
    {
        /// <summary>
        /// Created on the first read of Instance and then shared by every caller; only that getter
        /// assigns it, so it is never replaced.
        /// </summary>
        private static RuntimeLicense instance = null;
        /// <summary>
        /// Maps each registered name to its MethodEntry; Hashtable.Add in Register throws
        /// ArgumentException for a name already present.
        /// </summary>
        private System.Collections.Hashtable methods;
        public static RuntimeLicense Instance
        {
            get
            {
                if (RuntimeLicense.instance == null)
                {
                    RuntimeLicense.instance = new RuntimeLicense();
                }
                return RuntimeLicense.instance;
            }
        }
        private RuntimeLicense()
        {
            this.methods = new System.Collections.Hashtable();
        }
        public void Register(string name, object target, MethodInfo method)
        {
            RuntimeLicense.MethodEntry value = new RuntimeLicense.MethodEntry(target, method);
            this.methods.Add(name, value);
        }
        /// <summary>
        /// Looks up the entry and invokes its method on the stored target with args. A name that
        /// was never registered gives a null entry and so a NullReferenceException, which is not
        /// caught here. A TargetInvocationException is unwrapped so the caller sees the exception
        /// the invoked method itself threw.
        /// </summary>
        public object Invoke(string name, params object[] args)
        {
            object result;
            try
            {
                RuntimeLicense.MethodEntry entry = this.methods[name] as RuntimeLicense.MethodEntry;
                result = entry.Method.Invoke(entry.Target, args);
            }
            catch (TargetInvocationException ex)
            {
                throw ex.InnerException;
            }
            return result;
        }
        /// <summary>
        /// Reads non-public static members of CryptoConfig through reflection before any license
        /// code is generated. Only ArgumentNullException is swallowed; any other exception escapes
        /// to Initialize.
        /// </summary>
        private static void PrepareCryptoConfig()
        {
            try
            {
                Type typeFromHandle = typeof(CryptoConfig);
                BindingFlags bindingAttr = BindingFlags.DeclaredOnly | BindingFlags.NonPublic | BindingFlags.Static;
                typeFromHandle.InvokeMember("AllowOnlyFipsAlgorithms", bindingAttr, null, null, null);
                Hashtable hashtable = typeFromHandle.InvokeMember("_oidToAlgorithm", bindingAttr, null, null, null) as Hashtable;
                if (hashtable != null)
                {
                    foreach (System.Collections.DictionaryEntry dictionaryEntry in hashtable)
                    {
                        if (!hashtable.ContainsKey(dictionaryEntry.Key))
                        {
                            hashtable.Add(dictionaryEntry.Key, dictionaryEntry.Value);
                        }
                    }
                }
            }
            catch (ArgumentNullException)
            {
            }
        }
        /// <summary>
        /// Reads the whole embedded text resource and hands it to LicenseCodeGenerator. If the
        /// resource is absent, GetManifestResourceStream returns null and the StreamReader
        /// constructor throws ArgumentNullException, which propagates out of Initialize.
        /// </summary>
        private static void LoadCryptographyMethods()
        {
            RuntimeLicense.PrepareCryptoConfig();
            System.IO.Stream stream = null;
            System.IO.StreamReader streamReader = null;
            string s = string.Empty;
            try
            {
                stream = typeof(RuntimeLicense).Assembly.GetManifestResourceStream("A.Hardware.SMAPI.CIL1TXT");
                streamReader = new System.IO.StreamReader(stream);
                s = streamReader.ReadToEnd();
            }
            finally
            {
                if (streamReader != null)
                {
                    streamReader.Close();
                }
                if (stream != null)
                {
                    stream.Close();
                }
            }
            LicenseCodeGenerator.CreateCryptographyMethods(s, false);
        }
        /// <summary>
        /// Call once: a second call would register the same seven names again and fail in
        /// Hashtable.Add. The cryptography methods are generated before any name is registered.
        /// </summary>
        public static void Initialize()
        {
            RuntimeLicense.LoadCryptographyMethods();
            RuntimeLicense.Instance.Register("LicensingShowSplashScreen", null, OLE.A);
            RuntimeLicense.Instance.Register("LicensingShowSplashScreenAbout", null, OLE.B);
            RuntimeLicense.Instance.Register("LicensingSplashScreenDone", null, OLE.C);
            RuntimeLicense.Instance.Register("LicensingShowSplashScreenIfUserPurchased", null, OLE.D);
            RuntimeLicense.Instance.Register("LicensingHidePoweredBy", null, OLE.E);
            RuntimeLicense.Instance.Register("LicensingHideLicensedProgram", null, OLE.F);
            RuntimeLicense.Instance.Register("LicensingMakeOTPIndependant", null, OLE.G);
        }
        /// <summary>
        /// Immutable pair of target and MethodInfo; a null target is passed unchanged to
        /// MethodInfo.Invoke.
        /// </summary>
        private class MethodEntry
        {
            private object target;
            private MethodInfo method;
            public MethodEntry(object target, MethodInfo method)
            {
                this.target = target;
                this.method = method;
            }
            public object Target
            {
                get
                {
                    return this.target;
                }
            }
            public MethodInfo Method
            {
                get
                {
                    return this.method;
                }
            }
        }
    }
}
