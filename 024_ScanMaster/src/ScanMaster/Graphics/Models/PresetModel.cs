/*
 * Holds a parsed JSON preset as a tree of nodes that all derive from PresetPropertyComponent. Each
 * node reports the JSON token kind it stands for. Containers accept children through Add(key,
 * component), and leaves inherit the no-op Add. PresetModel is the root: it holds panel
 * properties, shape groups and laser properties. Each group holds its own properties, shapes and
 * laser properties, and each shape holds a property dictionary and laser properties. Keyed
 * containers lowercase the key on insert, so lookups in their dictionaries must use lowercase
 * keys.
 */
using Newtonsoft.Json;
using System.Collections.Generic;
using System.Linq;

namespace ScanMaster.Graphics.Models
{
    /// <summary>
    /// Subclasses report StartObject for keyed containers, StartArray for arrays, and a scalar kind
    /// for leaf values.
    /// </summary>
    internal abstract class PresetPropertyComponent
    {
        public abstract JsonToken JsonTokenType { get; }

        protected PresetPropertyComponent()
        {
        }

        /// <summary>
        /// This default does nothing, so calling Add on a leaf value discards the component without
        /// any error; only container subclasses override it.
        /// </summary>
        public virtual void Add(string jsonProperty, PresetPropertyComponent component)
        {
        }
    }

    internal class PresetModel : PresetPropertyComponent
    {
        private string _fileType;
        /// <summary>
        /// Keys are lowercased JSON property names, and Dictionary.Add throws on a duplicate, so
        /// adding "Power" and then "power" raises ArgumentException.
        /// </summary>
        private Dictionary<string, PresetPropertyComponent> _panelPropsDictionary;
        private IList<PresetModelShapeGroup> _shapeList;
        private PresetModelLaserProperties _laserProperties;
        private string _name;
        private float _maximumSegmentationError;

        public PresetModel()
        {
            _panelPropsDictionary = new Dictionary<string, PresetPropertyComponent>();
            _shapeList = new List<PresetModelShapeGroup>();
            LaserProperties = new PresetModelLaserProperties();
            // New presets start at 0.01 until a caller assigns another value.
            MaximumSegmentationError = 0.01f;
            // The field starts as an empty string and the setter rejects null and empty values, so
            // FileType never returns null.
            _fileType = string.Empty;
        }

        public IReadOnlyDictionary<string, PresetPropertyComponent> PanelPropertyDictionary => _panelPropsDictionary;

        /// <summary>
        /// ToList builds a new copy on every read, so changing the returned list does not touch the
        /// stored groups; use Add(PresetModelShapeGroup) to append.
        /// </summary>
        public IReadOnlyList<PresetModelShapeGroup> ShapeList => _shapeList.ToList();

        public PresetModelLaserProperties LaserProperties
        {
            get => _laserProperties;
            set => _laserProperties = value;
        }

        public string Name
        {
            get => _name;
            set => _name = value;
        }
        public string FileType
        {
            get => _fileType;
            set
            {
                // Null or empty values are ignored and the previous value is kept; any other value
                // is stored lowercased, so "Abc" becomes "abc".
                if (!string.IsNullOrEmpty(value))
                {
                    _fileType = value.ToLower();
                }
            }
        }

        public float MaximumSegmentationError
        {
            get => _maximumSegmentationError;
            set => _maximumSegmentationError = value;
        }
        public override JsonToken JsonTokenType => JsonToken.StartObject;

        public override void Add(string jsonProperty, PresetPropertyComponent component)
        {
            // A null jsonProperty throws NullReferenceException at ToLower before anything is
            // stored.
            _panelPropsDictionary.Add(jsonProperty.ToLower(), component);
        }

        public void Add(PresetModelShapeGroup shapeGroup)
        {
            // There is no null check here, so a null group is stored as is and appears in
            // ShapeList.
            _shapeList.Add(shapeGroup);
        }
    }

    internal class PresetModelLaserProperties : PresetPropertyComponent
    {
        private Dictionary<string, PresetPropertyComponent> _laserPropterties;

        public PresetModelLaserProperties()
        {
            _laserPropterties = new Dictionary<string, PresetPropertyComponent>();
            // Every new instance starts with UseParentSettings set to true, including the ones
            // created by the PresetModel, PresetModelShapeGroup and PresetModelShape constructors.
            UseParentSettings = true;
        }

        public IReadOnlyDictionary<string, PresetPropertyComponent> LaserProperties => _laserPropterties;

        public override JsonToken JsonTokenType => JsonToken.StartObject;

        public bool UseParentSettings { get; set; }

        public override void Add(string jsonProperty, PresetPropertyComponent component)
        {
            // Keys are lowercased, so two names that differ only in case throw on the second Add.
            _laserPropterties.Add(jsonProperty.ToLower(), component);
        }
    }

    /// <summary>
    /// Named middle level of the tree: the root lists groups, and each group keeps its own
    /// properties, shapes and laser properties.
    /// </summary>
    internal class PresetModelShapeGroup : PresetPropertyComponent
    {
        private Dictionary<string, PresetPropertyComponent> _panelPropsDictionary;
        private IList<PresetModelShape> _shapeList;
        private string _name;
        private PresetModelLaserProperties _laserProperties;

        public PresetModelShapeGroup()
        {
            _panelPropsDictionary = new Dictionary<string, PresetPropertyComponent>();
            _shapeList = new List<PresetModelShape>();
            LaserProperties = new PresetModelLaserProperties();
        }

        public string Name
        {
            get => _name;
            set => _name = value;
        }

        public IReadOnlyDictionary<string, PresetPropertyComponent> ComponentProperties => _panelPropsDictionary;

        /// <summary>
        /// Like PresetModel.ShapeList, this returns a fresh copy on each read.
        /// </summary>
        public IReadOnlyList<PresetModelShape> ShapeList => _shapeList.ToList();

        public PresetModelLaserProperties LaserProperties
        {
            get => _laserProperties;
            set => _laserProperties = value;
        }

        public override JsonToken JsonTokenType => JsonToken.StartObject;

        public override void Add(string jsonProperty, PresetPropertyComponent component)
        {
            _panelPropsDictionary.Add(jsonProperty.ToLower(), component);
        }

        public void Add(PresetModelShape shape)
        {
            // A null shape is skipped silently rather than stored.
            if (shape != null)
            {
                _shapeList.Add(shape);
            }
        }
    }

    /// <summary>
    /// Gets its lowercased-key property dictionary and Add from PresetModelPropertiesCollection,
    /// and adds a shape type and per-shape laser properties.
    /// </summary>
    internal class PresetModelShape : PresetModelPropertiesCollection
    {
        private string _shapeType;
        private PresetModelLaserProperties _laserProperties;

        public PresetModelShape(string shapeType) : base()
        {
            // A null shapeType throws here; other values are stored lowercased.
            _shapeType = shapeType.ToLower();
            _laserProperties = new PresetModelLaserProperties();
        }

        public string ShapeType
        {
            get => _shapeType;
            set => _shapeType = value;
        }

        public PresetModelLaserProperties LaserProperties
        {
            get => _laserProperties;
            set => _laserProperties = value;
        }

        public override JsonToken JsonTokenType => JsonToken.StartObject;
    }

    internal class PresetModelPropertiesCollection : PresetPropertyComponent
    {
        /// <summary>
        /// The field is protected, so subclasses can read and change the dictionary directly,
        /// bypassing the lowercasing in Add.
        /// </summary>
        protected Dictionary<string, PresetPropertyComponent> _panelPropsDictionary;

        public PresetModelPropertiesCollection()
        {
            _panelPropsDictionary = new Dictionary<string, PresetPropertyComponent>();
        }

        public virtual IReadOnlyDictionary<string, PresetPropertyComponent> ComponentProperties => _panelPropsDictionary;

        public override JsonToken JsonTokenType => JsonToken.StartObject;

        public override void Add(string jsonProperty, PresetPropertyComponent component)
        {
            _panelPropsDictionary.Add(jsonProperty.ToLower(), component);
        }
    }

    /// <summary>
    /// Ordered container for a JSON array; its elements can be any component, including nested
    /// objects or arrays.
    /// </summary>
    internal class PresetModelArray : PresetPropertyComponent
    {
        private List<PresetPropertyComponent> _values;

        public PresetModelArray(JsonToken jsonToken)
        {
            _values = new List<PresetPropertyComponent>();
        }

        public IReadOnlyList<PresetPropertyComponent> ArrayElements => _values;

        public override JsonToken JsonTokenType => JsonToken.StartArray;

        public override void Add(string jsonProperty, PresetPropertyComponent component)
        {
            // The key argument is not used; elements keep their insertion order.
            _values.Add(component);
        }
    }

    /// <summary>
    /// Untyped leaf: the caller supplies both the token kind and a boxed value, unlike the typed
    /// leaves below, which report a fixed kind.
    /// </summary>
    internal class PresetModelPropertyValue : PresetPropertyComponent
    {
        private JsonToken _jsonToken;
        private object _propertyValue;

        public PresetModelPropertyValue(JsonToken jsonToken, object value)
        {
            _jsonToken = jsonToken;
            PropertyValue = value;
        }

        public object PropertyValue
        {
            get => _propertyValue;
            set => _propertyValue = value;
        }

        /// <summary>
        /// Returns whatever token was passed to the constructor, so this class can stand in for any
        /// scalar kind.
        /// </summary>
        public override JsonToken JsonTokenType => _jsonToken;
    }

    internal class PresetModelIntPropertyValue : PresetPropertyComponent
    {
        private int _propertyValue;

        public PresetModelIntPropertyValue(JsonToken jsonToken, int value)
        {
            PropertyValue = value;
        }

        public int PropertyValue
        {
            get => _propertyValue;
            set => _propertyValue = value;
        }
        /// <summary>
        /// The reported kind is always Integer, whatever token the constructor received.
        /// </summary>
        public override JsonToken JsonTokenType => JsonToken.Integer;
    }

    internal class PresetModelFloatPropertyValue : PresetPropertyComponent
    {
        private float _propertyValue;

        public PresetModelFloatPropertyValue(JsonToken jsonToken, float value)
        {
            PropertyValue = value;
        }

        public float PropertyValue
        {
            get => _propertyValue;
            set => _propertyValue = value;
        }
        public override JsonToken JsonTokenType => JsonToken.Float;
    }

    internal class PresetModelBooleanPropertyValue : PresetPropertyComponent
    {
        private bool _propertyValue;

        public PresetModelBooleanPropertyValue(JsonToken jsonToken, bool value)
        {
            PropertyValue = value;
        }

        public bool PropertyValue
        {
            get => _propertyValue;
            set => _propertyValue = value;
        }
        public override JsonToken JsonTokenType => JsonToken.Boolean;
    }

    internal class PresetModelStringPropertyValue : PresetPropertyComponent
    {
        private string _propertyValue;

        public PresetModelStringPropertyValue(JsonToken jsonToken, string value)
        {
            PropertyValue = value;
        }

        public string PropertyValue
        {
            get => _propertyValue;
            set => _propertyValue = value;
        }
        public override JsonToken JsonTokenType => JsonToken.String;
    }
}
