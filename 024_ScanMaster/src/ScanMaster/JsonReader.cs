/*
 * Turns a JSON project file into a ShapeDocument in two passes. Read walks the file with a
 * Newtonsoft JsonTextReader and, through the recursive ReadObject and ReadToken helpers, builds a
 * tree of Null objects whose properties are keyed by lower-cased names. PostProcessing then sets
 * unit and laser defaults, creates the layers and turns each shape object into a shape through a
 * type-name switch and per-type builder methods. Builders record id references in _shapeDictionary
 * and _shapeInfoList, which are resolved only after all layers exist. Read does not clear these
 * collections, and each call returns the same _document.
 */
using WelveVex.ScanDevice.Base;
using Ixtador.Framework;
using Ixtador.Framework.Barcode;
using Ixtador.Framework.Factory;
using Ixtador.Framework.Hatch;
using Ixtador.Framework.Shapes;
using Ixtador.Framework.Shapes.Associations;
using Ixtador.Framework.Shapes.Manipulator;
using Ixtador.Framework.Text;
using Ixtador.Framework.Util;
using ImageMagick;
using Newtonsoft.Json;
using ScanMaster.Data.Laser;
using ScanMaster.Data.Shapes;
using ScanMaster.PropertyViewer;
using ScanMaster.PropertyViewer.ViewModel.PropertyPages2D;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Drawing;
using System.Drawing.Imaging;
using System.Globalization;
using System.IO;
using System.Linq;
using HatchPattern = Ixtador.Framework.Hatch.HatchPattern;
using BarcodeHatchPattern = Ixtador.Framework.Barcode.BarcodeHatchPattern;
using BarcodeType = Ixtador.Framework.Barcode.BarcodeType;
using LineBarcodeHatchPattern = Ixtador.Framework.Barcode.LineBarcodeHatchPattern;
using CircleBarcodeHatchPattern = Ixtador.Framework.Barcode.CircleBarcodeHatchPattern;
using DotBarcodeHatchPattern = Ixtador.Framework.Barcode.DotBarcodeHatchPattern;
using HelixBarcodeHatchPattern = Ixtador.Framework.Barcode.HelixBarcodeHatchPattern;
using WaitForIOPin = Ixtador.Framework.Shapes.WaitForIOPin;
using WaitForIOTrigger = Ixtador.Framework.Shapes.WaitForIOTrigger;

namespace ScanMaster
{
    /// <summary>
    /// Null 文件转换类
    /// </summary>
    public partial class JsonReader : IDisposable
    {
        /// <summary>
        /// Pin names for the "ioport" key of a wait-for-IO shape. ConvertIOPin uses a name's
        /// position in this array as the pin index, so "trigpinin" is pin 0 and "extstart" is pin
        /// 2. Reordering the entries changes which pin an existing file selects.
        /// </summary>
        private static readonly string[] IOPinNames =
        {
            "trigpinin", "anlglaseron", "extstart", "extstop", "anlgext",
            "ctrlportin_0", "ctrlportin_1", "ctrlportin_2", "ctrlportin_3", "ctrlportin_4",
            "ctrlportin_5", "ctrlportin_6", "ctrlportin_7", "ctrlportin_8", "ctrlportin_9",
            "ctrlportin_10", "ctrlportin_11", "ctrlportin_12", "ctrlportin_13", "ctrlportin_14",
            "ctrlportin_15", "ctrlportin_16", "ctrlportin_17", "ctrlportin_18", "ctrlportin_19",
            "ctrlportin_20", "ctrlportin_21", "ctrlportin_22", "ctrlportin_23", "ctrlportin_24",
            "ctrlportin_25", "ctrlportin_26", "ctrlportin_27", "ctrlportin_28", "ctrlportin_29"
        };

        /// <summary>
        /// Pin names looked up by the integer value of a parsed WaitForIOPort in
        /// ConvertWaitForIOPin. The 35 entries cover values 0 to 34, and an enum value outside that
        /// range yields no pin at all.
        /// </summary>
        private static readonly string[] WaitForIOPortPinNames =
        {
            "trigpinin", "anlglaseron", "extstart", "extstop", "anlgext",
            "ctrlportin0", "ctrlportin_1", "ctrlportin_2", "ctrlportin_3", "ctrlportin_4",
            "ctrlportin_5", "ctrlportin_6", "ctrlportin_7", "ctrlportin_8", "ctrlportin_9",
            "ctrlportin10", "ctrlportin_11", "ctrlportin_12", "ctrlportin_13", "ctrlportin_14",
            "ctrlportin_15", "ctrlportin_16", "ctrlportin_17", "ctrlportin_18", "ctrlportin_19",
            "ctrlportin_20", "ctrlportin_21", "ctrlportin_22", "ctrlportin_23", "ctrlportin_24",
            "ctrlportin_25", "ctrlportin_26", "ctrlportin_27", "ctrlportin_28", "ctrlportin29"
        };

        /// <summary>
        /// Document that PostProcessing fills and Read returns. The constructor creates it once, so
        /// repeated calls to Read return and refill this same instance.
        /// </summary>
        private ShapeDocument _document;
        private IxtadorLayer _initialLayer;
        /// <summary>
        /// Template laser settings. Read replaces it with a clone of the caller's properties, and
        /// PostProcessing applies the project-level wobble settings to it. Every new layer and
        /// shape then gets a clone of it, and Read copies it back to the caller at the end.
        /// </summary>
        private LaserProperties _defaultLaserProperties;
        /// <summary>
        /// Segmentation error given to every new shape. ReadMaximumSegmentationError also falls
        /// back to it when a file value is zero or negative.
        /// </summary>
        private float _defaultMaximumSegmentationError;
        /// <summary>
        /// Maps the positive "associatedshapeid" of each converted shape to that shape.
        /// ReadHatchInfo fills it, and the end of PostProcessing reads it to resolve hatch
        /// boundaries and text paths by id.
        /// </summary>
        private Dictionary<int, IxtadorShape> _shapeDictionary;
        // "AssociatedShape"和"DependentShape"
        private IList<Null.ShapeInfo> _shapeInfoList;
        /// <summary>
        /// Scratch value that GetDotPattern writes from a dot pattern's "intparameter".
        /// IxtadorBarcode consumes it, clearing it before and after it reads each label.
        /// </summary>
        private float _mesh;
        private bool _disposed;

        /// <summary>
        /// Starts with a fresh document, default laser properties and
        /// Constants.MaximumSegmentationError. Read replaces the laser properties with a clone of
        /// its argument before any parsing starts.
        /// </summary>
        public JsonReader()
        {
            this._document = new ShapeDocument();

            this._defaultLaserProperties = new LaserProperties();
            this._defaultMaximumSegmentationError = Constants.MaximumSegmentationError;
            this._shapeDictionary = new Dictionary<int, IxtadorShape>();
            this._shapeInfoList = new List<Null.ShapeInfo>();
            this._mesh = 0.0f;
        }

        /// <summary>
        /// Stores one already-read value under name. For objects and arrays the reader sits on the
        /// opening token, and they are parsed recursively from that position. Scalar tokens become
        /// PropertyInfo entries. Any other token kind, such as a JSON null, adds nothing, so the
        /// name is absent from the list and later lookups fall back to their defaults.
        /// </summary>
        private void ReadToken(
            JsonToken token, object value, Null.InfoObject infoObject, string name, JsonTextReader reader)
        {
            switch (token)
            {
                case JsonToken.StartObject: //{
                    Null.JsonObject jsonObject = null;
                    // ReadObject returns true with a null object for an empty {}, so both checks
                    // are needed before anything is added.
                    if (this.ReadObject(reader, ref jsonObject) && jsonObject != null)
                    {
                        infoObject.Add(name, jsonObject);
                    }
                    break;
                case JsonToken.StartArray: //[
                    // ReadValueArray consumes tokens through the matching "]" and always returns a
                    // list, possibly an empty one.
                    Null.InfoArray valueArray = this.ReadValueArray(reader);
                    if (valueArray != null)
                    {
                        infoObject.Add(name, valueArray);
                    }
                    break;
                case JsonToken.String:
                case JsonToken.Integer:
                case JsonToken.Boolean:
                case JsonToken.Float:
                case JsonToken.Bytes:
                    // Newtonsoft hands integers over as long and floats as double. The Convert
                    // helpers change them to the needed type later, so a property written as 3 can
                    // still be read as a float.
                    infoObject.Add(name, new Null.PropertyInfo(token, value));
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// <para>Reads a shape whose first property is its type, until ObjectEnd or JSON file end.</para>
        /// <para> Ending condition:</para>
        /// <para> 1)  No more "Read()"</para>
        /// <para> 2)  JsonToken.EndObject</para>
        /// </summary>
        private bool ReadShapeObject(JsonTextReader reader, ref Null.JsonObject jsonObject)
        {
            jsonObject = null;
            JsonToken jsonToken = reader.TokenType;
            // PropertyName
            if (jsonToken == JsonToken.PropertyName)
            {
                if (reader.Read())
                {
                    // PropertyValue
                    jsonToken = reader.TokenType;
                    // PropertyValue: String
                    if (jsonToken == JsonToken.String)
                    {
                        // The shape type string keeps its case, and only property names are
                        // lower-cased. AddIxtadorShape's exact-case switch therefore sees the type
                        // name as written in the file.
                        string strValue = reader.Value.ToString();
                        // If the first value is empty or is not a string, the method returns false
                        // and creates no shape object, so the caller keeps nothing for this
                        // object.
                        if (!string.IsNullOrEmpty(strValue))
                        {
                            // The shape object is created as soon as the type is known and filled
                            // until an EndObject. Nested objects and arrays are consumed inside
                            // ReadToken and ReadPropertyObject, so the first EndObject seen here
                            // closes this shape.
                            Null.ShapeObject shapeObject = new Null.ShapeObject(strValue);
                            while (reader.Read())
                            {
                                // Until ObjectEnd or JSON file end.
                                jsonToken = reader.TokenType;
                                if (jsonToken == JsonToken.EndObject)
                                {
                                    jsonObject = shapeObject;
                                    return true;
                                }
                                else if (jsonToken == JsonToken.PropertyName)
                                {
                                    // Laser properties go into the shape's dedicated
                                    // PropertyObject instead of its property list.
                                    // ResetLaserProperties reads them there to decide whether the
                                    // shape inherits its layer's settings.
                                    if (reader.Value.ToString().ToLower() == "laserproperties") // Is laser properties.
                                    {
                                        this.ReadPropertyObject(reader, shapeObject.LaserProperties);
                                    }
                                    else
                                    {
                                        this.ReadToken(reader, shapeObject);
                                    }
                                }
                            }
                        }
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// Called with the reader on "{". It reads only up to the first property name and uses it
        /// to pick the parser. A first key of "shapetype" or "shape", in any case, produces a
        /// Null.ShapeObject; any other key produces a plain Null.JsonObject. The type key must
        /// therefore come first: placed later, the object is read as plain and the type is kept as
        /// an ordinary property.
        /// </summary>
        private bool ReadObject(JsonTextReader reader, ref Null.JsonObject jsonObject)
        {
            jsonObject = null;
            while (reader.Read())
            {
                // Until ObjectEnd or JSON file end.
                JsonToken jsonToken = reader.TokenType;
                // An empty object ends here with jsonObject still null but a true result.
                if (jsonToken == JsonToken.EndObject)
                {
                    return true;
                }
                else if (jsonToken == JsonToken.PropertyName)
                {
                    string value = reader.Value.ToString().ToLower();
                    if (value == "shapetype" || value == "shape")
                    {
                        return this.ReadShapeObject(reader, ref jsonObject);
                    }
                    return this.ReadPlainObject(reader, ref jsonObject);
                }
            }
            return false;
        }

        /// <summary>
        /// Uses do-while because the caller has already advanced to the first property name, which
        /// must be stored before the next Read. Nested objects and arrays are consumed inside
        /// ReadToken, so the EndObject met here belongs to this object.
        /// </summary>
        private bool ReadPlainObject(JsonTextReader reader, ref Null.JsonObject jsonObject)
        {
            jsonObject = new Null.JsonObject();
            do
            {
                JsonToken jsonToken = reader.TokenType;
                if (jsonToken == JsonToken.EndObject)
                {
                    return true;
                }
                else if (jsonToken == JsonToken.PropertyName)
                {
                    this.ReadToken(reader, jsonObject);
                }
            } while (reader.Read());
            return false;
        }

        /// <summary>
        /// Called with the reader on a property name. It reads that name, advances one token to the
        /// value with GetTokenValue, and stores the value under the lower-cased name. For example,
        /// "StartPoint": [1,2,0] is stored under "startpoint", which is the key the builders switch
        /// on.
        /// </summary>
        private void ReadToken(JsonTextReader reader, Null.InfoObject infoObject)
        {
            string name = reader.Value.ToString();

            if (reader.Value != null)
            {
                JsonToken token = JsonToken.None;
                object value = this.GetTokenValue(reader, ref token);

                string strVal = !string.IsNullOrEmpty(name) ? name.ToLower() : string.Empty;

                this.ReadToken(token, value, infoObject, strVal, reader);
            }
        }

        /// <summary>
        /// Reads a laser-properties object starting from its property name; the first Read lands on
        /// "{", which matches neither branch and is skipped. A non-empty object sets
        /// UseParentSettings to false. Any key at all, even one nothing else reads, therefore stops
        /// the shape or layer from inheriting its parent's settings.
        /// </summary>
        private void ReadPropertyObject(JsonTextReader reader, Null.PropertyObject propertyObject)
        {
            while (reader.Read())
            {
                JsonToken jsonToken = reader.TokenType;
                if (jsonToken == JsonToken.EndObject)
                {
                    break;
                }
                else if (jsonToken == JsonToken.PropertyName)
                {
                    this.ReadToken(reader, propertyObject);
                }
            }

            if (propertyObject.PropertyList.Count > 0)
            {
                propertyObject.UseParentSettings = false;
            }
        }

        /// <para>读取属性值 PropertyValue。</para>
        private object GetTokenValue(JsonTextReader reader, ref JsonToken token)
        {
            if (reader.Read())
            {
                token = reader.TokenType;
                object propValue = reader.Value; // Read Property Value
                return propValue;
            }
            return null;
        }

        /// 读取属性StringValue
        private string GetStringValue(JsonTextReader reader)
        {
            string strValue = string.Empty;
            JsonToken token = JsonToken.None;
            object temp = this.GetTokenValue(reader, ref token);
            if (token == JsonToken.String)
            {
                strValue = temp.ToString();
            }
            return strValue;
        }

        /// <summary>
        /// Converts whatever the next token holds. A null value gives 0, while a non-numeric string
        /// makes Convert.ToSingle throw a FormatException that escapes Read.
        /// </summary>
        private float GetFloatValue(JsonTextReader reader)
        {
            JsonToken token = JsonToken.None;
            return Convert.ToSingle(this.GetTokenValue(reader, ref token));
        }

        /// 读取
        private Null.InfoArray ReadValueArray(JsonTextReader reader)
        {
            Null.InfoArray valueList = new Null.InfoArray(JsonToken.StartArray);

            while (reader.Read())
            {
                JsonToken token = reader.TokenType;
                object value = reader.Value;

                if (token == JsonToken.EndArray)
                {
                    break;
                }
                else
                {
                    this.ReadToken(token, value, valueList, string.Empty, reader);
                }
            }
            return valueList;
        }

        /// Update associated shape
        private void PostProcessing(Null.ProjectObject project)
        {
            if (project != null)
            {
                // Only "mm", "inch" and "cm" are matched, exactly, so "MM" is not. Any other or
                // missing unit leaves millimetres, and the assignment below replaces the unit that
                // Read set from its newUnit argument.
                Unit unit = new Unit(UnitType.Millimeter);
                switch (project.UnitType)
                {
                    case "mm":
                        unit = new Unit(UnitType.Millimeter);
                        break;
                    case "inch":
                        unit = new Unit(UnitType.Inch);
                        break;
                    case "cm":
                        unit = new Unit(UnitType.Centimeter);
                        break;
                    default:
                        break;
                }
                this._document.Units = unit;
                // Applied to the defaults before the layer loop so that every layer and shape
                // clone created afterwards carries the project's wobble settings.
                this.ResetLaserProperties(this._defaultLaserProperties, project.LaserProperties);
                // Any layers the new document starts with are removed. The result then holds only
                // the file's layers, or the single fallback layer added below.
                this._document.LayerList.Clear();
                foreach (Null.LayerObject layer in project.LayerList)
                {
                    // Each layer starts with its own clone of the defaults.
                    // ResetLayerLaserProperties then either removes that clone (inherit) or
                    // replaces it with a wobble-adjusted one.
                    IxtadorLayer ixtadorLayer = this.AddConcreteLayer();
                    ixtadorLayer.LayerName = layer.Name;
                    this._document.LayerList.Add(ixtadorLayer);
                    // Layer property
                    this.ResetLayerLaserProperties(ixtadorLayer, layer.LaserProperties);

                    // Converting the layer's shapes also fills _shapeDictionary and
                    // _shapeInfoList, which the association pass below relies on.
                    IList<IxtadorShape> shapeList = this.AddIxtadorShape(layer.ShapeList.ToList(), ixtadorLayer);
                    if (shapeList != null)
                    {
                        ixtadorLayer.AddShapes(shapeList);
                    }
                }
                // Associated shape(IxtadorHatch boundary; Hatch text area)
                if (this._shapeInfoList.Count > 0)
                {
                    if (this._shapeDictionary.Count > 0)
                    {
                        // Each ShapeInfo pairs a hatch or path text with the ids it named. Ids
                        // missing from the dictionary, whether never declared or declared as zero
                        // or below, are skipped without notice.
                        foreach (Null.ShapeInfo info in this._shapeInfoList)
                        {
                            IxtadorShape shape = info.AssociatedShape;
                            if (shape != null)
                            {
                                IxtadorHatch ixtadorHatch = shape as IxtadorHatch;
                                IxtadorPathText ixtadorPathText = shape as IxtadorPathText;
                                // Hatch boundary
                                if (ixtadorHatch != null)
                                {
                                    List<IxtadorShape> boundaryList = new List<IxtadorShape>();
                                    // Every resolvable id becomes a boundary, in the listed order.
                                    // For example, ids [3, 7] where only 3 was declared give a
                                    // one-shape boundary list.
                                    foreach (int boundaryId in info.DependentShapeList)
                                    {
                                        if (this._shapeDictionary.ContainsKey(boundaryId))
                                        {
                                            IxtadorShape dependentShape = this._shapeDictionary[boundaryId];
                                            if (dependentShape != null)
                                            {
                                                boundaryList.Add(dependentShape);
                                            }
                                        }
                                    }
                                    ixtadorHatch.AddBoundaryShapes(boundaryList);
                                    // Registers a handler for every boundary the hatch now has,
                                    // including any that came from its own "boundaryshapelist".
                                    this.AssociativeHatchShape(ixtadorHatch);
                                }
                                else if (ixtadorPathText != null) // Text along path
                                {
                                    IxtadorShape path = null;
                                    IList<int> dependentShapeList = info.DependentShapeList;
                                    // Text along a path uses only the first id and ignores any
                                    // others. With no resolvable id, the text keeps no path and no
                                    // association is made.
                                    if (dependentShapeList.Count > 0)
                                    {
                                        int boundaryId = dependentShapeList[0];
                                        if (this._shapeDictionary.ContainsKey(boundaryId))
                                        {
                                            path = this._shapeDictionary[boundaryId];
                                        }
                                    }
                                    if (path != null)
                                    {
                                        ixtadorPathText.Path = path;
                                        this.AssociativePathText(ixtadorPathText);
                                    }
                                }
                            }
                        }
                    }
                }
                // A project without layers still produces a document with one layer. That layer is
                // a plain IxtadorLayer created without AddConcreteLayer, so this code registers no
                // laser properties on it.
                if (this._document.LayerList.Count == 0)
                {
                    this._initialLayer = new IxtadorLayer();
                    this._document.LayerList.Add(new IxtadorLayer());
                }
            }
        }

        /// <summary>
        /// Converts shape objects in order and returns the shapes it builds. Group members and
        /// hatch boundaries also go through this method recursively, so nested shapes get the same
        /// laser, id, name and compensation handling. Objects with no properties besides their type
        /// are skipped, and so are objects whose builder returns null.
        /// </summary>
        private IList<IxtadorShape> AddIxtadorShape(IList<Null.ShapeObject> jsonObjectList, IxtadorLayer ixtadorLayer)
        {
            List<IxtadorShape> shapeList = new List<IxtadorShape>();
            foreach (Null.ShapeObject jsonObject in jsonObjectList)
            {
                IReadOnlyDictionary<string, Null.InfoObject> propertyList = jsonObject.PropertyList;
                if (propertyList.Count > 0)
                {
                    // The layer is passed along so that a shape can clone the layer's effective
                    // laser settings in ResetLaserProperties.
                    IxtadorShape shape = this.AddIxtadorShape(jsonObject, ixtadorLayer);
                    if (shape != null)
                    {
                        this.ResetLaserProperties(shape, ixtadorLayer, jsonObject.LaserProperties);
                        // Registers the shape under its "associatedshapeid". Lookups happen only
                        // at the end of PostProcessing, so a reference may come before or after
                        // the shape it names.
                        this.ReadHatchInfo(shape, propertyList);
                        this.ReadShapeName(shape, propertyList);
                        this.ReadMaximumSegmentationError(shape, propertyList);
                        // The shape is added before Compensate runs, so a compensation hatch lands
                        // directly after the shape it fills, giving for example [circle, hatch of
                        // that circle].
                        shapeList.Add(shape);
                        //补偿进ShapeList
                        this.Compensate(shape, propertyList, shapeList);
                    }
                }
            }
            return shapeList;
        }

        /// <summary>
        /// Dispatches on the exact, case-sensitive type name as written in the file; an unknown
        /// name gives null and the object is dropped. Some names share a builder: "IxtadorText2"
        /// uses the one for "IxtadorText", and "IxtadorTextAlongPath" the one for
        /// "IxtadorPathText".
        /// </summary>
        private IxtadorShape AddIxtadorShape(Null.ShapeObject jsonObject, IxtadorLayer ixtadorLayer)
        {
            IxtadorShape shape = null;
            string type = jsonObject.ShapeType;
            switch (type)
            {
                case "IxtadorDot": shape = this.IxtadorDot(jsonObject, ixtadorLayer); break;
                case "IxtadorLine": shape = this.IxtadorLine(jsonObject, ixtadorLayer); break;
                case "IxtadorCircle": shape = this.IxtadorCircle(jsonObject, ixtadorLayer); break;
                case "IxtadorArc": shape = this.IxtadorArc(jsonObject, ixtadorLayer); break;
                case "IxtadorEllipse": shape = this.IxtadorEllipse(jsonObject, ixtadorLayer); break;
                case "IxtadorEllipticalArc": shape = this.IxtadorEllipticalArc(jsonObject, ixtadorLayer); break;
                case "IxtadorPolyline": shape = this.IxtadorPolyline(jsonObject, ixtadorLayer); break;
                case "IxtadorRectangle": shape = this.IxtadorRectangle(jsonObject, ixtadorLayer); break;
                case "IxtadorBezierPath": shape = this.IxtadorBezierPath(jsonObject, ixtadorLayer); break;
                case "IxtadorHatch":
                    IxtadorHatch hatch = this.IxtadorHatch(jsonObject, ixtadorLayer);
                    // A hatch is kept only if it ended up with at least one hatch pattern;
                    // otherwise the whole object is dropped.
                    if (hatch != null && hatch.PatternList.Count > 0) { shape = hatch; }
                    break;
                case "IxtadorText":
                case "IxtadorText2":
                    IxtadorText text = this.IxtadorText(jsonObject, ixtadorLayer);
                    if (text != null) { shape = text; }
                    break;
                case "IxtadorPathText":
                case "IxtadorTextAlongPath":
                    IxtadorPathText pathText = this.IxtadorPathText(jsonObject, ixtadorLayer);
                    if (pathText != null) { shape = pathText; }
                    break;
                case "IxtadorRegularPolygon":
                    IxtadorPolyline polygon = this.IxtadorRegularPolygon(jsonObject, ixtadorLayer);
                    if (polygon != null) { shape = polygon; }
                    break;
                // Labels become barcodes. IxtadorBarcode returns null when the symbology cannot be
                // mapped to a settings class.
                case "IxtadorLabel": shape = this.IxtadorBarcode(jsonObject, ixtadorLayer); break;
                case "IxtadorImage": shape = this.IxtadorImage(jsonObject, ixtadorLayer); break;
                case "IxtadorSpiral": shape = this.IxtadorSpiral(jsonObject, ixtadorLayer); break;
                case "IxtadorDelay": shape = this.IxtadorDelay(jsonObject, ixtadorLayer); break;
                case "IxtadorWaitForIO": shape = this.IxtadorWaitForIO(jsonObject, ixtadorLayer); break;
                case "IxtadorWritePort": shape = this.IxtadorWritePort(jsonObject, ixtadorLayer); break;
                case "IxtadorWritePort2": shape = this.IxtadorWritePort2(jsonObject, ixtadorLayer); break;
                case "IxtadorGroup": shape = this.IxtadorGroup(jsonObject, ixtadorLayer); break;
                default: break;
            }
            return shape;
        }

        /// <summary>
        /// ReadPropertyObject clears UseParentSettings whenever the shape's laser-properties object
        /// had keys. While the flag is still set, the property that
        /// AddIxtadorShape(IxtadorShapeType) registered is removed, so the shape follows its layer.
        /// Otherwise the layer's effective settings are cloned (GetLayerLaserProperties falls back
        /// to the defaults), and only their wobble fields are changed from the file.
        /// </summary>
        private void ResetLaserProperties(IxtadorShape shape, IxtadorLayer ixtadorLayer, Null.PropertyObject propertyObject)
        {
            if (propertyObject.UseParentSettings)
            {
                shape.Extender.UnregisterProperty(LaserProperties.LaserPropertiesPropertyName);
            }
            else
            {
                LaserProperties laserProperties = LaserPropertiesUtilityFunctions.GetLayerLaserProperties(ixtadorLayer, this._defaultLaserProperties).Clone();
                this.ResetLaserProperties(laserProperties, propertyObject);
                shape.Extender.SetProperty(LaserProperties.LaserPropertiesPropertyName, laserProperties);
            }
        }

        /// <summary>
        /// Same rule as for shapes, but the base for explicit settings is the document defaults, so
        /// one layer's laser properties never depend on another layer's.
        /// </summary>
        private void ResetLayerLaserProperties(IxtadorLayer ixtadorLayer, Null.PropertyObject propertyObject)
        {
            if (propertyObject.UseParentSettings)
            {
                ixtadorLayer.Extender.UnregisterProperty(LaserProperties.LaserPropertiesPropertyName);
            }
            else
            {
                LaserProperties laserProperties = this._defaultLaserProperties.Clone();
                this.ResetLaserProperties(laserProperties, propertyObject);
                ixtadorLayer.Extender.SetProperty(LaserProperties.LaserPropertiesPropertyName, laserProperties);
            }
        }

        /// <summary>
        /// Only the wobble part of a laser-properties object is read, from the keys "type",
        /// "wobbleoverlappercentage" and "wobblethickness". The values are applied only when type
        /// is exactly "constantfluencecircular". String values keep their case, so
        /// "ConstantFluenceCircular" does not match. When type matches, a missing thickness or
        /// overlap counts as 0, and a null object leaves laserProperties unchanged.
        /// </summary>
        private void ResetLaserProperties(LaserProperties laserProperties, Null.JsonObject jsObject)
        {
            Null.InfoObject propertyInfo = null; // Property object
            string strWobbleType = string.Empty;
            float fWobbleThickness = 0.0f;
            float fWobbleOverlapPercentage = 0.0f;

            if (jsObject != null)
            {
                IReadOnlyDictionary<string, Null.InfoObject> propertyList = jsObject.PropertyList;
                if (propertyList.Count > 0)
                {
                    foreach (string key in propertyList.Keys)
                    {
                        propertyInfo = propertyList[key];
                        switch (key)
                        {
                            case "type": // String
                                strWobbleType = this.ConvertStringValue(propertyInfo);
                                break;
                            case "wobbleoverlappercentage":
                                fWobbleOverlapPercentage = this.ConvertFloatValue(propertyInfo);
                                break;
                            case "wobblethickness":
                                fWobbleThickness = this.ConvertFloatValue(propertyInfo);
                                break;
                            default: break;
                        }
                    }
                }
            }

            if (strWobbleType == "constantfluencecircular") // Only constant fluence circular
            {
                laserProperties.WobbleOverlapPercentage = fWobbleOverlapPercentage;
                laserProperties.WobbleThickness = fWobbleThickness;
                laserProperties.WobblePattern = new ConstantFluenceCircularWobblePattern(fWobbleThickness, fWobbleOverlapPercentage);
            }
        }

        /// <summary>
        /// Token value convert to value.
        /// </summary>
        private object GetValue(Null.InfoObject jsObject)
        {
            // Turns a parsed node into a plain value. Objects stay as the node itself, arrays
            // become List<object> recursively, and scalars go through the matching Convert helper.
            // Any node kind not listed gives null.
            JsonToken token = jsObject.JsonType;
            switch (token)
            {
                case JsonToken.StartObject: return jsObject as Null.JsonObject;
                case JsonToken.StartArray: return this.ConvertObjectListValue(jsObject);
                case JsonToken.Integer: return this.ConvertIntegerValue(jsObject);
                case JsonToken.Float: return this.ConvertFloatValue(jsObject);
                case JsonToken.String: return this.ConvertStringValue(jsObject);
                case JsonToken.Boolean: return this.ConvertBooleanValue(jsObject);
                case JsonToken.Bytes: return this.ConvertByteArrayValue(jsObject);
                default: return null;
            }
        }

        /// <summary>
        /// Input that is not an array gives an empty list. An element that is an object or array
        /// becomes 0, so [1, {"a":2}, 3] gives [1, 0, 3]. JSON nulls were already dropped during
        /// reading, so [1, null, 3] gives [1, 3].
        /// </summary>
        private IList<float> ConvertFloatListValue(Null.InfoObject jsObject)
        {
            List<float> floatList = new List<float>();
            Null.InfoArray infoArray = jsObject as Null.InfoArray;
            if (infoArray != null)
            {
                foreach (Null.InfoObject item in infoArray.ValueList)
                {
                    float fValue = this.ConvertFloatValue(item);
                    floatList.Add(fValue);
                }
            }
            return floatList;
        }

        /// <summary>
        /// Follows the same element rules as ConvertFloatListValue. Convert.ToInt32 rounds
        /// fractional values to the nearest even integer, so 2.5 becomes 2 and 3.5 becomes 4.
        /// </summary>
        private IList<int> ConvertIntegerListValue(Null.InfoObject jsObject)
        {
            List<int> integerList = new List<int>();

            Null.InfoArray infoArray = jsObject as Null.InfoArray;
            if (infoArray != null)
            {
                foreach (Null.InfoObject item in infoArray.ValueList)
                {
                    int iValue = this.ConvertIntegerValue(item);
                    integerList.Add(iValue);
                }
            }
            return integerList;
        }

        /// <summary>
        /// Keeps only the array elements that are shape objects, in their order; plain objects and
        /// scalars are dropped.
        /// </summary>
        private List<Null.ShapeObject> ConvertJsonObjectListValue(Null.InfoObject jsObject)
        {
            List<Null.ShapeObject> jsObjectList = new List<Null.ShapeObject>();

            Null.InfoArray infoArray = jsObject as Null.InfoArray;
            if (infoArray != null)
            {
                foreach (Null.InfoObject item in infoArray.ValueList)
                {
                    Null.ShapeObject subObject = this.GetValue(item) as Null.ShapeObject;
                    if (subObject != null)
                    {
                        jsObjectList.Add(subObject);
                    }
                }
            }
            return jsObjectList;
        }

        /// <summary>
        /// Gives the same result as ConvertJsonObjectListValue, but builds it through
        /// ConvertObjectListValue, which also converts the non-shape elements before they are
        /// discarded.
        /// </summary>
        private List<Null.ShapeObject> ConvertShapeObjectListValue(Null.InfoObject jsObject)
        {
            IList<object> objectList = this.ConvertObjectListValue(jsObject);
            List<Null.ShapeObject> jsObjectList = new List<Null.ShapeObject>();

            if (objectList != null)
            {
                foreach (object item in objectList)
                {
                    Null.ShapeObject subObject = item as Null.ShapeObject;
                    if (subObject != null)
                    {
                        jsObjectList.Add(subObject);
                    }
                }
            }
            return jsObjectList;
        }

        private List<T> ConvertNonJsonArrayValue<T>(Null.InfoObject jsObject) where T : struct
        {
            List<T> nonJsonArrayValueList = new List<T>();

            Null.InfoArray infoArray = jsObject as Null.InfoArray;
            if (infoArray != null)
            {
                foreach (Null.InfoObject item in infoArray.ValueList)
                {
                    this.GetValue(item);
                }
            }
            return nonJsonArrayValueList;
        }

        /// <summary>
        /// Parses the value's text as an enum of type T, ignoring case; text that does not parse
        /// gives default(T). Enum.TryParse also accepts numeric text, so "1" yields the member
        /// whose value is 1.
        /// </summary>
        private T ConvertNonJsonValue<T>(Null.InfoObject jsObject) where T : struct
        {
            T result = default(T);
            string temp = this.GetValue(jsObject).ToString();
            T t = default(T);
            if (Enum.TryParse(temp, true, out t))
            {
                result = t;
            }
            return result;
        }

        /// <summary>
        /// Writes the first three numbers of an [x, y, z] array into an existing point in place,
        /// for example a shape's own CenterPoint. An array with fewer than three numbers leaves the
        /// point as it was.
        /// </summary>
        private void ResetGroupShape(Null.InfoObject shape, IxtadorPoint point)
        {
            IList<float> floatList = this.ConvertFloatListValue(shape);
            if (floatList.Count > 2)
            {
                point.X = floatList[0];
                point.Y = floatList[1];
                point.Z = floatList[2];
            }
        }

        /// <summary>
        /// Builds a dot from "location", which needs all three coordinates, and an optional
        /// "intparameter". Any other key is ignored.
        /// </summary>
        private IxtadorDot IxtadorDot(Null.ShapeObject jsObject, IxtadorLayer ixtadorLayer)
        {
            IxtadorDot dot = null;

            if (jsObject.ShapeType.Equals("IxtadorDot", StringComparison.OrdinalIgnoreCase))
            {
                dot = (IxtadorDot)this.AddIxtadorShape(IxtadorShapeType.Dot);

                IReadOnlyDictionary<string, Null.InfoObject> propertyList = jsObject.PropertyList;
                foreach (string key in propertyList.Keys)
                {
                    Null.InfoObject property = propertyList[key];
                    switch (key)
                    {
                        case "location": // IxtadorPoint
                            IList<float> floatList = this.ConvertFloatListValue(property);
                            if (floatList.Count > 2)
                            {
                                dot.X = floatList[0];
                                dot.Y = floatList[1];
                                dot.Z = floatList[2];
                            }
                            break;

                        case "intparameter":
                            int iParameter = this.ConvertIntegerValue(property);
                            ShapePropertyUtil.UnProtectedSetProperties(dot, "IntParameter", iParameter);
                            break;

                        default: break;
                    }
                }
            }
            return dot;
        }

        /// <summary>
        /// Builds a full circle as an elliptical arc with ratio 1 and a 2π sweep. Centre and radius
        /// come from "point" and "radius". When "point1" to "point3" are all usable, the circle
        /// through those three points overrides them. "z" sets only the centre's height.
        /// </summary>
        private IxtadorEllipticalArc IxtadorCircle(Null.ShapeObject jsObject, IxtadorLayer ixtadorLayer)
        {
            IxtadorEllipticalArc ellipticalArc = null;
            if (jsObject.ShapeType.Equals("IxtadorCircle", StringComparison.OrdinalIgnoreCase))
            {
                ellipticalArc = (IxtadorEllipticalArc)this.AddIxtadorShape(IxtadorShapeType.EllipticalArc);
                IReadOnlyDictionary<string, Null.InfoObject> propertyList = jsObject.PropertyList;
                // The Circle manipulator and the ratio of 1 keep the arc circular; direction is
                // expressed only through the sign of the sweep.
                ellipticalArc.Manipulator = ShapeFactory.GetManipulator(IxtadorManipulatorType.Circle);
                ellipticalArc.RatioMinorMajor = 1.0f;
                ellipticalArc.StartAngle = 0.0f;
                ellipticalArc.SweepAngle = (float)(2 * Math.PI);

                // It may be anticlockwise, also may be clockwise.
                List<IxtadorPoint> CWPointList = new List<IxtadorPoint>();
                foreach (string key in propertyList.Keys)
                {
                    Null.InfoObject property = propertyList[key];
                    switch (key)
                    {
                        case "point":
                            this.ResetGroupShape(property, ellipticalArc.CenterPoint);
                            break;

                        case "radius":
                            ellipticalArc.MajorLength = this.ConvertFloatValue(property);
                            break;

                        case "clockwise":
                            if (this.ConvertBooleanValue(property))
                            {
                                // A negative sweep means clockwise: 2π becomes -2π.
                                ellipticalArc.SweepAngle = -ellipticalArc.SweepAngle; // Clockwise and Anticlockwise reverse
                            }
                            break;

                        case "point1":
                        case "point2":
                        case "point3":
                            // The three-point mode keeps only X and Y. A point with fewer than two
                            // numbers is ignored, so a single bad point leaves the circle on its
                            // centre and radius keys.
                            IList<float> floatList = this.ConvertFloatListValue(property);
                            if (floatList.Count > 1)
                            {
                                CWPointList.Add(new IxtadorPoint(floatList[0], floatList[1]));
                            }
                            break;

                        case "z":
                            ellipticalArc.CenterPoint.Z = this.ConvertFloatValue(property);
                            break;

                        default:
                            break;
                    }
                }

                if (CWPointList.Count == 4)
                {
                    ellipticalArc.MajorLength = Math.Abs(CWPointList[0].DistanceTo(CWPointList[2])) / 2.0f;
                    ellipticalArc.CenterPoint.X = (CWPointList[0].X + CWPointList[2].X) / 2.0f;
                    ellipticalArc.CenterPoint.Y = (CWPointList[1].Y + CWPointList[3].Y) / 2.0f;
                }
                else if (CWPointList.Count >= 3) // Three-point mode
                {
                    // Worked example: points (1,0), (0,1) and (-1,0) give centre (0,0) and radius
                    // 1, the distance from point1. Collinear points, or three points on one
                    // horizontal or vertical line, give no centre, and the circle is dropped.
                    IxtadorPoint center = JsonReader.FindTriangleThirdPoint(CWPointList[0], CWPointList[1], CWPointList[2]);
                    if (center != null)
                    {
                        ellipticalArc.CenterPoint.X = center.X;
                        ellipticalArc.CenterPoint.Y = center.Y;
                        ellipticalArc.MajorLength = PointUtil.Distance(CWPointList[0].X, CWPointList[0].Y, center.X, center.Y);
                    }
                    else
                    {
                        ellipticalArc = null; // not to draw
                    }
                }
            }
            return ellipticalArc;
        }

        /// <summary>
        /// Builds a circular arc that starts at 0 with a quarter-turn sweep by default.
        /// "startangle" and "sweepangle" are given in degrees and converted, so 90 becomes about
        /// 1.5708 radians. A negative sweep is passed through unchanged.
        /// </summary>
        private IxtadorEllipticalArc IxtadorArc(Null.ShapeObject jsObject, IxtadorLayer ixtadorLayer)
        {
            IxtadorEllipticalArc ath = null;

            if (jsObject.ShapeType.Equals("IxtadorArc", StringComparison.OrdinalIgnoreCase))
            {
                ath = (IxtadorEllipticalArc)this.AddIxtadorShape(IxtadorShapeType.EllipticalArc);
                IReadOnlyDictionary<string, Null.InfoObject> propertyList = jsObject.PropertyList;
                ath.Manipulator = ShapeFactory.GetManipulator(IxtadorManipulatorType.CircularArc);
                ath.RatioMinorMajor = 1.0f;
                ath.StartAngle = 0.0f;
                ath.SweepAngle = (float)(Math.PI / 2);

                foreach (string key in propertyList.Keys)
                {
                    Null.InfoObject property = propertyList[key];
                    switch (key)
                    {
                        case "point":
                            this.ResetGroupShape(property, ath.CenterPoint);
                            break;
                        case "radius":
                            ath.MajorLength = this.ConvertFloatValue(property);
                            break;
                        case "startangle":
                            ath.StartAngle = this.ConvertAngle(property);
                            break;
                        case "sweepangle":
                            ath.SweepAngle = this.ConvertAngle(property);
                            break;

                        default: break;
                    }
                }
            }
            return ath;
        }

        /// <summary>
        /// Builds a full ellipse. "minorlength" is held in a local until the loop ends, because the
        /// ratio also needs "majorlength", which may be read after it.
        /// </summary>
        private IxtadorEllipticalArc IxtadorEllipse(Null.ShapeObject jsObject, IxtadorLayer ixtadorLayer)
        {
            IxtadorEllipticalArc ellipse = null;

            if (jsObject.ShapeType.Equals("IxtadorEllipse", StringComparison.OrdinalIgnoreCase))
            {
                ellipse = (IxtadorEllipticalArc)this.AddIxtadorShape(IxtadorShapeType.EllipticalArc);
                IReadOnlyDictionary<string, Null.InfoObject> propertyList = jsObject.PropertyList;
                ellipse.Manipulator = ShapeFactory.GetManipulator(IxtadorManipulatorType.Ellipse);
                ellipse.RatioMinorMajor = 1.0f;
                ellipse.StartAngle = 0.0f;
                ellipse.SweepAngle = (float)(2 * Math.PI);

                float minorAxisLength = 0.0f;

                foreach (string key in propertyList.Keys)
                {
                    Null.InfoObject property = propertyList[key];
                    switch (key)
                    {
                        case "point":
                            this.ResetGroupShape(property, ellipse.CenterPoint);
                            break;

                        case "majorlength":
                            ellipse.MajorLength = this.ConvertFloatValue(property);
                            break;

                        case "minorlength":
                            minorAxisLength = this.ConvertFloatValue(property);
                            break;

                        case "axisangle":
                            ellipse.AxisAngle = this.ConvertAngle(property);
                            break;

                        case "clockwise":
                            if (this.ConvertBooleanValue(property))
                            {
                                ellipse.SweepAngle = -ellipse.SweepAngle;
                            }
                            break;

                        default: break;
                    }
                }

                // For example, major 10 with minor 4 gives ratio 0.4, and a minor of -4 gives 0.4
                // as well. If either length is zero the ratio stays 1, which is a circle.
                if (minorAxisLength != 0.0f && ellipse.MajorLength != 0.0f)
                {
                    ellipse.RatioMinorMajor = Math.Abs(minorAxisLength / ellipse.MajorLength);
                }
            }

            return ellipse;
        }

        /// <summary>
        /// Works like IxtadorEllipse but also reads the start and sweep angles in degrees. Without
        /// them the arc keeps the default full 2π sweep from 0.
        /// </summary>
        private IxtadorEllipticalArc IxtadorEllipticalArc(Null.ShapeObject jsObject, IxtadorLayer ixtadorLayer)
        {
            IxtadorEllipticalArc ath = null;

            if (jsObject.ShapeType.Equals("IxtadorEllipticalArc", StringComparison.OrdinalIgnoreCase))
            {
                ath = (IxtadorEllipticalArc)this.AddIxtadorShape(IxtadorShapeType.EllipticalArc);
                IReadOnlyDictionary<string, Null.InfoObject> propertyList = jsObject.PropertyList;
                ath.Manipulator = ShapeFactory.GetManipulator(IxtadorManipulatorType.EllipticalArc);
                ath.RatioMinorMajor = 1.0f;
                ath.StartAngle = 0.0f;
                ath.SweepAngle = (float)(2 * Math.PI);

                float minorAxisLength = 0.0f;

                foreach (string key in propertyList.Keys)
                {
                    Null.InfoObject property = propertyList[key];
                    switch (key)
                    {
                        case "point":
                            this.ResetGroupShape(property, ath.CenterPoint);
                            break;
                        case "majorlength":
                            ath.MajorLength = this.ConvertFloatValue(property);
                            break;
                        case "minorlength":
                            minorAxisLength = this.ConvertFloatValue(property);
                            break;
                        case "axisangle":
                            ath.AxisAngle = this.ConvertAngle(property);
                            break;
                        case "startangle":
                            ath.StartAngle = this.ConvertAngle(property);
                            break;
                        case "sweepangle":
                            ath.SweepAngle = this.ConvertAngle(property);
                            break;

                        default: break;
                    }
                }

                // As for IxtadorEllipse: the ratio is set only when both lengths are non-zero, and its
                // absolute value is used.
                if (minorAxisLength != 0.0f)
                {
                    if (ath.MajorLength != 0.0f)
                    {
                        ath.RatioMinorMajor = Math.Abs(minorAxisLength / ath.MajorLength);
                    }
                }
            }
            return ath;
        }

        /// <summary>
        /// A line is given either by "startpoint" and "endpoint", or by a start point plus "length"
        /// and "angle" in degrees. In the second case the end point is computed after the loop,
        /// overwriting any "endpoint" from the file.
        /// </summary>
        private IxtadorLine IxtadorLine(Null.ShapeObject jsObject, IxtadorLayer ixtadorLayer)
        {
            IxtadorLine line = null;

            if (jsObject.ShapeType.Equals("IxtadorLine", StringComparison.OrdinalIgnoreCase))
            {
                line = (IxtadorLine)this.AddIxtadorShape(IxtadorShapeType.Line);
                IReadOnlyDictionary<string, Null.InfoObject> propertyList = jsObject.PropertyList;
                bool hasLength = false;
                float angle = 0.0f;
                float length = 0.0f;
                foreach (string key in propertyList.Keys)
                {
                    Null.InfoObject property = propertyList[key];
                    switch (key)
                    {
                        case "startpoint":
                            this.ResetGroupShape(property, line.StartPoint);
                            break;

                        case "endpoint":
                            this.ResetGroupShape(property, line.EndPoint);
                            break;

                        case "length":
                            length = this.ConvertFloatValue(property);
                            hasLength = true;
                            break;
                        case "angle":
                            angle = this.ConvertAngle(property);
                            hasLength = true;
                            break;

                        default: break;
                    }
                }

                if (hasLength)
                {
                    // For example, start (1, 2, 0), length 10 and angle 90° give an end point of
                    // about (1, 12, 0); the end always takes the start's Z. With an angle but a
                    // length of 0, the end point from the file is kept.
                    if (length != 0.0f && line.StartPoint != null)
                    {
                        line.EndPoint.X = line.StartPoint.X + length * (float)Math.Cos(angle);
                        line.EndPoint.Y = line.StartPoint.Y + length * (float)Math.Sin(angle);
                        line.EndPoint.Z = line.StartPoint.Z;
                    }
                    else if (line.StartPoint == null || line.EndPoint == null)
                    {
                        line = null;
                    }
                }
            }

            return line;
        }

        /// <summary>
        /// Vertices come from "vertices" as [x, y, z] triples, and a triple with fewer than three
        /// numbers is left out. A polyline with fewer than two vertices is dropped.
        /// </summary>
        private IxtadorPolyline IxtadorPolyline(Null.ShapeObject jsObject, IxtadorLayer ixtadorLayer)
        {
            IxtadorPolyline polyline = null;
            if (jsObject.ShapeType.Equals("IxtadorPolyline", StringComparison.OrdinalIgnoreCase))
            {
                polyline = (IxtadorPolyline)this.AddIxtadorShape(IxtadorShapeType.Polyline);
                polyline.Manipulator = ShapeFactory.GetManipulator(IxtadorManipulatorType.Polyline);

                IReadOnlyDictionary<string, Null.InfoObject> propertyList = jsObject.PropertyList;
                foreach (string key in propertyList.Keys)
                {
                    Null.InfoObject property = propertyList[key];
                    switch (key)
                    {
                        case "vertices":
                            IList<IxtadorPoint> floatList = this.ConvertIxtadorPointListValue(property);
                            if (floatList != null)
                            {
                                polyline.Vertices.AddRange(floatList);
                            }
                            break;

                        case "closed":
                            polyline.Closed = this.ConvertBooleanValue(property);
                            break;

                        default: break;
                    }
                }

                if (polyline.Vertices.Count < 2)
                {
                    polyline = null;
                }
            }
            return polyline;
        }

        /// <summary>
        /// Builds a closed four-vertex polyline from "origin" (one corner), width, height, an
        /// optional rotation in degrees and a winding flag. A width or height of zero drops the
        /// shape, while negative values are used as given.
        /// </summary>
        private IxtadorPolyline IxtadorRectangle(Null.ShapeObject jsObject, IxtadorLayer ixtadorLayer)
        {
            IxtadorPolyline polyline = null;

            if (jsObject.ShapeType.Equals("IxtadorRectangle", StringComparison.OrdinalIgnoreCase))
            {
                polyline = (IxtadorPolyline)this.AddIxtadorShape(IxtadorShapeType.Polyline);
                polyline.Manipulator = ShapeFactory.GetManipulator(IxtadorManipulatorType.Polyline);

                IReadOnlyDictionary<string, Null.InfoObject> propertyList = jsObject.PropertyList;
                float angle = 0.0f;
                float height = 0.0f;
                float width = 0.0f;
                bool clockwise = true;

                IxtadorPoint point = new IxtadorPoint();

                foreach (string key in propertyList.Keys)
                {
                    Null.InfoObject property = propertyList[key];
                    switch (key)
                    {
                        case "origin":
                            this.ResetGroupShape(property, point);
                            break;

                        case "width":
                            width = this.ConvertFloatValue(property);
                            break;

                        case "height":
                            height = this.ConvertFloatValue(property);
                            break;
                        case "angle":
                            angle = this.ConvertAngle(property);
                            break;
                        case "clockwise":
                            clockwise = this.ConvertBooleanValue(property);
                            break;
                        default: break;
                    }
                }

                if (width != 0.0f && height != 0.0f)
                {
                    float xa = point.X;
                    float xb = point.X + width;
                    float ya = point.Y;
                    float yb = point.Y + height;
                    float z = point.Z;

                    // For example, origin (0, 0, 0) with width 4 and height 2 gives (0,0), (0,2),
                    // (4,2), (4,0) when clockwise (the default). Otherwise it gives (0,0), (4,0),
                    // (4,2), (0,2). All vertices take the origin's Z.
                    if (clockwise)
                    {
                        polyline.Vertices.Add(new IxtadorPoint(xa, ya, z));
                        polyline.Vertices.Add(new IxtadorPoint(xa, yb, z));
                        polyline.Vertices.Add(new IxtadorPoint(xb, yb, z));
                        polyline.Vertices.Add(new IxtadorPoint(xb, ya, z));
                    }
                    else
                    {
                        polyline.Vertices.Add(new IxtadorPoint(xa, ya, z));
                        polyline.Vertices.Add(new IxtadorPoint(xb, ya, z));
                        polyline.Vertices.Add(new IxtadorPoint(xb, yb, z));
                        polyline.Vertices.Add(new IxtadorPoint(xa, yb, z));
                    }

                    // The rotation runs after the vertices exist, about polyline.BasePoint as
                    // computed from those vertices.
                    polyline.Rotate(angle, polyline.BasePoint.ToIxtadorPoint());
                    polyline.Closed = true;
                }
                else
                {
                    polyline = null;
                }
            }
            return polyline;
        }

        /// <summary>
        /// Control points come from "vertices" as [x, y, z] triples. "closed": true appends closing
        /// control points through ClosedBezierPath, which needs at least three points to be present
        /// already.
        /// </summary>
        private IxtadorBezierPath IxtadorBezierPath(Null.ShapeObject jsObject, IxtadorLayer ixtadorLayer)
        {
            IxtadorBezierPath path = null;

            if (jsObject.ShapeType.Equals("IxtadorBezierPath", StringComparison.OrdinalIgnoreCase))
            {
                path = (IxtadorBezierPath)this.AddIxtadorShape(IxtadorShapeType.BezierPath);

                IReadOnlyDictionary<string, Null.InfoObject> propertyList = jsObject.PropertyList;
                foreach (string key in propertyList.Keys)
                {
                    Null.InfoObject property = propertyList[key];

                    switch (key)
                    {
                        case "vertices":
                            IList<IxtadorPoint> ixtadorPointList = this.ConvertIxtadorPointListValue(property);
                            if (ixtadorPointList != null)
                            {
                                foreach (IxtadorPoint point in ixtadorPointList)
                                {
                                    path.ControlPoints.Add(point);
                                }
                            }
                            break;

                        case "closed":
                            if (this.ConvertBooleanValue(property))
                            {
                                JsonReader.ClosedBezierPath(path);
                            }
                            break;

                        default: break;
                    }
                }

                // One Cusp connection mode is added per full group of three control points, by
                // integer division: 7 points give 2 modes, 9 give 3. A path with fewer than three
                // control points is dropped.
                if (path.ControlPoints.Count >= 3)
                {
                    int iCount = path.ControlPoints.Count / 3;
                    for (int index = 0; index < iCount; index++)
                    {
                        path.ConnectionModes.Add(BezierConnectionMode.Cusp);
                    }
                }
                else
                {
                    path = null;
                }
            }
            return path;
        }

        /// <summary>
        /// Builds a closed regular polygon from "point", "radius", "segments" (6 when absent),
        /// "inscribed" and "clockwise". A zero radius or a segment count of zero or below drops the
        /// shape.
        /// </summary>
        private IxtadorPolyline IxtadorRegularPolygon(Null.ShapeObject jsObject, IxtadorLayer ixtadorLayer)
        {
            IxtadorPolyline polyline = null;

            if (jsObject.ShapeType.Equals("IxtadorRegularPolygon", StringComparison.OrdinalIgnoreCase))
            {
                polyline = (IxtadorPolyline)this.AddIxtadorShape(IxtadorShapeType.Polyline);
                polyline.Manipulator = ShapeFactory.GetManipulator(IxtadorManipulatorType.Polyline);

                IReadOnlyDictionary<string, Null.InfoObject> propertyList = jsObject.PropertyList;
                bool inscribed = false;
                bool clockwise = false;
                float radius = 0.0f;
                int count = 6;
                IxtadorPoint center = new IxtadorPoint();

                foreach (string key in propertyList.Keys)
                {
                    Null.InfoObject property = propertyList[key];
                    switch (key)
                    {
                        case "point":
                            this.ResetGroupShape(property, center);
                            break;
                        case "radius":
                            radius = this.ConvertFloatValue(property);
                            break;
                        case "segments":
                            count = this.ConvertIntegerValue(property);
                            break;
                        case "clockwise":
                            clockwise = this.ConvertBooleanValue(property);
                            break;
                        case "inscribed":
                            inscribed = this.ConvertBooleanValue(property);
                            break;

                        default: break;
                    }
                }

                if (center != null && radius != 0.0f && count > 0)
                {
                    // GetPolylist produces the vertices. ReverseClosedPolyline then flips their
                    // order when the winding found by PolylineUtil.IsReverse does not match the
                    // "clockwise" flag.
                    foreach (IxtadorPoint point in this.GetPolylist(center, count, radius, inscribed))
                    {
                        polyline.Vertices.Add(point);
                    }
                    polyline.Closed = true;
                    this.ReverseClosedPolyline(polyline, clockwise);
                }
                else
                {
                    polyline = null;
                }
            }
            return polyline;
        }

        /// <summary>
        /// Copies spiral properties one to one. "angle" is converted from degrees, other numbers
        /// are used as given, and missing keys keep the values the shape was created with.
        /// </summary>
        private IxtadorSpiral IxtadorSpiral(Null.ShapeObject jsObject, IxtadorLayer ixtadorLayer)
        {
            IxtadorSpiral spiral = null;

            if (jsObject.ShapeType.Equals("IxtadorSpiral", StringComparison.OrdinalIgnoreCase))
            {
                spiral = (IxtadorSpiral)this.AddIxtadorShape(IxtadorShapeType.Spiral);

                IReadOnlyDictionary<string, Null.InfoObject> propertyList = jsObject.PropertyList;
                foreach (string key in propertyList.Keys)
                {
                    Null.InfoObject property = propertyList[key];
                    switch (key)
                    {
                        case "location":
                            this.ResetGroupShape(property, spiral.CenterPoint);
                            break;
                        case "innerradius":
                            spiral.InnerRadius = this.ConvertFloatValue(property);
                            break;
                        case "outerradius":
                            spiral.OuterRadius = this.ConvertFloatValue(property);
                            break;
                        case "pitch":
                            spiral.Pitch = this.ConvertFloatValue(property);
                            break;
                        case "angle":
                            spiral.Angle = this.ConvertAngle(property);
                            break;
                        case "innerrotations":
                            spiral.InnerRotations = this.ConvertFloatValue(property);
                            break;
                        case "outerrotations":
                            spiral.OuterRotations = this.ConvertFloatValue(property);
                            break;
                        case "returntostart":
                            spiral.ReturnToStart = this.ConvertBooleanValue(property);
                            break;
                        case "outwards":
                            spiral.Outwards = this.ConvertBooleanValue(property);
                            break;
                        case "clockwise":
                            spiral.Clockwise = this.ConvertBooleanValue(property);
                            break;
                        default: break;
                    }
                }
            }
            return spiral;
        }

        /// <summary>
        /// Only "sleeptime" is read, stored as SleepParameterValue; every other key is ignored.
        /// </summary>
        private IxtadorDelay IxtadorDelay(Null.ShapeObject jsObject, IxtadorLayer ixtadorLayer)
        {
            IxtadorDelay delay = null;
            if (jsObject.ShapeType.Equals("IxtadorDelay", StringComparison.OrdinalIgnoreCase))
            {
                delay = (IxtadorDelay)this.AddIxtadorShape(IxtadorShapeType.Delay);

                IReadOnlyDictionary<string, Null.InfoObject> propertyList = jsObject.PropertyList;
                foreach (string key in propertyList.Keys)
                {
                    Null.InfoObject property = propertyList[key];
                    if (key == "sleeptime")
                    {
                        delay.SleepParameterValue = this.ConvertFloatValue(property);
                    }
                }
            }
            return delay;
        }

        /// <summary>
        /// Accepts two key sets that write the same two properties. "ioport" and "iotriggertype"
        /// are matched against fixed lower-case names, while "selectedpin" and "selectedtrigger"
        /// are parsed as enum names. If a file has both sets, whichever the loop handles later
        /// wins. An unknown "ioport" name sets SelectedPin to null, whereas an unparsable
        /// "selectedpin" falls back to Aux_Gpi15.
        /// </summary>
        private IxtadorWaitForIO IxtadorWaitForIO(Null.ShapeObject jsObject, IxtadorLayer ixtadorLayer)
        {
            IxtadorWaitForIO waitForIO = null;
            if (jsObject.ShapeType.Equals("IxtadorWaitForIO", StringComparison.OrdinalIgnoreCase))
            {
                waitForIO = (IxtadorWaitForIO)this.AddIxtadorShape(IxtadorShapeType.WaitForIO);

                IReadOnlyDictionary<string, Null.InfoObject> propertyList = jsObject.PropertyList;
                foreach (string key in propertyList.Keys)
                {
                    Null.InfoObject property = propertyList[key];
                    switch (key)
                    {
                        case "ioport":
                            // The value is not lower-cased before the lookup, and IOPinNames holds
                            // lower-case names, so "ExtStart" is not found.
                            string strPin = this.ConvertStringValue(property);
                            waitForIO.SelectedPin = this.ConvertIOPin(strPin);
                            break;

                        case "iotriggertype":
                            // Trigger names are matched exactly in lower case, for example
                            // "checkrisingedge".
                            string strTriggerType = this.ConvertStringValue(property);
                            waitForIO.SelectedTrigger = this.ConvertIOTrigger(strTriggerType);
                            break;

                        case "waittime":
                            waitForIO.WaitTime = this.ConvertFloatValue(property);
                            break;
                        case "debouncetime":
                            waitForIO.DebounceTime = this.ConvertFloatValue(property);
                            break;
                        case "selectedpin":
                            string strWaitForIOSelectedPin = this.ConvertStringValue(property);
                            waitForIO.SelectedPin = this.ConvertWaitForIOPin(strWaitForIOSelectedPin);
                            break;
                        case "selectedtrigger":
                            string strWaitForIOSelectedTrigger = this.ConvertStringValue(property);
                            waitForIO.SelectedTrigger = this.ConvertWaitForIOTrigger(strWaitForIOSelectedTrigger);
                            break;

                        default: break;
                    }
                }
            }
            return waitForIO;
        }

        /// <summary>
        /// Builds a port write from "style" and "state". State is a bit mask in which bit i sets
        /// pin i: state 5 (binary 101) sets pins 0 and 2 and clears the rest. The pin count depends
        /// on the style.
        /// </summary>
        private IxtadorWritePort IxtadorWritePort(Null.ShapeObject jsObject, IxtadorLayer ixtadorLayer)
        {
            IxtadorWritePort writePort = null;
            if (jsObject.ShapeType.Equals("IxtadorWritePort", StringComparison.OrdinalIgnoreCase))
            {
                writePort = (IxtadorWritePort)this.AddIxtadorShape(IxtadorShapeType.WritePort);

                IReadOnlyDictionary<string, Null.InfoObject> propertyList = jsObject.PropertyList;
                // By default, all pin value are "Off"
                int iState = 0;
                foreach (string key in propertyList.Keys)
                {
                    Null.InfoObject property = propertyList[key];
                    switch (key)
                    {
                        case "style":
                            string strWritePortStyle = this.ConvertStringValue(property);
                            writePort.WritePortStyle = this.ConvertWritePortStyle(strWritePortStyle);
                            break;
                        case "state":
                            // Convert.ToInt32 throws OverflowException for a state above
                            // int.MaxValue.
                            iState = this.ConvertIntegerValue(property);
                            break;
                        default: break;
                    }
                }

                // Only the three listed styles change the count; any other, DL styles included,
                // keeps 64. With 64 pins, pins 32 to 63 all receive the sign bit of the 32-bit
                // state, because the right shift keeps it.
                int iCount = 64;
                switch (writePort.WritePortStyle)
                {
                    case WritePortStyle.Y1IMS160_V3:
                        iCount = 24;
                        break;

                    case WritePortStyle.Y2IMS160_V3:
                        iCount = 32;
                        break;

                    case WritePortStyle.LoadPort_V3:
                        iCount = 16;
                        break;

                    default: break;
                }

                // The list is rebuilt from scratch, so its length always equals the pin count
                // chosen for the style.
                writePort.StausList.Clear();
                for (int index = 0; index < iCount; index++)
                {
                    WritePinStatus status = WritePinStatus.Clear;

                    if ((iState & 1) != 0)
                    {
                        status = WritePinStatus.Set;
                    }
                    writePort.StausList.Add(status);
                    iState = iState >> 1;
                }
            }
            return writePort;
        }

        /// <summary>
        /// Same as IxtadorWritePort, except that the style key is "writeportstyle" and the two DL
        /// styles get 68 and 100 pins.
        /// </summary>
        private IxtadorWritePort IxtadorWritePort2(Null.ShapeObject jsObject, IxtadorLayer ixtadorLayer)
        {
            IxtadorWritePort writePort = null;
            if (jsObject.ShapeType.Equals("IxtadorWritePort2", StringComparison.OrdinalIgnoreCase))
            {
                writePort = (IxtadorWritePort)this.AddIxtadorShape(IxtadorShapeType.WritePort);

                IReadOnlyDictionary<string, Null.InfoObject> propertyList = jsObject.PropertyList;
                // By default, all pin value are "Off"
                int iState = 0;
                foreach (string key in propertyList.Keys)
                {
                    Null.InfoObject property = propertyList[key];
                    switch (key)
                    {
                        case "writeportstyle":
                            string strWritePortStyle = this.ConvertStringValue(property);
                            writePort.WritePortStyle = this.ConvertWritePortStyle(strWritePortStyle);
                            break;
                        case "state":
                            iState = this.ConvertIntegerValue(property);
                            break;
                        default: break;
                    }
                }

                int iCount = 64;
                switch (writePort.WritePortStyle)
                {
                    case WritePortStyle.Y1IMS160_V3:
                        iCount = 24;
                        break;
                    case WritePortStyle.Y2IMS160_V3:
                        iCount = 32;
                        break;
                    case WritePortStyle.LoadPort_V3:
                        iCount = 16;
                        break;
                    case WritePortStyle.DL_68_Pins_5010600:
                        iCount = 68;
                        break;
                    case WritePortStyle.DL_100_Pins_0600T76K:
                        iCount = 100;
                        break;
                    default: break;
                }

                writePort.StausList.Clear();
                for (int index = 0; index < iCount; index++)
                {
                    WritePinStatus status = WritePinStatus.Clear;

                    // Same bit-to-pin mapping as in IxtadorWritePort: state 6 gives pin 1 and pin 2
                    // On. With 68 or 100 pins, every pin past bit 31 repeats the sign bit of the
                    // 32-bit state.
                    if ((iState & 1) != 0)
                    {
                        status = WritePinStatus.Set;
                    }
                    writePort.StausList.Add(status);
                    iState = iState >> 1;
                }
            }
            return writePort;
        }

        /// <summary>
        /// Builds a group from "visible", "marked" and nested "shapes". The members are converted
        /// with the same layer, so their ids and compensation hatches are handled as for top-level
        /// shapes. A group is returned only when it ends up with at least one member and a
        /// BasePoint; otherwise it gives null and is dropped.
        /// </summary>
        private IxtadorGroup IxtadorGroup(Null.ShapeObject jsObject, IxtadorLayer ixtadorLayer)
        {
            IxtadorGroup shapeGroup = null;
            IxtadorGroup group = null;
            if (jsObject.ShapeType.Equals("IxtadorGroup", StringComparison.OrdinalIgnoreCase))
            {
                group = (IxtadorGroup)this.AddIxtadorShape(IxtadorShapeType.Group);

                IReadOnlyDictionary<string, Null.InfoObject> propertyList = jsObject.PropertyList;
                foreach (string key in propertyList.Keys)
                {
                    Null.InfoObject property = propertyList[key];
                    switch (key)
                    {
                        case "visible":
                            {
                                bool bSSVisible = true;
                                // Reading the value as text accepts both a JSON boolean and a
                                // string: Convert.ToString turns true into "True", which is
                                // lower-cased to "true". Any other text leaves the group visible.
                                string strVisible = this.ConvertStringValue(property).ToLower(CultureInfo.InvariantCulture);
                                switch (strVisible)
                                {
                                    case "true": bSSVisible = true; break;
                                    case "false": bSSVisible = false; break;
                                    default: break;
                                }
                                group.Extender.SetProperty("ShapeStateIsVisible", bSSVisible);
                            }
                            break;
                        case "marked":
                            {
                                // Unlike "visible", this uses Convert.ToBoolean. It accepts
                                // booleans and the strings "true" and "false" in any case, but
                                // throws on other text.
                                bool bMarked = this.ConvertBooleanValue(property);
                                group.Extender.SetProperty("ShapeStateIsMarked", bMarked);
                            }
                            break;

                        case "shapes":
                            IList<Null.ShapeObject> subShapeList = this.ConvertShapeObjectListValue(property);
                            if (subShapeList != null)
                            {
                                IList<IxtadorShape> ixtadorShapeList = this.AddIxtadorShape(subShapeList, ixtadorLayer);
                                if (ixtadorShapeList != null)
                                {
                                    group.AddShapes(ixtadorShapeList);
                                }
                            }
                            break;

                        default: break;
                    }
                }
                if (group != null)
                {
                    if (group.ShapeList.Count > 0)
                    {
                        if (group.BasePoint != null)
                        {
                            shapeGroup = group;
                            shapeGroup.InvalidateShape();
                        }
                    }
                }
            }
            return shapeGroup;
        }

        /// <summary>
        /// Builds a hatch from pattern objects, inline boundary shapes and associated ids. The ids
        /// are only stored in _shapeInfoList here, because the shapes they name may not exist yet;
        /// PostProcessing resolves them.
        /// </summary>
        private IxtadorHatch IxtadorHatch(Null.ShapeObject jsObject, IxtadorLayer ixtadorLayer)
        {
            IxtadorHatch hatch = null;
            if (jsObject.ShapeType.Equals("IxtadorHatch", StringComparison.OrdinalIgnoreCase)) // ignoring case
            {
                hatch = (IxtadorHatch)this.AddIxtadorShape(IxtadorShapeType.Hatch);

                IReadOnlyDictionary<string, Null.InfoObject> propertyList = jsObject.PropertyList;
                foreach (string key in propertyList.Keys)
                {
                    Null.InfoObject property = propertyList[key];
                    switch (key)
                    {
                        case "hatchpatternlist":
                            IList<HatchPattern> patternList = this.ConvertHatchPatternList(property);
                            if (patternList != null)
                            {
                                hatch.AddHatchPatterns(patternList);
                            }
                            break;
                        case "boundaryshapelist":
                            IList<Null.ShapeObject> jsObjectList = this.ConvertShapeObjectListValue(property);
                            if (jsObjectList != null)
                            {
                                // Inline boundary shapes are full shapes built on this layer, so
                                // they also register ids and may append their own compensation
                                // hatches to the boundary list.
                                IList<IxtadorShape> shapeBoundaryList = this.AddIxtadorShape(jsObjectList, ixtadorLayer);
                                if (shapeBoundaryList != null)
                                {
                                    hatch.AddBoundaryShapes(shapeBoundaryList);
                                }
                            }
                            break;
                        case "associatedshape":
                            IList<int> associatedShape = this.ConvertIntegerListValue(property);
                            // "associatedshape" is an array of ids such as [3, 7]; an empty array
                            // records nothing.
                            if (associatedShape.Count > 0)
                            {
                                Null.ShapeInfo shapeInfo = new Null.ShapeInfo();
                                shapeInfo.AssociatedShape = hatch;
                                shapeInfo.DependentShapeList = associatedShape;
                                this._shapeInfoList.Add(shapeInfo);
                            }
                            break;
                        case "z":
                            // "z" is stored as the hatch's AssociatedDistanceSpherical property
                            // rather than as a coordinate.
                            float height = this.ConvertFloatValue(property);
                            ShapePropertyUtil.UnProtectedSetProperties(hatch, "AssociatedDistanceSpherical", height);
                            break;
                        default: break;
                    }
                }
            }
            return hatch;
        }

        /// <summary>
        /// Each element of the pattern array is expected to be a shape object whose type names the
        /// pattern. Elements that give no pattern are skipped, so the result may be shorter than
        /// the array, or empty.
        /// </summary>
        private IList<HatchPattern> ConvertHatchPatternList(Null.InfoObject jsObject)
        {
            List<HatchPattern> patternList = new List<HatchPattern>();
            IList<object> propertyList = this.ConvertObjectListValue(jsObject);
            if (propertyList != null)
            {
                foreach (object item in propertyList)
                {
                    HatchPattern pattern = this.ConvertHatchPattern(item as Null.ShapeObject);
                    if (pattern != null)
                    {
                        patternList.Add(pattern);
                    }
                }
            }
            return patternList;
        }

        /// <summary>
        /// Pattern type names are matched exactly, case included; only the four listed names give a
        /// pattern.
        /// </summary>
        private HatchPattern ConvertHatchPattern(Null.ShapeObject jsObject)
        {
            HatchPattern pattern = null;

            string strShapeType = jsObject.ShapeType;
            switch (strShapeType)
            {
                case "IxtadorLine": pattern = this.GetLineHatchPattern(jsObject); break;
                case "IxtadorContour": pattern = this.GetContourHatchPattern(jsObject); break;
                case "IxtadorCrossLine": pattern = this.GetCrossLineHatchPattern(jsObject); break;
                case "IxtadorHelix": pattern = this.GetHelixHatchPattern(jsObject); break;
                default: break;
            }

            return pattern;
        }

        /// <summary>
        /// Turns associativity on and registers one new HatchAndShape handler per boundary shape in
        /// the document's registry, keyed by that boundary shape. A hatch with three boundaries
        /// therefore produces three registrations.
        /// </summary>
        private void AssociativeHatchShape(IxtadorHatch hatch)
        {
            ReadOnlyCollection<IxtadorShape> shapeList = hatch.BoundaryShapeList;
            hatch.Associativity = true;
            foreach (IxtadorShape item in shapeList)
            {
                IShapeAssociationHandler handler = ShapeFactory.GetAssociationHandler(
                    IxtadorAssociationHandlerType.HatchAndShape, this._document);
                handler.Initialize(hatch, item);
                this._document.ShapeAssociations.Register(item, handler);
            }
        }

        /// <summary>
        /// Adds a hatch that fills the shape itself when the shape has a non-empty "compensation"
        /// pattern array; hatches, groups, texts and images never get one. The new hatch follows
        /// the shape in the same list and keeps the default laser properties from AddIxtadorShape
        /// rather than the shape's.
        /// </summary>
        private void Compensate(
            IxtadorShape shape, IReadOnlyDictionary<string, Null.InfoObject> propertyList, IList<IxtadorShape> ixtadorShapeList)
        {
            // 图形类型
            if (shape.ShapeType != IxtadorShapeType.Hatch && shape.ShapeType != IxtadorShapeType.Group
                && shape.ShapeType != IxtadorShapeType.Text && shape.ShapeType != IxtadorShapeType.Image)
            {
                string name = "compensation";
                if (propertyList.ContainsKey(name))
                {
                    Null.InfoObject property = propertyList[name]; // 属性
                    if (property != null)
                    {
                        IList<HatchPattern> patternList = this.ConvertHatchPatternList(property);
                        if (patternList != null && patternList.Count > 0)
                        {
                            IxtadorHatch hatch = (IxtadorHatch)this.AddIxtadorShape(IxtadorShapeType.Hatch);
                            hatch.AddHatchPatterns(patternList);
                            List<IxtadorShape> list = new List<IxtadorShape>();
                            list.Add(shape);
                            hatch.AddBoundaryShapes(list);
                            ixtadorShapeList.Add(hatch);
                            this.AssociativeHatchShape(hatch);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Turns an array of setting objects into one CharacterSetting each. Every entry starts
        /// from a clone of setting and takes its own keys through the per-key overload, so entries
        /// do not inherit from one another. Elements that are not objects are skipped.
        /// </summary>
        private void ResetCharacterSetting(Null.InfoObject jsObject, CharacterSetting setting, IList<CharacterSetting> settingList)
        {
            // Clone
            CharacterSetting newSetting = setting.Clone();
            foreach (object obj in this.ConvertObjectListValue(jsObject))
            {
                Null.JsonObject item = obj as Null.JsonObject;
                if (item != null)
                {
                    CharacterSetting tempSetting = newSetting.Clone();
                    foreach (KeyValuePair<string, Null.InfoObject> pair in item.PropertyList)
                    {
                        this.ResetCharacterSetting(tempSetting, pair.Key, pair.Value);
                    }
                    newSetting = setting;
                    settingList.Add(tempSetting);
                }
            }
        }

        /// <summary>
        /// Copies the given values onto an existing setting. The hatch patterns are appended to
        /// HatchPatternList rather than replacing it, so a second call adds them a second time.
        /// </summary>
        private void ResetCharacterSetting(CharacterSetting setting, float height, string name, System.Drawing.FontStyle style,
            bool kerning, float rotation, float obliqueAngle, float horizontalGap, bool invert, bool upSideDownCharacter,
            bool backwardCharacter, float scaleX, float scaleY, List<HatchPattern> patternList)
        {
            setting.FontFaceName = name;
            setting.TextHeight = height;
            setting.HatchPatternList.AddRange(patternList);
            setting.FontStyle = style;
            setting.AutoKerning = kerning;
            setting.CharacterRotation = rotation;
            setting.CharacterObliqueAngle = obliqueAngle;
            setting.HorizontalCharGap = horizontalGap;
            setting.UpsideDownCharacter = upSideDownCharacter;
            setting.BackwardCharacter = backwardCharacter;
            setting.CharacterScaleX = scaleX;
            setting.CharacterScaleY = scaleY;
        }

        /// <summary>
        /// Turns associativity on and registers one PathTextAndShape handler keyed by the path
        /// shape. PostProcessing calls it only after Path has been set.
        /// </summary>
        private void AssociativePathText(IxtadorPathText pathText)
        {
            IxtadorShape path = pathText.Path;
            pathText.Associativity = true;
            IShapeAssociationHandler handler = ShapeFactory.GetAssociationHandler(
                IxtadorAssociationHandlerType.PathTextAndShape, this._document);
            handler.Initialize(pathText, path);
            this._document.ShapeAssociations.Register(path, handler);
        }

        /// <summary>
        /// Chooses the settings class from the lower-cased "type" before creating any shape, so a
        /// label with no type, or an unparsable linear type, produces no shape. It then reads
        /// location, angle (in degrees) and the flip flags directly, and passes every other key to
        /// ResetBarcodeSettings.
        /// </summary>
        private IxtadorBarcode IxtadorBarcode(Null.ShapeObject jsObject, IxtadorLayer ixtadorLayer)
        {
            IxtadorBarcode ixtadorLabel = null;

            if (jsObject.ShapeType.Equals("IxtadorLabel", StringComparison.OrdinalIgnoreCase))
            {
                IReadOnlyDictionary<string, Null.InfoObject> propertyList = jsObject.PropertyList;

                string symbology = this.GetBarcodeSymbology(propertyList).ToLower();

                if (!string.IsNullOrEmpty(symbology))
                {
                    BarcodeSettings settings = null;
                    // The five named symbologies select 2D settings with AutoExpand on. Matching
                    // happens after lower-casing, so "QR" and "qr" both match.
                    switch (symbology)
                    {
                        // Datamatrix
                        case "ixtador_ct_datamatrix":
                            settings = new DataMatrixSettings()
                            {
                                AutoExpand = true,
                            };
                            break;
                        // Qrcode
                        case "qr":
                            settings = new QRCodeSettings()
                            {
                                AutoExpand = true,
                            };
                            break;
                        // Micro
                        case "ixtador_ct_microqr":
                            settings = new MicroQRCodeSettings()
                            {
                                AutoExpand = true,
                            };
                            break;
                        case "pdf417":
                            settings = new PDF417BarcodeSetting()
                            {
                                AutoExpand = true,
                            };
                            break;
                        case "macropdf417":
                            settings = new MacroPDF417BarcodeSetting()
                            {
                                AutoExpand = true,
                            };
                            break;
                        // Linear Barcode
                        default:
                            // Any other name is tried as a BarcodeType member ignoring case, so
                            // "code128" gives Code128. If parsing fails, settings stays null and
                            // the label is dropped.
                            LinearBarcodeSettings linearBarcodeSettings = new LinearBarcodeSettings();
                            BarcodeType barcodeType_Default = BarcodeType.Code128;
                            if (Enum.TryParse(symbology, true, out barcodeType_Default))
                            {
                                linearBarcodeSettings.BarcodeType = barcodeType_Default;
                                settings = linearBarcodeSettings;
                            }
                            break;
                    }

                    if (settings != null)
                    {
                        ixtadorLabel = (IxtadorBarcode)this.AddIxtadorShape(IxtadorShapeType.Barcode);
                        ixtadorLabel.BarcodeSettings = settings;

                        // _mesh is cleared before the keys are read and again after use, so only a
                        // value GetDotPattern writes while this label's keys are processed reaches
                        // this label.
                        this._mesh = 0.0f;

                        foreach (string key in propertyList.Keys)
                        {
                            Null.InfoObject property = propertyList[key];
                            switch (key)
                            {
                                case "location":
                                    this.ResetGroupShape(property, ixtadorLabel.Location);
                                    break;
                                case "angle":
                                    ixtadorLabel.Angle = this.ConvertAngle(property);
                                    break;

                                case "fliphoric":
                                    ixtadorLabel.FlipHorizontally = this.ConvertBooleanValue(property);
                                    break;
                                case "flipvert":
                                    ixtadorLabel.FlipVertically = this.ConvertBooleanValue(property);
                                    break;

                                default:
                                    this.ResetBarcodeSettings(settings, key, property);
                                    break;
                            }
                        }

                        if (this._mesh > 0.0f)
                        {
                            // The dot mesh value is stored as the label's IntParameter only when
                            // it is positive.
                            ShapePropertyUtil.UnProtectedSetProperties(ixtadorLabel, "IntParameter", this._mesh);
                            this._mesh = 0.0f;
                        }

                        // Linear barcodes then have their size ratios folded into absolute sizes,
                        // while 2D settings stay as read.
                        this.UpdateIxtadorLabel(ixtadorLabel);
                    }
                }
            }
            return ixtadorLabel;
        }

        /// <summary>
        /// Dispatches on the settings' BarcodeType. Every type not listed goes to
        /// ResetLinearSettings.
        /// </summary>
        private void ResetBarcodeSettings(BarcodeSettings settings, string strKey, Null.InfoObject property)
        {
            BarcodeType barcodeType = settings.BarcodeType;
            switch (barcodeType)
            {
                case BarcodeType.DataMatrix:
                    this.ResetDataMatrixSettings(
                        settings as DataMatrixSettings, strKey, property);
                    break;

                case BarcodeType.QRCode:
                    this.ResetQrcodeSettings(
                        settings as QRCodeSettings, strKey, property);
                    break;

                case BarcodeType.MicroQRCode:
                    this.ResetMicroQrcodeSettings(
                        settings as MicroQRCodeSettings, strKey, property);
                    break;

                case BarcodeType.PDF417:
                    this.ResetPdf417Settings(
                        settings as PDF417BarcodeSetting, strKey, property);
                    break;

                case BarcodeType.MacroPDF417:
                    this.ResetMacroPdf417Settings(
                        settings as MacroPDF417BarcodeSetting, strKey, property);
                    break;

                default:
                    this.ResetLinearSettings(
                        settings as LinearBarcodeSettings, strKey, property);
                    break;
            }
        }

        /// <summary>
        /// Returns the "type" value as text, or an empty string when the key is missing or holds an
        /// object or array.
        /// </summary>
        private string GetBarcodeSymbology(IReadOnlyDictionary<string, Null.InfoObject> jobject)
        {
            string symbology = string.Empty;
            string key = "type";

            if (jobject.ContainsKey(key))
            {
                Null.InfoObject property = jobject[key];
                if (property != null)
                {
                    symbology = this.ConvertStringValue(property);
                }
            }
            return symbology;
        }

        /// <summary>
        /// Handles the linear-only keys "width", "printratio" and "humanfont". A non-null
        /// human-readable font turns the text display on and copies the font data; all other keys
        /// go to ResetCommonBarcodeSettings.
        /// </summary>
        private void ResetLinearSettings(
            LinearBarcodeSettings settings, string strKey, Null.InfoObject property)
        {
            switch (strKey)
            {
                case "width":
                    settings.Width = this.ConvertFloatValue(property);
                    break;
                case "printratio":
                    settings.PrintRatio = this.ConvertFloatValue(property);
                    break;
                case "humanfont": // HumanReadableTextInfo
                    HumanReadableTextInfo humanReadableTextData = this.GetHumanReadableFont(property as Null.JsonObject);
                    if (humanReadableTextData != null)
                    {
                        settings.HumanReadableTextData.ShowHumanReadableText = true;
                        settings.HumanReadableTextData.Copy(humanReadableTextData);
                    }
                    break;

                default:
                    this.ResetCommonBarcodeSettings(settings, strKey, property);
                    break;
            }
        }

        /// <summary>
        /// Maps a pattern object to a barcode hatch pattern by its exact type name; unknown names
        /// give null.
        /// </summary>
        private BarcodeHatchPattern GetBarcodeHatchPattern(Null.ShapeObject jsObject)
        {
            BarcodeHatchPattern barcodeHatchPattern = null;

            string strShapeType = jsObject.ShapeType;
            switch (strShapeType)
            {
                case "IxtadorLine": barcodeHatchPattern = this.GetLinePattern(jsObject); break;
                case "IxtadorCircle": barcodeHatchPattern = this.GetCirclePattern(jsObject); break;
                case "IxtadorDot": barcodeHatchPattern = this.GetDotPattern(jsObject); break;
                case "IxtadorHelix": barcodeHatchPattern = this.GetHelixBarcodeHatchPattern(jsObject); break;
                default: break;
            }

            return barcodeHatchPattern;
        }

        /// <summary>
        /// Line pattern with its spacing from "linespace" plus the vertical and serpentine flags;
        /// other keys are ignored.
        /// </summary>
        private BarcodeHatchPattern GetLinePattern(Null.ShapeObject jsObject)
        {
            LineBarcodeHatchPattern linePattern = null;
            if (jsObject.ShapeType.Equals("IxtadorLine", StringComparison.OrdinalIgnoreCase))
            {
                linePattern = new LineBarcodeHatchPattern();
                IReadOnlyDictionary<string, Null.InfoObject> propertyList = jsObject.PropertyList;
                foreach (string key in propertyList.Keys)
                {
                    Null.InfoObject property = propertyList[key];
                    switch (key)
                    {
                        case "linespace":
                            linePattern.Spacing = this.ConvertFloatValue(property);
                            break;
                        case "vertical":
                            linePattern.Vertical = this.ConvertBooleanValue(property);
                            break;
                        case "serpentine":
                            linePattern.Serpentine = this.ConvertBooleanValue(property);
                            break;
                        default: break;
                    }
                }
            }
            return linePattern;
        }

        /// <summary>
        /// Circle pattern whose only setting is "radius"; without it the pattern keeps its
        /// constructor default.
        /// </summary>
        private BarcodeHatchPattern GetCirclePattern(Null.ShapeObject jsObject)
        {
            CircleBarcodeHatchPattern circlePattern = null;

            if (jsObject.ShapeType.Equals("IxtadorCircle", StringComparison.OrdinalIgnoreCase))
            {
                circlePattern = new CircleBarcodeHatchPattern();
                IReadOnlyDictionary<string, Null.InfoObject> propertyList = jsObject.PropertyList;
                foreach (string key in propertyList.Keys)
                {
                    Null.InfoObject property = propertyList[key];
                    if (key == "radius")
                    {
                        circlePattern.CircleRadius = this.ConvertFloatValue(property);
                    }
                }
            }
            return circlePattern;
        }

        /// <summary>
        /// The dot pattern takes no settings itself here. Its "intparameter" goes to _mesh instead,
        /// and IxtadorBarcode applies it to the owning label.
        /// </summary>
        private BarcodeHatchPattern GetDotPattern(Null.ShapeObject jsObject)
        {
            DotBarcodeHatchPattern dotPattern = null;

            if (jsObject.ShapeType.Equals("IxtadorDot", StringComparison.OrdinalIgnoreCase))
            {
                dotPattern = new DotBarcodeHatchPattern();

                IReadOnlyDictionary<string, Null.InfoObject> propertyList = jsObject.PropertyList;
                foreach (string key in propertyList.Keys)
                {
                    Null.InfoObject property = propertyList[key];
                    if (key == "intparameter")
                    {
                        this._mesh = this.ConvertIntegerValue(property);
                    }
                }
            }
            return dotPattern;
        }

        /// <summary>
        /// Helix pattern whose "linespace" value becomes its Pitch.
        /// </summary>
        private BarcodeHatchPattern GetHelixBarcodeHatchPattern(Null.ShapeObject jsObject)
        {
            HelixBarcodeHatchPattern helixPattern = null;

            if (jsObject.ShapeType.Equals("IxtadorHelix", StringComparison.OrdinalIgnoreCase))
            {
                helixPattern = new HelixBarcodeHatchPattern();
                IReadOnlyDictionary<string, Null.InfoObject> propertyList = jsObject.PropertyList;
                foreach (string key in propertyList.Keys)
                {
                    Null.InfoObject property = propertyList[key];
                    if (key == "linespace")
                    {
                        helixPattern.Pitch = this.ConvertFloatValue(property);
                    }
                }
            }
            return helixPattern;
        }

        /// Mirror transformation of the image width
        private void MirrorImageWidth(IxtadorImage image, bool mirror)
        {
            // Acts only when the sign of ImageWidth has to change, so a second call with the same
            // flag does nothing. A negative width mirrors the image, which is then moved by the
            // width along its own rotated x axis to cover the same area. At angle 0, a width of 20
            // becomes -20 and the image moves 20 in x.
            if ((mirror && image.ImageWidth > 0.0f) || (!mirror && image.ImageWidth < 0.0f))
            {
                if (mirror)
                {
                    image.ImageWidth = -Math.Abs(image.ImageWidth);
                }
                else
                {
                    image.ImageWidth = Math.Abs(image.ImageWidth);
                }
                float imageWidth = -image.ImageWidth * (float)Math.Cos(image.ImageAngle);
                float imageHeight = -image.ImageWidth * (float)Math.Sin(image.ImageAngle);
                image.Move(imageWidth, imageHeight);
            }
        }

        /// Mirror transformation of the image height
        private void MirrorImageHeight(IxtadorImage image, bool mirror)
        {
            // Same as for the width, but the move runs along the image's rotated y axis. At angle
            // 0, a height of 10 becomes -10 and the image moves 10 in y; unmirroring moves it
            // back.
            if ((mirror && image.ImageHeight > 0.0f) || (!mirror && image.ImageHeight < 0.0f))
            {
                if (mirror)
                {
                    image.ImageHeight = -Math.Abs(image.ImageHeight);
                }
                else
                {
                    image.ImageHeight = Math.Abs(image.ImageHeight);
                }
                float imageWidth = image.ImageHeight * (float)Math.Sin(image.ImageAngle);
                float imageHeight = -image.ImageHeight * (float)Math.Cos(image.ImageAngle);
                image.Move(imageWidth, imageHeight);
            }
        }

        /// <summary>
        /// Loads an image file as a Bitmap, or returns null. Null results when the file is missing,
        /// has an unlisted extension, fails the .bmp header check, cannot be decoded by LibTiff, or
        /// makes the Bitmap constructor throw ArgumentException.
        /// </summary>
        private Bitmap GetActualBitmap(string fileName)
        {
            Bitmap bitmap = null;
            bool result = false;
            if (JsonReader.IsImageFile(fileName))
            {
                if (string.Equals(Path.GetExtension(fileName), ".bmp", StringComparison.OrdinalIgnoreCase))
                {
                    // The .bmp file is read whole, and its first three bytes are compared with
                    // fixed values before any decoding is tried.
                    byte[] buffer = File.ReadAllBytes(fileName);
                    byte Byte1 = (byte)0x42;
                    byte Byte2 = (byte)0x4D;
                    byte Byte3 = (byte)0xA9;
                    if (buffer.Length > 2 && buffer[0] == Byte1 && buffer[1] == Byte2 && buffer[2] != Byte3)
                    {
                        result = true;
                    }
                }
                else
                {
                    result = true;
                }
            }
            if (result)
            {
                try
                {
                    // Only the ".tiff" extension, compared without case, takes the LibTiff path;
                    // ".tif" files go to the Bitmap constructor.
                    if (string.Equals(Path.GetExtension(fileName), ".tiff", StringComparison.OrdinalIgnoreCase))
                    {
                        using (BitMiracle.LibTiff.Classic.Tiff tiff = BitMiracle.LibTiff.Classic.Tiff.Open(fileName, "r"))
                        {
                            int width = tiff.GetField(BitMiracle.LibTiff.Classic.TiffTag.IMAGEWIDTH)[0].ToInt();
                            int height = tiff.GetField(BitMiracle.LibTiff.Classic.TiffTag.IMAGELENGTH)[0].ToInt();

                            // One packed int per pixel, height × width entries, filled by
                            // ReadRGBAImage.
                            int[] raster = new int[height * width];

                            if (!tiff.ReadRGBAImage(width, height, raster))
                            {
                                return null;
                            }

                            using (Bitmap bmp = new Bitmap(width, height, PixelFormat.Format32bppArgb))
                            {
                                System.Drawing.Rectangle rect = new System.Drawing.Rectangle(0, 0, bmp.Width, bmp.Height);
                                BitmapData bmpData = bmp.LockBits(rect, ImageLockMode.WriteOnly, PixelFormat.Format32bppArgb);
                                byte[] bytes = new byte[bmpData.Stride * bmpData.Height];
                                for (int y = 0; y < bmp.Height; y++)
                                {
                                    int rasterOffset = y * bmp.Width;
                                    // ReadRGBAImage delivers rows starting from the bottom of the
                                    // image, so raster row y is written to bitmap row height−1−y.
                                    int bitsOffset = (bmp.Height - y - 1) * bmpData.Stride;

                                    for (int x = 0; x < bmp.Width; x++)
                                    {
                                        // Each int holds red in its low byte, then green, blue and
                                        // alpha. Format32bppArgb lies in memory as blue, green,
                                        // red, alpha, so 0xFF0000FF (opaque red) is written as 00
                                        // 00 FF FF.
                                        int rgba = raster[rasterOffset++];
                                        bytes[bitsOffset++] = (byte)((rgba >> 16) & 0xff);
                                        bytes[bitsOffset++] = (byte)((rgba >> 8) & 0xff);
                                        bytes[bitsOffset++] = (byte)(rgba & 0xff);
                                        bytes[bitsOffset++] = (byte)((rgba >> 24) & 0xff);
                                    }
                                }

                                System.Runtime.InteropServices.Marshal.Copy(bytes, 0, bmpData.Scan0, bytes.Length);
                                bmp.UnlockBits(bmpData);

                                // The decoded bitmap is saved as a randomly named BMP in the temp
                                // folder and loaded again. The returned Bitmap therefore does not
                                // depend on bmp, which the using block disposes.
                                string saveFileName = Path.GetTempPath() + Path.GetRandomFileName();
                                bmp.Save(saveFileName, ImageFormat.Bmp);
                                bitmap = new Bitmap(saveFileName);
                            }
                        }
                    }
                    else
                    {
                        bitmap = new Bitmap(fileName);
                    }
                }
                catch (ArgumentException) // Unstandard image format
                {
                }
            }
            return bitmap;
        }

        ///<summary>
        /// File converting to MagickImage
        ///</summary>
        private MagickImage GetMagickImage(string strFileName)
        {
            // Whatever GetActualBitmap returns is handed straight to ImageUtil.GetMagickImage.
            return ImageUtil.GetMagickImage(this.GetActualBitmap(strFileName));
        }

        /// <summary>
        /// Calculate the vertices of a regular polygon around a center point
        ///</summary>
        ///<param name="callPoint">Center point</param>
        ///<param name="callCount">Value of polyline segments</param>
        ///<param name="callRadius">Radius</param>
        ///<param name="callInscribed">Whether the polygon is inscribed in the circle</param>
        ///<returns>points on polyline</returns>
        private List<IxtadorPoint> GetPolylist(IxtadorPoint callPoint, int callCount, float callRadius, bool callInscribed)
        {
            List<IxtadorPoint> result = new List<IxtadorPoint>();

            IxtadorPoint targeto = new IxtadorPoint(0, 0);
            //计算每段折线的短的弧度
            double d_o = Math.PI * 2.0 / callCount;
            double pso = callRadius;
            // Each side spans d_o = 2π/callCount. When inscribed, callRadius is the distance to
            // the vertices. Otherwise it is the distance to the edge midpoints, so the vertex
            // distance becomes callRadius / cos(d_o/2) and the start angle turns by half a side.
            double padisto = Math.PI * 3.0 / 2.0;
            if (!callInscribed)
            {
                pso /= Math.Cos(d_o / 2.0); padisto += d_o / 2.0;
            }
            for (int i = 0; i < callCount; i++)
            {
                // Vertex i lies at angle 3π/2 − (i+1)·d_o, plus the half step when not inscribed,
                // so the angles decrease. Example with 6 sides and radius 10, inscribed: d_o = π/3
                // and the first vertex is at 7π/6, i.e. the centre plus (−8.66, −5). Not
                // inscribed, the vertex distance is about 11.55 and the first vertex lies at 4π/3.
                double pas = padisto - (i + 1) * d_o;
                targeto.X = (float)(callPoint.X + pso * Math.Cos(pas));
                targeto.Y = (float)(callPoint.Y + pso * Math.Sin(pas));
                // Every vertex takes the centre's Z. targeto is only a reused scratch point, and
                // each stored vertex is a new IxtadorPoint.
                result.Add(new IxtadorPoint(targeto.X, targeto.Y, callPoint.Z));
            }

            return result;
        }

        /// <summary>
        /// Creates a shape through ShapeFactory and gives it its own Clone() of the current default
        /// laser properties plus the default segmentation error. Every builder and compensation
        /// hatch starts here, and later per-shape settings replace or remove these values.
        /// </summary>
        private IxtadorShape AddIxtadorShape(IxtadorShapeType shapeType)
        {
            IxtadorShape ixtadorShape = ShapeFactory.CreateShape(shapeType);
            LaserProperties newProp = this._defaultLaserProperties.Clone();
            ShapePropertyUtil.UnProtectedSetProperties(ixtadorShape, LaserProperties.LaserPropertiesPropertyName, newProp);
            ShapePropertyUtil.UnProtectedSetProperties(ixtadorShape, this._defaultMaximumSegmentationError);
            return ixtadorShape;
        }

        /// <summary>
        /// Creates a layer whose Extender carries a Clone() of the default laser properties. The
        /// property is registered if the new layer lacks it and set otherwise, with an Extender
        /// created first when none exists.
        /// </summary>
        private IxtadorLayer AddConcreteLayer()
        {
            IxtadorLayer ixtadorLayer = new IxtadorLayer();
            LaserProperties newProp = this._defaultLaserProperties.Clone();
            if (ixtadorLayer.Extender == null)
            {
                ixtadorLayer.Extender = new PropertyExtender();
            }
            if (!ixtadorLayer.Extender.IsPropertyRegistered(LaserProperties.LaserPropertiesPropertyName))
            {
                ixtadorLayer.Extender.RegisterProperty(
                    LaserProperties.LaserPropertiesPropertyName, newProp);
            }
            else
            {
                ixtadorLayer.Extender.SetProperty(LaserProperties.LaserPropertiesPropertyName, newProp);
            }
            return ixtadorLayer;
        }

        private void ReadShapeName(IxtadorShape shape, IReadOnlyDictionary<string, Null.InfoObject> propertyList)
        {
            // An empty or missing "name" leaves the shape's name as it was created.
            string name = this.GetShapeName(propertyList);
            if (!string.IsNullOrEmpty(name))
            {
                ShapePropertyUtil.UnProtectedSetProperties(shape, "ShapeName", name);
            }
        }

        // Stores the shape by its id, so that hatch or text along path can refer to it
        private void ReadHatchInfo(IxtadorShape shape, IReadOnlyDictionary<string, Null.InfoObject> propertyList)
        {
            // Ids of zero or below are ignored, and 0 is also what a missing key yields. If two
            // shapes use the same id, the first one converted keeps it; for example, a group
            // member declaring id 4 before a later top-level shape with id 4 keeps the entry.
            int associatedId = this.ReadAssociatedShapeId(propertyList);
            if (associatedId > 0)
            {
                if (!this._shapeDictionary.ContainsKey(associatedId))
                {
                    this._shapeDictionary.Add(associatedId, shape);
                }
            }
        }

        private void ReadMaximumSegmentationError(IxtadorShape shape, IReadOnlyDictionary<string, Null.InfoObject> propertyList)
        {
            // Applied only when the key is present. Zero or negative values fall back to the
            // default, so -1 gives _defaultMaximumSegmentationError.
            string strKey = "maximumsegmentationerror";
            if (propertyList.ContainsKey(strKey))
            {
                Null.InfoObject jsInfo = propertyList[strKey];
                if (jsInfo != null)
                {
                    float error = this.ConvertFloatValue(jsInfo);
                    error = error > 0.0f ? error : this._defaultMaximumSegmentationError;
                    ShapePropertyUtil.UnProtectedSetProperties(shape, error);
                }
            }
        }

        private WaitForIOPin ConvertIOPin(string item)
        {
            WaitForIOPin pin = null;
            // The match is exact and case-sensitive. "extstart" gives pin index 2 named
            // "extstart", and an unknown name gives null.
            int index = Array.IndexOf(JsonReader.IOPinNames, item);
            if (index >= 0)
            {
                pin = new WaitForIOPin { PinIndex = index, PinName = item, PinValue = 0 };
            }
            return pin;
        }

        private WaitForIOTrigger ConvertIOTrigger(string ioPort)
        {
            WaitForIOTrigger trigger = null;
            // Maps the four lower-case trigger names to fixed trigger indices 0 to 3, the same
            // numbering ConvertWaitForIOTrigger uses; any other text gives null.
            string key = ioPort;
            if (key == "checkfallingedge")
            {
                trigger = new WaitForIOTrigger { TriggerIndex = 3, TriggerName = "CheckFallingEdge", TriggerValue = 1 };
            }
            else if (key == "checkrisingedge")
            {
                trigger = new WaitForIOTrigger { TriggerIndex = 2, TriggerName = "CheckRisingEdge", TriggerValue = 1 };
            }
            else if (key == "checklow")
            {
                trigger = new WaitForIOTrigger { TriggerIndex = 1, TriggerName = "CheckLow", TriggerValue = 1 };
            }
            else if (key == "checkhigh")
            {
                trigger = new WaitForIOTrigger { TriggerIndex = 0, TriggerName = "CheckHigh", TriggerValue = 1 };
            }
            return trigger;
        }

        private WritePortStyle ConvertWritePortStyle(string strKey)
        {
            // Matches exact style names, case included; anything else, including an empty string,
            // gives Y1IMS160_V3. The short names "DL_68_Pins" and "DL_100_Pins" map to the longer
            // enum members.
            WritePortStyle ixtadorWritePortStyle_Type = WritePortStyle.Y1IMS160_V3;
            switch (strKey)
            {
                case "Y1IMS160_V3":
                    ixtadorWritePortStyle_Type = WritePortStyle.Y1IMS160_V3;
                    break;
                case "Y2IMS160_V3":
                    ixtadorWritePortStyle_Type = WritePortStyle.Y2IMS160_V3;
                    break;
                case "LoadPort_V3":
                    ixtadorWritePortStyle_Type = WritePortStyle.LoadPort_V3;
                    break;
                case "DL_68_Pins":
                    ixtadorWritePortStyle_Type = WritePortStyle.DL_68_Pins_5010600;
                    break;
                case "DL_100_Pins":
                    ixtadorWritePortStyle_Type = WritePortStyle.DL_100_Pins_0600T76K;
                    break;
            }
            return ixtadorWritePortStyle_Type;
        }

        private void UpdateIxtadorLabel(IxtadorBarcode ixtadorLabel)
        {
            // Only linear barcodes are adjusted here. Showing human-readable text forces
            // InvertImage off, and then the ratios are folded into the sizes.
            LinearBarcodeSettings settings = ixtadorLabel.BarcodeSettings as LinearBarcodeSettings;
            if (settings != null)
            {
                // When the HumanReadableText shows the data, the image must not be inverted.
                if (settings.HumanReadableTextData.ShowHumanReadableText)
                {
                    settings.InvertImage = false;
                }
                this.ResetBarcodeLabel(ixtadorLabel, settings);
            }
        }

        private void ResetBarcodeLabel(IxtadorBarcode ixtadorLabel, LinearBarcodeSettings settings)
        {
            // Multiplies height and width by their ratios and resets both ratios to 1, making the
            // sizes absolute: height 5 with ratio 2 becomes height 10 with ratio 1. When called
            // from UpdateIxtadorLabel, settings and the label's BarcodeSettings are the same
            // object.
            float fHeight, fHeightRatio, fWidth, fWidthRatio;
            double dResultHeight, dResultWidth;

            fHeight = ((BarcodeSettings)settings).Height;
            fHeightRatio = settings.HeightRatio;
            dResultHeight = fHeight * fHeightRatio;
            ((BarcodeSettings)(ixtadorLabel.BarcodeSettings as LinearBarcodeSettings)).Height =
                (float)dResultHeight;
            (ixtadorLabel.BarcodeSettings as LinearBarcodeSettings).HeightRatio = 1;

            fWidth = settings.Width;
            fWidthRatio = settings.WidthRatio;
            dResultWidth = fWidth * fWidthRatio;
            (ixtadorLabel.BarcodeSettings as LinearBarcodeSettings).Width =
                (float)dResultWidth;
            (ixtadorLabel.BarcodeSettings as LinearBarcodeSettings).WidthRatio = 1;

            // Dimensions are recomputed only after both sizes have been rewritten.
            BarcodePropertyUtil.UpdateBarcodeSettingsDimensions(settings);
        }

        private void UpdateHumanReadableText(IxtadorBarcode ixtadorLabel, LinearBarcodeSettings settings)
        {
            BarcodeProperties barcodeProperty =
                ixtadorLabel.Extender.GetProperty<BarcodeProperties>(BarcodeProperties.PropertyName);
            if (barcodeProperty == null)
            {
                barcodeProperty = new BarcodeProperties();
            }

            string strFontName = settings.HumanReadableTextData.HumanReadableFontName;

            if (!string.IsNullOrEmpty(strFontName))
            {
                List<ScanMaster.PropertyViewer.ViewModel.PropertyPages2D.FontRange> fontRangeList =
                    UnicodeRangeUtilityFunctions.GetUnicodeRanges(strFontName);

                if (fontRangeList.Count > 0)
                {
                    ScanMaster.PropertyViewer.ViewModel.PropertyPages2D.FontRange fontRange = fontRangeList[0];
                    List<int> selectedRanges = new List<int>();
                    selectedRanges.Add(fontRange.Low);
                    selectedRanges.Add(fontRange.High);

                    barcodeProperty.Embed = true;
                    barcodeProperty.SetEmbedList(selectedRanges.ToArray());
                }
            }
        }

        private WaitForIOPin ConvertWaitForIOPin(string strKey)
        {
            WaitForIOPin ixtadorWaitForIOPin = null;
            // Parses the text as a WaitForIOPort name, case-sensitive, with Aux_Gpi15 as the
            // fallback; the member's integer value picks the name from WaitForIOPortPinNames.
            // Numeric text also parses, so "3" gives index 3, which is "extstop".
            WaitForIOPort waitForIOPort_Default = WaitForIOPort.Aux_Gpi15;
            if (Enum.TryParse(strKey, out WaitForIOPort waitForIOPort_Type))
            {
                waitForIOPort_Default = waitForIOPort_Type;
            }

            int index = (int)waitForIOPort_Default;
            if (index >= 0 && index < JsonReader.WaitForIOPortPinNames.Length)
            {
                ixtadorWaitForIOPin = new WaitForIOPin() { PinIndex = index, PinName = JsonReader.WaitForIOPortPinNames[index], PinValue = 0 };
            }
            return ixtadorWaitForIOPin;
        }

        private WaitForIOTrigger ConvertWaitForIOTrigger(string strKey)
        {
            WaitForIOTrigger ixtadorWaitForIOTrigger = null;
            // Parses a WaitForIOTriggerPolarity name, case-sensitive, falling back to RisingEdge.
            // Each of the four polarities maps to a fixed trigger; any other enum value, such as
            // one from numeric text like "7", gives null.
            WaitForIOTriggerPolarity enTriggerType = WaitForIOTriggerPolarity.RisingEdge;
            if (Enum.TryParse(strKey, out WaitForIOTriggerPolarity waitForIOTriggerPolarity_Type))
            {
                enTriggerType = waitForIOTriggerPolarity_Type;
            }

            switch (enTriggerType)
            {
                case WaitForIOTriggerPolarity.High:
                    ixtadorWaitForIOTrigger = new WaitForIOTrigger { TriggerIndex = 0, TriggerName = "CheckHigh", TriggerValue = 1 };
                    break;
                case WaitForIOTriggerPolarity.Low:
                    ixtadorWaitForIOTrigger = new WaitForIOTrigger { TriggerIndex = 1, TriggerName = "CheckLow", TriggerValue = 1 };
                    break;
                case WaitForIOTriggerPolarity.RisingEdge:
                    ixtadorWaitForIOTrigger = new WaitForIOTrigger { TriggerIndex = 2, TriggerName = "CheckRisingEdge", TriggerValue = 1 };
                    break;
                case WaitForIOTriggerPolarity.FallingEdge:
                    ixtadorWaitForIOTrigger = new WaitForIOTrigger { TriggerIndex = 3, TriggerName = "CheckFallingEdge", TriggerValue = 1 };
                    break;
            }
            return ixtadorWaitForIOTrigger;
        }

        private float ConvertFloatValue(Null.InfoObject jsObject)
        {
            // A node that is not a PropertyInfo (an object or array) gives 0. Convert.ToSingle
            // reads string values using the current culture, so "1.5" may not parse where the
            // decimal separator is a comma.
            float result = 0.0f;
            Null.PropertyInfo propertyInfo = jsObject as Null.PropertyInfo;
            if (propertyInfo != null)
            {
                result = Convert.ToSingle(propertyInfo.PropertyValue);
            }
            return result;
        }

        private int ConvertIntegerValue(Null.InfoObject jsObject)
        {
            // Convert.ToInt32 rounds to the nearest even integer and throws OverflowException
            // outside the int range; objects and arrays give 0.
            int result = 0;
            Null.PropertyInfo propertyInfo = jsObject as Null.PropertyInfo;
            if (propertyInfo != null)
            {
                result = Convert.ToInt32(propertyInfo.PropertyValue);
            }
            return result;
        }

        private string ConvertStringValue(Null.InfoObject jsObject)
        {
            // Any scalar is turned into text, so true becomes "True" and 5 becomes "5"; objects
            // and arrays give an empty string.
            string result = string.Empty;
            Null.PropertyInfo propertyInfo = jsObject as Null.PropertyInfo;
            if (propertyInfo != null)
            {
                result = Convert.ToString(propertyInfo.PropertyValue);
            }
            return result;
        }

        private bool ConvertBooleanValue(Null.InfoObject jsObject)
        {
            // Convert.ToBoolean accepts booleans, numbers (non-zero means true) and the strings
            // "true" and "false" in any case; other strings throw FormatException.
            bool bool_value = false;
            Null.PropertyInfo propertyInfo = jsObject as Null.PropertyInfo;
            if (propertyInfo != null)
            {
                bool_value = Convert.ToBoolean(propertyInfo.PropertyValue);
            }
            return bool_value;
        }

        private float ConvertByteArrayValue(Null.InfoObject jsObject)
        {
            float byte_value = 0.0f;
            Null.PropertyInfo propertyInfo = jsObject as Null.PropertyInfo;
            if (propertyInfo != null)
            {
                byte_value = Convert.ToByte(propertyInfo.PropertyValue);
            }
            return byte_value;
        }

        private float ConvertAngle(Null.InfoObject jsObject)
        {
            // File angles are in degrees, so 180 becomes π and 90 about 1.5708; non-scalar nodes
            // give 0.
            float gAngle = 0.0f;
            Null.PropertyInfo propertyInfo = jsObject as Null.PropertyInfo;
            if (propertyInfo != null)
            {
                gAngle = (float)(Convert.ToSingle(propertyInfo.PropertyValue) * Math.PI / 180.0);
            }
            return gAngle;
        }

        private IList<object> ConvertObjectListValue(Null.InfoObject jsObject)
        {
            // Arrays become List<object> in element order, with each element converted by
            // GetValue, so nested arrays become nested lists. A node that is not an array gives an
            // empty list.
            List<object> objectList = new List<object>();
            Null.InfoArray infoArray = jsObject as Null.InfoArray;
            if (infoArray != null)
            {
                foreach (Null.InfoObject item in infoArray.ValueList)
                {
                    objectList.Add(this.GetValue(item));
                }
            }
            return objectList;
        }

        /// <summary>
        /// Find the center of the circle through three points.
        /// </summary>
        private static IxtadorPoint FindTriangleThirdPoint(IxtadorPoint A, IxtadorPoint B, IxtadorPoint C)
        {
            //三个点的坐标
            double p0X = A.X; double p0Y = A.Y;
            // Intersects two perpendicular bisectors written as y = slope·x + intercept. A1 and B1
            // are the bisector slopes, the negative reciprocals of the chord slopes, and c1 and c2
            // are their intercepts.
            double p1X = B.X; double p1Y = B.Y;
            double p2X = C.X; double p2Y = C.Y;
            double A1 = 0.0; double B1 = 0.0;
            double c1 = 0.0; double c2 = 0.0;

            // 且三点坐标不相等
            if ((p0Y == p1Y && p0Y == p2Y) || (p0X == p1X && p0X == p2X))
            {
                // Three points sharing one Y or one X lie on a line and have no circle through
                // them.
                return null;
            }
            // The chord pair is chosen so that neither chord is horizontal, which would make its
            // bisector vertical and divide by zero. If points 0 and 1 share Y, chords 0–2 and 1–2
            // are used; if points 1 and 2 share Y, chords 0–1 and 0–2 are used.
            if (p1Y == p0Y)//斜率
            {
                A1 = -(p2X - p0X) / (p2Y - p0Y);
                B1 = -(p1X - p2X) / (p1Y - p2Y);
                c1 = (p0Y + p2Y) / 2.0 - A1 * (p0X + p2X) / 2.0;
                c2 = (p1Y + p2Y) / 2.0 - B1 * (p1X + p2X) / 2.0;
            }
            else if (p1Y == p2Y)
            {
                A1 = -(p1X - p0X) / (p1Y - p0Y);
                B1 = -(p0X - p2X) / (p0Y - p2Y);
                c1 = (p0Y + p1Y) / 2.0 - A1 * (p0X + p1X) / 2.0;
                c2 = (p0Y + p2Y) / 2.0 - B1 * (p0X + p2X) / 2.0;
            }
            else //任何情况
            {
                A1 = -(p1X - p0X) / (p1Y - p0Y);
                B1 = -(p1X - p2X) / (p1Y - p2Y);
                c1 = (p0Y + p1Y) / 2.0 - A1 * (p0X + p1X) / 2.0;
                c2 = (p1Y + p2Y) / 2.0 - B1 * (p1X + p2X) / 2.0;
            }
            // Equal slopes mean parallel bisectors, i.e. collinear points, and no centre.
            // Otherwise x = (c2 − c1)/(A1 − B1), and y follows from either line.
            if (A1 != B1)
            {
                p0X = (c2 - c1) / (A1 - B1);
                p0Y = (A1 * c2 - B1 * c1) / (A1 - B1);
            }
            else
            {
                return null;
            }
            // The result carries only X and Y; the caller keeps the circle's own Z.
            return new IxtadorPoint((float)p0X, (float)p0Y);
        }

        private int ReadAssociatedShapeId(IReadOnlyDictionary<string, Null.InfoObject> propertyList)
        {
            // Returns the "associatedshapeid" value, or 0 when the key is missing, which
            // ReadHatchInfo treats as having no id.
            int result = 0;
            string keyName = "associatedshapeid";
            // 存在
            if (propertyList.ContainsKey(keyName))
            {
                Null.InfoObject jsInfo = propertyList[keyName];
                if (jsInfo != null)
                {
                    result = this.ConvertIntegerValue(jsInfo);
                }
            }
            return result;
        }

        private string GetShapeName(IReadOnlyDictionary<string, Null.InfoObject> propertyList)
        {
            // Returns the "name" value as text, or an empty string when the key is missing.
            string result = string.Empty;
            string keyName = "name";
            if (propertyList.ContainsKey(keyName))
            {
                Null.InfoObject jsInfo = propertyList[keyName];
                if (jsInfo != null)
                {
                    result = this.ConvertStringValue(jsInfo);
                }
            }
            return result;
        }

        private List<IxtadorPoint> ConvertIxtadorPointListValue(Null.InfoObject jsObject)
        {
            // Each element is expected to be a nested array. One with fewer than three numbers is
            // skipped, and numbers after Z are ignored, so [[1,2,0],[3,4]] gives a single point.
            List<IxtadorPoint> ixtadorPointList = new List<IxtadorPoint>();
            IList<object> propertyList = this.ConvertObjectListValue(jsObject);

            if (propertyList != null)
            {
                foreach (object item in propertyList)
                {
                    IList<object> propertyObjectList = item as List<object>;
                    if (propertyObjectList.Count > 2)
                    {
                        IxtadorPoint point = new IxtadorPoint();
                        point.X = Convert.ToSingle(propertyObjectList[0]);
                        point.Y = Convert.ToSingle(propertyObjectList[1]);
                        point.Z = Convert.ToSingle(propertyObjectList[2]);
                        ixtadorPointList.Add(point);
                    }
                }
            }
            return ixtadorPointList;
        }

        private static bool IsClosedBezierPath(IxtadorBezierPath bezierPath)
        {
            // Compares only the X and Y of the first and last control points; Z plays no part.
            IList<IxtadorPoint> pointList = bezierPath.ControlPoints;
            bool isValid = false;
            if (pointList[0].EqualXY(pointList[pointList.Count - 1]))
            {
                isValid = true;
            }
            return isValid;
        }

        private static void ClosedBezierPath(IxtadorBezierPath bezierPath)
        {
            // Closes an open path by appending three control points: pt2, pt1 and a copy of point
            // 2. The count grows by three, so IxtadorBezierPath adds one more Cusp. pt1 is point 2
            // moved by the length of segment 1–2 along point 2's DirectionAngleTo point 1. pt2 is
            // the third-last point moved by the length of the last-but-one segment along its
            // DirectionAngleTo the second-last point. A path that is already closed is left alone.
            if (!JsonReader.IsClosedBezierPath(bezierPath))
            {
                IList<IxtadorPoint> pointList = bezierPath.ControlPoints;
                IxtadorPoint pt1 = new IxtadorPoint();
                IxtadorPoint pt2 = new IxtadorPoint();
                IxtadorPoint c0 = null;
                IxtadorPoint c1 = null;
                float gDistance = default(float);
                float gAngle = default(float);

                gDistance = pointList[1].DistanceTo(pointList[2]);
                gAngle = pointList[2].DirectionAngleTo(pointList[1]);
                c0 = pointList[2].Clone();
                pt1.X = (float)(c0.X + gDistance * Math.Cos(gAngle));
                pt1.Y = (float)(c0.Y + gDistance * Math.Sin(gAngle));

                gDistance = pointList[pointList.Count - 2].DistanceTo(pointList[pointList.Count - 3]);
                gAngle = pointList[pointList.Count - 3].DirectionAngleTo(pointList[pointList.Count - 2]);
                c1 = pointList[pointList.Count - 3].Clone();
                pt2.X = (float)(c1.X + gDistance * Math.Cos(gAngle));
                pt2.Y = (float)(c1.Y + gDistance * Math.Sin(gAngle));

                /* 控制点0 */
                bezierPath.ControlPoints.Add(pt2.Clone());
                /* 闭环控制点 1 及 控制点 2 */
                bezierPath.ControlPoints.Add(pt1.Clone());
                bezierPath.ControlPoints.Add(c0.Clone());
            }
        }

        private static bool IsClosedPolyline(IxtadorPolyline ixtadorPolyline)
        {
            // Returns PolylineUtil.IsReverse for the polyline; ReverseClosedPolyline compares that
            // result with the requested winding.
            return PolylineUtil.IsReverse(ixtadorPolyline);
        }

        private void ReverseClosedPolyline(IxtadorPolyline polyline, bool isReverseDirection)
        {
            // When the current winding differs from the requested one, the vertex order is
            // reversed and the last vertex moved to the front, so the first vertex stays first:
            // [A, B, C, D] becomes [A, D, C, B].
            bool isReverse = JsonReader.IsClosedPolyline(polyline);
            if (isReverseDirection != isReverse)
            {
                polyline.Vertices.Reverse();

                IxtadorPoint endPoint = polyline.Vertices[polyline.Vertices.Count - 1];
                polyline.Vertices.RemoveAt(polyline.Vertices.Count - 1);
                polyline.Vertices.Insert(0, endPoint);
            }
        }

        private static bool IsImageFile(string fileName)
        {
            // True only for an existing file whose extension is one of the listed image types,
            // compared without regard to case, so ".TIF" counts.
            string extension = string.Empty;
            string[] imageExtensions = { ".png", ".jpg", ".bmp", ".gif", ".tiff", ".tif", ".jpeg" };
            bool result = false;
            if (File.Exists(fileName)) // File exists.
            {
                extension = Path.GetExtension(fileName).ToLower(CultureInfo.CurrentCulture);
                for (int i = 0; i < imageExtensions.Length; i++)
                {
                    if (extension.Equals(imageExtensions[i], StringComparison.OrdinalIgnoreCase))
                    {
                        result = true;
                        break;
                    }
                }
                return result;
            }
            return false;
        }

        #region Read stroke file.
        /// <summary>
        /// Read a JSON shape file.
        /// </summary>
        /// <param name="fileName">File name</param>
        /// <param name="newUnit">Unit type.Unit(UnitType.Millimeter),inch.</param>
        /// <param name="imageLaserProperties"></param>
        /// <returns></returns>
        public ShapeDocument Read(string fileName, Unit newUnit, ref LaserProperties imageLaserProperties)
        {
            // The unit set here is replaced in PostProcessing by the file's "unit" value, or by
            // millimetres when that value is missing or not recognised.
            this._document.Units = newUnit;
            // The defaults start as a clone of the caller's properties. The caller's object is
            // written only at the end, after the project's wobble settings have been applied.
            this._defaultLaserProperties = imageLaserProperties.Clone();
            Null.ProjectObject projectObject = new Null.ProjectObject();
            projectObject.MaximumSegmentationError = this._defaultMaximumSegmentationError;
            JsonToken token = JsonToken.None;

            using (FileStream fileStream = new FileStream(fileName, FileMode.Open, FileAccess.Read))
            {
                using (StreamReader streamReader = new StreamReader(fileStream))
                {
                    using (JsonTextReader reader = new JsonTextReader(streamReader))
                    {
                        // Each "{" reached at this level is read as a project object. Its keys are
                        // lower-cased, so "LayerList" matches too, and keys other than the five
                        // listed are not handled here.
                        while (reader.Read())
                        {
                            token = reader.TokenType;
                            if (token == JsonToken.StartObject)
                            {
                                string title = string.Empty;

                                while (reader.Read())
                                {
                                    token = reader.TokenType;
                                    if (token == JsonToken.EndObject)
                                    {
                                        break;
                                    }
                                    else if (token == JsonToken.PropertyName)
                                    {
                                        title = reader.Value.ToString().ToLower();

                                        if (title == "name")
                                        {
                                            projectObject.Name = this.GetStringValue(reader);
                                        }
                                        else if (title == "unit")
                                        {
                                            projectObject.UnitType = this.GetStringValue(reader);
                                        }
                                        else if (title == "maximumsegmentationerror")
                                        {
                                            projectObject.MaximumSegmentationError = this.GetFloatValue(reader);
                                        }
                                        else if (title == "laserproperties") // Is laser properties
                                        {
                                            this.ReadPropertyObject(reader, projectObject.LaserProperties);
                                        }
                                        else if (title == "layerlist")
                                        {
                                            Null.LayerObject layerObject = null;

                                            // The layer array is read token by token until its
                                            // "]". Each "{" inside starts a new layer object,
                                            // which is added to the project when its "}" is
                                            // reached.
                                            while (reader.Read())
                                            {
                                                token = reader.TokenType;
                                                if (token == JsonToken.EndArray)
                                                {
                                                    break;
                                                }
                                                else if (token == JsonToken.StartObject) // If is "{", Go in. Next.
                                                {
                                                    layerObject = new Null.LayerObject();
                                                    while (reader.Read())
                                                    {
                                                        token = reader.TokenType;
                                                        if (token == JsonToken.EndObject)
                                                        {
                                                            if (layerObject != null)
                                                            {
                                                                projectObject.AddLayer(layerObject);
                                                                layerObject = null;
                                                            }
                                                            break;
                                                        }
                                                        else if (token == JsonToken.PropertyName)
                                                        {
                                                            title = reader.Value.ToString().ToLower();

                                                            if (title == "name")
                                                            {
                                                                layerObject.Name = this.GetStringValue(reader);
                                                            }
                                                            else if (title == "laserproperties")
                                                            {
                                                                this.ReadPropertyObject(reader, layerObject.LaserProperties);
                                                            }
                                                            else if (title == "shapes")
                                                            {
                                                                // The shapes array is read until its "]". ReadObject
                                                                // is entered on each "{" and consumes that object
                                                                // through its "}", so the next Read here sees the
                                                                // following shape or the end of the array.
                                                                while (reader.Read())
                                                                {
                                                                    token = reader.TokenType;
                                                                    if (token == JsonToken.EndArray)
                                                                    {
                                                                        break;
                                                                    }
                                                                    else if (token == JsonToken.StartObject)
                                                                    {
                                                                        Null.JsonObject shapeObject = null;
                                                                        if (this.ReadObject(reader, ref shapeObject) && shapeObject != null)
                                                                        {
                                                                            layerObject.AddShape(shapeObject as Null.ShapeObject);
                                                                        }
                                                                    }
                                                                }
                                                            }
                                                        }
                                                    }
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }

            // Conversion starts only after the file has been fully read and closed, so references
            // by id may point anywhere in the file.
            this.PostProcessing(projectObject);
            // Writes the final defaults, including project-level wobble settings, back into the
            // caller's object.
            imageLaserProperties.Copy(this._defaultLaserProperties);
            return this._document;
        }
        #endregion

        #region IDisposable Support
        public void Dispose()
        {
            // Disposing only sets _disposed; the streams used by Read are already closed by their
            // using blocks.
            this.Dispose(true);
            GC.SuppressFinalize(this);
        }

        private void Dispose(bool disposing)
        {
            this._disposed = true;
        }
        #endregion
    }
}
