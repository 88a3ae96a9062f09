/*
 * Connects native callers to managed laser-marking objects through two levels of indirection. A
 * wrapper's first 8 bytes hold a pointer to an 8-byte middle block, and the middle block's 8 bytes
 * hold a GCHandle to the managed object. Get methods turn that handle back into the object and
 * cast it, Store methods overwrite the handle's target in place, and most Set methods dispose a
 * different, replaced object before storing the new one. Construct methods allocate and initialize
 * a middle block, point a caller-supplied wrapper at it and attach an object; Destroy methods
 * release the block and free it. Create methods parse their input first, then return a newly
 * allocated wrapper. The per-property setters go from wrapper to middle block to handle to object,
 * so the wrapper must have passed through a Construct or Create call first.
 */
using System;
using System.Diagnostics;
using System.Drawing;
using System.Runtime.InteropServices;
using System.Security;
using RenbetixSMAPICpp;
using WelveVex.ScanDevice;
using WelveVex.ScanDevice.Base;
using WelveVex.Extension.SMAPI;
using WelveVex.Extension.SMAPI.NickMarking;
using WelveVex.Extension.SMAPI.Operation;
using WelveVex.Extension.SMAPI.SurfaceMarking;

internal partial class Module1
{
    /// <summary>
    /// Parses the JSON before anything is allocated, so an exception from parsing leaves no native
    /// memory behind. It then builds a middle block holding the parsed LaserParameters and returns
    /// a new 8-byte wrapper that points at it. Nothing here frees either block after a successful
    /// return. The result is null only when the wrapper allocation itself yields null.
    /// </summary>
    internal unsafe static RenbetixLaserParameters* CreateLaserParametersFromJson(char* jsonString)
    {
        RenbetixLaserParameters* _ReturnValue;
        RenbetixLaserParametersMiddle* _pin;
        // new string(char*) copies UTF-16 characters up to the first null character, so the
        // caller's buffer is not referenced after this line.
        LaserParameters laserParameters = LaserParameters.CreateLaserParametersFromJsonString(new string(jsonString));
        // The block is 8 bytes: exactly the one 64-bit slot that every method here reads or writes
        // through a (long*) cast.
        RenbetixLaserParametersMiddle* _middle = (RenbetixLaserParametersMiddle*)@new(8uL);
        // Both branches of the try set this flag, so the finally block frees _middle only when
        // InitializeLaserParametersMiddle throws; the exception then propagates without leaking
        // the block.
        bool _getMemoryOrphaned = false;
        try
        {
            if (_middle != null)
            {
                // From here on, the pointer returned by initialization is used as the middle
                // block, not the raw allocation.
                _pin = InitializeLaserParametersMiddle(_middle);
                _getMemoryOrphaned = true;
            }
            else
            {
                // A null allocation result is carried forward as a null _pin, and no
                // initialization runs.
                _pin = null;
                _getMemoryOrphaned = true;
            }
        }
        finally
        {
            if (!_getMemoryOrphaned)
            {
                delete(_middle, 8uL);
            }
        }
        // Passes the middle block directly, not a wrapper, so SetLaserParameters reads the handle
        // straight from it. Any earlier target that implements IDisposable is disposed before the
        // parsed object is stored.
        SetLaserParameters((msclr.bx*)_pin, laserParameters);
        // This second 8-byte allocation becomes the wrapper returned to the caller; its only
        // content is the middle pointer written below.
        RenbetixLaserParameters* _allocated = (RenbetixLaserParameters*)@new(8uL);
        // The same guard pattern as the first allocation: the finally block deletes the wrapper
        // only if an exception leaves the try early.
        bool _returnOrphaned = false;
        try
        {
            // On success the wrapper's 8 bytes receive the middle pointer. This is the same layout
            // the Construct methods write into caller-supplied wrappers, and the layout the
            // setters dereference.
            if (_allocated != null)
            {
                *(long*)_allocated = (long)_pin;
                _ReturnValue = _allocated;
                _returnOrphaned = true;
            }
            else
            {
                _ReturnValue = null;
                _returnOrphaned = true;
            }
        }
        finally
        {
            if (!_returnOrphaned)
            {
                delete(_allocated, 8uL);
            }
        }
        return _ReturnValue;
    }
    /// <summary>
    /// Reads the handle value stored in the middle block, rebuilds the GCHandle and casts its
    /// target. A null target returns null, a target of another type throws InvalidCastException,
    /// and a zero handle value makes FromIntPtr throw InvalidOperationException. Callers pass the
    /// middle block, which they get by dereferencing the wrapper once.
    /// </summary>
    [SecuritySafeCritical]
    internal unsafe static LaserProfileSettings GetLaserProfileSettings(gk* laserProfileSettings)
    {
        nint _target = new IntPtr(*(long*)laserProfileSettings);
        GCHandle _gchandle = GCHandle.FromIntPtr(_target);
        return (LaserProfileSettings)_gchandle.Target;
    }
    /// <summary>
    /// Replaces the object behind the handle only when the new value is a different reference.
    /// Passing the object already stored does nothing, so that object is not disposed. The current
    /// object is read through cwn, once for each check. A non-null previous object that implements
    /// IDisposable is disposed before the store, and null is accepted as the new value.
    /// </summary>
    internal unsafe static void SetLaserParameters(msclr.bx* _pin, LaserParameters _new_ptr)
    {
        if (!ReferenceEquals(cwn((ca*)_pin), _new_ptr))
        {
            if (cwn((ca*)_pin) != null)
            {
                IDisposable iDisposable = cwn((ca*)_pin) as IDisposable;
                if (iDisposable != null)
                {
                    iDisposable.Dispose();
                }
            }
            // The store comes after the dispose, so the handle still refers to the old object
            // while it is being disposed. The handle itself is reused, not freed or reallocated.
            StoreLaserParameters((ca*)_pin, _new_ptr);
        }
    }
    /// <summary>
    /// Overwrites the target of the existing handle in place, so the middle block's 8 bytes never
    /// change and any wrapper pointing at this block sees the new object. Returns the same pointer
    /// it was given.
    /// </summary>
    [DebuggerStepThrough]
    [SecurityCritical]
    internal unsafe static ca* StoreLaserParameters(ca* middle, LaserParameters _new_ptr)
    {
        nint _target = new IntPtr(*(long*)middle);
        GCHandle _gchandle = GCHandle.FromIntPtr(_target);
        _gchandle.Target = _new_ptr;
        return middle;
    }
    /// <summary>
    /// Fills a caller-supplied wrapper. It allocates and initializes a middle block, writes the
    /// block's pointer into the wrapper's first 8 bytes, then attaches a new default
    /// LaserProfileSettings. Returns the same wrapper pointer; DestroyLaserProfileSettings undoes
    /// the allocation.
    /// </summary>
    internal unsafe static RenbetixLaserProfileSettings* ConstructLaserProfileSettings(RenbetixLaserProfileSettings* laserProfileSettings)
    {
        RenbetixLaserProfileSettingsMiddle* _middle = (RenbetixLaserProfileSettingsMiddle*)@new(8uL);
        // As in CreateLaserParametersFromJson, the flag lets the finally block free the block only
        // if initialization throws.
        bool _getMemoryOrphaned = false;
        RenbetixLaserProfileSettingsMiddle* _pin;
        try
        {
            if (_middle != null)
            {
                _pin = InitializeLaserProfileSettingsMiddle(_middle);
                _getMemoryOrphaned = true;
            }
            else
            {
                _pin = null;
                _getMemoryOrphaned = true;
            }
        }
        finally
        {
            if (!_getMemoryOrphaned)
            {
                delete(_middle, 8uL);
            }
        }
        *(long*)laserProfileSettings = (long)_pin;
        // The middle pointer must already be in the wrapper at this point, because the next call
        // reads it back from the wrapper instead of using _pin.
        LaserProfileSettings laserProfileSettings2 = new LaserProfileSettings();
        // If the handle already held a different IDisposable object, SetLaserProfileSettings
        // disposes it before storing the new one.
        SetLaserProfileSettings((msclr.gj*)*(long*)laserProfileSettings, laserProfileSettings2);
        return laserProfileSettings;
    }
    /// <summary>
    /// Reads the middle pointer back from the wrapper; a null pointer, such as one left by a failed
    /// allocation, skips all work. The release routine runs before the 8 bytes are freed, so it can
    /// still read the block. The wrapper's slot is not cleared afterwards, so the wrapper must not
    /// be used or destroyed again.
    /// </summary>
    internal unsafe static void DestroyLaserProfileSettings(RenbetixLaserProfileSettings* laserProfileSettings)
    {
        RenbetixLaserProfileSettingsMiddle* _pin = (RenbetixLaserProfileSettingsMiddle*)*(long*)laserProfileSettings;
        if (_pin != null)
        {
            ReleaseLaserProfileSettingsMiddle(_pin);
            delete(_pin, 8uL);
        }
    }
    /// <summary>
    /// Color.FromArgb with three components builds an opaque color with alpha 255. For example,
    /// 255, 128, 0 gives ARGB 255, 255, 128, 0. A component outside 0 to 255 throws
    /// ArgumentException before the settings object is touched.
    /// </summary>
    internal unsafe static void SetLaserProfileColor(RenbetixLaserProfileSettings* laserProfileSettings, int red, int green, int blue)
    {
        Color colorI = Color.FromArgb(red, green, blue);
        // Dereferences the wrapper once to reach the middle block, then GetLaserProfileSettings
        // resolves its handle. Each profile setter in this group uses the same two-step path, so a
        // destroyed or never-constructed wrapper fails here.
        GetLaserProfileSettings((gk*)*(long*)laserProfileSettings).Color = colorI;
    }
    /// <summary>
    /// Copies the native null-terminated text into a managed string before the assignment, so the
    /// caller may free its buffer as soon as the call returns.
    /// </summary>
    internal unsafe static void SetLaserProfileDescription(RenbetixLaserProfileSettings* laserProfileSettings, char* discription)
    {
        string stringS = new string(discription);
        GetLaserProfileSettings((gk*)*(long*)laserProfileSettings).Description = stringS;
    }
    /// <summary>
    /// The text is passed to ImageByteString as given; nothing in this method decodes or checks it.
    /// </summary>
    internal unsafe static void SetLaserProfileImageByteString(RenbetixLaserProfileSettings* laserProfileSettings, char* imageByteString)
    {
        string stringS = new string(imageByteString);
        GetLaserProfileSettings((gk*)*(long*)laserProfileSettings).ImageByteString = stringS;
    }
    internal unsafe static void SetLaserProfileLaser(RenbetixLaserProfileSettings* laserProfileSettings, char* laser)
    {
        string stringS = new string(laser);
        GetLaserProfileSettings((gk*)*(long*)laserProfileSettings).Laser = stringS;
    }
    internal unsafe static void SetLaserProfileLaserProcess(RenbetixLaserProfileSettings* laserProfileSettings, char* laserProcess)
    {
        string stringS = new string(laserProcess);
        GetLaserProfileSettings((gk*)*(long*)laserProfileSettings).LaserProcess = stringS;
    }
    internal unsafe static void SetLaserProfileMaterial(RenbetixLaserProfileSettings* laserProfileSettings, char* material)
    {
        string stringS = new string(material);
        GetLaserProfileSettings((gk*)*(long*)laserProfileSettings).Material = stringS;
    }
    /// <summary>
    /// The float is assigned directly, with no range check in this method.
    /// </summary>
    internal unsafe static void SetLaserProfileVersion(RenbetixLaserProfileSettings* laserProfileSettings, float profileVersion)
    {
        GetLaserProfileSettings((gk*)*(long*)laserProfileSettings).ProfileVersion = profileVersion;
    }
    /// <summary>
    /// Applies the same replace-and-dispose rule as SetLaserParameters, reading the current object
    /// through GetLaserProfileSettings up to three times. The pointer is only reinterpreted between
    /// two pointer types; both address the same middle block.
    /// </summary>
    internal unsafe static void SetLaserProfileSettings(msclr.gj* laserProfileSettings, LaserProfileSettings _new_ptr)
    {
        if (!ReferenceEquals(GetLaserProfileSettings((gk*)laserProfileSettings), _new_ptr))
        {
            if (GetLaserProfileSettings((gk*)laserProfileSettings) != null)
            {
                IDisposable iDisposable = GetLaserProfileSettings((gk*)laserProfileSettings) as IDisposable;
                if (iDisposable != null)
                {
                    iDisposable.Dispose();
                }
            }
            StoreLaserProfileSettings((gk*)laserProfileSettings, _new_ptr);
        }
    }
    /// <summary>
    /// Performs the same in-place handle update as StoreLaserParameters, for a LaserProfileSettings
    /// target.
    /// </summary>
    [DebuggerStepThrough]
    [SecurityCritical]
    internal unsafe static gk* StoreLaserProfileSettings(gk* middle, LaserProfileSettings _new_ptr)
    {
        nint _target = new IntPtr(*(long*)middle);
        GCHandle _gchandle = GCHandle.FromIntPtr(_target);
        _gchandle.Target = _new_ptr;
        return middle;
    }
    /// <summary>
    /// Follows the same construction sequence as ConstructLaserProfileSettings but attaches a new
    /// default LaserToolMapping. Pair it with DestroyLaserToolMapping.
    /// </summary>
    internal unsafe static RenbetixLaserToolMapping* ConstructLaserToolMapping(RenbetixLaserToolMapping* laserToolMapping)
    {
        RenbetixLaserToolMapModeMiddle* _middle = (RenbetixLaserToolMapModeMiddle*)@new(8uL);
        bool _getMemoryOrphaned = false;
        RenbetixLaserToolMapModeMiddle* _pin;
        try
        {
            if (_middle != null)
            {
                _pin = InitializeLaserToolMapModeMiddle(_middle);
                _getMemoryOrphaned = true;
            }
            else
            {
                _pin = null;
                _getMemoryOrphaned = true;
            }
        }
        finally
        {
            if (!_getMemoryOrphaned)
            {
                delete(_middle, 8uL);
            }
        }
        *(long*)laserToolMapping = (long)_pin;
        LaserToolMapping laserToolMapping2 = new LaserToolMapping();
        SetLaserToolMapping((msclr.gl*)*(long*)laserToolMapping, laserToolMapping2);
        return laserToolMapping;
    }
    /// <summary>
    /// Adopts an existing middle block instead of allocating one: nothing is initialized and no
    /// object is attached; the wrapper simply points at middle. A later DestroyLaserToolMapping on
    /// this wrapper releases and deletes that same block, so among wrappers sharing it, only one
    /// may be destroyed.
    /// </summary>
    internal unsafe static RenbetixLaserToolMapping* ConstructLaserToolMapping(RenbetixLaserToolMapping* laserToolMapping, RenbetixLaserToolMapModeMiddle* middle)
    {
        *(long*)laserToolMapping = (long)middle;
        return laserToolMapping;
    }
    /// <summary>
    /// Performs the same teardown as DestroyLaserProfileSettings, using the tool-map release
    /// routine; the wrapper is likewise left holding the freed pointer.
    /// </summary>
    internal unsafe static void DestroyLaserToolMapping(RenbetixLaserToolMapping* laserToolMapping)
    {
        RenbetixLaserToolMapModeMiddle* _pin = (RenbetixLaserToolMapModeMiddle*)*(long*)laserToolMapping;
        if (_pin != null)
        {
            ReleaseLaserToolMapModeMiddle(_pin);
            delete(_pin, 8uL);
        }
    }
    internal unsafe static void SetLaserToolMappingVersion(RenbetixLaserToolMapping* laserToolMapping, float version)
    {
        GetLaserToolMapping((gm*)*(long*)laserToolMapping).Version = version;
    }
    /// <summary>
    /// Reads the value straight off the resolved object, so a wrapper whose handle target is null
    /// makes this throw NullReferenceException.
    /// </summary>
    internal unsafe static float GetLaserToolMappingVersion(RenbetixLaserToolMapping* laserToolMapping)
    {
        return GetLaserToolMapping((gm*)*(long*)laserToolMapping).Version;
    }
    internal unsafe static void SetLaserToolMappingFileName(RenbetixLaserToolMapping* laserToolMapping, char* mappingFileName)
    {
        string stringX = new string(mappingFileName);
        GetLaserToolMapping((gm*)*(long*)laserToolMapping).MappingFileName = stringX;
    }
    /// <summary>
    /// Writes the mode into the RecipeMapMode property; GetLaserToolMappingMode reads the same
    /// property back.
    /// </summary>
    internal unsafe static void SetLaserToolMappingMode(RenbetixLaserToolMapping* laserToolMapping, ScanDeviceEnums.LaserToolMapMode laserToolMappingMode)
    {
        GetLaserToolMapping((gm*)*(long*)laserToolMapping).RecipeMapMode = laserToolMappingMode;
    }
    internal unsafe static ScanDeviceEnums.LaserToolMapMode GetLaserToolMappingMode(RenbetixLaserToolMapping* laserToolMapping)
    {
        return GetLaserToolMapping((gm*)*(long*)laserToolMapping).RecipeMapMode;
    }
    /// <summary>
    /// Uses the same two-allocation sequence as CreateLaserParametersFromJson. The path is handed
    /// to LaserToolMapping.CreateLaserToolMapping before any native memory is allocated, so if that
    /// call throws, there is nothing to free.
    /// </summary>
    internal unsafe static RenbetixLaserToolMapping* CreateLaserToolMappingFromFile(char* path)
    {
        RenbetixLaserToolMapping* _ReturnValue;
        RenbetixLaserToolMapModeMiddle* _pin;
        LaserToolMapping laserToolMapping = LaserToolMapping.CreateLaserToolMapping(new string(path));
        RenbetixLaserToolMapModeMiddle* _middle = (RenbetixLaserToolMapModeMiddle*)@new(8uL);
        bool _getMemoryOrphaned = false;
        try
        {
            if (_middle != null)
            {
                _pin = InitializeLaserToolMapModeMiddle(_middle);
                _getMemoryOrphaned = true;
            }
            else
            {
                _pin = null;
                _getMemoryOrphaned = true;
            }
        }
        finally
        {
            if (!_getMemoryOrphaned)
            {
                delete(_middle, 8uL);
            }
        }
        // Here _pin is the middle block itself, not a wrapper, so the handle is read from it
        // without an extra dereference.
        SetLaserToolMapping((msclr.gl*)_pin, laserToolMapping);
        RenbetixLaserToolMapping* _allocated = (RenbetixLaserToolMapping*)@new(8uL);
        bool _returnOrphaned = false;
        try
        {
            if (_allocated != null)
            {
                *(long*)_allocated = (long)_pin;
                _ReturnValue = _allocated;
                _returnOrphaned = true;
            }
            else
            {
                _ReturnValue = null;
                _returnOrphaned = true;
            }
        }
        finally
        {
            if (!_returnOrphaned)
            {
                delete(_allocated, 8uL);
            }
        }
        return _ReturnValue;
    }
    /// <summary>
    /// Identical to CreateLaserToolMappingFromFile, except that the text goes to
    /// CreateLaserToolMappingFromJsonString instead of being treated as a path.
    /// </summary>
    internal unsafe static RenbetixLaserToolMapping* CreateLaserToolMappingFromJson(char* jsonString)
    {
        RenbetixLaserToolMapping* _ReturnValue;
        RenbetixLaserToolMapModeMiddle* _pin;
        LaserToolMapping laserToolMapping = LaserToolMapping.CreateLaserToolMappingFromJsonString(new string(jsonString));
        RenbetixLaserToolMapModeMiddle* _middle = (RenbetixLaserToolMapModeMiddle*)@new(8uL);
        bool _getMemoryOrphaned = false;
        try
        {
            if (_middle != null)
            {
                _pin = InitializeLaserToolMapModeMiddle(_middle);
                _getMemoryOrphaned = true;
            }
            else
            {
                _pin = null;
                _getMemoryOrphaned = true;
            }
        }
        finally
        {
            if (!_getMemoryOrphaned)
            {
                delete(_middle, 8uL);
            }
        }
        SetLaserToolMapping((msclr.gl*)_pin, laserToolMapping);
        RenbetixLaserToolMapping* _allocated = (RenbetixLaserToolMapping*)@new(8uL);
        bool _returnOrphaned = false;
        try
        {
            if (_allocated != null)
            {
                *(long*)_allocated = (long)_pin;
                _ReturnValue = _allocated;
                _returnOrphaned = true;
            }
            else
            {
                _ReturnValue = null;
                _returnOrphaned = true;
            }
        }
        finally
        {
            if (!_returnOrphaned)
            {
                delete(_allocated, 8uL);
            }
        }
        return _ReturnValue;
    }
    /// <summary>
    /// Performs the same handle lookup as GetLaserProfileSettings, cast to LaserToolMapping, and is
    /// reached from the wrapper-based accessors above through one dereference.
    /// </summary>
    [SecuritySafeCritical]
    internal unsafe static LaserToolMapping GetLaserToolMapping(gm* laserToolMapping)
    {
        nint _target = new IntPtr(*(long*)laserToolMapping);
        GCHandle _gchandle = GCHandle.FromIntPtr(_target);
        return (LaserToolMapping)_gchandle.Target;
    }
    /// <summary>
    /// Follows the same replace-and-dispose rule as SetLaserParameters. Create methods call it with
    /// a freshly initialized middle block; ConstructLaserToolMapping calls it with a pointer reread
    /// from the wrapper.
    /// </summary>
    internal unsafe static void SetLaserToolMapping(msclr.gl* laserToolMapping, LaserToolMapping _new_ptr)
    {
        if (!ReferenceEquals(GetLaserToolMapping((gm*)laserToolMapping), _new_ptr))
        {
            if (GetLaserToolMapping((gm*)laserToolMapping) != null)
            {
                IDisposable iDisposable = GetLaserToolMapping((gm*)laserToolMapping) as IDisposable;
                if (iDisposable != null)
                {
                    iDisposable.Dispose();
                }
            }
            StoreLaserToolMapping((gm*)laserToolMapping, _new_ptr);
        }
    }
    [DebuggerStepThrough]
    [SecurityCritical]
    internal unsafe static gm* StoreLaserToolMapping(gm* middle, LaserToolMapping _new_ptr)
    {
        nint _target = new IntPtr(*(long*)middle);
        GCHandle _gchandle = GCHandle.FromIntPtr(_target);
        _gchandle.Target = _new_ptr;
        return middle;
    }
    /// <summary>
    /// The return type is namespace-qualified. Otherwise the lookup is the same as the other Get
    /// methods.
    /// </summary>
    [SecuritySafeCritical]
    internal unsafe static WelveVex.Extension.SMAPI.License.LicenseManager GetLicenseManager(go* licenseManager)
    {
        nint _target = new IntPtr(*(long*)licenseManager);
        GCHandle _gchandle = GCHandle.FromIntPtr(_target);
        return (WelveVex.Extension.SMAPI.License.LicenseManager)_gchandle.Target;
    }
    /// <summary>
    /// Unlike most setters here, this one does not dispose the replaced LicenseManager. The current
    /// object is read for the reference comparison, and the handle target is then overwritten.
    /// </summary>
    internal unsafe static void SetLicenseManager(msclr.gn* licenseManager, WelveVex.Extension.SMAPI.License.LicenseManager _new_ptr)
    {
        if (!ReferenceEquals(GetLicenseManager((go*)licenseManager), _new_ptr))
        {
            GetLicenseManager((go*)licenseManager);
            StoreLicenseManager((go*)licenseManager, _new_ptr);
        }
    }
    [DebuggerStepThrough]
    [SecurityCritical]
    internal unsafe static go* StoreLicenseManager(go* middle, WelveVex.Extension.SMAPI.License.LicenseManager _new_ptr)
    {
        nint _target = new IntPtr(*(long*)middle);
        GCHandle _gchandle = GCHandle.FromIntPtr(_target);
        _gchandle.Target = _new_ptr;
        return middle;
    }
    /// <summary>
    /// LinearBarcodeShape, LineShape, MacroPdfBarcodeShape and MicroQRCodeBarcodeShape each repeat
    /// one triple. Get resolves the middle block's handle, Set disposes a different previous
    /// IDisposable object, and Store overwrites the handle target in place.
    /// </summary>
    [SecuritySafeCritical]
    internal unsafe static LinearBarcodeShape GetLinearBarcodeShape(gq* linearBarcodeShape)
    {
        nint _target = new IntPtr(*(long*)linearBarcodeShape);
        GCHandle _gchandle = GCHandle.FromIntPtr(_target);
        return (LinearBarcodeShape)_gchandle.Target;
    }
    /// <summary>
    /// Storing the object already held is a no-op, so setting the same shape twice never disposes
    /// it.
    /// </summary>
    internal unsafe static void SetLinearBarcodeShape(msclr.gp* linearBarcodeShape, LinearBarcodeShape _new_ptr)
    {
        if (!ReferenceEquals(GetLinearBarcodeShape((gq*)linearBarcodeShape), _new_ptr))
        {
            if (GetLinearBarcodeShape((gq*)linearBarcodeShape) != null)
            {
                IDisposable iDisposable = GetLinearBarcodeShape((gq*)linearBarcodeShape) as IDisposable;
                if (iDisposable != null)
                {
                    iDisposable.Dispose();
                }
            }
            StoreLinearBarcodeShape((gq*)linearBarcodeShape, _new_ptr);
        }
    }
    [DebuggerStepThrough]
    [SecurityCritical]
    internal unsafe static gq* StoreLinearBarcodeShape(gq* middle, LinearBarcodeShape _new_ptr)
    {
        nint _target = new IntPtr(*(long*)middle);
        GCHandle _gchandle = GCHandle.FromIntPtr(_target);
        _gchandle.Target = _new_ptr;
        return middle;
    }
    [SecuritySafeCritical]
    internal unsafe static LineShape GetLineShape(gs* lineShape)
    {
        nint _target = new IntPtr(*(long*)lineShape);
        GCHandle _gchandle = GCHandle.FromIntPtr(_target);
        return (LineShape)_gchandle.Target;
    }
    /// <summary>
    /// The old shape is disposed only when it is non-null and implements IDisposable; otherwise
    /// only the target changes.
    /// </summary>
    internal unsafe static void SetLineShape(msclr.gr* lineShape, LineShape _new_ptr)
    {
        if (!ReferenceEquals(GetLineShape((gs*)lineShape), _new_ptr))
        {
            if (GetLineShape((gs*)lineShape) != null)
            {
                IDisposable iDisposable = GetLineShape((gs*)lineShape) as IDisposable;
                if (iDisposable != null)
                {
                    iDisposable.Dispose();
                }
            }
            StoreLineShape((gs*)lineShape, _new_ptr);
        }
    }
    [SecurityCritical]
    [DebuggerStepThrough]
    internal unsafe static gs* StoreLineShape(gs* middle, LineShape _new_ptr)
    {
        nint _target = new IntPtr(*(long*)middle);
        GCHandle _gchandle = GCHandle.FromIntPtr(_target);
        _gchandle.Target = _new_ptr;
        return middle;
    }
    [SecuritySafeCritical]
    internal unsafe static MacroPdfBarcodeShape GetMacroPdfBarcodeShape(gu* macroPdfBarcodeShape)
    {
        nint _target = new IntPtr(*(long*)macroPdfBarcodeShape);
        GCHandle _gchandle = GCHandle.FromIntPtr(_target);
        return (MacroPdfBarcodeShape)_gchandle.Target;
    }
    internal unsafe static void SetMacroPdfBarcodeShape(msclr.gt* macroPdfBarcodeShape, MacroPdfBarcodeShape _new_ptr)
    {
        if (!ReferenceEquals(GetMacroPdfBarcodeShape((gu*)macroPdfBarcodeShape), _new_ptr))
        {
            if (GetMacroPdfBarcodeShape((gu*)macroPdfBarcodeShape) != null)
            {
                IDisposable iDisposable = GetMacroPdfBarcodeShape((gu*)macroPdfBarcodeShape) as IDisposable;
                if (iDisposable != null)
                {
                    iDisposable.Dispose();
                }
            }
            StoreMacroPdfBarcodeShape((gu*)macroPdfBarcodeShape, _new_ptr);
        }
    }
    [DebuggerStepThrough]
    [SecurityCritical]
    internal unsafe static gu* StoreMacroPdfBarcodeShape(gu* middle, MacroPdfBarcodeShape _new_ptr)
    {
        nint _target = new IntPtr(*(long*)middle);
        GCHandle _gchandle = GCHandle.FromIntPtr(_target);
        _gchandle.Target = _new_ptr;
        return middle;
    }
    [SecuritySafeCritical]
    internal unsafe static MicroQRCodeBarcodeShape GetMicroQRCodeBarcodeShape(gw* microQRCodeBarcodeShape)
    {
        nint _target = new IntPtr(*(long*)microQRCodeBarcodeShape);
        GCHandle _gchandle = GCHandle.FromIntPtr(_target);
        return (MicroQRCodeBarcodeShape)_gchandle.Target;
    }
    internal unsafe static void SetMicroQRCodeBarcodeShape(msclr.gv* microQRCodeBarcodeShape, MicroQRCodeBarcodeShape _new_ptr)
    {
        if (!ReferenceEquals(GetMicroQRCodeBarcodeShape((gw*)microQRCodeBarcodeShape), _new_ptr))
        {
            if (GetMicroQRCodeBarcodeShape((gw*)microQRCodeBarcodeShape) != null)
            {
                IDisposable iDisposable = GetMicroQRCodeBarcodeShape((gw*)microQRCodeBarcodeShape) as IDisposable;
                if (iDisposable != null)
                {
                    iDisposable.Dispose();
                }
            }
            StoreMicroQRCodeBarcodeShape((gw*)microQRCodeBarcodeShape, _new_ptr);
        }
    }
    [SecurityCritical]
    [DebuggerStepThrough]
    internal unsafe static gw* StoreMicroQRCodeBarcodeShape(gw* middle, MicroQRCodeBarcodeShape _new_ptr)
    {
        nint _target = new IntPtr(*(long*)middle);
        GCHandle _gchandle = GCHandle.FromIntPtr(_target);
        _gchandle.Target = _new_ptr;
        return middle;
    }
    [SecuritySafeCritical]
    internal unsafe static Model2D GetModel2D(ha* model2D)
    {
        nint _target = new IntPtr(*(long*)model2D);
        GCHandle _gchandle = GCHandle.FromIntPtr(_target);
        return (Model2D)_gchandle.Target;
    }
    /// <summary>
    /// Performs the same handle lookup, cast to OperationQueue; a target of another type throws
    /// InvalidCastException.
    /// </summary>
    [SecuritySafeCritical]
    internal unsafe static OperationQueue GetOperationQueue(hb* operationQueue)
    {
        nint _target = new IntPtr(*(long*)operationQueue);
        GCHandle _gchandle = GCHandle.FromIntPtr(_target);
        return (OperationQueue)_gchandle.Target;
    }
    internal unsafe static void SetModel2D(msclr.gx* @operator, Model2D _new_ptr)
    {
        if (!ReferenceEquals(GetModel2D((ha*)@operator), _new_ptr))
        {
            if (GetModel2D((ha*)@operator) != null)
            {
                IDisposable iDisposable = GetModel2D((ha*)@operator) as IDisposable;
                if (iDisposable != null)
                {
                    iDisposable.Dispose();
                }
            }
            StoreModel2D((ha*)@operator, _new_ptr);
        }
    }
    /// <summary>
    /// Follows the same replace-and-dispose rule, resolving the current ScanLayer through
    /// GetScanLayer, which is declared further down; declaration order has no effect in C#.
    /// </summary>
    internal unsafe static void SetScanLayer(msclr.gz* @operator, ScanLayer _new_ptr)
    {
        if (!ReferenceEquals(GetScanLayer((hc*)@operator), _new_ptr))
        {
            if (GetScanLayer((hc*)@operator) != null)
            {
                IDisposable iDisposable = GetScanLayer((hc*)@operator) as IDisposable;
                if (iDisposable != null)
                {
                    iDisposable.Dispose();
                }
            }
            StoreScanLayer((hc*)@operator, _new_ptr);
        }
    }
    [DebuggerStepThrough]
    [SecurityCritical]
    internal unsafe static ha* StoreModel2D(ha* @operator, Model2D _new_ptr)
    {
        nint _target = new IntPtr(*(long*)@operator);
        GCHandle _gchandle = GCHandle.FromIntPtr(_target);
        _gchandle.Target = _new_ptr;
        return @operator;
    }
    [SecuritySafeCritical]
    internal unsafe static ScanLayer GetScanLayer(hc* @operator)
    {
        nint _target = new IntPtr(*(long*)@operator);
        GCHandle _gchandle = GCHandle.FromIntPtr(_target);
        return (ScanLayer)_gchandle.Target;
    }
    [DebuggerStepThrough]
    [SecurityCritical]
    internal unsafe static hc* StoreScanLayer(hc* @operator, ScanLayer _new_ptr)
    {
        nint _target = new IntPtr(*(long*)@operator);
        GCHandle _gchandle = GCHandle.FromIntPtr(_target);
        _gchandle.Target = _new_ptr;
        return @operator;
    }
    /// <summary>
    /// Unlike the other Construct methods, this one attaches no object: SetModel3DUtil receives
    /// null. If the target is already null, the reference check skips the store; otherwise null is
    /// stored. Either way, the target ends up null until a later SetModel3DUtil supplies an object.
    /// </summary>
    internal unsafe static RenbetixModel3DUtil* ConstructModel3DUtil(RenbetixModel3DUtil* model3DUtil)
    {
        RenbetixModel3DUtilMiddle* _pin;
        RenbetixModel3DUtilMiddle* _middle = (RenbetixModel3DUtilMiddle*)@new(8uL);
        bool _getMemoryOrphaned = false;
        try
        {
            if (_middle != null)
            {
                _pin = InitializeModel3DUtilMiddle(_middle);
                _getMemoryOrphaned = true;
            }
            else
            {
                _pin = null;
                _getMemoryOrphaned = true;
            }
        }
        finally
        {
            if (!_getMemoryOrphaned)
            {
                delete(_middle, 8uL);
            }
        }
        *(long*)model3DUtil = (long)_pin;
        // Passes _pin directly rather than rereading it from the wrapper; the two are equal
        // because the wrapper was assigned _pin just before.
        SetModel3DUtil((msclr.hd*)_pin, null);
        return model3DUtil;
    }
    /// <summary>
    /// Calls fco with the middle block before freeing its 8 bytes; a null middle pointer in the
    /// wrapper skips both steps.
    /// </summary>
    internal unsafe static void DestroyModel3DUtil(RenbetixModel3DUtil* model3DUtil)
    {
        RenbetixModel3DUtilMiddle* _pin = (RenbetixModel3DUtilMiddle*)*(long*)model3DUtil;
        if (_pin != null)
        {
            fco(_pin);
            delete(_pin, 8uL);
        }
    }
    /// <summary>
    /// Like SetLicenseManager, this setter does not dispose the replaced object; it only compares
    /// references and overwrites the handle target.
    /// </summary>
    internal unsafe static void SetModel3DUtil(msclr.hd* _pin, Model3DUtil _new_ptr)
    {
        if (!ReferenceEquals(GetModel3DUtil((he*)_pin), _new_ptr))
        {
            GetModel3DUtil((he*)_pin);
            StoreModel3DUtil((he*)_pin, _new_ptr);
        }
    }
    [SecuritySafeCritical]
    internal unsafe static Model3DUtil GetModel3DUtil(he* _pin)
    {
        nint _target = new IntPtr(*(long*)_pin);
        GCHandle _gchandle = GCHandle.FromIntPtr(_target);
        return (Model3DUtil)_gchandle.Target;
    }
    [SecurityCritical]
    [DebuggerStepThrough]
    internal unsafe static he* StoreModel3DUtil(he* middle, Model3DUtil _new_ptr)
    {
        nint _target = new IntPtr(*(long*)middle);
        GCHandle _gchandle = GCHandle.FromIntPtr(_target);
        _gchandle.Target = _new_ptr;
        return middle;
    }
    /// <summary>
    /// The parameter is named middle and is cast to the lookup pointer type; the
    /// replace-and-dispose rule is the same as for the shapes.
    /// </summary>
    internal unsafe static void SetModelAxisVector(msclr.hf* middle, ModelAxisVector _new_ptr)
    {
        if (!ReferenceEquals(GetModelAxisVector((hg*)middle), _new_ptr))
        {
            if (GetModelAxisVector((hg*)middle) != null)
            {
                IDisposable iDisposable = GetModelAxisVector((hg*)middle) as IDisposable;
                if (iDisposable != null)
                {
                    iDisposable.Dispose();
                }
            }
            StoreModelAxisVector((hg*)middle, _new_ptr);
        }
    }
    [SecuritySafeCritical]
    internal unsafe static ModelAxisVector GetModelAxisVector(hg* middle)
    {
        nint _target = new IntPtr(*(long*)middle);
        GCHandle _gchandle = GCHandle.FromIntPtr(_target);
        return (ModelAxisVector)_gchandle.Target;
    }
    [DebuggerStepThrough]
    [SecurityCritical]
    internal unsafe static hg* StoreModelAxisVector(hg* middle, ModelAxisVector _new_ptr)
    {
        nint _target = new IntPtr(*(long*)middle);
        GCHandle _gchandle = GCHandle.FromIntPtr(_target);
        _gchandle.Target = _new_ptr;
        return middle;
    }
    [SecuritySafeCritical]
    internal unsafe static NewLineSerialItem GetNewLineSerialItem(hi* newLineSerialItem)
    {
        nint _target = new IntPtr(*(long*)newLineSerialItem);
        GCHandle _gchandle = GCHandle.FromIntPtr(_target);
        return (NewLineSerialItem)_gchandle.Target;
    }
    /// <summary>
    /// Follows the same replace-and-dispose rule as the shape setters, finishing with
    /// StoreNewLineSerialItem.
    /// </summary>
    internal unsafe static void SetNewLineSerialItem(msclr.hh* newLineSerialItem, NewLineSerialItem _new_ptr)
    {
        if (!ReferenceEquals(GetNewLineSerialItem((hi*)newLineSerialItem), _new_ptr))
        {
            if (GetNewLineSerialItem((hi*)newLineSerialItem) != null)
            {
                IDisposable iDisposable = GetNewLineSerialItem((hi*)newLineSerialItem) as IDisposable;
                if (iDisposable != null)
                {
                    iDisposable.Dispose();
                }
            }
            StoreNewLineSerialItem((hi*)newLineSerialItem, _new_ptr);
        }
    }
    [SecurityCritical]
    [DebuggerStepThrough]
    internal unsafe static hi* StoreNewLineSerialItem(hi* newLineSerialItem, NewLineSerialItem _new_ptr)
    {
        nint _target = new IntPtr(*(long*)newLineSerialItem);
        GCHandle _gchandle = GCHandle.FromIntPtr(_target);
        _gchandle.Target = _new_ptr;
        return newLineSerialItem;
    }
    /// <summary>
    /// Follows the same construction sequence as ConstructLaserProfileSettings, attaching a new
    /// NickMarking. The three tolerance setters below need a wrapper built this way or one holding
    /// a valid middle pointer.
    /// </summary>
    internal unsafe static RenbetixNickMarking* ConstructNickMarking(RenbetixNickMarking* nickMarking)
    {
        RenbetixNickMarkingMiddle* _middle = (RenbetixNickMarkingMiddle*)@new(8uL);
        bool _getMemoryOrphaned = false;
        RenbetixNickMarkingMiddle* _pin;
        try
        {
            if (_middle != null)
            {
                _pin = InitializeNickMarkingMiddle(_middle);
                _getMemoryOrphaned = true;
            }
            else
            {
                _pin = null;
                _getMemoryOrphaned = true;
            }
        }
        finally
        {
            if (!_getMemoryOrphaned)
            {
                delete(_middle, 8uL);
            }
        }
        *(long*)nickMarking = (long)_pin;
        NickMarking nickMarking2 = new NickMarking();
        SetNickMarking((msclr.hj*)*(long*)nickMarking, nickMarking2);
        return nickMarking;
    }
    internal unsafe static void DestroyNickMarking(RenbetixNickMarking* nickMarking)
    {
        RenbetixNickMarkingMiddle* _pin = (RenbetixNickMarkingMiddle*)*(long*)nickMarking;
        if (_pin != null)
        {
            ReleaseNickMarkingMiddle(_pin);
            delete(_pin, 8uL);
        }
    }
    /// <summary>
    /// The float is assigned as given; no range check happens in this method. The same holds for
    /// the joining and simplify tolerances.
    /// </summary>
    internal unsafe static void SetNickMarkingMaxSegmentationError(RenbetixNickMarking* nickMarking, float maxSegmentationError)
    {
        GetNickMarking((hk*)*(long*)nickMarking).MaxSegmentationError = maxSegmentationError;
    }
    internal unsafe static void SetNickMarkingJoiningTolerance(RenbetixNickMarking* nickMarking, float joiningTolerance)
    {
        GetNickMarking((hk*)*(long*)nickMarking).JoiningTolerance = joiningTolerance;
    }
    internal unsafe static void SetNickMarkingSimplifyTolerance(RenbetixNickMarking* nickMarking, float simplifyTolerance)
    {
        GetNickMarking((hk*)*(long*)nickMarking).SimplifyTolerance = simplifyTolerance;
    }
    /// <summary>
    /// Performs the same handle lookup as the other Get methods; a null target returns null, so the
    /// tolerance setters would then throw NullReferenceException.
    /// </summary>
    [SecuritySafeCritical]
    internal unsafe static NickMarking GetNickMarking(hk* nickMarking)
    {
        nint _target = new IntPtr(*(long*)nickMarking);
        GCHandle _gchandle = GCHandle.FromIntPtr(_target);
        return (NickMarking)_gchandle.Target;
    }
    internal unsafe static void SetNickMarking(msclr.hj* nickMarking, NickMarking _new_ptr)
    {
        if (!ReferenceEquals(GetNickMarking((hk*)nickMarking), _new_ptr))
        {
            if (GetNickMarking((hk*)nickMarking) != null)
            {
                IDisposable iDisposable = GetNickMarking((hk*)nickMarking) as IDisposable;
                if (iDisposable != null)
                {
                    iDisposable.Dispose();
                }
            }
            StoreNickMarking((hk*)nickMarking, _new_ptr);
        }
    }
    [DebuggerStepThrough]
    [SecurityCritical]
    internal unsafe static hk* StoreNickMarking(hk* nickMarking, NickMarking _new_ptr)
    {
        nint _target = new IntPtr(*(long*)nickMarking);
        GCHandle _gchandle = GCHandle.FromIntPtr(_target);
        _gchandle.Target = _new_ptr;
        return nickMarking;
    }
    [SecuritySafeCritical]
    internal unsafe static NumberSerialItem GetNumberSerialItem(hn* numberSerialItem)
    {
        nint _target = new IntPtr(*(long*)numberSerialItem);
        GCHandle _gchandle = GCHandle.FromIntPtr(_target);
        return (NumberSerialItem)_gchandle.Target;
    }
    /// <summary>
    /// Performs the same handle lookup, cast to ResetNumberAt.
    /// </summary>
    [SecuritySafeCritical]
    internal unsafe static ResetNumberAt GetResetNumberAt(ho* resetNumberAt)
    {
        nint _target = new IntPtr(*(long*)resetNumberAt);
        GCHandle _gchandle = GCHandle.FromIntPtr(_target);
        return (ResetNumberAt)_gchandle.Target;
    }
    /// <summary>
    /// Follows the replace-and-dispose rule, but the final store goes through eby instead of a
    /// Store method.
    /// </summary>
    internal unsafe static void SetNumberSerialItem(msclr.hl* numberSerialItem, NumberSerialItem _new_ptr)
    {
        if (!ReferenceEquals(GetNumberSerialItem((hn*)numberSerialItem), _new_ptr))
        {
            if (GetNumberSerialItem((hn*)numberSerialItem) != null)
            {
                IDisposable iDisposable = GetNumberSerialItem((hn*)numberSerialItem) as IDisposable;
                if (iDisposable != null)
                {
                    iDisposable.Dispose();
                }
            }
            eby((hn*)numberSerialItem, _new_ptr);
        }
    }
}
