/*
 * Answers component license requests for types that have an ME registered in a static table.
 * Callers fill the two shared statics first. A(Assembly) adds an assembly to io through CBE.A,
 * A(Type, ME) stores an ME under its type in im, and A(Type) reads it back. GetLicense looks up
 * the type's ME and then takes one of two paths. It either passes a string to KBE.A and wraps the
 * ME in an AF, or fills AB from JBE.A or from data deserialized out of the registered assemblies.
 * Any exception inside GetLicense ends in a null result.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.IO;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Runtime.Serialization;

namespace A
{
    [ComVisible(false)]
    internal class BF : LicenseProvider
    {
        /// <summary>
        /// Written through EWD.A and read through YPC.A with a Type as key; values are read back as
        /// ME.
        /// </summary>
        internal static Hashtable im = DAE.A();

        /// <summary>
        /// Assemblies that GetLicense scans when JBE.A yields no usable string.
        /// </summary>
        internal static ArrayList io = BBE.A();

        public BF()
        {
        }

        /// <summary>
        /// On failure QJ.A receives the exception and the assembly, then the original exception is
        /// rethrown with its stack intact.
        /// </summary>
        public static void A(Assembly assembly)
        {
            try
            { int index = CBE.A(io, assembly); }
            catch (Exception obj)
            { QJ.A(obj, (object)assembly); throw; }
        }

        /// <summary>
        /// A failing store is passed to QJ.D together with both arguments and then rethrown.
        /// </summary>
        public static void A(Type type, ME license)
        {
            try
            { EWD.A(im, type, license); }
            catch (Exception obj)
            { QJ.D(obj, (object)type, (object)license); throw; }
        }

        /// <summary>
        /// A stored value that isn't an ME comes back as null, because the as cast does not throw.
        /// </summary>
        public static ME A(Type type)
        {
            try
            { return YPC.A(im, type) as ME; }
            catch (Exception obj)
            { QJ.A(obj, (object)type); throw; }
        }

        public override License GetLicense(LicenseContext context, Type type, object instance, bool allowExceptions)
        {
            ME me = default(ME);
            string text = default(string);
            string text2 = default(string);
            Assembly assembly = default(Assembly);
            string text3 = default(string);
            Stream stream = default(Stream);
            IFormatter formatter = null;
            object[] array = default(object[]);
            Hashtable hashtable = null;
            try
            {
                me = YPC.A(im, type) as ME;
                // The branch taken when LBE.A matches the constant never reads io, and it returns
                // null when the type has no ME.
                if ((int)LBE.A(context) == RI.A(38864))
                {
                    if (me == null)
                    {
                        return null;
                    }
                    // When GF.elb accepts AB, me.O() runs before AB is read below.
                    if (GF.elb(me.AB))
                    {
                        me.O();
                    }
                    // DC decides whether the string handed to KBE.A comes from ejw() or is AB
                    // itself.
                    text = (me.DC ? me.ejw() : me.AB);
                    KBE.A(context, type, text);
                    return new AF(me);
                }
                // A string that GF.elb rejects is stored in AB and skips the assembly scan. With
                // no registered ME, me is null here, so the assignment throws and the catch makes
                // the method return null.
                text2 = JBE.A(context, type, null);
                if (!GF.elb(text2))
                {
                    me.AB = text2;
                }
                else
                {
                    IEnumerator enumerator = IBE.A(io);
                    try
                    {
                        while (KM.A(enumerator))
                        {
                            assembly = (Assembly)BQC.A(enumerator);
                            string[] array2 = HBE.A(assembly);
                            for (int i = RI.A(38868); i < array2.Length; i += RI.A(38876))
                            {
                                text3 = array2[i];
                                // Only strings whose GBE.A result passes AXD.A against a fixed
                                // value are opened.
                                if (AXD.A(GBE.A(text3), QI.A(16185)))
                                {
                                    stream = JQC.A(assembly, text3);
                                    if (stream != null)
                                    {
                                        formatter = FBE.A();
                                        // A payload that isn't an object array gives null and is
                                        // skipped; the stream goes to FQC.A either way.
                                        array = (EBE.A(formatter, stream) as object[]);
                                        FQC.A(stream);
                                        if (array != null)
                                        {
                                            // The key is DBE.A(type). Every match in every
                                            // assembly overwrites AB, so the last match found
                                            // wins.
                                            hashtable = (Hashtable)array[RI.A(38872)];
                                            text2 = (YPC.A(hashtable, DBE.A(type)) as string);
                                            if (!GF.elb(text2))
                                            {
                                                me.AB = text2;
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                    finally
                    {
                        // Runs even when the scan throws, and only if the enumerator implements
                        // IDisposable.
                        IDisposable disposable = enumerator as IDisposable;
                        if (disposable != null)
                        {
                            JM.A(disposable);
                        }
                    }
                }
                // AB may be unchanged here if neither source produced a string.
                return new AF(me);
            }
            catch
            {
            }
            // Every exception above is swallowed, so callers see null and never an error.
            return null;
        }
    }
}
