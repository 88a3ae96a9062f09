using System;
using Ixtador.Forms.Cad;
using ScanMasterDesigner.License;

namespace A
{
    /// <summary>
    /// Whether the canvas host may start a canvas operation picked from a menu: an operation that
    /// is a licensed feature of the canvas asks the licence (the popup refuses as the licence
    /// does); any other operation runs.
    /// </summary>
    internal static class UWJ
    {
        internal static bool far(CanvasOperation operation)
        {
            FeatureInfo feature = default(FeatureInfo);
            try
            {
                feature = Feature(operation);
                return feature == null || FeatureManager.PopupLicense(feature);
            }
            catch (Exception ex)
            {
                QPK.B(ex, operation, feature);
                throw;
            }
        }

        private static FeatureInfo Feature(CanvasOperation operation)
        {
            CanvasOperationsFeatureMatrix features = FeatureMatrix.Marking.CanvasOperations;
            switch (operation)
            {
                case CanvasOperation.Rotate: return features.Rotate;
                case CanvasOperation.Scale: return features.Scale;
                case CanvasOperation.Move: return features.Move;
                case CanvasOperation.MoveToOrigin: return features.MoveToOrigin;
                case CanvasOperation.Group: return features.Group;
                case CanvasOperation.RectangularArray: return features.RectangularArray;
                case CanvasOperation.PolarArray: return features.PolarArray;
                case CanvasOperation.Mirror:
                case CanvasOperation.MirrorOnXAxis:
                case CanvasOperation.MirrorOnYAxis:
                case CanvasOperation.MirrorOnGivenAxis: return features.Mirror;
                case CanvasOperation.Trim: return features.Trim;
                case CanvasOperation.Extend: return features.Extend;
                case CanvasOperation.Explode:
                case CanvasOperation.ExplodeToPrimitives: return features.Explode;
                case CanvasOperation.Fillet: return features.Fillet;
                case CanvasOperation.Chamfer: return features.Chamfer;
                case CanvasOperation.Join: return features.Join;
                case CanvasOperation.Break: return features.Break;
                case CanvasOperation.Divide: return features.Divide;
                case CanvasOperation.RemoveOverlaps: return features.RemoveOverlaps;
                case CanvasOperation.Clone: return features.Clone;
                default: return null;
            }
        }
    }
}
