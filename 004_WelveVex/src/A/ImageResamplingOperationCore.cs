/*
 * Resizes every in-memory raster image in the given layers to one fixed width and height with a
 * chosen pixel interpolation, which is nearest-neighbour unless another is given. Size and method
 * are set at construction and applied alike to every image, whatever its own size. Execute repeats
 * the licence check, clones each input layer and adds each resized image shape to the clone,
 * giving one output layer per input layer in order. The output list is a single instance emptied
 * at the start of every call. GetOutput hands this operation and the layers from SetInput to
 * OperationHelper.GetOutputList.
 */
using ImageMagick;
using System;
using System.Collections.Generic;
using WelveVex.Extension.SMAPI.Operation;
using WelveVex.ScanDevice;
using WelveVex.ScanDevice.Base;
using Ixtador.Framework.Shapes;

namespace A;

[SmapiCppIgnored]
internal class ImageResamplingOperationCore : BaseOperation, IOperation, IOperationInternal
{
    private IList<ScanLayer> inputLayers;

    private IList<IxtadorLayer> outputLayers;

    private OperationCompleteEventHandler context;

    private PixelInterpolateMethod interpolateMethod;

    private int width;

    private int height;

    public override OperationType OpeartionType
    {
        get
        {
            return OperationType.ImageResampling;
        }
    }

    OperationCompleteEventHandler IOperationInternal.CompleteEventHandler
    {
        set
        {
            context = value;
        }
    }

    public ImageResamplingOperationCore(int width, int height, PixelInterpolateMethod interpolateMethod)
    {
        this.height = height;
        this.width = width;
        this.interpolateMethod = interpolateMethod;
        outputLayers = new List<IxtadorLayer>();
    }

    /// <summary>
    /// Nearest interpolation copies the closest source pixel instead of blending neighbours, which
    /// keeps hard edges and the existing set of colors.
    /// </summary>
    public ImageResamplingOperationCore(int width, int height)
    {
        this.height = height;
        this.width = width;
        interpolateMethod = PixelInterpolateMethod.Nearest;
        outputLayers = new List<IxtadorLayer>();
    }

    IList<IxtadorLayer> IOperationInternal.Execute(IList<IxtadorLayer> layers)
    {
        D();
        outputLayers.Clear();
        if (layers != null)
        {
            foreach (IxtadorLayer item in layers)
            {
                IxtadorLayer ixtadorLayer = item.CloneUnsafe();
                foreach (IxtadorShape shape in item.Shapes)
                {
                    if (shape.ShapeType == IxtadorShapeType.Image)
                    {
                        IxtadorImage ixtadorImage = shape as IxtadorImage;
                        ImageMagick.MagickImage magickImage = null;
                        // An image with nothing held in memory is skipped, and no AddAware call is
                        // made for it.
                        if (ixtadorImage.ImageMagickImageData != null)
                        {
                            magickImage = (ImageMagick.MagickImage)ixtadorImage.ImageMagickImageData.Clone();
                        }
                        if (magickImage != null)
                        {
                            // Width and height are cast to uint, so a negative value wraps to a
                            // very large size; for example, -1 becomes 4294967295.
                            magickImage.InterpolativeResize((uint)width, (uint)height, interpolateMethod);
                            // The shape receives the resized copy; the image it held, which the
                            // caller's raster image shape shares, is left as it was.
                            ixtadorImage.ImageMagickImageData = magickImage;
                            ixtadorLayer.AddAware(ixtadorImage);
                        }
                    }
                }
                outputLayers.Add(ixtadorLayer);
            }
        }
        return outputLayers;
    }

    public IList<ScanLayer> GetOutput()
    {
        return OperationHelper.GetOutputList(this, inputLayers);
    }

    public void SetInput(IList<ScanLayer> layerList)
    {
        inputLayers = layerList;
    }
}
