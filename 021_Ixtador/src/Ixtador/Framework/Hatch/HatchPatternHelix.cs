/*
 * Implements the helix hatch pattern: a gap, a helix style, a corner style and an offset
 * algorithm, plus the base smoothing, repeat-count, laser-profile and extender settings. A new
 * instance starts from ConstantTable defaults, then copies the values of the factory's default
 * helix pattern when one is registered. Clone goes through HatchPatternFactory.Create and then
 * overwrites the copied fields with this pattern's values. Serialize and Deserialize choose a
 * binary layout by comparing the version with ConstantTable thresholds. Each Deserialize branch
 * reads the same value order that the matching Serialize branch writes: the gap float, three enum
 * ints, then the optional smoothing flag or extender block, then the repeat count and laser
 * profile name.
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
/// Opt-in JSON carries only the attributed members: helix_gap, style and corner_style here, plus
/// version, type, is_apply_smoothing and laser_profile_name from the base class; OffsetAlgorithm,
/// Angle and the other plain properties never reach JSON.
/// </summary>
[JsonObject(MemberSerialization.OptIn)]
public class HatchPatternHelix : HatchPattern
{
	private float helixGap;

	private HelixStyle helixStyle;

	private HatchCornerStyle cornerStyle;

	private HatchOffsetAlgorithm offsetAlgorithm;

	/// <summary>
	/// Separate from the base class's extender field; the Extender override reads and writes this
	/// one, and Serialize and Deserialize use it directly.
	/// </summary>
	private Ixtador.Framework.Shapes.IPropertyExtender extender;

	private const float DefaultVersion = 1f;

	/// <summary>
	/// Backs the public Version through the HatchPatternVersion override; the constructor sets it
	/// to DefaultVersion.
	/// </summary>
	private float hatchPatternVersion;

	[JsonProperty(PropertyName = "helix_gap")]
	public float HelixGap
	{
		get
		{
			return helixGap;
		}
		set
		{
			helixGap = value;
		}
	}

	[JsonProperty(PropertyName = "style")]
	[JsonConverter(typeof(StringEnumConverter))]
	public HelixStyle HelixStyle
	{
		get
		{
			return helixStyle;
		}
		set
		{
			helixStyle = value;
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
	/// Alias of HelixGap, so setting it changes the gap that Scale, IsPatternEqual and Serialize
	/// use.
	/// </summary>
	public float LineOverlapOffset { get { return HelixGap; } set { HelixGap = value; } }

	/// <summary>
	/// Values of the native engine's helix pattern block.
	/// </summary>
	public float Angle { get; set; }

	public float SpaceInterval { get; set; }

	/// <summary>
	/// Values the rtf generator writes in its hatch table.
	/// </summary>
	public float InstanceDensity { get; set; }

	public int VerticalPlacementStrategy { get; set; }

	public int IsFlip { get; set; }

	public override HatchingStyle Style => HatchingStyle.Helix;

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

	public HatchPatternHelix()
	{
		// These defaults stand unless a helix template is found below, whose values then replace
		// them.
		ApplySmoothing = ConstantTable.GetInt32(20092) != 0;
		// Only the base property handles this value, and its setter accepts only 1, so this stores
		// nothing and cannot throw.
		IndividualHatchLineRepeatCount = 1;
		Version = DefaultVersion;
		if (HatchPatternFactory.DefaultPatterns != null)
		{
			// Takes the first default pattern with Style Helix; if that entry is not a
			// HatchPatternHelix, the as-cast yields null and the defaults above remain.
			// LaserProfileName and ReferenceId are not taken from the template.
			HatchPatternHelix template = HatchPatternFactory.DefaultPatterns.Where((HatchPattern hatch) => hatch.Style == HatchingStyle.Helix).FirstOrDefault() as HatchPatternHelix;
			if (template != null)
			{
				HelixGap = template.HelixGap;
				HelixStyle = template.HelixStyle;
				CornerStyle = template.CornerStyle;
				OffsetAlgorithm = template.OffsetAlgorithm;
				ApplySmoothing = template.ApplySmoothing;
				IndividualHatchLineRepeatCount = template.IndividualHatchLineRepeatCount;
				if (template.Extender != null)
				{
					// Takes a clone of the template's extender, so the new pattern does not hold
					// the template's own instance.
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
		// The factory instance may already carry template values; each assignment below replaces
		// them with this pattern's value.
		HatchPatternHelix clone = (HatchPatternHelix)HatchPatternFactory.Create(HatchingStyle.Helix);
		clone.HelixGap = HelixGap;
		clone.HelixStyle = HelixStyle;
		clone.CornerStyle = CornerStyle;
		clone.OffsetAlgorithm = OffsetAlgorithm;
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
		// Any other style returns false before the cast. The gap is compared with exact float
		// equality, so 0.1f and 0.1000001f differ. Laser profile, extender and ReferenceId are not
		// compared.
		if (hatchPattern.Style == HatchingStyle.Helix)
		{
			HatchPatternHelix other = (HatchPatternHelix)hatchPattern;
			if (other.HelixStyle != HelixStyle)
			{
				return false;
			}
			if (other.CornerStyle != CornerStyle)
			{
				return false;
			}
			if (other.helixGap != this.helixGap)
			{
				return false;
			}
			if (other.OffsetAlgorithm != OffsetAlgorithm)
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
		// Only the gap is scaled: a gap of 0.5 with a factor of 2 becomes 1.0, while the styles
		// and the algorithm keep their values.
		helixGap *= scaleFactor;
	}

	public override void Serialize(BinaryWriter writer, float serializeVersion)
	{
		// There are three layouts. Up to this threshold, four values are written. Below the next
		// threshold, those four are followed by either the smoothing flag or the extender block.
		// From the last threshold, both the smoothing flag and the extender block follow them.
		if (serializeVersion <= ConstantTable.GetSingle(20032))
		{
			writer.Write(helixGap);
			writer.Write((int)helixStyle);
			writer.Write((int)cornerStyle);
			writer.Write((int)offsetAlgorithm);
		}
		else if (serializeVersion < ConstantTable.GetSingle(20036))
		{
			writer.Write(helixGap);
			writer.Write((int)helixStyle);
			writer.Write((int)cornerStyle);
			writer.Write((int)offsetAlgorithm);
			if (serializeVersion >= ConstantTable.GetSingle(20040))
			{
				writer.Write(ApplySmoothing);
			}
			else if (extender == null)
			{
				writer.Write(false);
			}
			else
			{
				// The presence flag comes first so the reader knows whether extender data follows.
				writer.Write(true);
				extender.Serialize(writer, serializeVersion);
			}
		}
		else if (serializeVersion >= ConstantTable.GetSingle(20052))
		{
			writer.Write(helixGap);
			writer.Write((int)helixStyle);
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
		if (serializeVersion >= ConstantTable.GetSingle(20064))
		{
			writer.Write(IndividualHatchLineRepeatCount);
			if (LaserProfileName == null)
			{
				// BinaryWriter.Write(string) throws on null, so null is stored as empty here; this
				// also changes the property itself.
				LaserProfileName = string.Empty;
			}
			writer.Write(LaserProfileName);
		}
	}

	/// <summary>
	/// Reads the layout that Serialize wrote for the same version. Extender data is read into the
	/// existing extender, or into a new PropertyExtender.
	/// </summary>
	public override void Deserialize(BinaryReader reader, float deserializeVersion)
	{
		// In this oldest layout, smoothing and the extender keep the values set by the
		// constructor.
		if (deserializeVersion <= ConstantTable.GetSingle(20068))
		{
			helixGap = reader.ReadSingle();
			helixStyle = (HelixStyle)reader.ReadInt32();
			cornerStyle = (HatchCornerStyle)reader.ReadInt32();
			offsetAlgorithm = (HatchOffsetAlgorithm)reader.ReadInt32();
		}
		else if (deserializeVersion < ConstantTable.GetSingle(20072))
		{
			helixGap = reader.ReadSingle();
			helixStyle = (HelixStyle)reader.ReadInt32();
			cornerStyle = (HatchCornerStyle)reader.ReadInt32();
			offsetAlgorithm = (HatchOffsetAlgorithm)reader.ReadInt32();
			if (deserializeVersion >= ConstantTable.GetSingle(20076))
			{
				ApplySmoothing = reader.ReadBoolean();
			}
			else if (reader.ReadBoolean())
			{
				if (extender == null)
				{
					extender = new Ixtador.Framework.Shapes.PropertyExtender();
				}
				extender.Deserialize(reader, deserializeVersion);
			}
		}
		else if (deserializeVersion >= ConstantTable.GetSingle(20080))
		{
			helixGap = reader.ReadSingle();
			helixStyle = (HelixStyle)reader.ReadInt32();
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
		if (deserializeVersion >= ConstantTable.GetSingle(20084))
		{
			try
			{
				// The int is read before the setter runs. When a stored count other than 1 makes
				// the setter throw, the exception is dropped, the count stays 1, and the stream is
				// already positioned for the laser profile name.
				IndividualHatchLineRepeatCount = reader.ReadInt32();
			}
			catch (NotSupportedException)
			{
			}
		}
		if (deserializeVersion >= ConstantTable.GetSingle(20088))
		{
			LaserProfileName = reader.ReadString();
		}
	}
}
