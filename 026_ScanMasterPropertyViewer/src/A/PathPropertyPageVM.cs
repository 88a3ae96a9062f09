/*
 * Presents the Closed flag and the elevation of the selected paths for editing, handing per-shape
 * readers and writers to base helpers. Elevation is read from and written to the Z of each path's
 * start point only. Setters store the value only when the helper reports success, and only Closed
 * also refreshes the reference position.
 */
using Ixtador.Framework.Shapes;
using ScanMaster.PropertyViewer.View.Shapes2D;
using ScanMaster.PropertyViewer.ViewModel;
using ScanMaster.PropertyViewer.ViewModel.PropertyPages2D;
using ScanMaster.PropertyViewer.ViewModel.Shapes2D;
using ScanMasterDesigner.Framework.Wpf.Controls.Docking;
using System;
using System.Collections.ObjectModel;
using System.Linq.Expressions;

namespace A {
  /// <summary>
  /// View model for the path property page; every accessor assumes each selected shape is a
  /// IxtadorPath, since the cast result is dereferenced without a check.
  /// </summary>
  [DataTemplateView(typeof(PathPropertyPage))]
  internal class PathPropertyPageVM : TwoDShapePropertyPageVM {
    public PathPropertyPageVM(ObservableCollection<Shape2DViewModel> shapes, 
               IShape2DPropertyPageService service) : base(shapes, service) {
    }

    public bool? Closed {
      get {
        try {
          return GetBoolPropertyValue(this.GetClosed);
        } catch (Exception ex)
{ 
  ZWK.A(ex, (object) this);
  throw;
}
      }
      // Null is passed on to SetBoolPropertyValue rather than filtered here, unlike the float
      // setter below.
      set {
        try {
          if(SetBoolPropertyValue(this.SetClosed, value, false)) {
          SetToStore(() => Closed, value);
            UpdateReferencePositionUI();
          }
        } catch (Exception ex)
{ 
  ZWK.D(ex, (object) this, (object) value);
  throw;
}
      }
    }

    public float? Elevation {
      get {
        try {
          return GetFloatPropertyValue(GetElevation);
        } catch (Exception ex)
{ 
  ZWK.A(ex, (object) this);
  throw;
}
      }
      // Null is ignored, and a successful write is followed by neither validation nor a reference
      // position refresh.
      set {
        try {
          if(value.HasValue) {
          if(SetFloatPropertyValue(this.SetElevation, value.Value, false)) {
            SetToStore(() => Elevation, value);
          }
        }
        } catch (Exception ex)
{ 
  ZWK.D(ex, (object) this, (object) value);
  throw;
}
      }
    }

    private bool GetClosed(IxtadorShape shape) {
      try {
        return (shape as IxtadorPath).Closed;
      } catch (Exception ex)
{ 
  ZWK.D(ex, (object) this, (object) shape);
  throw;
}
    }
    private void SetClosed(IxtadorShape shape, bool closed) {
      try {
        (shape as IxtadorPath).Closed = closed;
      } catch (Exception ex)
{ 
  ZWK.B(ex, (object) this, (object) shape, (object) closed);
  throw;
}
    }

    /// <summary>
    /// Elevation is the start point's Z alone; no other point of the path is consulted.
    /// </summary>
    private float GetElevation(IxtadorShape shape) {
      try {
        return (shape as IxtadorPath).StartPointOfPath.Z;
      } catch (Exception ex)
{ 
  ZWK.D(ex, (object) this, (object) shape);
  throw;
}
    }
    /// <summary>
    /// Writes Z on the start point only; the other points of the path are not touched here.
    /// </summary>
    private void SetElevation(IxtadorShape shape, float elevation) {
      try {
        (shape as IxtadorPath).StartPointOfPath.Z = elevation;
      } catch (Exception ex)
{ 
  ZWK.B(ex, (object) this, (object) shape, (object) elevation);
  throw;
}
    }
  }
}
