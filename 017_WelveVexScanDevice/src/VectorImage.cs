/*
 * Builds a laser-scan image in two forms: a list of scan layers, and the command sets that the
 * AddDynamic methods create from text, barcode and raster shapes. The command sets are what Export
 * turns into SVI bytes, what CreateScanningImage passes to the scan processor along with the name,
 * flags, metadata and bounding box, and what the cycle-time estimates measure. Each AddDynamic
 * method first applies the shape's laser parameters through SetLaserProperties, then builds a
 * command, then appends it with a bounding-box update. The many Set methods edit the shared
 * LaserProperties in one pattern: call ModifyLaserProperties, clear PropertySameAsPrevious, then
 * write the new value. Serialize and Deserialize write and read one fixed field order with no
 * field tags, so the two must change together.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Runtime.InteropServices;

using WelveVex.ScanDevice.Base;
using WelveVex.ScanDevice.ScanInterface;
using WelveVex.ScanDevice.ScanInterface.Command;

using Ixtador.Framework.Serialize;
using Ixtador.Framework.Shapes;

namespace WelveVex.ScanDevice
{
    /// <summary>
    /// Vector Image class that will contain an Image to be scanned by laser
    /// </summary>
    [ClassInterface(ClassInterfaceType.AutoDual)]
    [ComVisible(true)]
    public sealed class VectorImage : VectorBase
    {
        /// <summary>
        /// Read at call time by CreateScanningImage and by the cycle-time estimates, and written by
        /// Serialize right after the distance unit. It is not read when commands are built, so
        /// changing it after shapes are added still affects those later results.
        /// </summary>
        private bool variablePolyDelayEnabled;

        /// <summary>
        /// Streamed-mode flag. Like the poly-delay flag, it reaches ScanningImage and goes through
        /// Serialize and Deserialize. Export does not pass it to ExportToSvi, so it has no part in
        /// the SVI bytes made here.
        /// </summary>
        private bool isStreamed;

        /// <summary>
        /// Sky-writing flag, passed to ScanningImage. Serialize writes it as the very last value,
        /// after every layer, so Deserialize reads it only after the whole layer list has been
        /// read.
        /// </summary>
        private bool skyWritingEnabled;

        /// <summary>
        /// Image name. Serialize writes it first. The constructors and Deserialize are the only
        /// code here that assigns it.
        /// </summary>
        private string name;

        /// <summary>
        /// Metadata that the constructor creates empty. AddMetaData fills it, and
        /// CreateScanningImage hands this dictionary instance to the scanning image through a
        /// non-public property.
        /// </summary>
        private Dictionary<string, string> metaData;

        /// <summary>
        /// CreateScanningImage copies this onto the ScanningImage. Serialize does not write it and
        /// Deserialize does not read it, so a deserialize call keeps whatever value the object
        /// already had. A Clone gets false from the constructor it uses.
        /// </summary>
        private bool isProcessedImage;

        /// <summary>
        /// Property for name of the <see cref="VectorImage"/> that can be used while exporting the VectorImage to SVI file
        /// </summary>
        [SmapiCppIgnored]
        public string Name
        {
            // There is no setter, so after construction the name can change only by deserializing
            // into the same object.
            get => this.name;
        }


        /// <summary>
        /// Property to get the Distance Unit used while creating the vector Image
        /// </summary>
        [SmapiCppIncluded]
        public DistanceUnit DistanceUnit
        {
            // Kept by the base class and read on each access. Deserialize changes it through
            // SetDistanceUnit, and SetLaserProperties stamps this unit onto every incoming
            // LaserParameters before applying it.
            get => this.GetDistanceUnit();
        }

        /// <summary>
        /// Property to enables or disables Variable Poly Delay feature
        /// <para>
        /// Example: a vector with variable laser gate positioned examining a moving table from right to left;
        /// VariablePolyDelay value is false
        /// if table is 5 mm from laser head, speed is 8m/s, then Gate value is 651 us for both positioning and marking
        /// if table is 15 mm from laser head, speed is 8m/s, then Gate value is 1201 us for both positioning and marking
        /// if table is 25 mm from laser head, speed is 8m/s, then Gate value is 1801 us for both positioning and marking
        /// 
        /// Example: a vector with variable laser gate positioning examining a moving table from right to left;
        /// VariablePolyDelay value is true
        /// if table is 5 mm from laser head, speed is 4m/s, then Gate value is 301 us and 651 us respectively for positioning and marking
        /// if table is 15 mm from laser head, speed is 8m/s, then Gate value is 281 us and 1151 us respectively for positioning and marking
        /// if table is 25 mm from laser head, speed is 16m/s, then Gate value is 301us and 1801 us respectively for positioning and marking
        /// </para>
        /// </summary>
        [SmapiCppIncluded]
        public bool VariablePolyDelayEnabled
        {
            get => this.variablePolyDelayEnabled;
            // Only a stored flag. Commands already added are not rebuilt when it changes.
            set => this.variablePolyDelayEnabled = value;
        }

        /// <summary>
        /// Property to enable StreamedBitMode
        /// </summary>
        [SmapiCppIncluded]
        public bool IsStreamed
        {
            get => this.isStreamed;
            // Stored only. CreateScanningImage and Serialize read it when they are called, so it
            // may be set before or after shapes are added.
            set => this.isStreamed = value;
        }

        /// <summary>
        /// Property for layer list of the <see cref="VectorImage"/>
        /// It sets new list of layers to the component.
        /// </summary>
#pragma warning disable CA1044 // Property write methods should be supported
        [ComVisible(false)]
        [SmapiCppIgnored]
        public IList<ScanLayer> LayerList
        {
            get => this.ScanLayerList;
            internal set
            {
                // Assigning a layer list replaces both collections. The layer list gets a fresh
                // empty list and the command sets are emptied before UpdateLayerList runs, so
                // nothing from the previous layers survives in either one. UpdateLayerList then
                // receives the new list and DefaultLaserProperties, not the current
                // LaserProperties.
                this.ScanLayerList = new List<ScanLayer>();
                this.ScanCommandSets.Clear();
                this.UpdateLayerList(value, DefaultLaserProperties, this);
            }
        }
#pragma warning restore CA1044

        /// <summary>
        /// Gets the number of scan layers added to the VectorImageObject, up to the specified number of scan layers
        /// </summary>
        /// <returns>The number of scan layer added to the VectorImageObject</returns>
        [ComVisible(true)]
        public int GetLayerListCount()
        {
            // A null layer list counts as zero layers, so this never throws on a null list.
            return this.ScanLayerList == null ? 0 : this.ScanLayerList.Count;
        }

        /// <summary>
        /// Gets the scan layer being added to the VectorImageObject, up to the specific position of scan layer
        /// </summary>
        /// <returns>The scan layer added to the scan layer list of a VectorImage</returns>
        [ComVisible(true)]
        public ScanLayer GetScanLayer(int position)
        {
            // Positions at or past the count return null instead of throwing. For example, with 3
            // layers, positions 0 to 2 return layers and positions 3 or 7 return null.
            if (this.ScanLayerList.Count > position)
            {
                return this.ScanLayerList[position];
            }

            return null;
        }

        /// <summary>
        /// method to add a new scan layer to the VectorImage
        /// </summary>
        ///
        public void AddToScanLayerList(ScanLayer scanLayer)
        {
            // Null layers are ignored. Only the layer list grows. The command sets that Export and
            // CreateScanningImage read are not touched by this call.
            if (scanLayer != null)
            {
                this.ScanLayerList.Add(scanLayer);
            }
        }

        /// <summary>
        /// Property to enable Sky writing feature
        /// </summary>
        [SmapiCppIncluded]
        public bool SkyWritingEnabled
        {
            get => this.skyWritingEnabled;
            // Stored only. It reaches the hardware side through CreateScanningImage, and Serialize
            // writes it last.
            set => this.skyWritingEnabled = value;
        }

        /// <summary>
        /// Property for overwriting processed image
        /// </summary>
        public bool IsProcessedImage
        {
            get => this.isProcessedImage;
            // CreateScanningImage is the only method here that reads this flag, and it copies the
            // value onto the ScanningImage it creates.
            set =>  this.isProcessedImage = value;
        }

        /// <summary>
        /// Creates Vector Image object
        /// </summary>
        /// <param name="name">Vector Image name</param>
        /// <param name="laserVariables">Laser variable list</param>
        /// <param name="laserParameters">Full laser parameter</param>
        private VectorImage(string name, IEnumerable<LaserParameters> laserVariables, LaserParameters laserParameters, DistanceUnit distanceUnits)
            : base(laserVariables, laserParameters, distanceUnits)
        {
            // Every other constructor chains to this one, so the name and an empty metadata
            // dictionary are always set before any layer or shape is processed. The laser
            // variables, laser parameters and unit go to the base class.
            this.name = name;
            this.metaData = new Dictionary<string, string>();
        }

        internal VectorImage(string name, IEnumerable<LaserParameters> laserVariables, DistanceUnit distanceUnits)
            : this(name, laserVariables, null, distanceUnits)
        {
            // This overload passes null laser parameters to the base and builds no layers or
            // commands itself. Clone uses it and then adds the cloned layers directly.
            this.isProcessedImage = false;
        }

        internal VectorImage(string name, IList<ScanLayer> layerList, IEnumerable<LaserParameters> laserVariables, LaserParameters laserParameters, DistanceUnit distanceUnits)
            : this(name, laserVariables, laserParameters, distanceUnits)
        {
            // Runs after the chained constructor, so the name, metadata and base state already
            // exist when UpdateLayerList gets this image as its target. The same laserParameters
            // object goes both to the base and to this update.
            this.UpdateLayerList(layerList, laserParameters, this);
        }

        internal VectorImage(string name, ScanLayer layer, IEnumerable<LaserParameters> laserVariables, LaserParameters laserParameters, DistanceUnit distanceUnits)
            : this(name, laserVariables, laserParameters, distanceUnits)
        {
            // Single-layer counterpart of the list overload. The layer is handed to
            // UpdateScanLayer with this image as the target.
            this.UpdateScanLayer(layer, laserParameters, this);
        }

        internal VectorImage(string name, IList<ScanShape> shapeList, IEnumerable<LaserParameters> laserVariables, LaserParameters laserParameters, DistanceUnit distanceUnits)
            : this(name, laserVariables, laserParameters, distanceUnits)
        {
            // Builds from loose shapes instead of layers. The whole list goes to UpdateScanShapes
            // under the given laser parameters.
            this.UpdateScanShapes(shapeList, laserParameters, this);
        }

        internal VectorImage(string name, ScanShape shape, IEnumerable<LaserParameters> laserVariables, LaserParameters laserParameters, DistanceUnit distanceUnits)
            : this(name, laserVariables, laserParameters, distanceUnits)
        {
            // Single-shape counterpart. UpdateScanShape receives the shape, the parameters and
            // this image.
            this.UpdateScanShape(shape, laserParameters, this);
        }

        /// <summary>
        /// Exports a <see cref="VectorImage"/> as an SVI file
        /// </summary>
        /// <param name="path"></param>
        [SmapiCppIncluded]
        public void Export(string path)
        {
            // A null or empty path writes nothing and raises no error. Otherwise
            // File.WriteAllBytes creates the file, or overwrites an existing one, with the bytes
            // from the parameterless Export.
            if (!string.IsNullOrEmpty(path))
            {
                var bytes = this.Export();
                File.WriteAllBytes(path, bytes);
            }
        }

        /// <summary>
        /// Exports a <see cref="VectorImage"/> as a raw byte array
        /// </summary>
        [SmapiCppIncluded]
        public byte[] Export()
        {
            // The export uses only the command sets and the distance unit. The layer list, the
            // metadata and the poly-delay, streamed and sky-writing flags are not passed to
            // ExportToSvi.
            var distanceUnit = this.GetDistanceUnit();
            // An empty scale list and a final false are passed every time, so the exporter gets no
            // variable poly delay scale values from this image.
            var variablePolyDelayScaleValues = new List<int>();
            var imageToBeExported = this;

            return ScanningImageUtilities.ExportToSvi(
                imageToBeExported.ScanCommandSets,
                distanceUnit,
                variablePolyDelayScaleValues,
                false);
        }

        /// <summary>
        /// Serializes a <see cref="VectorImage"/>
        /// </summary>
        [SmapiCppIgnored]
        public void Serialize(BinaryWriter writer)
        {
            // Field order here is the stored format: name, distance unit as an int, poly-delay
            // flag, streamed flag, optional bounding box, optional default laser properties, layer
            // count followed by each layer, then the sky-writing flag. Deserialize reads in
            // exactly this order, so any added or moved field must be changed in both methods.
            SerializeHelper.SerializeStringAsBytes(writer, this.name);
            writer.Write((int)this.DistanceUnit);
            writer.Write(this.VariablePolyDelayEnabled);
            writer.Write(this.IsStreamed);

            // Optional members use a leading boolean marker. True is followed by the member's own
            // data, while a lone false means the member was null.
            if (this.ImageBoundingBox != null)
            {
                writer.Write(true);
                this.ImageBoundingBox.Serialize(writer);
            }
            else
            {
                writer.Write(false);
            }

            // The default laser properties use the same marker scheme as the bounding box. The
            // current LaserProperties set by the Set methods is not written; only
            // DefaultLaserProperties is.
            if (this.DefaultLaserProperties != null)
            {
                writer.Write(true);
                this.DefaultLaserProperties.Serialize(writer);
            }
            else
            {
                writer.Write(false);
            }

            // A null layer list is written as a count of 0, the same as an empty list. Deserialize
            // therefore reads both back as an empty list.
            if (this.ScanLayerList != null)
            {
                writer.Write(this.ScanLayerList.Count);
                foreach (var scanLayer in this.ScanLayerList)
                {
                    scanLayer.Serialize(writer);
                }
            }
            else
            {
                writer.Write(0);
            }

            writer.Write(this.SkyWritingEnabled);
        }

        /// <summary>
        /// Deserialize a <see cref="VectorImage"/>
        /// </summary>
        [SmapiCppIgnored]
        public void Deserialize(BinaryReader reader, float deserializeVersion)
        {
            // Reads fields in the order Serialize wrote them. The deserializeVersion argument goes
            // only to the bounding box. The name, laser parameters and layers are read without it.
            this.name = SerializeHelper.DeserializeStringAsBytes(reader);
            var distanceUnit = (DistanceUnit)reader.ReadInt32();
            // The unit is applied through the base-class setter because DistanceUnit has no
            // setter. Doing this early means the unit is set before the laser properties and
            // layers that follow are read.
            this.SetDistanceUnit(distanceUnit);
            this.VariablePolyDelayEnabled = reader.ReadBoolean();
            this.IsStreamed = reader.ReadBoolean();
            // When the marker is false, the current ImageBoundingBox is left as it was, not
            // cleared. When it is true, a new BoundingBox replaces it and reads its own data.
            if (reader.ReadBoolean())
            {
                this.ImageBoundingBox = new BoundingBox();
                this.ImageBoundingBox.Deserialize(reader, deserializeVersion);
            }

            // Same marker handling for DefaultLaserProperties. A false marker keeps whatever
            // default laser properties the object already had.
            if (reader.ReadBoolean())
            {
                this.DefaultLaserProperties = new LaserParameters();
                this.DefaultLaserProperties.Deserialize(reader);
            }

            // Existing layers are dropped before the count is read, so deserializing into an image
            // that is already in use replaces its layers instead of appending to them. The command
            // sets are not touched here and are not rebuilt from the layers that were read.
            this.ScanLayerList.Clear();
            var scanLayerCount = reader.ReadInt32();
            // Reads exactly the stored count of layers. For example, a stored count of 2 reads two
            // ScanLayer records, and then the next value read is the sky-writing flag.
            for (var k = 0; k < scanLayerCount; k++)
            {
                var scLayer = new ScanLayer();
                scLayer.Deserialize(reader);
                this.ScanLayerList.Add(scLayer);
            }

            this.SkyWritingEnabled = reader.ReadBoolean();
        }

        /// <summary>
        /// Clones a VectorImage object.
        /// </summary>
        [SmapiCppIgnored]
        public VectorImage Clone()
        {
            // The copy gets the name, the laser variables and the distance unit through the
            // constructor, plus a Clone of each layer. Cloning each layer means the layer objects
            // are separate, so later changes to one image's layer objects do not reach the other.
            var cloneVectorImage = new VectorImage(this.Name, this.laserVariables, this.DistanceUnit);
            foreach (var scanLayer in this.ScanLayerList)
            {
                cloneVectorImage.ScanLayerList.Add(scanLayer.Clone());
            }

            return cloneVectorImage;
        }

        /// <summary>
        /// Adds IScannable object to the vector image.
        /// </summary>
        [SmapiCppIncluded]
        public void AddScannableObject(IScannable scannableObject)
        {
            // The renderer is bound to this image and the object draws itself through it. What
            // ends up in the image depends entirely on that object's Render method. A null
            // scannableObject throws NullReferenceException on the Render call.
            var scanImageRenderer = new ScanImageRenderer(this);
            scannableObject.Render(scanImageRenderer);
        }

        /// <summary>
        /// [Obsolete] Adds a DynamicTextShapeObject to the list of scanObjects as a scan command set
        /// </summary>
        [Obsolete("This method is obsolete. Use AddDynamicText(DynamicTextShape shape) method instead.", false)]
        [SmapiCppIncluded]
        public void AddDynamicTextShape(DynamicTextShape shape) => this.AddDynamicText(shape);

        /// <summary>
        /// Adds a DynamicTextShapeObject to the list of scanObjects as a scan command set
        /// </summary>
        [SmapiCppIncluded]
        public void AddDynamicText(DynamicTextShape shape)
        {
            // The shape's laser parameters are applied before the command is built, so the command
            // is added under them. If the shape has null parameters, SetLaserProperties ignores
            // them and the current properties remain.
            this.SetLaserProperties(shape.LaserParameters);
            var dynamicTextscanCommand = this.CreateDynamicTextScanCommand(shape);
            // PropertySameAsPrevious is cleared both before and after the add. This way the add
            // starts with false, and so does the next operation, whatever
            // AddToVectorImageAndUpdateBoundingBox sets it to.
            this.PropertySameAsPrevious = false;
            this.AddToVectorImageAndUpdateBoundingBox(dynamicTextscanCommand, shape);
            this.PropertySameAsPrevious = false;
        }

        /// <summary>
        /// [Obsolete] Adds a DynamicTextShapeObject to the list of scanObjects as a scan command set
        /// </summary>
        [Obsolete("This method is obsolete. Use AddDynamicText(DynamicTextShape shape, SerialNumberEx serialNumberVariable) method instead.", false)]
        [SmapiCppIncluded]
        public void AddDynamicTextShape(DynamicTextShape shape, SerialNumberEx serialNumberVariable) => this.AddDynamicText(shape, serialNumberVariable);

        /// <summary>
        /// Adds a DynamicTextShapeObject to the list of scanObjects as a scan command set
        /// </summary>
        [SmapiCppIncluded]
        public void AddDynamicText(DynamicTextShape shape, SerialNumberEx serialNumberVariable)
        {
            this.SetLaserProperties(shape.LaserParameters);
            var dynamicTextscanCommand = this.CreateDynamicTextScanCommand(shape);
            // All three checks must pass: a variable object, its SerialNumber, and a non-empty
            // name. For example, a SerialNumberEx whose SerialNumber.Name is empty leaves the
            // command with no serial variable and its default newline handling.
            if (serialNumberVariable != null && serialNumberVariable.SerialNumber != null && !string.IsNullOrEmpty(serialNumberVariable.SerialNumber.Name))
            {
                dynamicTextscanCommand.SerialNumberVariableName = serialNumberVariable.SerialNumber.Name;
                dynamicTextscanCommand.IgnoreNewLineCharacter = serialNumberVariable.IgnoreNewLineCharacter;
            }

            this.PropertySameAsPrevious = false;
            this.AddToVectorImageAndUpdateBoundingBox(dynamicTextscanCommand, shape);
            this.PropertySameAsPrevious = false;
        }

        /// <summary>
        /// [Obsolete] Adds a LinearBarcodeShape to the list of scanObjects as a scan command set
        /// </summary>
        [Obsolete("This method is obsolete. Use AddDynamicBarcode(LinearBarcodeShape linearBarcodeShape, string variableName) method instead.", false)]
        [SmapiCppIncluded]
        public void AddDynamicBarcodeShape(LinearBarcodeShape linearBarcodeShape, string variableName) => this.AddDynamicBarcode(linearBarcodeShape, variableName);

        /// <summary>
        /// Adds a LinearBarcodeShape to the list of scanObjects as a scan command set
        /// </summary>
        [SmapiCppIncluded]
        public void AddDynamicBarcode(LinearBarcodeShape linearBarcodeShape, string variableName)
        {
            // The explicit variableName goes into the command's VariableName. The shape's own
            // variable name plays no part, unlike the text overloads.
            this.SetLaserProperties(linearBarcodeShape.LaserParameters);
            var linearBarcodeScanCommand = this.CreateLinearBarcodeScanCommand(linearBarcodeShape, variableName);
            this.PropertySameAsPrevious = false;
            this.AddToVectorImageAndUpdateBoundingBox(linearBarcodeScanCommand, linearBarcodeShape);
            this.PropertySameAsPrevious = false;
        }

        /// <summary>
        /// [Obsolete] Adds a LinearBarcodeShape to the list of scanObjects as a scan command set
        /// </summary>
        [Obsolete("This method is obsolete. Use AddDynamicBarcode(LinearBarcodeShape linearBarcodeShape, string variableName, SerialNumberEx serialNumberVariable) method instead.", false)]
        [SmapiCppIncluded]
        public void AddDynamicBarcodeShape(LinearBarcodeShape linearBarcodeShape, string variableName, SerialNumberEx serialNumberVariable) => this.AddDynamicBarcode(linearBarcodeShape, variableName, serialNumberVariable);

        /// <summary>
        /// Adds a LinearBarcodeShape to the list of scanObjects as a scan command set
        /// </summary>
        [SmapiCppIncluded]
        public void AddDynamicBarcode(LinearBarcodeShape linearBarcodeShape, string variableName, SerialNumberEx serialNumberVariable)
        {
            // Same flow as the two-argument overload, with the serial-number variable attached to
            // the linear barcode command only when it has a usable name.
            this.SetLaserProperties(linearBarcodeShape.LaserParameters);
            var linearBarcodeScanCommand = this.CreateLinearBarcodeScanCommand(linearBarcodeShape, variableName);
            if (serialNumberVariable != null && serialNumberVariable.SerialNumber != null && !string.IsNullOrEmpty(serialNumberVariable.SerialNumber.Name))
            {
                linearBarcodeScanCommand.SerialNumberVariableName = serialNumberVariable.SerialNumber.Name;
                linearBarcodeScanCommand.IgnoreNewLineCharacter = serialNumberVariable.IgnoreNewLineCharacter;
            }

            this.PropertySameAsPrevious = false;
            this.AddToVectorImageAndUpdateBoundingBox(linearBarcodeScanCommand, linearBarcodeShape);
            this.PropertySameAsPrevious = false;
        }

        /// <summary>
        /// [Obsolete] Adds a DataMatrixBarcodeShape to the list of scanObjects as a scan command set
        /// </summary>
        [Obsolete("This method is obsolete. Use AddDynamicBarcode(DataMatrixBarcodeShape barcodeShape, string variableName) method instead.", false)]
        [SmapiCppIncluded]
        public void AddDynamicBarcodeShape(DataMatrixBarcodeShape barcodeShape, string variableName) => this.AddDynamicBarcode(barcodeShape, variableName);

        /// <summary>
        /// Adds a DataMatrixBarcodeShape to the list of scanObjects as a scan command set
        /// </summary>
        [SmapiCppIncluded]
        public void AddDynamicBarcode(DataMatrixBarcodeShape barcodeShape, string variableName)
        {
            // Data Matrix shapes use the plain Data Matrix command builder, which leaves
            // IsSemiT70516Type at its default.
            this.SetLaserProperties(barcodeShape.LaserParameters);
            var dataMatrixScanCommand = this.CreateDataMatrixBarcodeScanCommand(barcodeShape, variableName);
            this.PropertySameAsPrevious = false;
            this.AddToVectorImageAndUpdateBoundingBox(dataMatrixScanCommand, barcodeShape);
            this.PropertySameAsPrevious = false;
        }

        /// <summary>
        /// [Obsolete] Adds a DataMatrixBarcodeShape to the list of scanObjects as a scan command set
        /// </summary>
        [Obsolete("This method is obsolete. Use AddDynamicBarcode(DataMatrixBarcodeShape barcodeShape, string variableName, SerialNumberEx serialNumberVariable) method instead.", false)]
        [SmapiCppIncluded]
        public void AddDynamicBarcodeShape(DataMatrixBarcodeShape barcodeShape, string variableName, SerialNumberEx serialNumberVariable) => this.AddDynamicBarcode(barcodeShape, variableName, serialNumberVariable);

        /// <summary>
        /// Adds a DataMatrixBarcodeShape to the list of scanObjects as a scan command set
        /// </summary>
        [SmapiCppIncluded]
        public void AddDynamicBarcode(DataMatrixBarcodeShape barcodeShape, string variableName, SerialNumberEx serialNumberVariable)
        {
            this.SetLaserProperties(barcodeShape.LaserParameters);
            // The serial name and the newline flag are copied together, so a command never gets
            // one without the other from this method.
            var dataMatrixScanCommand = this.CreateDataMatrixBarcodeScanCommand(barcodeShape, variableName);

            if (serialNumberVariable != null && serialNumberVariable.SerialNumber != null && !string.IsNullOrEmpty(serialNumberVariable.SerialNumber.Name))
            {
                dataMatrixScanCommand.SerialNumberVariableName = serialNumberVariable.SerialNumber.Name;
                dataMatrixScanCommand.IgnoreNewLineCharacter = serialNumberVariable.IgnoreNewLineCharacter;
            }

            this.PropertySameAsPrevious = false;
            this.AddToVectorImageAndUpdateBoundingBox(dataMatrixScanCommand, barcodeShape);
            this.PropertySameAsPrevious = false;
        }

        /// <summary>
        /// Adds a SemiT70516DataMatrixBarcodeShape to the list of scanObjects as a scan command set
        /// </summary>
        public void AddDynamicBarcode(SemiT70516BarcodeShape barcodeShape, string variableName, SerialNumberEx serialNumberVariable)
        {
            this.SetLaserProperties(barcodeShape.LaserParameters);
            // This overload resolves to the SemiT70516 builder, which produces the same command
            // type as Data Matrix but sets IsSemiT70516Type to true.
            var dataMatrixScanCommand = this.CreateDataMatrixBarcodeScanCommand(barcodeShape, variableName);

            if (serialNumberVariable != null && serialNumberVariable.SerialNumber != null && !string.IsNullOrEmpty(serialNumberVariable.SerialNumber.Name))
            {
                dataMatrixScanCommand.SerialNumberVariableName = serialNumberVariable.SerialNumber.Name;
                dataMatrixScanCommand.IgnoreNewLineCharacter = serialNumberVariable.IgnoreNewLineCharacter;
            }

            this.PropertySameAsPrevious = false;
            this.AddToVectorImageAndUpdateBoundingBox(dataMatrixScanCommand, barcodeShape);
            this.PropertySameAsPrevious = false;
        }

        /// <summary>
        /// Adds a SemiT70516DataMatrixBarcodeShape to the list of scanObjects as a scan command set
        /// </summary>
        public void AddDynamicBarcode(SemiT70516BarcodeShape barcodeShape, string variableName)
        {
            // Two-argument SemiT70516 variant. It uses the same builder and differs from the one
            // above only in never attaching a serial-number variable.
            this.SetLaserProperties(barcodeShape.LaserParameters);
            var dataMatrixScanCommand = this.CreateDataMatrixBarcodeScanCommand(barcodeShape, variableName);

            this.PropertySameAsPrevious = false;
            this.AddToVectorImageAndUpdateBoundingBox(dataMatrixScanCommand, barcodeShape);
            this.PropertySameAsPrevious = false;
        }

        /// <summary>
        /// [Obsolete] Adds a QRCodeBarcodeShape to the list of scanObjects as a scan command set
        /// </summary>
        [Obsolete("This method is obsolete. Use AddDynamicBarcode(QRCodeBarcodeShape barcodeShape, string variableName) method instead.", false)]
        [SmapiCppIncluded]
        public void AddDynamicBarcodeShape(QRCodeBarcodeShape barcodeShape, string variableName) => this.AddDynamicBarcode(barcodeShape, variableName);

        /// <summary>
        /// Adds a QRCodeBarcodeShape to the list of scanObjects as a scan command set
        /// </summary>
        [SmapiCppIncluded]
        public void AddDynamicBarcode(QRCodeBarcodeShape barcodeShape, string variableName)
        {
            this.SetLaserProperties(barcodeShape.LaserParameters);
            // Builds a QR command under the laser parameters just applied. Its hatch pattern is
            // converted to the scan-interface form by CreateScanInterfaceHatchPattern.
            var qrCodeScanCommand = this.CreateQRCodeBarcodeScanCommand(barcodeShape, variableName);
            this.PropertySameAsPrevious = false;
            this.AddToVectorImageAndUpdateBoundingBox(qrCodeScanCommand, barcodeShape);
            this.PropertySameAsPrevious = false;
        }

        /// <summary>
        /// [Obsolete] Adds a QRCodeBarcodeShape to the list of scanObjects as a scan command set
        /// </summary>
        [Obsolete("This method is obsolete. Use AddDynamicBarcode(QRCodeBarcodeShape barcodeShape, string variableName, SerialNumberEx serialNumberVariable) method instead.", false)]
        [SmapiCppIncluded]
        public void AddDynamicBarcodeShape(QRCodeBarcodeShape barcodeShape, string variableName, SerialNumberEx serialNumberVariable) => this.AddDynamicBarcode(barcodeShape, variableName, serialNumberVariable);

        /// <summary>
        /// Adds a QRCodeBarcodeShape to the list of scanObjects as a scan command set
        /// </summary>
        [SmapiCppIncluded]
        public void AddDynamicBarcode(QRCodeBarcodeShape barcodeShape, string variableName, SerialNumberEx serialNumberVariable)
        {
            this.SetLaserProperties(barcodeShape.LaserParameters);
            // Same order as every AddDynamic method: laser parameters, command creation, optional
            // serial variable, then the add between two resets of PropertySameAsPrevious.
            var qrCodeScanCommand = this.CreateQRCodeBarcodeScanCommand(barcodeShape, variableName);

            if (serialNumberVariable != null && serialNumberVariable.SerialNumber != null && !string.IsNullOrEmpty(serialNumberVariable.SerialNumber.Name))
            {
                qrCodeScanCommand.SerialNumberVariableName = serialNumberVariable.SerialNumber.Name;
                qrCodeScanCommand.IgnoreNewLineCharacter = serialNumberVariable.IgnoreNewLineCharacter;
            }

            this.PropertySameAsPrevious = false;
            this.AddToVectorImageAndUpdateBoundingBox(qrCodeScanCommand, barcodeShape);
            this.PropertySameAsPrevious = false;
        }

        /// <summary>
        /// [Obsolete] Adds a MicroQRCodeBarcodeShape to the list of scanObjects as a scan command set
        /// </summary>
        [Obsolete("This method is obsolete. Use AddDynamicBarcode(MicroQRCodeBarcodeShape barcodeShape, string variableName) method instead.", false)]
        [SmapiCppIncluded]
        public void AddDynamicBarcodeShape(MicroQRCodeBarcodeShape barcodeShape, string variableName) => this.AddDynamicBarcode(barcodeShape, variableName);

        /// <summary>
        /// Adds a MicroQRCodeBarcodeShape to the list of scanObjects as a scan command set
        /// </summary>
        [SmapiCppIncluded]
        public void AddDynamicBarcode(MicroQRCodeBarcodeShape barcodeShape, string variableName)
        {
            this.SetLaserProperties(barcodeShape.LaserParameters);
            // Micro QR has its own builder and command type, though the fields it copies match the
            // QR builder's one for one.
            var microQrCodeScanCommand = this.CreateMicroQRCodeBarcodeScanCommand(barcodeShape, variableName);
            this.PropertySameAsPrevious = false;
            this.AddToVectorImageAndUpdateBoundingBox(microQrCodeScanCommand, barcodeShape);
            this.PropertySameAsPrevious = false;
        }

        /// <summary>
        /// [Obsolete] Adds a MicroQRCodeBarcodeShape to the list of scanObjects as a scan command set
        /// </summary>
        [Obsolete("This method is obsolete. Use AddDynamicBarcode(MicroQRCodeBarcodeShape barcodeShape, string variableName, SerialNumberEx serialNumberVariable) method instead.", false)]
        [SmapiCppIncluded]
        public void AddDynamicBarcodeShape(MicroQRCodeBarcodeShape barcodeShape, string variableName, SerialNumberEx serialNumberVariable) => this.AddDynamicBarcode(barcodeShape, variableName, serialNumberVariable);

        /// <summary>
        /// Adds a MicroQRCodeBarcodeShape to the list of scanObjects as a scan command set
        /// </summary>
        [SmapiCppIncluded]
        public void AddDynamicBarcode(MicroQRCodeBarcodeShape barcodeShape, string variableName, SerialNumberEx serialNumberVariable)
        {
            this.SetLaserProperties(barcodeShape.LaserParameters);
            // Serial-number handling is the same as in the other overloads: the name must be
            // non-empty, or the command keeps no serial variable.
            var microQrCodeScanCommand = this.CreateMicroQRCodeBarcodeScanCommand(barcodeShape, variableName);

            if (serialNumberVariable != null && serialNumberVariable.SerialNumber != null && !string.IsNullOrEmpty(serialNumberVariable.SerialNumber.Name))
            {
                microQrCodeScanCommand.SerialNumberVariableName = serialNumberVariable.SerialNumber.Name;
                microQrCodeScanCommand.IgnoreNewLineCharacter = serialNumberVariable.IgnoreNewLineCharacter;
            }

            this.PropertySameAsPrevious = false;
            this.AddToVectorImageAndUpdateBoundingBox(microQrCodeScanCommand, barcodeShape);
            this.PropertySameAsPrevious = false;
        }

        /// <summary>
        /// [Obsolete] Adds a PdfBarcodeShape to the list of scanObjects as a scan command set
        /// </summary>
        [Obsolete("This method is obsolete. Use AddDynamicBarcode(PdfBarcodeShape barcodeShape, string variableName) method instead.", false)]
        [SmapiCppIncluded]
        public void AddDynamicBarcodeShape(PdfBarcodeShape barcodeShape, string variableName) => this.AddDynamicBarcode(barcodeShape, variableName);

        /// <summary>
        /// Adds a PdfBarcodeShape to the list of scanObjects as a scan command set
        /// </summary>
        [SmapiCppIncluded]
        public void AddDynamicBarcode(PdfBarcodeShape barcodeShape, string variableName)
        {
            this.SetLaserProperties(barcodeShape.LaserParameters);
            // The PDF builder copies a width as well as a height, unlike the QR and Data Matrix
            // builders.
            var pdfScanCommand = this.CreatePdf417BarcodeScanCommand(barcodeShape, variableName);
            this.PropertySameAsPrevious = false;
            this.AddToVectorImageAndUpdateBoundingBox(pdfScanCommand, barcodeShape);
            this.PropertySameAsPrevious = false;
        }

        /// <summary>
        /// [Obsolete] Adds a PdfBarcodeShape to the list of scanObjects as a scan command set
        /// </summary>
        [Obsolete("This method is obsolete. Use AddDynamicBarcode(PdfBarcodeShape barcodeShape, string variableName, SerialNumberEx serialNumberVariable) method instead.", false)]
        [SmapiCppIncluded]
        public void AddDynamicBarcodeShape(PdfBarcodeShape barcodeShape, string variableName, SerialNumberEx serialNumberVariable) => this.AddDynamicBarcode(barcodeShape, variableName, serialNumberVariable);

        /// <summary>
        /// Adds a PdfBarcodeShape to the list of scanObjects as a scan command set
        /// </summary>
        [SmapiCppIncluded]
        public void AddDynamicBarcode(PdfBarcodeShape barcodeShape, string variableName, SerialNumberEx serialNumberVariable)
        {
            this.SetLaserProperties(barcodeShape.LaserParameters);
            // The serial check is done after the command is built, so the builder never sees the
            // serial variable.
            var pdfScanCommand = this.CreatePdf417BarcodeScanCommand(barcodeShape, variableName);
            if (serialNumberVariable != null && serialNumberVariable.SerialNumber != null && !string.IsNullOrEmpty(serialNumberVariable.SerialNumber.Name))
            {
                pdfScanCommand.SerialNumberVariableName = serialNumberVariable.SerialNumber.Name;
                pdfScanCommand.IgnoreNewLineCharacter = serialNumberVariable.IgnoreNewLineCharacter;
            }

            this.PropertySameAsPrevious = false;
            this.AddToVectorImageAndUpdateBoundingBox(pdfScanCommand, barcodeShape);
            this.PropertySameAsPrevious = false;
        }

        /// <summary>
        /// [Obsolete] Adds a MacroPdfBarcodeShape to the list of scanObjects as a scan command set
        /// </summary>
        [Obsolete("This method is obsolete. Use AddDynamicBarcode(MacroPdfBarcodeShape barcodeShape, string variableName) method instead.", false)]
        [SmapiCppIncluded]
        public void AddDynamicBarcodeShape(MacroPdfBarcodeShape barcodeShape, string variableName) => this.AddDynamicBarcode(barcodeShape, variableName);

        /// <summary>
        /// Adds a MacroPdfBarcodeShape to the list of scanObjects as a scan command set
        /// </summary>
        [SmapiCppIncluded]
        public void AddDynamicBarcode(MacroPdfBarcodeShape barcodeShape, string variableName)
        {
            this.SetLaserProperties(barcodeShape.LaserParameters);
            // Macro PDF uses a separate command type, and its builder copies the same fields as
            // the PDF builder.
            var macroPdfScanCommand = this.CreateMacroPdf417BarcodeScanCommand(barcodeShape, variableName);
            this.PropertySameAsPrevious = false;
            this.AddToVectorImageAndUpdateBoundingBox(macroPdfScanCommand, barcodeShape);
            this.PropertySameAsPrevious = false;
        }

        /// <summary>
        /// [Obsolete] Adds a MacroPdfBarcodeShape to the list of scanObjects as a scan command set
        /// </summary>
        [Obsolete("This method is obsolete. Use AddDynamicBarcode(MacroPdfBarcodeShape barcodeShape, string variableName, SerialNumberEx serialNumberVariable) method instead.", false)]
        [SmapiCppIncluded]
        public void AddDynamicBarcodeShape(MacroPdfBarcodeShape barcodeShape, string variableName, SerialNumberEx serialNumberVariable) => this.AddDynamicBarcode(barcodeShape, variableName, serialNumberVariable);

        /// <summary>
        /// Adds a MacroPdfBarcodeShape to the list of scanObjects as a scan command set
        /// </summary>
        [SmapiCppIncluded]
        public void AddDynamicBarcode(MacroPdfBarcodeShape barcodeShape, string variableName, SerialNumberEx serialNumberVariable)
        {
            this.SetLaserProperties(barcodeShape.LaserParameters);
            // The same Macro PDF command, with the optional serial variable attached before it is
            // added.
            var macroPdfScanCommand = this.CreateMacroPdf417BarcodeScanCommand(barcodeShape, variableName);
            if (serialNumberVariable != null && serialNumberVariable.SerialNumber != null && !string.IsNullOrEmpty(serialNumberVariable.SerialNumber.Name))
            {
                macroPdfScanCommand.SerialNumberVariableName = serialNumberVariable.SerialNumber.Name;
                macroPdfScanCommand.IgnoreNewLineCharacter = serialNumberVariable.IgnoreNewLineCharacter;
            }

            this.PropertySameAsPrevious = false;
            this.AddToVectorImageAndUpdateBoundingBox(macroPdfScanCommand, barcodeShape);
            this.PropertySameAsPrevious = false;
        }

        /// <summary>
        /// [Obsolete] Adds a DynamicArcTextShapeObject to the list of scanObjects as a scan command set
        /// </summary>
        [Obsolete("This method is obsolete. Use AddDynamicArcText(DynamicArcTextShape shape) method instead.", false)]
        [SmapiCppIncluded]
        public void AddDynamicArcTextShape(DynamicArcTextShape shape) => this.AddDynamicArcText(shape);

        /// <summary>
        /// Adds a DynamicArcTextShapeObject to the list of scanObjects as a scan command set
        /// </summary>
        [SmapiCppIncluded]
        public void AddDynamicArcText(DynamicArcTextShape shape)
        {
            this.SetLaserProperties(shape.LaserParameters);
            // Arc text gets its variable name from the shape itself, because this overload takes
            // no variableName argument.
            var dynamicArcTextScanCommand = this.CreateDynamicArcTextScanCommand(shape);
            this.PropertySameAsPrevious = false;
            this.AddToVectorImageAndUpdateBoundingBox(dynamicArcTextScanCommand, shape);
            this.PropertySameAsPrevious = false;
        }

        /// <summary>
        /// [Obsolete] Adds a DynamicArcTextShapeObject to the list of scanObjects as a scan command set
        /// </summary>
        [Obsolete("This method is obsolete. Use AddDynamicArcText(DynamicArcTextShape shape, SerialNumberEx serialNumberVariable) method instead.", false)]
        [SmapiCppIncluded]
        public void AddDynamicArcTextShape(DynamicArcTextShape shape, SerialNumberEx serialNumberVariable) => this.AddDynamicArcText(shape, serialNumberVariable);

        /// <summary>
        /// Adds a DynamicArcTextShapeObject to the list of scanObjects as a scan command set
        /// </summary>
        [SmapiCppIncluded]
        public void AddDynamicArcText(DynamicArcTextShape shape, SerialNumberEx serialNumberVariable)
        {
            this.SetLaserProperties(shape.LaserParameters);
            // The serial name and the newline flag are set on the arc text command only when the
            // SerialNumberEx passes all three checks.
            var dynamicArcTextScanCommand = this.CreateDynamicArcTextScanCommand(shape);
            if (serialNumberVariable != null && serialNumberVariable.SerialNumber != null && !string.IsNullOrEmpty(serialNumberVariable.SerialNumber.Name))
            {
                dynamicArcTextScanCommand.SerialNumberVariableName = serialNumberVariable.SerialNumber.Name;
                dynamicArcTextScanCommand.IgnoreNewLineCharacter = serialNumberVariable.IgnoreNewLineCharacter;
            }

            this.PropertySameAsPrevious = false;
            this.AddToVectorImageAndUpdateBoundingBox(dynamicArcTextScanCommand, shape);
            this.PropertySameAsPrevious = false;
        }

        /// <summary>
        /// [Obsolete] Adds a RasterImageShape to the list of scanObjects as a scan command set
        /// </summary>
        [Obsolete("This method is obsolete. Use AddDynamicRasterImage(RasterImageShape shape) method instead.", false)]
        [SmapiCppIncluded]
        public void AddDynamicRasterImageShape(RasterImageShape shape) => this.AddDynamicRasterImage(shape);

        /// <summary>
        /// Adds a RasterImageShape to the list of scanObjects as a scan command set
        /// </summary>
        [SmapiCppIncluded]
        public void AddDynamicRasterImage(RasterImageShape shape)
        {
            this.SetLaserProperties(shape.LaserParameters);
            // The raster command is filled field by field here, not by a private builder. The only
            // value that is computed instead of copied is the lead pixel color, which comes from
            // ScanShapeSupporter.
            var dynamicRasterImageScanCommand = new DynamicRasterImageScanCommand();
            dynamicRasterImageScanCommand.Angle = shape.Angle;
            dynamicRasterImageScanCommand.DotsPerUnitLengthHorizontal = shape.DotsPerUnitLengthHorizontal;
            dynamicRasterImageScanCommand.DotsPerUnitLengthVertical = shape.DotsPerUnitLengthVertical;
            dynamicRasterImageScanCommand.EnableNonProgressiveMode = shape.EnableNonProgressiveMode;
            dynamicRasterImageScanCommand.FunctionName = shape.FunctionName;
            dynamicRasterImageScanCommand.Height = shape.Height;
            dynamicRasterImageScanCommand.LaserOffDelay = shape.LaserOffDelay;
            dynamicRasterImageScanCommand.LaserOnTime = shape.LaserOnTime;
            dynamicRasterImageScanCommand.LeadIn = shape.LeadIn;
            dynamicRasterImageScanCommand.LeadOut = shape.LeadOut;
            dynamicRasterImageScanCommand.LeadPixelsColor = ScanShapeSupporter.GetLeadPixelsColorOfRasterImageShape(shape);
            dynamicRasterImageScanCommand.LineCount = shape.LineCount;
            dynamicRasterImageScanCommand.Location = shape.Location;
            dynamicRasterImageScanCommand.PixelModulation = shape.PixelModulation;
            dynamicRasterImageScanCommand.PixelScanningDirection = shape.PixelScanningDirection;
            dynamicRasterImageScanCommand.Port = shape.Port;
            dynamicRasterImageScanCommand.PulsePeriod = shape.PulsePeriod;
            dynamicRasterImageScanCommand.RasterLineOffsetX = shape.RasterLineOffsetX;
            dynamicRasterImageScanCommand.RasterLineOffsetY = shape.RasterLineOffsetY;
            dynamicRasterImageScanCommand.RasterScanningDirection = shape.RasterScanningDirection;
            dynamicRasterImageScanCommand.SettlingTime = shape.SettlingTime;
            dynamicRasterImageScanCommand.Width = shape.Width;
            dynamicRasterImageScanCommand.RawImageData = shape.RawImageData;
            // The ImageMagick image is cloned, so later changes to the shape's image do not change
            // the command's copy. MagickImageData must be non-null here, or the Clone call throws.
            dynamicRasterImageScanCommand.MagickImageData = (ImageMagick.MagickImage)shape.MagickImageData.Clone();
            // The energy profile is moved across through the shape's getter and the command's
            // setter, not through a property assignment.
            dynamicRasterImageScanCommand.SetEnergyProfile(shape.GetEnergyProfile());
            dynamicRasterImageScanCommand.VariableName = shape.VariableName;
            // Every raster command created here starts with no skipping color ranges, whatever the
            // command's constructor may have put there.
            dynamicRasterImageScanCommand.SkippingColorRanges.Clear();
            this.PropertySameAsPrevious = false;
            this.AddToVectorImageAndUpdateBoundingBox(dynamicRasterImageScanCommand, shape);
            this.PropertySameAsPrevious = false;
        }

        /// <summary>
        /// Creates a scanning image to be used with Scan Processor Component
        /// </summary>
        internal ScanningImage CreateScanningImage()
        {
            // Pairs the command sets with the name and the three flags, then adds the metadata,
            // the bounding box and the processed-image flag. The layer list is not passed.
            var distanceUnit = this.DistanceUnit;
            var scanningImage = new ScanningImage(
                this.name,
                this.ScanCommandSets,
                distanceUnit,
                this.VariablePolyDelayEnabled,
                this.IsStreamed,
                this.SkyWritingEnabled);
            // The MetaData property on ScanningImage is non-public, so it is set by reflection. If
            // that property were renamed or made static, GetProperty would return null and this
            // line would throw NullReferenceException at runtime instead of failing to compile.
            scanningImage.GetType().GetProperty("MetaData", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).SetValue(scanningImage, this.metaData, null);
            // ImageBoundingBox must be non-null here, because its corners are read directly. Its
            // corners are copied point by point. For example, a box from (0,0) to (40,25) becomes
            // LowerLeftPoint (0,0) and UpperRightPoint (40,25) on the new rectangle.
            var ixtadorBoundingBox = new IxtadorRectangle();
            ixtadorBoundingBox.LowerLeftPoint = new Ixtador.Framework.Shapes.IxtadorPoint(this.ImageBoundingBox.LowerLeftPoint.X, this.ImageBoundingBox.LowerLeftPoint.Y);
            ixtadorBoundingBox.UpperRightPoint = new Ixtador.Framework.Shapes.IxtadorPoint(this.ImageBoundingBox.UpperRightPoint.X, this.ImageBoundingBox.UpperRightPoint.Y);
            scanningImage.BoundingBox = ixtadorBoundingBox;
            scanningImage.IsProcessedImage = this.isProcessedImage;
            return scanningImage;
        }

        /// <summary>
        /// Calculates and returns the total cycle time.
        /// </summary>
        [SmapiCppIgnored]
        [Obsolete("This method is obsolete. Use ScanDocument's GetEstimatedCycleTime method instead.")]
        public float GetTotalCycleTime()
        {
            // Gives the same result as GetEstimatedCycleTime for the same state, since both make
            // the identical CalculateCycleTime call. Neither builds commands from the layers, so
            // with no command sets they measure an empty set.
            return CycleTimeEstimator.CalculateCycleTime(this.DistanceUnit, this.ScanCommandSets, this.laserVariables, this.variablePolyDelayEnabled);
        }

        /// <summary>
        /// Calculates and returns approximate estimated cycle time (tiny interpolation and min controller time impacts for some machines are not considered).
        /// </summary>
        [Obsolete("This method is obsolete. Use ScanDocument's GetEstimatedCycleTime method instead.")]
        [SmapiCppIgnored]
        public float GetEstimatedCycleTime()
        {
            return CycleTimeEstimator.CalculateCycleTime(this.DistanceUnit, this.ScanCommandSets, this.laserVariables, this.variablePolyDelayEnabled);
        }

        internal float GetEstimatedCycleTimeOfVectorImage()
        {
            var estimatedCycleTime = 0.0f;
            // When command sets exist, they are measured directly. Otherwise the shapes are
            // converted on a clone, so this image's own command sets stay empty.
            if (this.ScanCommandSets.Count > 0)
            {
                estimatedCycleTime = CycleTimeEstimator.CalculateCycleTime(this.DistanceUnit, this.ScanCommandSets, this.laserVariables, this.variablePolyDelayEnabled);
            }
            else
            {
                // The clone has a copy of every layer. Shapes are read from this image's layers
                // and added to the clone, in layer order and then shape order.
                var vectorImage = this.Clone();
                foreach (var scanLayer in this.LayerList)
                {
                    foreach (var shape in scanLayer.ShapeList)
                    {
                        ScanDocumentHelper.AddShapeToVectorImage(shape, vectorImage);
                    }
                }

                // The recursive call is made only if adding the shapes produced at least one
                // command set, so it reaches the first branch. If none was produced, the estimate
                // stays 0.
                estimatedCycleTime = vectorImage.ScanCommandSets.Count > 0 ? vectorImage.GetEstimatedCycleTimeOfVectorImage() : 0.0f;
            }

            return estimatedCycleTime;
        }

        /// <summary>
        /// Sets LaserPowerPercentage.
        /// </summary>
        [SmapiCppIncluded]
        public void SetLaserPowerPercentage(float laserPowerPercentage)
        {
            // When no property variable name is set, the value is written only if it differs. For
            // example, with power at 50, calling with 50 does nothing, and calling with 60 runs
            // ModifyLaserProperties, clears PropertySameAsPrevious and writes 60. When a name is
            // set, the write always happens and the name is cleared.
            if (string.IsNullOrEmpty(this.LaserProperties.Name))
            {
                if (this.LaserProperties.MarkingPowerPercentage != laserPowerPercentage)
                {
                    // ModifyLaserProperties runs before the field is written, so it sees the
                    // properties as they were before this change.
                    this.ModifyLaserProperties();
                    this.PropertySameAsPrevious = false;
                    this.LaserProperties.MarkingPowerPercentage = laserPowerPercentage;
                }
            }
            else
            {
                this.ModifyLaserProperties();
                this.PropertySameAsPrevious = false;
                this.LaserProperties.MarkingPowerPercentage = laserPowerPercentage;
                this.LaserProperties.Name = string.Empty;
            }
        }

        /// <summary>
        ///     Sets MarkSpeed.
        /// </summary>
        [SmapiCppIncluded]
        public void SetMarkSpeed(float markingSpeed)
        {
            // Marking speed follows the shared setter pattern. The float comparison is exact, so
            // 1000.0001 against 1000 counts as a change.
            if (string.IsNullOrEmpty(this.LaserProperties.Name))
            {
                if (this.LaserProperties.MarkingSpeed != markingSpeed)
                {
                    this.ModifyLaserProperties();
                    this.PropertySameAsPrevious = false;
                    this.LaserProperties.MarkingSpeed = markingSpeed;
                }
            }
            else
            {
                this.ModifyLaserProperties();
                this.PropertySameAsPrevious = false;
                this.LaserProperties.MarkingSpeed = markingSpeed;
                this.LaserProperties.Name = string.Empty;
            }
        }

        /// <summary>
        /// Sets JumpSpeed.
        /// </summary>
        [SmapiCppIncluded]
        public void SetJumpSpeed(float jumpSpeed)
        {
            // Jump speed, same pattern. A named variable is dropped even when the speed passed in
            // equals the current one.
            if (string.IsNullOrEmpty(this.LaserProperties.Name))
            {
                if (this.LaserProperties.JumpSpeed != jumpSpeed)
                {
                    this.ModifyLaserProperties();
                    this.PropertySameAsPrevious = false;
                    this.LaserProperties.JumpSpeed = jumpSpeed;
                }
            }
            else
            {
                this.ModifyLaserProperties();
                this.PropertySameAsPrevious = false;
                this.LaserProperties.JumpSpeed = jumpSpeed;
                this.LaserProperties.Name = string.Empty;
            }
        }

        /// <summary>
        ///     Sets JumpDelay.
        /// </summary>
        [SmapiCppIncluded]
        public void SetJumpDelay(int jumpDelay)
        {
            // Integer jump delay. Equal values with no variable name leave PropertySameAsPrevious
            // untouched.
            if (string.IsNullOrEmpty(this.LaserProperties.Name))
            {
                if (this.LaserProperties.JumpDelay != jumpDelay)
                {
                    this.ModifyLaserProperties();
                    this.PropertySameAsPrevious = false;
                    this.LaserProperties.JumpDelay = jumpDelay;
                }
            }
            else
            {
                this.ModifyLaserProperties();
                this.PropertySameAsPrevious = false;
                this.LaserProperties.JumpDelay = jumpDelay;
                this.LaserProperties.Name = string.Empty;
            }
        }

        /// <summary>
        /// Sets LaserOnDelay.
        /// </summary>
        [SmapiCppIncluded]
        public void SetLaserOnDelay(int laserOnDelay)
        {
            // Laser-on delay uses the same unnamed-compare, named-always-write split as the other
            // setters.
            if (string.IsNullOrEmpty(this.LaserProperties.Name))
            {
                if (this.LaserProperties.LaserOnDelay != laserOnDelay)
                {
                    this.ModifyLaserProperties();
                    this.PropertySameAsPrevious = false;
                    this.LaserProperties.LaserOnDelay = laserOnDelay;
                }
            }
            else
            {
                this.ModifyLaserProperties();
                this.PropertySameAsPrevious = false;
                this.LaserProperties.LaserOnDelay = laserOnDelay;
                this.LaserProperties.Name = string.Empty;
            }
        }

        /// <summary>
        ///     Sets LaserOffDelay.
        /// </summary>
        [SmapiCppIncluded]
        public void SetLaserOffDelay(int laserOffDelay)
        {
            // Laser-off delay, same pattern. Clearing Name in the named branch means later setters
            // take the compare-first branch.
            if (string.IsNullOrEmpty(this.LaserProperties.Name))
            {
                if (this.LaserProperties.LaserOffDelay != laserOffDelay)
                {
                    this.ModifyLaserProperties();
                    this.PropertySameAsPrevious = false;
                    this.LaserProperties.LaserOffDelay = laserOffDelay;
                }
            }
            else
            {
                this.ModifyLaserProperties();
                this.PropertySameAsPrevious = false;
                this.LaserProperties.LaserOffDelay = laserOffDelay;
                this.LaserProperties.Name = string.Empty;
            }
        }

        /// <summary>
        ///     Sets MarkDelay.
        /// </summary>
        [SmapiCppIncluded]
        public void SetMarkDelay(int markDelay)
        {
            // Mark delay follows the same rules as the other single-value setters.
            if (string.IsNullOrEmpty(this.LaserProperties.Name))
            {
                if (this.LaserProperties.MarkDelay != markDelay)
                {
                    this.ModifyLaserProperties();
                    this.PropertySameAsPrevious = false;
                    this.LaserProperties.MarkDelay = markDelay;
                }
            }
            else
            {
                this.ModifyLaserProperties();
                this.PropertySameAsPrevious = false;
                this.LaserProperties.MarkDelay = markDelay;
                this.LaserProperties.Name = string.Empty;
            }
        }

        /// <summary>
        ///     Sets PolyDelay.
        /// </summary>
        [SmapiCppIncluded]
        public void SetPolyDelay(int polyDelay)
        {
            // Poly delay is stored in LaserProperties and is separate from the
            // VariablePolyDelayEnabled flag on the image.
            if (string.IsNullOrEmpty(this.LaserProperties.Name))
            {
                if (this.LaserProperties.PolyDelay != polyDelay)
                {
                    this.ModifyLaserProperties();
                    this.PropertySameAsPrevious = false;
                    this.LaserProperties.PolyDelay = polyDelay;
                }
            }
            else
            {
                this.ModifyLaserProperties();
                this.PropertySameAsPrevious = false;
                this.LaserProperties.PolyDelay = polyDelay;
                this.LaserProperties.Name = string.Empty;
            }
        }

        /// <summary>
        /// Sets RepeatCount.
        /// </summary>
        [SmapiCppIncluded]
        public void SetRepeatCount(int repeatCount)
        {
            // The unnamed branch works like the other setters. The named branch writes the count
            // but, unlike them, keeps LaserProperties.Name, so it still holds the variable name
            // afterwards.
            if (string.IsNullOrEmpty(this.LaserProperties.Name))
            {
                if (this.LaserProperties.RepeatCount != repeatCount)
                {
                    this.ModifyLaserProperties();
                    this.PropertySameAsPrevious = false;
                    this.LaserProperties.RepeatCount = repeatCount;
                }
            }
            else
            {
                this.ModifyLaserProperties();
                this.PropertySameAsPrevious = false;
                this.LaserProperties.RepeatCount = repeatCount;
            }
        }

        /// <summary>
        /// [Obsolete] Sets PipelineDelay.
        /// </summary>
        [SmapiCppIgnored]
        [Obsolete("This method is obsolete. Use SetPipelineDelay(float pipelineDelay) method instead.", false)]
        public void SetPipelineDelay(int pipelineDelay)
        {
            // The integer overload behaves exactly like the float overload below. It compares and
            // writes the same PipelineDelay property.
            if (string.IsNullOrEmpty(this.LaserProperties.Name))
            {
                if (this.LaserProperties.PipelineDelay != pipelineDelay)
                {
                    this.ModifyLaserProperties();
                    this.PropertySameAsPrevious = false;
                    this.LaserProperties.PipelineDelay = pipelineDelay;
                }
            }
            else
            {
                this.ModifyLaserProperties();
                this.PropertySameAsPrevious = false;
                this.LaserProperties.PipelineDelay = pipelineDelay;
                this.LaserProperties.Name = string.Empty;
            }
        }

        /// <summary>
        /// Sets PipelineDelay.
        /// </summary>
        [SmapiCppIncluded]
        public void SetPipelineDelay(float pipelineDelay)
        {
            // Pipeline delay, with an exact float comparison in the unnamed branch.
            if (string.IsNullOrEmpty(this.LaserProperties.Name))
            {
                if (this.LaserProperties.PipelineDelay != pipelineDelay)
                {
                    this.ModifyLaserProperties();
                    this.PropertySameAsPrevious = false;
                    this.LaserProperties.PipelineDelay = pipelineDelay;
                }
            }
            else
            {
                this.ModifyLaserProperties();
                this.PropertySameAsPrevious = false;
                this.LaserProperties.PipelineDelay = pipelineDelay;
                this.LaserProperties.Name = string.Empty;
            }
        }

        /// <summary>
        /// Sets wobble parameters.
        /// </summary>
        [SmapiCppIncluded]
        public void EnableWobble(float wobbleOverlapPercentage, float wobbleThickness)
        {
            // A change in either value writes both. For example, with overlap 50 and thickness
            // 0.2, calling (50, 0.3) rewrites both fields. The wobble pattern is not touched.
            if (string.IsNullOrEmpty(this.LaserProperties.Name))
            {
                if (this.LaserProperties.WobbleOverlapPercentage != wobbleOverlapPercentage || this.LaserProperties.WobbleThickness != wobbleThickness)
                {
                    this.ModifyLaserProperties();
                    this.PropertySameAsPrevious = false;
                    this.LaserProperties.WobbleOverlapPercentage = wobbleOverlapPercentage;
                    this.LaserProperties.WobbleThickness = wobbleThickness;
                }
            }
            else
            {
                this.ModifyLaserProperties();
                this.PropertySameAsPrevious = false;
                this.LaserProperties.WobbleOverlapPercentage = wobbleOverlapPercentage;
                this.LaserProperties.WobbleThickness = wobbleThickness;
                this.LaserProperties.Name = string.Empty;
            }
        }

        /// <summary>
        /// Sets wobble pattern.
        /// </summary>
        public void EnableWobble(WobblePattern wobbleData)
        {
            // Equality is decided by WobbleUtil.CompareWobblePatterns instead of reference
            // comparison. The pattern object passed in is stored as is.
            if (string.IsNullOrEmpty(this.LaserProperties.Name))
            {
                if (!WobbleUtil.CompareWobblePatterns(wobbleData, this.LaserProperties.WobblePattern))
                {
                    this.ModifyLaserProperties();
                    this.PropertySameAsPrevious = false;
                    this.LaserProperties.WobblePattern = wobbleData;
                }
            }
            else
            {
                this.ModifyLaserProperties();
                this.PropertySameAsPrevious = false;
                this.LaserProperties.WobblePattern = wobbleData;
                this.LaserProperties.Name = string.Empty;
            }
        }

        /// <summary>
        /// Disables the wobble.
        /// </summary>
        [SmapiCppIncluded]
        public void DisableWobble()
        {
            if (string.IsNullOrEmpty(this.LaserProperties.Name))
            {
                // Wobble counts as on if the thickness is not zero or a pattern is present.
                // Disabling resets only those two, so WobbleOverlapPercentage keeps its last
                // value.
                if (this.LaserProperties.WobbleThickness != 0f || this.LaserProperties.WobblePattern != null)
                {
                    this.ModifyLaserProperties();
                    this.PropertySameAsPrevious = false;
                    this.LaserProperties.WobbleThickness = 0f;
                    this.LaserProperties.WobblePattern = null;
                }
            }
            else
            {
                this.ModifyLaserProperties();
                this.PropertySameAsPrevious = false;
                this.LaserProperties.WobbleThickness = 0f;
                this.LaserProperties.WobblePattern = null;
                this.LaserProperties.Name = string.Empty;
            }
        }

        /// <summary>
        ///     Sets ModulationFrequency.
        /// </summary>
        [SmapiCppIncluded]
        public void SetModulationFrequency(float frequency)
        {
            if (string.IsNullOrEmpty(this.LaserProperties.Name))
            {
                if (this.LaserProperties.ModulationFrequency != frequency)
                {
                    this.ModifyLaserProperties();
                    this.PropertySameAsPrevious = false;
                    this.LaserProperties.ModulationFrequency = frequency;
                }
            }
            else
            {
                this.ModifyLaserProperties();
                this.PropertySameAsPrevious = false;
                this.LaserProperties.ModulationFrequency = frequency;
                this.LaserProperties.Name = string.Empty;
            }
        }

        /// <summary>
        /// Sets ChannelOneDutyCycle.
        /// </summary>
        [SmapiCppIncluded]
        public void SetChannelOneDutyCycle(float dutyCycle)
        {
            if (string.IsNullOrEmpty(this.LaserProperties.Name))
            {
                if (this.LaserProperties.ChannelOneDutyCycle != dutyCycle)
                {
                    this.ModifyLaserProperties();
                    this.PropertySameAsPrevious = false;
                    this.LaserProperties.ChannelOneDutyCycle = dutyCycle;
                }
            }
            else
            {
                this.ModifyLaserProperties();
                this.PropertySameAsPrevious = false;
                this.LaserProperties.ChannelOneDutyCycle = dutyCycle;
                this.LaserProperties.Name = string.Empty;
            }
        }

        /// <summary>
        ///  Sets ChannelTwoDutyCycle.
        /// </summary>
        [SmapiCppIncluded]
        public void SetChannelTwoDutyCycle(float dutyCycle)
        {
            if (string.IsNullOrEmpty(this.LaserProperties.Name))
            {
                if (this.LaserProperties.ChannelTwoDutyCycle != dutyCycle)
                {
                    this.ModifyLaserProperties();
                    this.PropertySameAsPrevious = false;
                    this.LaserProperties.ChannelTwoDutyCycle = dutyCycle;
                }
            }
            else
            {
                this.ModifyLaserProperties();
                this.PropertySameAsPrevious = false;
                this.LaserProperties.ChannelTwoDutyCycle = dutyCycle;
                this.LaserProperties.Name = string.Empty;
            }
        }

        /// <summary>
        ///     Sets PulseWaveform.
        /// </summary>
        [SmapiCppIncluded]
        public void SetPulseWaveform(int waveformNumber)
        {
            if (string.IsNullOrEmpty(this.LaserProperties.Name))
            {
                if (this.LaserProperties.PulseWaveform != waveformNumber)
                {
                    this.ModifyLaserProperties();
                    this.PropertySameAsPrevious = false;
                    this.LaserProperties.PulseWaveform = waveformNumber;
                }
            }
            else
            {
                this.ModifyLaserProperties();
                this.PropertySameAsPrevious = false;
                this.LaserProperties.PulseWaveform = waveformNumber;
                this.LaserProperties.Name = string.Empty;
            }
        }

        /// <summary>
        /// Sets velocity compensation mode.
        /// </summary>
        [SmapiCppIncluded]
        public void SetVelocityCompensationMode(VelocityCompensationMode velocityCompensationMode, float limit, float aggressiveness)
        {
            if (string.IsNullOrEmpty(this.LaserProperties.Name))
            {
                // A difference in any one of mode, limit or aggressiveness writes all three. For
                // example, changing only the limit still rewrites the mode and the aggressiveness
                // with the values passed in.
                if (this.LaserProperties.VelocityCompensationMode != velocityCompensationMode ||
                    this.LaserProperties.VelocityCompensationLimit != limit ||
                    this.LaserProperties.VelocityCompensationAggressiveness != aggressiveness)
                {
                    this.ModifyLaserProperties();
                    this.PropertySameAsPrevious = false;
                    this.LaserProperties.VelocityCompensationMode = velocityCompensationMode;
                    this.LaserProperties.VelocityCompensationLimit = limit;
                    this.LaserProperties.VelocityCompensationAggressiveness = aggressiveness;
                }
            }
            else
            {
                this.ModifyLaserProperties();
                this.PropertySameAsPrevious = false;
                this.LaserProperties.VelocityCompensationMode = velocityCompensationMode;
                this.LaserProperties.VelocityCompensationLimit = limit;
                this.LaserProperties.VelocityCompensationAggressiveness = aggressiveness;
                this.LaserProperties.Name = string.Empty;
            }
        }

        /// <summary>
        /// Sets MaxRadialError.
        /// </summary>
        [SmapiCppIncluded]
        public void SetMaxRadialError(float maxRadialError)
        {
            if (string.IsNullOrEmpty(this.LaserProperties.Name))
            {
                // Max radial error follows the shared pattern, with an exact float comparison.
                if (this.LaserProperties.MaxRadialError != maxRadialError)
                {
                    this.ModifyLaserProperties();
                    this.PropertySameAsPrevious = false;
                    this.LaserProperties.MaxRadialError = maxRadialError;
                }
            }
            else
            {
                this.ModifyLaserProperties();
                this.PropertySameAsPrevious = false;
                this.LaserProperties.MaxRadialError = maxRadialError;
                this.LaserProperties.Name = string.Empty;
            }
        }

        /// <summary>
        /// Sets BreakAngle.
        /// </summary>
        [SmapiCppIncluded]
        public void SetBreakAngle(float breakAngle)
        {
            if (string.IsNullOrEmpty(this.LaserProperties.Name))
            {
                // Break angle is stored as given, in the same unit as the caller's value.
                if (this.LaserProperties.BreakAngle != breakAngle)
                {
                    this.ModifyLaserProperties();
                    this.PropertySameAsPrevious = false;
                    this.LaserProperties.BreakAngle = breakAngle;
                }
            }
            else
            {
                this.ModifyLaserProperties();
                this.PropertySameAsPrevious = false;
                this.LaserProperties.BreakAngle = breakAngle;
                this.LaserProperties.Name = string.Empty;
            }
        }

        /// <summary>
        /// Sets the Laser Parameter Variable. This is the variable name retrieved via ScanLaser.SetPropertyVariable().
        /// </summary>
        [SmapiCppIncluded]
        public void SetLaserPropertyVariable(string variableName)
        {
            // The compare ignores case, so changing "P1" to "p1" does nothing. string.Compare
            // treats null as less than an empty string, so switching between null and empty still
            // counts as a change and runs ModifyLaserProperties.
            if (string.Compare(this.LaserProperties.Name, variableName, StringComparison.OrdinalIgnoreCase) != 0)
            {
                this.ModifyLaserProperties();
                this.PropertySameAsPrevious = false;
                this.LaserProperties.Name = variableName;
            }
        }

        /// <summary>
        /// Sets LaserProperties.
        /// </summary>
        [SmapiCppIncluded]
        public void SetLaserProperties(string fileName)
        {
            // If CreateLaserParameters returns null, the overload below ignores it and the current
            // properties stay as they were.
            var laserParameters = LaserParameters.CreateLaserParameters(fileName);
            this.SetLaserProperties(laserParameters);
        }

        /// <summary>
        /// Sets LaserProperties.
        /// </summary>
        [SmapiCppIncluded]
        public void SetLaserProperties(LaserParameters laserParameters)
        {
            // Null parameters are ignored without error. Before AssignLaserParameters applies them
            // to this image, the caller's object has its distance unit overwritten with this
            // image's unit.
            if (laserParameters != null)
            {
                laserParameters.SetDistanceUnit(this.DistanceUnit);
                ScanDocumentHelper.AssignLaserParameters(laserParameters, this);
            }
        }

        internal override void SetVectorImageLaserProperties(LaserParameters laserParameters)
        {
            // Lets the base class apply laser parameters through this class's public path, so the
            // unit stamping and the null check above apply here too.
            this.SetLaserProperties(laserParameters);
        }

        private void AddMetaData(string key, string value)
        {
            // Repeated keys build a comma-joined list instead of replacing the value. For example,
            // adding "x" and then "y" under one key stores "x,y". A null key throws
            // ArgumentNullException from the dictionary.
            if (this.metaData.ContainsKey(key))
            {
                this.metaData[key] = this.metaData[key] + "," + value;
            }
            else
            {
                this.metaData.Add(key, value);
            }
        }

        private DynamicTextScanCommand CreateDynamicTextScanCommand(DynamicTextShape shape)
        {
            // Copies the shape's text and font settings into a new command. The location is copied
            // into a new Point3D and the transformation matrix is cloned, so both are separate
            // objects. The hatch pattern and the reference position are assigned directly.
            var dynamicTextScanCommand = new DynamicTextScanCommand()
            {
                DefaultText = shape.Text,
                FontName = shape.FontName,
                InterCharacterGap = shape.CharacterGap,
                EvaluateVariableTags = shape.EvaluateVariableTags,
                Location = new Point3D(shape.Location.X, shape.Location.Y, shape.Location.Z),
                RotationAngle = shape.Angle,
                ScaleX = shape.ScaleX,
                ScaleY = shape.ScaleY,
                TextHeight = shape.Height,
                VariableName = shape.VariableName,
                DotDurationInMicroseconds = shape.DotDurationInMicroseconds,
                MarkingOrder = shape.MarkingOrder,
                HatchPattern = shape.HatchPattern,
                ReferencePosition = shape.ReferencePosition,
                TransformationMatrix = shape.TransformationMatrix.Clone(),
                IsPrimitiveLineHatchPatternSet = shape.IsPrimitiveLineHatchPatternSet,
            };
            // The additional hatch patterns are added after the initializer through AddPatterns,
            // not through a property.
            dynamicTextScanCommand.AddPatterns(shape.HatchPatternList);

            dynamicTextScanCommand.TextBoxHeight = shape.TextBoxHeight;
            dynamicTextScanCommand.TextBoxWidth = shape.TextBoxWidth;
            dynamicTextScanCommand.TextBoxLocation = shape.TextBoxLocation;
            // Both alignment enums are cast by numeric value, so the shape's alignment members and
            // the SInf alignment members must line up value for value.
            dynamicTextScanCommand.TextHorizontalAlign = (SInfTextHorizontalAlign)shape.TextHorizontalAlign;
            dynamicTextScanCommand.TextVerticalAlign = (SInfTextVerticalAlign)shape.TextVerticalAlign;

            return dynamicTextScanCommand;
        }

        private WelveVex.ScanDevice.ScanInterface.Command.LinearBarcodeScanCommand CreateLinearBarcodeScanCommand(LinearBarcodeShape linearBarcodeShape, string variableName)
        {
            // The shape's barcode hatch pattern is converted to the scan-interface type, while the
            // variable name comes from the argument, not the shape.
            var linearBarcodeScanCommand = new WelveVex.ScanDevice.ScanInterface.Command.LinearBarcodeScanCommand()
            {
                Text = linearBarcodeShape.Text,
                BarcodeType = linearBarcodeShape.BarcodeType,
                HatchPattern = this.CreateScanInterfaceHatchPattern(linearBarcodeShape.HatchPattern),
                Height = linearBarcodeShape.Height,
                InvertImage = linearBarcodeShape.InvertImage,
                QuietZone = linearBarcodeShape.QuietZone,
                Angle = linearBarcodeShape.Angle,
                VariableName = variableName,
                PrintRatio = linearBarcodeShape.PrintRatio,
                Width = linearBarcodeShape.Width,
                Location = new Point3D(linearBarcodeShape.Location.X, linearBarcodeShape.Location.Y, linearBarcodeShape.Location.Z),
                MarkingOrder = linearBarcodeShape.MarkingOrder,
                HumanReadableData = linearBarcodeShape.HumanReadableData,
            };

            // Only the file name of the human-readable font is kept. For example, "fonts/Sans.ttf"
            // becomes "Sans.ttf". The font is therefore looked up by name, not by the original
            // path.
            var fontFileName = Path.GetFileName(linearBarcodeShape.HumanReadableData.FontName);
            linearBarcodeScanCommand.HumanReadableData.FontName = fontFileName;
            return linearBarcodeScanCommand;
        }

        private DataMatrixBarcodeScanCommand CreateDataMatrixBarcodeScanCommand(DataMatrixBarcodeShape barcodeShape, string variableName)
        {
            // Copies the Data Matrix format, size, auto-expand and hatching directions. Location
            // becomes a new Point3D. IsSemiT70516Type is left at its default.
            var dataMatrixScanCommand = new DataMatrixBarcodeScanCommand()
            {
                Text = barcodeShape.Text,
                DataMatrixFormat = barcodeShape.DataMatrixFormat,
                HatchPattern = this.CreateScanInterfaceHatchPattern(barcodeShape.HatchPattern),
                Height = barcodeShape.Height,
                InvertImage = barcodeShape.InvertImage,
                DataMatrixSize = barcodeShape.DataMatrixSize,
                Angle = barcodeShape.Angle,
                VariableName = variableName,
                AutoExpand = barcodeShape.AutoExpand,
                QuietZone = barcodeShape.QuietZone,
                MarkingOrder = barcodeShape.MarkingOrder,
                HatchingDirection = barcodeShape.HatchingDirection,
                HatchLineDirection = barcodeShape.HatchLineDirection,
                Location = new Point3D(barcodeShape.Location.X, barcodeShape.Location.Y, barcodeShape.Location.Z),
              };
            return dataMatrixScanCommand;
        }

        private DataMatrixBarcodeScanCommand CreateDataMatrixBarcodeScanCommand(SemiT70516BarcodeShape barcodeShape, string variableName)
        {
            // Same mapping as the Data Matrix builder above. The only difference is
            // IsSemiT70516Type set to true, which is what tells the two kinds of command apart.
            var dataMatrixScanCommand = new DataMatrixBarcodeScanCommand()
            {
                Text = barcodeShape.Text,
                DataMatrixFormat = barcodeShape.DataMatrixFormat,
                HatchPattern = this.CreateScanInterfaceHatchPattern(barcodeShape.HatchPattern),
                Height = barcodeShape.Height,
                InvertImage = barcodeShape.InvertImage,
                DataMatrixSize = barcodeShape.DataMatrixSize,
                Angle = barcodeShape.Angle,
                VariableName = variableName,
                AutoExpand = barcodeShape.AutoExpand,
                QuietZone = barcodeShape.QuietZone,
                MarkingOrder = barcodeShape.MarkingOrder,
                HatchingDirection = barcodeShape.HatchingDirection,
                HatchLineDirection = barcodeShape.HatchLineDirection,
                IsSemiT70516Type = true,
                Location = new Point3D(barcodeShape.Location.X, barcodeShape.Location.Y, barcodeShape.Location.Z),
            };
            return dataMatrixScanCommand;
        }

        private QRCodeBarcodeScanCommand CreateQRCodeBarcodeScanCommand(QRCodeBarcodeShape barcodeShape, string variableName)
        {
            // The shape's EncodingMode and MaskPattern are stored as the command's Mode and Mask.
            // Hatch pattern conversion follows the same switch as the other barcodes.
            var qrCodeScanCommand = new QRCodeBarcodeScanCommand()
            {
                Text = barcodeShape.Text,
                ErrorCorrectionLevel = barcodeShape.ErrorCorrectionLevel,
                CodeSize = barcodeShape.CodeSize,
                Mode = barcodeShape.EncodingMode,
                Mask = barcodeShape.MaskPattern,
                HatchPattern = this.CreateScanInterfaceHatchPattern(barcodeShape.HatchPattern),
                Height = barcodeShape.Height,
                InvertImage = barcodeShape.InvertImage,
                Angle = barcodeShape.Angle,
                VariableName = variableName,
                QuietZone = barcodeShape.QuietZone,
                AutoExpand = barcodeShape.AutoExpand,
                MarkingOrder = barcodeShape.MarkingOrder,
                HatchingDirection = barcodeShape.HatchingDirection,
                HatchLineDirection = barcodeShape.HatchLineDirection,
                Location = new Point3D(barcodeShape.Location.X, barcodeShape.Location.Y, barcodeShape.Location.Z),
              };
            return qrCodeScanCommand;
        }

        private WelveVex.ScanDevice.ScanInterface.Command.MicroQRCodeBarcodeScanCommand CreateMicroQRCodeBarcodeScanCommand(MicroQRCodeBarcodeShape barcodeShape, string variableName)
        {
            // The same field mapping as the QR builder, but on the Micro QR command type.
            var microQRCodeScanCommand = new WelveVex.ScanDevice.ScanInterface.Command.MicroQRCodeBarcodeScanCommand()
            {
                Text = barcodeShape.Text,
                ErrorCorrectionLevel = barcodeShape.ErrorCorrectionLevel,
                CodeSize = barcodeShape.CodeSize,
                Mode = barcodeShape.EncodingMode,
                Mask = barcodeShape.MaskPattern,
                HatchPattern = this.CreateScanInterfaceHatchPattern(barcodeShape.HatchPattern),
                Height = barcodeShape.Height,
                InvertImage = barcodeShape.InvertImage,
                Angle = barcodeShape.Angle,
                VariableName = variableName,
                QuietZone = barcodeShape.QuietZone,
                AutoExpand = barcodeShape.AutoExpand,
                MarkingOrder = barcodeShape.MarkingOrder,
                HatchingDirection = barcodeShape.HatchingDirection,
                HatchLineDirection = barcodeShape.HatchLineDirection,
                Location = new Point3D(barcodeShape.Location.X, barcodeShape.Location.Y, barcodeShape.Location.Z),
            };
            return microQRCodeScanCommand;
        }

        private Pdf417BarcodeScanCommand CreatePdf417BarcodeScanCommand(PdfBarcodeShape barcodeShape, string variableName)
        {
            // The shape's CompactMode becomes CompactionMode. The row and column counts are copied
            // unchanged.
            var pdfScanCommand = new Pdf417BarcodeScanCommand()
            {
                Text = barcodeShape.Text,
                ErrorCorrectionLevel = barcodeShape.ErrorCorrectionLevel,
                CompactionMode = barcodeShape.CompactMode,
                NumberOfRows = barcodeShape.NumberOfRows,
                NumberOfColumns = barcodeShape.NumberOfColumns,
                HatchPattern = this.CreateScanInterfaceHatchPattern(barcodeShape.HatchPattern),
                Height = barcodeShape.Height,
                Width = barcodeShape.Width,
                InvertImage = barcodeShape.InvertImage,
                Angle = barcodeShape.Angle,
                VariableName = variableName,
                QuietZone = barcodeShape.QuietZone,
                AutoExpand = barcodeShape.AutoExpand,
                MarkingOrder = barcodeShape.MarkingOrder,
                HatchingDirection = barcodeShape.HatchingDirection,
                HatchLineDirection = barcodeShape.HatchLineDirection,
                Location = new Point3D(barcodeShape.Location.X, barcodeShape.Location.Y, barcodeShape.Location.Z),
              };
            return pdfScanCommand;
        }

        private MacroPdf417BarcodeScanCommand CreateMacroPdf417BarcodeScanCommand(MacroPdfBarcodeShape barcodeShape, string variableName)
        {
            // Macro PDF mapping, which copies the same fields as the PDF builder.
            var macroPdfScanCommand = new MacroPdf417BarcodeScanCommand()
            {
                Text = barcodeShape.Text,
                ErrorCorrectionLevel = barcodeShape.ErrorCorrectionLevel,
                CompactionMode = barcodeShape.CompactMode,
                NumberOfRows = barcodeShape.NumberOfRows,
                NumberOfColumns = barcodeShape.NumberOfColumns,
                HatchPattern = this.CreateScanInterfaceHatchPattern(barcodeShape.HatchPattern),
                Height = barcodeShape.Height,
                Width = barcodeShape.Width,
                InvertImage = barcodeShape.InvertImage,
                Angle = barcodeShape.Angle,
                VariableName = variableName,
                QuietZone = barcodeShape.QuietZone,
                AutoExpand = barcodeShape.AutoExpand,
                MarkingOrder = barcodeShape.MarkingOrder,
                HatchingDirection = barcodeShape.HatchingDirection,
                HatchLineDirection = barcodeShape.HatchLineDirection,
                Location = new Point3D(barcodeShape.Location.X, barcodeShape.Location.Y, barcodeShape.Location.Z),
              };
            return macroPdfScanCommand;
        }

        private DynamicArcTextScanCommand CreateDynamicArcTextScanCommand(DynamicArcTextShape shape)
        {
            // Arc text copies its center as a new Point3D and clones its transformation matrix. It
            // uses the shape's own hatch pattern object, not a converted barcode pattern.
            var dynamicArcTextScanCommand = new DynamicArcTextScanCommand()
            {
                Center = new Point3D(shape.Center.X, shape.Center.Y, shape.Center.Z),
                DefaultText = shape.Text,
                FontName = shape.FontName,
                InterCharacterGap = shape.CharacterGap,
                EvaluateVariableTags = shape.EvaluateVariableTags,
                Radius = shape.Radius,
                StartAngle = shape.StartAngle,
                TextAlign = shape.Align,
                Clockwise = shape.Clockwise,
                TextHeight = shape.Height,
                VariableName = shape.VariableName,
                Elevation = shape.Elevation,
                DotDurationInMicroseconds = shape.DotDurationInMicroseconds,
                MarkingOrder = shape.MarkingOrder,
                HatchPattern = shape.HatchPattern,
                TransformationMatrix = shape.TransformationMatrix.Clone(),
                IsPrimitiveLineHatchPatternSet = shape.IsPrimitiveLineHatchPatternSet,
            };
            dynamicArcTextScanCommand.AddPatterns(shape.HatchPatternList);
            // ScaleX is set after the hatch patterns are added. Of the two scale values, only
            // ScaleX is copied for arc text.
            dynamicArcTextScanCommand.ScaleX = shape.ScaleX;
            return dynamicArcTextScanCommand;
        }

        private SciBarcodeHatchPattern CreateScanInterfaceHatchPattern(BarcodeHatchPattern hatchPattern)
        {
            // Starts as null and stays null if the type matches no case, so an unrecognised
            // pattern type gives a command with a null hatch pattern.
            SciBarcodeHatchPattern scanInterfaceHatchPattern = null;

            // The enum type decides the cast. hatchPattern must be non-null here, and its runtime
            // class must match the type it reports, or the `as` cast yields null and the next line
            // throws.
            switch (hatchPattern.BarcodeHatchPatternType)
            {
                case BarcodeHatchPatternType.Line:
                    var lineHatchPattern = hatchPattern as LineBarcodeHatchPattern;
                    // Line hatching carries line spacing, orientation, serpentine order and cell
                    // merging across to the scan-interface form.
                    scanInterfaceHatchPattern = SciBarcodeHatchPattern.CreateLineHatchPattern(
                        lineHatchPattern.LineSpace,
                        lineHatchPattern.Vertical,
                        lineHatchPattern.Serpentine,
                        lineHatchPattern.MergeCells);
                    break;

                case BarcodeHatchPatternType.Dot:
                    var dotHatchPattern = hatchPattern as DotBarcodeHatchPattern;
                    // Dot hatching needs only the duration of each dot.
                    scanInterfaceHatchPattern = SciBarcodeHatchPattern.CreateDotHatchPattern(
                        dotHatchPattern.DotDuration);
                    break;

                case BarcodeHatchPatternType.DotCircle:
                    var dotCircleHatchPattern = hatchPattern as DotCircleBarcodeHatchPattern;
                    // Dot-circle hatching combines a circle radius, the number of dots per circle
                    // and the dot duration.
                    scanInterfaceHatchPattern = SciBarcodeHatchPattern.CreateDotCircleHatchPattern(
                        dotCircleHatchPattern.CircleRadius,
                        dotCircleHatchPattern.DotsPerCircle,
                        dotCircleHatchPattern.DotDuration);
                    break;

                case BarcodeHatchPatternType.Helix:
                    var helixHatchPattern = hatchPattern as HelixBarcodeHatchPattern;
                    // Helix hatching carries only its line spacing.
                    scanInterfaceHatchPattern = SciBarcodeHatchPattern.CreateHelixHatchPattern(
                        helixHatchPattern.LineSpace);
                    break;

                case BarcodeHatchPatternType.Circle:
                    var circleHatchPattern = hatchPattern as CircleBarcodeHatchPattern;
                    // Circle hatching carries only its radius.
                    scanInterfaceHatchPattern = SciBarcodeHatchPattern.CreateCircleHatchPattern(
                        circleHatchPattern.CircleRadius);
                    break;
            }

            return scanInterfaceHatchPattern;
        }
    }
}
