/*
 * Exposes fixed, culture-independent strings and three bitmaps stored as embedded resources, each
 * through a static read-only property. Every property goes through the lazily created
 * ResourceManager and passes the shared resourceCulture field, so a culture set through Culture
 * applies to all later lookups. The base name and every key come from OJK.A calls with numeric
 * arguments rather than literals. Each accessor wraps its body in a try block whose catch hands
 * the exception and the accessor's locals to an OKK method. It then rethrows with a bare throw, so
 * callers still see the original exception and stack trace.
 */
#pragma warning disable 1591

using A;

namespace ScanMasterDesigner.Resources {
    
    
    /// <summary>
    ///   Strongly-typed string and image resources.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "16.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    internal class NonLocalizingResources {
        
        /// <summary>
        /// Cached manager that stays null until the first read of ResourceManager and is then
        /// reused by every lookup in this class.
        /// </summary>
        private static global::System.Resources.ResourceManager resourceMan;
        
        /// <summary>
        /// Culture passed to every GetString and GetObject call; while it is null, ResourceManager
        /// falls back to the current thread's CurrentUICulture.
        /// </summary>
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        /// <summary>
        /// All values are reached through static members, so an instance holds no state of its own.
        /// </summary>
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal NonLocalizingResources() {
        }
        
        /// <summary>
        ///   Returns the cached ResourceManager instance used by this class.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                // isNull, manager and result are declared before the try so that the catch can
                // pass their values at the point of failure to OKK.B.
                bool isNull = default(bool);
                global::System.Resources.ResourceManager manager = default(global::System.Resources.ResourceManager), result = default(global::System.Resources.ResourceManager);
                try {
                    // Lazy initialization: only a read that finds the field still null builds a
                    // manager; every later read returns the cached instance directly.
                    isNull = object.ReferenceEquals(resourceMan, null);
                    if (isNull) {
                        // The base name comes from OJK.A. It is resolved against the resources
                        // embedded in the assembly that contains NonLocalizingResources.
                        manager = new global::System.Resources.ResourceManager(OJK.A(17064), typeof(NonLocalizingResources).Assembly);
                        // Storing into the static field makes this manager the one shared by all
                        // properties. Constructing a ResourceManager does not open the resource
                        // stream, so a wrong base name shows up later as a
                        // MissingManifestResourceException from GetString or GetObject rather than
                        // here.
                        resourceMan = manager;
                    }

                    result = resourceMan;
                    return result;
                } catch (global::System.Exception ex) {
                    // Whatever fails in the getter, the exception and all three locals go to
                    // OKK.B. The bare throw then rethrows the same exception object with its stack
                    // trace intact.
                    OKK.B(ex, isNull, manager, result);
                    throw;
                }
            }
        }

        /// <summary>
        ///   Overrides the current thread's CurrentUICulture property for all
        ///   resource lookups using this strongly typed resource class.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Globalization.CultureInfo Culture {
            // This is a plain read of the shared field, so it returns null until a culture has
            // been assigned.
            get {
                global::System.Globalization.CultureInfo result = default(global::System.Globalization.CultureInfo);
                try {
                    result = resourceCulture;
                    return result;
                } catch (global::System.Exception ex) {
                    OKK.A(ex, result);
                    throw;
                }
            }
            // An assignment changes the culture used by every property in this class for all later
            // lookups. Assigning null sends lookups back to CurrentUICulture.
            set {
                try {
                    resourceCulture = value;
                } catch (global::System.Exception ex) {
                    OKK.A(ex, value);
                    throw;
                }
            }
        }
        
        /// <summary>
        /// Returns the string stored under the key from OJK.A(17075). GetString yields null when no
        /// entry has that key, and throws InvalidOperationException when the entry exists but holds
        /// a non-string value.
        /// </summary>
        internal static string ApplicationName {
            get {
                string result = default(string);
                try {
                    result = ResourceManager.GetString(OJK.A(17075), resourceCulture);
                    return result;
                } catch (global::System.Exception ex) {
                    OKK.A(ex, result);
                    throw;
                }
            }
        }
        
        /// <summary>
        /// Same lookup as the other string properties with its own key. If this is the first
        /// property read, it also triggers creation of the shared manager.
        /// </summary>
        internal static string CameraCalibrationFileName {
            get {
                string result = default(string);
                try {
                    result = ResourceManager.GetString(OJK.A(17106), resourceCulture);
                    return result;
                } catch (global::System.Exception ex) {
                    OKK.A(ex, result);
                    throw;
                }
            }
        }
        
        /// <summary>
        /// The value comes only from the embedded resource for this key; the property adds no
        /// formatting or fallback, so a missing entry reaches the caller as null.
        /// </summary>
        internal static string DeviceExplorerDeviceTypeLightningII {
            get {
                string result = default(string);
                try {
                    result = ResourceManager.GetString(OJK.A(17157), resourceCulture);
                    return result;
                } catch (global::System.Exception ex) {
                    OKK.A(ex, result);
                    throw;
                }
            }
        }
        
        /// <summary>
        /// Only the key argument separates this accessor from its neighbours; on failure, the key
        /// lookup's exception passes through OKK.A and is rethrown.
        /// </summary>
        internal static string DeviceExplorerDeviceTypeSC500 {
            get {
                string result = default(string);
                try {
                    result = ResourceManager.GetString(OJK.A(17228), resourceCulture);
                    return result;
                } catch (global::System.Exception ex) {
                    OKK.A(ex, result);
                    throw;
                }
            }
        }
        
        /// <summary>
        /// Returns the stored string for this key under resourceCulture, or under CurrentUICulture
        /// when no culture has been set.
        /// </summary>
        internal static string DiagnosticOnScriptEC1000 {
            get {
                string result = default(string);
                try {
                    result = ResourceManager.GetString(OJK.A(17287), resourceCulture);
                    return result;
                } catch (global::System.Exception ex) {
                    OKK.A(ex, result);
                    throw;
                }
            }
        }
        
        /// <summary>
        /// This accessor uses the same pattern, and result stays null in the catch if GetString
        /// itself threw.
        /// </summary>
        internal static string DiagnosticOnScriptLightningII {
            get {
                string result = default(string);
                try {
                    result = ResourceManager.GetString(OJK.A(17336), resourceCulture);
                    return result;
                } catch (global::System.Exception ex) {
                    OKK.A(ex, result);
                    throw;
                }
            }
        }
        
        /// <summary>
        /// Returns the string under this key; GetString re-reads the entry through the cached
        /// manager on each call rather than this property caching the value.
        /// </summary>
        internal static string DiagnosticOnScriptSC500 {
            get {
                string result = default(string);
                try {
                    result = ResourceManager.GetString(OJK.A(17395), resourceCulture);
                    return result;
                } catch (global::System.Exception ex) {
                    OKK.A(ex, result);
                    throw;
                }
            }
        }
        
        /// <summary>
        /// Returns the stored string for this key, or null if the embedded resources lack it.
        /// </summary>
        internal static string DrillShape_RecipeFileExtension {
            get {
                string result = default(string);
                try {
                    result = ResourceManager.GetString(OJK.A(17442), resourceCulture);
                    return result;
                } catch (global::System.Exception ex) {
                    OKK.A(ex, result);
                    throw;
                }
            }
        }
        
        /// <summary>
        /// Returns the stored string for this key through the shared manager and culture.
        /// </summary>
        internal static string FileInfoReportGenerator {
            get {
                string result = default(string);
                try {
                    result = ResourceManager.GetString(OJK.A(17503), resourceCulture);
                    return result;
                } catch (global::System.Exception ex) {
                    OKK.A(ex, result);
                    throw;
                }
            }
        }
        
        /// <summary>
        /// Returns the stored string for this key, passed back unchanged to the caller.
        /// </summary>
        internal static string Laser_RecipeFileExtension {
            get {
                string result = default(string);
                try {
                    result = ResourceManager.GetString(OJK.A(17550), resourceCulture);
                    return result;
                } catch (global::System.Exception ex) {
                    OKK.A(ex, result);
                    throw;
                }
            }
        }
        
        /// <summary>
        /// Returns the stored string for this key; its result is subject to the same null and type
        /// rules as ApplicationName.
        /// </summary>
        internal static string LaserType_FileExtension {
            get {
                string result = default(string);
                try {
                    result = ResourceManager.GetString(OJK.A(17601), resourceCulture);
                    return result;
                } catch (global::System.Exception ex) {
                    OKK.A(ex, result);
                    throw;
                }
            }
        }
        
        /// <summary>
        /// Bitmap lookups use GetObject instead of GetString, so the stored value comes back as an
        /// object and is cast afterwards.
        /// </summary>
        internal static global::System.Drawing.Bitmap PinFalseState {
            get {
                object obj = default(object);
                global::System.Drawing.Bitmap bitmap = default(global::System.Drawing.Bitmap);
                try {
                    obj = ResourceManager.GetObject(OJK.A(17648), resourceCulture);
                    // The cast turns a missing entry (null) into a null Bitmap. It throws
                    // InvalidCastException if the stored object is some other type, and the catch
                    // then passes that exception to OKK.D along with obj and bitmap.
                    bitmap = ((global::System.Drawing.Bitmap)(obj));
                    return bitmap;
                } catch (global::System.Exception ex) {
                    OKK.D(ex, obj, bitmap);
                    throw;
                }
            }
        }
        
        /// <summary>
        /// The accessor follows the same GetObject-then-cast path as PinFalseState, with its own
        /// key.
        /// </summary>
        internal static global::System.Drawing.Bitmap PinInputTrueState {
            get {
                object obj = default(object);
                global::System.Drawing.Bitmap bitmap = default(global::System.Drawing.Bitmap);
                try {
                    obj = ResourceManager.GetObject(OJK.A(17675), resourceCulture);
                    bitmap = ((global::System.Drawing.Bitmap)(obj));
                    return bitmap;
                } catch (global::System.Exception ex) {
                    OKK.D(ex, obj, bitmap);
                    throw;
                }
            }
        }
        
        /// <summary>
        /// The accessor follows the same GetObject-then-cast path with its own key; in the catch, a
        /// non-null obj together with a null bitmap marks a failed cast.
        /// </summary>
        internal static global::System.Drawing.Bitmap PinOutputTrueState {
            get {
                object obj = default(object);
                global::System.Drawing.Bitmap bitmap = default(global::System.Drawing.Bitmap);
                try {
                    obj = ResourceManager.GetObject(OJK.A(17710), resourceCulture);
                    bitmap = ((global::System.Drawing.Bitmap)(obj));
                    return bitmap;
                } catch (global::System.Exception ex) {
                    OKK.D(ex, obj, bitmap);
                    throw;
                }
            }
        }
        
        /// <summary>
        /// Returns the stored string for this key through GetString.
        /// </summary>
        internal static string Raster_RecipeFileExtension {
            get {
                string result = default(string);
                try {
                    result = ResourceManager.GetString(OJK.A(17747), resourceCulture);
                    return result;
                } catch (global::System.Exception ex) {
                    OKK.A(ex, result);
                    throw;
                }
            }
        }
        
        /// <summary>
        /// Returns the stored string for this key; the catch hands result, still null if the lookup
        /// threw, to OKK.A.
        /// </summary>
        internal static string RasterPresets_FileExtension {
            get {
                string result = default(string);
                try {
                    result = ResourceManager.GetString(OJK.A(17800), resourceCulture);
                    return result;
                } catch (global::System.Exception ex) {
                    OKK.A(ex, result);
                    throw;
                }
            }
        }
        
        /// <summary>
        /// Returns a stored string for this key; the property itself creates no thread.
        /// </summary>
        internal static string ThreadName_ApplicationActivityMonitor_ApplicationMonitorThread {
            get {
                string result = default(string);
                try {
                    result = ResourceManager.GetString(OJK.A(17855), resourceCulture);
                    return result;
                } catch (global::System.Exception ex) {
                    OKK.A(ex, result);
                    throw;
                }
            }
        }
        
        /// <summary>
        /// Returns the stored string for this key, with the same lookup and rethrow path as the
        /// other string properties.
        /// </summary>
        internal static string ThreadName_ApplicationActivityMonitor_UpdateUINotificationThread {
            get {
                string result = default(string);
                try {
                    result = ResourceManager.GetString(OJK.A(17980), resourceCulture);
                    return result;
                } catch (global::System.Exception ex) {
                    OKK.A(ex, result);
                    throw;
                }
            }
        }
        
        /// <summary>
        /// Returns the stored string for this key via the shared manager.
        /// </summary>
        internal static string ThreadName_CrashLogHelper_BeepingThread {
            get {
                string result = default(string);
                try {
                    result = ResourceManager.GetString(OJK.A(18110), resourceCulture);
                    return result;
                } catch (global::System.Exception ex) {
                    OKK.A(ex, result);
                    throw;
                }
            }
        }
        
        /// <summary>
        /// Returns the stored string for this key under the current resourceCulture.
        /// </summary>
        internal static string ThreadName_CrashLogHelper_LaserStopThread {
            get {
                string result = default(string);
                try {
                    result = ResourceManager.GetString(OJK.A(18189), resourceCulture);
                    return result;
                } catch (global::System.Exception ex) {
                    OKK.A(ex, result);
                    throw;
                }
            }
        }
        
        /// <summary>
        /// Returns the stored string for this key; a changed Culture affects this value like any
        /// other.
        /// </summary>
        internal static string ThreadName_CrashLogHelper_SaveAllOpenedFilesAndErrorMessageThread {
            get {
                string result = default(string);
                try {
                    result = ResourceManager.GetString(OJK.A(18272), resourceCulture);
                    return result;
                } catch (global::System.Exception ex) {
                    OKK.A(ex, result);
                    throw;
                }
            }
        }
        
        /// <summary>
        /// Returns the stored string for this key, or null if absent.
        /// </summary>
        internal static string ThreadName_ScanningDevice_ConnectToDeviceTryingThread {
            get {
                string result = default(string);
                try {
                    result = ResourceManager.GetString(OJK.A(18404), resourceCulture);
                    return result;
                } catch (global::System.Exception ex) {
                    OKK.A(ex, result);
                    throw;
                }
            }
        }
        
        /// <summary>
        /// Returns the stored string for this key through the same GetString call pattern.
        /// </summary>
        internal static string ThreadName_ScanningDevice_LoadConfigurationFromDeviceTryingThread {
            get {
                string result = default(string);
                try {
                    result = ResourceManager.GetString(OJK.A(18511), resourceCulture);
                    return result;
                } catch (global::System.Exception ex) {
                    OKK.A(ex, result);
                    throw;
                }
            }
        }
        
        /// <summary>
        /// Returns the stored string for this key; any exception is rethrown after OKK.A receives
        /// it.
        /// </summary>
        internal static string ThreadName_ScanningDevice_StartAutoConnectThread {
            get {
                string result = default(string);
                try {
                    result = ResourceManager.GetString(OJK.A(18643), resourceCulture);
                    return result;
                } catch (global::System.Exception ex) {
                    OKK.A(ex, result);
                    throw;
                }
            }
        }
        
        /// <summary>
        /// Returns the whole stored string for this key as one value; the property does no
        /// substitution or parsing of its contents.
        /// </summary>
        internal static string XYTableScriptTemplate {
            get {
                string result = default(string);
                try {
                    result = ResourceManager.GetString(OJK.A(18740), resourceCulture);
                    return result;
                } catch (global::System.Exception ex) {
                    OKK.A(ex, result);
                    throw;
                }
            }
        }
    }
}

#pragma warning restore 1591
