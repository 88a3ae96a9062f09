/*
 * Exposes Width, CompactionMode and ErrorCorrectionLevel of the selected PDF417 barcodes as
 * nullable properties for a property page. Each getter hands a per-shape reader to a base helper.
 * Each setter ignores null and pushes the value through a per-shape writer; only when that helper
 * reports success is the value recorded in the store and the reference position refreshed. The
 * override at the end re-raises the LocationX and LocationY notifications. Every accessor passes a
 * caught exception and its context to ZWK and then rethrows it unchanged.
 */
using Ixtador.Framework.Barcode;
using Ixtador.Framework.Shapes;
using ScanMaster.PropertyViewer.View.Shapes2D;
using ScanMaster.PropertyViewer.ViewModel;
using ScanMaster.PropertyViewer.ViewModel.Shapes2D;
using ScanMasterDesigner.Framework.Wpf.Controls.Docking;
using System;
using System.Collections.ObjectModel;
using System.Linq.Expressions;
using PDF417ErrorCorrectionLevel = WelveVex.ScanDevice.Base.Pdf417ErrorCorrectionLevel;

namespace A {
  /// <summary>
  /// View model for PDF417 barcode settings; accessors assume each shape is a IxtadorBarcode whose
  /// settings are a PDF417BarcodeSetting.
  /// </summary>
  [DataTemplateView(typeof(PDF417BarcodePropertyPage))]
  internal class PDF417BarcodePropertyPageVM : PDF417BarcodePropertyPageBaseVM {
    public PDF417BarcodePropertyPageVM(ObservableCollection<Shape2DViewModel> shapes, 
               IShape2DPropertyPageService service) : base(shapes, service) {
    }

    /// <summary>
    /// Null writes nothing, and a value must first pass ValidateLengthProperty, so a rejected width
    /// leaves the shapes, the store and the reference position untouched.
    /// </summary>
    public float? Width {
      get {
        try {
          return GetFloatPropertyValue(this.GetWidth);
        } catch (Exception ex)
{ 
  ZWK.A(ex, (object) this);
  throw;
}
      }
      set {
        try {
          if(value.HasValue) {
          if(ValidateLengthProperty(value.Value)) {
            if(SetFloatPropertyValue(this.SetWidth, value.Value, false)) {
              SetToStore(() => Width, value);
              UpdateReferencePositionUI();
            }
          }
        }
        } catch (Exception ex)
{ 
  ZWK.D(ex, (object) this, (object) value);
  throw;
}
      }
    }

    public PDF417BarcodePropertyPageBaseVM.CompactionModes? CompactionMode {
      get {
        try {
          return GetEnumPropertyValue(GetCompactionMode);
        } catch (Exception ex)
{ 
  ZWK.A(ex, (object) this);
  throw;
}
      }
      set {
        try {
          if(value.HasValue) {
          // Both enum setters go through PDF417BarcodePropertyPageBaseVM's SetValue overloads and return early on null; a
          // mixed selection cannot be pushed through as null.
          if(SetEnumPropertyValue<PDF417BarcodePropertyPageBaseVM.CompactionModes>(SetValue, value.Value, false)) {
            SetToStore(() => CompactionMode, value);
            UpdateReferencePositionUI();
          }
        }
        } catch (Exception ex)
{ 
  ZWK.D(ex, (object) this, (object) value);
  throw;
}
      }
    }

    /// <summary>
    /// Unlike Width, neither enum setter validates its value before writing it to the shapes.
    /// </summary>
    public PDF417ErrorCorrectionLevel? ErrorCorrectionLevel {
      get {
        try {
          return GetEnumPropertyValue(GetErrorCorrectionLevel);
        } catch (Exception ex)
{ 
  ZWK.A(ex, (object) this);
  throw;
}
      }
      set {
        try {
          if(value.HasValue) {
          if(SetEnumPropertyValue<PDF417ErrorCorrectionLevel>(SetValue, value.Value, false)) {
            SetToStore(() => ErrorCorrectionLevel, value);
            UpdateReferencePositionUI();
          }
        }
        } catch (Exception ex)
{ 
  ZWK.D(ex, (object) this, (object) value);
  throw;
}
      }
    }

    /// <summary>
    /// The settings object is cast and written directly, so a shape that is not a IxtadorBarcode
    /// with a PDF417BarcodeSetting makes the dereference throw; the catch receives that exception
    /// and rethrows it.
    /// </summary>
    private void SetWidth(IxtadorShape shape, float width) {
      try {
        ((shape as IxtadorBarcode).BarcodeSettings as PDF417BarcodeSetting).Width = width;
      } catch (Exception ex)
{ 
  ZWK.B(ex, (object) this, (object) shape, (object) width);
  throw;
}
    }
    private float GetWidth(IxtadorShape shape) {
      try {
        return ((shape as IxtadorBarcode).BarcodeSettings as PDF417BarcodeSetting).Width;
      } catch (Exception ex)
{ 
  ZWK.D(ex, (object) this, (object) shape);
  throw;
}
    }
    /// <summary>
    /// The explicit enum cast converts by underlying numeric value, so a CompactMode of 2 becomes
    /// whichever CompactionModes member has value 2, with no name matching or range check.
    /// </summary>
    private PDF417BarcodePropertyPageBaseVM.CompactionModes GetCompactionMode(IxtadorShape shape) {
      try {
        return (PDF417BarcodePropertyPageBaseVM.CompactionModes)((shape as IxtadorBarcode).BarcodeSettings as PDF417BarcodeSetting).CompactMode;
      } catch (Exception ex)
{ 
  ZWK.D(ex, (object) this, (object) shape);
  throw;
}
    }
    /// <summary>
    /// Uses the same numeric conversion, here into the aliased Pdf417ErrorCorrectionLevel type.
    /// </summary>
    private PDF417ErrorCorrectionLevel GetErrorCorrectionLevel(IxtadorShape shape) {
      try {
        return (PDF417ErrorCorrectionLevel)((shape as IxtadorBarcode).BarcodeSettings as PDF417BarcodeSetting).ErrorCorrectionLevel;
      } catch (Exception ex)
{ 
  ZWK.D(ex, (object) this, (object) shape);
  throw;
}
    }

    /// <summary>
    /// Raises change notifications for LocationX and LocationY so that bindings re-read the
    /// location after the reference position changes.
    /// </summary>
    protected override void UpdatePropertyPageUIAccoringToReferencePositionChange() {
      try {
        RaisePropertyChanged(() => LocationX);
        RaisePropertyChanged(() => LocationY);
      } catch (Exception ex)
{ 
  ZWK.A(ex, (object) this);
  throw;
}
    }
  }
}
