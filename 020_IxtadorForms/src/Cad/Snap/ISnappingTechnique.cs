/*
 * Defines a snapping step: initialize it, optionally with direction points, call Snap for each
 * mouse event to fill the snapped-point list, then call EndSnapping.
 */
using System.Collections.Generic;
using Ixtador.Framework.Shapes;

namespace Ixtador.Forms.Cad.Snap
{
    public interface ISnappingTechnique
    {
        void Initialize();
        void Initialize(IEnumerable<IxtadorPoint> snapDirectionPoints);
        bool Snap(CanvasMouseEventArgs eventArgs, IList<BasicSnapPoint> snappedPointList);
        void EndSnapping();

    }
}
