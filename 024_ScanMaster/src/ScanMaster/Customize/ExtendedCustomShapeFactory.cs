using System;
using System.Collections.Generic;
using Ixtador.Framework.Algorithms;
using Ixtador.Framework.Factory;
using Ixtador.Framework.Shapes;
using ScanMaster.Data.Shapes;
using ScanMaster.Misc;
using ScanMaster.PropertyViewer;
using ScanMaster.Shapes.Manipulators;
namespace ScanMaster.Customize
{
    /// <summary>
    /// The 2D project's shape factory: the framework's shapes, the drill shape and the cutter
    /// compensated shape, with the shapes selected in the active editor at hand through the
    /// delegate the type manager gives it.
    /// </summary>
    public class ExtendedCustomShapeFactory : CustomShapeFactory
    {
        private Func<IEnumerator<IxtadorShape>> getSelectedShape;

        private DrillShapeManipulator drillShapeManipulator = new DrillShapeManipulator();

        private CutterCompensatedShapeManipulator cutterCompensatedShapeManipulator = new CutterCompensatedShapeManipulator();

        private A.TrayCellImageManipulator trayCellImageManipulator = new A.TrayCellImageManipulator();

        public void InitializeGetSelectedShape(Func<IEnumerator<IxtadorShape>> getSelectedShape)
        {
            this.getSelectedShape = getSelectedShape;
        }

        /// <summary>
        /// A drill shape gets the drill shape manipulator, a cutter compensated shape and a scan
        /// image of the tray cell editor (A.TrayCellImageShape) their own; the other kinds are the framework's.
        /// </summary>
        protected override IxtadorShape CreateShapeOfNewType(IxtadorShapeType shapeType)
        {
            if (shapeType == DrillShape.DrillShapeType)
            {
                IxtadorShape shape = new DrillShape();
                ShapeOperations.SetBaseManipulator(shape, drillShapeManipulator);
                return shape;
            }
            if (shapeType == CutterCompensatedShape.CutterCompensatedShapeType)
            {
                IxtadorShape shape = new CutterCompensatedShape();
                ShapeOperations.SetBaseManipulator(shape, cutterCompensatedShapeManipulator);
                return shape;
            }
            if (shapeType == A.TrayCellImageShape.CustomShapeType)
            {
                IxtadorShape shape = new A.TrayCellImageShape();
                ShapeOperations.SetBaseManipulator(shape, trayCellImageManipulator);
                return shape;
            }
            return null;
        }

        /// <summary>
        /// A text, path text, barcode or image gets the designer's properties of its kind, with
        /// their defaults, as it is made: the inserts, the marking and the pages read them at once.
        /// A new dot, delay or wait for input carries the dot duration (in microseconds) that the
        /// marking and their property pages read: 1000, as the surface marking takes for a dot
        /// that holds none.
        /// </summary>
        protected override void SetShapeExtender(IxtadorShape shape)
        {
            if (shape == null)
            {
                return;
            }
            if (shape is IxtadorDot || shape is IxtadorDelay || shape is IxtadorWaitForIO)
            {
                ShapePropertyUtil.UnProtectedSetProperties(shape, ExtendedPropertyNames.DotDurationName, 1000);
                return;
            }
            string name;
            object properties;
            switch (shape.ShapeType)
            {
                case IxtadorShapeType.Text:
                case IxtadorShapeType.PathText:
                    name = TextProperties.PropertyName;
                    properties = new TextProperties();
                    break;
                case IxtadorShapeType.Barcode:
                    name = BarcodeProperties.PropertyName;
                    properties = new BarcodeProperties();
                    break;
                case IxtadorShapeType.Image:
                    name = ImageProperties.ImagePropertiesPropertyName;
                    properties = new ImageProperties();
                    break;
                default:
                    return;
            }
            if (shape.Extender == null)
            {
                shape.Extender = new PropertyExtender();
            }
            if (!shape.Extender.IsPropertyRegistered(name))
            {
                shape.Extender.RegisterProperty(name, properties);
            }
        }
    }
}
