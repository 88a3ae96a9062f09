/*
 * Pairs one median shape with a list of mask shapes, both set once in the constructor and exposed
 * through get-only properties. The list reference is stored as passed, so additions or removals
 * made through it by any holder show in MaskShapes.
 */
using Ixtador.Framework.Properties;
using Ixtador.Framework.Shapes;
using Ixtador.Forms.Cad;
using Ixtador.Forms.Cad.Dialog;
using Ixtador.Forms.Cad.Edit;
using Ixtador.Forms.Cad.Factory;
using ScanMaster.Data;
using ScanMaster.Data.Laser;
using ScanMaster.Data.Shapes;
using System.Collections.Generic;
using System.Windows.Controls;

namespace A
{
    /// <summary>
    /// Holds a median shape together with its mask shapes.
    /// </summary>
    class MedianShapeWithMasks
    {
        private IxtadorShape medianShape;
        private List<IxtadorShape> maskShapes;
        /// <summary>
        /// Neither argument is checked; a null is stored and returned as is.
        /// </summary>
        public MedianShapeWithMasks(IxtadorShape medianShape, List<IxtadorShape> maskShapes)
        {
            this.medianShape = medianShape;
            this.maskShapes = maskShapes;
        }
        public IxtadorShape MedianShape
        {
            get
            {
                return medianShape;
            }
        }
        public List<IxtadorShape> MaskShapes
        {
            get
            {
                return maskShapes;
            }
        }
    }

}
