/*
 * Recolours the shapes of a scan project according to the laser variable named by their effective
 * laser properties, walking images, then layers, then shapes. The project-level method hands each
 * image's shape document and laser properties to the document-level overload. That overload
 * resolves properties per shape with a fallback to the layer, activates the referenced variable
 * when needed, and assigns either the variable's colour or black. Both methods pass the exception
 * and their current locals to QPK, then rethrow it.
 */
namespace A
{
    using System;
    using System.Collections.Generic;
    using ScanMaster.Data.Image2D;
    using ScanMaster.Data.Laser;
    using ScanMaster.PropertyViewer;
    using Ixtador.Framework;
    using Ixtador.Framework.Shapes;
    using ScanMasterDesigner.Framework;

    internal static class LaserVariableColorHelper
    {
        public static void ApplyVariableColors(IScanProjectContext context)
        {
            // Declared outside the try so the catch can report which enumerator and which image's
            // properties were current when a failure occurred.
            IEnumerator<ScanImage> enumerator1 = null;
            LaserProperties imageProperties = null;
            try
            {
                using (enumerator1 = context.ScanProject.ScanImageList.GetEnumerator())
                {
                    while (enumerator1.MoveNext())
                    {
                        var current = enumerator1.Current;
                        imageProperties = current.LaserProperties;
                        ApplyVariableColors(current.ShapeDocument, imageProperties, context);
                    }
                }
            }
            catch (Exception ex)
            {
                QPK.B(ex, context, enumerator1, imageProperties);
                // A bare throw rethrows the original exception with its stack trace intact after
                // it has been handed to QPK.
                throw;
            }
        }

        public static void ApplyVariableColors(ShapeDocument document, LaserProperties imageProperties, IScanProjectContext context)
        {
            var layerIndex = default(int);
            var layerProperties = default(LaserProperties);
            var shapes = default(IEnumerator<IxtadorShape>);
            var color = default(int);
            var shapeProperties = default(LaserProperties);
            var variable = default(LaserVariable);
            try
            {
                // The start index and the step of the layer loop both come from ROK.A, so which
                // layers are visited depends on the values it returns.
                layerIndex = ROK.A(220);
                while (layerIndex < document.LayerList.Count)
                {
                    var layer = document.LayerList[layerIndex];
                    // Layer properties are resolved against the image's properties and become the
                    // fallback for shapes without their own.
                    layerProperties = LaserPropertiesUtilityFunctions.GetLayerLaserProperties(layer, imageProperties);
                    using (shapes = layer.ShapeList.GetEnumerator())
                    {
                        while (shapes.MoveNext())
                        {
                            var shape = shapes.Current;
                            shapeProperties = LaserPropertiesUtilityFunctions.GetShapeLaserProperties(shape);
                            // A shape without its own laser properties inherits the layer's; if
                            // both are null, the shape is coloured black.
                            shapeProperties ??= layerProperties;
                            if ((shapeProperties is not null) && !string.IsNullOrEmpty(shapeProperties.VariableName))
                            {
                                variable = context.ScanProject.LaserVariables[shapeProperties.VariableName];
                                // The variable is written only when it is inactive, so a variable
                                // that is already active is left as it is.
                                if (!variable.Active)
                                {
                                    variable.Active = ROK.A(224) != 0;
                                }
                                color = IxtadorColor.GetIxtadorColor(context.ScanProject.LaserVariables[shapeProperties.VariableName].Color);
                            }
                            else
                            {
                                color = IxtadorColor.Black;
                            }
                            // Reached from both branches, so every visited shape gets either a
                            // variable colour or black.
                            LaserPropertyUtil.AssignColor(shape, color);
                        }
                    }
                    layerIndex += ROK.A(228);
                }
            }
            catch (Exception ex)
            {
                QPK.E(ex, document, imageProperties, context, layerIndex, layerProperties, shapes, color, shapeProperties, variable);
                throw;
            }
        }
    }
}
