using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.IO;
using Ixtador.Framework.Serialize;
using Ixtador.Framework.Util;

namespace Ixtador.Framework.Shapes
{
    /// <summary>
    /// IXTADOR Logo Object Class
    /// </summary>
    public partial class IxtadorLogo : IxtadorShape, IBinarySerializable
    {
        /// <summary>
        /// Height, width and angle are only read by the point builder; changing them through their
        /// properties clears the cached points so the next GetLoadedData rebuilds them.
        /// </summary>
        private float logoHeight;
        private float logoWidth;
        private float angle;
        private String originalFileName;
        private bool logoFlippedHorizontally;
        private IxtadorPoint logoLocation;
        private float italicAngle;
        private float[] cbnData;
        /// <summary>
        /// A fresh id is taken on construction and on every SetCbnData, so a holder of the previous
        /// id can tell the CBN array was replaced.
        /// </summary>
        private int _CbnDataChangeSequenceId;
        /// <summary>
        /// List to store resource image points.
        /// </summary>
        private PointF[] imageData;
        /// <summary>
        /// False until UpdateLoadedData succeeds; every setter that alters geometry resets it, and
        /// imageData stays stale or null while it is false.
        /// </summary>
        private bool isImageDataValid;
        /// <summary>
        /// Indicates bottom left corner point in cbn data.
        /// </summary>
        private IxtadorPoint cbnLowerLeftCorner;
        /// <summary>
        /// Indicates top right corner point in cbn data.
        /// </summary>
        private IxtadorPoint cbnUpperRightCorner;
        /// <summary>
        /// Values per CBN record: the command, then the relative x and y.
        /// </summary>
        private const int CbnVectorStepValue = 3;
        /// <summary>
        /// First serialize version of the layout written after version 6.0.
        /// </summary>
        private const float CurrentLogoSerializeVersion = 7.0f;

        /// <summary>
        /// Constructor
        /// </summary>
        public IxtadorLogo()
        {
            logoLocation = new IxtadorPoint();
            cbnLowerLeftCorner = new IxtadorPoint();
            cbnUpperRightCorner = new IxtadorPoint();
            // Starts as a zero-filled array of 26 values rather than null, so the point builder
            // can run on a logo that never received CBN data.
            cbnData = new float[26];
            originalFileName = String.Empty;
            _CbnDataChangeSequenceId = Ixtador.Framework.Factory.IdFactory.GetUniqueId();
            // New logos use the bottom-left corner as their reference point, matching the
            // bottom-left origin used by the point transform.
            SetReferencePointStyle(ReferencePositionStyle.LowerLeft, false);
        }
        /// <summary>
        /// Get/Set the CbnData ChangeSequenceId to keep track on change of CbnData
        /// </summary>
        public int LogoDataChangeSequenceId
        {
            get
            {
                return _CbnDataChangeSequenceId;
            }
            set
            {
                _CbnDataChangeSequenceId = value;
            }
        }
        /// <summary>
        /// The logo's values under the names the logo manipulator gives them.
        /// </summary>
        public float DisplayedWidth { get { return Width; } set { Width = value; } }
        public float DisplayedHeight { get { return Height; } set { Height = value; } }
        public float AngleOfRotation { get { return LogoAngle; } set { LogoAngle = value; } }
        public float AngleOfShear { get { return ItalicAngle; } set { ItalicAngle = value; } }
        public IxtadorPointReadOnly LocationOfLeftBottomBoundary { get { return Location; } }
        public IxtadorPointReadOnly MinimumFoundBounds { get { return CbnLowerLeftCorner; } }
        public IxtadorPointReadOnly MaximumFoundBounds { get { return CbnUpperRightCorner; } }
        /// <summary>
        /// Get/Set the height of the IxtadorLogo.
        /// </summary>
        public float Height {
            get {
                return logoHeight;
            }
            set {
                if(logoHeight != value) {
                    isImageDataValid = false;
                }
                logoHeight = value;
            }
        }
        /// <summary>
        /// Get/Set the width of the IxtadorLogo.
        /// </summary>
        public float Width {
            get {
                return logoWidth;
            }
            set {
                if(logoWidth != value) {
                    isImageDataValid = false;
                }
                logoWidth = value;
            }
        }
        /// <summary>
        /// Gets IxtadorPoint of CBN lower left corner.  It may be null if CBN data doesn't have lower left point.
        /// </summary>
        public IxtadorPointReadOnly CbnLowerLeftCorner {
            get {
                if(cbnLowerLeftCorner != null) {
                    return new IxtadorPointReadOnly(cbnLowerLeftCorner);
                }
                return null;
            }
        }
        /// <summary>
        /// Gets IxtadorPoint of CBN upper right corner.  It may be null if CBN data doesn't have upper right point.
        /// </summary>
        public IxtadorPointReadOnly CbnUpperRightCorner {
            get {
                if(cbnUpperRightCorner != null) {
                    return new IxtadorPointReadOnly(cbnUpperRightCorner);
                }
                return null;
            }
        }

        /// <summary>
        /// Get/Set the angle of rotation of the IxtadorLogo.
        /// </summary>
        public float LogoAngle {
            get {
                return angle;
            }
            set {
                if(angle != value) {
                    isImageDataValid = false;
                }
                angle = value;
            }
        }
        /// <summary>
        /// Get the starting point (left top) of this IxtadorLogo.
        /// </summary>
        public IxtadorPointReadOnly Location {
            get {
                return new IxtadorPointReadOnly(logoLocation);
            }
        }
        /// <summary>
        /// Get/Set the original filename of the IxtadorLogo.
        /// </summary>
        public String OriginalFileName {
            get {
                return originalFileName;
            }
            set {
                originalFileName = value;
            }
        }
        /// <summary>
        /// Get the shape type, in this case it is Logo.
        /// </summary>
        public override IxtadorShapeType ShapeType {
            get {
                return IxtadorShapeType.Logo;
            }
        }
        /// <summary>
        /// Get the algorithm information for creating logo shape
        /// </summary>
        public float[] CbnData {
            get {
                return cbnData;
            }
        }
        /// <summary>
        /// Get/Set whether the given logo image is flipped horizontally.
        /// </summary>
        public bool FlippedHorizontally {
            get {
                return logoFlippedHorizontally;
            }
            set {
                if(logoFlippedHorizontally != value) {
                    isImageDataValid = false;
                }
                logoFlippedHorizontally = value;
            }
        }
        /// <summary>
        /// Get/Set the italic angle of the IxtadorLogo.
        /// </summary>
        public float ItalicAngle {
            get {
                return italicAngle;
            }
            set {
                if(italicAngle != value) {
                    isImageDataValid = false;
                }
                italicAngle = value;
            }
        }

        /// <summary>
        /// Copies the CBN array and corner points by value so the copy and the source never share
        /// mutable arrays or points.
        /// </summary>
        protected override void CopyShape(IxtadorShape sourceShape)
        {
            IxtadorLogo sourceLogo = (IxtadorLogo)sourceShape;
            // A null array is passed straight through, and the corners are left as they were,
            // because SetCbnData decides whether they are kept or cleared.
            if(sourceLogo.CbnData == null) {
                SetCbnData(sourceLogo.CbnData);
            }
            else {
                // SetCbnData recomputes the corners and takes a new change id; the source corners
                // are then copied over the result so the copy matches the source exactly.
                SetCbnData((float[])sourceLogo.CbnData.Clone());
                if(sourceLogo.cbnLowerLeftCorner != null) {
                    cbnLowerLeftCorner = new IxtadorPoint(sourceLogo.cbnLowerLeftCorner);
                }
                else {
                    cbnLowerLeftCorner = null;
                }
                if(sourceLogo.cbnUpperRightCorner != null) {
                    cbnUpperRightCorner = new IxtadorPoint(sourceLogo.cbnUpperRightCorner);
                }
                else {
                    cbnUpperRightCorner = null;
                }
            }
            // Geometry is set through the properties and SetLocation so each change clears the
            // cached points of this copy.
            SetLocation(sourceLogo.Location);
            FlippedHorizontally = sourceLogo.FlippedHorizontally;
            Height = sourceLogo.Height;
            LogoAngle = sourceLogo.LogoAngle;
            OriginalFileName = sourceLogo.OriginalFileName;
            ItalicAngle = sourceLogo.ItalicAngle;
            Width = sourceLogo.Width;
        }

        /// <summary>
        /// Method to update the loaded data(imageData) of IxtadorLogo Shape.
        /// It will Update only if invalidate has called.
        /// </summary>
        public void UpdateLoadedData()
        {
            // Nothing is rebuilt while the cache is valid, and nothing is rebuilt without a
            // drawing box with a bottom-left point; imageData then keeps its previous value, which
            // may be null.
            if(!isImageDataValid) {
                if(this.cbnUpperRightCorner != null && this.cbnLowerLeftCorner != null) {
                    // The pen starts at the origin and every record moves it relatively, so points
                    // are in CBN units until the matrix below maps them.
                    float penX = 0.0f;
                    float penY = 0.0f;
                    List<PointF> loadedImage = new List<PointF>();
                    // The loop steps by CbnVectorStepValue per record; an arc record also adds 6
                    // to the index inside the loop because it carries more values than the other
                    // records.
                    for(int count = 0; count < cbnData.Length; count += IxtadorLogo.CbnVectorStepValue) {
                        // Line records add both ends, so consecutive lines repeat the shared
                        // point, giving pairs of points per segment.
                        if(cbnData[count] == 1) {
                            //For Line
                            loadedImage.Add(new PointF(penX, penY));
                            penX += cbnData[count + 1];
                            penY += cbnData[count + 2];
                            loadedImage.Add(new PointF(penX, penY));

                        }
                        else if(cbnData[count] == 2) {
                            //For Point

                            penX += cbnData[count + 1];
                            // A move record shifts the pen without adding any point.
                            penY += cbnData[count + 2];
                        }
                        else if(cbnData[count] == 3) {
                            //For arc
                            IxtadorEllipticalArc ellipticalArc = LogoUtil.ArcFromCbn(penX, penY, cbnData[count + 1], cbnData[count + 2], cbnData[count + 3], cbnData[count + 4]);
                            // The pen moves by the offset held in the arc record even when no arc
                            // could be built from it, so later records stay in place.
                            penX += cbnData[count + 5];
                            penY += cbnData[count + 6];
                            if(ellipticalArc != null) {
                                // The sweep is cut into 50 steps and every second one is sampled,
                                // giving 25 points plus the closing point added after the loop.
                                float deltaAngle = ellipticalArc.StartAngle / 50f;
                                double pointXX = (double)(ellipticalArc.CenterPoint.X + (ellipticalArc.MajorLength * Math.Cos(ellipticalArc.RotationAngle)));
                                double pointYY = (double)(ellipticalArc.CenterPoint.Y + (ellipticalArc.MajorLength * Math.Sin(ellipticalArc.RotationAngle)));
                                // Only even step numbers are sampled, so with a sweep of 100 the
                                // points fall at 0, 4, 8, up to 96, and the end at 100 is added
                                // separately.
                                for(int i = 0; i < 50; i += 2) {
                                    pointXX = (double)(ellipticalArc.CenterPoint.X + ((ellipticalArc.MajorLength * ellipticalArc.RatioMinorMajor) * Math.Cos(ellipticalArc.RotationAngle + (i * deltaAngle))));
                                    pointYY = (double)(ellipticalArc.CenterPoint.Y + ((ellipticalArc.MajorLength * ellipticalArc.RatioMinorMajor) * Math.Sin(ellipticalArc.RotationAngle + (i * deltaAngle))));
                                    loadedImage.Add(new PointF((float)pointXX, (float)pointYY));
                                }
                                pointXX = (double)(ellipticalArc.CenterPoint.X + ((ellipticalArc.MajorLength * ellipticalArc.RatioMinorMajor) * Math.Cos(ellipticalArc.RotationAngle + ellipticalArc.StartAngle)));
                                pointYY = (double)(ellipticalArc.CenterPoint.Y + ((ellipticalArc.MajorLength * ellipticalArc.RatioMinorMajor) * Math.Sin(ellipticalArc.RotationAngle + ellipticalArc.StartAngle)));
                                loadedImage.Add(new PointF((float)pointXX, (float)pointYY));
                            }
                            count += 6;
                        }
                    }
                    // Matrix operations are appended, so they apply in the order written: move the
                    // box corner to the origin, scale, flip, rotate, then move back.
                    PointF[] transformedImage = loadedImage.ToArray();
                    Matrix scalingMatrix = new Matrix();
                    scalingMatrix.Translate(-this.cbnLowerLeftCorner.X, -this.cbnLowerLeftCorner.Y, MatrixOrder.Append);
                    // Scaling maps the drawing box onto Width by Height; for a box 200 wide and a
                    // Width of 50 the x factor is 0.25. A box with zero width or height gives an
                    // infinite factor.
                    scalingMatrix.Scale(this.Width / (this.cbnUpperRightCorner.X - this.cbnLowerLeftCorner.X), (this.Height / (this.cbnUpperRightCorner.Y - this.cbnLowerLeftCorner.Y)), MatrixOrder.Append);
                    if(this.FlippedHorizontally) {
                        // The mirror maps x in 0..Width to -Width..0, and the following shift by
                        // Width brings it back to 0..Width, so flipping leaves the logo in place.
                        scalingMatrix.Scale(-1, 1, MatrixOrder.Append);
                        scalingMatrix.Translate(this.Width, 0.0f, MatrixOrder.Append);
                    }
                    // LogoAngle is held in the unit GfUoM converts from, and Matrix.Rotate takes
                    // degrees, so it is converted here.
                    scalingMatrix.Rotate(MathUtil.ToDegrees(this.LogoAngle), MatrixOrder.Append);
                    scalingMatrix.Translate(this.cbnLowerLeftCorner.X, this.cbnLowerLeftCorner.Y, MatrixOrder.Append);

                    // Transforms the array in place, so the cache holds only the final display
                    // points.
                    scalingMatrix.TransformPoints(transformedImage);
                    imageData = transformedImage;
                    isImageDataValid = true;
                }
            }
        }

        /// <summary>
        /// Function to read the logo previous data.
        /// </summary>
        /// <param name="binaryReader">Instance binary reader</param>
        /// <param name="deserializeVersion">Logo serialize version</param>
        private void AddDataForBackwardCombitablity(BinaryReader binaryReader, float deserializeVersion)
        {
            // Versions up to 6.0 use this layout; BaseSerialize data comes first, then fields in
            // the same order as the writer below.
            if(deserializeVersion <= 6.0f) {
                base.Deserialize(binaryReader, deserializeVersion);
                this.logoHeight = binaryReader.ReadSingle();
                this.logoWidth = binaryReader.ReadSingle();
                this.angle = binaryReader.ReadSingle();
                this.originalFileName = binaryReader.ReadString();
                this.logoFlippedHorizontally = binaryReader.ReadBoolean();
                this.italicAngle = binaryReader.ReadSingle();
                if(binaryReader.ReadBoolean()) {
                    // The length is checked against the bytes left before the array is allocated,
                    // so a bad count cannot force a huge allocation.
                    int dataLength = ReadCbnDataLength(binaryReader);
                    cbnData = new float[dataLength];
                    for(int cnt = 0; cnt < dataLength; ++cnt) {
                        cbnData[cnt] = binaryReader.ReadSingle();
                    }
                }
                else {
                    cbnData = null;
                }
                if(binaryReader.ReadBoolean()) {
                    // Reads into the existing location object, so its default instance must still
                    // exist when this runs.
                    this.logoLocation.Deserialize(binaryReader);
                }
                else {
                    // After a null location is read, SetLocation on this logo would fail, since it
                    // reads the fields of logoLocation.
                    logoLocation = null;
                }
                if(binaryReader.ReadBoolean()) {
                    // The corners are read into existing objects; if an earlier call set them to
                    // null, reading a present corner fails.
                    cbnLowerLeftCorner.Deserialize(binaryReader);
                }
                else {
                    cbnLowerLeftCorner = null;
                }
                if(binaryReader.ReadBoolean()) {
                    cbnUpperRightCorner.Deserialize(binaryReader);
                }
                else {
                    cbnUpperRightCorner = null;
                }
            }
        }

        /// <summary>
        /// Reads the number of CBN values and checks it against the data left in the stream.
        /// </summary>
        private static int ReadCbnDataLength(BinaryReader reader)
        {
            // The count is stored as a 32-bit integer written just before the values.
            int dataLength = reader.ReadInt32();
            Stream stream = reader.BaseStream;
            // Negative counts are rejected always; the size check applies only to seekable
            // streams, and 4 bytes per value are assumed, so a count of 10 needs 40 bytes left.
            // Multiplying as long avoids overflow.
            if(dataLength < 0 || (stream.CanSeek && (long)dataLength * sizeof(float) > stream.Length - stream.Position)) {
                throw new InvalidDataException("Logo data length is out of range.");
            }
            return dataLength;
        }

        /// <summary>
        /// function to write the Logo Data for previous version(Till 6)
        /// </summary>
        /// <param name="binaryWriter">Logo binary write</param>
        /// <param name="serializeVersion">Logo serialize version</param>
        private void AddDataForBackwardCombitablity(BinaryWriter binaryWriter, float serializeVersion)
        {
            // Must write fields in exactly the order AddDataForBackwardCombitablity reads them for
            // the same version.
            if(serializeVersion <= 6.0f) {
                base.Serialize(binaryWriter, serializeVersion);
                binaryWriter.Write(this.logoHeight);
                binaryWriter.Write(this.logoWidth);
                binaryWriter.Write(angle);
                binaryWriter.Write(this.originalFileName);
                binaryWriter.Write(logoFlippedHorizontally);
                binaryWriter.Write(this.italicAngle);
                if(this.cbnData == null) {
                    binaryWriter.Write(false);
                }
                else {
                    binaryWriter.Write(true);
                    // A presence flag, then the count, then each value, matching ReadCbnDataLength
                    // and the read loop.
                    binaryWriter.Write(cbnData.Length);
                    foreach(float temp in cbnData) {
                        binaryWriter.Write(temp);
                    }
                }
                if(logoLocation != null) {
                    binaryWriter.Write(true);
                    logoLocation.Serialize(binaryWriter);
                }
                else {
                    binaryWriter.Write(false);
                }
                if(cbnLowerLeftCorner != null) {
                    binaryWriter.Write(true);
                    cbnLowerLeftCorner.Serialize(binaryWriter);
                }
                else {
                    binaryWriter.Write(false);
                }
                if(cbnUpperRightCorner != null) {
                    binaryWriter.Write(true);
                    cbnUpperRightCorner.Serialize(binaryWriter);
                }
                else {
                    binaryWriter.Write(false);
                }
            }
        }

        /// <summary>
        /// Sets the CBN data for this logo.
        /// </summary>
        public void SetCbnData(float[] cbnData)
        {
            // The array is stored as given, not copied, so later changes by the caller to it alter
            // this logo without clearing the cache.
            this.cbnData = cbnData;
            isImageDataValid = false;
            // The corners are filled in place; if no box can be found both are set to null, and a
            // later call then passes null corners to the same function.
            if(!LogoUtil.Boundary(cbnData, cbnLowerLeftCorner, cbnUpperRightCorner)) {
                cbnLowerLeftCorner = null;
                cbnUpperRightCorner = null;
            }
            // Every call takes a new change id, even when the same array is passed again.
            _CbnDataChangeSequenceId = Ixtador.Framework.Factory.IdFactory.GetUniqueId();
        }
        /// <summary>
        /// It sets the invalidate flag.
        /// this will be used to call the update function when is getLoadedData is called.
        /// </summary>
        public void InvalidateLoadedData()
        {
            isImageDataValid = false;
        }

        /// <summary>
        /// Get the loaded data of Logo shape
        /// </summary>
        public PointF[] GetLoadedData()
        {
            // Rebuilds only if the cache was cleared; the returned array is the cached one, so
            // callers see their changes to it on the next call.
            UpdateLoadedData();
            return imageData;
        }

        /// <summary>
        /// Set the location of the logo and call the invalidate.  Will call the invalidate only if location is changing from existing values.
        /// </summary>
        public void SetLocation(float x, float y, float z)
        {
            // Only a real change clears the cache, so setting the same location again does not
            // force a rebuild.
            if(logoLocation.X != x || logoLocation.Y != y || logoLocation.Z != z) {
                logoLocation.X = x;
                logoLocation.Y = y;
                logoLocation.Z = z;
                InvalidateLoadedData();
            }
        }
        /// <summary>
        /// Set the location of the logo and call the invalidate.  Will call the invalidate only if location is changing from existing values.
        /// </summary>
        public void SetLocation(IxtadorPoint logoLocation)
        {
            SetLocation(logoLocation.X, logoLocation.Y, logoLocation.Z);
        }
        /// <summary>
        /// Set the location of the logo and call the invalidate.  Will call the invalidate only if location is changing from existing values.
        /// </summary>
        public void SetLocation(IxtadorPointReadOnly logoLocation)
        {
            SetLocation(logoLocation.X, logoLocation.Y, logoLocation.Z);
        }

        public override void Serialize(BinaryWriter writer, float serializeVersion)
        {
            //This is to write backward combitablity data    
            if(serializeVersion <= 6.0f) {
                AddDataForBackwardCombitablity(writer, serializeVersion);
            }
            else if(serializeVersion >= IxtadorLogo.CurrentLogoSerializeVersion) {
                base.Serialize(writer, serializeVersion);
                writer.Write(this.logoHeight);
                writer.Write(this.logoWidth);
                writer.Write(angle);
                // Newer versions write the file name with WriteString, while the read side uses
                // ReadString, so both must keep the same string format.
                writer.Write(originalFileName);
                writer.Write(logoFlippedHorizontally);
                writer.Write(italicAngle);
                if(cbnData == null) {
                    writer.Write(false);
                }
                else {
                    writer.Write(true);
                    writer.Write(cbnData.Length);
                    foreach(float temp in cbnData) {
                        writer.Write(temp);
                    }
                }
                if(logoLocation != null) {
                    writer.Write(true);
                    logoLocation.Serialize(writer);
                }
                else {
                    writer.Write(false);
                }
                if(cbnLowerLeftCorner != null) {
                    writer.Write(true);
                    cbnLowerLeftCorner.Serialize(writer);
                }
                else {
                    writer.Write(false);
                }
                if(cbnUpperRightCorner != null) {
                    writer.Write(true);
                    cbnUpperRightCorner.Serialize(writer);
                }
                else {
                    writer.Write(false);
                }
            }
        }

        /// <summary>
        /// As with Serialize, a version between 6.0 and CurrentLogoSerializeVersion reads nothing
        /// and leaves the stream position unchanged.
        /// </summary>
        public override void Deserialize(BinaryReader reader, float deserializeVersion)
        {
            //This is to read backward combitablity data  
            if(deserializeVersion <= 6.0f) {
                AddDataForBackwardCombitablity(reader, deserializeVersion);
            }
            else if(deserializeVersion >= IxtadorLogo.CurrentLogoSerializeVersion) {
                base.Deserialize(reader, deserializeVersion);
                this.logoHeight = reader.ReadSingle();
                this.logoWidth = reader.ReadSingle();
                this.angle = reader.ReadSingle();
                this.originalFileName = reader.ReadString();
                this.logoFlippedHorizontally = reader.ReadBoolean();
                this.italicAngle = reader.ReadSingle();
                if(reader.ReadBoolean()) {
                    // Presence flag first; when false, CBN data is set to null and the corners
                    // below are read as stored, not recomputed.
                    int dataLength = ReadCbnDataLength(reader);
                    cbnData = new float[dataLength];
                    for(int cnt = 0; cnt < dataLength; ++cnt) {
                        cbnData[cnt] = reader.ReadSingle();
                    }
                }
                else {
                    cbnData = null;
                }
                if(reader.ReadBoolean()) {
                    this.logoLocation.Deserialize(reader);
                }
                else {
                    logoLocation = null;
                }
                if(reader.ReadBoolean()) {
                    cbnLowerLeftCorner.Deserialize(reader);
                }
                else {
                    cbnLowerLeftCorner = null;
                }
                if(reader.ReadBoolean()) {
                    cbnUpperRightCorner.Deserialize(reader);
                }
                else {
                    cbnUpperRightCorner = null;
                }
            }
        }
    }
}
