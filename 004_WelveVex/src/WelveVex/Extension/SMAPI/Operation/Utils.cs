using System.Collections.Generic;
using A;
using Ixtador.Framework.Shapes;
using WelveVex.ScanDevice.Base;

namespace WelveVex.Extension.SMAPI.Operation
{
    /// <summary>
    /// What the join and hatch operations do to the layers before they gather their shapes into
    /// one working layer.
    /// </summary>
    internal static class Utils
    {
        /// <summary>
        /// Every shape of the layers, layer by layer.
        /// </summary>
        internal static IList<IxtadorShape> GetShapeList(IList<IxtadorLayer> layerList)
        {
            List<IxtadorShape> shapes = new List<IxtadorShape>();
            foreach (IxtadorLayer layer in layerList)
            {
                shapes.AddRange(layer.Shapes);
            }
            return shapes;
        }

        /// <summary>
        /// Gives each shape without laser parameters those of its layer, so that they stay with
        /// the shape once the shapes leave their layers.
        /// </summary>
        internal static void PrepareLayerList(IList<IxtadorLayer> layerList)
        {
            foreach (IxtadorLayer layer in layerList)
            {
                LaserParameters laserParameters = IxtadorToScanConverter.GetLaserParameters(layer);
                if (laserParameters == null)
                {
                    continue;
                }
                foreach (IxtadorShape shape in layer.Shapes)
                {
                    if (IxtadorToScanConverter.GetLaserParameters(shape) == null)
                    {
                        IxtadorToScanConverter.SetLaserParameters(new[] { shape }, laserParameters);
                    }
                }
            }
        }

        /// <summary>
        /// The laser parameters of the first shape that has any, or null.
        /// </summary>
        internal static LaserParameters FirstLaserParameters(IList<IxtadorShape> shapeList)
        {
            foreach (IxtadorShape shape in shapeList)
            {
                LaserParameters laserParameters = IxtadorToScanConverter.GetLaserParameters(shape);
                if (laserParameters != null)
                {
                    return laserParameters;
                }
            }
            return null;
        }

        /// <summary>
        /// A new layer with the settings of the layer, without its shapes.
        /// </summary>
        internal static IxtadorLayer DuplicateLayer(IxtadorLayer layer)
        {
            IxtadorLayer duplicate = new IxtadorLayer();
            duplicate.Copy(layer);
            return duplicate;
        }

        /// <summary>
        /// A new layer with the settings of the layer holding the same shapes (the shapes are not
        /// copied).
        /// </summary>
        internal static IxtadorLayer CloneUnsafe(this IxtadorLayer layer)
        {
            IxtadorLayer clone = DuplicateLayer(layer);
            clone.AddShapes(layer.Shapes);
            return clone;
        }

        /// <summary>
        /// Adds the shape unless the layer holds it already.
        /// </summary>
        internal static void AddAware(this IxtadorLayer layer, IxtadorShape shape)
        {
            if (!layer.Shapes.Contains(shape))
            {
                layer.AddShapes(shape);
            }
        }

        /// <summary>
        /// Gives each shape the laser parameters (A.IxtadorToScanConverter).
        /// </summary>
        internal static void SetLaserParameters(IList<IxtadorShape> shapes, LaserParameters laserParameters)
        {
            IxtadorToScanConverter.SetLaserParameters(shapes, laserParameters);
        }
    }
}
