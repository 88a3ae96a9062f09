/*
 * Describes a face by three corner points, each created empty in the constructor so the face never
 * begins with a null corner. CopyShape writes the source's coordinates into this face's existing
 * point objects. Serialization writes the base shape data, then for each corner in turn (first,
 * second, third) a boolean flag followed by the point's data when the flag is true. Deserialize
 * reads the same sequence back; a false flag leaves that corner null.
 */
using System.IO;
using Ixtador.Framework.Serialize;

namespace Ixtador.Framework.Shapes;

public class Ixtador3DFace : IxtadorShape, IBinarySerializable
{
	private IxtadorPoint m_firstCornerPoint;

	private IxtadorPoint m_thirdCornerPoint;

	private IxtadorPoint m_secondCornerPoint;

	public IxtadorPoint FirstCornerPoint
	{
		get
		{
			return m_firstCornerPoint;
		}
		set
		{
			m_firstCornerPoint = value;
		}
	}

	public IxtadorPoint SecondCornerPoint
	{
		get
		{
			return m_secondCornerPoint;
		}
		set
		{
			m_secondCornerPoint = value;
		}
	}

	public IxtadorPoint ThirdCornerPoint
	{
		get
		{
			return m_thirdCornerPoint;
		}
		set
		{
			m_thirdCornerPoint = value;
		}
	}

	/// <summary>
	/// The three corners under the names the face manipulator gives them.
	/// </summary>
	public IxtadorPoint SecondVertex { get { return SecondCornerPoint; } set { SecondCornerPoint = value; } }
	public IxtadorPoint ThirdVertex { get { return ThirdCornerPoint; } set { ThirdCornerPoint = value; } }
	/// <summary>
	/// FourthVertex maps to the first corner, so the three aliases still cover only the three
	/// stored points; no fourth point exists.
	/// </summary>
	public IxtadorPoint FourthVertex { get { return FirstCornerPoint; } set { FirstCornerPoint = value; } }

	public override IxtadorShapeType ShapeType => IxtadorShapeType.ThreeDFace;

	public Ixtador3DFace()
	{
		m_firstCornerPoint = new IxtadorPoint();
		m_secondCornerPoint = new IxtadorPoint();
		m_thirdCornerPoint = new IxtadorPoint();
	}

	protected override void CopyShape(IxtadorShape sourceShape)
	{
		// The source must be an Ixtador3DFace, or this cast throws InvalidCastException.
		Ixtador3DFace ixtador3DFace = (Ixtador3DFace)sourceShape;
		// The corner fields are not reassigned here, so any other code holding these point objects
		// keeps referring to this face's corners.
		m_firstCornerPoint.CopyFrom(ixtador3DFace.FirstCornerPoint);
		m_secondCornerPoint.CopyFrom(ixtador3DFace.SecondCornerPoint);
		m_thirdCornerPoint.CopyFrom(ixtador3DFace.ThirdCornerPoint);
	}

	public override string ToString()
	{
		// The result has the form "P1=[a];P2=[b];P3=[c]", where a, b and c are the corners' own
		// ToString output.
		return string.Concat("P1=[", m_firstCornerPoint.ToString(), "];P2=[", m_secondCornerPoint.ToString(), "];P3=[", m_thirdCornerPoint.ToString(), "]");
	}

	public override void Serialize(BinaryWriter writer, float serializeVersion)
	{
		base.Serialize(writer, serializeVersion);
		// A false flag stands for a missing corner and is followed by no point data; a true flag
		// is followed by the point, which lets Deserialize tell the two cases apart.
		if (m_firstCornerPoint == null)
		{
			writer.Write(value: false);
		}
		else
		{
			writer.Write(value: true);
			m_firstCornerPoint.Serialize(writer);
		}
		if (m_secondCornerPoint == null)
		{
			writer.Write(value: false);
		}
		else
		{
			writer.Write(value: true);
			m_secondCornerPoint.Serialize(writer);
		}
		if (m_thirdCornerPoint == null)
		{
			writer.Write(value: false);
			return;
		}
		writer.Write(value: true);
		m_thirdCornerPoint.Serialize(writer);
	}

	public override void Deserialize(BinaryReader reader, float deserializeVersion)
	{
		base.Deserialize(reader,deserializeVersion);
		if (reader.ReadBoolean())
		{
			// Reads into the point object that is already there instead of making a new one; the
			// first, second, third order mirrors Serialize.
			m_firstCornerPoint.Deserialize(reader);
		}
		else
		{
			m_firstCornerPoint = null;
		}
		if (reader.ReadBoolean())
		{
			m_secondCornerPoint.Deserialize(reader);
		}
		else
		{
			m_secondCornerPoint = null;
		}
		if (reader.ReadBoolean())
		{
			m_thirdCornerPoint.Deserialize(reader);
		}
		else
		{
			m_thirdCornerPoint = null;
		}
	}
}
