/*
 * Turns every in-memory raster image in the given layers into a two-level black-and-white picture.
 * Execute first repeats the licence check. It then builds one output layer per input layer by
 * cloning the layer and adding each converted image shape to that clone. The output list is one
 * instance kept across calls and emptied at the start of each Execute, so a list returned earlier
 * is cleared by the next run. SetInput stores the scan layers that GetOutput passes, together with
 * this operation, to OperationHelper.GetOutputList.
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
internal class DitheringOperationCore : BaseOperation, IOperation, IOperationInternal
{
    private IList<ScanLayer> inputLayers;

    private IList<IxtadorLayer> outputLayers;

    private OperationCompleteEventHandler context;

    public override OperationType OpeartionType
    {
        get
        {
            return OperationType.Dithering;
        }
    }

    OperationCompleteEventHandler IOperationInternal.CompleteEventHandler
    {
        set
        {
            context = value;
        }
    }

    public DitheringOperationCore()
    {
        outputLayers = new List<IxtadorLayer>();
    }

    IList<IxtadorLayer> IOperationInternal.Execute(IList<IxtadorLayer> layers)
    {
        // Throws SmapiException with LicensingError when the design feature is not licensed,
        // before any layer is touched.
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
                        // An image with nothing held in memory is skipped.
                        if (ixtadorImage.ImageMagickImageData != null)
                        {
                            magickImage = (ImageMagick.MagickImage)ixtadorImage.ImageMagickImageData.Clone();
                        }
                        if (magickImage != null)
                        {
                            // Setting ColorType to Bilevel makes ImageMagick reduce the copy to
                            // black and white only.
                            magickImage.ColorType = ColorType.Bilevel;
                            // The shape receives the changed copy; the image it held, which the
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
