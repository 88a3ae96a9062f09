using System;
using Ixtador.Framework.Shapes;

namespace A
{
    /// <summary>
    /// A scan image as the tray cell editor (TrayCellEditorControl) shows it: the image's shapes grouped under its
    /// index in the project's image list, a shape of type 1255, which the cell editor's
    /// manipulator (TrayCellImageManipulator), editing factory (TrayCellEditingActionFactory) and draw handler (TrayCellImageDrawHandler) take.
    /// </summary>
    internal class TrayCellImageShape : BoxGroupShape
    {
        public new const IxtadorShapeType CustomShapeType = (IxtadorShapeType)1255;

        public override IxtadorShapeType ShapeType
        {
            get
            {
                try
                {
                    return CustomShapeType;
                }
                catch (Exception ex)
                {
                    QPK.A(ex, this);
                    throw;
                }
            }
        }
    }
}
