namespace A
{
    using System;
    using System.CodeDom.Compiler;
    using System.ComponentModel;
    using System.Diagnostics;
    using System.Drawing;
    using System.Globalization;
    using System.Resources;

    /// <summary>
    ///   A strongly-typed resource class, for looking up localized strings, etc.
    /// </summary>
    [ GeneratedCode("System.Resources.Tools.StronglyTypedResourceBuilder", "16.0.0.0"),
      DebuggerNonUserCode ]
    internal class @B
    {
        private static ResourceManager resourceMan;
        private static CultureInfo m_Culture;

        internal B()
        {
        }

        /// <summary>Returns the cached ResourceManager instance used by this class.</summary>
        [ EditorBrowsable(EditorBrowsableState.Advanced) ]
        internal static ResourceManager ResourceManager
        {
            get
            {
                try
                {
                    // Created on first access and then reused. There is no lock, so two threads
                    // making the first access together can each create one, and the last write
                    // wins.
                    if (object.ReferenceEquals(@B.resourceMan, (object) null))
                    {
                        ResourceManager resourceMan = new ResourceManager(QI.A(2904), typeof (@B).Assembly);
                        @B.resourceMan = resourceMan;
                    }
                    return @B.resourceMan;
                }
                catch (Exception ex)
                {
                    // The failure is passed to QJ.C first; the bare throw then rethrows with the
                    // original stack trace.
                    QJ.C(ex);
                    throw;
                }
            }
        }

        /// <summary>
        ///   Overrides the current thread's CurrentUICulture property for all
        ///   resource lookups using this strongly typed resource class.
        /// </summary>
        [ EditorBrowsable(EditorBrowsableState.Advanced) ]
        internal static CultureInfo Culture
        {
            get
            {
                try
                {
                    // Null means the ResourceManager falls back to the thread's CurrentUICulture.
                    return @B.m_Culture;
                }
                catch (Exception ex)
                {
                    QJ.C(ex);
                    throw;
                }
            }
            set
            {
                try
                {
                    @B.m_Culture = value;
                }
                catch (Exception ex)
                {
                    // The rejected value is passed along with the exception before it is rethrown.
                    QJ.A(ex, (object) value);
                    throw;
                }
            }
        }

        internal static Icon PanCursorDrag
        {
            get
            {
                try
                {
                    // GetObject returns null for a missing name, and the cast then yields null. A
                    // resource of another type throws InvalidCastException.
                    return (Icon) ResourceManager.GetObject(QI.A(2911), @B.m_Culture);
                }
                catch (Exception ex)
                {
                    QJ.C(ex);
                    throw;
                }
            }
        }

        internal static Icon PanCursorRelease
        {
            get
            {
                try
                {
                    return (Icon) ResourceManager.GetObject(QI.A(2938), @B.m_Culture);
                }
                catch (Exception ex)
                {
                    QJ.C(ex);
                    throw;
                }
            }
        }

        internal static string TreeExplorer_TagProjectRoot
        {
            get
            {
                try
                {
                    // Returns null when the name has no entry for the culture or its fallbacks.
                    return ResourceManager.GetString(QI.A(2971), @B.m_Culture);
                }
                catch (Exception ex)
                {
                    QJ.C(ex);
                    throw;
                }
            }
        }
    }
}
