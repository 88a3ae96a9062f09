/*
 * Adds path-specific settings to the text property page: spacing along the path, deform, reverse,
 * and a flag that says whether reversing is offered. The constructor computes that flag once from
 * the initial selection, so later changes to the collection do not recompute it here. Each
 * nullable property delegates to base helpers with per-shape readers and writers, and it records
 * the value in the store when a write succeeds. EnableTextReverseSupport is held only in the
 * store, with no shape behind it.
 */
using Ixtador.Framework.Shapes;
using Ixtador.Framework.Util;
using ScanMaster.PropertyViewer.View.Shapes2D;
using ScanMaster.PropertyViewer.ViewModel.PropertyPages2D;
using ScanMaster.PropertyViewer.ViewModel.Shapes2D;
using ScanMasterDesigner.Framework.Wpf.Controls.Docking;
using System;
using System.Collections.ObjectModel;
using System.Linq.Expressions;

namespace A {
  /// <summary>
  /// View model for text laid along a path; accessors assume each selected shape is a IxtadorPathText.
  /// </summary>
  [DataTemplateView(typeof(PathTextPropertyPage))]
  internal class PathTextPropertyPageVM : TextShape2DPropertyPageVM {
    public PathTextPropertyPageVM(ObservableCollection<Shape2DViewModel> shapes, 
               ScanMaster.PropertyViewer.ViewModel.IShape2DPropertyPageService service) : base(shapes, service) {
      UpdateEnableTextReverseSupport(shapes);
    }

    public float? PathTextSpace {
      get {
        try {
          return GetFloatPropertyValue(this.GetPathTextSpace);
        } catch (Exception ex)
{ 
  ZWK.A(ex, (object) this);
  throw;
}
      }
      set {
        try {
          if(value.HasValue) {
          // Spacing is checked with ValidateLocationProperty rather than a length check, and none
          // of these setters refreshes the reference position.
          if(ValidateLocationProperty(value.Value)) {

            if(SetFloatPropertyValue(this.SetPathTextSpace, value.Value, false)) {
              SetToStore(() => PathTextSpace, value);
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

    public bool? Deform {
      get {
        try {
          return GetBoolPropertyValue(GetDeform);
        } catch (Exception ex)
{ 
  ZWK.A(ex, (object) this);
  throw;
}
      }
      set {
        try {
          // Null passes through to SetBoolPropertyValue here, as it does for Reverse.
          if(SetBoolPropertyValue(this.SetDeform, value, false)) {
            SetToStore(() => Deform, value);
          }
        } catch (Exception ex)
{ 
  ZWK.D(ex, (object) this, (object) value);
  throw;
}
      }
    }

    public bool? Reverse {
      get {
        try {
          return GetBoolPropertyValue(GetReverse);
        } catch (Exception ex)
{ 
  ZWK.A(ex, (object) this);
  throw;
}
      }
      set {
        try {
          if(SetBoolPropertyValue(SetReverse, value, false)) {
            SetToStore(() => Reverse, value);
          }
        } catch (Exception ex)
{ 
  ZWK.D(ex, (object) this, (object) value);
  throw;
}
      }
    }

    public bool EnableTextReverseSupport {
      get {
        try {
          return GetFromStore(() => EnableTextReverseSupport);
        } catch (Exception ex)
{ 
  ZWK.A(ex, (object) this);
  throw;
}
      }
      set {
        try {
          SetToStore(() => EnableTextReverseSupport, value);
        } catch (Exception ex)
{ 
  ZWK.D(ex, (object) this, (object) value);
  throw;
}
      }
    }

    private void SetPathTextSpace(IxtadorShape shape, float space) {
      try {
        (shape as IxtadorPathText).PathTextSpace = space;
      } catch (Exception ex)
{ 
  ZWK.B(ex, (object) this, (object) shape, (object) space);
  throw;
}
    }
    private float GetPathTextSpace(IxtadorShape shape) {
      try {
        return (shape as IxtadorPathText).PathTextSpace;
      } catch (Exception ex)
{ 
  ZWK.D(ex, (object) this, (object) shape);
  throw;
}
    }

    /// <summary>
    /// The deform flag is set before InvalidateLoadedData is called, so the invalidation follows
    /// the new value.
    /// </summary>
    private void SetDeform(IxtadorShape shape, bool deform) {
      try {
        (shape as IxtadorPathText).PathTextDeform = deform;
        (shape as IxtadorPathText).InvalidateLoadedData();
      } catch (Exception ex)
{ 
  ZWK.B(ex, (object) this, (object) shape, (object) deform);
  throw;
}
    }
    private bool GetDeform(IxtadorShape shape) {
      try {
        return (shape as IxtadorPathText).PathTextDeform;
      } catch (Exception ex)
{ 
  ZWK.D(ex, (object) this, (object) shape);
  throw;
}
    }

    /// <summary>
    /// pathText is declared outside the try so that the catch can pass it to ZWK.E; it is still
    /// null if the cast does not match.
    /// </summary>
    private void SetReverse(IxtadorShape shape, bool reverse) {
      IxtadorPathText pathText = default;
      try {
        pathText = shape as IxtadorPathText;
        // Writes only when the value differs, so a shape that already has the requested value is
        // not reassigned.
        if(pathText.PathTextReverse != reverse) {
        pathText.PathTextReverse = reverse;
      }
      } catch (Exception ex)
{ 
  ZWK.E(ex, (object) this, (object) shape, (object) reverse, (object) pathText);
  throw;
}
    }
    private bool GetReverse(IxtadorShape shape) {
      try {
        return (shape as IxtadorPathText).PathTextReverse;
      } catch (Exception ex)
{ 
  ZWK.D(ex, (object) this, (object) shape);
  throw;
}
    }

    /// <summary>
    /// Starts true, then clears to false and stops scanning at the first shape that is not path
    /// text or that PathTextUtil reports as not reversible; an empty collection keeps true.
    /// Example: a reversible path text followed by any other shape type gives true after the first
    /// pass and false at the second, which ends the loop.
    /// </summary>
    private void UpdateEnableTextReverseSupport(ObservableCollection<Shape2DViewModel> shapes) {
      bool reversible = default;
      try {
        reversible = true;
        foreach(Shape2DViewModel current in shapes) {
          if(current.Shape.ShapeType == IxtadorShapeType.PathText) {
          if(PathTextUtil.IsThisPathTextReversible(current.Shape as IxtadorPathText)) {
            reversible = true;
}else {
            reversible = false;

            break;
          }
        }else {
          reversible = false;

          break;
        }}
        // The result goes through the property setter, so it lands in the store that the getter
        // reads.
        EnableTextReverseSupport = reversible;
      } catch (Exception ex)
{ 
  ZWK.C(ex, (object) this, (object) shapes, (object) reversible, (object) default(global::System.Collections.Generic.IEnumerator<Shape2DViewModel>), (object) default(Shape2DViewModel));
  throw;
}
    }
  }
}
