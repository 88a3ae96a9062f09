using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Text;
using WelveVex.ScanDevice;
using WelveVex.ScanDevice.Base;
using Ixtador.Framework.Shapes;
using Ixtador.Conversion.Files;
using WelveVex.Extension.SMAPI.Files;
using WelveVex.Extension.SMAPI.Util;

namespace WelveVex.Extension.SMAPI.Operation
{
	/// <summary>
	/// Represents an ordered sequence of transformation operations.
	/// </summary>
	public class OperationQueue
	{
		#region Fields

		private IList<IxtadorLayer> ixtadorLayers;
		private IList<IOperation> operations;
		private IList<IxtadorLayer> outputLayers;
        private float maximumSegmentationError;

		#endregion

        /// <summary>
		/// Initializes a new instance of <see cref="OperationQueue" /> class.
		/// </summary>		
		[SmapiCppIncluded]
		public OperationQueue() : base() 
		{
			// Only the operation list is created here; the input and output layer lists stay null
			// until a SetInput overload or Perform assigns them.
			this.operations = new List<IOperation>();
		
			Logger.WriteLine("OperationQueue object created.");
		}

		#region Output Properties

		/// <summary>
		/// Gets output layers
		/// </summary>
		internal IList<IxtadorLayer> OutputLayers { get { return outputLayers; } }

		/// <summary>
		/// The unit the input was last read in (a design file read with a unit); the queue works
		/// in millimetres otherwise.
		/// </summary>
		internal DistanceUnit Unit { get; private set; } = DistanceUnit.Millimeters;

		/// <summary>
		/// Stored only; nothing in this class reads it, and the explode operation takes its own
		/// tolerance as an argument.
		/// </summary>
		[SmapiCppIncluded]
		public float MaximumSegmentationError {
			get { return maximumSegmentationError; }
			set { maximumSegmentationError = value; }
		}

        #endregion

        #region Events

        public event EventHandler<OperationCompleteEventArgs> OperationCompleted;

        #endregion

        #region Methods

        /// <summary>
        /// Gets the output of the operation queue.
        /// </summary>
        /// <returns>The transformed shape list.</returns>
        [SmapiCppIncluded]
		public IList<ScanLayer> GetOutput()
		{
			// Starts as an empty list so callers always get a non-null result, including before
			// Perform has ever run.
			IList<ScanLayer> result = new List<ScanLayer>();

            // outputLayers is null before the first Perform, so the result is then an empty list
            // rather than the unprocessed input.
            if (this.outputLayers != null)
            {
                result = UtilHelper.ToScanLayers(this.outputLayers);
            }

            return result;
		}

		/// <summary>
		/// Gets the output of the operation queue.
		/// </summary>
		/// <returns>The transformed shape list.</returns>
		[SmapiCppIncluded]
		public IList<ScanShape> GetOutputShapes()
		{
			// Same rule as GetOutput: never null, empty until Perform has produced output.
			IList<ScanShape> result = new List<ScanShape>();

            if (this.outputLayers != null)
            {
                // The layer grouping is flattened away here; callers that need layers should use
                // GetOutput.
                result = UtilHelper.ToScanShapes(this.outputLayers);
            }

            return result;
		}

		/// <summary>
		/// Sets the input shapes for the operation queue.
		/// </summary>
		/// <param name="layerList">The Layer list to be set as input.</param>
		public void SetInput(IList<ScanLayer> layerList)
		{
            // Replaces any earlier input; the operation queue itself is kept, so the same
            // operations can be applied to new input.
            this.ixtadorLayers = UtilHelper.ToIxtadorLayers(layerList);
		}

        /// <summary>
		/// Sets the input shapes for the operation queue.
		/// </summary>
		/// <param name="layerList"> A list of layers.
		/// </param>
		/// <param name="laserToolMapping">An LaserToolMapping structure which contain all the laser parameters for each of the tool indexes.</param>
		public void SetInput(IList<ScanLayer> layerList, LaserToolMapping laserToolMapping)
		{
            this.ixtadorLayers = UtilHelper.ToIxtadorLayers(layerList);

            // The tool mapping is applied after conversion because it acts on the converted
            // layers, not on the scan layers passed in.
            UtilHelper.SetLaserToolMapping(this.ixtadorLayers, laserToolMapping);
        }

		/// <summary>
		/// Sets the <see cref="ScanShape" /> as input for the operation queue.
		/// </summary>
		/// <param name="shape">The <see cref="ScanShape" /> to be set as input.</param>
		[SmapiCppIncluded]
		public void SetInput(ScanShape shape)
		{
			// A single shape becomes one new layer, and any earlier input is discarded.
			IxtadorShape ixtadorShape = A.ScanToIxtadorConverter.ToIxtadorShape(shape);
			
			IxtadorLayer ixtadorLayer = new IxtadorLayer();
			ixtadorLayer.AddShapes(ixtadorShape);

			this.ixtadorLayers = new List<IxtadorLayer>();
			this.ixtadorLayers.Add(ixtadorLayer);
		}

		/// <summary>
		/// Sets the <see cref="ScanShape" /> as input for the operation queue.
		/// </summary>
		/// <param name="shapeList">The <see cref="ScanShape" /> list to be set as input.</param>
		public void SetInput(IList<ScanShape> shapeList)
		{
			// All shapes go into one layer in list order. An empty list still gives one empty
			// layer; a null list throws from the foreach before the earlier input is replaced.
			IxtadorLayer ixtadorLayer = new IxtadorLayer();

			foreach (ScanShape shape in shapeList)
			{
				IxtadorShape ixtadorShape = A.ScanToIxtadorConverter.ToIxtadorShape(shape);
				ixtadorLayer.AddShapes(ixtadorShape);
			}

			this.ixtadorLayers = new List<IxtadorLayer>();
			this.ixtadorLayers.Add(ixtadorLayer);
		}

		/// <summary>
		/// Sets the input with the design file.
		/// </summary>
		/// <param name="filePath">The full path of the design file.</param>
		[SmapiCppIncluded]
		public void SetInput(string filePath)
		{
			// The reader writes its messages into this builder, but they are not returned or
			// logged here.
			StringBuilder messageContainer = new StringBuilder();

			// GetFormatReader picks the reader from the file path. If the result is not a list of
			// layers, the as-cast yields null.
			IList<IxtadorLayer> ixtadorLayerList = 
				FormatReaderFactory.GetFormatReader(filePath).Read(filePath, messageContainer) as IList<IxtadorLayer>;

			// When the reader gives no layer list, the earlier input is kept unchanged and no
			// error is raised, so a failed read can leave the previous design as input.
			if (ixtadorLayerList != null)
			{
                // The list is copied so later changes to the queue's input do not alter the
                // reader's list; the layer objects themselves are shared, not copied.
                this.ixtadorLayers = new List<IxtadorLayer>(ixtadorLayerList);
			}
		}

        /// <summary>
        /// Sets the input with the design file.
        /// </summary>
        /// <param name="filePath">The full path of the design file.</param>
        /// <param name="laserParameters">The <see cref="LaserParameters" />
        /// which contain all the laser parameters for the design.</param>       
        [SmapiCppIncluded]
		public void SetInput(string filePath, LaserParameters laserParameters)
		{
			StringBuilder messageContainer = new StringBuilder();

			IList<IxtadorLayer> ixtadorLayerList = 
				FormatReaderFactory.GetFormatReader(filePath).Read(filePath, messageContainer) as IList<IxtadorLayer>;

			if (ixtadorLayerList != null)
			{
                this.ixtadorLayers = new List<IxtadorLayer>(ixtadorLayerList);
				
                // Laser parameters are set only when a layer list was read; on a failed read the
                // earlier input keeps its own parameters.
                UtilHelper.SetLaserParameters(this.ixtadorLayers, laserParameters);
			}
		}

        /// <summary>
        /// Sets the input with the design file.
        /// </summary>
        /// <param name="filePath">The full path of the design file.</param>
        /// <param name="laserToolMapping">The <see cref="LaserToolMapping" />
        /// which contain all the laser parameters for each of the tool indexes.</param>
        [SmapiCppIncluded]
		public void SetInput(string filePath, LaserToolMapping laserToolMapping)
		{
			StringBuilder messageContainer = new StringBuilder();

			IList<IxtadorLayer> ixtadorLayerList = 
				FormatReaderFactory.GetFormatReader(filePath).Read(filePath, messageContainer) as IList<IxtadorLayer>;

			if (ixtadorLayerList != null)
			{
                this.ixtadorLayers = new List<IxtadorLayer>(ixtadorLayerList);

                // As above, the tool mapping is applied only after a successful read.
                UtilHelper.SetLaserToolMapping(this.ixtadorLayers, laserToolMapping);
			}
		}

		/// <summary>
		/// Sets the input with the design file.
		/// </summary>
		/// <param name="filePath">The full path of the design file.</param>
		/// <param name="unit">The unit of distance. JobTwin reads the file in specified unit. This flag is used only by few
		/// file formats.</param>
		[SmapiCppIncludedAttribute]
		public void SetInput(string filePath, DistanceUnit unit)
		{
			StringBuilder messageContainer = new StringBuilder();

			// The distance unit is passed to the reader; formats that carry their own unit may not
			// use it.
			IList<IxtadorLayer> ixtadorLayerList =
				FormatReaderFactory.GetFormatReader(filePath).Read(filePath, unit, messageContainer) as IList<IxtadorLayer>;

			if (ixtadorLayerList != null)
			{
                this.ixtadorLayers = new List<IxtadorLayer>(ixtadorLayerList);
                this.Unit = unit;
			}
		}

		/// <summary>
		/// Sets the input with the design file.
		/// </summary>
		/// <param name="fileStream">The stream object containing design data.</param>
		/// <param name="fileType">The type of file from which the shapes are read to bet set as SMAPI input.</param>
		public void SetInput(Stream fileStream, FileReaderType fileType)
		{
			StringBuilder messageContainer = new StringBuilder();

            // Here the reader is chosen by the given file type, not by a path, since a stream has
            // no name to inspect. The stream is not closed by this method.
            IList<IxtadorLayer> ixtadorLayerList = FormatReaderFactory.GetFormatReader(fileType).
				Read(fileStream, messageContainer) as IList<IxtadorLayer>;

			// A stream that yields no layer list leaves the earlier input in place.
			if (ixtadorLayerList != null)
			{
                this.ixtadorLayers = new List<IxtadorLayer>(ixtadorLayerList);
			}
		}

		/// <summary>
		/// Sets the input with the design file.
		/// </summary>
		/// <param name="fileStream">The stream object containing design data.</param>
		/// <param name="fileType">The type of file from which the shapes are read to bet set as SMAPI input.</param>
		/// <param name="laserParameters">The <see cref="LaserParameters"/> 
		/// which contain all the laser parameters for the design.</param>       
		public void SetInput(Stream fileStream, FileReaderType fileType, LaserParameters laserParameters)
		{
			StringBuilder messageContainer = new StringBuilder();

            IList<IxtadorLayer> ixtadorLayerList = FormatReaderFactory.GetFormatReader(fileType).
				Read(fileStream, messageContainer) as IList<IxtadorLayer>;

			if (ixtadorLayerList != null)
			{
                this.ixtadorLayers = new List<IxtadorLayer>(ixtadorLayerList);

                // Parameters are applied only on a successful read, as in the file-path overloads.
                UtilHelper.SetLaserParameters(this.ixtadorLayers, laserParameters);
			}
		}

		/// <summary>
		/// Sets the input with the design file.
		/// </summary>
		/// <param name="fileStream">The stream object containing design data.</param>
		/// <param name="fileType">The type of file from which the shapes are read to bet set as SMAPI input.</param>
		/// <param name="laserToolMapping">The <see cref="LaserToolMapping" />
		/// which contain all the laser parameters for each of the tool indexes.</param>
		public void SetInput(Stream fileStream, FileReaderType fileType, LaserToolMapping laserToolMapping)
		{
			StringBuilder messageContainer = new StringBuilder();

            IList<IxtadorLayer> ixtadorLayerList = FormatReaderFactory.GetFormatReader(fileType).
				Read(fileStream, messageContainer) as IList<IxtadorLayer>;

			if (ixtadorLayerList != null)
			{
                this.ixtadorLayers = new List<IxtadorLayer>(ixtadorLayerList);

                // Tool mapping is applied only on a successful read.
                UtilHelper.SetLaserToolMapping(this.ixtadorLayers, laserToolMapping);
			}
		}

		/// <summary>
		/// Sets the input with the design file.
		/// </summary>
		/// <param name="fileStream">The stream object containing design data.</param>
		/// <param name="fileType">The type of file from which the shapes are read to bet set as SMAPI input.</param>
		/// <param name="unit">The unit of distance. JobTwin reads the file in specified unit. This flag is used only by few
		///     file formats.</param>
		public void SetInput(Stream fileStream, FileReaderType fileType, DistanceUnit unit)
		{
			StringBuilder messageContainer = new StringBuilder();

            // The unit is passed to the reader along with the stream; the same null rule applies
            // below.
            IList<IxtadorLayer> ixtadorLayerList = FormatReaderFactory.GetFormatReader(fileType).
				Read(fileStream, unit, messageContainer) as IList<IxtadorLayer>;

			if (ixtadorLayerList != null)
			{
                this.ixtadorLayers = new List<IxtadorLayer>(ixtadorLayerList);
                this.Unit = unit;
			}
		}
#endregion

		#region Operation Methods

		/// <summary>
		/// Performs all the transformation operations in the operation queue.
		/// This method should always be invoked before calling <see cref="GetOutput" /> to obtain the transformed shape list.
		/// </summary>
		[SmapiCppIncluded]
		public void Perform()
		{			
			// With no operations queued, the branch below makes the output the very same list
			// object as the input, not a copy, so changes made through one are seen through the
			// other.
			if (this.operations.Count > 0)
			{
				// Cleared first so that, if the first operation throws, OutputLayers and GetOutput
				// report no output rather than the result of an earlier Perform call.
				this.outputLayers = null;

				// Operations run in the order they were added. Each one receives the result of the
				// one before it, so reordering AddXxx calls changes the result, for example a move
				// and then a rotate about a fixed point is not the same as the rotate and then the
				// move.
				foreach (IOperation operation in this.operations)
				{					
					// The cast requires every queued operation to implement IOperationInternal;
					// AddOperation casts the same way, so an operation of another type fails there
					// first with an InvalidCastException.
					this.outputLayers = ((IOperationInternal)operation).Execute(this.ixtadorLayers);

					// Copying the delegate to a local before the null check means a listener that
					// unsubscribes on another thread between the check and the call cannot cause a
					// null invocation.
					EventHandler<OperationCompleteEventArgs> handler = this.OperationCompleted;
					if (handler != null)
					{
						// Listeners are called synchronously on the thread running Perform, after
						// the step has finished and before its result becomes the next step's
						// input, so OutputLayers already holds this step's result here. A listener
						// that throws stops the remaining steps.
						handler(this, new OperationCompleteEventArgs(operation.OpeartionType));
					}
				    // The input is replaced by each step's result. After Perform returns, the
				    // original input is gone, so calling Perform again without a new SetInput
				    // applies every operation a second time to the already transformed layers.
				    this.ixtadorLayers = this.outputLayers;
				}
			}
			else
			{
				// Nothing to apply, so the input passes through unchanged; GetOutput then just
				// converts the input layers.
				this.outputLayers = this.ixtadorLayers;
			}
		}

		/// <summary>
		/// Adds given operation to the operation queue.
		/// </summary>
		/// <param name="operation">The operation to be added.</param>
		public void AddOperation(IOperation operation)
		{
            ((BaseOperation)operation).OperationQueue = this;

			// The back-reference is set before the operation is queued, so the operation can reach
			// this queue from the moment it is added. An operation added to two queues keeps a
			// reference only to the last one.
			this.operations.Add(operation);
		}		

        #endregion

        #region Vectorize

        /// <summary>
        /// Adds the explode operation to the operations queue.
        /// </summary>
        /// <param name="explodeMode">Flag to determine the shape types to to be included while exploding the design.</param>
        /// <param name="maximumSegmentationError">The maximum tolerance value until which the exploded shape would be in sync with the original shape.</param>
        [SmapiCppIncluded]
        public void AddExplodeOperation(ExplodeMode explodeMode, float maximumSegmentationError)
        {
            // Every Add method only queues an operation; nothing is transformed until Perform
            // runs.
            AddOperation(new ExplodeOperation(explodeMode, maximumSegmentationError));
        }

        #endregion

        #region Break

        /// <summary>
        /// Adds the break operation to the operations queue.
        /// </summary>
        /// <param name="maximumSegmentLength">The maximum segment length.</param>
        [SmapiCppIncluded]
        public void AddBreakOperation(float maximumSegmentLength)
        {
            // Each operation is queued as a new object, so adding the same step twice runs it
            // twice.
            AddOperation(new BreakOperation(maximumSegmentLength));
        }

		#endregion

		#region Hatch Operation

		/// <summary>
		/// Adds the hatch line operation to the operations queue.
		/// </summary>
		/// <param name="borderGap">The gap from the border of the shape from which the Hatch lines are created, in mm.</param>
		/// <param name="borderGapDirection">The gap direction of the hatch lines.</param>
		/// <param name="lineGap">The gap between the hatch lines, in mm.</param>
		/// <param name="lineAngle">The angle of the hatch lines, in mm.</param>
		/// <param name="baseX">The X coordinate of the point through which the hatch lines pass through.</param>
		/// <param name="baseY">The Y coordinate of the point through which the hatch lines pass through.</param>
		/// <param name="hatchStyle">The style of the hatch line.</param>
		/// <param name="withOffset">Add offset to the hatch line.</param>
		/// <param name="cornerStyle">Style of converting corner point.</param>
		/// <param name="markingOrder">The marking order of the hatch fill.</param>
		[SmapiCppIncluded]
		public void AddHatchLineOperation(float borderGap, HatchLineBorderGapDirection borderGapDirection,
			float lineGap, float lineAngle, float baseX, float baseY, HatchLineStyle hatchStyle, bool withOffset,
			HatchCornerStyle cornerStyle, MarkingOrder markingOrder)
		{
			// The pattern is filled here and handed to the operation; later changes made through
			// another reference to the same pattern object would also reach the queued operation.
			HatchPatternLine hatchPattern = new HatchPatternLine();

			hatchPattern.BorderGap = borderGap;
			hatchPattern.BorderGapDirection = borderGapDirection;
			hatchPattern.Spacing = lineGap;
			hatchPattern.Angle = lineAngle;
			hatchPattern.BaseX = baseX;
			hatchPattern.BaseY = baseY;
			hatchPattern.LineStyle = hatchStyle;
			hatchPattern.WithOffset = withOffset;
			hatchPattern.CornerStyle = cornerStyle;
			// Overloads without laser parameters set OutlineFirst to true; the overloads that take
			// laser parameters set it to false. Keep this pairing when adding overloads.
			hatchPattern.OutlineFirst = true;

			AddOperation(new HatchOperation(hatchPattern, markingOrder));
		}

		/// <summary>
		/// Adds the hatch line operation to the operations queue.
		/// </summary>
		/// <param name="borderGap">The gap from the border of the shape from which the Hatch lines are created, in mm.</param>
		/// <param name="borderGapDirection">The gap direction of the hatch lines.</param>
		/// <param name="lineGap">The gap between the hatch lines, in mm.</param>
		/// <param name="lineAngle">The angle of the hatch lines, in mm.</param>
		/// <param name="baseX">The X coordinate of the point through which the hatch lines pass through.</param>
		/// <param name="baseY">The Y coordinate of the point through which the hatch lines pass through.</param>
		/// <param name="hatchStyle">The style of the hatch line.</param>
		/// <param name="withOffset">Add offset to the hatch line.</param>        
		/// <param name="cornerStyle">Style of converting corner point.</param>
		/// <param name="markingOrder">The marking order of the hatch fill.</param>
		/// <param name="laserParameters">The <see cref="LaserParameters" />
		/// which contain all the laser parameters for this operation.</param>
		[SmapiCppIncluded]
		public void AddHatchLineOperation(float borderGap, HatchLineBorderGapDirection borderGapDirection,
			float lineGap, float lineAngle, float baseX, float baseY, HatchLineStyle hatchStyle, bool withOffset,
			HatchCornerStyle cornerStyle, MarkingOrder markingOrder, LaserParameters laserParameters)
		{
			HatchPatternLine hatchPattern = new HatchPatternLine();

			hatchPattern.BorderGap = borderGap;
			hatchPattern.BorderGapDirection = borderGapDirection;
			hatchPattern.Spacing = lineGap;
			hatchPattern.Angle = lineAngle;
			hatchPattern.BaseX = baseX;
			hatchPattern.BaseY = baseY;
			hatchPattern.LineStyle = hatchStyle;
			hatchPattern.WithOffset = withOffset;
			hatchPattern.CornerStyle = cornerStyle;
			// False here, unlike the overload without laser parameters.
			hatchPattern.OutlineFirst = false;

			// Laser parameters are set on the operation after construction, so they belong to this
			// hatch step only, not to the layers.
			HatchOperation hatchOperation = new HatchOperation(hatchPattern, markingOrder);
			hatchOperation.LaserParameters = laserParameters;

			AddOperation(hatchOperation);
		}

		/// <summary>
		/// Adds the hatch line operation to the operations queue.
		/// </summary>
		/// <param name="borderGap">The gap from the border of the shape from which the Hatch lines are created, in mm.</param>
		/// <param name="borderGapDirection">The gap direction of the hatch lines.</param>
		/// <param name="lineGap">The gap between the hatch lines, in mm.</param>
		/// <param name="lineAngle">The angle of the hatch lines, in mm.</param>
		/// <param name="hatchStyle">The style of the hatch line.</param>
		/// <param name="withOffset">Add offset to the hatch line.</param>
		/// <param name="cornerStyle">Style of converting corner point.</param>
		/// <param name="markingOrder">The marking order of the hatch fill.</param>
		[SmapiCppIncluded]
		public void AddHatchLineOperation(float borderGap, HatchLineBorderGapDirection borderGapDirection,
			float lineGap, float lineAngle, HatchLineStyle hatchStyle, bool withOffset, HatchCornerStyle cornerStyle,
			MarkingOrder markingOrder)
		{
			// BaseX and BaseY are not set in this overload and keep the defaults of
			// HatchPatternLine.
			HatchPatternLine hatchPattern = new HatchPatternLine();

			hatchPattern.BorderGap = borderGap;
			hatchPattern.BorderGapDirection = borderGapDirection;
			hatchPattern.Spacing = lineGap;
			hatchPattern.Angle = lineAngle;
			hatchPattern.LineStyle = hatchStyle;
			hatchPattern.WithOffset = withOffset;
			hatchPattern.CornerStyle = cornerStyle;
			// True, matching the other overload without laser parameters.
			hatchPattern.OutlineFirst = true;

			AddOperation(new HatchOperation(hatchPattern, markingOrder));
		}

		/// <summary>
		/// Adds the hatch line operation to the operations queue.
		/// </summary>
		/// <param name="borderGap">The gap from the border of the shape from which the Hatch lines are created, in mm.</param>
		/// <param name="borderGapDirection">The gap direction of the hatch lines.</param>
		/// <param name="lineGap">The gap between the hatch lines, in mm.</param>
		/// <param name="lineAngle">The angle of the hatch lines, in mm.</param>
		/// <param name="hatchStyle">The style of the hatch line.</param>
		/// <param name="withOffset">Add offset to the hatch line.</param>
		/// <param name="cornerStyle">Style of converting corner point.</param>
		/// <param name="markingOrder">The marking order of the hatch fill.</param>
		/// <param name="laserParameters">The <see cref="LaserParameters" />
		/// which contain all the laser parameters for this operation.</param>
		[SmapiCppIncluded]
		public void AddHatchLineOperation(float borderGap, HatchLineBorderGapDirection borderGapDirection,
			float lineGap, float lineAngle, HatchLineStyle hatchStyle, bool withOffset, HatchCornerStyle cornerStyle,
			MarkingOrder markingOrder, LaserParameters laserParameters)
		{
			HatchPatternLine hatchPattern = new HatchPatternLine();

			hatchPattern.BorderGap = borderGap;
			hatchPattern.BorderGapDirection = borderGapDirection;
			hatchPattern.Spacing = lineGap;
			hatchPattern.Angle = lineAngle;
			hatchPattern.LineStyle = hatchStyle;
			hatchPattern.WithOffset = withOffset;
			hatchPattern.CornerStyle = cornerStyle;
			// False, matching the other overloads that take laser parameters.
			hatchPattern.OutlineFirst = false;

			HatchOperation hatchOperation = new HatchOperation(hatchPattern, markingOrder);
			hatchOperation.LaserParameters = laserParameters;

			AddOperation(hatchOperation);
		}

		/// <summary>
		/// Adds the hatch offset operation to the operations queue.
		/// </summary>
		/// <param name="offsetGap">The gap between the outlines, in mm.</param>
		/// <param name="style">The style of the hatch pattern offset hatch fill.</param>
		/// <param name="cornerStyle">the style of converting corner point.</param>
		/// <param name="markingOrder">The marking order of the hatch fill.</param>
		[SmapiCppIncluded]
		public void AddHatchOffsetOperation(float offsetGap, HatchOffsetStyle style, HatchCornerStyle cornerStyle,
			MarkingOrder markingOrder)
		{
			// OutlineFirst is not set for offset hatching and keeps the pattern default.
			HatchPatternOffset hatchPattern = new HatchPatternOffset();

			hatchPattern.OffsetGap = offsetGap;
			hatchPattern.OffsetStyle = style;
			hatchPattern.CornerStyle = cornerStyle;

			AddOperation(new HatchOperation(hatchPattern, markingOrder));
		}

		/// <summary>
		/// Adds the hatch offset operation to the operations queue.
		/// </summary>
		/// <param name="offsetGap">The gap between the outlines, in mm.</param>
		/// <param name="style">The style of the hatch pattern offset hatch fill.</param>        
		/// <param name="cornerStyle">the style of converting corner point.</param>
		/// <param name="markingOrder">The marking order of the hatch fill.</param>
		/// <param name="laserParameters">The <see cref="LaserParameters" />
		/// which contain all the laser parameters for this operation.</param>
		[SmapiCppIncluded]
		public void AddHatchOffsetOperation(float offsetGap, HatchOffsetStyle style, HatchCornerStyle cornerStyle,
			MarkingOrder markingOrder, LaserParameters laserParameters)
		{
			HatchPatternOffset hatchPattern = new HatchPatternOffset();

			hatchPattern.OffsetGap = offsetGap;
			hatchPattern.OffsetStyle = style;
			hatchPattern.CornerStyle = cornerStyle;

			HatchOperation hatchOperation = new HatchOperation(hatchPattern, markingOrder);
			hatchOperation.LaserParameters = laserParameters;

			AddOperation(hatchOperation);
		}

		/// <summary>
		/// Adds the hatch operation to the operations queue.
		/// </summary>
		/// <param name="hatchPattern">The hatch pattern to be added.</param>        
		/// <param name="markingOrder">The marking order of the hatch fill.</param>
		public void AddHatchPattern(HatchPattern hatchPattern, MarkingOrder markingOrder)
		{
			// The caller's pattern object is queued as given, with no copy, so changes to it
			// before Perform affect this step.
			AddOperation(new HatchOperation(hatchPattern, markingOrder));
		}

		/// <summary>
		/// Adds the hatch operation to the operations queue.
		/// </summary>
		/// <param name="hatchPattern">The hatch pattern to be added.</param>        
		/// <param name="markingOrder">The marking order of the hatch fill.</param>
		/// <param name="laserParameters">The LaserParameters set for the operation.</param>
		public void AddHatchPattern(HatchPattern hatchPattern, MarkingOrder markingOrder,
			LaserParameters laserParameters)
		{
			// Laser parameters apply to this hatch step only.
			HatchOperation hatchOperation = new HatchOperation(hatchPattern, markingOrder);
			hatchOperation.LaserParameters = laserParameters;

			AddOperation(hatchOperation);
		}
		#endregion

        #region Move
        /// <summary>
        /// Adds the move operation to the operations queue.
        /// </summary>
        /// <param name="dx">X coordinate to move shapes by, in mm.</param>
        /// <param name="dy">Y coordinate to move shapes by, in mm.</param>
        [SmapiCppIncluded]
		public void AddMoveOperation(float dx, float dy)
		{
            // Relative move by dx and dy.
            AddOperation(new MoveOperation(dx, dy));
		}

		/// <summary>
		/// Adds the move operation to the operations queue.
		/// </summary>
		/// <param name="locationX">X coordinate to move shapes by, in mm. This property is ignored when the
		/// Reference Position is <code>ReferencePositionType.Location</code>.</param>
		/// <param name="locationY">Y coordinate to move shapes by, in mm. This property is ignored when the
		/// Reference Position is <code>ReferencePositionType.Location</code>.</param>
		/// <param name="referencePositionType">Specifies the reference point from which the dx or dy values are used,
		/// if the value is <code>ReferencePositionType.Location</code> the dx or dy values are overridden by the
		/// exact location provided by the user in the operation queue.</param>
		[SmapiCppIncluded]
		public void AddMoveOperation(float locationX, float locationY, ReferencePositionType referencePositionType)
		{
			// The reference position type decides how locationX and locationY are used by the move
			// operation.
			AddOperation(new MoveOperation(locationX, locationY, referencePositionType));
		}

		/// <summary>
		/// Adds the move operation to the operations queue.
		/// Use this method only if the 3'rd axis is used for Marking.
		/// </summary>
		/// <param name="dx">X coordinate to move shapes by, in mm.</param>
		/// <param name="dy">Y coordinate to move shapes by, in mm.</param>
		/// <param name="dz">Z coordinate to move shapes by, in mm.</param>
		[SmapiCppIncluded]
		public void AddMoveOperation(float dx, float dy, float dz)
		{
			// Three-axis form of the relative move.
			AddOperation(new MoveOperation(dx, dy, dz));
		}

		/// <summary>
		/// Adds the move operation to the operations queue.
		/// Use this method only if the 3'rd axis is used for Marking.
		/// </summary>
		/// <param name="locationX">X coordinate to move shapes by, in mm. This property is ignored when the
		/// Reference Position is <code>ReferencePositionType.Location</code>.</param>
		/// <param name="locationY">Y coordinate to move shapes by, in mm. This property is ignored when the
		/// Reference Position is <code>ReferencePositionType.Location</code>.</param>
		/// <param name="locationZ">Z coordinate to move shapes by, in mm. This property is ignored when the
		/// Reference Position is <code>ReferencePositionType.Location</code>.</param>
		/// <param name="referencePositionType">Specifies the reference point from which the dx or dy values are used,
		/// if the value is <code>ReferencePositionType.Location</code> the dx or dy values are overridden by the
		/// exact location provided by the user in the operation queue.</param>
		[SmapiCppIncluded]
		public void AddMoveOperation(float locationX, float locationY, float locationZ,
			ReferencePositionType referencePositionType)
		{
			// Three-axis form of the move with a reference position.
			AddOperation(new MoveOperation(locationX, locationY, locationZ, referencePositionType));
		}
		#endregion

		/// <summary>
		/// Adds the rotate operation to the operations queue.
		/// </summary>
		/// <param name="angle">The angle to rotate by, in degrees.</param>
		[SmapiCppIncluded]
		public void AddRotateOperation(float angle)
		{
			// Rotation angle in degrees.
			AddOperation(new RotateOperation(angle));
		}

		/// <summary>
		/// Adds the rotate operation to the operations queue.
		/// </summary>
		/// <param name="angle">The angle to rotate by, in degrees. This property is ignored when the
		/// Reference Position is <code>ReferencePositionType. Angle</code>.</param>
		/// <param name="referencePositionType">Specifies the reference point from which the rotation should be applied,
		/// if the value is <code>ReferencePositionType. Angle</code> the angle value is overridden by the
		/// exact angle provided by the user in the operation queue.</param>
		[SmapiCppIncluded]
		public void AddRotateOperation(float angle, ReferencePositionType referencePositionType)
		{
			// The reference position type decides the rotation centre or angle meaning used by the
			// rotate operation.
			AddOperation(new RotateOperation(angle, referencePositionType));
		}

		/// <summary>
		/// Adds the rotate operation to the operations queue.
		/// </summary>
		/// <param name="angle">The angle to rotate by, in degrees.</param>
		/// <param name="referencePoint">The reference position to be used for rotation.</param>
		[SmapiCppIncluded]
		public void AddRotateOperation(float angle, Point3D referencePoint)
		{
			// Rotation about an explicit point.
			AddOperation(new RotateOperation(angle, referencePoint));
		}

		/// <summary>
		/// Adds the scale operation to the operations queue.
		/// </summary>
		/// <param name="scaleX">The X coordinate to scale shapes by, in percentage.</param>
		/// <param name="scaleY">The Y coordinate to scale shapes by, in percentage.</param>
		[SmapiCppIncluded]
		public void AddScaleOperation(float scaleX, float scaleY)
		{
			// Scale factors are percentages, so 100 keeps the size and 50 halves it along that
			// axis.
			AddOperation(new ScaleOperation(scaleX, scaleY));
		}

		/// <summary>
		/// Adds the scale operation to the operations queue.
		/// </summary>
		/// <param name="scaleX">The X coordinate to scale shapes by, in percentage.</param>
		/// <param name="scaleY">The Y coordinate to scale shapes by, in percentage.</param>
		/// <param name="referencePositionType">Specifies the reference point to be used for scale.</param>
		[SmapiCppIncluded]
		public void AddScaleOperation(float scaleX, float scaleY, ReferencePositionType referencePositionType)
		{
			// Percent scale about the chosen reference position, for example 200 doubles the
			// distance of each point from it.
			AddOperation(new ScaleOperation(scaleX, scaleY, referencePositionType));
		}

		/// <summary>
		/// Adds the scale operation to the operations queue.
		/// </summary>
		/// <param name="rectangle">The rectangle to scale design shape to.</param>
		/// <param name="maintainAspectRatio">If true, the rectangle dimensions are adjusted to maintain the
		/// aspect ratio.</param>
		[SmapiCppIncluded]
		public void AddScaleOperation(RectangleF rectangle, bool maintainAspectRatio)
		{
			// Fits the design into the rectangle instead of using percentages.
			AddOperation(new ScaleOperation(rectangle, maintainAspectRatio));
		}
		/// <summary>
		/// Adds the join operation to the operations queue.
		/// </summary>
		/// <param name="joiningTolerance">The joining tolerance.</param>
		[SmapiCppIncluded]
		public void AddJoinOperation(float joiningTolerance)
		{
			// Join with the default closing type of JoinOperation.
			AddOperation(new JoinOperation(joiningTolerance));
		}

		/// <summary>
		/// Adds the join operation to the operations queue.
		/// </summary>
		/// <param name="closingType">States whether or not non-closed shapes will be closed by the join operation.</param>
		/// <param name="joiningTolerance">The joining tolerance.</param>
		[SmapiCppIncluded]
		public void AddJoinOperation(ClosingType closingType, float joiningTolerance)
		{
            // Join with an explicit closing type.
            AddOperation(new JoinOperation(closingType, joiningTolerance));
		}

		/// <summary>
		/// Adds the SimplifyPolyline operation to the operations queue.
		/// </summary>
		/// <param name="simplifyTolerance">The distance between each vertex in the original polyline area. This area
		/// is filled with lines spanning the polyline with vertices only at the start and the end</param>
		[SmapiCppIncluded]
		public void AddSimplifyPolylineOperation(float simplifyTolerance)
		{
			// Tolerance is passed through unchanged to the simplify operation.
			AddOperation(new SimplifyPolylineOperation(simplifyTolerance));
		}		

		/// <summary>
		/// Adds the directional optimize operation to the operations queue. The operation is set to use
		/// NearestNeighbour design optimization algorithm.
		/// </summary>
		/// <param name="tolerancePercentage">The distance in percentage that shape must be travel back from its default travel
		/// direction. A shape exceeding this percentage value will be considered as a different direction shape group.</param>
		/// <param name="sortDirectionType">The sort direction type.</param>
		[SmapiCppIncluded]

		public void AddDirectionalOptimizeOperation(float tolerancePercentage, SortDirectionType sortDirectionType)
		{
			// Uses the default for exploding complex shapes.
			AddOperation(new DirectionalOptimizeOperation(tolerancePercentage,
				sortDirectionType));
		}

		/// <summary>
        /// Adds the directional optimize operation to the operations queue. The operation is set to use
		/// NearestNeighbour design optimization algorithm.
		/// </summary>
		/// <param name="tolerancePercentage">The distance in percentage that shape must be travel back from its default travel
		/// direction. A shape exceeding this percentage value will be considered as a different direction shape group.</param>
		/// <param name="sortDirectionType">The sort direction type.</param>
		/// <param name="explodeComplexShapes">The explode complex shapes flag.</param>
		[SmapiCppIncluded]
		public void AddDirectionalOptimizeOperation(float tolerancePercentage, SortDirectionType sortDirectionType,
			bool explodeComplexShapes)
		{
			// Same as above with explicit control over exploding complex shapes.
			AddOperation(new DirectionalOptimizeOperation(tolerancePercentage,
				sortDirectionType, explodeComplexShapes));
		}

		/// <summary>
        /// Adds the path optimize operation to the operations queue.
		/// </summary>
		[SmapiCppIncluded]
		public void AddPathOptimizeOperation()
		{
			// All settings are the defaults of PathOptimizeOperation.
			AddOperation(new PathOptimizeOperation());
		}

		/// <summary>
		/// Adds the path optimize operation to the operations queue.
		/// </summary>
		/// <param name="explodeComplexShapes">
        /// The flag to determine if complex shapes like polylines should be exploded 
		/// into simple shapes to produce an optimum sort.</param>
		[SmapiCppIncluded]
		public void AddPathOptimizeOperation(bool explodeComplexShapes)
		{
			// Only the explode flag is set; the other settings keep their defaults.
			AddOperation(new PathOptimizeOperation(explodeComplexShapes));
		}

		/// <summary>
		/// Adds the path optimize operation to the operations queue.
		/// </summary>
		/// <param name="explodeComplexShapes">
		/// The flag to determine if complex shapes like polylines should be exploded 
		/// into simple shapes to produce an optimum sort.</param>
		/// <param name="tolerancePercentage">The distance in percentage that shape must be travel back from its default travel
		/// direction. A shape exceeding this percentage value will be considered as a different direction shape group.</param>
		/// <param name="sortDirectionType">The sort direction type.</param>
		/// <param name="startLocationType"> The starting point for the sort of this type.</param>
		[SmapiCppIncluded]
        public void AddPathOptimizeOperation(bool explodeComplexShapes, float tolerancePercentage,
            SortDirectionType sortDirectionType, ReferencePositionType startLocationType)
		{
			// Sorting starts from a reference position type rather than a point.
			AddOperation(new PathOptimizeOperation(explodeComplexShapes, tolerancePercentage,
				sortDirectionType, startLocationType));
		}

		/// <summary>
		/// Adds the path optimize operation to the operations queue.
		/// </summary>
		/// <param name="explodeComplexShapes">
		/// The flag to determine if complex shapes like polylines should be exploded 
		/// into simple shapes to produce an optimum sort.</param>
		/// <param name="tolerancePercentage">The distance in percentage that shape must be travel back from its default travel
		/// direction. A shape exceeding this percentage value will be considered as a different direction shape group.</param>
		/// <param name="sortDirectionType">The sort direction type.</param>
		/// <param name="startLocation"> The starting point for the sort in mm.</param> 
		[SmapiCppIncluded]
		public void AddPathOptimizeOperation(bool explodeComplexShapes, float tolerancePercentage,
			SortDirectionType sortDirectionType, Point3D startLocation)
		{
			// Sorting starts from an explicit point given in mm.
			AddOperation(new PathOptimizeOperation(explodeComplexShapes, tolerancePercentage,
				sortDirectionType, startLocation));
		}

		/// <summary>
		/// Adds the path optimize operation to the operations queue.
		/// </summary>
		/// <param name="explodeComplexShapes">
		/// The flag to determine if complex shapes like polylines should be exploded 
		/// into simple shapes to produce an optimum sort.</param>
		/// <param name="startLocationType">The reference point to start sorting.</param>
		[SmapiCppIncluded]
		public void AddPathOptimizeOperation(bool explodeComplexShapes,
			ReferencePositionType startLocationType)
		{
			// Tolerance and sort direction keep their defaults here.
			AddOperation(new PathOptimizeOperation(explodeComplexShapes, startLocationType));
		}

		/// <summary>
		/// Adds the path optimize operation to the operations queue.
		/// </summary>
		/// <param name="explodeComplexShapes">
		/// The flag to determine if complex shapes like polylines should be exploded 
		/// into simple shapes to produce an optimum sort.</param>
		/// <param name="startLocation">The reference point to start sorting.</param>
		[SmapiCppIncluded]
		public void AddPathOptimizeOperation(bool explodeComplexShapes,
			Point3D startLocation)
		{
			// Tolerance and sort direction keep their defaults here.
			AddOperation(new PathOptimizeOperation(explodeComplexShapes, startLocation));
		}		

		/// <summary>
		/// Adds the keystone correction operation to the operations queue.
		/// </summary>
		/// <param name="horizontalRatioPercentage">The Horizontal Ratio value.</param>
		/// <param name="verticalRatioPercentage">The Vertical Ratio value.</param>
		[SmapiCppIncluded]
		public void AddKeystoneCorrectionOperation(float horizontalRatioPercentage, float verticalRatioPercentage)
		{
			// Both ratios are passed to the keystone operation as given.
			AddOperation(new KeystoneCorrectionOperation(horizontalRatioPercentage, verticalRatioPercentage));
		}

		/// <summary>
		/// Adds the dithering operation to the operations queue.
		/// </summary>
		[SmapiCppIncluded]
		public void AddDitheringOperation()
		{
			// Uses the default colour count of DitheringOperation.
			AddOperation(new A.DitheringOperationCore());
		}

		/// <summary>
		/// Adds the dithering operation to the operations queue.
		/// </summary>
		/// <param name="noOfColors">Number of colors to be ditherd to. The value is limited to 256 colors.</param>
		[SmapiCppIncluded]
		public void AddDitheringOperation(int noOfColors)
		{
			// The colour count is passed through unchanged; no limit is checked here.
			AddOperation(new A.GrayScaleOperationCore(noOfColors));
		}

		/// <summary>
		/// Adds the gray scale operation to the operations queue.
		/// </summary>
		[SmapiCppIncluded]
		public void AddGrayScaleOperation()
		{
			// Queued like the other steps, so its place in the queue decides which image it sees.
			AddOperation(new A.GrayScaleOperationCore());
		}
			
		/// <summary>
		/// Adds the image resampling operation to the operations queue.
		/// </summary>
		/// <param name="pixelWidth">The new pixel width to resample the image.</param>
		/// <param name="pixelHeight">The new pixel height to resample the image.</param>
		[SmapiCppIncluded]
		public void AddImageResamplingOperation(int pixelWidth, int pixelHeight)
		{
			// Width and height are in pixels and are not checked here.
			AddOperation(new A.ImageResamplingOperationCore(pixelWidth, pixelHeight));
		}

		/// <summary>
		/// Adds the image resampling operation to the operations queue.
		/// </summary>
		/// <param name="pixelWidth">The new pixel width to resample the image.</param>
		/// <param name="pixelHeight">The new pixel height to resample the image.</param>
		/// <param name="interpolationAlgorithm">The interpolation algorithm to be used to resample the image.</param>
		[SmapiCppIncluded]
		public void AddImageResamplingOperation(int pixelWidth, int pixelHeight,
			ImageMagick.PixelInterpolateMethod interpolationAlgorithm)
		{
			// The interpolation method is the Magick.NET enum, passed through unchanged.
			AddOperation(new A.ImageResamplingOperationCore(pixelWidth, pixelHeight, interpolationAlgorithm));
		}
		
		/// <summary>
		/// Adds the Closed Shape Extractor operation to the operations queue.
		/// </summary>
		/// <param name="tolerance">
		/// The tolerance value as a percentage (0.0-1.0) of the width or height (whichever is maximum). 
		/// If the endpoints of the open shape are within this percentage range from one another, then they are connected 
		/// end-to-end to make a closed shape.</param>
		[SmapiCppIncluded]
		public void AddClosedShapeExtractorOperation(float tolerance)
		{
			// Tolerance is a fraction of the larger of width and height, so 0.01 on a 200 mm wide
			// design allows a 2 mm gap.
			AddOperation(new ClosedShapeExtractorOperation(tolerance));
		}

		/// <summary>
		/// Adds the Opened Shape Extractor operation to the operations queue.
		/// </summary>
		/// <param name="tolerance">
		/// The tolerance value as a percentage (0.0-1.0) of the width or height (whichever is maximum).
		/// If the endpoints of two or more closed shapes are within this percentage range from one another, then 
		/// they are each converted to open polylines and connected end-to-end, to make a complete single open shape.</param>
		public void AddOpenedShapeExtractorOperation(float tolerance)
		{
			// Same fraction rule as the closed extractor; this method has no SmapiCppIncluded
			// attribute, unlike its counterpart.
			AddOperation(new OpenedShapeExtractorOperation(tolerance));
		}
	}
}
