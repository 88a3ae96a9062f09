/*
 * Builds a device scan job from drawing shapes. Each Add method turns a shape into one or more
 * scan commands, grows the image bounding box and records the shape in the current scan layer, so
 * the layers can be replayed later. Commands are grouped into ScanCommandSet entries, each
 * carrying a snapshot of LaserProperties, and PropertySameAsPrevious decides whether a command
 * joins the last set or opens a new one. Text, barcodes, hatch boundaries and cutter-compensated
 * outlines are exploded by the Ixtador framework, converted back by GetScanShape and added as a
 * GroupShape through AddGroup. The Update methods clear the layers, push laser settings into a
 * VectorImage and replay stored shapes through AddShapeToVectorImage.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Globalization;
using System.Runtime.InteropServices;

using WelveVex.ScanDevice.Base;
using WelveVex.ScanDevice.ScanInterface;
using WelveVex.ScanDevice.ScanInterface.Command;

using Ixtador.Framework.Algorithms;
using Ixtador.Framework.Barcode;
using Ixtador.Framework.Factory;
using Ixtador.Framework.Hatch;
using Ixtador.Framework.Shapes;
using Ixtador.Framework.Text;
using Ixtador.Framework.Util;

using ImageMagick;
using WaitForIOPin = WelveVex.ScanDevice.Base.WaitForIOPin;
using WaitForIOTrigger = WelveVex.ScanDevice.Base.WaitForIOTrigger;

namespace WelveVex.ScanDevice
{
    /// <summary>
    /// Class <c>VectorBase</c> represents the vector scanning data.
    /// </summary>
    [ComVisible(true)]
    [ClassInterface(ClassInterfaceType.AutoDual)]
    public abstract class VectorBase
    {
        /// <summary>
        /// Ordered output of the builder. Each entry holds one laser-setting snapshot and the
        /// commands that run with it. In this class AddToVectorImage only appends to the last entry
        /// or adds a new entry at the end, so earlier entries keep their position and their laser
        /// values once created.
        /// </summary>
        IList<ScanCommandSet> scanCommandSets;

        /// <summary>
        /// Coordinate unit. It sets minimumSegmentSize, and only the constructor and
        /// SetDistanceUnit assign it, and both recompute the tolerance at the same time, so the two
        /// stay in step.
        /// </summary>
        DistanceUnit distanceUnit;

        /// <summary>
        /// laserVariables dictionary reference from Vector Image class.
        /// </summary>
        protected IEnumerable<LaserParameters> laserVariables;

        /// <summary>
        /// Running union of the X and Y extents of every shape added with geometry. It starts
        /// inverted, with lower-left at float.MaxValue and upper-right at float.MinValue, so the
        /// first MergeBoundingBox replaces every side. An image that only ever gets delays, waits
        /// or port writes keeps this inverted box.
        /// </summary>
        BoundingBox imageBoundingBox;
        /// <summary>
        /// Layer that AddShapeToLayer writes into. CreateNewLayer and UpdateCurrentLayerList both
        /// set it to the last layer of ScanLayerList.
        /// </summary>
        ScanLayer currentLayer;
        /// <summary>
        /// Default segmentation tolerance for text, barcodes and hatches. It is 0.01 in
        /// millimeters, or 0.01 / 25.4 ≈ 0.000394 when the unit is inches, so it covers the same
        /// physical length in either unit.
        /// </summary>
        float minimumSegmentSize;

        /// <summary>
        /// Laser setting currently in force. CreateNewScanCommandSet copies its fields into each
        /// new command set, so it must be set before a command is added. CreateNewLayer replaces it
        /// with its own Clone() and hands that same object to the new layer.
        /// </summary>
        internal LaserParameters LaserProperties { get; set; }

        /// <summary>
        /// Returns the list object itself rather than a copy, so callers see sets as
        /// AddToVectorImage appends them.
        /// </summary>
        internal IList<ScanCommandSet> ScanCommandSets
        {
            get
            {
                return this.scanCommandSets;
            }
        }

        /// <summary>
        /// Represent if current added shape should use previous shape laserParameters
        /// </summary>
        protected bool PropertySameAsPrevious { get; set; }

        /// <summary>
        /// Gets or sets the image bounding box.
        /// </summary>
        public BoundingBox ImageBoundingBox
        {
            get
            {
                return imageBoundingBox;
            }
            set
            {
                imageBoundingBox = value;
            }
        }

        /// <summary>
        /// Gets or sets the list of scan layers defined for this VectorImage.
        /// </summary>
        protected IList<ScanLayer> ScanLayerList { get; set; }

        /// <summary>
        /// Gets or sets whether adding new shapes to vector image is disabled or not.
        /// </summary>
        protected bool DisableAddingScanShapes { get; set; }

        /// <summary>
        /// Laser setting given to the constructor, or a Clone() of a blank LaserParameters when
        /// none was given. Nothing in this class assigns it afterwards.
        /// </summary>
        internal LaserParameters DefaultLaserProperties { get; set; }

        /// <summary>
        /// Maps hatch reference ids to the laser setting of that hatch while AddText runs. AddText
        /// clears it on entry, so it only holds entries for the text being added. Because it is
        /// instance state, two AddText calls on one object must not run at the same time.
        /// </summary>
        Dictionary<int , LaserParameters> mapHatchToLaserParams { get; set; } = new Dictionary<int, LaserParameters>();

        /// <summary>
        /// Sets the unit-dependent tolerance, the laser settings, the inverted bounding box and the
        /// first layer. Order matters here: LaserProperties and ScanLayerList must exist before
        /// CreateNewLayer, which clones LaserProperties into the layer and adds the layer to the
        /// list.
        /// </summary>
        internal VectorBase(IEnumerable<LaserParameters> laserVariables, LaserParameters defaultLaserParameters, DistanceUnit distanceUnits)
        {
            distanceUnit = distanceUnits;
            scanCommandSets = new List<ScanCommandSet>();

            // Same conversion as SetDistanceUnit; if the base tolerance changes, both places need
            // the same value.
            minimumSegmentSize = 0.01f;
            if (distanceUnit == DistanceUnit.Inches)
            {
                const float millimetersPerInch = 25.4f;
                minimumSegmentSize = minimumSegmentSize / millimetersPerInch;
            }

            // LaserProperties and DefaultLaserProperties each take the result of a separate
            // Clone() call, so they are not one shared reference.
            LaserProperties = new LaserParameters();
            if (defaultLaserParameters != null)
            {
                DefaultLaserProperties = defaultLaserParameters.Clone();
                LaserProperties = defaultLaserParameters.Clone();
            }
            else
            {
                DefaultLaserProperties = LaserProperties.Clone();
            }

            this.laserVariables = laserVariables;

            imageBoundingBox = new BoundingBox(
                new Point3D(float.MaxValue, float.MaxValue, 0.0F),
                new Point3D(float.MinValue, float.MinValue, 0.0F));

            ScanLayerList = new List<ScanLayer>();
            CreateNewLayer();
        }

        /// <summary>
        /// Parameterless form: no laser variables, no default laser setting, so a blank
        /// LaserParameters is used, and millimeter units.
        /// </summary>
        internal VectorBase()
            : this(new List<LaserParameters>(), null, DistanceUnit.Millimeters)
        {
        }

        ~VectorBase()
        {
            scanCommandSets.Clear();
        }

        /// <summary>
        /// Adds the GroupShape.
        /// </summary>
        [Obsolete("This method is obsolete. Use AddGroup(GroupShape group) method instead.")]
        public void AddGroupShape(GroupShape group)
        {
            AddGroup(group);
        }

        /// <summary>
        /// Adds a group of shapes.
        /// </summary>
        /// <param name="groupScanShape">The group of shapes.</param>
        public void AddGroup(GroupShape groupScanShape)
        {
            // The group's box comes from BoundaryHelper over the whole group and is merged before
            // any member is added. Members merge their own boxes again later, and since
            // MergeBoundingBox only ever grows the box, the order of these merges does not change
            // the result.
            BoundingBox border = new BoundingBox();
            BoundaryHelper.Boundary(groupScanShape, border);

            MergeBoundingBox(border);

            AddShapeToLayer(groupScanShape);

            // The group itself was recorded in the layer just above. Blocking layer recording here
            // keeps each member from being recorded a second time when it is added below. That
            // keeps a layer replay from drawing the members twice. A group inside a group keeps
            // the setting of the group around it.
            bool addingScanShapesDisabled = DisableAddingScanShapes;
            DisableAddingScanShapes = true;
            // The setting in force on entry is saved to restore after the loop and doubles as the
            // group's setting when the group has none. Per member the choice is: the member's own
            // setting, else the group's, else the entry setting. Example: a group without a
            // setting holding a line with its own setting and a circle without one gives the line
            // its own setting and the circle the entry setting.
            LaserParameters originalLaserProps = LaserProperties.Clone();
            LaserParameters groupLaserProps = groupScanShape.LaserParameters ?? originalLaserProps.Clone();
            // Clearing the flag makes the first member open a new command set instead of joining
            // the set of whatever was added before the group.
            PropertySameAsPrevious = false;
            foreach (ScanShape individualShape in groupScanShape.ShapeList)
            {
                if (individualShape.LaserParameters != null)
                {
                    SetVectorImageLaserProperties(individualShape.LaserParameters);
                }
                else
                {
                    SetVectorImageLaserProperties(groupLaserProps);
                }
                // AddShapeToVectorImage sends each member to its typed Add method on this
                // instance, which builds the command and merges its box. Recording is blocked
                // above, and a member that is itself a GroupShape re-enters AddGroup.
                AddShapeToVectorImage(individualShape, this);
            }

            DisableAddingScanShapes = addingScanShapesDisabled;
            // Cleared again so the first shape after the group opens its own set, then the entry
            // setting is reapplied so the last member's setting does not carry over to later
            // shapes.
            PropertySameAsPrevious = false;
            SetVectorImageLaserProperties(originalLaserProps);
        }


        /// <summary>
        /// Adds a dot to draw. This method can be called within a group many times but can't be used as a single shape to update a VectorImage or ScanSystem.
        /// </summary>
        /// <param name="x">The X coordinate.</param>
        /// <param name="y">The Y coordinate.</param>
        /// <param name="z">The Z coordinate.</param>
        /// <param name="durationOfStay">Duration of stay.</param>
        public void AddDot(float x, float y, float z, int durationOfStay)
        {
            // Wraps the coordinates in a DotShape so the command and the layer record come from
            // the overload below.
            DotShape dotShape = new DotShape();
            dotShape.X = x;
            dotShape.Y = y;
            dotShape.Z = z;

            AddDot(dotShape, durationOfStay);
        }

        /// <summary>
        /// Adds a dot to draw. This method can be called within a group many times but can't be used as a single shape to update a VectorImage or ScanSystem.
        /// </summary>
        /// <param name="dotShape">The dot shape.</param>
        /// <param name="durationOfStay">The duration of stay in the dot. Unit : us.</param>
        public void AddDot(DotShape dotShape, int durationOfStay)
        {
            // The dot's position and the dwell time in microseconds go onto a DotScanCommand. This
            // path does not read the dot's own laser setting, so the current LaserProperties
            // apply.
            DotScanCommand dotScanCommand = new DotScanCommand();

            dotScanCommand.X = dotShape.X;
            dotScanCommand.Y = dotShape.Y;
            dotScanCommand.Z = dotShape.Z;
            dotScanCommand.DotDurationMicroseconds = durationOfStay;
            AddToVectorImageAndUpdateBoundingBox(dotScanCommand, dotShape);
        }

        /// <summary>
        /// Adds a delay. This method can only be used as a single shape to update a VectorImage and ScanSystem and cannot be used in a group.
        /// </summary>
        /// <param name="timeInMicroSeconds">The delay time in us.</param>
        public void AddDelay(int timeInMicroSeconds)
        {
            // Builds a DelayShape so the overload below both adds the command and records the
            // shape in the layer.
            DelayShape delayShape = new DelayShape();
            delayShape.Time = timeInMicroSeconds;
            AddDelay(delayShape);
        }

        /// <summary>
        /// Adds a delay. This method can only be used as a single shape to update a VectorImage and ScanSystem and cannot be used in a group.
        /// </summary>
        /// <param name="delayShape">The DelayShape to delay process.</param>
        public void AddDelay(DelayShape delayShape)
        {
            // A delay has no extent, so the bounding box stays as it is. The command still goes
            // through AddToVectorImage and can join the previous command set.
            DelayScanCommand delayScanCommand = new DelayScanCommand();

            delayScanCommand.SleepTime = delayShape.Time;
            AddToVectorImageWithoutUpdatingBoundingBox(delayScanCommand, delayShape);
        }

        /// <summary>
        /// Adds the wait for I/O status. This method can only be used as a single shape to update a VectorImage and ScanSystem and cannot be used in a group.
        /// </summary>
        /// <param name="port">The I/O port.</param>
        /// <param name="triggerPolarity">The I/O trigger polarity.</param>
        /// <param name="waitTime">The wait time</param>
        /// <param name="debounceTime">The Debounce time</param>
        public void AddWaitForIO(WaitForIOPort port, WaitForIOTriggerPolarity triggerPolarity, int waitTime, int debounceTime)
        {
            // Packs the four settings into a WaitForIOShape so the overload below builds the
            // command and records the shape.
            WaitForIOShape waitForIOShape = new WaitForIOShape();
            waitForIOShape.Port = port;
            waitForIOShape.TriggerPolarity = triggerPolarity;
            waitForIOShape.WaitTime = waitTime;
            waitForIOShape.DebounceTime = debounceTime;
            AddWaitForIO(waitForIOShape);
        }

        /// <summary>
        /// Adds the wait for I/O status. This method can only be used as a single shape to update a VectorImage and ScanSystem and cannot be used in a group.
        /// </summary>
        /// <param name="pin">The I/O pin.</param>
        /// <param name="trigger">The I/O trigger.</param>
        /// <param name="waitTime">The wait time</param>
        /// <param name="debounceTime">The Debounce time</param>
        /// <param name="dumbInt">The dump number.</param>
        [Obsolete("This method is obsolete. Use AddWaitForIO(WaitForIOPort port, WaitForIOTriggerPolarity triggerPolarity, int waitTime, int debounceTime) method instead.")]
        [ComVisible(false)]
        public void AddWaitForIO(WaitForIOPin pin, WaitForIOTrigger trigger, int waitTime, int debounceTime, int dumbInt = 0)
        {
            // Converts the older pin and trigger objects by casting their index numbers to enum
            // values, so PinIndex and TriggerIndex must follow the numbering of WaitForIOPort and
            // WaitForIOTriggerPolarity.
            WaitForIOShape waitForIOShape = new WaitForIOShape();
            waitForIOShape.Port = (WaitForIOPort) pin.PinIndex;
            waitForIOShape.TriggerPolarity = (WaitForIOTriggerPolarity) trigger.TriggerIndex;
            waitForIOShape.WaitTime = waitTime;
            waitForIOShape.DebounceTime = debounceTime;
            AddWaitForIO(waitForIOShape);
        }

        /// <summary>
        /// Adds the wait for IOShape. This method can only be used as a single shape to update a VectorImage and ScanSystem and cannot be used in a group.
        /// </summary>
        public void AddWaitForIO(WaitForIOShape waitForIOShape)
        {
            // Copies the four settings onto a WaitForIOScanCommand. Like a delay it has no extent,
            // so only the layer record and the command sets change.
            WaitForIOScanCommand waitForIOScanCommand = new WaitForIOScanCommand();

            waitForIOScanCommand.Port = waitForIOShape.Port;
            waitForIOScanCommand.TriggerPolarity = waitForIOShape.TriggerPolarity;
            waitForIOScanCommand.WaitTime = waitForIOShape.WaitTime;
            waitForIOScanCommand.DebounceTime = waitForIOShape.DebounceTime;
            AddToVectorImageWithoutUpdatingBoundingBox(waitForIOScanCommand, waitForIOShape);
        }

        /// <summary>
        /// Modifies the digital port status. This method can only be used as a single shape to update a VectorImage and ScanSystem and cannot be used in a group.
        /// </summary>
        /// <param name="port">The register.</param>
        /// <param name="status">The status.</param>
        [Obsolete("This method is obsolete. Use AddWritePort method instead.", false)]
        [ComVisible(false)]
        public void ModifyPort(DigitalPort port, PortStatus status)
        {
            // PortStatus.Set becomes 1 and any other status 0. The DigitalPort value is cast
            // through int to WritePort, so both enums must share numbers, and AddWritePort then
            // checks port and value.
            int value = 0;
            if (status == PortStatus.Set)
            {
                value = 1;
            }
            else
            {
                value = 0;
            }
            AddWritePort((WritePort) (int) port, value);
        }

        /// <summary>
        /// Modifies the group output status. This method can only be used as a single shape to update a VectorImage and ScanSystem and cannot be used in a group.
        /// </summary>
        /// <param name="port">The register</param>
        /// <param name="value">The value to assign to group port</param>
        [ComVisible(false)]
        [Obsolete("This method is obsolete. Use AddWritePort method instead.", false)]
        public void ModifyPort(GroupPort port, int value)
        {
            // The GroupPort value is mapped onto WritePort by its number; AddWritePort checks both
            // port and value.
            AddWritePort((WritePort) (int)port, value);
        }

        /// <summary>
        /// Wraps port and value in a WritePortShape so the range checks and the layer record happen
        /// in the overload below.
        /// </summary>
        public void AddWritePort(WritePort port, int value)
        {
            WritePortShape writePortShape = new WritePortShape();
            writePortShape.Port = port;
            writePortShape.Value = value;

            AddWritePort(writePortShape);
        }

        /// <summary>
        /// Adds a WritePort.
        /// </summary>
        public void AddWritePort(WritePortShape writePortShape)
        {
            // Checks the value against the range of its port number and normalises it before
            // anything is added. Ports 0 to 31 accept any value and store zero as 0 and anything
            // else as 1. Ports 100 and 102 accept 0 to 255, port 101 accepts 0 to 65535, and ports
            // 103 and 104 accept 0 to 4095. Any other port throws ArgumentException, and an
            // out-of-range value throws ArgumentOutOfRangeException. Example: port 3 with value 42
            // writes 1; port 101 with 70000 throws.
            WritePort writePortIndex = writePortShape.Port;
            int writePortValue = writePortShape.Value;

            int portNumber = (int)writePortIndex;
            int transformedPortValue = writePortValue;
            bool isPortValueInError = false;

            const int minGroupPortValue = 0;
            const int maxGroupPortValue = 31;

            // These ports hold one bit, so any nonzero value, negative ones included, becomes 1:
            // -5 writes 1.
            if (portNumber >= minGroupPortValue && portNumber <= maxGroupPortValue)
            {
                if (writePortValue == 0)
                {
                    transformedPortValue = 0;
                }
                else
                {
                    transformedPortValue = 1;
                }
            }
            else if (portNumber == 100)
            {
                const int minAOValue = 0;
                const int maxAOValue = 255;

                if (writePortValue >= minAOValue && writePortValue <= maxAOValue)
                {
                    transformedPortValue = writePortValue;
                }
                else
                {
                    isPortValueInError = true;
                }
            }
            else if (portNumber == 101)
            {
                const int minPDValue = 0;
                const int maxPDValue = 65535;

                if (writePortValue >= minPDValue && writePortValue <= maxPDValue)
                {
                    transformedPortValue = writePortValue;
                }
                else
                {
                    isPortValueInError = true;
                }
            }
            else if (portNumber == 102)
            {
                const int minPPValue = 0;
                const int maxPPValue = 255;

                if (writePortValue >= minPPValue && writePortValue <= maxPPValue)
                {
                    transformedPortValue = writePortValue;
                }
                else
                {
                    isPortValueInError = true;
                }
            }
            else if (portNumber == 103 || portNumber == 104)
            {
                const int minPWValue = 0;
                const int maxPWValue = 4095;

                if (writePortValue >= minPWValue && writePortValue <= maxPWValue)
                {
                    transformedPortValue = writePortValue;
                }
                else
                {
                    isPortValueInError = true;
                }
            }
            else
            {
                throw new ArgumentException("The port number is not supported.");
            }

            // Reached only for ports 100 to 104, since ports 0 to 31 never set the flag and
            // unknown ports have already thrown.
            if (isPortValueInError)
            {
                throw new ArgumentOutOfRangeException("The port value is not within the valid range.");
            }

            // The command carries the port as a plain int plus the normalised value. A port write
            // has no extent, so the bounding box stays as it is.
            WritePortScanCommand writePortScanCommand = new WritePortScanCommand();

            writePortScanCommand.Port = portNumber;
            writePortScanCommand.Value = transformedPortValue;
            AddToVectorImageWithoutUpdatingBoundingBox(writePortScanCommand, writePortShape);
        }

        /// <summary>
        /// Adds a line. This method can be called within a group many times but can't be used as a single shape to update a VectorImage or ScanSystem.
        /// </summary>
        /// <param name="startX">The start X coordinate.</param>
        /// <param name="startY">The start Y coordinate.</param>
        /// <param name="startZ">The start Z coordinate.</param>
        /// <param name="endX">The end X coordinate.</param>
        /// <param name="endY">The end Y coordinate.</param>
        /// <param name="endZ">The end Z coordinate.</param>
        public void AddLine(float startX, float startY, float startZ, float endX, float endY, float endZ)
        {
            // Builds a LineShape without its own laser setting, so the overload below keeps the
            // current LaserProperties.
            LineShape lineShape = new LineShape();

            lineShape.StartPoint = new Point3D(startX, startY, startZ);
            lineShape.EndPoint = new Point3D(endX, endY, endZ);
            AddLine(lineShape);
        }


        /// <summary>
        /// Adds a Line Shape. This method can be called within a group many times but can't be used as a single shape to update a VectorImage or ScanSystem.
        /// </summary>
        public void AddLine(LineShape lineShape)
        {
            // The coordinates are copied field by field onto the command's start and end points.
            // The line's own laser setting, if it has one, is applied before the command is added,
            // because AddToVectorImage reads the laser state at the moment of the add.
            LineScanCommand scanLine = new LineScanCommand();

            scanLine.StartPoint.X = lineShape.StartPoint.X;
            scanLine.StartPoint.Y = lineShape.StartPoint.Y;
            scanLine.StartPoint.Z = lineShape.StartPoint.Z;
            scanLine.Endpoint.X = lineShape.EndPoint.X;
            scanLine.Endpoint.Y = lineShape.EndPoint.Y;
            scanLine.Endpoint.Z = lineShape.EndPoint.Z;

            CheckAndSetLaserProperties(lineShape.LaserParameters);

            AddToVectorImageAndUpdateBoundingBox(scanLine, lineShape);
        }

        /// <summary>
        /// Adds a circle. This method can be called within a group many times but can't be used as a single shape to update a VectorImage or ScanSystem.
        /// </summary>
        /// <param name="centerX"> The X-coordinate of the circle center.</param>
        /// <param name="centerY"> The Y-coordinate of the circle center.</param>
        /// <param name="centerZ"> The Z-coordinate of the circle center.</param>
        /// <param name="radius">The circle radius.</param>
        public void AddCircle(float centerX, float centerY, float centerZ, float radius)
        {
            // Full circle expressed as an elliptical arc with ratio 1 starting at angle 0. The
            // layer gets a CircleShape holding only center and radius, and no laser setting is
            // applied here.
            bool clockwise = false;
            EllipticalArcScanCommand elipArc = new EllipticalArcScanCommand();
            elipArc.CenterPoint.X = centerX;
            elipArc.CenterPoint.Y = centerY;
            elipArc.CenterPoint.Z = centerZ;
            elipArc.MajorAxisLength = radius;
            elipArc.RatioMinorMajor = 1.0f;
            elipArc.StartAngle = 0.0F;
            if (clockwise)
                elipArc.SweepAngle = (float)-(2 * Math.PI);
            else
                elipArc.SweepAngle = (float)(2 * Math.PI);

            CircleShape circleShape = new CircleShape();
            circleShape.CenterPoint = new Point3D(centerX, centerY, centerZ);
            circleShape.Radius = radius;

            AddToVectorImageAndUpdateBoundingBox(elipArc, circleShape);
        }

        /// <summary>
        /// Adds a circle. This method can be called within a group many times but can't be used as a single shape to update a VectorImage or ScanSystem.
        /// </summary>
        public void AddCircle(CircleShape circleShape)
        {
            // Account for cutter compensation by determining if there is an outer circle radial offset required:
            float radius = circleShape.Radius;

            // Cutter compensation on a circle changes only the radius. Outer adds the width. Any
            // other direction subtracts it, but only when the width is smaller than the radius.
            // For example, with radius 5: width 1 gives 6 outward and 4 otherwise. With width
            // 5 or more, the radius stays 5.
            if(circleShape.CutterCompensationWidth > 0.0f)
            {
                CutterCompensationDirection direction = circleShape.CutterCompensationDirection;
                float offsetMagnitude = circleShape.CutterCompensationWidth;

                if (direction == CutterCompensationDirection.Outer)
                {
                    radius += offsetMagnitude;
                }
                else if(offsetMagnitude < radius)
                {
                    radius -= offsetMagnitude;
                }
                // For all other cases the radius may remain unchanged - they are treated like centerline (0.0f) offset
            }

            // A full turn whose sign gives the direction: clockwise sweeps -2π, otherwise +2π,
            // starting at the shape's StartAngle.
            float sweep = circleShape.Clockwise ? (float)-(2 * Math.PI) : (float)(2 * Math.PI);

            // The laser setting is applied before AddEllipticalArc so the new command takes it.
            // The 9-argument overload then records a new EllipticalArcShape with the compensated
            // radius instead of the CircleShape passed in.
            CheckAndSetLaserProperties(circleShape.LaserParameters);

            AddEllipticalArc(circleShape.CenterPoint.X, circleShape.CenterPoint.Y, circleShape.CenterPoint.Z, radius, 0, 1.0f, circleShape.StartAngle, sweep, circleShape.MaximumSegmentationError);
        }

        /// <summary>
        /// Adds an arc. This method can be called within a group many times but can't be used as a single shape to update a VectorImage or ScanSystem.
        /// </summary>
        /// <param name="centerX">The X-coordinate of the arc center.</param>
        /// <param name="centerY">The Y-coordinate of the arc center.</param>
        /// <param name="centerZ">The Z-coordinate of the arc center.</param>
        /// <param name="radius">The radius.</param>
        /// <param name="startAngle">The start angle.</param>
        /// <param name="sweepAngle">The sweep angle.</param>
        public void AddArc(float centerX, float centerY, float centerZ, float radius, float startAngle, float sweepAngle)
        {
            // A zero sweep is rejected before anything is built, so no command, box change or
            // layer record happens. Non-zero sweeps of either sign are accepted.
            if (sweepAngle == 0.0F)
            {
                throw new ArgumentOutOfRangeException("sweepAngle", "sweep angle should not be eaqual to zero");
            }

            // Circular arc as an elliptical arc with ratio 1 and axis angle 0; the layer gets an
            // ArcShape with the same center, radius and angles.
            EllipticalArcScanCommand elipArc = new EllipticalArcScanCommand();
            elipArc.CenterPoint.X = centerX;
            elipArc.CenterPoint.Y = centerY;
            elipArc.CenterPoint.Z = centerZ;
            elipArc.StartAngle = startAngle;
            elipArc.SweepAngle = sweepAngle;
            elipArc.MajorAxisLength = radius;
            elipArc.RatioMinorMajor = 1.0F;
            elipArc.AxisAngle = 0.0F;

            ArcShape arcShape = new ArcShape();
            arcShape.CenterPoint = new Point3D(centerX, centerY, centerZ);
            arcShape.Radius = radius;
            arcShape.StartAngle = startAngle;
            arcShape.SweepAngle = sweepAngle;
            AddToVectorImageAndUpdateBoundingBox(elipArc, arcShape);
        }

        public void AddArc(ArcShape arcShape)
        {
            // With a positive compensation width the arc is rebuilt as a framework elliptical arc
            // and offset by AddCutterComponsationResult, which adds the offset pieces as a group.
            // Otherwise it is added directly. A tolerance of zero or less becomes 0.01 on the
            // compensated path but goes unchanged to the direct path.
            float radius = arcShape.Radius;
            if (arcShape.CutterCompensationWidth > 0)
            {
                float maximumSegmentationError = (arcShape.MaximumSegmentationError > 0) ? arcShape.MaximumSegmentationError : 0.01f;

                IxtadorEllipticalArc ixtadorArc = (IxtadorEllipticalArc) ShapeFactory.CreateShape(IxtadorShapeType.EllipticalArc);
                ixtadorArc.CenterPoint = new IxtadorPoint(arcShape.CenterPoint.X, arcShape.CenterPoint.Y, arcShape.CenterPoint.Z);
                ixtadorArc.MajorLength = arcShape.Radius;
                ixtadorArc.RatioMinorMajor = 1.0f;
                ixtadorArc.AxisAngle = 0.0f;
                ixtadorArc.StartAngle = arcShape.StartAngle;
                ixtadorArc.SweepAngle = arcShape.SweepAngle;

                // The center Z is passed as the elevation that GetScanShape adds to the Z of each
                // offset piece.
                float elevation = arcShape.CenterPoint.Z;

                CheckAndSetLaserProperties(arcShape.LaserParameters);

                AddCutterComponsationResult(ixtadorArc, elevation, arcShape.CutterCompensationDirection, arcShape.CutterCompensationWidth, arcShape.CutterCompensationExtensionStyle, maximumSegmentationError);
            }
            else
            {
                CheckAndSetLaserProperties(arcShape.LaserParameters);

                AddEllipticalArc(arcShape.CenterPoint.X, arcShape.CenterPoint.Y, arcShape.CenterPoint.Z, radius, 0, 1.0f, arcShape.StartAngle, arcShape.SweepAngle, arcShape.MaximumSegmentationError);
            }
        }

        /// <summary>
        /// Adds an arc. This method can be called within a group many times but can't be used as a single shape to update a VectorImage or ScanSystem.
        /// </summary>
        /// <param name="centerX">The X-coordinate of the arc center.</param>
        /// <param name="centerY">The Y-coordinate of the arc center.</param>
        /// <param name="centerZ">The Z-coordinate of the arc center.</param>
        /// <param name="radius">The radius.</param>
        /// <param name="startAngle">The start angle.</param>
        /// <param name="numberOfTurns">The number of turns.</param>
        /// <param name="isClockwise">The arc rotation direction.</param>
        public void AddArc(float centerX, float centerY, float centerZ, float radius, float startAngle, float numberOfTurns, bool isClockwise)
        {
            // Only exactly zero turns is rejected. The sweep is |turns| × 2π, negated when
            // clockwise, so the sign of numberOfTurns has no effect. Example: 1.5 turns clockwise
            // gives -3π ≈ -9.42, and -1.5 turns counter-clockwise gives +3π.
            if (numberOfTurns == 0)
            {
                throw new ArgumentOutOfRangeException("numberOfTurns", "Number of turns should be greater than zero");
            }

            EllipticalArcScanCommand elipArc = new EllipticalArcScanCommand();

            elipArc.CenterPoint.X = centerX;
            elipArc.CenterPoint.Y = centerY;
            elipArc.CenterPoint.Z = centerZ;
            elipArc.StartAngle = startAngle;
            float sweepAngle = (float)Math.Abs(numberOfTurns * 2 * Math.PI);
            float fSweepAngle = System.Convert.ToSingle(isClockwise ? -sweepAngle : sweepAngle);
            elipArc.SweepAngle = fSweepAngle;
            elipArc.MajorAxisLength = radius;
            elipArc.RatioMinorMajor = 1.0F;
            elipArc.AxisAngle = 0.0F;

            // The layer record is an EllipticalArcShape carrying the signed multi-turn sweep, so a
            // replay goes through AddEllipticalArc(EllipticalArcShape).
            EllipticalArcShape ellipticalArcShape = new EllipticalArcShape();
            ellipticalArcShape.CenterPoint = new Point3D(centerX, centerY, centerZ);
            ellipticalArcShape.MajorLength = radius;
            ellipticalArcShape.MajorAxisAngle = 0.0F;
            ellipticalArcShape.RatioMinorMajor = 1.0F;
            ellipticalArcShape.StartAngle = startAngle;
            ellipticalArcShape.SweepAngle = fSweepAngle;
            AddToVectorImageAndUpdateBoundingBox(elipArc, ellipticalArcShape);
        }

        /// <summary>
        /// Adds an ellipse. This method can be called within a group many times but can't be used as a single shape to update a VectorImage or ScanSystem.
        /// </summary>
        /// <param name="centerX"> The X-coordinate of the ellipse center.</param>
        /// <param name="centerY">The Y-coordinate of the ellipse center.</param>
        /// <param name="centerZ">The Z-coordinate of the ellipse center.</param>
        /// <param name="majorAxisLength">The major axis length.</param>
        /// <param name="majorAxisAngle">The major axis angle.</param>
        /// <param name="ratioMinorMajor">The ratio of minor to major axes.</param>
        public void AddEllipse(float centerX, float centerY, float centerZ, float majorAxisLength, float majorAxisAngle, float ratioMinorMajor)
        {
            // Full ellipse with start 0 and sweep +2π, tilted by majorAxisAngle. No laser setting
            // is applied here.
            EllipticalArcScanCommand elipArc = new EllipticalArcScanCommand();
            elipArc.CenterPoint.X = centerX;
            elipArc.CenterPoint.Y = centerY;
            elipArc.CenterPoint.Z = centerZ;
            elipArc.MajorAxisLength = majorAxisLength;
            elipArc.AxisAngle = majorAxisAngle;
            elipArc.StartAngle = 0.0f;
            elipArc.RatioMinorMajor = ratioMinorMajor;
            elipArc.SweepAngle = (float)(2.0F * Math.PI);

            EllipseShape ellipse = new EllipseShape();
            ellipse.CenterPoint = new Point3D(centerX, centerY, centerZ);
            ellipse.MajorLength = majorAxisLength;
            ellipse.MajorAxisAngle = majorAxisAngle;
            ellipse.RatioMinorMajor = ratioMinorMajor;
            AddToVectorImageAndUpdateBoundingBox(elipArc, ellipse);
        }

        /// <summary>
        /// Adds an ellipse. This method can be called within a group many times but can't be used as a single shape to update a VectorImage or ScanSystem.
        /// </summary>
        public void AddEllipse(EllipseShape ellipseShape)
        {
            // The laser setting comes first so both branches add their commands under it. A
            // tolerance of zero or less falls back to 0.01, but only the compensated branch uses
            // that fallback.
            CheckAndSetLaserProperties(ellipseShape.LaserParameters);

            float maximumSegmentationError = (ellipseShape.MaximumSegmentationError > 0) ? ellipseShape.MaximumSegmentationError : 0.01f;

            // The ellipse is first exploded into dots and lines within the tolerance, and each
            // piece is offset separately with Round extension style, so every piece arrives as its
            // own group through AddCutterComponsationResult.
            if (ellipseShape.CutterCompensationWidth > 0)
            {
                IxtadorEllipticalArc ixtadorArc = (IxtadorEllipticalArc) ShapeFactory.CreateShape(IxtadorShapeType.EllipticalArc);
                ixtadorArc.CenterPoint = new IxtadorPoint(ellipseShape.CenterPoint.X, ellipseShape.CenterPoint.Y, ellipseShape.CenterPoint.Z);
                ixtadorArc.MajorLength = ellipseShape.MajorLength;
                ixtadorArc.RatioMinorMajor = ellipseShape.RatioMinorMajor;
                ixtadorArc.AxisAngle = ellipseShape.MajorAxisAngle;
                ixtadorArc.StartAngle = ellipseShape.StartAngle;
                ixtadorArc.SweepAngle = ellipseShape.Clockwise ? (float)-(2 * Math.PI) : (float)(2 * Math.PI);

                ShapeExplodeResult origShapeExplodeResult = ShapeExploder.ExplodeShapes(ixtadorArc, ExplodeOption.DotsAndLines, true, maximumSegmentationError);

                float elevation = ellipseShape.CenterPoint.Z;
                for (int i = 0; i < origShapeExplodeResult.ResultShapes.Count; i++)
                {
                    AddCutterComponsationResult(origShapeExplodeResult.ResultShapes[i], elevation, ellipseShape.CutterCompensationDirection, ellipseShape.CutterCompensationWidth, CutterCompensationExtensionStyle.Round, maximumSegmentationError);
                }
            }
            else
            {
                // Without compensation the shape's raw MaximumSegmentationError is passed on, even
                // when it is zero or negative.
                float sweep = ellipseShape.Clockwise ? (float)-(2 * Math.PI) : (float)(2 * Math.PI);

                AddEllipticalArc(ellipseShape.CenterPoint.X, ellipseShape.CenterPoint.Y,
                    ellipseShape.CenterPoint.Z, ellipseShape.MajorLength, ellipseShape.MajorAxisAngle,
                    ellipseShape.RatioMinorMajor, ellipseShape.StartAngle, sweep, ellipseShape.MaximumSegmentationError);
            }
        }

        /// <summary>
        /// Adds an elliptical arc. This method can be called within a group many times but can't be used as a single shape to update a VectorImage or ScanSystem.
        /// </summary>
        /// <param name="centerX">The X-coordinate of the arc center.</param>
        /// <param name="centerY">The Y-coordinate of the arc center.</param>
        /// <param name="centerZ">The Z-coordinate of the arc center.</param>
        /// <param name="majorAxisLength">The major axis length.</param>
        /// <param name="majorAxisAngle">The major axis angle.</param>
        /// <param name="ratioMinorMajor">The ratio of minor to major axes.</param>
        /// <param name="startAngle">The start angle of the elliptical arc. If drawing the elliptical arc with a laser, the arc will start at the starting angle. If the angle is increasing the beam will traverse the shape in the counter clockwise direction. If the angle is decreasing the beam will traverse the shape in the clockwise direction</param>
        /// <param name="sweepAngle">The sweep angle. The sweep angle is the angle that defines how much of the ellipse is drawn relative to the starting angle. This is measured from the starting angle.</param>
        public void AddEllipticalArc(float centerX, float centerY, float centerZ, float majorAxisLength, float majorAxisAngle, float ratioMinorMajor, float startAngle, float sweepAngle)
        {
            // Zero sweep is rejected before any state changes.
            if (sweepAngle == 0.0F)
            {
                throw new ArgumentOutOfRangeException("sweepAngle", "sweep angle should not be eaqual to zero");
            }

            EllipticalArcScanCommand elpiArc = new EllipticalArcScanCommand();
            elpiArc.CenterPoint.X = centerX;
            elpiArc.CenterPoint.Y = centerY;
            elpiArc.CenterPoint.Z = centerZ;
            elpiArc.MajorAxisLength = majorAxisLength;
            elpiArc.AxisAngle = majorAxisAngle;
            elpiArc.RatioMinorMajor = ratioMinorMajor;
            // Only the command's start angle is reduced modulo 2π; the recorded shape keeps the
            // caller's value. C# float remainder keeps the sign of the dividend, so 7.0 becomes
            // about 0.717 and -7.0 about -0.717.
            elpiArc.StartAngle = startAngle % ((float)(2 * Math.PI));
            elpiArc.SweepAngle = sweepAngle;
            // This overload takes no tolerance from the caller and puts -1 on the command.
            elpiArc.MaximumSegmentationError = -1;

            EllipticalArcShape ellipticalArcShape = new EllipticalArcShape();
            ellipticalArcShape.CenterPoint = new Point3D(centerX, centerY, centerZ);
            ellipticalArcShape.MajorLength = majorAxisLength;
            ellipticalArcShape.MajorAxisAngle = majorAxisAngle;
            ellipticalArcShape.RatioMinorMajor = ratioMinorMajor;
            ellipticalArcShape.StartAngle = startAngle;
            ellipticalArcShape.SweepAngle = sweepAngle;
            AddToVectorImageAndUpdateBoundingBox(elpiArc, ellipticalArcShape);
        }

        /// <summary>
        /// Adds an elliptical arc. This method can be called within a group many times but can't be used as a single shape to update a VectorImage or ScanSystem.
        /// </summary>
        public void AddEllipticalArc(EllipticalArcShape ellipticalArcShape)
        {
            // Same pattern as AddEllipse: laser first, and a tolerance of zero or less becomes
            // 0.01 for compensation. Unlike AddEllipse, the offset pieces use the shape's own
            // extension style.
            CheckAndSetLaserProperties(ellipticalArcShape.LaserParameters);

            float maximumSegmentationError = (ellipticalArcShape.MaximumSegmentationError > 0) ? ellipticalArcShape.MaximumSegmentationError : 0.01f;

            if (ellipticalArcShape.CutterCompensationWidth > 0)
            {
                IxtadorEllipticalArc ixtadorArc = (IxtadorEllipticalArc) ShapeFactory.CreateShape(IxtadorShapeType.EllipticalArc);
                ixtadorArc.CenterPoint = new IxtadorPoint(ellipticalArcShape.CenterPoint.X, ellipticalArcShape.CenterPoint.Y, ellipticalArcShape.CenterPoint.Z);
                ixtadorArc.MajorLength = ellipticalArcShape.MajorLength;
                ixtadorArc.RatioMinorMajor = ellipticalArcShape.RatioMinorMajor;
                ixtadorArc.AxisAngle = ellipticalArcShape.MajorAxisAngle;
                ixtadorArc.StartAngle = ellipticalArcShape.StartAngle;
                ixtadorArc.SweepAngle = ellipticalArcShape.SweepAngle;

                ShapeExplodeResult origShapeExplodeResult = ShapeExploder.ExplodeShapes(ixtadorArc, ExplodeOption.DotsAndLines, true, maximumSegmentationError);

                float elevation = ellipticalArcShape.CenterPoint.Z;
                for (int i = 0; i < origShapeExplodeResult.ResultShapes.Count; i++)
                {
                    AddCutterComponsationResult(origShapeExplodeResult.ResultShapes[i], elevation, ellipticalArcShape.CutterCompensationDirection, ellipticalArcShape.CutterCompensationWidth, ellipticalArcShape.CutterCompensationExtensionStyle, maximumSegmentationError);
                }
            }
            else
            {
                // The uncompensated path hands the raw tolerance to the 9-argument overload.
                AddEllipticalArc(ellipticalArcShape.CenterPoint.X, ellipticalArcShape.CenterPoint.Y,
                    ellipticalArcShape.CenterPoint.Z, ellipticalArcShape.MajorLength,
                    ellipticalArcShape.MajorAxisAngle, ellipticalArcShape.RatioMinorMajor,
                    ellipticalArcShape.StartAngle, ellipticalArcShape.SweepAngle,
                    ellipticalArcShape.MaximumSegmentationError);
            }
        }

        /// <summary>
        /// Adds an elliptical arc. This method can be called within a group many times but can't be used as a single shape to update a VectorImage or ScanSystem.
        /// </summary>
        /// <param name="centerX">The X-coordinate of the arc center.</param>
        /// <param name="centerY">The Y-coordinate of the arc center.</param>
        /// <param name="centerZ">The Z-coordinate of the arc center.</param>
        /// <param name="majorAxisLength">The major axis length.</param>
        /// <param name="majorAxisAngle">The major axis angle.</param>
        /// <param name="ratioMinorMajor">The ratio of minor to major axes.</param>
        /// <param name="startAngle">The start angle.</param>
        /// <param name="sweepAngle">The sweep angle.</param>
        /// <param name="maxSegmentationError">The max segmentation error.</param>
        public void AddEllipticalArc(float centerX, float centerY, float centerZ, float majorAxisLength, float majorAxisAngle, float ratioMinorMajor, float startAngle, float sweepAngle, float maxSegmentationError)
        {
            // Same checks and modulo as the 8-argument overload, but the caller's tolerance goes
            // onto the command.
            if (sweepAngle == 0.0F)
            {
                throw new ArgumentOutOfRangeException("sweepAngle", "sweep angle should not be eaqual to zero");
            }

            EllipticalArcScanCommand elpiArc = new EllipticalArcScanCommand();
            elpiArc.CenterPoint.X = centerX;
            elpiArc.CenterPoint.Y = centerY;
            elpiArc.CenterPoint.Z = centerZ;
            elpiArc.MajorAxisLength = majorAxisLength;
            elpiArc.AxisAngle = majorAxisAngle;
            elpiArc.RatioMinorMajor = ratioMinorMajor;
            elpiArc.StartAngle = startAngle % ((float)(2 * Math.PI));
            elpiArc.SweepAngle = sweepAngle;
            elpiArc.MaximumSegmentationError = maxSegmentationError;

            EllipticalArcShape ellipticalArcShape = new EllipticalArcShape();
            ellipticalArcShape.CenterPoint = new Point3D(centerX, centerY, centerZ);
            ellipticalArcShape.MajorLength = majorAxisLength;
            ellipticalArcShape.MajorAxisAngle = majorAxisAngle;
            ellipticalArcShape.RatioMinorMajor = ratioMinorMajor;
            ellipticalArcShape.StartAngle = startAngle;
            ellipticalArcShape.SweepAngle = sweepAngle;
            AddToVectorImageAndUpdateBoundingBox(elpiArc, ellipticalArcShape);
        }

        /// <summary>
        /// Adds an elliptical arc. This method can be called within a group many times but can't be used as a single shape to update a VectorImage or ScanSystem.
        /// </summary>
        /// <param name="centerX">The X-coordinate of the arc center.</param>
        /// <param name="centerY">The Y-coordinate of the arc center.</param>
        /// <param name="centerZ">The Z-coordinate of the arc center.</param>
        /// <param name="majorAxisLength">The major axis length.</param>
        /// <param name="majorAxisAngle">The major axis angle.</param>
        /// <param name="ratioMinorMajor">The ratio of minor to major axes.</param>
        /// <param name="startAngle">The start angle.</param>
        /// <param name="sweepAngle">The sweep angle.</param>
        /// <param name="maxSegmentationError">The max segmentation error.</param>
        /// <param name="cutterCompensationDirection">The cutter compensation direction.</param>
        /// <param name="cutterCompensationWidth">The cutter compensation width.</param>
        /// <param name="extensionStyle">The cutter compensation extension style.</param>
        public void AddEllipticalArc(float centerX, float centerY, float centerZ, float majorAxisLength, float majorAxisAngle, float ratioMinorMajor, float startAngle, float sweepAngle, float maxSegmentationError, CutterCompensationDirection cutterCompensationDirection, float cutterCompensationWidth, CutterCompensationExtensionStyle extensionStyle)
        {
            // Zero sweep is rejected even when the compensated path would be taken.
            if (sweepAngle == 0.0F)
            {
                throw new ArgumentOutOfRangeException("sweepAngle", "sweep angle should not be eaqual to zero");
            }

            // A positive width sends the arc, without exploding it first, to
            // AddCutterComponsationResult with the given extension style and tolerance. A width of
            // zero or less builds the command directly. This overload applies no laser setting in
            // either branch.
            if (cutterCompensationWidth > 0)
            {
                IxtadorEllipticalArc arc = (IxtadorEllipticalArc) ShapeFactory.CreateShape(IxtadorShapeType.EllipticalArc);
                arc.CenterPoint = new IxtadorPoint(centerX, centerY, centerZ);
                arc.MajorLength = majorAxisLength;
                arc.RatioMinorMajor = ratioMinorMajor;
                arc.AxisAngle = majorAxisAngle;
                arc.StartAngle = startAngle;
                arc.SweepAngle = sweepAngle;

                // centerZ is the elevation offset added to the Z of each offset piece.
                float elevation = centerZ;

                AddCutterComponsationResult(arc, elevation, cutterCompensationDirection, cutterCompensationWidth, extensionStyle, maxSegmentationError);
            }
            else
            {
                EllipticalArcScanCommand elpiArc = new EllipticalArcScanCommand();
                elpiArc.CenterPoint.X = centerX;
                elpiArc.CenterPoint.Y = centerY;
                elpiArc.CenterPoint.Z = centerZ;
                elpiArc.MajorAxisLength = majorAxisLength;
                elpiArc.AxisAngle = majorAxisAngle;
                elpiArc.RatioMinorMajor = ratioMinorMajor;
                // Modulo applies to the command's start angle only, as in the other overloads.
                elpiArc.StartAngle = startAngle % ((float) (2 * Math.PI));
                elpiArc.SweepAngle = sweepAngle;
                elpiArc.MaximumSegmentationError = maxSegmentationError;

                EllipticalArcShape ellipticalArcShape = new EllipticalArcShape();
                ellipticalArcShape.CenterPoint = new Point3D(centerX, centerY, centerZ);
                ellipticalArcShape.MajorLength = majorAxisLength;
                ellipticalArcShape.MajorAxisAngle = majorAxisAngle;
                ellipticalArcShape.RatioMinorMajor = ratioMinorMajor;
                ellipticalArcShape.StartAngle = startAngle;
                ellipticalArcShape.SweepAngle = sweepAngle;
                AddToVectorImageAndUpdateBoundingBox(elpiArc, ellipticalArcShape);
            }
        }

        /// <summary>
        /// Adds a precision circle. This method can be called within a group many times but can't be used as a single shape to update a VectorImage or ScanSystem.
        /// </summary>
        /// <param name="centerX">The X-coordinate of the circle center.</param>
        /// <param name="centerY">The Y-coordinate of the circle center.</param>
        /// <param name="centerZ">The Z-coordinate of the circle center.</param>
        /// <param name="radius">The radius.</param>
        /// <param name="maximumSegmentationError">The maximum segmentation error.</param>
        public void AddPrecisionCircle(float centerX, float centerY, float centerZ, float radius, float maximumSegmentationError)
        {
            // A dedicated precision-circle command carrying the caller's tolerance. The layer
            // record is a CircleShape with center and radius only.
            PrecisionCircleScanCommand precisionCircle = new PrecisionCircleScanCommand();
            precisionCircle.CenterPoint.X = centerX;
            precisionCircle.CenterPoint.Y = centerY;
            precisionCircle.CenterPoint.Z = centerZ;
            precisionCircle.Radius = radius;
            precisionCircle.MaximumSegmentationError = maximumSegmentationError;

            CircleShape circleShape = new CircleShape();
            circleShape.CenterPoint = new Point3D(centerX, centerY, centerZ);
            circleShape.Radius = radius;
            AddToVectorImageAndUpdateBoundingBox(precisionCircle, circleShape);
        }

        /// <summary>
        /// Adds a rectangle.This method can be called within a group many times but can't be used as a single shape to
        /// update a VectorImage or ScanSystem.
        /// </summary>
        /// <param name="x">The start X coordinate.</param>
        /// <param name="y">The start Y coordinate.</param>
        /// <param name="width">The width.</param>
        /// <param name="height">The height.</param>
        /// <param name="angle">The rotate angle.</param>
        /// <param name="elevation">The elevation.</param>
        public void AddRectangle(float x, float y, float width, float height, float angle, float elevation)
        {
            // The corners are laid out from (x, y) along the width and then the height, and the
            // other three are rotated about that first corner by angle, so (x, y) stays fixed.
            // Example: x 0, y 0, width 10, height 5, angle 0 gives (0,0), (10,0), (10,5), (0,5).
            PolylineScanCommand scanRectangle = new PolylineScanCommand();
            Point3D p0 = new Point3D(x, y, elevation);
            Point3D p1 = new Point3D(x + width, y, elevation);
            Point3D p2 = new Point3D(x + width, y + height, elevation);
            Point3D p3 = new Point3D(x, y + height, elevation);

            p1.Rotate(angle, p0);
            p2.Rotate(angle, p0);
            p3.Rotate(angle, p0);

            // Closed flag marks the edge from the fourth corner back to the first; that corner is
            // not listed a second time.
            scanRectangle.Closed = true;

            // The same four point objects are handed to both the command and the recorded shape.
            scanRectangle.Vertices.Add(p0);
            scanRectangle.Vertices.Add(p1);
            scanRectangle.Vertices.Add(p2);
            scanRectangle.Vertices.Add(p3);

            PolylineShape polylineShape = new PolylineShape();
            polylineShape.Closed = true;
            polylineShape.AddVertex(p0);
            polylineShape.AddVertex(p1);
            polylineShape.AddVertex(p2);
            polylineShape.AddVertex(p3);

            AddToVectorImageAndUpdateBoundingBox(scanRectangle, polylineShape);
        }

        /// <summary>
        /// Adds a sequence of connected lines. This method can be called within a group many times but can't be used as a single shape to update a VectorImage or ScanSystem.
        /// </summary>
        /// <param name="vertices">The vertices.</param>
        [ComVisible(false)]
        public void AddPolyline(IEnumerable<Point3D> vertices)
        {
            // A vertex is dropped when EqualXY reports it equal to the vertex just before it, so a
            // run of such vertices keeps only its first. The vertex objects themselves go into the
            // command, while the recorded shape gets ScanShapeSupporter.Clone results. An empty
            // sequence still adds a command with no vertices.
            PolylineScanCommand scanPolyline = new PolylineScanCommand();
            Point3D lastVertex = null;
            foreach (Point3D v in vertices)
            {
                if (lastVertex != null && !lastVertex.EqualXY(v))
                {
                    scanPolyline.Vertices.Add(v);
                    lastVertex.Copy(v.X, v.Y, v.Z);
                }
                else
                {
                    if (lastVertex == null)
                    {
                        scanPolyline.Vertices.Add(v);
                        lastVertex = new Point3D();
                    }
                    lastVertex = new Point3D(v.X, v.Y, v.Z);
                }
            }
            scanPolyline.Closed = false;

            PolylineShape polylineShape = new PolylineShape();
            polylineShape.Closed = false;
            foreach(Point3D p in scanPolyline.Vertices)
            {
                polylineShape.AddVertex(ScanShapeSupporter.Clone(p));
            }
            AddToVectorImageAndUpdateBoundingBox(scanPolyline, polylineShape);
        }

        /// <summary>
        /// Adds a sequence of connected lines. This method can be called within a group many times but can't be used as a single shape to update a VectorImage or ScanSystem.
        /// </summary>
        public void AddPolyline(PolylineShape polylineShape)
        {
            // Laser first, then three routes. A closed shape with a positive compensation width
            // goes to AddCutterComponsationResult with a fixed 0.001 tolerance. A closed shape
            // without it goes to AddPolygon. An open shape goes to AddPolyline, where the
            // compensation width is not read.
            CheckAndSetLaserProperties(polylineShape.LaserParameters);

            if (polylineShape.Closed && polylineShape.CutterCompensationWidth>0)
            {
                IxtadorPolyline ixtadorPolyline = (IxtadorPolyline)ShapeFactory.CreateShape(IxtadorShapeType.Polyline);
                var vertexCollection = polylineShape.VerticeList;
                List<IxtadorPoint> ixtadorPoints = new List<IxtadorPoint>();
                for (int i = 0; i < vertexCollection.Count; i++)
                {
                    ixtadorPoints.Add(new IxtadorPoint(vertexCollection[i].X, vertexCollection[i].Y, vertexCollection[i].Z));
                }
                ixtadorPolyline.Vertices = ixtadorPoints;
                
                ixtadorPolyline.Closed = polylineShape.Closed;

                float maximumSegmentationError = 0.001f;

                // Elevation is the Z of the first vertex, or 0 for an empty vertex list.
                float elevation = 0f;
                if (polylineShape.VerticeList.Count > 0)
                {
                    elevation = polylineShape.VerticeList[0].Z;
                }

                AddCutterComponsationResult(ixtadorPolyline, elevation, polylineShape.CutterCompensationDirection, polylineShape.CutterCompensationWidth, polylineShape.CutterCompensationExtensionStyle, maximumSegmentationError);
            }
            else if (polylineShape.Closed)
            {
                AddPolygon(polylineShape.VerticeList);
            }
            else
            {                
                AddPolyline(polylineShape.VerticeList);
            }
        }

        /// <summary>
        /// Adds a polygon. This method can be called within a group many times but can't be used as a single shape to update a VectorImage or ScanSystem.
        /// </summary>
        /// <param name="vertices">An iterative list of 3D coordinate vertices</param>
        [ComVisible(false)]
        public void AddPolygon(IEnumerable<Point3D> vertices)
        {
            // Same run-dropping as AddPolyline, but each vertex is compared with Equals instead of
            // EqualXY, and the path is flagged closed.
            PolylineScanCommand scanPolyline = new PolylineScanCommand();
            Point3D lastVertex = null;
            foreach (Point3D v in vertices)
            {
                if (lastVertex != null && !lastVertex.Equals(v))
                {
                    scanPolyline.Vertices.Add(v);
                    lastVertex.Copy(v.X, v.Y, v.Z);
                }
                else
                {
                    if (lastVertex == null)
                    {
                        scanPolyline.Vertices.Add(v);
                        lastVertex = new Point3D();
                    }
                    lastVertex = new Point3D(v.X, v.Y, v.Z);
                }
            }
            scanPolyline.Closed = true;

            PolylineShape polylineShape = new PolylineShape();
            polylineShape.Closed = true;
            foreach(Point3D p in scanPolyline.Vertices)
            {
                polylineShape.AddVertex(ScanShapeSupporter.Clone(p));
            }
            AddToVectorImageAndUpdateBoundingBox(scanPolyline, polylineShape);
        }

        /// <summary>
        /// Adds a degree 3 bezier path. This method can be called within a group many times but can't be used as a single shape to update a VectorImage or ScanSystem.
        /// </summary>
        /// <param name="controlPoints"> The control points. Each degree 3 bezier curve needs 4 control points, and the end point of a previous curve is the starting point of the next curve. So if need to add n Bezier curves, the size of the list must equal 1 + 3n</param>
        [ComVisible(false)]
        public void AddDeg3BezierPath(IEnumerable<Point3D> controlPoints)
        {
            // Each control point goes to both the command and the recorded shape, then the count
            // is checked against 1 + 3n. Four or seven points pass, five throws. An empty list
            // throws as well, since (0 - 1) % 3 is -1 in C#, and a single point passes as zero
            // curves. The check comes before AddToVectorImageAndUpdateBoundingBox, so a rejected
            // path leaves the image unchanged.
            Degree3BezierPathScanCommand degree3BezierPath = new Degree3BezierPathScanCommand();

            degree3BezierPath.MaximumSegmentationError = -1.0f;
            Degree3BezierShape degree3BezierShape = new Degree3BezierShape();
            foreach (Point3D point in controlPoints)
            {
                degree3BezierPath.ControlPoints.Add(point);
                degree3BezierShape.AddControlPoint(point);
            }
            if ((degree3BezierPath.ControlPoints.Count - 1) % 3 != 0)
            {
                throw new ArgumentException(LocalizingResources.ErrorMsg_VectorImage_BezierPathPointCount, "controlPoints");
            }
            AddToVectorImageAndUpdateBoundingBox(degree3BezierPath, degree3BezierShape);
        }

        /// <summary>
        /// Degree3s the bezier path.
        /// </summary>
        /// <param name="controlPoints">The control points.</param>
        /// <param name="maxSegmentationError">The max segmentation error.</param>
        [ComVisible(false)]
        public void AddDeg3BezierPath(IEnumerable<Point3D> controlPoints, float maxSegmentationError)
        {
            // Same as the overload above, with the caller's tolerance set on both the command and
            // the recorded shape.
            Degree3BezierPathScanCommand degree3BezierPath = new Degree3BezierPathScanCommand();

            degree3BezierPath.MaximumSegmentationError = maxSegmentationError;
            Degree3BezierShape degree3BezierShape = new Degree3BezierShape();
            ((IScanShape)degree3BezierShape).MaximumSegmentationError = maxSegmentationError;

            foreach (Point3D point in controlPoints)
            {
                degree3BezierPath.ControlPoints.Add(point);
                degree3BezierShape.AddControlPoint(point);
            }
            if ((degree3BezierPath.ControlPoints.Count - 1) % 3 != 0)
            {
                throw new ArgumentException(LocalizingResources.ErrorMsg_VectorImage_BezierPathPointCount, "controlPoints");
            }
            AddToVectorImageAndUpdateBoundingBox(degree3BezierPath, degree3BezierShape);
        }

        /// <summary>
        /// Adds a Degree 3 bezier path. This method can be called within a group many times but can't be used as a single shape to update a VectorImage or ScanSystem.
        /// </summary>
        public void AddDeg3BezierPath(Degree3BezierShape degree3BezierShape)
        {
            // Closed paths with a positive compensation width are offset through
            // AddCutterComponsationResult with a tolerance defaulting to 0.01. All others become a
            // direct command with a tolerance defaulting to -1. Only the direct path checks the 1
            // + 3n point count.
            CheckAndSetLaserProperties(degree3BezierShape.LaserParameters);

            if(degree3BezierShape.Closed && degree3BezierShape.CutterCompensationWidth>0)
            {
                float maximumSegmentationError = (((IScanShape)degree3BezierShape).MaximumSegmentationError > 0) ? ((IScanShape)degree3BezierShape).MaximumSegmentationError : 0.01f;

                IxtadorBezierPath path = (IxtadorBezierPath) ShapeFactory.CreateShape(IxtadorShapeType.BezierPath);
                var pointCollection = degree3BezierShape.ControlPointList;
                for (int i = 0; i < pointCollection.Count; i++)
                {
                    path.ControlPoints.Add(new IxtadorPoint(pointCollection[i].X, pointCollection[i].Y, pointCollection[i].Z));
                }

                // Elevation is the first control point's Z, or 0 when the list is empty.
                float elevation = 0f;
                if (degree3BezierShape.ControlPointList.Count > 0)
                {
                    elevation = degree3BezierShape.ControlPointList[0].Z;
                }

                AddCutterComponsationResult(path, elevation, degree3BezierShape.CutterCompensationDirection, degree3BezierShape.CutterCompensationWidth, degree3BezierShape.CutterCompensationExtensionStyle, maximumSegmentationError);
            }
            else
            {
                float maximumSegmentationError = (((IScanShape)degree3BezierShape).MaximumSegmentationError > 0) ? ((IScanShape)degree3BezierShape).MaximumSegmentationError : -1f;

                Degree3BezierPathScanCommand degree3BezierPath = new Degree3BezierPathScanCommand();
                degree3BezierPath.MaximumSegmentationError = maximumSegmentationError;

                foreach (Point3D point in degree3BezierShape.ControlPointList)
                {
                    degree3BezierPath.ControlPoints.Add(point);
                }
                if ((degree3BezierPath.ControlPoints.Count - 1) % 3 != 0)
                {
                    throw new ArgumentException(LocalizingResources.ErrorMsg_VectorImage_BezierPathPointCount, "controlPoints");
                }
                // The caller's shape object itself is recorded in the layer.
                AddToVectorImageAndUpdateBoundingBox(degree3BezierPath, degree3BezierShape);
            }
        }

        /// <summary>
        /// Adds a text shape.
        /// </summary>
        [Obsolete("This method is obsolete. Use AddText(TextShape textShape) method instead.")]
        public void AddTextShape(TextShape shape)
        {
            AddText(shape);
        }

        /// <summary>
        /// Adds a text shape.
        /// </summary>
        public void AddText(TextShape textShape)
        {
            // Uses the unit-dependent minimumSegmentSize as the tolerance.
            AddText(textShape, minimumSegmentSize);
        }

        /// <summary>
        /// Adds a text shape.
        /// </summary>
        [Obsolete("This method is obsolete. Use AddText(TextShape textShape, float maximumSegmentationError) method instead.")]
        public void AddTextShape(TextShape shape, float maximumSegmentationError)
        {
            AddText(shape, maximumSegmentationError);
        }

        /// <summary>
        /// Adds a text shape.
        /// </summary>
        public void AddText(TextShape textShape, float maximumSegmentationError)
        {
            // Clearing first keeps hatch ids from an earlier text from matching this text's
            // layers.
            mapHatchToLaserParams.Clear();

            CheckAndSetLaserProperties(textShape.LaserParameters);

            // The framework text gets location, angle, italic, scale, box, line spacing and
            // alignment from the shape. The enum values are cast by number, so the two enum sets
            // must keep the same numbering.
            IxtadorText ixtadorText = ShapeFactory.CreateShape(IxtadorShapeType.Text) as IxtadorText;
            if (ixtadorText.Extender == null)
            {
                ixtadorText.Extender = new PropertyExtender();
            }

            ixtadorText.SetLocation(new IxtadorPoint(textShape.Location.X, textShape.Location.Y, textShape.Location.Z));
            ixtadorText.TextAngle = textShape.Angle;
            ixtadorText.ItalicAngle = textShape.ItalicAngle;
            ixtadorText.ScaleX = textShape.ScaleX;
            ixtadorText.ScaleY = textShape.ScaleY;
            ixtadorText.TextBoxHeight = textShape.TextBoxHeight;
            ixtadorText.TextBoxWidth = textShape.TextBoxWidth;
            ixtadorText.LineSpace = textShape.LineSpace;
            ixtadorText.LineSpaceStyle = (Ixtador.Framework.Util.TextLineSpaceStyle)textShape.LineSpaceStyle;
            ixtadorText.HorizontalAlign = (Ixtador.Framework.Util.TextHorizontalAlign)textShape.HorizontalAlign;
            ixtadorText.VerticalAlign = (Ixtador.Framework.Util.TextVerticalAlign)textShape.VerticalAlign;
            ixtadorText.WordWrap = textShape.WordWrap;
            ixtadorText.TransformationMatrix = textShape.TransformationMatrix.Clone();

            List<CharacterSetting> characterSettingList = new List<CharacterSetting>();
            List<Ixtador.Framework.Hatch.HatchPattern> modifiedHatchList = new List<Ixtador.Framework.Hatch.HatchPattern>();
            // Each text-level hatch is converted with the text angle and keyed by the framework
            // ReferenceId. Dictionary.Add throws ArgumentException when two text hatches share an
            // id.
            foreach (WelveVex.ScanDevice.Base.HatchPattern hatch in textShape.HatchPatternList)
            {
                Ixtador.Framework.Hatch.HatchPattern modifiedHatch = hatch.ToFrameworkTextShapeHatchPattern(textShape.Angle);
                modifiedHatchList.Add(modifiedHatch);
                mapHatchToLaserParams.Add(modifiedHatch.ReferenceId, hatch.LaserParameters);
            }

            // Text-level hatches are inserted at the front of each character's own list, so they
            // come before that character's patterns.
            foreach (Character charInfo in textShape.Characters)
            {
                CharacterSetting character = CreateCharacterSetting(charInfo);
                character.AutoKerning = textShape.Kerning;
                character.HatchPatternList.InsertRange(0, modifiedHatchList);
                characterSettingList.Add(character);
            }

            // Character-level settings only fill ids missing from the map, so a text-level hatch
            // wins when both use the same id.
            foreach(KeyValuePair<int, LaserParameters> charLaser in textShape.GetMapCharHatchToLaserParams())
            {
                if(!mapHatchToLaserParams.ContainsKey(charLaser.Key))
                {
                    mapHatchToLaserParams.Add(charLaser.Key, charLaser.Value);
                }
            }

            // The characters become RTF that the framework lays out; GetIxtadorShapeData then
            // returns the outlines grouped into named layers.
            RtfGenerator generator = new RtfGenerator();
            ixtadorText.Text = generator.GenerateRtf(characterSettingList);

            var layers = Ixtador.Framework.Util.TextUtil.GetIxtadorShapeData(ixtadorText);
            // Passed to GetScanShape as addPrecisionCircleIfPossible, so text arcs never become
            // precision circles.
            bool isLCS = false;

            // Fallback setting: the text's own, else the current LaserProperties. It is applied
            // for layer "0" and applied again after the loop.
            LaserParameters defaultLaserParams;
            if (textShape.LaserParameters != null)
            {
                defaultLaserParams = textShape.LaserParameters;
            }
            else
            {
                defaultLaserParams = LaserProperties;
            }

            foreach (var layer in layers)
            {
                // Layer "0" takes the fallback setting. Any other name is parsed as a hatch id,
                // and its setting is applied only if the parse succeeds, the id is in the map and
                // the mapped value is not null. A name failing any of these keeps the setting of
                // the layer before it. Example: layers "0", "7", "x" with hatch 7 mapped give "0"
                // the fallback, "7" hatch 7's setting, and "x" hatch 7's setting again.
                if (layer.LayerName != "0")
                {
                    int layNameInt = -1;
                    if (int.TryParse(layer.LayerName, out layNameInt))
                    {
                        if (mapHatchToLaserParams.ContainsKey(layNameInt))
                        {
                            LaserParameters currentHatchLaserParams = mapHatchToLaserParams[layNameInt];
                            if (currentHatchLaserParams != null)
                            {
                                SetVectorImageLaserProperties(currentHatchLaserParams);
                            }
                        }
                    }
                }
                else
                {
                    SetVectorImageLaserProperties(defaultLaserParams);
                }

                foreach (var shape in layer.ShapeList)
                {
                    // Each outline is converted with the text's Z as elevation offset and sent to
                    // its typed Add method. That method adds the command and records the converted
                    // piece, not the TextShape, unless recording is disabled. GetScanShape throws
                    // NotSupportedException for outline types other than dot, polyline, elliptical
                    // arc and line.
                    AddShapeToVectorImage(GetScanShape(shape, isLCS, textShape.Location.Z, textShape.DotDurationMicroseconds, maximumSegmentationError), this);
                }
            }
            // Applies the fallback again so a hatch setting does not carry over to later shapes.
            SetVectorImageLaserProperties(defaultLaserParams);
        }

        /// <summary>
        /// Adds a hatch shape. This method can be called within a group many times but can't be used as a single shape to update a VectorImage or ScanSystem.
        /// </summary>
        [Obsolete("This method is obsolete. Use AddHatch(HatchShape hatchShape, float zOffset) method instead.")]
        public void AddHatchShape(HatchShape shape, float zOffset)
        {
            PropertySameAsPrevious = false;
            AddHatch(shape, zOffset);
            PropertySameAsPrevious = false;
        }

        /// <summary>
        /// Adds a hatch shape. This method can be called within a group many times but can't be used as a single shape to update a VectorImage or ScanSystem.
        /// </summary>
        public void AddHatch(HatchShape hatchShape, float zOffset)
        {
            // Cleared here and again at the end so the hatch opens its own command set and the
            // next shape opens another.
            PropertySameAsPrevious = false;
            CheckAndSetLaserProperties(hatchShape.LaserParameters);

            HatchShapeScanCommand scanHatch = new HatchShapeScanCommand();

            // Boundary shapes are converted to framework shapes; types
            // GetIxtadorHatchBoundaryShape cannot convert come back null and are left out.
            var shapeExplodeResultList = GetIxtadorHatchBoundaryShapes(hatchShape.BoundaryShapeList);

            List<IxtadorShape> explodedShapesList = new List<IxtadorShape>();

            foreach (var shape in shapeExplodeResultList)
            {
                // Curved boundaries use the tolerance registered in their Extender as
                // MaximumSegmentationError when present, else 0.01. Lines and polylines always use
                // 0.01.
                float maximumSegmentationError = 0.01f;
                if (shape.ShapeType == IxtadorShapeType.EllipticalArc || shape.ShapeType == IxtadorShapeType.BezierPath || shape.ShapeType == IxtadorShapeType.Spline || shape.ShapeType == IxtadorShapeType.SuperEllipse)
                {
                    if (shape.Extender != null && shape.Extender.IsPropertyRegistered("MaximumSegmentationError"))
                    {
                        maximumSegmentationError = (float)shape.Extender.GetProperty<float>("MaximumSegmentationError");
                    }
                }

                ShapeExplodeResult explodeResults;
                // Splines are flattened to dots and lines; other shapes may also keep polylines
                // and arcs.
                if (shape.ShapeType == IxtadorShapeType.Spline)
                {
                    explodeResults = ShapeExploder.ExplodeShapes(shape, ExplodeOption.DotsAndLines, true, maximumSegmentationError);
                }
                else
                {
                    explodeResults = ShapeExploder.ExplodeShapes(shape, ExplodeOption.DotsLinesPolylinesAndArcs, true, maximumSegmentationError);
                }
               

                for (int i = 0; i < explodeResults.ResultShapes.Count; i++)
                {
                    if (explodeResults.ResultShapes[i].ShapeType == IxtadorShapeType.Line || explodeResults.ResultShapes[i].ShapeType == IxtadorShapeType.Polyline || explodeResults.ResultShapes[i].ShapeType == IxtadorShapeType.EllipticalArc) // The explode process may produce other shapes, only involving lines and elliptical curves is allowable
                    {
                        explodedShapesList.Add(explodeResults.ResultShapes[i]);
                    }
                }
            }

            // Boundaries, patterns, Z offset and the unit-dependent tolerance go onto the command,
            // and the recorded HatchShape supplies the bounding box.
            scanHatch.AddBoundaryShapes(explodedShapesList);
            scanHatch.AddPatterns(hatchShape.HatchPatternList);
            scanHatch.ZOffset = zOffset;
            scanHatch.MaximumSegmentationError = minimumSegmentSize;
            scanHatch.GenerateInScanDevice = hatchShape.GenerateInScanDevice;
            AddToVectorImageAndUpdateBoundingBox(scanHatch, hatchShape);
            PropertySameAsPrevious = false;
        }

        private void AddHatchPatterns(float zOffset, HatchShape hatchShape, LaserParameters laserParameters, List<WelveVex.ScanDevice.Base.HatchPattern> hatchPatternsWithSameLaserParams, List<IxtadorShape> boundryShapeList)
        {
            HatchShapeScanCommand scanHatch = new HatchShapeScanCommand();

            if (laserParameters != null)
            {
                CheckAndSetLaserProperties(laserParameters);
            }

            scanHatch.AddBoundaryShapes(boundryShapeList);
            scanHatch.AddPatterns(hatchPatternsWithSameLaserParams);
            scanHatch.ZOffset = zOffset;
            scanHatch.MaximumSegmentationError = minimumSegmentSize;
            scanHatch.GenerateInScanDevice = hatchShape.GenerateInScanDevice;
            AddToVectorImageAndUpdateBoundingBox(scanHatch, hatchShape);
        }

        private bool IsLaserParamsEqual(LaserParameters currentLaserParams, LaserParameters newLaserParams)
        {
            bool result = true;
            if (newLaserParams != null)
            {
                // Comparing to see if the laser parameters in this hatch pattern are different than previous hatch pattern params
                if (currentLaserParams.MarkingSpeed != newLaserParams.MarkingSpeed ||
                    currentLaserParams.JumpSpeed != newLaserParams.JumpSpeed ||
                    currentLaserParams.MarkingPowerPercentage != newLaserParams.MarkingPowerPercentage ||
                    currentLaserParams.JumpDelay != newLaserParams.JumpDelay ||
                    currentLaserParams.LaserOnDelay != newLaserParams.LaserOnDelay ||
                    currentLaserParams.LaserOffDelay != newLaserParams.LaserOffDelay ||
                    currentLaserParams.MarkDelay != newLaserParams.MarkDelay ||
                    currentLaserParams.PolyDelay != newLaserParams.PolyDelay ||
                    currentLaserParams.PipelineDelay != newLaserParams.PipelineDelay ||
                    currentLaserParams.VelocityCompensationMode != newLaserParams.VelocityCompensationMode ||
                    currentLaserParams.VelocityCompensationLimit != newLaserParams.VelocityCompensationLimit ||
                    currentLaserParams.VelocityCompensationAggressiveness != newLaserParams.VelocityCompensationAggressiveness ||
                    currentLaserParams.RepeatCount != newLaserParams.RepeatCount ||
                    currentLaserParams.ModulationFrequency != newLaserParams.ModulationFrequency ||
                    currentLaserParams.MaxRadialError != newLaserParams.MaxRadialError ||
                    currentLaserParams.BreakAngle != newLaserParams.BreakAngle ||
                    currentLaserParams.PulseWaveform != newLaserParams.PulseWaveform ||
                    currentLaserParams.ChannelOneDutyCycle != newLaserParams.ChannelOneDutyCycle ||
                    currentLaserParams.ChannelTwoDutyCycle != newLaserParams.ChannelTwoDutyCycle)
                {
                    result = false;
                }
            }
            else
            {
                result = false;
            }

            return result;
        }

        /// <summary>
        /// Adds a dataMatrixShape. This method can be called within a group many times but can't be used as a single shape to update a VectorImage or ScanSystem.
        /// </summary>
        [Obsolete("This method is obsolete. Use AddBarcode(DataMatrixBarcodeShape dataMatrixShape) method instead.")]
        public void AddBarcodeShape(DataMatrixBarcodeShape barcodeShape)
        {
            AddBarcode(barcodeShape);
        }

        /// <summary>
        /// Adds a DataMatrix barcode. This method can be called within a group many times but can't be used as a single shape to update a VectorImage or ScanSystem.
        /// </summary>
        /// <param name="dataMatrixShape">The DataMatrixBarcodeShape.</param>
        public void AddBarcode(DataMatrixBarcodeShape dataMatrixShape)
        {
            // Laser first, then the framework barcode and its DataMatrix settings are filled from
            // the shape, with enum values cast by number. GenerateBarcodeHatchPattern also returns
            // the dwell time given to any dots in the exploded result.
            CheckAndSetLaserProperties(dataMatrixShape.LaserParameters);

            IxtadorBarcode ixtadorBarcode = ShapeFactory.CreateShape(IxtadorShapeType.Barcode) as IxtadorBarcode;
            DataMatrixSettings subSetting = new DataMatrixSettings();
            ixtadorBarcode.BarcodeSettings = subSetting;
            subSetting.Text = dataMatrixShape.Text;
            subSetting.DataFormat = (int)dataMatrixShape.DataMatrixFormat;
            subSetting.Size = (int)dataMatrixShape.DataMatrixSize;
            subSetting.Height = dataMatrixShape.Height;
            subSetting.InvertImage = dataMatrixShape.InvertImage;
            subSetting.QuietZone = dataMatrixShape.QuietZone;
            subSetting.Height = dataMatrixShape.Height;
            subSetting.AutoExpand = dataMatrixShape.AutoExpand;
            ixtadorBarcode.FlipHorizontally = dataMatrixShape.FlipHorizontally;
            ixtadorBarcode.FlipVertically = dataMatrixShape.FlipVertically;
            subSetting.MarkingOrder = (Ixtador.Framework.MarkingOrder)dataMatrixShape.MarkingOrder;
            subSetting.HatchingDirection = (Ixtador.Framework.Barcode.BarcodeScanDirection)dataMatrixShape.HatchingDirection;
            subSetting.HatchLineDirection = (Ixtador.Framework.Barcode.BarcodeScanDirection)dataMatrixShape.HatchLineDirection;
            ixtadorBarcode.Angle = dataMatrixShape.Angle;
            int dotDurationMicroSeconds;
            subSetting.HatchPattern = GenerateBarcodeHatchPattern(dataMatrixShape.HatchPattern, out dotDurationMicroSeconds);

            ixtadorBarcode.Location = new IxtadorPoint(dataMatrixShape.Location.X, dataMatrixShape.Location.Y, dataMatrixShape.Location.Z);

            // DataMatrix passes true, so full circles in the exploded result become precision
            // circles, and it uses the unit-dependent tolerance. The pieces go in as one group
            // through AddGroup.
            ExplodeAndAddIxtadorShape(ixtadorBarcode, true, dataMatrixShape.Location.Z, dotDurationMicroSeconds, this.minimumSegmentSize);
        }

        /// <summary>
        /// Adds a linear shape. This method can be called within a group many times but can't be used as a single shape to update a VectorImage or ScanSystem.
        /// </summary>
        [Obsolete("This method is obsolete. Use AddBarcode(LinearBarcodeShape linearBarcodeShape) method instead.")]
        public void AddBarcodeShape(LinearBarcodeShape barcodeShape)
        {
            AddBarcode(barcodeShape);
        }

        public void AddBarcode(LinearBarcodeShape linearBarcodeShape)
        {
            // Same flow as the DataMatrix overload with linear-barcode fields and human-readable
            // text settings. The short ExplodeAndAddIxtadorShape overload turns precision circles
            // off.
            CheckAndSetLaserProperties(linearBarcodeShape.LaserParameters);

            IxtadorBarcode ixtadorBarcode = ShapeFactory.CreateShape(IxtadorShapeType.Barcode) as IxtadorBarcode;
            LinearBarcodeSettings subSetting = new LinearBarcodeSettings();
            ixtadorBarcode.BarcodeSettings = subSetting;
            subSetting.Text = linearBarcodeShape.Text;
            subSetting.BarcodeType = (Ixtador.Framework.Barcode.BarcodeType)linearBarcodeShape.BarcodeType;
            subSetting.Height = linearBarcodeShape.Height;
            subSetting.InvertImage = linearBarcodeShape.InvertImage;
            subSetting.QuietZone = linearBarcodeShape.QuietZone;
            ixtadorBarcode.Angle = linearBarcodeShape.Angle;
            subSetting.PrintRatio = linearBarcodeShape.PrintRatio;
            subSetting.Width = linearBarcodeShape.Width;
            ixtadorBarcode.FlipHorizontally = linearBarcodeShape.FlipHorizontally;
            ixtadorBarcode.FlipVertically = linearBarcodeShape.FlipVertically;
            subSetting.MarkingOrder = (Ixtador.Framework.MarkingOrder)linearBarcodeShape.MarkingOrder;
            int dotDurationMicroSeconds;
            subSetting.HatchPattern = GenerateBarcodeHatchPattern(linearBarcodeShape.HatchPattern, out dotDurationMicroSeconds);
            // Null human-readable data gives null settings.
            subSetting.HumanReadableTextData = GenerateBarcodeHumanReadableInfo(linearBarcodeShape.HumanReadableData);

            ixtadorBarcode.Location = new IxtadorPoint(linearBarcodeShape.Location.X, linearBarcodeShape.Location.Y, linearBarcodeShape.Location.Z);

            ExplodeAndAddIxtadorShape(ixtadorBarcode, linearBarcodeShape.Location.Z, dotDurationMicroSeconds);
        }

        /// <summary>
        /// Adds a qrcode. This method can be called within a group many times but can't be used as a single shape to update a VectorImage or ScanSystem.
        /// </summary>
        [Obsolete("This method is obsolete. Use AddBarcode(QRCodeBarcodeShape qrCodeShape) method instead.")]
        public void AddBarcodeShape(QRCodeBarcodeShape barcodeShape)
        {
            AddBarcode(barcodeShape);
        }

        public void AddBarcode(QRCodeBarcodeShape qrCodeShape)
        {
            // QR code follows the same flow; precision circles are off.
            CheckAndSetLaserProperties(qrCodeShape.LaserParameters);

            IxtadorBarcode ixtadorBarcode = ShapeFactory.CreateShape(IxtadorShapeType.Barcode) as IxtadorBarcode;
            Ixtador.Framework.Barcode.QRCodeSettings subSetting = new Ixtador.Framework.Barcode.QRCodeSettings();
            ixtadorBarcode.BarcodeSettings = subSetting;
            subSetting.Text = qrCodeShape.Text;
            subSetting.ErrorCorrectionLevel = (Ixtador.Framework.Barcode.QRCodeErrorCorrectionLevel)qrCodeShape.ErrorCorrectionLevel;
            subSetting.QRCodeSize = (Ixtador.Framework.Barcode.QRCodeSize)qrCodeShape.CodeSize;
            subSetting.EncodingMode = (Ixtador.Framework.Barcode.QRCodeEncodingMode)qrCodeShape.EncodingMode;
            subSetting.MaskPattern = (Ixtador.Framework.Barcode.QRCodeMaskPattern)qrCodeShape.MaskPattern;
            subSetting.Height = qrCodeShape.Height;
            subSetting.InvertImage = qrCodeShape.InvertImage;
            subSetting.QuietZone = qrCodeShape.QuietZone;
            subSetting.Height = qrCodeShape.Height;
            subSetting.AutoExpand = qrCodeShape.AutoExpand;
            ixtadorBarcode.FlipHorizontally = qrCodeShape.FlipHorizontally;
            ixtadorBarcode.FlipVertically = qrCodeShape.FlipVertically;
            subSetting.MarkingOrder = (Ixtador.Framework.MarkingOrder)qrCodeShape.MarkingOrder;
            subSetting.HatchingDirection = (Ixtador.Framework.Barcode.BarcodeScanDirection)qrCodeShape.HatchingDirection;
            subSetting.HatchLineDirection = (Ixtador.Framework.Barcode.BarcodeScanDirection)qrCodeShape.HatchLineDirection;
            ixtadorBarcode.Angle = qrCodeShape.Angle;
            int dotDurationMicroSeconds;
            subSetting.HatchPattern = GenerateBarcodeHatchPattern(qrCodeShape.HatchPattern, out dotDurationMicroSeconds);

            ixtadorBarcode.Location = new IxtadorPoint(qrCodeShape.Location.X, qrCodeShape.Location.Y, qrCodeShape.Location.Z);

            ExplodeAndAddIxtadorShape(ixtadorBarcode, qrCodeShape.Location.Z, dotDurationMicroSeconds);
        }

        /// <summary>
        /// Adds a SEMIT70516BarcodeShape. This method can be called within a group many times but can't be used as a single shape to update a VectorImage or ScanSystem.
        /// </summary>
        /// <param name="semibarCodeShape">The SEMIT70516BarcodeShape.</param>
        public void AddBarcode(SemiT70516BarcodeShape semibarCodeShape)
        {
            // SemiT70516 variant of the DataMatrix flow; like DataMatrix it asks for precision
            // circles and the unit-dependent tolerance.
            CheckAndSetLaserProperties(semibarCodeShape.LaserParameters);

            var ixtadorBarcode = ShapeFactory.CreateShape(IxtadorShapeType.Barcode) as IxtadorBarcode;
            var subSetting = new SEMI_T7_0516Settings();
            ixtadorBarcode.BarcodeSettings = subSetting;
            subSetting.Text = semibarCodeShape.Text;
            subSetting.DataFormat = (int)semibarCodeShape.DataMatrixFormat;
            subSetting.Size = (int)semibarCodeShape.DataMatrixSize;
            subSetting.Height = semibarCodeShape.Height;
            subSetting.InvertImage = semibarCodeShape.InvertImage;
            subSetting.QuietZone = semibarCodeShape.QuietZone;
            subSetting.Height = semibarCodeShape.Height;
            subSetting.AutoExpand = semibarCodeShape.AutoExpand;
            ixtadorBarcode.FlipHorizontally = semibarCodeShape.FlipHorizontally;
            ixtadorBarcode.FlipVertically = semibarCodeShape.FlipVertically;
            subSetting.MarkingOrder = (Ixtador.Framework.MarkingOrder)semibarCodeShape.MarkingOrder;
            subSetting.HatchingDirection = (Ixtador.Framework.Barcode.BarcodeScanDirection)semibarCodeShape.HatchingDirection;
            subSetting.HatchLineDirection = (Ixtador.Framework.Barcode.BarcodeScanDirection)semibarCodeShape.HatchLineDirection;
            ixtadorBarcode.Angle = semibarCodeShape.Angle;
            int dotDurationMicroSeconds;
            subSetting.HatchPattern = GenerateBarcodeHatchPattern(semibarCodeShape.HatchPattern, out dotDurationMicroSeconds);

            ixtadorBarcode.Location = new IxtadorPoint(semibarCodeShape.Location.X, semibarCodeShape.Location.Y, semibarCodeShape.Location.Z);

            ExplodeAndAddIxtadorShape(ixtadorBarcode, true, semibarCodeShape.Location.Z, dotDurationMicroSeconds,this.minimumSegmentSize);
        }

        /// <summary>
        /// Adds a MicroQRCode barcode. This method can be called within a group many times but can't be used as a single shape to update a VectorImage or ScanSystem.
        /// </summary>
        [Obsolete("This method is obsolete. Use AddBarcode(MicroQRCodeBarcodeShape microQrCodeShape) method instead.")]
        public void AddBarcodeShape(MicroQRCodeBarcodeShape barcodeShape)
        {
            AddBarcode(barcodeShape);
        }

        public void AddBarcode(MicroQRCodeBarcodeShape microQrCodeShape)
        {
            // Micro QR passes version, encode mode and mask to the framework as plain ints cast
            // from the shape's enums.
            CheckAndSetLaserProperties(microQrCodeShape.LaserParameters);

            IxtadorBarcode ixtadorBarcode = ShapeFactory.CreateShape(IxtadorShapeType.Barcode) as IxtadorBarcode;
            Ixtador.Framework.Barcode.MicroQRCodeSettings subSetting = new Ixtador.Framework.Barcode.MicroQRCodeSettings();
            ixtadorBarcode.BarcodeSettings = subSetting;
            subSetting.Text = microQrCodeShape.Text;
            subSetting.ErrorCorrectionLevel = (Ixtador.Framework.Barcode.QRCodeErrorCorrectionLevel)microQrCodeShape.ErrorCorrectionLevel;
            subSetting.Version = (int)microQrCodeShape.CodeSize;
            subSetting.EncodeMode = (int)microQrCodeShape.EncodingMode;
            subSetting.Mask = (int)microQrCodeShape.MaskPattern;
            subSetting.Height = microQrCodeShape.Height;
            subSetting.InvertImage = microQrCodeShape.InvertImage;
            subSetting.QuietZone = microQrCodeShape.QuietZone;
            subSetting.Height = microQrCodeShape.Height;
            subSetting.AutoExpand = microQrCodeShape.AutoExpand;
            ixtadorBarcode.FlipHorizontally = microQrCodeShape.FlipHorizontally;
            ixtadorBarcode.FlipVertically = microQrCodeShape.FlipVertically;
            subSetting.MarkingOrder = (Ixtador.Framework.MarkingOrder)microQrCodeShape.MarkingOrder;
            subSetting.HatchingDirection = (Ixtador.Framework.Barcode.BarcodeScanDirection)microQrCodeShape.HatchingDirection;
            subSetting.HatchLineDirection = (Ixtador.Framework.Barcode.BarcodeScanDirection)microQrCodeShape.HatchLineDirection;
            ixtadorBarcode.Angle = microQrCodeShape.Angle;
            int dotDurationMicroSeconds;
            subSetting.HatchPattern = GenerateBarcodeHatchPattern(microQrCodeShape.HatchPattern, out dotDurationMicroSeconds);

            ixtadorBarcode.Location = new IxtadorPoint(microQrCodeShape.Location.X, microQrCodeShape.Location.Y, microQrCodeShape.Location.Z);

            ExplodeAndAddIxtadorShape(ixtadorBarcode, microQrCodeShape.Location.Z, dotDurationMicroSeconds);
        }

        /// <summary>
        /// Adds a Pdf417 barcode. This method can be called within a group many times but can't be used as a single shape to update a VectorImage or ScanSystem.
        /// </summary>
        [Obsolete("This method is obsolete. Use AddBarcode(PdfBarcodeShape pdfBarcodeShape) method instead.")]
        public void AddBarcodeShape(PdfBarcodeShape barcodeShape)
        {
            AddBarcode(barcodeShape);
        }

        public void AddBarcode(PdfBarcodeShape pdfBarcodeShape)
        {
            // PDF417 sets compact mode, error level, width, rows and columns after the location.
            // All of them are set before explosion, so their order among themselves does not
            // matter.
            CheckAndSetLaserProperties(pdfBarcodeShape.LaserParameters);

            IxtadorBarcode ixtadorBarcode = ShapeFactory.CreateShape(IxtadorShapeType.Barcode) as IxtadorBarcode;
            PDF417BarcodeSetting subSetting = new PDF417BarcodeSetting();
            ixtadorBarcode.BarcodeSettings = subSetting;
            subSetting.Text = pdfBarcodeShape.Text;
            subSetting.Height = pdfBarcodeShape.Height;
            subSetting.InvertImage = pdfBarcodeShape.InvertImage;
            subSetting.QuietZone = pdfBarcodeShape.QuietZone;
            subSetting.AutoExpand = pdfBarcodeShape.AutoExpand;
            ixtadorBarcode.FlipHorizontally = pdfBarcodeShape.FlipHorizontally;
            ixtadorBarcode.FlipVertically = pdfBarcodeShape.FlipVertically;
            subSetting.MarkingOrder = (Ixtador.Framework.MarkingOrder)pdfBarcodeShape.MarkingOrder;
            subSetting.HatchingDirection = (Ixtador.Framework.Barcode.BarcodeScanDirection)pdfBarcodeShape.HatchingDirection;
            subSetting.HatchLineDirection = (Ixtador.Framework.Barcode.BarcodeScanDirection)pdfBarcodeShape.HatchLineDirection;
            ixtadorBarcode.Angle = pdfBarcodeShape.Angle;
            int dotDurationMicroSeconds;
            subSetting.HatchPattern = GenerateBarcodeHatchPattern(pdfBarcodeShape.HatchPattern, out dotDurationMicroSeconds);
            ixtadorBarcode.Location = new IxtadorPoint(pdfBarcodeShape.Location.X, pdfBarcodeShape.Location.Y, pdfBarcodeShape.Location.Z);
            subSetting.CompactMode = (int)pdfBarcodeShape.CompactMode;
            subSetting.ErrorCorrectionLevel = (int)pdfBarcodeShape.ErrorCorrectionLevel;

            subSetting.Width = pdfBarcodeShape.Width;
            subSetting.Rows = pdfBarcodeShape.NumberOfRows;
            subSetting.Columns = pdfBarcodeShape.NumberOfColumns;

            ExplodeAndAddIxtadorShape(ixtadorBarcode, pdfBarcodeShape.Location.Z, dotDurationMicroSeconds);
        }

        /// <summary>
        /// Adds a MacroPDF417 barcode. This method can be called within a group many times but can't be used as a single shape to update a VectorImage or ScanSystem.
        /// </summary>
        [Obsolete("This method is obsolete. Use AddBarcode(MacroPdfBarcodeShape macroPdfBarcodeShape) method instead.")]
        public void AddBarcodeShape(MacroPdfBarcodeShape barcodeShape)
        {
            AddBarcode(barcodeShape);
        }

        public void AddBarcode(MacroPdfBarcodeShape macroPdfBarcodeShape)
        {
            // Macro PDF417 follows the PDF417 overload field for field with its own settings type.
            CheckAndSetLaserProperties(macroPdfBarcodeShape.LaserParameters);

            IxtadorBarcode ixtadorBarcode = ShapeFactory.CreateShape(IxtadorShapeType.Barcode) as IxtadorBarcode;
            MacroPDF417BarcodeSetting subSetting = new MacroPDF417BarcodeSetting();
            ixtadorBarcode.BarcodeSettings = subSetting;
            subSetting.Text = macroPdfBarcodeShape.Text;
            subSetting.Height = macroPdfBarcodeShape.Height;
            subSetting.InvertImage = macroPdfBarcodeShape.InvertImage;
            subSetting.QuietZone = macroPdfBarcodeShape.QuietZone;
            subSetting.AutoExpand = macroPdfBarcodeShape.AutoExpand;
            ixtadorBarcode.FlipHorizontally = macroPdfBarcodeShape.FlipHorizontally;
            ixtadorBarcode.FlipVertically = macroPdfBarcodeShape.FlipVertically;
            subSetting.MarkingOrder = (Ixtador.Framework.MarkingOrder)macroPdfBarcodeShape.MarkingOrder;
            subSetting.HatchingDirection = (Ixtador.Framework.Barcode.BarcodeScanDirection)macroPdfBarcodeShape.HatchingDirection;
            subSetting.HatchLineDirection = (Ixtador.Framework.Barcode.BarcodeScanDirection)macroPdfBarcodeShape.HatchLineDirection;
            ixtadorBarcode.Angle = macroPdfBarcodeShape.Angle;
            int dotDurationMicroSeconds;
            subSetting.HatchPattern = GenerateBarcodeHatchPattern(macroPdfBarcodeShape.HatchPattern, out dotDurationMicroSeconds);
            ixtadorBarcode.Location = new IxtadorPoint(macroPdfBarcodeShape.Location.X, macroPdfBarcodeShape.Location.Y, macroPdfBarcodeShape.Location.Z);
            subSetting.CompactMode = (int)macroPdfBarcodeShape.CompactMode;
            subSetting.ErrorCorrectionLevel = (int)macroPdfBarcodeShape.ErrorCorrectionLevel;

            subSetting.Width = macroPdfBarcodeShape.Width;
            subSetting.Rows = macroPdfBarcodeShape.NumberOfRows;
            subSetting.Columns = macroPdfBarcodeShape.NumberOfColumns;

            ExplodeAndAddIxtadorShape(ixtadorBarcode, macroPdfBarcodeShape.Location.Z, dotDurationMicroSeconds);
        }

        /// <summary>
        /// Adds a raster image. This method can be called within a group many times but can't be used as a single shape to update a VectorImage or ScanSystem.
        /// </summary>
        [Obsolete("This method is obsolete. Use AddRasterImage(RasterImageShape imageShape) method instead.")]
        public void AddRasterImageShape(RasterImageShape imageShape)
        {
            AddRasterImage(imageShape);
        }

        /// <summary>
        /// Adds a raster image. This method can be called within a group many times but can't be used as a single shape to update a VectorImage or ScanSystem.
        /// </summary>
        public void AddRasterImage(RasterImageShape imageShape)
        {
            // Laser first. The input checks run only when neither MagickImageData nor
            // RasterImagePath is set. In that case RawImageData excludes ImageData, must hold
            // exactly 2 bytes per dot, and requires JumpAndFire. Without RawImageData, ImageData
            // is required.
            CheckAndSetLaserProperties(imageShape.LaserParameters);

            RasterScanCommand rasterCommand = new RasterScanCommand();

            {
                if (imageShape.MagickImageData == null && string.IsNullOrEmpty(imageShape.RasterImagePath))
                {
                    if (imageShape.RawImageData != null)
                    {
                        if (imageShape.ImageData != null)
                        {
                            throw new ArgumentException("Should not set ImageData if RasterImageShape.RawImageData is set");
                        }

                        // Dot counts are rounded separately before multiplying. Example: 10 dots
                        // per unit both ways on a 5 × 2 image gives 50 × 20 dots, so RawImageData
                        // must be 2000 bytes long.
                        int widthInDots = (int)Math.Round(imageShape.DotsPerUnitLengthHorizontal * imageShape.Width);
                        int heightInDots = (int)Math.Round(imageShape.DotsPerUnitLengthVertical * imageShape.Height);
                        int expectedLengthInBytes = widthInDots * heightInDots * 2;
                        if (imageShape.RawImageData.Length != expectedLengthInBytes)
                        {
                            throw new ArgumentException(string.Format(CultureInfo.InvariantCulture, "Expected length of RawImageData is {0}. [Length = (DPI_H * Width + DPI_V * Height) * Bytes per pixel]", expectedLengthInBytes));
                        }
                        if (imageShape.PixelModulation != PixelModulation.JumpAndFire)
                        {
                            throw new ArgumentException("Raw image data is only supported with JumpAndFire mode");
                        }
                    }
                    else
                    {
                        if (imageShape.ImageData == null)
                        {
                            throw new ArgumentException("One of ImageData or RawImageData should have non-null value.");
                        }
                    }
                }
            }

            // This check applies whatever the image source is.
            if (imageShape.PixelModulation == PixelModulation.Power
                && imageShape.Port == PowerPort.PulseWidth)
            {
                throw new ArgumentException("PowerPort.PulseWidth is not supported as port in Power pixel modulation mode");
            }

            // Every setting is copied onto the command; RawImageData and MagickImageData are
            // assigned by reference.
            rasterCommand.Angle = imageShape.Angle;
            rasterCommand.DotsPerUnitLengthHorizontal = imageShape.DotsPerUnitLengthHorizontal;
            rasterCommand.DotsPerUnitLengthVertical = imageShape.DotsPerUnitLengthVertical;
            rasterCommand.Height = imageShape.Height;
            rasterCommand.RawImageData = imageShape.RawImageData;
            rasterCommand.MagickImageData = imageShape.MagickImageData;
            rasterCommand.LaserOnTime = imageShape.LaserOnTime;
            rasterCommand.PulsePeriod = imageShape.PulsePeriod;
            rasterCommand.Location = new Point3D(imageShape.Location.X, imageShape.Location.Y, imageShape.Location.Z);
            rasterCommand.RasterLineOffsetX = imageShape.RasterLineOffsetX;
            rasterCommand.RasterLineOffsetY = imageShape.RasterLineOffsetY;
            rasterCommand.PixelModulation = imageShape.PixelModulation;
            rasterCommand.PixelScanningDirection = imageShape.PixelScanningDirection;
            rasterCommand.Port = imageShape.Port;
            rasterCommand.RasterScanningDirection = imageShape.RasterScanningDirection;
            rasterCommand.Width = imageShape.Width;
            rasterCommand.LeadIn = imageShape.LeadIn;
            rasterCommand.LeadOut = imageShape.LeadOut;
            rasterCommand.LeadPixelsColor = ScanShapeSupporter.GetLeadPixelsColorOfRasterImageShape(imageShape);
            rasterCommand.SettlingTime = imageShape.SettlingTime;
            rasterCommand.LaserOffDelay = imageShape.LaserOffDelay;
            foreach (SkippingColorRange range in imageShape.SkippingColorRanges)
            {
                rasterCommand.SkippingColorRanges.Add(range);
            }
            rasterCommand.FunctionName = imageShape.FunctionName;
            rasterCommand.EnableNonProgressiveMode = imageShape.EnableNonProgressiveMode;
            rasterCommand.LineCount = imageShape.LineCount;
            rasterCommand.SetEnergyProfile(imageShape.GetEnergyProfile());
            rasterCommand.PixelPositions = imageShape.PixelPositions;
            rasterCommand.PixelSkippingCount = imageShape.PixelSkippingCount;
            rasterCommand.InterpolationAlgorithm = imageShape.InterpolationAlgorithm;
            rasterCommand.RasterImagePath = imageShape.RasterImagePath;
            rasterCommand.OverrideSourceImageResolution = imageShape.OverrideSourceImageResolution;
            rasterCommand.OutputImageColorDepth = imageShape.OutputImageColorDepth;
            rasterCommand.AdjustPercPixelAlignment = imageShape.AdjustPercPixelAlignment;

            // Cleared on both sides so the raster image runs in its own command set and the shape
            // after it opens a new one.
            PropertySameAsPrevious = false;
            AddToVectorImageAndUpdateBoundingBox(rasterCommand, imageShape);
            PropertySameAsPrevious = false;
        }

        /// <summary>
        /// Adds a spiral shape. This method can be called within a group many times but can't be used as a single shape to update a VectorImage or ScanSystem.
        /// </summary>
        [Obsolete("This method is obsolete. Use AddSpiral(SpiralShape spiralShape, float maxSegmentationError) method instead.")]
        public void AddSpiralShape(SpiralShape spiralShape, float maxSegmentationError)
        {
            AddSpiral(spiralShape, maxSegmentationError);
        }

        public void AddSpiral(SpiralShape spiralShape, float maxSegmentationError)
        {
            // Laser first; the spiral is copied field by field onto a SpiralScanCommand with the
            // caller's tolerance, and the SpiralShape itself is recorded.
            CheckAndSetLaserProperties(spiralShape.LaserParameters);

            SpiralScanCommand spiralCommand = new SpiralScanCommand();
            spiralCommand.Angle = spiralShape.Angle;
            spiralCommand.Angle = spiralShape.Angle;
            spiralCommand.CenterPoint = new Point3D(spiralShape.CenterPoint.X, spiralShape.CenterPoint.Y, spiralShape.CenterPoint.Z);
            spiralCommand.Clockwise = spiralShape.Clockwise;
            spiralCommand.InnerRadius = spiralShape.InnerRadius;
            spiralCommand.InnerRotations = spiralShape.InnerRotations;
            spiralCommand.OuterRadius = spiralShape.OuterRadius;
            spiralCommand.OuterRotations = spiralShape.OuterRotations;
            spiralCommand.Outwards = spiralShape.Outwards;
            spiralCommand.Pitch = spiralShape.Pitch;
            spiralCommand.ReturnToStart = spiralShape.ReturnToStart;
            spiralCommand.MaximumSegmentationError = maxSegmentationError;

            AddToVectorImageAndUpdateBoundingBox(spiralCommand, spiralShape);
        }

        /// <summary>
        /// Adds a drill shape. This method can be called within a group many times but can't be used as a single shape to update a VectorImage or ScanSystem.
        /// </summary>
        [Obsolete("This method is obsolete. Use AddDrill(DrillShape drillShape) method instead.")]
        public void AddDrillShape(DrillShape drillShape)
        {
            AddDrill(drillShape);
        }

        public void AddDrill(DrillShape drillShape)
        {
            // Laser first, so the setting used to fill controlled patterns below is the shape's
            // own when it has one.
            CheckAndSetLaserProperties(drillShape.LaserParameters);

            DrillShapeScanCommand drillShapeCommand = new DrillShapeScanCommand(drillShape.DrillPoints, drillShape.DrillPatterns);
            drillShapeCommand.PatternExecutionMode = drillShape.PatternExecutionMode;
            // To reduce VariableName collisions in the VL queue, initialize any new controlled drilling variable to all other patterns in the shape.
            ControlledDrillPattern prevCdp = null;
            // Only controlled patterns without a setting are touched. A missing one at index 0
            // takes a Clone() of LaserProperties, and a later one takes a Clone() of the last
            // pattern filled this way. Example: controlled patterns 0 and 1 without settings, 2
            // with its own, 3 without: 0 gets the current setting, 1 and 3 get the same values,
            // and 2 keeps its own.
            for (int i = 0; i < drillShapeCommand.Patterns.Count; ++i)
            {
                ControlledDrillPattern cdp = drillShapeCommand.Patterns[i] as ControlledDrillPattern;
                if (cdp != null && cdp.LaserParameters == null)
                {
                    // Use current global vector settings for the first pattern.
                    if (i == 0)
                    {
                        cdp.LaserParameters = LaserProperties.Clone();
                        prevCdp = cdp;
                    }
                    else
                    {
                        if (prevCdp != null)
                        {
                            cdp.LaserParameters = prevCdp.LaserParameters.Clone();
                        }
                        // set prevCdp to forward here to follow the drill pattern.
                        prevCdp = cdp;
                    }

                }
            }

            AddToVectorImageAndUpdateBoundingBox(drillShapeCommand, drillShape);
        }

        /// <summary>
        /// Adds a dash line shape. This method can be called within a group many times but can't be used as a single shape to update a VectorImage or ScanSystem.
        /// </summary>
        [Obsolete("This method is obsolete. Use AddDashLine(float startX, float startY, float startZ, float endX, float endY, float endZ, float dashLength, float spaceLength) method instead.")]
        public void AddDashLineShape(float startX, float startY, float startZ, float endX, float endY, float endZ, float dashLength, float spaceLength)
        {
            AddDashLine(startX, startY, startZ, endX, endY, endZ, dashLength, spaceLength);
        }

        public void AddDashLine(float startX, float startY, float startZ, float endX, float endY, float endZ, float dashLength, float spaceLength)
        {
            // Dash and space lengths go onto both the command and the recorded shape; no laser
            // setting is applied here.
            DashLineScanCommand dashLine = new DashLineScanCommand();
            dashLine.StartPoint.X = startX;
            dashLine.StartPoint.Y = startY;
            dashLine.StartPoint.Z = startZ;
            dashLine.Endpoint.X = endX;
            dashLine.Endpoint.Y = endY;
            dashLine.Endpoint.Z = endZ;
            dashLine.DashLength = dashLength;
            dashLine.SpaceLength = spaceLength;

            DashLineShape dashShape = new DashLineShape();
            dashShape.StartPoint = new Point3D(startX, startY, startZ);
            dashShape.EndPoint = new Point3D(endX, endY, endZ);
            dashShape.DashLength = dashLength;
            dashShape.SpaceLength = spaceLength;
            AddToVectorImageAndUpdateBoundingBox(dashLine, dashShape);
        }

        public void AddArcText(ArcTextShape arcTextShape)
        {
            // Text follows a full counter-clockwise circle built from radius, center and start
            // angle. Because that sweep is always +2π, the direction test reduces to: clockwise
            // shapes read EndToStart, all others StartToEnd.
            CheckAndSetLaserProperties(arcTextShape.LaserParameters);

            IxtadorPathText ixtadorText = ShapeFactory.CreateShape(IxtadorShapeType.PathText) as IxtadorPathText;
            if (ixtadorText.Extender == null)
            {
                ixtadorText.Extender = new PropertyExtender();
            }

            IxtadorEllipticalArc ixtadorArc = (IxtadorEllipticalArc) ShapeFactory.CreateShape(IxtadorShapeType.EllipticalArc);
            ixtadorArc.Manipulator = ShapeFactory.GetManipulator(Ixtador.Framework.Shapes.Manipulator.IxtadorManipulatorType.Circle);
            ixtadorArc.MajorLength = arcTextShape.Radius;
            ixtadorArc.CenterPoint.Copy(arcTextShape.Center.X, arcTextShape.Center.Y, arcTextShape.Center.Z);
            ixtadorArc.RatioMinorMajor = 1.0f;
            ixtadorArc.StartAngle = arcTextShape.StartAngle;
            ixtadorArc.SweepAngle = (float) (2 * Math.PI); // Counter-Clockwise Full Circle

            ixtadorText.Path = ixtadorArc;

            ixtadorText.TextAlign = (PathTextAlign)arcTextShape.Align;

            bool ixtadorArcNegSweep = ixtadorArc.SweepAngle < 0;
            if (arcTextShape.Clockwise)
            {
                if (ixtadorArcNegSweep)
                {
                    ixtadorText.TextDirection = PathTextDirection.StartToEnd;
                }
                else
                {
                    ixtadorText.TextDirection = PathTextDirection.EndToStart;
                }
            }
            else
            {
                if (!ixtadorArcNegSweep)
                {
                    ixtadorText.TextDirection = PathTextDirection.StartToEnd;
                }
                else
                {
                    ixtadorText.TextDirection = PathTextDirection.EndToStart;
                }
            }

            // Text-level hatches are converted without the text angle and appended after each
            // character's own patterns.
            List<Ixtador.Framework.Hatch.HatchPattern> hatchPatternList = new List<Ixtador.Framework.Hatch.HatchPattern>();
            foreach (WelveVex.ScanDevice.Base.HatchPattern hatch in arcTextShape.HatchPatternList)
            {
                hatchPatternList.Add(hatch.ToFrameworkHatchPattern());
            }

            ixtadorText.ScaleX = arcTextShape.ScaleX;
            ixtadorText.ScaleY = arcTextShape.ScaleY;
            ixtadorText.ItalicAngle = arcTextShape.ItalicAngle;
            ixtadorText.TransformationMatrix = arcTextShape.TransformationMatrix.Clone();

            List<CharacterSetting> characterSettingList = new List<CharacterSetting>();
            foreach (Character charInfo in arcTextShape.Characters)
            {
                CharacterSetting character = CreateCharacterSetting(charInfo);
                character.AutoKerning = arcTextShape.Kerning;
                character.HatchPatternList.AddRange(hatchPatternList);
                characterSettingList.Add(character);
            }

            RtfGenerator generator = new RtfGenerator();
            ixtadorText.Text = generator.GenerateRtf(characterSettingList);

            // Exploded with precision circles off and the unit-dependent tolerance, then added as
            // one group.
            ExplodeAndAddIxtadorShape(ixtadorText, arcTextShape.Center.Z, arcTextShape.DotDurationInMicroseconds);
        }

        /// <summary>
        /// Appends a reflection to the shape's matrix: move the center to the origin, rotate by
        /// -degree, flip Y, rotate back and move back. This mirrors across the line through the
        /// center at angle degree, which is StartAngle in degrees, negated for counter-clockwise
        /// text. Example: StartAngle π/2 gives a vertical mirror line through the center. The
        /// shape's own matrix is changed.
        /// </summary>
        private static void MirrorArcText(ArcTextShape arcText)
        {
            float degree = arcText.StartAngle * 180f / (float) Math.PI;
            if (!arcText.Clockwise)
            {
                degree *= -1;
            }

            arcText.TransformationMatrix.Translate(-arcText.Center.X, -arcText.Center.Y,
                System.Drawing.Drawing2D.MatrixOrder.Append);
            arcText.TransformationMatrix.RotateAt(-degree, new PointF(0, 0), System.Drawing.Drawing2D.MatrixOrder.Append);
            arcText.TransformationMatrix.Scale(1, -1, System.Drawing.Drawing2D.MatrixOrder.Append);
            arcText.TransformationMatrix.RotateAt(degree, new PointF(0, 0), System.Drawing.Drawing2D.MatrixOrder.Append);
            arcText.TransformationMatrix.Translate(arcText.Center.X, arcText.Center.Y, System.Drawing.Drawing2D.MatrixOrder.Append);
        }

        public void AddArcText(ArcTextShape arcTextShape, float maximumSegmentationError)
        {
            // Reverse mirrors the shape's matrix for this call and puts the saved Clone() back at
            // the end. The framework arc starts at 2π minus StartAngle, and its sweep is negated
            // for clockwise text.
            CheckAndSetLaserProperties(arcTextShape.LaserParameters);

            Matrix tempMatrix = null;
            if (arcTextShape.Reverse)
            {
                tempMatrix = arcTextShape.TransformationMatrix.Clone();
                MirrorArcText(arcTextShape);
            }

            IxtadorPathText ixtadorText = ShapeFactory.CreateShape(IxtadorShapeType.PathText) as IxtadorPathText;
            if (ixtadorText.Extender == null)
            {
                ixtadorText.Extender = new PropertyExtender();
            }

            IxtadorEllipticalArc ixtadorArc = (IxtadorEllipticalArc) ShapeFactory.CreateShape(IxtadorShapeType.EllipticalArc);
            ixtadorArc.Manipulator = ShapeFactory.GetManipulator(Ixtador.Framework.Shapes.Manipulator.IxtadorManipulatorType.Circle);
            ixtadorArc.MajorLength = arcTextShape.Radius;
            ixtadorArc.CenterPoint.Copy(arcTextShape.Center.X, arcTextShape.Center.Y, arcTextShape.Center.Z);
            ixtadorArc.RatioMinorMajor = 1.0f;
            ixtadorArc.StartAngle = (float) (2 * Math.PI) - arcTextShape.StartAngle;
            ixtadorArc.SweepAngle = (float) (2 * Math.PI); // Counter-Clockwise Full Circle

            ixtadorText.Path = ixtadorArc;

            ixtadorText.TextAlign = (PathTextAlign)arcTextShape.Align;

            if (arcTextShape.Clockwise)
            {
                ixtadorArc.SweepAngle *= -1;
            }

            List<Ixtador.Framework.Hatch.HatchPattern> hatchPatternList = new List<Ixtador.Framework.Hatch.HatchPattern>();
            foreach (WelveVex.ScanDevice.Base.HatchPattern hatch in arcTextShape.HatchPatternList)
            {
                hatchPatternList.Add(hatch.ToFrameworkHatchPattern());
            }

            ixtadorText.ScaleX = arcTextShape.ScaleX;
            ixtadorText.ScaleY = arcTextShape.ScaleY;
            ixtadorText.ItalicAngle = arcTextShape.ItalicAngle;
            ixtadorText.TransformationMatrix = arcTextShape.TransformationMatrix.Clone();

            List<CharacterSetting> characterSettingList = new List<CharacterSetting>();
            foreach (Character charInfo in arcTextShape.Characters)
            {
                CharacterSetting character = CreateCharacterSetting(charInfo);
                character.AutoKerning = arcTextShape.Kerning;
                // The text scale is multiplied into each character, and the slants combine as
                // tangents: a character slant of 0.2 and a text slant of 0.2 give atan(0.2027 +
                // 0.2027) ≈ 0.385.
                character.CharacterScaleX *= arcTextShape.ScaleX;
                character.CharacterScaleY *= arcTextShape.ScaleY;
                character.CharacterObliqueAngle =
                    (float) Math.Atan(Math.Tan(character.CharacterObliqueAngle) + Math.Tan(arcTextShape.ItalicAngle));
                character.HatchPatternList.AddRange(hatchPatternList);
                characterSettingList.Add(character);
            }

            RtfGenerator generator = new RtfGenerator();
            ixtadorText.Text = generator.GenerateRtf(characterSettingList);

            // Precision circles off, with the caller's tolerance.
            ExplodeAndAddIxtadorShape(ixtadorText, false, arcTextShape.Center.Z, arcTextShape.DotDurationInMicroseconds, maximumSegmentationError);
            if (arcTextShape.Reverse)
            {
                arcTextShape.TransformationMatrix = tempMatrix;
            }
        }

        /// <summary>
        /// Shared path for shapes with extent: merge the shape's box, record the shape in the
        /// current layer, then add the command. Returns the number of command sets after the add.
        /// </summary>
        internal int AddToVectorImageAndUpdateBoundingBox(ScanCommand scanCommand, ScanShape scanShape)
        {
            BoundingBox boundingBox = new BoundingBox();
            BoundaryHelper.Boundary(scanShape, boundingBox);

            MergeBoundingBox(boundingBox);

            AddShapeToLayer(scanShape);

            return AddToVectorImage(scanCommand);
        }

        /// <summary>
        /// Path for shapes without extent such as delays, waits and port writes: the box stays as
        /// it is, the shape is recorded and the command is added.
        /// </summary>
        private int AddToVectorImageWithoutUpdatingBoundingBox(ScanCommand scanCommand, ScanShape scanShape)
        {
            AddShapeToLayer(scanShape);

            return AddToVectorImage(scanCommand);
        }

        /// <summary>
        /// Grows the image box to include the given box on X and Y; Z is not compared and the box
        /// never shrinks.
        /// </summary>
        private void MergeBoundingBox(BoundingBox boundingBox)
        {
            // Merge our shape's bounding box into the total vector image bounding box:
            if (ImageBoundingBox.LowerLeftPoint.X > boundingBox.LowerLeftPoint.X)
            {
                ImageBoundingBox.LowerLeftPoint.X = boundingBox.LowerLeftPoint.X;
            }

            if (ImageBoundingBox.LowerLeftPoint.Y > boundingBox.LowerLeftPoint.Y)
            {
                ImageBoundingBox.LowerLeftPoint.Y = boundingBox.LowerLeftPoint.Y;
            }

            if (ImageBoundingBox.UpperRightPoint.X < boundingBox.UpperRightPoint.X)
            {
                ImageBoundingBox.UpperRightPoint.X = boundingBox.UpperRightPoint.X;
            }

            if (ImageBoundingBox.UpperRightPoint.Y < boundingBox.UpperRightPoint.Y)
            {
                ImageBoundingBox.UpperRightPoint.Y = boundingBox.UpperRightPoint.Y;
            }
        }

        private bool Is2N(int num)
        {
            if (num < 1)
            {
                return false;
            }
            return ((num & (num - 1)) == 0);
        }

        /// <summary>
        /// Copies one character's font, size, slant, rotation, script and marking settings into a
        /// framework CharacterSetting. It starts a new hatch list holding the character's own
        /// patterns, so callers adding text-level patterns change only that list.
        /// </summary>
        private static CharacterSetting CreateCharacterSetting(Character charInfo)
        {
            CharacterSetting character = new CharacterSetting();
            character.BackwardCharacter = charInfo.Backward;
            character.Character = charInfo.CharacterUnicode;
            character.CharacterObliqueAngle = charInfo.ItalicAngle;
            character.CharacterRotation = charInfo.Angle;
            character.CharacterScaleX = charInfo.ScaleX;
            character.CharacterScaleY = charInfo.ScaleY;
            character.FontFaceName = charInfo.FontName;
            character.FontStyle = charInfo.FontStyle;
            character.HatchPatternList = new List<Ixtador.Framework.Hatch.HatchPattern>();
            foreach (Ixtador.Framework.Hatch.HatchPattern pattern in charInfo.HatchPatternListInternal)
            {
                character.HatchPatternList.Add(pattern);
            }
            character.HorizontalCharGap = charInfo.CharacterGap;
            character.ScriptMode = (Ixtador.Framework.Util.TextScript)charInfo.ScriptMode;
            character.SubscriptOffsetScale = charInfo.SubscriptOffsetScale;
            character.SubscriptScale = charInfo.SubscriptScale;
            character.SuperscriptOffsetScale = charInfo.SuperscriptOffsetScale;
            character.SuperscriptScale = charInfo.SuperscriptScale;
            character.TextHeight = charInfo.Height;
            character.UpsideDownCharacter = charInfo.UpsideDown;
            character.MarkingOrder = charInfo.MarkingOrder;
            return character;
        }

        /// <summary>
        /// Short form: no precision circles, unit-dependent tolerance.
        /// </summary>
        private void ExplodeAndAddIxtadorShape(IxtadorShape shape, float elevation, int dotDurationMicroSeconds)
        {
            ExplodeAndAddIxtadorShape(shape, false, elevation, dotDurationMicroSeconds, this.minimumSegmentSize);
        }

        /// <summary>
        /// Explodes the framework shape into dots, lines, polylines and arcs, converts each with
        /// the elevation offset and dot dwell, and adds them all as one GroupShape. AddGroup then
        /// merges the group's box, records the group once and adds each piece under the current
        /// laser setting.
        /// </summary>
        private void ExplodeAndAddIxtadorShape(IxtadorShape shape, bool usePrecisionCircleAlgorithm, float elevation, int dotDurationMicroSeconds, float maximumSegmentationError)
        {
            ShapeExplodeResult explodeResult = ShapeExploder.ExplodeShapes(shape, ExplodeOption.DotsLinesPolylinesAndArcs, true, maximumSegmentationError);

            GroupShape groupScanShape = new GroupShape();

            foreach (IxtadorShape sp in explodeResult.ResultShapes)
            {
                ScanShape scanShape = GetScanShape(sp, usePrecisionCircleAlgorithm, elevation, dotDurationMicroSeconds, maximumSegmentationError);
                groupScanShape.AddShape(scanShape);
            }

            AddGroup(groupScanShape);
        }

        /// <summary>
        /// Delegates to ScanShapeSupporter, which also reports the dot dwell time.
        /// </summary>
        private static Ixtador.Framework.Barcode.BarcodeHatchPattern GenerateBarcodeHatchPattern(BarcodeHatchPattern pattern, out int dotDuration)
        {
            dotDuration = 0;
            return ScanShapeSupporter.GenerateBarcodeHatchPattern(pattern, out dotDuration);
        }

        /// <summary>
        /// Null input gives null; otherwise every field, margins included, is copied across.
        /// </summary>
        private static HumanReadableTextInfo GenerateBarcodeHumanReadableInfo(BarcodeHumanReadableData humanReadableData)
        {
            HumanReadableTextInfo barcodeData = null;
            if (humanReadableData != null)
            {
                barcodeData = new HumanReadableTextInfo();
                barcodeData.ShowHumanReadableText = humanReadableData.ShowHumanReadableText;
                barcodeData.HumanReadableHatchLineAngle = humanReadableData.HatchLineAngle;
                barcodeData.HumanReadableHatchLineGap = humanReadableData.HatchLineGap;
                barcodeData.HumanReadableHatchType = humanReadableData.HatchType;
                barcodeData.HumanReadableTextHeight = humanReadableData.TextHeight;
                barcodeData.HumanReadableFontName = humanReadableData.FontName;
                barcodeData.UseDefaultTextHeight = humanReadableData.AutoCalculateTextHeight;
                barcodeData.HumanReadableTextMarkingOrder = humanReadableData.MarkingOrder;
                barcodeData.JustifyText = humanReadableData.JustifyText;
                barcodeData.AutoCalculateTextMargin = humanReadableData.AutoCalculateTextMargin;

                barcodeData.TextMargin.TopMargin = humanReadableData.TextMargin.TopMargin;
                barcodeData.TextMargin.BottomMargin = humanReadableData.TextMargin.BottomMargin;
                barcodeData.TextMargin.LeftMargin = humanReadableData.TextMargin.LeftMargin;
                barcodeData.TextMargin.RightMargin = humanReadableData.TextMargin.RightMargin;
            }
            return barcodeData;
        }

        private void AddCutterComponsationResult(IxtadorShape originalShape, float elevationToAddToExistingElevation, CutterCompensationDirection cutterCompensationDirection, float cutterCompensationWidth, CutterCompensationExtensionStyle cutterCompensationExtensionStyle, float maxSegmentationError)
        {
            // we reverse result shapes only if the original boundary shape and not reversed, implemented this to make hatching work well with cutter comp
            bool reverseResultShapes = IsCutterComponsationResultShouldReverse(originalShape);
            AddCutterComponsationResult(originalShape, elevationToAddToExistingElevation, cutterCompensationDirection, cutterCompensationWidth, cutterCompensationExtensionStyle, maxSegmentationError, reverseResultShapes);
        }

        private void AddCutterComponsationResult(IxtadorShape originalShape, float elevationToAddToExistingElevation, CutterCompensationDirection cutterCompensationDirection, float cutterCompensationWidth, CutterCompensationExtensionStyle cutterCompensationExtensionStyle, float maxSegmentationError, bool reverseResultShapes)
        {
            // The framework builds the offset shapes, and a null result adds nothing. Each piece
            // is converted with no precision circles, zero dot dwell and a 0.001 tolerance, then
            // all pieces go in as one group.
            List<IxtadorShape> compensationResult = CutterCompensationSupportiveFunctions.GenerateCutterCompensation(
                    originalShape,
                    cutterCompensationWidth,
                    cutterCompensationDirection,
                    cutterCompensationExtensionStyle);
            if (compensationResult != null)
            {
                GroupShape groupScanShape = new GroupShape();
                for (int i = 0; i < compensationResult.Count; i++)
                {
                    // need to reverse offset polyline results if the boundaryshape is reversed
                    if(compensationResult[i] is IxtadorPolyline && reverseResultShapes)
                    {
                        IxtadorPolyline polylineResult = (IxtadorPolyline)compensationResult[i];
                        // The vertex order of the framework polyline is reversed in place before
                        // conversion.
                        polylineResult.Vertices.Reverse();
                        AddShape(polylineResult, elevationToAddToExistingElevation, groupScanShape);
                    }
                    else
                    {
                        AddShape(compensationResult[i], elevationToAddToExistingElevation, groupScanShape);
                    }
                }

                AddGroup(groupScanShape);
            }
        }

        /// <summary>
        /// Polylines reverse when PolylineUtil.IsReverse reports false, and elliptical arcs reverse
        /// when their sweep is positive. Every other type, such as a bezier path, returns false.
        /// </summary>
        private static bool IsCutterComponsationResultShouldReverse(IxtadorShape boundaryShape)
        {
            bool reverseResultShapesForCutterCompensation = false;
            if(boundaryShape.ShapeType == IxtadorShapeType.Polyline)
            {
                reverseResultShapesForCutterCompensation = !PolylineUtil.IsReverse(boundaryShape as IxtadorPolyline);
            }
            else if(boundaryShape.ShapeType == IxtadorShapeType.EllipticalArc)
            {
                reverseResultShapesForCutterCompensation = (boundaryShape as IxtadorEllipticalArc).SweepAngle > 0;
            }

            return reverseResultShapesForCutterCompensation;
        }

        /// <summary>
        /// Converts one exploded framework shape back to a scan shape. Dots, polylines and
        /// elliptical arcs get offsetElevation added to their Z, and lines go through GetScanLine.
        /// Any other type throws NotSupportedException.
        /// </summary>
        internal static ScanShape GetScanShape(IxtadorShape shape, bool addPrecisionCircleIfPossible, float offsetElevation, int dotDurationMicroSeconds, float maximumSegmentationError)
        {
            ScanShape scanShape = null;
            switch (shape.ShapeType)
            {
                case IxtadorShapeType.Dot:
                    {
                        IxtadorDot dot = shape as IxtadorDot;
                        scanShape = GetDot(dot.X, dot.Y, dot.Z + offsetElevation, dotDurationMicroSeconds);
                    }
                    break;

                case IxtadorShapeType.Polyline:
                    {
                        IxtadorPolyline polyline = shape as IxtadorPolyline;
                        // With a non-zero tolerance the framework polyline is simplified in place,
                        // so the caller's object changes too.
                        if (maximumSegmentationError != 0)
                        {
                            PolylineSimplifier.SimplifyPolyline(polyline, maximumSegmentationError);
                        }

                        PolylineShape polylineShape = new PolylineShape();
                        polylineShape.Closed = polyline.Closed;
                        foreach (Ixtador.Framework.Shapes.IxtadorPoint point in polyline.Vertices)
                        {
                            polylineShape.AddVertex(new Point3D(point.X, point.Y, point.Z + offsetElevation));
                        }
                        scanShape = polylineShape;
                    }
                    break;

                case IxtadorShapeType.EllipticalArc:
                    {
                        IxtadorEllipticalArc ixtadorArc = shape as IxtadorEllipticalArc;

                        bool isPrecisionCircle = false;
                        if (addPrecisionCircleIfPossible)
                        {
                            // A full circle means a sweep of exactly +2π as a float; -2π, or 2π
                            // plus rounding error, fails this test.
                            bool isFullCircle = ixtadorArc.SweepAngle >= (float)(2 * Math.PI)
                                && ixtadorArc.SweepAngle <= (float)(2 * Math.PI);

                            // A precision circle needs a ratio of exactly 1 and either a Circle
                            // manipulator or a full sweep. It keeps center, radius and tolerance
                            // but not the start angle or sweep.
                            if (ixtadorArc.RatioMinorMajor == 1
                                && (ixtadorArc.Manipulator.ManipulatorType == Ixtador.Framework.Shapes.Manipulator.IxtadorManipulatorType.Circle || isFullCircle))
                            {
                                isPrecisionCircle = true;
                                scanShape = GetPrecisionCircle(ixtadorArc.CenterPoint.X, ixtadorArc.CenterPoint.Y, ixtadorArc.CenterPoint.Z + offsetElevation, ixtadorArc.MajorLength, maximumSegmentationError);
                            }
                        }

                        // All other arcs keep their full geometry as an EllipticalArcShape.
                        if (!isPrecisionCircle)
                        {
                            scanShape = GetEllipticalArc(ixtadorArc.CenterPoint.X, ixtadorArc.CenterPoint.Y, ixtadorArc.CenterPoint.Z + offsetElevation, ixtadorArc.MajorLength, ixtadorArc.AxisAngle, ixtadorArc.RatioMinorMajor, ixtadorArc.StartAngle, ixtadorArc.SweepAngle);
                        }
                    }
                    break;

                case IxtadorShapeType.Line:
                    scanShape = GetScanLine(shape as IxtadorLine);
                    break;

                default:
                    throw new NotSupportedException();
            }

            return scanShape;
        }

        /// <summary>
        /// Converts one compensation result into the group with fixed settings: no precision
        /// circles, zero dot dwell, 0.001 tolerance.
        /// </summary>
        private static void AddShape(IxtadorShape shape, float elevationToAddToExistingElevation, GroupShape groupScanShape)
        {
            const bool usePrecisionCircle = false;
            const int dotDurationMicroSeconds = 0;
            const float maximumSegmentationError = 0.001f;
            
            ScanShape scanShape = GetScanShape(shape, usePrecisionCircle, elevationToAddToExistingElevation, dotDurationMicroSeconds, maximumSegmentationError);
            groupScanShape.AddShape(scanShape);
        }

        /// <summary>
        /// Converts boundary shapes one by one and drops those with no framework counterpart.
        /// </summary>
        private static IList<IxtadorShape> GetIxtadorHatchBoundaryShapes(IList<ScanShape> shapeList)
        {
            List<IxtadorShape> ixtadorShapeList = new List<IxtadorShape>();

            foreach (ScanShape scanShape in shapeList)
            {
                IxtadorShape ixtadorShape = GetIxtadorHatchBoundaryShape(scanShape);
                if (ixtadorShape != null)
                {
                    ixtadorShapeList.Add(ixtadorShape);
                }
            }

            return ixtadorShapeList;
        }

        /// <summary>
        /// Handles line, polyline, arc, circle, ellipse, elliptical arc and bezier path, and
        /// returns null for any other type. Each framework arc gets a manipulator matching its
        /// kind, and circles and ellipses get a +2π sweep.
        /// </summary>
        internal static IxtadorShape GetIxtadorHatchBoundaryShape(ScanShape shape)
        {
            IxtadorShape gsShape = null;
            switch (shape.ShapeType)
            {
                case ScanShapeType.Line:
                    {
                        LineShape line = shape as LineShape;
                        IxtadorLine gsLine = ShapeFactory.CreateShape(IxtadorShapeType.Line) as IxtadorLine;
                        gsLine.StartPoint = ToIxtadorPoint(line.StartPoint);
                        gsLine.EndPoint = ToIxtadorPoint(line.EndPoint);
                        gsShape = gsLine;
                    }
                    break;

                case ScanShapeType.Polyline:
                    {
                        PolylineShape polyline = shape as PolylineShape;
                        IxtadorPolyline gsPolyline = ShapeFactory.CreateShape(IxtadorShapeType.Polyline) as IxtadorPolyline;
                        gsPolyline.Closed = polyline.Closed;
                        foreach (WelveVex.ScanDevice.Base.Point3D point in polyline.VerticeList)
                        {
                            gsPolyline.Vertices.Add(ToIxtadorPoint(point));
                        }
                        gsShape = gsPolyline;
                    }
                    break;

                case ScanShapeType.Arc:
                    {
                        ArcShape arc = shape as ArcShape;
                        IxtadorEllipticalArc gsArcShape = ShapeFactory.CreateShape(IxtadorShapeType.EllipticalArc) as IxtadorEllipticalArc;
                        gsArcShape.Manipulator = ShapeFactory.GetManipulator(Ixtador.Framework.Shapes.Manipulator.IxtadorManipulatorType.CircularArc);
                        gsArcShape.CenterPoint = ToIxtadorPoint(arc.CenterPoint);
                        gsArcShape.MajorLength = arc.Radius;
                        gsArcShape.RatioMinorMajor = 1;
                        gsArcShape.SweepAngle = arc.SweepAngle;
                        gsArcShape.StartAngle = arc.StartAngle;
                        gsShape = gsArcShape;
                    }
                    break;

                case ScanShapeType.Circle:
                    {
                        CircleShape circle = shape as CircleShape;
                        IxtadorEllipticalArc gsCircle = ShapeFactory.CreateShape(IxtadorShapeType.EllipticalArc) as IxtadorEllipticalArc;
                        gsCircle.Manipulator = ShapeFactory.GetManipulator(Ixtador.Framework.Shapes.Manipulator.IxtadorManipulatorType.Circle);
                        gsCircle.CenterPoint = ToIxtadorPoint(circle.CenterPoint);
                        gsCircle.MajorLength = circle.Radius;
                        gsCircle.RatioMinorMajor = 1;
                        gsCircle.SweepAngle = (float)(2.0f * Math.PI);
                        gsShape = gsCircle;
                    }
                    break;

                case ScanShapeType.Ellipse: 
                    {
                        EllipseShape ellipse = shape as EllipseShape;
                        IxtadorEllipticalArc gsEllipse = ShapeFactory.CreateShape(IxtadorShapeType.EllipticalArc) as IxtadorEllipticalArc;
                        gsEllipse.Manipulator = ShapeFactory.GetManipulator(Ixtador.Framework.Shapes.Manipulator.IxtadorManipulatorType.Ellipse);
                        gsEllipse.CenterPoint = ToIxtadorPoint(ellipse.CenterPoint);
                        gsEllipse.MajorLength = ellipse.MajorLength;
                        gsEllipse.RatioMinorMajor = ellipse.RatioMinorMajor;
                        gsEllipse.AxisAngle = ellipse.MajorAxisAngle;
                        gsEllipse.SweepAngle = (float)(2.0f * Math.PI);
                        gsEllipse.StartAngle = ellipse.StartAngle;
                        gsShape = gsEllipse;
                    }
                    break;

                case ScanShapeType.EllipticalArc:
                    {
                        EllipticalArcShape elpiArc = shape as EllipticalArcShape;
                        IxtadorEllipticalArc gsElpiArc = ShapeFactory.CreateShape(IxtadorShapeType.EllipticalArc) as IxtadorEllipticalArc;
                        gsElpiArc.Manipulator = ShapeFactory.GetManipulator(Ixtador.Framework.Shapes.Manipulator.IxtadorManipulatorType.EllipticalArc);
                        gsElpiArc.CenterPoint = ToIxtadorPoint(elpiArc.CenterPoint);
                        gsElpiArc.MajorLength = elpiArc.MajorLength;
                        gsElpiArc.RatioMinorMajor = elpiArc.RatioMinorMajor;
                        gsElpiArc.AxisAngle = elpiArc.MajorAxisAngle;
                        gsElpiArc.SweepAngle = elpiArc.SweepAngle;
                        gsElpiArc.StartAngle = elpiArc.StartAngle;
                        gsShape = gsElpiArc;
                    }
                    break;

                case ScanShapeType.BezierPath:
                    {
                        Degree3BezierShape degree3BezierShape = shape as Degree3BezierShape;
                        IxtadorBezierPath gsBezierPath = ShapeFactory.CreateShape(IxtadorShapeType.BezierPath) as IxtadorBezierPath;
                        foreach (WelveVex.ScanDevice.Base.Point3D point in degree3BezierShape.ControlPointList)
                        {
                            gsBezierPath.ControlPoints.Add(ToIxtadorPoint(point));
                        }
                        // A closed bezier boundary gets a closing segment from CloseBezierPath so
                        // the hatch sees a closed outline.
                        if (degree3BezierShape.Closed)
                        {
                            CloseBezierPath(gsBezierPath);
                        }
                        gsShape = gsBezierPath;
                    }
                    break;
            }
            return gsShape;
        }

        private static IxtadorPoint ToIxtadorPoint(WelveVex.ScanDevice.Base.Point3D point)
        {
            return new IxtadorPoint(point.X, point.Y, point.Z);
        }

        /// <summary>
        /// When the framework reports the path open, appends one cubic segment: new end handle, new
        /// start handle, then the first point again. Each handle mirrors the neighbouring control
        /// point through an end point, keeping the tangent across both joins. Reading
        /// DirectionAngleTo as the heading from the point toward its argument, (0,0), (1,0), (2,1),
        /// (3,1) gain (4,1), (-1,0), (0,0), giving seven points, 1 + 3 × 2. At least two control
        /// points are needed, and only X and Y are set on the new handles.
        /// </summary>
        private static void CloseBezierPath(IxtadorBezierPath bezierPath)
        {
            // If the bezier path is not closed:
            if (!Ixtador.Framework.Util.BezierUtil.IsBezierClosed(bezierPath))
            {
                IList<IxtadorPoint> ixtadorPointList = bezierPath.ControlPoints;
                IxtadorPoint newStartPoint = new IxtadorPoint();
                IxtadorPoint newEndPoint = new IxtadorPoint();
                // Extend the control point list by adding 3 points that are constructed by using all the available first segment
                // control points. This makes sure the new control points appended to the end of the control point list continue the curve
                // opposite to the starting point correctly, instead of having the beginning parts of the curve folded back on itself.
                {
                    float distance = ixtadorPointList[0].DistanceTo(ixtadorPointList[1]);
                    var angle = ixtadorPointList[1].DirectionAngleTo(ixtadorPointList[0]);
                    var c1 = ixtadorPointList[0].Clone();
                    newStartPoint.X = (float)(c1.X + distance*Math.Cos(angle));
                    newStartPoint.Y = (float)(c1.Y + distance * Math.Sin(angle));
                }
                {
                    float distance = ixtadorPointList[ixtadorPointList.Count-1].DistanceTo(ixtadorPointList[ixtadorPointList.Count-2]);
                    var angle = ixtadorPointList[ixtadorPointList.Count - 2].DirectionAngleTo(ixtadorPointList[ixtadorPointList.Count - 1]);
                    var c1 = ixtadorPointList[ixtadorPointList.Count - 1].Clone();

                    newEndPoint.X = (float)(c1.X + distance * Math.Cos(angle));
                    newEndPoint.Y = (float)(c1.Y + distance * Math.Sin(angle));
                }

                bezierPath.ControlPoints.Add(newEndPoint.Clone());
                bezierPath.ControlPoints.Add(newStartPoint.Clone());
                bezierPath.ControlPoints.Add(ixtadorPointList[0].Clone()); //Close the curve by returning to the original start point.
            }
        }

        /// <summary>
        /// Null keeps the current setting in force; anything else goes to the virtual hook.
        /// </summary>
        private void CheckAndSetLaserProperties(LaserParameters laserParameters)
        {
            if (laserParameters != null)
            {
                SetVectorImageLaserProperties(laserParameters);
            }
        }

        /// <summary>
        /// Hook for applying a shape's laser setting. The base does nothing, so a derived class
        /// decides whether LaserProperties or the command-set flag change.
        /// </summary>
        internal virtual void SetVectorImageLaserProperties(LaserParameters laserParameters)
        {

        }

        internal DistanceUnit GetDistanceUnit()
        {
            return this.distanceUnit;
        }

        /// <summary>
        /// Keeps minimumSegmentSize in step with the unit using the same 0.01 millimeter rule as
        /// the constructor. Shapes and commands already added are not rescaled.
        /// </summary>
        protected void SetDistanceUnit(DistanceUnit distanceUnit)
        {
            this.distanceUnit = distanceUnit;
            this.minimumSegmentSize = (float)0.01;
            if (this.distanceUnit == DistanceUnit.Inches)
            {
                const float millimetersPerInch = 25.4f;
                this.minimumSegmentSize = this.minimumSegmentSize / millimetersPerInch;
            }
        }

        /// <summary>
        /// Decides whether the command joins the last set or opens a new one. With an unnamed
        /// setting, joining needs PropertySameAsPrevious and a RepeatCount of exactly 1, and an
        /// empty set list always gives a new set. With a named setting, PropertySameAsPrevious
        /// alone decides. Example: two lines under an unnamed setting with RepeatCount 1 share one
        /// set, but with RepeatCount 3 each line gets its own. CreateNewScanCommandSet sets the
        /// flag; AddGroup, AddHatch and AddRasterImage clear it.
        /// </summary>
        internal virtual int AddToVectorImage(ScanCommand scanCommand)
        {
            int setCount = 0;
            bool isVelocityCompensationActive = true;
            if (scanCommandSets.Count > 0)
            {
                setCount = scanCommandSets.Count - 1;
                isVelocityCompensationActive = LaserProperties.RepeatCount != 1;
            }

            if (string.IsNullOrEmpty(LaserProperties.Name))
            {
                if (PropertySameAsPrevious && !isVelocityCompensationActive)
                {
                    // A null command adds nothing to an existing set, while on the new-set path it
                    // still produces an empty set carrying the laser values.
                    if (scanCommand != null)
                    {
                        scanCommandSets[setCount].AddScanningCommands(scanCommand);
                    }
                }
                else
                {
                    CreateNewScanCommandSet(scanCommand);
                }
            }
            else
            {
                if (PropertySameAsPrevious)
                {
                    if (scanCommand != null)
                    {
                        scanCommandSets[setCount].AddScanningCommands(scanCommand);
                    }
                }
                else
                {
                    CreateNewScanCommandSet(scanCommand);
                }
            }
            return scanCommandSets.Count;
        }

        /// <summary>
        /// Snapshots the current LaserProperties into a new set, which is empty when the command is
        /// null, and appends it. The set's VariableName is the setting's Name. Setting the flag
        /// afterwards makes following commands join this set until something clears it.
        /// </summary>
        private void CreateNewScanCommandSet(ScanCommand scanCommand)
        {
            ScanCommandSet scanCommandSet = new ScanCommandSet();

            if (scanCommand != null)
            {
                scanCommandSet.AddScanningCommands(scanCommand);
            }
			
            scanCommandSet.VariableName = LaserProperties.Name;
            scanCommandSet.JumpSpeed = LaserProperties.JumpSpeed;
            scanCommandSet.MarkingSpeed = LaserProperties.MarkingSpeed;
            scanCommandSet.MarkingPowerPercentage = LaserProperties.MarkingPowerPercentage;
            scanCommandSet.JumpDelay = LaserProperties.JumpDelay;
            scanCommandSet.LaserOnDelay = LaserProperties.LaserOnDelay;
            scanCommandSet.LaserOffDelay = LaserProperties.LaserOffDelay;
            scanCommandSet.MarkDelay = LaserProperties.MarkDelay;
            scanCommandSet.PolyDelay = LaserProperties.PolyDelay;
            scanCommandSet.PipelineDelay = LaserProperties.PipelineDelay;
            scanCommandSet.WobbleOverlapPercentage = LaserProperties.WobbleOverlapPercentage;
            scanCommandSet.WobbleThickness = LaserProperties.WobbleThickness;
            scanCommandSet.WobblePattern = LaserProperties.WobblePattern;
            scanCommandSet.ChannelOneDutyCycle = LaserProperties.ChannelOneDutyCycle;
            scanCommandSet.ChannelTwoDutyCycle = LaserProperties.ChannelTwoDutyCycle;
            scanCommandSet.ModulationFrequency = LaserProperties.ModulationFrequency;
            scanCommandSet.VelocityCompensationMode = LaserProperties.VelocityCompensationMode;
            scanCommandSet.VelocityCompensationLimit = LaserProperties.VelocityCompensationLimit;
            scanCommandSet.VelocityCompensationAggressiveness = LaserProperties.VelocityCompensationAggressiveness;
            scanCommandSet.MaxRadialError = LaserProperties.MaxRadialError;
            scanCommandSet.BreakAngle = LaserProperties.BreakAngle;

            // Every negative waveform value is stored as -1.
            if (LaserProperties.PulseWaveform >= 0)
            {
                scanCommandSet.PulseWaveform = LaserProperties.PulseWaveform;
            }
            else
            {
                scanCommandSet.PulseWaveform = -1;
            }            
            scanCommandSet.RepeatCount = LaserProperties.RepeatCount;
            scanCommandSets.Add(scanCommandSet);

            PropertySameAsPrevious = true;
        }

        /// <summary>
        /// Starts a new layer only when the current one already holds shapes, so several laser
        /// changes in a row share one empty layer.
        /// </summary>
        protected void ModifyLaserProperties()
        {
            VerifyNewLayerAddingNeedAndAddNewLayer();
        }

        /// <summary>
        /// Replays whole layers into vectorImage. It clears the layer list, applies the base
        /// setting, fills each layer's missing setting with a Clone() of the base, and adds the
        /// layer's shapes under the layer setting or the shape's own. The given layers are changed
        /// in place when their setting is missing. Afterwards the given list becomes ScanLayerList
        /// and its last layer the current one. An empty list changes nothing.
        /// </summary>
        protected void UpdateLayerList(IList<ScanLayer> scanLayerList, LaserParameters baseLaserParameters, VectorImage vectorImage)
        {
            if (scanLayerList.Count > 0)
            {
                ResetLayerAndLaserParameters(baseLaserParameters, vectorImage);

                foreach (ScanLayer layer in scanLayerList)
                {
                    if (layer.LaserParameters == null && baseLaserParameters != null)
                    {
                        layer.LaserParameters = baseLaserParameters.Clone();
                    }

                    AddShapesOfLayer(layer, baseLaserParameters, vectorImage);
                }

                UpdateCurrentLayerList(scanLayerList);
            }
        }

        /// <summary>
        /// Single-layer form: a null layer changes nothing. Otherwise the layer's setting, filled
        /// from the base when missing, applies to its shapes, and the layer list ends up holding
        /// only this layer.
        /// </summary>
        protected void UpdateScanLayer(ScanLayer scanLayer, LaserParameters baseLaserParameters, VectorImage vectorImage)
        {
            if (scanLayer != null)
            {
                ResetLayerAndLaserParameters(baseLaserParameters, vectorImage);
                if (scanLayer.LaserParameters == null && baseLaserParameters != null)
                {
                    scanLayer.LaserParameters = baseLaserParameters.Clone();
                }

                LaserParameters layerLaserParameters = scanLayer.LaserParameters;


                AddShapesOfLayer(scanLayer, layerLaserParameters, vectorImage);

                UpdateCurrentLayerList(new List<ScanLayer>() { scanLayer });
            }
        }

        /// <summary>
        /// Wraps the shapes in a new layer carrying a Clone() of the base setting, replays them
        /// under the base setting, and leaves that layer as the only one in the list.
        /// </summary>
        protected void UpdateScanShapes(IList<ScanShape> scanShapeList, LaserParameters baseLaserParameters, VectorImage vectorImage)
        {
            ScanLayer scanLayerFromScanShapes = new ScanLayer();
            foreach (ScanShape scanShape in scanShapeList)
            {
                scanLayerFromScanShapes.ShapeList.Add(scanShape);
            }
            if (baseLaserParameters != null)
            {
                scanLayerFromScanShapes.LaserParameters = baseLaserParameters.Clone();
            }

            ResetLayerAndLaserParameters(baseLaserParameters, vectorImage);

            AddShapes(scanShapeList, baseLaserParameters, vectorImage);

            UpdateCurrentLayerList(new List<ScanLayer>() { scanLayerFromScanShapes });
        }

        /// <summary>
        /// Same as UpdateScanShapes for a single shape.
        /// </summary>
        protected void UpdateScanShape(ScanShape scanShape, LaserParameters baseLaserParameters, VectorImage vectorImage)
        {
            ScanLayer scanLayerFromScanShapes = new ScanLayer();
            scanLayerFromScanShapes.ShapeList.Add(scanShape);
            if (baseLaserParameters != null)
            {
                scanLayerFromScanShapes.LaserParameters = baseLaserParameters.Clone();
            }

            ResetLayerAndLaserParameters(baseLaserParameters, vectorImage);

            this.AddShape(scanShape, baseLaserParameters, vectorImage);

            UpdateCurrentLayerList(new List<ScanLayer>() { scanLayerFromScanShapes });
        }

        private void VerifyNewLayerAddingNeedAndAddNewLayer()
        {
            if (currentLayer.ShapeList.Count > 0)
            {
                CreateNewLayer();
            }
        }

        /// <summary>
        /// Adds a fresh layer at the end and makes it current. LaserProperties is replaced by its
        /// own Clone() and that object is shared with the layer, so later changes made through
        /// LaserProperties also reach this layer, while the previous layer keeps the object it had.
        /// </summary>
        private void CreateNewLayer()
        {
            currentLayer = new ScanLayer();
            
            if (LaserProperties != null)
            {
                LaserProperties = LaserProperties.Clone();
            }

            currentLayer.LaserParameters = LaserProperties;

            ScanLayerList.Add(currentLayer);
        }

        /// <summary>
        /// Records the shape unless no layer exists yet or AddGroup has disabled recording.
        /// </summary>
        private void AddShapeToLayer(ScanShape scanShape)
        {
            if (currentLayer != null && !DisableAddingScanShapes)
            {
                currentLayer.ShapeList.Add(scanShape);
            }
        }

        private void AddShapesOfLayer(ScanLayer layer, LaserParameters baseLaserParameters, VectorImage vectorImage)
        {
            LaserParameters layerLaserParameters = baseLaserParameters;
            if (layer.LaserParameters != null)
            {
                layerLaserParameters = layer.LaserParameters;
            }

            AddShapes(layer.ShapeList, layerLaserParameters, vectorImage);
        }

        private void AddShapes(IList<ScanShape> shapeList, LaserParameters layerLaserParameters, VectorImage vectorImage)
        {
            foreach (ScanShape scanShape in shapeList)
            {
                this.AddShape(scanShape, layerLaserParameters, vectorImage);
            }
        }

        /// <summary>
        /// The shape's own setting takes precedence over the layer's; the chosen setting is pushed
        /// to vectorImage before the shape is dispatched.
        /// </summary>
        private void AddShape(ScanShape shape, LaserParameters layerLaserParameters, VectorImage vectorImage)
        {
            LaserParameters laserParameters = layerLaserParameters;
            if (shape.LaserParameters != null)
            {
                laserParameters = shape.LaserParameters;
            }
            SetLaserParameters(laserParameters, vectorImage);

            AddShapeToVectorImage(shape, vectorImage);
        }

        /// <summary>
        /// Clears every layer, opens a new current one and pushes the given setting to vectorImage,
        /// so replayed shapes land in that new layer.
        /// </summary>
        private void ResetLayerAndLaserParameters(LaserParameters laserParameters, VectorImage vectorImage)
        {
            ScanLayerList.Clear();
            CreateNewLayer();
            SetLaserParameters(laserParameters, vectorImage);
        }

        /// <summary>
        /// Null does nothing. An unnamed setting is sent field by field through
        /// AssignLaserParameters, and a named one is selected on vectorImage by Name only, without
        /// sending its field values.
        /// </summary>
        private static void SetLaserParameters(LaserParameters laserParameters, VectorImage vectorImage)
        {
            if (laserParameters != null)
            {
                if (string.IsNullOrEmpty(laserParameters.Name))
                {
                    AssignLaserParameters(laserParameters, vectorImage);
                }
                else
                {
                    vectorImage.SetLaserPropertyVariable(laserParameters.Name);
                }                
            }
        }

        /// <summary>
        /// An empty list leaves the layers as they were. Otherwise the caller's list object becomes
        /// ScanLayerList and its last layer the current one, so later shapes are recorded there.
        /// </summary>
        private void UpdateCurrentLayerList(IList<ScanLayer> scanLayerList)
        {
            if (scanLayerList.Count > 0)
            {
                ScanLayerList = scanLayerList;
                currentLayer = ScanLayerList[ScanLayerList.Count - 1];
            }
        }

        /// <summary>
        /// Pushes each field to vectorImage in turn; wobble is enabled with overlap and thickness
        /// when the thickness is above 0 and disabled otherwise.
        /// </summary>
        private static void AssignLaserParameters(LaserParameters laserParameters, VectorImage vectorImage)
        {
            vectorImage.SetMarkSpeed(laserParameters.MarkingSpeed);
            vectorImage.SetJumpSpeed(laserParameters.JumpSpeed);

            vectorImage.SetLaserPowerPercentage(laserParameters.MarkingPowerPercentage);
            vectorImage.SetJumpDelay(laserParameters.JumpDelay);

            vectorImage.SetLaserOnDelay(laserParameters.LaserOnDelay);
            vectorImage.SetLaserOffDelay(laserParameters.LaserOffDelay);
            vectorImage.SetMarkDelay(laserParameters.MarkDelay);
            vectorImage.SetPolyDelay(laserParameters.PolyDelay);
            vectorImage.SetPipelineDelay(laserParameters.PipelineDelay);
            vectorImage.SetVelocityCompensationMode(
                laserParameters.VelocityCompensationMode,
                laserParameters.VelocityCompensationLimit,
                laserParameters.VelocityCompensationAggressiveness);
            vectorImage.SetRepeatCount(laserParameters.RepeatCount);

            vectorImage.SetModulationFrequency(laserParameters.ModulationFrequency);
            vectorImage.SetMaxRadialError(laserParameters.MaxRadialError);
            vectorImage.SetBreakAngle(laserParameters.BreakAngle);

            vectorImage.SetPulseWaveform(laserParameters.PulseWaveform);

            vectorImage.SetChannelOneDutyCycle(laserParameters.ChannelOneDutyCycle);
            vectorImage.SetChannelTwoDutyCycle(laserParameters.ChannelTwoDutyCycle);

            if (laserParameters.WobbleThickness > 0)
            {
                vectorImage.EnableWobble(laserParameters.WobbleOverlapPercentage, laserParameters.WobbleThickness);
            }
            else
            {
                vectorImage.DisableWobble();
            }

        }

        /// <summary>
        /// Routes a stored shape to the typed Add method on vectorImage, so replayed and group
        /// members go through the same path as shapes added directly. Dynamic text and dynamic arc
        /// text need vectorImage to be a VectorImage, or the cast throws InvalidCastException.
        /// </summary>
        private static void AddShapeToVectorImage(ScanShape shape, VectorBase vectorImage)
        {
            float originalZ = 0f;
            switch (shape.ShapeType)
            {
                case ScanShapeType.DrillShape:
                    DrillShape drillShape = (DrillShape)shape;
                    vectorImage.AddDrill(drillShape);
                    break;

                case ScanShapeType.Dot:
                    DotShape dot = (DotShape)shape;
                    vectorImage.AddDot(dot.X, dot.Y, dot.Z+originalZ, dot.DotDuration);
                    break;

                case ScanShapeType.Line:
                    LineShape line = (LineShape)shape;
                    vectorImage.AddLine(line.StartPoint.X, line.StartPoint.Y, line.StartPoint.Z+originalZ, line.EndPoint.X, line.EndPoint.Y, line.EndPoint.Z+originalZ);
                    break;

                case ScanShapeType.Arc:
                    ArcShape arc = (ArcShape)shape;
                    vectorImage.AddArc(arc);
                    break;

                case ScanShapeType.Circle:
                    CircleShape circle = (CircleShape)shape;
                    vectorImage.AddCircle(circle);
                    break;

                case ScanShapeType.Ellipse:
                    EllipseShape ellipse = (EllipseShape)shape;
                    vectorImage.AddEllipse(ellipse);
                    break;

                case ScanShapeType.EllipticalArc:
                    EllipticalArcShape ellipticalArc = (EllipticalArcShape)shape;
                    vectorImage.AddEllipticalArc(ellipticalArc);
                    break;

                case ScanShapeType.Polyline:
                    PolylineShape polyline = (PolylineShape)shape;
                    vectorImage.AddPolyline(polyline);
                    break;

                case ScanShapeType.Hatch:
                    HatchShape hatchShape = (HatchShape)shape;
                    vectorImage.AddHatch(hatchShape, originalZ);
                    break;

                case ScanShapeType.Text:
                    TextShape tempText = (TextShape)shape;
                    vectorImage.AddText(tempText, ((IScanShape)tempText).MaximumSegmentationError);
                    break;

                case ScanShapeType.DynamicText:
                    {
                        var tempDynamicText = (DynamicTextShape)shape;
                        ((VectorImage) vectorImage).AddDynamicText(tempDynamicText);
                    }
                    break;

                case ScanShapeType.DynamicArcText:
                    {
                        var tempDynamicArcText = (DynamicArcTextShape) shape;
                        ((VectorImage)vectorImage).AddDynamicArcText(tempDynamicArcText);
                    }
                    break;

                case ScanShapeType.DataMatrix:
                    DataMatrixBarcodeShape datamatrixShape = (DataMatrixBarcodeShape)shape;
                    vectorImage.AddBarcode(datamatrixShape);
                    break;

                case ScanShapeType.QRBarcode:
                    QRCodeBarcodeShape qrCodeBarocdeShape = (QRCodeBarcodeShape)shape;
                    vectorImage.AddBarcode(qrCodeBarocdeShape);
                    break;

                case ScanShapeType.MicroQRBarcode:
                    MicroQRCodeBarcodeShape microQrCodeShape = (MicroQRCodeBarcodeShape)shape;
                    vectorImage.AddBarcode(microQrCodeShape);
                    break;

                case ScanShapeType.PdfBarcode:
                    PdfBarcodeShape pdfBarcodeShape = (PdfBarcodeShape)shape;
                    vectorImage.AddBarcode(pdfBarcodeShape);
                    break;

                case ScanShapeType.MacroPDFBarcode:
                    MacroPdfBarcodeShape macroPdfBarcodeShape = (MacroPdfBarcodeShape)shape;
                    vectorImage.AddBarcode(macroPdfBarcodeShape);
                    break;

                case ScanShapeType.LinearBarcode:
                    LinearBarcodeShape linearBarcodeShape = (LinearBarcodeShape)shape;
                    vectorImage.AddBarcode(linearBarcodeShape);
                    break;

                case ScanShapeType.BezierPath:
                    Degree3BezierShape cubicShape = (Degree3BezierShape)shape;
                    vectorImage.AddDeg3BezierPath(cubicShape);
                    break;

                case ScanShapeType.Spiral:
                    SpiralShape spiralShape = shape as SpiralShape;
                    vectorImage.AddSpiral(spiralShape, ((IScanShape)spiralShape).MaximumSegmentationError);
                    break;

                case ScanShapeType.RasterImage:
                    RasterImageShape imageShape = shape as RasterImageShape;
                    vectorImage.AddRasterImage(imageShape);
                    break;

                case ScanShapeType.WritePort:
                    WritePortShape writePortShape = shape as WritePortShape;
                    vectorImage.AddWritePort(writePortShape);
                    break;

                case ScanShapeType.Delay:
                    {
                        DelayShape delayShape = shape as DelayShape;
                        // Replays the delay by its time, which builds a new DelayShape for the
                        // layer record.
                        vectorImage.AddDelay(delayShape.Time);
                    }
                    break;

                case ScanShapeType.WaitForIO:
                    {
                        WaitForIOShape waitForIOShape = shape as WaitForIOShape;
                        vectorImage.AddWaitForIO(waitForIOShape);
                    }
                    break;

                case ScanShapeType.ArcText: // ArcText is recorded as a whole shape rather than the generated group of lines.
                    ArcTextShape arcTextShape = (ArcTextShape)shape;
                    vectorImage.AddArcText(arcTextShape);
                    break;

                default:
                    // A recorded group is replayed as a whole. Other unknown shape types are
                    // skipped without error.
                    GroupShape groupShape = shape as GroupShape;
                    if (groupShape != null)
                    {
                        vectorImage.AddGroup(groupShape);
                    }
                    break;
            }
        }

        /// <summary>
        /// Copies the framework line's start and end into a new LineShape.
        /// </summary>
        private static LineShape GetScanLine(IxtadorLine ixtadorLine)
        {
            LineShape scanLine = new LineShape()
            {
                StartPoint = new Point3D(ixtadorLine.StartPoint.X, ixtadorLine.StartPoint.Y, ixtadorLine.StartPoint.Z),
                EndPoint = new Point3D(ixtadorLine.EndPoint.X, ixtadorLine.EndPoint.Y, ixtadorLine.EndPoint.Z),
            };
            return scanLine;
        }

        /// <summary>
        /// Builds a CircleShape from center, radius and tolerance; no angles are kept.
        /// </summary>
        private static CircleShape GetPrecisionCircle(float centerX, float centerY, float centerZ, float radius, float maximumSegmentationError)
        {
            CircleShape scanCircle = new CircleShape()
            {
                CenterPoint = new Point3D(centerX, centerY, centerZ),
                Radius = radius,
                MaximumSegmentationError = maximumSegmentationError,
            };
            return scanCircle;
        }

        /// <summary>
        /// Builds an EllipticalArcShape carrying all of the arc's geometry, start angle and sweep
        /// included.
        /// </summary>
        private static EllipticalArcShape GetEllipticalArc(float centerX, float centerY, float centerZ, float majorAxisLength, float majorAxisAngle, float ratioMinorMajor, float startAngle, float sweepAngle)
        {
            EllipticalArcShape ellipticalArcShape = new EllipticalArcShape()
            {
                CenterPoint = new Point3D(centerX, centerY, centerZ),
                MajorLength = majorAxisLength,
                MajorAxisAngle = majorAxisAngle,
                RatioMinorMajor = ratioMinorMajor,
                StartAngle = startAngle,
                SweepAngle = sweepAngle,
            };
            return ellipticalArcShape;
        }

        private static PolylineShape GetPolyline(IEnumerable<Point3D> vertices)
        {
            PolylineShape polylineShape = new PolylineShape();
            foreach (Point3D v in vertices)
            {
                polylineShape.AddVertex(v);
            }
            polylineShape.Closed = true;
            return polylineShape;
        }

        private static PolylineShape GetPolygon(IEnumerable<Point3D> vertices)
        {
            PolylineShape polylineShape = new PolylineShape();
            foreach (Point3D v in vertices)
            {
                polylineShape.AddVertex(v);
            }
            return polylineShape;
        }

        /// <summary>
        /// The dwell is converted with Convert.ToInt32, which rounds halves to even, so 2.5 becomes
        /// 2 and 3.5 becomes 4.
        /// </summary>
        private static DotShape GetDot(float x, float y, float z, float dotDurationMicroSeconds)
        {
            DotShape dotShape = new DotShape()
            {
                X = x,
                Y = y,
                Z = z,
                DotDuration = Convert.ToInt32(dotDurationMicroSeconds),
            };
            return dotShape;
        }
    }      
}
