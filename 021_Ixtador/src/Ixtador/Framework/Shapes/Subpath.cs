/*
 * Base for one segment of a path. The base holds only the segment's kind; its start point is
 * passed in by callers. Subclasses supply the end point, the shape for a given start, the tangent,
 * cloning and the transforms. The base serialize methods write and read nothing.
 */
using System;
using System.IO;

namespace Ixtador.Framework.Shapes;

[Serializable]
public abstract class Subpath
{
	private SubpathType subPathType;

	public SubpathType SubpathType
	{
		get
		{
			return subPathType;
		}
		set
		{
			subPathType = value;
		}
	}

	public abstract IxtadorPoint SubpathEndPoint { get; }

	protected Subpath()
	{
	}

	protected Subpath(SubpathType subpathType)
	{
		subPathType = subpathType;
	}

	/// <summary>
	/// Copies what the base holds, the kind of segment, from one subpath to another.
	/// </summary>
	protected static void Copy(Subpath target, Subpath source)
	{
		target.subPathType = source.subPathType;
	}

	public abstract IxtadorShape GetShape(IxtadorPoint startPoint);

	public abstract void SetShape(IxtadorShape shape);

	/// <summary>
	/// The result is an angle at the segment's end, computed from the start point the caller passes
	/// in.
	/// </summary>
	public abstract float GetTangentDirectionAtEndPoint(IxtadorPoint startPoint);

	public abstract Subpath Clone();

	public abstract void Move(float dx, float dy);

	public abstract void Rotate(float angle);

	public abstract void Rotate(float angle, IxtadorPoint refPoint);

	public abstract void Scale(float scaleFactor);

	public abstract void Scale(float scaleX, float scaleY);

	public abstract void Scale(float scaleX, float scaleY, IxtadorPoint refPoint);

	public virtual void Serialize(BinaryWriter writer, float serializeVersion)
	{
	}

	public virtual void Deserialize(BinaryReader reader, float deserializeVersion)
	{
	}
}
