using System.Collections.Generic;
using Ixtador.Framework.Shapes;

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
    }
}
