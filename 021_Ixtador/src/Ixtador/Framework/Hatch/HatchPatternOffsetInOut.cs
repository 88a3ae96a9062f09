/*
 * Implements the inside-outside offset hatch pattern: an inside and an outside gap, each with its
 * own count, a corner style and an offset algorithm, plus the base smoothing, repeat-count,
 * laser-profile and extender settings. The constructor sets ConstantTable defaults and then copies
 * values from the factory's default in-out pattern, when there is one. Clone creates a fresh
 * instance through HatchPatternFactory and assigns each copied setting. Serialize and Deserialize
 * pick one of three binary layouts by comparing the version with ConstantTable thresholds. Each
 * read order mirrors the write order: two gap/count pairs, two enum ints, the optional smoothing
 * flag and extender block, then the repeat count and laser profile name.
 */
using System;
using System.IO;
using System.Linq;
using Ixtador.Framework.Serialize;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using Newtonsoft.Json.Linq;
using A;
using Ixtador.Framework.Factory;

namespace Ixtador.Framework.Hatch;

/// <summary>
/// Under opt-in JSON, only the four gap and count values and corner_style are written from this
/// class, along with the base attributed members; OffsetAlgorithm and every auto-property below
/// stay out of JSON.
/// </summary>
[JsonObject(MemberSerialization.OptIn)]
public class HatchPatternOffsetInOut : HatchPattern
{
	private float insideOffsetGap;

	private int insideOffsetCount;

	private float outsideOffsetGap;

	private int outsideOffsetCount;

	private HatchCornerStyle cornerStyle;

	private HatchOffsetAlgorithm offsetAlgorithm;

	/// <summary>
	/// Separate from the base class's extender field; the Extender override and the binary methods
	/// all go through this one.
	/// </summary>
	private Ixtador.Framework.Shapes.IPropertyExtender extender;

	private const float DefaultVersion = 1f;

	/// <summary>
	/// Backs Version via the HatchPatternVersion override; the constructor sets it to
	/// DefaultVersion.
	/// </summary>
	private float hatchPatternVersion;

	[JsonProperty(PropertyName = "inside_offset_gap")]
	public float InsideOffsetGap
	{
		get
		{
			return insideOffsetGap;
		}
		set
		{
			insideOffsetGap = value;
		}
	}

	[JsonProperty(PropertyName = "inside_offset_count")]
	public int InsideOffsetCount
	{
		get
		{
			return insideOffsetCount;
		}
		set
		{
			insideOffsetCount = value;
		}
	}

	[JsonProperty(PropertyName = "outside_offset_gap")]
	public float OutsideOffsetGap
	{
		get
		{
			return outsideOffsetGap;
		}
		set
		{
			outsideOffsetGap = value;
		}
	}

	[JsonProperty(PropertyName = "outside_offset_count")]
	public int OutsideOffsetCount
	{
		get
		{
			return outsideOffsetCount;
		}
		set
		{
			outsideOffsetCount = value;
		}
	}

	public HatchOffsetAlgorithm OffsetAlgorithm
	{
		get
		{
			return offsetAlgorithm;
		}
		set
		{
			offsetAlgorithm = value;
		}
	}

	[JsonProperty(PropertyName = "corner_style")]
	[JsonConverter(typeof(StringEnumConverter))]
	public HatchCornerStyle CornerStyle
	{
		get
		{
			return cornerStyle;
		}
		set
		{
			cornerStyle = value;
		}
	}

	protected override float HatchPatternVersion
	{
		get
		{
			return hatchPatternVersion;
		}
		set
		{
			hatchPatternVersion = value;
		}
	}

	/// <summary>
	/// Values of the native engine's in-out pattern block.
	/// </summary>
	public float Angle { get; set; }

	public float LineRetractOffset { get; set; }

	public float LineOverlapOffset { get; set; }

	public float InnerAngle { get; set; }

	public float OriginalOffset { get; set; }

	/// <summary>
	/// Values the rtf generator writes in its hatch table.
	/// </summary>
	public float IncomingAngle { get; set; }

	public float OutgoingAngle { get; set; }

	public float AngleNoise { get; set; }

	public float DistanceNoise { get; set; }

	public int OffsetStart { get; set; }

	public int DepthLimit { get; set; }

	/// <summary>
	/// Values an rtf hatch definition gives for an inside-outside hatch.
	/// </summary>
	public int Recurse { get; set; }

	public float MinSize { get; set; }

	/// <summary>
	/// Scale does not read or change this value; it multiplies only the two gap fields.
	/// </summary>
	public float ScaleFactor { get; set; }

	public override HatchingStyle Style => HatchingStyle.OffsetInOut;

	public override Ixtador.Framework.Shapes.IPropertyExtender Extender
	{
		get
		{
			return extender;
		}
		set
		{
			extender = value;
		}
	}

	public HatchPatternOffsetInOut()
	{
		// These defaults remain unless a matching template below replaces them.
		ApplySmoothing = ConstantTable.GetInt32(19976) != 0;
		// Only the base property handles this value, and its setter accepts only 1, so this
		// assignment stores nothing and never throws.
		IndividualHatchLineRepeatCount = 1;
		Version = DefaultVersion;
		if (HatchPatternFactory.DefaultPatterns != null)
		{
			// Takes the first default pattern whose Style is OffsetInOut. If that entry is not a
			// HatchPatternOffsetInOut, the as-cast gives null and the defaults stand. The
			// template's laser profile and ReferenceId are not copied.
			HatchPatternOffsetInOut template = HatchPatternFactory.DefaultPatterns.Where((HatchPattern hatch) => hatch.Style == HatchingStyle.OffsetInOut).FirstOrDefault() as HatchPatternOffsetInOut;
			if (template != null)
			{
				InsideOffsetGap = template.InsideOffsetGap;
				InsideOffsetCount = template.InsideOffsetCount;
				OutsideOffsetGap = template.OutsideOffsetGap;
				OutsideOffsetCount = template.OutsideOffsetCount;
				OffsetAlgorithm = template.OffsetAlgorithm;
				CornerStyle = template.CornerStyle;
				ApplySmoothing = template.ApplySmoothing;
				IndividualHatchLineRepeatCount = template.IndividualHatchLineRepeatCount;
				if (template.Extender != null)
				{
					// Clones the template's extender rather than holding the template's own
					// instance.
					Extender = template.Extender.Clone();
				}
				else
				{
					Extender = null;
				}
			}
		}
	}

	public override HatchPattern Clone()
	{
		// The factory may already fill the new instance from the template; every assignment below
		// overrides that with this pattern's value.
		HatchPatternOffsetInOut clone = (HatchPatternOffsetInOut)HatchPatternFactory.Create(HatchingStyle.OffsetInOut);
		clone.InsideOffsetGap = InsideOffsetGap;
		clone.InsideOffsetCount = InsideOffsetCount;
		clone.OutsideOffsetGap = OutsideOffsetGap;
		clone.OutsideOffsetCount = OutsideOffsetCount;
		clone.OffsetAlgorithm = OffsetAlgorithm;
		clone.CornerStyle = CornerStyle;
		clone.ApplySmoothing = ApplySmoothing;
		clone.IndividualHatchLineRepeatCount = IndividualHatchLineRepeatCount;
		clone.LaserProfileName = LaserProfileName;
		clone.ApplyLaserProfile = ApplyLaserProfile;
		if (Extender != null)
		{
			clone.Extender = Extender.Clone();
		}
		else
		{
			clone.Extender = null;
		}
		clone.ReferenceId = ReferenceId;
		return clone;
	}

	public override bool IsPatternEqual(HatchPattern hatchPattern)
	{
		// Patterns of other styles are unequal before any cast. Gaps are compared with exact float
		// equality. Laser profile, extender and ReferenceId do not count, so two patterns
		// differing only in those are equal.
		if (hatchPattern.Style == HatchingStyle.OffsetInOut)
		{
			HatchPatternOffsetInOut other = (HatchPatternOffsetInOut)hatchPattern;
			if (other.CornerStyle != CornerStyle)
			{
				return false;
			}
			if (other.InsideOffsetGap != InsideOffsetGap)
			{
				return false;
			}
			if (other.InsideOffsetCount != InsideOffsetCount)
			{
				return false;
			}
			if (other.OffsetAlgorithm != OffsetAlgorithm)
			{
				return false;
			}
			if (other.OutsideOffsetGap != OutsideOffsetGap)
			{
				return false;
			}
			if (other.OutsideOffsetCount != OutsideOffsetCount)
			{
				return false;
			}
			if (other.ApplySmoothing != ApplySmoothing)
			{
				return false;
			}
			if (other.IndividualHatchLineRepeatCount != IndividualHatchLineRepeatCount)
			{
				return false;
			}
			return true;
		}
		return false;
	}

	public override void Scale(float scaleFactor)
	{
		// Both gaps are scaled and the counts are not: inside 0.2 and outside 0.3 with a factor of
		// 2 become 0.4 and 0.6, with the counts unchanged.
		insideOffsetGap *= scaleFactor;
		outsideOffsetGap *= scaleFactor;
	}

	public override void Serialize(BinaryWriter writer, float serializeVersion)
	{
		// First layout: the six base values only. Second layout, below the next threshold: the six
		// values, then either the smoothing flag or the extender block depending on a further
		// threshold. Third layout: the six values, the smoothing flag and the extender block.
		if (serializeVersion <= ConstantTable.GetSingle(19916))
		{
			writer.Write(insideOffsetGap);
			writer.Write(insideOffsetCount);
			writer.Write(outsideOffsetGap);
			writer.Write(outsideOffsetCount);
			writer.Write((int)cornerStyle);
			writer.Write((int)offsetAlgorithm);
		}
		else if (serializeVersion < ConstantTable.GetSingle(19920))
		{
			writer.Write(insideOffsetGap);
			writer.Write(insideOffsetCount);
			writer.Write(outsideOffsetGap);
			writer.Write(outsideOffsetCount);
			writer.Write((int)cornerStyle);
			writer.Write((int)offsetAlgorithm);
			if (serializeVersion >= ConstantTable.GetSingle(19924))
			{
				writer.Write(ApplySmoothing);
			}
			else if (extender == null)
			{
				writer.Write(false);
			}
			else
			{
				// The true/false flag is written ahead of the extender data; the reader reads it
				// to decide whether a block follows.
				writer.Write(true);
				extender.Serialize(writer, serializeVersion);
			}
		}
		else if (serializeVersion >= ConstantTable.GetSingle(19936))
		{
			writer.Write(insideOffsetGap);
			writer.Write(insideOffsetCount);
			writer.Write(outsideOffsetGap);
			writer.Write(outsideOffsetCount);
			writer.Write((int)cornerStyle);
			writer.Write((int)offsetAlgorithm);
			writer.Write(ApplySmoothing);
			if (extender == null)
			{
				writer.Write(false);
			}
			else
			{
				writer.Write(true);
				extender.Serialize(writer, serializeVersion);
			}
		}
		if (serializeVersion >= ConstantTable.GetSingle(19948))
		{
			writer.Write(IndividualHatchLineRepeatCount);
			// BinaryWriter.Write(string) throws on null, so a null name is written as empty; the
			// property is also left empty afterwards.
			if (LaserProfileName == null)
			{
				LaserProfileName = string.Empty;
			}
			writer.Write(LaserProfileName);
		}
	}

	/// <summary>
	/// Mirror of Serialize. An extender read here goes into an existing instance, or a
	/// PropertyExtender is created when there is none.
	/// </summary>
	public override void Deserialize(BinaryReader reader, float deserializeVersion)
	{
		// This branch reads no smoothing flag or extender, so both keep the values set by the
		// constructor.
		if (deserializeVersion <= ConstantTable.GetSingle(19952))
		{
			insideOffsetGap = reader.ReadSingle();
			insideOffsetCount = reader.ReadInt32();
			outsideOffsetGap = reader.ReadSingle();
			outsideOffsetCount = reader.ReadInt32();
			cornerStyle = (HatchCornerStyle)reader.ReadInt32();
			offsetAlgorithm = (HatchOffsetAlgorithm)reader.ReadInt32();
		}
		else if (deserializeVersion < ConstantTable.GetSingle(19956))
		{
			insideOffsetGap = reader.ReadSingle();
			insideOffsetCount = reader.ReadInt32();
			outsideOffsetGap = reader.ReadSingle();
			outsideOffsetCount = reader.ReadInt32();
			cornerStyle = (HatchCornerStyle)reader.ReadInt32();
			offsetAlgorithm = (HatchOffsetAlgorithm)reader.ReadInt32();
			if (deserializeVersion >= ConstantTable.GetSingle(19960))
			{
				ApplySmoothing = reader.ReadBoolean();
			}
			else if (reader.ReadBoolean())
			{
				if (extender == null)
				{
					// A PropertyExtender is created only when none exists; an extender set by the
					// constructor or by the caller is filled in place.
					extender = new Ixtador.Framework.Shapes.PropertyExtender();
				}
				extender.Deserialize(reader, deserializeVersion);
			}
		}
		else if (deserializeVersion >= ConstantTable.GetSingle(19964))
		{
			insideOffsetGap = reader.ReadSingle();
			insideOffsetCount = reader.ReadInt32();
			outsideOffsetGap = reader.ReadSingle();
			outsideOffsetCount = reader.ReadInt32();
			cornerStyle = (HatchCornerStyle)reader.ReadInt32();
			offsetAlgorithm = (HatchOffsetAlgorithm)reader.ReadInt32();
			ApplySmoothing = reader.ReadBoolean();
			if (reader.ReadBoolean())
			{
				if (extender == null)
				{
					extender = new Ixtador.Framework.Shapes.PropertyExtender();
				}
				extender.Deserialize(reader, deserializeVersion);
			}
		}
		if (deserializeVersion >= ConstantTable.GetSingle(19968))
		{
			try
			{
				// Reading the int first keeps the stream aligned. If the stored count is not 1,
				// the setter throws, the catch drops it, and the count remains 1.
				IndividualHatchLineRepeatCount = reader.ReadInt32();
			}
			catch (NotSupportedException)
			{
			}
		}
		if (deserializeVersion >= ConstantTable.GetSingle(19972))
		{
			// Only layouts at or past this threshold have a name; older data keeps the current
			// LaserProfileName.
			LaserProfileName = reader.ReadString();
		}
	}
}
