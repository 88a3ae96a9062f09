using ScanMaster.Data.LILO;
using Ixtador.Framework.Shapes;
using Ixtador.Framework.Serialize;
using Ixtador.Framework.Factory;
using System.Collections.Generic;
using System.IO;

namespace ScanMaster.Data.Shapes {
	/// <summary>
	/// Defines a shape: leadInLeadOut.
	/// </summary>
	public class LeadInLeadOutShape : IxtadorShape, IBinarySerializable {

    /// <summary>
    /// The shape type
    /// </summary>
		public const IxtadorShapeType LeadInLeadOutShapeType = (IxtadorShapeType)1249;

    /// <summary>
    /// The original shape
    /// </summary>
		private IxtadorShape originalShape;

    /// <summary>
    /// The resulted lead in shape
    /// </summary>
    private IxtadorShape resultedLeadInShape;
    /// <summary>
    /// The resulted lead out shape
    /// </summary>
		private IxtadorShape resultedLeadOutShape;
    /// <summary>
    /// The lead in and lead out properties
    /// </summary>
		private LILOProperties leadInOutProperties;

    /// <summary>
    /// Indicator if the resulted data are invalidated
    /// </summary>
		private bool resultedDataInvalidated;
		
		/// <summary>
		/// Gets or sets the original shape the lead in / lead out should be applied to.
		/// </summary>
		public IxtadorShape OriginalShape {
      // The setter does not mark the results invalid. Call InvalidateResultedData after changing
      // the shape.
      get { return originalShape; }
			set { originalShape = value; }
		}
		/// <summary>
		/// Gets or sets the resulted lead in shape for the associated <see cref="OriginalShape"/> or null if invalidated/deleted.
		/// </summary>
		/// <remarks>
		/// To validate/regenerate call
		/// <see cref="LeadInOutUtil.GenerateShapeLILOResults(IxtadorShape, LILOProperties, out IxtadorShape, out IxtadorShape)"/>
		/// with the current value of <see cref="OriginalShape"/> and <see cref="LeadInOutProperties"/> to recreate resulted 
		/// lead in shape and lead out shape.
		/// </remarks>
		public IxtadorShape ResultedLeadInShape {
			get { 
				// Every read regenerates both result shapes from a clone of OriginalShape. Any
				// value set earlier is replaced whenever OriginalShape is not null.
				UpdateResultedData();
				return resultedLeadInShape; 
			}
			set { 
				resultedLeadInShape = value; 
			}
		}

		/// <summary>
		/// Gets or sets the resulted lead out shape for the associated <see cref="OriginalShape"/> or null if invalidated/deleted.
		/// </summary>
		/// <remarks>
		/// To validate/regenerate call
		/// <see cref="LeadInOutUtil.GenerateShapeLILOResults(IxtadorShape, LILOProperties, out IxtadorShape, out IxtadorShape)"/>
		/// with the current value of <see cref="OriginalShape"/> and <see cref="LeadInOutProperties"/> to recreate resulted 
		/// lead in shape and lead out shape.
		/// </remarks>
		public IxtadorShape ResultedLeadOutShape {
			get { 
				UpdateResultedData();
				return resultedLeadOutShape; 
			}
			set { 
				resultedLeadOutShape = value; 
			}
		}

		/// <summary>
		/// Gets or sets the lead in lead out properties.
		/// </summary>
		public LILOProperties LeadInOutProperties	{ 
			get { 
				// This getter also regenerates the result shapes, so reading the properties is not
				// free.
				UpdateResultedData();
				return leadInOutProperties;
			}
			set { 
				leadInOutProperties = value;
			}
		}

		/// <summary>
		/// Gets the reference position based on the wrapped shape, or if not specified, for this instance.
		/// </summary>
		public override ReferencePositionStyle ReferencePosition {
			get { 
				// Centroid is used when there is no wrapped shape.
				ReferencePositionStyle result = ReferencePositionStyle.CenterMiddle;
				if (null != OriginalShape) {
					result = OriginalShape.ReferencePosition;
				}
				return result;
			}
		}
		
		/// <summary>
		/// Calculates the <see cref="ResultedLeadInShape"/> and <see cref="ResultedLeadOutShape"/> if invalidated
		/// by calling
		/// <see cref="LeadInOutUtil.CreateLeadInOut(IxtadorShape, LILOProperties, IList{ShapeOffsetHolder})"/>
		/// </summary>
		private void UpdateResultedData() {
			if (resultedDataInvalidated) {
				IEnumerator<IxtadorShape> scopeEnumerator = GetShapeScope();
				// The invalid flag is cleared only when both the original shape and a shape scope
				// exist. Otherwise the offset recalculation is tried again on the next read.
				if (null != OriginalShape && null != scopeEnumerator) {
					resultedDataInvalidated = false;
					List<ShapeOffsetHolder> offsetHolders  = 
						LeadInOutUtil.GetScanImageShapeOffsetHolderList(scopeEnumerator);
					LeadInOutUtil.CreateLeadInOut(OriginalShape, leadInOutProperties, offsetHolders);
				}
			}
			
			if (null != OriginalShape) {
				IxtadorShape newResultedLeadInShape = null;
				IxtadorShape newResultedleadOutShape = null;
				// A clone is passed so generating the lead paths cannot change the stored original
				// shape.
				LeadInOutUtil.GenerateShapeLILOResults(originalShape.Clone(),
					leadInOutProperties, out newResultedLeadInShape, out newResultedleadOutShape);
				resultedLeadInShape = newResultedLeadInShape;
				resultedLeadOutShape = newResultedleadOutShape;
			}
		} // UpdateResultedData

    /// <summary>
    /// Constructor
    /// </summary>
    public LeadInLeadOutShape()
      : base()
    {
      leadInOutProperties = new ScanMaster.Data.LILO.LILOProperties();
    }

    /// <summary>
    /// Create a new unique id for the shape.
    /// </summary>
    public override void RenewShapeId() {
			base.RenewShapeId();
			// Nothing more to renew when OriginalShape is null.
			if (null != originalShape) {
				originalShape.RenewShapeId();
			}
		}

    /// <summary>
    /// The <see cref="LeadInLeadOutShape"/> specific shape type id.
    /// </summary>
    public override IxtadorShapeType ShapeType {
      get { return LeadInLeadOutShapeType; }
    }

    /// <summary>
    /// Copies the source shape into this instance.
    /// </summary>
    /// <param name="sourceShape">The shape to copy.</param>
		protected override void CopyShape(IxtadorShape sourceShape) {
			LeadInLeadOutShape sourceLILO = (LeadInLeadOutShape)sourceShape;
			// The scope provider is shared with the source, not copied.
			GetShapeScope = sourceLILO.GetShapeScope;
			if (null != sourceLILO.OriginalShape) {
				if (null == OriginalShape) {
					OriginalShape = ShapeFactory.CreateShape(sourceLILO.OriginalShape.ShapeType);
				}
				originalShape.Copy(sourceLILO.OriginalShape);
			}

			if (null != sourceLILO.LeadInOutProperties) {
				if (null == leadInOutProperties) {
					leadInOutProperties = new LILOProperties();
				}
				leadInOutProperties.Copy(sourceLILO.LeadInOutProperties);
			}
			
			// The source getters regenerate the results first. A null result is copied as null.
			IxtadorShape sourceLeadIn = sourceLILO.ResultedLeadInShape;
			IxtadorShape sourceLeadOut = sourceLILO.ResultedLeadOutShape;
			resultedLeadInShape = (null != sourceLeadIn) ? sourceLeadIn.Clone() : null;
			resultedLeadOutShape = (null != sourceLeadOut) ? sourceLeadOut.Clone() : null;
		} // CopyShape

    /// <summary>
    /// Invalidate the lead in out results
    /// </summary>
    public void InvalidateResultedData() {
			resultedDataInvalidated = true;
		}

    /// <summary>
    /// Invalidate the shape
    /// </summary>
    public override void InvalidateShape() {
			InvalidateResultedData();
		}

    /// <summary>
    /// Serialize method
    /// </summary>
    /// <param name="writer">Binary writer</param>
    /// <param name="serializeVersion">Current serialize version.</param>
		public override void Serialize(BinaryWriter writer, float serializeVersion) {
			base.Serialize(writer, serializeVersion);
			if (null != OriginalShape) {
				writer.Write((int)OriginalShape.ShapeType);
				OriginalShape.Serialize(writer, serializeVersion);
			} else {
				// Zero marks a missing original shape. Deserialize passes it to ShapeFactory, and
				// a null result skips reading the body.
				writer.Write(0);
			}

			if (null != leadInOutProperties) {
				// A presence flag goes ahead of the properties so a null value survives a round
				// trip.
				writer.Write(true);
				leadInOutProperties.Serialize(writer, serializeVersion);
			} else {
				writer.Write(false);
			}
		} // Serialize

    /// <summary>
    /// Deserialize method
    /// </summary>
    /// <param name="reader">Binary reader</param>
    /// <param name="deserializeVersion">Current deserialize version.</param>
		public override void Deserialize(BinaryReader reader, float deserializeVersion) {
			base.Deserialize(reader, deserializeVersion);
			IxtadorShapeType type = (IxtadorShapeType)reader.ReadInt32();
			OriginalShape = ShapeFactory.CreateShape(type);
			if (null != OriginalShape) {
				OriginalShape.Deserialize(reader, deserializeVersion);
			}
			if (reader.ReadBoolean()) {
				leadInOutProperties = new ScanMaster.Data.LILO.LILOProperties();
				leadInOutProperties.Deserialize(reader, deserializeVersion);
			} else {
				leadInOutProperties = null;
			}
			// Rebuilds the lead paths right after loading, because the results themselves are not
			// stored.
			UpdateResultedData();
		} // Deserialize
		
	} // LeadInLeadOutShape

}
