/*
 * Stores one polyline segment of a path as the points that come after its start. The start point
 * itself is never stored, and callers pass it to GetShape and GetTangentDirectionAtEndPoint. The
 * stored points come from a polyline, a line or a vertex sequence, and in each case the leading
 * point is dropped. Move, Rotate and Scale change only the stored points. Serialization writes a
 * presence flag and a count, then a flag before each point, so a null list and null entries can be
 * told apart when reading.
 */
using System;
using System.Collections.Generic;
using System.IO;

namespace Ixtador.Framework.Shapes;

[Serializable]
public class PolylineSubpath : Subpath
{
	/// <summary>
	/// The vertices after the segment's start, in drawing order.
	/// </summary>
	private List<IxtadorPoint> pointList;

	public override IxtadorPoint SubpathEndPoint
	{
		get
		{
			// The start point is not stored, so a single stored point is already the end.
			if (pointList.Count > 0)
			{
				return pointList[pointList.Count - 1];
			}
			return null;
		}
	}

	public PolylineSubpath()
	{
		base.SubpathType = SubpathType.Polyline;
		pointList = new List<IxtadorPoint>();
	}

	public PolylineSubpath(IxtadorPolyline polyline)
	{
		base.SubpathType = SubpathType.Polyline;
		SetPolyline(polyline);
	}

	public PolylineSubpath(IEnumerable<IxtadorPoint> vertices)
	{
		base.SubpathType = SubpathType.Polyline;
		pointList = new List<IxtadorPoint>();
		using IEnumerator<IxtadorPoint> enumerator = vertices.GetEnumerator();
		// This first MoveNext skips the leading vertex, which is the start point. For vertices A,
		// B, C only clones of B and C are stored. An empty sequence leaves the list empty.
		enumerator.MoveNext();
		while (enumerator.MoveNext())
		{
			pointList.Add(enumerator.Current.Clone());
		}
	}

	private void SetPolyline(IxtadorPolyline polyline)
	{
		pointList = new List<IxtadorPoint>();
		// Takes every second entry, beginning at index 1. Six entries give indexes 1, 3 and 5, so
		// three points are stored; zero or one entry leaves the list empty.
		if (polyline.LineSegments.Count > 1)
		{
			List<IxtadorPoint> lineSegments = polyline.LineSegments;
			for (int i = 1; i < lineSegments.Count; i += 2)
			{
				pointList.Add(lineSegments[i].Clone());
			}
		}
	}

	private void SetPolyline(IxtadorLine line)
	{
		pointList = new List<IxtadorPoint>();
		// The line's start is the segment start, so only its end point is stored.
		pointList.Add(line.EndPoint.Clone());
	}

	public override IxtadorShape GetShape(IxtadorPoint startPoint)
	{
		IxtadorPolyline ixtadorPolyline = (IxtadorPolyline)Factory.ShapeFactory.CreateShape(IxtadorShapeType.Polyline);
		List<IxtadorPoint> list = new List<IxtadorPoint>();
		// The start point supplied by the caller becomes the first vertex. The result is an open
		// polyline made of the start followed by clones of the stored points.
		list.Add(startPoint.Clone());
		for (int i = 0; i < pointList.Count; i++)
		{
			IxtadorPoint ixtadorPoint = pointList[i].Clone();
			// A stored Depth is added to the start's depth. For a start depth of 2 and a stored
			// depth of 0.5, the vertex depth is 2.5; X and Y are used as stored.
			ixtadorPoint.Depth += startPoint.Depth;
			list.Add(ixtadorPoint);
		}
		ixtadorPolyline.Vertices = list;
		ixtadorPolyline.Closed = false;
		return ixtadorPolyline;
	}

	public override void SetShape(IxtadorShape shape)
	{
		if (shape.ShapeType == IxtadorShapeType.Polyline)
		{
			SetPolyline((IxtadorPolyline)shape);
		}
		else if (shape.ShapeType == IxtadorShapeType.Line)
		{
			SetPolyline((IxtadorLine)shape);
		}
	}

	public override float GetTangentDirectionAtEndPoint(IxtadorPoint startPoint)
	{
		float result = 0f;
		List<IxtadorPoint> list = new List<IxtadorPoint>();
		list.Add(startPoint.Clone());
		for (int i = 0; i < pointList.Count; i++)
		{
			list.Add(pointList[i].Clone());
		}
		// With no stored points the list holds only the start, so no angle can be taken and 0 is
		// returned. Otherwise the result is the angle from the second-to-last point to the last
		// one.
		if (list.Count > 1)
		{
			result = list[list.Count - 2].AngleTo(list[list.Count - 1]);
		}
		return result;
	}

	public override Subpath Clone()
	{
		PolylineSubpath obj = new PolylineSubpath
		{
			SubpathType = SubpathType
		};
		// Gives the clone its own list through IxtadorPoint.CloneList.
		obj.pointList = IxtadorPoint.CloneList(pointList);
		return obj;
	}

	public override void Move(float dx, float dy)
	{
		// The start point is not stored here, so it is not moved; the caller owns it and must
		// transform it separately.
		int i = 0;
		while (i < pointList.Count)
		{
			pointList[i].Move(dx, dy);
			i++;
		}
	}

	public override void Rotate(float angle)
	{
		int i = 0;
		while (i < pointList.Count)
		{
			pointList[i].Rotate(angle);
			i++;
		}
	}

	public override void Rotate(float angle, IxtadorPoint refPoint)
	{
		int i = 0;
		while (i < pointList.Count)
		{
			pointList[i].Rotate(angle, refPoint);
			i++;
		}
	}

	public override void Scale(float scaleFactor)
	{
		int i = 0;
		while (i < pointList.Count)
		{
			pointList[i].Scale(scaleFactor);
			i++;
		}
	}

	public override void Scale(float scaleX, float scaleY)
	{
		int i = 0;
		while (i < pointList.Count)
		{
			pointList[i].Scale(scaleX, scaleY);
			i++;
		}
	}

	public override void Scale(float scaleX, float scaleY, IxtadorPoint refPoint)
	{
		int i = 0;
		while (i < pointList.Count)
		{
			pointList[i].Scale(scaleX, scaleY, refPoint);
			i++;
		}
	}

	public override void Serialize(BinaryWriter writer, float serializeVersion)
	{
		base.Serialize(writer, serializeVersion);
		// A false flag records a null list and nothing more is written for it.
		if (pointList == null)
		{
			writer.Write(value: false);
			return;
		}
		writer.Write(value: true);
		writer.Write(pointList.Count);
		for (int i = 0; i < pointList.Count; i++)
		{
			IxtadorPoint ixtadorPoint = pointList[i];
			// A null entry is written as a lone false flag with no point data.
			if (ixtadorPoint == null)
			{
				writer.Write(value: false);
				continue;
			}
			writer.Write(value: true);
			ixtadorPoint.Serialize(writer);
		}
	}

	public override void Deserialize(BinaryReader reader, float deserializeVersion)
	{
		base.Deserialize(reader, deserializeVersion);
		// Points are appended to the current list, which is not cleared first. Entries flagged
		// false are skipped, so they do not come back as nulls, and the list may end up shorter
		// than the count that was written.
		if (reader.ReadBoolean())
		{
			int num = reader.ReadInt32();
			for (int i = 0; i < num; i++)
			{
				if (reader.ReadBoolean())
				{
					IxtadorPoint ixtadorPoint = new IxtadorPoint();
					ixtadorPoint.Deserialize(reader);
					pointList.Add(ixtadorPoint);
				}
			}
		}
		else
		{
			pointList = null;
		}
	}
}
