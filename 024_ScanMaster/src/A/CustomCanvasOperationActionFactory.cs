/*
 * Maps canvas operation codes to action objects for a tiling panel's canvas. The constructor
 * captures the panel view model, project context, canvas and an integer option. Each request tests
 * the operation, in order, against codes returned by ROK.A, and builds the first matching action
 * from whichever of those captured values it takes.
 */
using System;
using Ixtador.Forms.Cad;
using Ixtador.Forms.Cad.Factory;

namespace A;

internal class CustomCanvasOperationActionFactory : CanvasOperationActionFactory
{
    private PartSizeTilingPanelVM owner;

    private IScanProjectContext model;

    private ICanvas canvas;

    /// <summary>
    /// Passed unchanged into the VJK and LJK actions; no other branch uses it.
    /// </summary>
    private int option;

    internal CustomCanvasOperationActionFactory(PartSizeTilingPanelVM owner, IScanProjectContext model, ICanvas canvas, int option)
    {
        this.owner = owner;
        this.canvas = canvas;
        this.model = model;
        this.option = option;
    }

    /// <summary>
    /// Unmatched codes return null; OLK, WLK and SLK each answer two distinct codes.
    /// </summary>
    protected override IAction CreateCustomOperationAction(CanvasOperation operationType)
    {
        try
        {
            if ((int)operationType == ROK.A(148546))
            {
                return new VJK(owner, model, canvas, option);
            }
            if ((int)operationType == ROK.A(148550))
            {
                return new LJK(owner, model, canvas, option);
            }
            if ((int)operationType == ROK.A(148554))
            {
                return new OLK(owner);
            }
            if ((int)operationType == ROK.A(148558))
            {
                return new WLK(owner);
            }
            if ((int)operationType == ROK.A(148562))
            {
                return new SLK(owner, model);
            }
            if ((int)operationType == ROK.A(148566))
            {
                return new OLK(owner);
            }
            if ((int)operationType == ROK.A(148570))
            {
                return new WLK(owner);
            }
            if ((int)operationType == ROK.A(148574))
            {
                return new SLK(owner, model);
            }
            if ((int)operationType == ROK.A(148578))
            {
                return new PAK(model);
            }
            if ((int)operationType == ROK.A(148582))
            {
                return new ConvertToDrillShapeAction(model);
            }
            return null;
        }
        catch (Exception ex)
        {
            QPK.D(ex, this, operationType);
            // A bare throw keeps the original stack trace after QPK.D receives the exception, this
            // factory and the operation.
            throw;
        }
    }
}
