using System.Collections.Generic;
using System.IO;
using A;
using Ixtador.Framework.Shapes;
using WelveVex.ScanDevice;
using WelveVex.ScanDevice.Base;

namespace WelveVex.Extension.SMAPI.Util
{
    /// <summary>
    /// Helpers the operations call on the framework's layers.
    /// </summary>
    internal static class UtilHelper
    {
        /// <summary>
        /// Widens leftTop (the minimum corner) and rightDown (the maximum corner) to take in the
        /// boundary of every shape of the layers; shapes without a boundary are skipped.
        /// </summary>
        internal static void GetLayerTransformAxisAlignedBoundingBox(IList<IxtadorLayer> layerList, IxtadorPoint leftTop, IxtadorPoint rightDown)
        {
            IxtadorRectangle boundary = new IxtadorRectangle();
            foreach (IxtadorLayer layer in layerList)
            {
                foreach (IxtadorShape shape in layer.Shapes)
                {
                    if (!shape.Boundary(boundary))
                    {
                        continue;
                    }
                    if (boundary.Left < leftTop.X)
                    {
                        leftTop.X = boundary.Left;
                    }
                    if (boundary.Bottom < leftTop.Y)
                    {
                        leftTop.Y = boundary.Bottom;
                    }
                    if (boundary.Right > rightDown.X)
                    {
                        rightDown.X = boundary.Right;
                    }
                    if (boundary.Top > rightDown.Y)
                    {
                        rightDown.Y = boundary.Top;
                    }
                }
            }
        }

        /// <summary>
        /// The framework layers of scan layers, shape by shape (A.ScanToIxtadorConverter); a shape with no framework
        /// kind is left out.
        /// </summary>
        internal static IList<IxtadorLayer> ToIxtadorLayers(IList<ScanLayer> layerList)
        {
            List<IxtadorLayer> result = new List<IxtadorLayer>();
            foreach (ScanLayer layer in layerList)
            {
                IxtadorLayer ixtadorLayer = ScanToIxtadorConverter.ToIxtadorLayer(layer);
                foreach (ScanShape shape in layer.ShapeList)
                {
                    IxtadorShape ixtadorShape = ScanToIxtadorConverter.ToIxtadorShape(shape);
                    if (ixtadorShape != null)
                    {
                        ixtadorLayer.AddShapes(ixtadorShape);
                    }
                }
                result.Add(ixtadorLayer);
            }
            return result;
        }

        /// <summary>
        /// The scan layers of framework layers, each shape through A.IxtadorToScanConverter; a layer keeps its name
        /// and laser parameters.
        /// </summary>
        internal static IList<ScanLayer> ToScanLayers(IList<IxtadorLayer> layerList)
        {
            List<ScanLayer> result = new List<ScanLayer>();
            foreach (IxtadorLayer layer in layerList)
            {
                ScanLayer scanLayer = new ScanLayer();
                if (layer.LayerName != null)
                {
                    scanLayer.LayerName = layer.LayerName;
                }
                LaserParameters laserParameters = IxtadorToScanConverter.GetLaserParameters(layer);
                if (laserParameters != null)
                {
                    scanLayer.LaserParameters = laserParameters.Clone();
                }
                foreach (ScanShape shape in ToScanShapes(layer.Shapes))
                {
                    scanLayer.AddToShapeList(shape);
                }
                result.Add(scanLayer);
            }
            return result;
        }

        /// <summary>
        /// The scan shapes of the shapes of every layer, in order.
        /// </summary>
        internal static IList<ScanShape> ToScanShapes(IList<IxtadorLayer> layerList)
        {
            List<ScanShape> result = new List<ScanShape>();
            foreach (IxtadorLayer layer in layerList)
            {
                result.AddRange(ToScanShapes(layer.Shapes));
            }
            return result;
        }

        private static IList<ScanShape> ToScanShapes(IList<IxtadorShape> shapes)
        {
            List<ScanShape> result = new List<ScanShape>();
            foreach (IxtadorShape shape in shapes)
            {
                result.AddRange(IxtadorToScanConverter.ToScanShapes(shape));
            }
            return result;
        }

        /// <summary>
        /// Gives every layer and every shape of it the laser parameters; null changes nothing.
        /// </summary>
        internal static void SetLaserParameters(IList<IxtadorLayer> layerList, LaserParameters laserParameters)
        {
            if (layerList == null || laserParameters == null)
            {
                return;
            }
            foreach (IxtadorLayer layer in layerList)
            {
                SetLaserParameters(layer, laserParameters);
                IxtadorToScanConverter.SetLaserParameters(layer.Shapes, laserParameters);
            }
        }

        internal static void SetLaserParameters(IxtadorLayer layer, LaserParameters laserParameters)
        {
            if (laserParameters == null)
            {
                return;
            }
            if (layer.Extender == null)
            {
                layer.Extender = new PropertyExtender();
            }
            if (layer.Extender.IsPropertyRegistered(ScanToIxtadorConverter.LaserParametersKey))
            {
                layer.Extender.SetProperty(ScanToIxtadorConverter.LaserParametersKey, laserParameters.Clone());
            }
            else
            {
                layer.Extender.RegisterProperty(ScanToIxtadorConverter.LaserParametersKey, laserParameters.Clone());
            }
        }

        /// <summary>
        /// Gives each layer the laser parameters its tool maps to: the tool is the layer's name, or
        /// its colour in colour mode, and the mapping's entry "0" stands for a tool it does not
        /// list. A layer whose tool has no readable laser parameter file keeps its own.
        /// </summary>
        internal static void SetLaserToolMapping(IList<IxtadorLayer> layerList, LaserToolMapping laserToolMapping)
        {
            if (layerList == null || laserToolMapping == null || laserToolMapping.MappingData == null)
            {
                return;
            }
            foreach (IxtadorLayer layer in layerList)
            {
                string tool = laserToolMapping.RecipeMapMode == LaserToolMapMode.LayerColor ? layer.Color.ToString() : layer.LayerName;
                LaserToolMapDetails details = null;
                if (tool == null || !laserToolMapping.MappingData.TryGetValue(tool, out details) || string.IsNullOrEmpty(details.LaserRecipeName))
                {
                    laserToolMapping.MappingData.TryGetValue("0", out details);
                }
                if (details == null || string.IsNullOrEmpty(details.LaserRecipeName))
                {
                    continue;
                }
                try
                {
                    LaserParameters laserParameters = LaserParameters.CreateLaserParameters(details.LaserRecipeName);
                    if (laserParameters != null)
                    {
                        SetLaserParameters(layer, laserParameters);
                    }
                }
                catch (FileNotFoundException)
                {
                }
            }
        }
    }
}
