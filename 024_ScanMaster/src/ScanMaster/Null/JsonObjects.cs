using Ixtador.Framework.Shapes;
using Newtonsoft.Json;
using System.Collections.Generic;

namespace ScanMaster.Null
{
    /// <summary>
    /// A node of the designer's JSON drawing as JsonReader reads it: a value, an array or an
    /// object, with the token it was read from.
    /// </summary>
    public abstract class InfoObject
    {
        protected InfoObject(JsonToken jsonType)
        {
            JsonType = jsonType;
        }

        public JsonToken JsonType { get; private set; }

        /// <summary>
        /// Adds a child read under the given (lower-cased) name; a plain value holds no children.
        /// </summary>
        public virtual void Add(string name, InfoObject value)
        {
        }
    }

    /// <summary>
    /// A plain value (string, number, boolean or bytes).
    /// </summary>
    public class PropertyInfo : InfoObject
    {
        public PropertyInfo(JsonToken token, object value)
            : base(token)
        {
            PropertyValue = value;
        }

        public object PropertyValue { get; private set; }
    }

    /// <summary>
    /// An array: its items in file order, their names ignored.
    /// </summary>
    public class InfoArray : InfoObject
    {
        private readonly List<InfoObject> valueList = new List<InfoObject>();

        public InfoArray(JsonToken jsonType)
            : base(jsonType)
        {
        }

        public IList<InfoObject> ValueList
        {
            get { return valueList; }
        }

        public override void Add(string name, InfoObject value)
        {
            valueList.Add(value);
        }
    }

    /// <summary>
    /// An object: its properties by lower-cased name; a name read twice keeps its last value.
    /// </summary>
    public class JsonObject : InfoObject
    {
        private readonly Dictionary<string, InfoObject> propertyList = new Dictionary<string, InfoObject>();

        public JsonObject()
            : base(JsonToken.StartObject)
        {
        }

        public IReadOnlyDictionary<string, InfoObject> PropertyList
        {
            get { return propertyList; }
        }

        public override void Add(string name, InfoObject value)
        {
            propertyList[name] = value;
        }
    }

    /// <summary>
    /// A "laserproperties" object; its owner takes its parent's settings until it holds an entry.
    /// </summary>
    public class PropertyObject : JsonObject
    {
        public PropertyObject()
        {
            UseParentSettings = true;
        }

        public bool UseParentSettings { get; set; }
    }

    /// <summary>
    /// An object whose first property names its shape type; its "laserproperties" are kept apart
    /// from its other properties.
    /// </summary>
    public class ShapeObject : JsonObject
    {
        private readonly PropertyObject laserProperties = new PropertyObject();

        public ShapeObject(string shapeType)
        {
            ShapeType = shapeType;
        }

        public string ShapeType { get; private set; }

        public PropertyObject LaserProperties
        {
            get { return laserProperties; }
        }
    }

    /// <summary>
    /// A layer of the drawing: its name, laser properties and shapes.
    /// </summary>
    public class LayerObject
    {
        private readonly PropertyObject laserProperties = new PropertyObject();
        private readonly List<ShapeObject> shapeList = new List<ShapeObject>();

        public string Name { get; set; }

        public PropertyObject LaserProperties
        {
            get { return laserProperties; }
        }

        public IList<ShapeObject> ShapeList
        {
            get { return shapeList; }
        }

        /// <summary>
        /// An object of the layer's "shapes" list that is no shape is not added.
        /// </summary>
        public void AddShape(ShapeObject shape)
        {
            if (shape != null)
            {
                shapeList.Add(shape);
            }
        }
    }

    /// <summary>
    /// The drawing: its name, unit, segmentation error, laser properties and layers.
    /// </summary>
    public class ProjectObject
    {
        private readonly PropertyObject laserProperties = new PropertyObject();
        private readonly List<LayerObject> layerList = new List<LayerObject>();

        public string Name { get; set; }

        public string UnitType { get; set; }

        public float MaximumSegmentationError { get; set; }

        public PropertyObject LaserProperties
        {
            get { return laserProperties; }
        }

        public IList<LayerObject> LayerList
        {
            get { return layerList; }
        }

        public void AddLayer(LayerObject layer)
        {
            layerList.Add(layer);
        }
    }

    /// <summary>
    /// A hatch or path text and the ids of the shapes it depends on, linked once all shapes are read.
    /// </summary>
    public class ShapeInfo
    {
        public IxtadorShape AssociatedShape { get; set; }

        public IList<int> DependentShapeList { get; set; }
    }
}
