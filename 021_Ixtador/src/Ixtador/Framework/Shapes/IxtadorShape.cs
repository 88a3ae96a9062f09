/*
 * Abstract base for shapes that holds the shared attributes: id, flags, packed color, thickness,
 * property extender, reference position and tracking id. It forwards every geometric operation,
 * whether moving, rotating, scaling, hit testing or boundary queries, to the Manipulator object,
 * passing the shape itself. Subclasses supply only the type tag and CopyShape for their own
 * geometry. Copy fills the base fields first and then calls CopyShape. Binary serialization writes
 * fields in a fixed, version-gated order that Deserialize must read back identically.
 */
namespace Ixtador.Framework.Shapes
{
	using System;
	using System.Collections.Generic;
	using System.IO;
	using Ixtador.Framework.Shapes.Manipulator;
	using Ixtador.Framework.Serialize;

	[Serializable()]
	public abstract class IxtadorShape :
		IManipulator,
		IBinarySerializable
	{
		#region " MemberVariables "

		/// <summary>
		/// Set from IdFactory in the constructor and in RenewShapeId; Copy does not transfer it, so
		/// a copied shape keeps its own id.
		/// </summary>
		private int                shapeID;

		private IxtadorShapeFlags      shapeFlag;

		private int                color;
		private float              thickness;

		private IPropertyExtender  shapeExtender;
		/// <summary>
		/// Not set by the constructor, so it must be assigned (directly, by Copy or by Deserialize)
		/// before any delegating method such as Move or Clone is called.
		/// </summary>
		private IShapeManipulator  shapeManipulator;

		private ReferencePositionStyle referencePosition;

		#endregion " MemberVariables "

		#region abstracts

		public abstract IxtadorShapeType ShapeType { get; }

		public IxtadorShapeType Type { get { return ShapeType; } }
		protected abstract void CopyShape (IxtadorShape sourceShape);

		#endregion abstracts

		protected IxtadorShape ()
		{
			shapeID           = Ixtador.Framework.Factory.IdFactory.GetUniqueId ();
			color             = ColorExtender.CreateArgb (1, 255, 0, 0);

			referencePosition = ReferencePositionStyle.CenterMiddle;
		}

		/// <summary>
		/// Starts at -1. Copy leaves it untouched, but Clone carries it over, and it is only
		/// serialized for format versions 3.0 and later.
		/// </summary>
		private int trackingId = -1;

		/// <summary>
		/// Recomputed on every read from the current ReferencePosition, so it follows any later
		/// Move or style change.
		/// </summary>
		public IxtadorPointReadOnly BasePoint
		{
			get
			{
				return GetReferencePoint (ReferencePosition);
			}
		}

		public int Id
		{
			get
			{
				return shapeID;
			}
		}

		/// <summary>
		/// Tracking을 위하여 사용된다.
		/// </summary>
		/// 
		public int TrackingId
		{
			get
			{
				return trackingId;
			}
			set
			{
				trackingId = value;
			}
		}

		public IShapeManipulator Manipulator
		{
			get
			{
				return shapeManipulator;
			}
			set
			{
				shapeManipulator = value;
			}
		}

		public float Thickness
		{
			get
			{
				return thickness;
			}
			set
			{
				thickness = value;
			}
		}

		public int Color
		{
			get
			{
				return color;
			}
			set
			{
				color = value;
			}
		}

		public IxtadorShapeFlags ShapeFlag
		{
			get
			{
				return shapeFlag;
			}
			set
			{
				shapeFlag = value;
			}
		}

		public IxtadorShapeFlags Flags { get { return ShapeFlag; } set { ShapeFlag = value; } }

		public IPropertyExtender Extender
		{
			get
			{
				return shapeExtender;
			}
			set
			{
				shapeExtender = value;
			}
		}

		/// <summary>
		/// Copy shares this delegate by reference instead of duplicating it.
		/// </summary>
		public Func<IEnumerator<IxtadorShape>> GetShapeScope { get; set; }

		/// <summary>
		/// Rotation, Shift, Scale 등의 기준 Point를 결정 합니다.
		/// </summary>
		/// 
		public virtual ReferencePositionStyle ReferencePosition
		{
			get
			{
				return referencePosition;
			}
		}

		/// <summary>
		/// Computes old minus new reference point and moves the shape by that offset, so the new
		/// reference point lands where the old one was. Example: old point (10, 20), new point (4,
		/// 8) gives dx = 6, dy = 12. Nothing moves when the styles are equal or either point is
		/// null.
		/// </summary>
		private void AlignReferencePosition (ReferencePositionStyle oldReference, ReferencePositionStyle newReference)
		{
			float dx = 0.0f;
			float dy = 0.0f;

			if (oldReference != newReference)
			{
				IxtadorPointReadOnly oldReferencePoint = GetReferencePoint (oldReference);
				IxtadorPointReadOnly newReferencePoint = GetReferencePoint (newReference);

				if ((oldReferencePoint != null) && (newReferencePoint != null))
				{
					dx = oldReferencePoint.DisplayCoordinateX - newReferencePoint.DisplayCoordinateX;
					dy = oldReferencePoint.DisplayCoordinateY - newReferencePoint.DisplayCoordinateY;

					Move (dx, dy);
				}
			}
		}

		private IxtadorPointReadOnly GetReferencePoint (ReferencePositionStyle style)
		{
			return ReferencePositionStyleExtender.GetReferencePointOfShape (style, this);
		}

		/// <summary>
		/// 복사 생성자가 존재하지 않기 때문에 객체의 복사시 이후의 멤버의 추가에 유의 하여야 합니다.
		/// </summary>
		/// 
		public void Copy (IxtadorShape sourceShape)
		{
			ShapeFlag         = sourceShape.ShapeFlag;
			Color             = sourceShape.Color;
			Thickness         = sourceShape.Thickness;
			Manipulator       = sourceShape.Manipulator;
			if (sourceShape.Extender != null)
			{
				Extender      = sourceShape.Extender.Clone();
			}
			else
			{
				Extender = null;
			}
			GetShapeScope     = sourceShape.GetShapeScope;
			// Passing false stores the style without calling Move, which would otherwise shift
			// this shape's old geometry before CopyShape replaces it.
			SetReferencePointStyle (sourceShape.ReferencePosition, false);

			CopyShape (sourceShape);
		}

		public virtual void RenewShapeId ()
		{
			shapeID = Ixtador.Framework.Factory.IdFactory.GetUniqueId ();
		}

		/// <summary>
		/// 도형의 내부에 변경이 생겨서 다시 업데이트되어야 할때, 도형이 이를 감지할 수 있도록 한다.
		/// 예: 배열도형에서 BasicShapes가 변경된 경우.
		/// </summary>
		/// 
		public virtual void InvalidateShape ()
		{ }

		/// <summary>
		/// ReferencePosition is read for alignment before the field is overwritten, so the move is
		/// computed from the old style. With the flag false only the style changes and the geometry
		/// stays put.
		/// </summary>
		public void SetReferencePointStyle (ReferencePositionStyle referencePointStyle,
			bool moveShapeAccordingToChangedStyle)
		{
			if (moveShapeAccordingToChangedStyle)
			{
				if (referencePointStyle != ReferencePosition)
				{
					AlignReferencePosition (ReferencePosition, referencePointStyle);
				}
			}

			referencePosition = referencePointStyle;
		}

		public IxtadorShape Clone ()
		{
			// The manipulator produces the copy, and TrackingId is then set explicitly on it to
			// match this shape.
			IxtadorShape result = Manipulator.Clone (this);
			result.TrackingId = TrackingId;

			return result;
		}

		public void Move (float dx, float dy)
		{
			Manipulator.Move (this, dx, dy);
		}

		public void Rotate (float angle)
		{
			Manipulator.Rotate (this, angle);
		}

		public void Rotate (float angle, IxtadorPoint refPoint)
		{
			Manipulator.Rotate (this, angle, refPoint);
		}

		public void Scale (float scaleFactor)
		{
			Manipulator.Scale (this, scaleFactor);
		}

		public void Scale (float scaleX, float scaleY)
		{
			Manipulator.Scale (this, scaleX, scaleY);
		}

		public void Scale (float scaleX, float scaleY, IxtadorPoint refPoint)
		{
			Manipulator.Scale (this, scaleX, scaleY, refPoint);
		}

		public void Scale (float scaleX, float scaleY, IxtadorRectangle shapeBoundary, IxtadorPoint refPoint)
		{
			Manipulator.Scale (this, scaleX, scaleY, shapeBoundary, refPoint);
		}

		public IxtadorShape Transform (float a, float b, float c, float d, float xShift, float yShift)
		{
			return Manipulator.Transform (this, a, b, c, d, xShift, yShift);
		}

		/// <summary>
		/// TextUtil's name for Transform.
		/// </summary>
		public IxtadorShape ConvertTo (float a, float b, float c, float d, float xShift, float yShift) { return Transform (a, b, c, d, xShift, yShift); }

		public bool IsPointOnTheShape (IxtadorPoint point)
		{
			return Manipulator.IsPointOnTheShape (this, point);
		}

		public PointLocation WhereThePointIs (IxtadorPoint point)
		{
			return Manipulator.WhereThePointIs (this, point);
		}

		public bool CrossesRectangle (IxtadorRectangle rect)
		{
			return Manipulator.CrossesRectangle (this, rect);
		}

		public bool InsideRectangle (IxtadorRectangle rect)
		{
			return Manipulator.InsideRectangle (this, rect);
		}

		public bool CrossesOrInsideRectangle (IxtadorRectangle rect)
		{
			return Manipulator.CrossesOrInsideRectangle (this, rect);
		}

		public float ShortestDistanceFromPoint (IxtadorPoint point)
		{
			return Manipulator.ShortestDistanceFromPoint (this, point);
		}

		public IxtadorPoint ClosestPointTo (IxtadorPoint point)
		{
			return Manipulator.ClosestPointTo (this, point);
		}

		/// <summary>
		/// These boundary queries pass their result out through the ref or point argument. The bool
		/// returned comes straight from the manipulator.
		/// </summary>
		public bool BoundaryMinimumX (ref float minimumX)
		{
			return Manipulator.BoundaryMinimumX (this, ref minimumX);
		}

		public bool BoundaryMinimumY (ref float minimumY)
		{
			return Manipulator.BoundaryMinimumY (this, ref minimumY);
		}

		public bool BoundaryMaximumX (ref float maximumX)
		{
			return Manipulator.BoundaryMaximumX (this, ref maximumX);
		}

		public bool BoundaryMaximumY (ref float maximumY)
		{
			return Manipulator.BoundaryMaximumY (this, ref maximumY);
		}

		public bool BoundaryLowerLeftCorner (IxtadorPoint lowerLeftCorner)
		{
			return Manipulator.BoundaryLowerLeftCorner (this, lowerLeftCorner);
		}

		public bool BoundaryUpperRightCorner (IxtadorPoint upperRightCorner)
		{
			return Manipulator.BoundaryUpperRightCorner (this, upperRightCorner);
		}

		public bool Boundary (IxtadorRectangle shapeBoundary)
		{
			return Manipulator.Boundary (this, shapeBoundary);
		}

		public bool BoundaryWidth (ref float width)
		{
			return Manipulator.BoundaryWidth (this, ref width);
		}

		public bool BoundaryHeight (ref float height)
		{
			return Manipulator.BoundaryHeight (this, ref height);
		}

		#region Implementation of IBinarySerializable

		/// <summary>
		/// The write order is id, flags, color, thickness, manipulator type (None when absent),
		/// then an extender presence flag and its payload. From version 2.3 the reference position
		/// follows, and from 3.0 the tracking id.
		/// </summary>
		public virtual void Serialize (BinaryWriter writer, float serializeVersion)
		{
			writer.Write (shapeID);
			writer.Write ((int) shapeFlag);

			writer.Write (color);
			writer.Write (thickness);

			if (shapeManipulator == null)
			{
				writer.Write ((int) IxtadorManipulatorType.None);
			}
			else
			{
				writer.Write ((int) shapeManipulator.ManipulatorType);
			}

			if (shapeExtender == null)
			{
				writer.Write (false);
			}
			else
			{
				writer.Write (true);

				shapeExtender.Serialize (writer, serializeVersion);
			}

			if (serializeVersion >= 2.3f)
			{
				writer.Write ((int) ReferencePosition);
				if (serializeVersion < 3.2f)
				{
					// Written for versions from 2.3 up to but not including 3.2 as a placeholder
					// int, which Deserialize reads and discards at the same position.
					writer.Write ((int) Ixtador.Framework.Shapes.Compatibility.FormFactorType.IxtadorNoShape);
				}
			}

			if (serializeVersion >= 3.0f)
			{
				writer.Write (trackingId);
			}
		}

		/// <summary>
		/// Must consume fields in exactly the order Serialize wrote them, or every later read is
		/// misaligned.
		/// </summary>
		public virtual void Deserialize (BinaryReader reader, float deserializeVersion)
		{
			shapeID      = reader.ReadInt32 ();
			shapeFlag    = (IxtadorShapeFlags) reader.ReadInt32 ();

			color        = reader.ReadInt32 ();

			// For data below version 3.4, the bits of CreateArgb(1, 0, 0, 0) are ORed into the
			// stored color.
			if (deserializeVersion < 3.4f)
			{
				color |= ColorExtender.CreateArgb (1, 0, 0, 0);
			}

			thickness    = reader.ReadSingle ();

			IxtadorManipulatorType manipType = (IxtadorManipulatorType) reader.ReadInt32 ();
			// The manipulator is not stored itself; ShapeFactory rebuilds it from the type tag, so
			// the tag written by Serialize must be one the factory recognizes.
			Manipulator = Ixtador.Framework.Factory.ShapeFactory.GetManipulator (manipType);

			// When the stream has no extender, an existing Extender is left in place rather than
			// cleared.
			if (reader.ReadBoolean ())
			{
				// An existing extender instance is reused and overwritten by its own Deserialize.
				if (shapeExtender == null)
				{
					shapeExtender = new PropertyExtender ();
				}

				shapeExtender.Deserialize (reader, deserializeVersion);
			}

			if (deserializeVersion >= 2.3f)
			{
				ReferencePositionStyle result = 
					(ReferencePositionStyle) reader.ReadInt32 ();

				// Passing false restores the style without moving the geometry that was just read.
				SetReferencePointStyle (result, false);
			}

			if (deserializeVersion >= 2.3f)
			{
				if (deserializeVersion < 3.2f)
				{
					// Skips the placeholder int written for versions from 2.3 up to but not
					// including 3.2.
					int dummy = reader.ReadInt32 ();
				}
			}

			if (deserializeVersion >= 3.0f)
			{
				// For older versions trackingId keeps whatever value it already had.
				trackingId = reader.ReadInt32 ();
			}
		}

		#endregion
	}
}
