/*
 * Builds the default shapes, shape manipulators and association handlers for each type enum, and
 * lets subclasses take over any type through virtual hooks that are asked first. ShapeFactory
 * keeps a list of these factories, starting with one plain instance, and asks each in turn until
 * one gives back a non-null result. So a subclass that returns null from a hook falls back to the
 * built-in switch here, and a factory returning null lets ShapeFactory try the next one.
 * Manipulators are made once per factory and shared by every shape and caller. Association
 * handlers are made fresh on each request.
 */
using System;
using Ixtador.Framework.Algorithms;
using Ixtador.Framework.Shapes;
using Ixtador.Framework.Shapes.Manipulator;
using Ixtador.Framework.Shapes.Associations;


namespace Ixtador.Framework.Factory
{
    /// <summary>
    /// Helper class for default shapes.
    /// </summary>
    public class CustomShapeFactory
    {
        /// <summary>
        /// One manipulator per kind, created once in the constructor and never replaced. The same
        /// instance is attached to every shape of that kind this factory creates and is also what
        /// GetManipulator hands out. Any state a manipulator keeps is therefore shared across all
        /// those shapes.
        /// </summary>
        private DotManipulator _pointShapeManipulator;
        private DelayManipulator _delayShapeManipulator;
        private WaitForIOManipulator _waitForIOShapeManipulator;
        private WritePortManipulator _writeSingleIOShapeManipulator;

        private LineManipulator _lineShapeManipulator;
        private EllipticalArcManipulator _ellipticalArcShapeManipulator;
        private EllipseManipulator _ellipseShapeManipulator;
        private CircularArcManipulator _circularArcShapeManipulator;
        private CircleManipulator _circleShapeManipulator;
        private PolylineManipulator _polylineShapeManipulator;
        private BarcodeManipulator _barcodeShapeManipulator;
        private BezierPathManipulator _bezierPathShapeManipulator;
        private ConstructionLineManipulator _constructionLineShapeManipulator;
        private GroupManipulator _groupShapeManipulator;
        private RectangularArrayManipulator _rectArrayShapeManipulator;
        private PolarArrayManipulator _polarArrayShapeManipulator;
        private HatchManipulator _hatchPolylineShapeManipulator;
        private ImageManipulator _bitmapShapeManipulator;
        private LogoManipulator _logoShapeManipulator;
        private PathManipulator _penShapeManipulator;
        private PathTextManipulator _pathTextShapeManipulator;
        private SymmetricPolygonManipulator _regularPolygonManipulator;
        private RectangleManipulator _rectangleShapeManipulator;
        private TextManipulator _textShapeManipulator;
        private SimpleTextManipulator _simpleTextShapeManipulator;
        private BarcodeManipulator _barcodeManipulator;
        private SpiralManipulator _spiralManipulator;
        private HeightMapManipulator _heightMapShapeManipulator;
        private ThreeDFaceManipulator _3DfaceShapeManipulator;

        /// <summary>
        /// Initializes an instance of the <see cref="CustomShapeFactory"/> class.
        /// </summary>
        public CustomShapeFactory()
        {
            // Every manipulator field is filled here, before any CreateShape or GetManipulator
            // call can read it. Each switch case in those methods reads only fields set in this
            // constructor.
            _ellipseShapeManipulator = new EllipseManipulator();
            _ellipticalArcShapeManipulator = new EllipticalArcManipulator();
            _circularArcShapeManipulator = new CircularArcManipulator();
            _circleShapeManipulator = new CircleManipulator();
            _lineShapeManipulator = new LineManipulator();
            _polylineShapeManipulator = new PolylineManipulator();
            _barcodeShapeManipulator = new BarcodeManipulator();
            _bezierPathShapeManipulator = new BezierPathManipulator();
            _constructionLineShapeManipulator = new ConstructionLineManipulator();
            _regularPolygonManipulator = new SymmetricPolygonManipulator();
            _groupShapeManipulator = new GroupManipulator();
            _polarArrayShapeManipulator = new PolarArrayManipulator();
            _rectArrayShapeManipulator = new RectangularArrayManipulator();
            _hatchPolylineShapeManipulator = new HatchManipulator();
            _bitmapShapeManipulator = new ImageManipulator();
            _logoShapeManipulator = new LogoManipulator();
            _penShapeManipulator = new PathManipulator();
            _pathTextShapeManipulator = new PathTextManipulator();
            _rectangleShapeManipulator = new RectangleManipulator();
            _pointShapeManipulator = new DotManipulator();
            _delayShapeManipulator = new DelayManipulator();
            _waitForIOShapeManipulator = new WaitForIOManipulator();
            _writeSingleIOShapeManipulator = new WritePortManipulator();
            _textShapeManipulator = new TextManipulator();
            _simpleTextShapeManipulator = new SimpleTextManipulator();
            _barcodeManipulator = new BarcodeManipulator();
            _spiralManipulator = new SpiralManipulator();
            _heightMapShapeManipulator = new HeightMapManipulator();
            _3DfaceShapeManipulator = new ThreeDFaceManipulator();
        }

        /// <summary>
        /// Stamps the current global reference-position style and bounding-box flag onto a newly
        /// created shape. Defaults is read on every call, so changing those defaults affects only
        /// shapes created afterwards.
        /// </summary>
        private void ApplyDefaultReferenceMeasurementProperties(IxtadorShape shape)
        {
            ReferencePositionStyle style = Defaults.ReferencePositionStyle;
            ShapeOperations.SetDefaultReferenceMeasurementProperties(shape, style, Defaults.HasShapeBoundingBoxReference);
        }

        /// <summary>
        /// Creates an <see cref="IShapeAssociationHandler"/> instance of custom type
        /// </summary>
        /// <param name="associationHandlerType">Association handler type</param>
        /// <returns>Custom <see cref="IShapeAssociationHandler"/> instance</returns>
        protected virtual IShapeAssociationHandler GetAssociationHandlerOfNewType(IxtadorAssociationHandlerType associationHandlerType)
        {
            // The base version returns null, which sends GetAssociationHandler to its built-in
            // switch. A subclass returns a non-null handler to add a new handler type or to
            // replace a built-in one.
            return null;
        }

        /// <summary>
        /// Creates a <see cref="IxtadorShape"/> instance of custom type
        /// </summary>
        /// <param name="shapeType">Shape type</param>
        /// <returns>Custom <see cref="IxtadorShape"/> instance</returns>
        protected virtual IxtadorShape CreateShapeOfNewType(IxtadorShapeType shapeType)
        {
            // The base version returns null, so CreateShape uses its built-in switch. A subclass
            // override runs before the switch, so it can replace any built-in shape type as well
            // as add new ones.
            return null;
        }

        /// <summary>
        /// Gets a custom <see cref="IShapeManipulator"/> instance.
        /// </summary>
        /// <param name="manipulatorType">Manipulator Type</param>
        /// <returns>Custom <see cref="IShapeManipulator"/> instance</returns>
        protected virtual IShapeManipulator GetManipulatorOfNewType(IxtadorManipulatorType manipulatorType)
        {
            // The base version returns null, so GetManipulator uses its built-in switch. A
            // non-null result from an override wins over the shared built-in instance of the same
            // type.
            return null;
        }

        /// <summary>
        /// Sets the current <see cref="IShapeExtender"/> instance to
        /// the provide shape.
        /// </summary>
        /// <param name="shape"></param>
        protected virtual void SetShapeExtender(IxtadorShape shape)
        {

        }
    
        /// <summary>
        /// Create a new shape of the type specified (by descendants).
        /// </summary>
        /// <param name="shapeType">The IxtadorShapeType of a shape desired.</param>
        /// <returns> A Shape object if the given type is supported</returns>
        public IxtadorShape CreateShape(IxtadorShapeType shapeType)
        {
            // The subclass hook is asked first. Only a null answer falls through to the built-in
            // types below.
            IxtadorShape shape = CreateShapeOfNewType(shapeType);
            if (shape == null)
            {
                // Each case pairs a new shape object with the factory's shared manipulator for
                // that kind. For example, two calls with Line give two different IxtadorLine
                // objects that both hold the same _lineShapeManipulator.
                switch (shapeType)
                {
                    case IxtadorShapeType.Line:
                        shape = new IxtadorLine();
                        ShapeOperations.SetBaseManipulator(shape, _lineShapeManipulator);
                        break;
                    // A construction line is a dashed IxtadorLine and uses the plain line
                    // manipulator, not _constructionLineShapeManipulator.
                    case IxtadorShapeType.ConstructionLine:
                        shape = new IxtadorLine(StrokePatternType.Dash);
                        ShapeOperations.SetBaseManipulator(shape, _lineShapeManipulator);
                        break;
                    case IxtadorShapeType.Polyline:
                        shape = new IxtadorPolyline();
                        ShapeOperations.SetBaseManipulator(shape, _polylineShapeManipulator);
                        break;
                    case IxtadorShapeType.EllipticalArc:
                        shape = new IxtadorEllipticalArc();
                        ShapeOperations.SetBaseManipulator(shape, _ellipticalArcShapeManipulator);
                        break;
                    case IxtadorShapeType.BezierPath:
                        shape = new IxtadorBezierPath();
                        ShapeOperations.SetBaseManipulator(shape, _bezierPathShapeManipulator);
                        break;
                    case IxtadorShapeType.Group:
                        shape = new IxtadorGroup();
                        ShapeOperations.SetBaseManipulator(shape, _groupShapeManipulator);
                        break;
                    case IxtadorShapeType.PolarArray:
                        shape = new IxtadorPolarArray();
                        ShapeOperations.SetBaseManipulator(shape, _polarArrayShapeManipulator);
                        break;
                    case IxtadorShapeType.RectangularArray:
                        shape = new IxtadorRectangularArray();
                        ShapeOperations.SetBaseManipulator(shape, _rectArrayShapeManipulator);
                        break;
                    case IxtadorShapeType.Hatch:
                        shape = new IxtadorHatch();
                        ShapeOperations.SetBaseManipulator(shape, _hatchPolylineShapeManipulator);
                        break;
                   case IxtadorShapeType.Image:
                        shape = new IxtadorImage();
                        ShapeOperations.SetBaseManipulator(shape, _bitmapShapeManipulator);
                        break;
                    case IxtadorShapeType.Logo:
                        shape = new IxtadorLogo();
                        ShapeOperations.SetBaseManipulator(shape, _logoShapeManipulator);
                        break;
                    case IxtadorShapeType.Path:
                        shape = new IxtadorPath();
                        ShapeOperations.SetBaseManipulator(shape, _penShapeManipulator);
                        break;
                    case IxtadorShapeType.PathText:
                        shape = new IxtadorPathText();
                        ShapeOperations.SetBaseManipulator(shape, _pathTextShapeManipulator);
                        break;
                    case IxtadorShapeType.Text:
                        shape = new IxtadorText();
                        ShapeOperations.SetBaseManipulator(shape, _textShapeManipulator);
                        break;
                    case IxtadorShapeType.SimpleText:
                        shape = new IxtadorSimpleText();
                        ShapeOperations.SetBaseManipulator(shape, _simpleTextShapeManipulator);
                        break;
                    case IxtadorShapeType.Barcode:
                        shape = new IxtadorBarcode();
                        ShapeOperations.SetBaseManipulator(shape, _barcodeManipulator);
                        break;
                    case IxtadorShapeType.Spiral:
                        shape = new IxtadorSpiral();
                        ShapeOperations.SetBaseManipulator(shape, _spiralManipulator);
                        break;
                    case IxtadorShapeType.HeightMap:
                        shape = new IxtadorHeightMap();
                        ShapeOperations.SetBaseManipulator(shape, _heightMapShapeManipulator);
                        break;
                    // The class name Ixtador3DFace does not match the enum name, but it is still
                    // paired with the 3D face manipulator field.
                    case IxtadorShapeType.ThreeDFace:
                        shape = new Ixtador3DFace();
                        ShapeOperations.SetBaseManipulator(shape, _3DfaceShapeManipulator);
                        break;
                    case IxtadorShapeType.Delay:
                        shape = new IxtadorDelay();
                        ShapeOperations.SetBaseManipulator(shape, _delayShapeManipulator);
                        break;
                    case IxtadorShapeType.WaitForIO:
                        shape = new IxtadorWaitForIO();
                        ShapeOperations.SetBaseManipulator(shape, _waitForIOShapeManipulator);
                        break;
                    case IxtadorShapeType.WritePort:
                        shape = new IxtadorWritePort();
                        ShapeOperations.SetBaseManipulator(shape, _writeSingleIOShapeManipulator);
                        break;
                    case IxtadorShapeType.Dot:
                        shape = new IxtadorDot();
                        ShapeOperations.SetBaseManipulator(shape, _pointShapeManipulator);
                        break;
                    // An unlisted shape type leaves shape as it was, which on this path is the
                    // null from CreateShapeOfNewType.
                    default:
                        break;
                }
            }

            // These steps run after both paths, so a shape from a subclass override also receives
            // the default reference settings and then the extender. The extender is set last, so a
            // subclass's SetShapeExtender sees the shape with its reference properties already
            // applied.
            ApplyDefaultReferenceMeasurementProperties(shape);
            SetShapeExtender(shape);
            return shape;
        }
        /// <summary>
        /// Gets a shape manipulator for a specific shape type.
        /// </summary>
        /// <param name="manipulatorType">The type of manipulator to get for a specific shape type</param>
        /// <returns>A ShapeManipulator object that is specific for the IxtadorGeometricShape type</returns>
        public IShapeManipulator GetManipulator(IxtadorManipulatorType manipulatorType)
        {
            // Overrides are asked before the shared built-in instances, in the same way as
            // CreateShape.
            IShapeManipulator manipulator = GetManipulatorOfNewType(manipulatorType);
            if (manipulator == null)
            {
                // Returns the shared instance from the field rather than a new object, so callers
                // get the same manipulator that existing shapes of that kind hold.
                switch (manipulatorType)
                {
                    case IxtadorManipulatorType.Dot:
                        manipulator = _pointShapeManipulator;
                        break;
                    case IxtadorManipulatorType.Delay:
                        manipulator = _delayShapeManipulator;
                        break;
                    case IxtadorManipulatorType.WaitForIO:
                        manipulator = _waitForIOShapeManipulator;
                        break;
                    case IxtadorManipulatorType.WritePort:
                        manipulator = _writeSingleIOShapeManipulator;
                        break;
                    case IxtadorManipulatorType.Line:
                        manipulator = _lineShapeManipulator;
                        break;
                    case IxtadorManipulatorType.EllipticalArc:
                        manipulator = _ellipticalArcShapeManipulator;
                        break;
                    // Ellipse, CircularArc, Circle, SymmetricPolygon and Rectangle have
                    // manipulators here, but CreateShape has no case that creates a shape for
                    // them. Those manipulators are reachable only through this method.
                    case IxtadorManipulatorType.Ellipse:
                        manipulator = _ellipseShapeManipulator;
                        break;
                    case IxtadorManipulatorType.CircularArc:
                        manipulator = _circularArcShapeManipulator;
                        break;                        
                    case IxtadorManipulatorType.Circle:
                        manipulator = _circleShapeManipulator;
                        break;
                    case IxtadorManipulatorType.Polyline:
                        manipulator = _polylineShapeManipulator;
                        break;
                    case IxtadorManipulatorType.SymmetricPolygon:
                        manipulator = _regularPolygonManipulator;
                        break;
                    case IxtadorManipulatorType.Rectangle:
                        manipulator = _rectangleShapeManipulator;
                        break;
                    case IxtadorManipulatorType.Barcode:
                        manipulator = _barcodeShapeManipulator;
                        break;
                    case IxtadorManipulatorType.BezierPath:
                        manipulator = _bezierPathShapeManipulator;
                        break;
                    // Returns the dedicated construction line manipulator, even though CreateShape
                    // gives construction line shapes the plain line manipulator.
                    case IxtadorManipulatorType.ConstructionLine:
                        manipulator = _constructionLineShapeManipulator;
                        break;
                    case IxtadorManipulatorType.Group:
                        manipulator = _groupShapeManipulator;
                        break;
                    case IxtadorManipulatorType.RectangularArray:
                        manipulator = _rectArrayShapeManipulator;
                        break;
                    case IxtadorManipulatorType.PolarArray:
                        manipulator = _polarArrayShapeManipulator;
                        break;
                    case IxtadorManipulatorType.Hatch:
                        manipulator = _hatchPolylineShapeManipulator;
                        break;
                    case IxtadorManipulatorType.Image:
                        manipulator = _bitmapShapeManipulator;
                        break;
                    case IxtadorManipulatorType.Logo:
                        manipulator = _logoShapeManipulator;
                        break;
                    case IxtadorManipulatorType.Path:
                        manipulator = _penShapeManipulator;
                        break;
                    case IxtadorManipulatorType.PathText:
                        manipulator = _pathTextShapeManipulator;
                        break;
                    case IxtadorManipulatorType.SimpleText:
                        manipulator = _simpleTextShapeManipulator;
                        break;
                    case IxtadorManipulatorType.Text:
                        manipulator = _textShapeManipulator;
                        break;
                    case IxtadorManipulatorType.Spiral:
                        manipulator = _spiralManipulator;
                        break;
                    // Manipulator types with no case here return null unless
                    // GetManipulatorOfNewType supplied one. HeightMap and ThreeDFace are among
                    // them, even though CreateShape attaches manipulators for those shapes. For
                    // such types ShapeFactory moves on to the next registered factory.
                    default:
                        break;
                }
            }

            return manipulator;
        }

        /// <summary>
        /// Gets an <see cref="IShapeAssociationHandler"/> instance
        /// </summary>
        /// <param name="associationHandlerType">Type of the association handler</param>
        /// <returns>Required <see cref="IShapeAssociationHandler"/> instance</returns>
        public IShapeAssociationHandler GetAssociationHandler(IxtadorAssociationHandlerType associationHandlerType)
        {
            // As with shapes and manipulators, a subclass handler takes priority, and only a null
            // result falls back to the three built-in handler types.
            IShapeAssociationHandler associationHandler = GetAssociationHandlerOfNewType(associationHandlerType);
            if (associationHandler == null)
            {
                switch (associationHandlerType)
                {
                    case IxtadorAssociationHandlerType.HatchAndShape:
                        // Unlike manipulators, each request makes a new handler. ShapeFactory sets
                        // the Document on the returned handler, and because every call gets its
                        // own object, that assignment does not change handlers already given to
                        // other callers.
                        associationHandler = new HatchBoundaryAssociationHandler();
                        break;
                    case IxtadorAssociationHandlerType.PathTextAndShape:
                        associationHandler = new PathTextPathAssociationHandler();
                        break;
                    case IxtadorAssociationHandlerType.ParallelLine:
                        associationHandler = new LineParallelAssociationHandler();
                        break;
                }
            }
            // Null when neither the hook nor the switch matched the type, since the switch has no
            // default branch. In that case ShapeFactory asks the next factory in its list.
            return associationHandler;
        }
    }
}
