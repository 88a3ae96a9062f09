/*
 * Holds the job model that gets serialized: version, name, unit "inch" and a list of layers, each
 * collecting shapes and commands. The constructor creates one layer, and AddIShape appends shapes
 * to the layer at index nCount. SaveProperties parses named settings onto a LaserProperties object
 * or an ICommand. The layer list and nCount are static and shared by all instances, so
 * constructing a new instance replaces the list and drops shapes added through earlier ones.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json;
using System.Windows.Forms;
using System.IO.Ports;
using System.Globalization;

namespace WinMarkProConverter.Variables
{
    /// <summary>
    /// Plain settable overlap percentage and thickness values.
    /// </summary>
    public class WobbleProperties
    {
        public float Overlap_Percentage {get ; set;}
        public float Thickness { get; set; }
    }

    /// <summary>
    /// Plain settable mode, limit and aggressiveness; the empty constructor leaves them at null, 0
    /// and 0.
    /// </summary>
    public class VelocityCompensationProperties
    {
        public string Mode { get; set; }
        public float Limit { get; set; }
        public int Aggressiveness { get; set; }
        public VelocityCompensationProperties()
        {
                
        }
    }

    public class GlobalLaserProperties
    {
        /// <summary>
        /// Keys compared with strProp in SaveProperties. A string switch is case-sensitive, so
        /// "power" would not match "Power".
        /// </summary>
        private const string OffVectorVelocity = "OffVectorVelocity";
        private const string PowerProp = "Power";
        private const string Velocity = "Velocity";
        private const string PWMFrequency = "PWM Frequency";
        private const string ScaleFactor = "LoopScaleFactor";
        private const string PlineStartDelay = "PlineStartDelay";
        private const string PlineEndDelay = "PlineEndDelay";
        private const string IntersegDelay = "IntersegDelay";
        private const string OffVectorDelay = "OffVectorDelay";
        private const string MarkPasses = "MarkPasses";
        private const string WobbleOn = "WobbleOn";
        private const string WobbleThicknessProp = "WobbleThickness";
        private const string ObjectLeftPos = "ObjectLeftPos";
        private const string ObjectRightPos = "ObjectRightPos";
        private const string ObjectTopPos = "ObjectTopPos";
        private const string ObjectBottomPos = "ObjectBottomPos";
        private const string ObjectNameProp = "ObjectName";
        private const string IntersegBreakAngle = "IntersegBreakAngle";
        /// <summary>
        /// Index of the current layer. It is -1 until the constructor adds the first layer and
        /// raises it to 0, and being static it is shared by all instances.
        /// </summary>
        private static int nCount = -1;
        private IShape iShape = null;
        private ICommonProperties Laser_Properties;
        /// <summary>
        /// Set by a WobbleOn setting and read when WobbleThickness arrives; it is false until then,
        /// per instance.
        /// </summary>
        private bool isWobbleEnable = false;
        /// <summary>
        /// Static store behind Layers, replaced by a new list each time an instance is constructed.
        /// </summary>
        private static List<LayerLaserProperties> layerLevelList = null;

        public string Version { get; set; }
        public string Name { get; set; }
        public string Unit { get; set; }

        [JsonProperty("LayerList")]
        public List<LayerLaserProperties> Layers
        {
            get { return layerLevelList; }
        }

        /// <summary>
        /// Appends to the layer at nCount, which is 0 after construction. An instance must have
        /// been constructed first so the static list exists.
        /// </summary>
        public void AddIShape(IShape iShape)
        {
            this.iShape = iShape;
            layerLevelList[nCount].AddIShape(iShape);
        }

        public void AddIShape(IEnumerable<IShape> iShapes)
        {
            foreach (var iShape in iShapes)
                layerLevelList[nCount].AddIShape(iShape);
        }

        public GlobalLaserProperties()
        {
            // Resets the shared index before the new list gets its single layer.
            nCount = -1;
            layerLevelList = new List<LayerLaserProperties>();
            layerLevelList.Add(new LayerLaserProperties());
            Version = "1.0";
            Name = "MKH_JSON";
            Unit = "inch";
            // Moves nCount from -1 to 0 so it indexes the layer just added.
            nCount++;
        }

        /// <summary>
        /// Maps one named job setting onto the laser properties or the array command. Names with no
        /// case here go to the command's own SaveProperties. float.Parse reads with the invariant
        /// culture and Int32.Parse with the current culture; both throw on empty or malformed text.
        /// </summary>
        public void SaveProperties(string strProp, string strValue, ICommand iCommand, LaserProperties laserProp)
        {
            switch (strProp)
            {
                case PowerProp:
                    laserProp.Power_Percentage = float.Parse(strValue, CultureInfo.InvariantCulture); 
                    break;
                case Velocity:
                    laserProp.Marking_Speed = float.Parse(strValue, CultureInfo.InvariantCulture);
                    break;
                case PWMFrequency:
                    laserProp.Modulation_Frequency = float.Parse(strValue, CultureInfo.InvariantCulture);
                    break;
                case ScaleFactor:
                    break;
                case PlineStartDelay:
                    laserProp.Laser_On_Delay = float.Parse(strValue, CultureInfo.InvariantCulture);
                    break;
                case PlineEndDelay:
                    laserProp.Mark_Delay = float.Parse(strValue, CultureInfo.InvariantCulture);
                    break;
                case IntersegDelay:
                    laserProp.Poly_Delay = float.Parse(strValue, CultureInfo.InvariantCulture);
                    break;
                case OffVectorDelay:
                    laserProp.Jump_Delay = float.Parse(strValue, CultureInfo.InvariantCulture);
                    break;
                case MarkPasses:
                    laserProp.Repeat_Count = float.Parse(strValue, CultureInfo.InvariantCulture);
                    break;
                case WobbleOn:
                    // The text is read as a 16-bit integer and any nonzero value means on: "1"
                    // gives true and "0" gives false. Non-numeric text throws FormatException.
                    isWobbleEnable = Convert.ToBoolean(Convert.ToInt16(strValue));
                    break;
                case WobbleThicknessProp:
                    // Depends on WobbleOn having been handled earlier on this instance. If it was
                    // not, or was 0, thickness is stored as 0 whatever the value.
                    laserProp.Wobble.Thickness = isWobbleEnable ? float.Parse(strValue, CultureInfo.InvariantCulture) : 0;
                    break;
                case ObjectLeftPos:
                    break;
                case ObjectRightPos:
                    break;
                case ObjectTopPos:
                    break;
                case ObjectBottomPos:
                    break;
                case ObjectNameProp:
                    break;
                case OffVectorVelocity:
                    laserProp.Jump_Speed = float.Parse(strValue, CultureInfo.InvariantCulture); 
                    break;
                case IntersegBreakAngle:
                    // Converts degrees to radians, so 30 is stored as about 0.5236.
                    laserProp.Break_Angle =(float) ((float.Parse(strValue, CultureInfo.InvariantCulture) * Math.PI) / 180);
                    break;
                case "ArrayRows":
                    iCommand.ArrayRows = Int32.Parse(strValue);
                    break;
                case "ArrayColumns":
                    iCommand.ArrayColumns = Int32.Parse(strValue);
                    break;
                case "ColumnSpacing":
                    iCommand.ColumnSpacing = float.Parse(strValue, CultureInfo.InvariantCulture);
                    break;
                case "RowSpacing":
                    iCommand.RowSpacing = float.Parse(strValue, CultureInfo.InvariantCulture);
                    break;
                case "MarkArray":
                    // Any nonzero integer turns the flag on, so "2" gives true. "true" as text
                    // throws, because Int32.Parse expects digits.
                    iCommand.MarkArray = Convert.ToBoolean(Int32.Parse(strValue));
                    break;
                case "ShowArray":
                    iCommand.ShowArray = Convert.ToBoolean(Int32.Parse(strValue));
                    break;
                case "ArrayAngle":
                    iCommand.ArrayAngle = float.Parse(strValue, CultureInfo.InvariantCulture);
                    break;

                default:
                    // Unmatched names, including ones that differ only in letter case, fall
                    // through to the command. So do the ScaleFactor and object-position names only
                    // if they are spelled differently; exact matches above are ignored.
                    iCommand.SaveProperties(strProp, strValue);
                    break;
            }
        }
    }

    /// <summary>
    /// One layer's shapes and commands. Name is fixed to "Layer_1", so every layer serializes with
    /// that name. The command list has no public getter, so only Shapes and Name are exposed as
    /// properties.
    /// </summary>
    public class LayerLaserProperties
    {
        private List<ICommand> iCommandLists = null;
        private List<IShape> iShapeList = null;

        public LayerLaserProperties()
        {
            iCommandLists = new List<ICommand>();
            iShapeList = new List<IShape>();
        }

        public string Name
        {
            get { return "Layer_1"; }
        }

        public List<IShape> Shapes
        {
            get { return iShapeList; }
        }

        public void AddIShape(IShape iS)
        {
            iShapeList.Add(iS);
        }

        public void AddICommand(ICommand _iCommand)
        {
            iCommandLists.Add(_iCommand);
        }

        /// <summary>
        /// Replaces the most recently added command. On an empty list, Count - 1 is -1, and the
        /// indexer throws ArgumentOutOfRangeException.
        /// </summary>
        internal void OverrideICommand(ICommand _iCommand)
        {
            iCommandLists[iCommandLists.Count - 1] = _iCommand;
        }
    }
 }
