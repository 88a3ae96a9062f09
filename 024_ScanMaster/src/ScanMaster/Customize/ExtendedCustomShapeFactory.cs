using System;
using System.Collections.Generic;
using Ixtador.Framework.Factory;
using Ixtador.Framework.Shapes;
namespace ScanMaster.Customize
{
    /// <summary>
    /// The 2D project's shape factory: the framework's shapes, with the shapes selected in the
    /// active editor at hand through the delegate the type manager gives it.
    /// </summary>
    public class ExtendedCustomShapeFactory : CustomShapeFactory
    {
        private Func<IEnumerator<IxtadorShape>> getSelectedShape;

        public void InitializeGetSelectedShape(Func<IEnumerator<IxtadorShape>> getSelectedShape)
        {
            this.getSelectedShape = getSelectedShape;
        }
    }
}
