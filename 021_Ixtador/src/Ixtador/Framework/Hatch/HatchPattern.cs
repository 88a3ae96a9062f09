using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.InteropServices;
using Ixtador.Framework.Serialize;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using Newtonsoft.Json.Linq;
using A;
using Ixtador.Framework.Util;

namespace Ixtador.Framework.Hatch;

/// <summary>
/// Base for hatch fill patterns. Only members marked JsonProperty go to JSON; the binary layout is
/// left to each subclass's Serialize and Deserialize.
/// </summary>
[JsonObject(MemberSerialization.OptIn)]
public abstract class HatchPattern : Ixtador.Framework.Serialize.IBinarySerializable
{
	private bool isShapeLevelHatch;

	private int referenceId;

	private bool applySmoothing;

	private string laserProfileName;

	private bool applyLaserProfile;

	private Ixtador.Framework.Shapes.IPropertyExtender extender;

	protected abstract float HatchPatternVersion { get; set; }

	public abstract HatchingStyle Style { get; }

	public bool IsShapeLevelHatch
	{
		get
		{
			return isShapeLevelHatch;
		}
		set
		{
			isShapeLevelHatch = value;
		}
	}

	public int ReferenceId
	{
		get
		{
			return referenceId;
		}
		set
		{
			referenceId = value;
		}
	}

	[JsonProperty(PropertyName = "version", Order = 1)]
	public float Version
	{
		get
		{
			return HatchPatternVersion;
		}
		set
		{
			HatchPatternVersion = value;
		}
	}

	/// <summary>
	/// Written to JSON but has no setter, so reading JSON back never sets it; the concrete class
	/// decides the style.
	/// </summary>
	[JsonProperty(PropertyName = "type", Order = 2)]
	private string PatternType
	{
		get
		{
			string result = string.Empty;
			HatchingStyle style = Style;
			switch (style)
			{
			case HatchingStyle.Line:
				result = StringTable.Get(9399);
				break;
			case HatchingStyle.OffsetFill:
				result = StringTable.Get(9408);
				break;
			case HatchingStyle.OffsetInOut:
				result = StringTable.Get(9421);
				break;
			case HatchingStyle.Helix:
				result = StringTable.Get(9444);
				break;
			case HatchingStyle.None:
				break;
			default:
				// Styles outside the named cases get a type name only when they match the
				// configured value; any other style writes an empty string.
				if ((int)style == ConstantTable.GetInt32(19840))
				{
					result = StringTable.Get(9455);
				}
				break;
			}
			return result;
		}
	}

	[JsonProperty(PropertyName = "is_apply_smoothing", Order = 3)]
	public bool ApplySmoothing
	{
		get
		{
			return applySmoothing;
		}
		set
		{
			applySmoothing = value;
		}
	}

	[JsonProperty(PropertyName = "laser_profile_name")]
	public string LaserProfileName
	{
		get
		{
			return laserProfileName;
		}
		set
		{
			laserProfileName = value;
		}
	}

	public bool ApplyLaserProfile
	{
		get
		{
			return applyLaserProfile;
		}
		set
		{
			applyLaserProfile = value;
		}
	}

	/// <summary>
	/// The base class supports only a count of 1. Setting anything else throws
	/// NotSupportedException, which Deserialize catches so that older data still loads.
	/// </summary>
	public virtual int IndividualHatchLineRepeatCount
	{
		get
		{
			return 1;
		}
		set
		{
			if (value != 1)
			{
				throw new NotSupportedException(StringTable.Get(9492));
			}
		}
	}

	/// <summary>
	/// Gets or sets whether the hatch is repeated on each work plane.
	/// </summary>
	public bool RepeatWorkPlaneHatches { get; set; }

	public string TaskDescription { get; set; }

	public HatchingStyle PatternStyle => Style;

	/// <summary>
	/// Values the rtf generator writes in its hatch table.
	/// </summary>
	public int AddInteriorBoundaries { get; set; }

	public bool IsAssociative { get; set; }

	/// <summary>
	/// What the pattern is offset to, as an rtf hatch definition gives it.
	/// </summary>
	public int OffsetTo { get; set; }

	/// <summary>
	/// Applies the type number of an rtf hatch definition; only a line hatch has a type.
	/// </summary>
	public virtual void ApplyParam(int param)
	{
	}

	/// <summary>
	/// Gets or sets the origin of the hatch in the native engine's pattern block.
	/// </summary>
	public float HatchOriginX { get; set; }

	public float HatchOriginY { get; set; }

	public float HatchOriginZ { get; set; }

	/// <summary>
	/// Gets the hatch data blocks of this pattern over the boundaries: one block, as the native
	/// engine generates it.
	/// </summary>
	public List<float[]> GetHatchedData(System.Collections.Generic.IEnumerable<Ixtador.Framework.Shapes.IxtadorShape> boundaryShapes)
	{
		return new List<float[]> { GenerateHatchData(boundaryShapes) };
	}

	public virtual Ixtador.Framework.Shapes.IPropertyExtender Extender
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

	/// <summary>
	/// Whether a new pattern is shape level comes from a configured constant, where any nonzero
	/// value means true.
	/// </summary>
	public HatchPattern()
	{
		IsShapeLevelHatch = ConstantTable.GetInt32(19860) != 0;
	}

	public abstract HatchPattern Clone();

	/// <summary>
	/// A new pattern of the given style whose gap is the given one, scaled by the factor; null
	/// for a style that has no pattern of its own.
	/// </summary>
	public static HatchPattern CreatePattern(HatchingStyle style, float gap, float scaleFactor)
	{
		HatchPattern pattern;
		switch (style)
		{
		case HatchingStyle.Line:
			pattern = new HatchPatternLine { Spacing = gap };
			break;
		case HatchingStyle.OffsetFill:
			pattern = new HatchPatternOffset { OffsetGap = gap };
			break;
		case HatchingStyle.OffsetInOut:
			pattern = new HatchPatternOffsetInOut { InsideOffsetGap = gap, OutsideOffsetGap = gap };
			break;
		case HatchingStyle.Helix:
			pattern = new HatchPatternHelix { HelixGap = gap };
			break;
		default:
			return null;
		}
		pattern.Scale(scaleFactor);
		return pattern;
	}

	public abstract bool IsPatternEqual(HatchPattern hatchPattern);

	public abstract void Scale(float scaleFactor);

	public abstract void Serialize(BinaryWriter writer, float serializeVersion);

	public abstract void Deserialize(BinaryReader reader, float deserializeVersion);

	internal float[] GenerateHatchDataUsingCommonC(System.Collections.Generic.IEnumerable<Ixtador.Framework.Shapes.IxtadorShape> shapes)
	{
		return GenerateHatchData(shapes);
	}

	/// <summary>
	/// The native policy is created, filled with the boundaries and this pattern, then run. The
	/// returned buffer must be copied before it is freed, and the policy is destroyed last. An
	/// exception before the free calls leaves both native objects allocated.
	/// </summary>
	protected virtual float[] GenerateHatchData(System.Collections.Generic.IEnumerable<Ixtador.Framework.Shapes.IxtadorShape> boundaryShapes)
	{
		IntPtr policyNative = NativeWrapper.CreatePolicy();
		foreach (Ixtador.Framework.Shapes.IxtadorShape boundaryShape in boundaryShapes)
		{
			HatchUtil.AddBoundaryShape(policyNative, boundaryShape);
		}
		HatchUtil.AddHatchPattern(policyNative, this);
		// Passed by ref. The native call replaces it with the number of floats it returned, and
		// that count sizes the managed array.
		int numYPositions = ConstantTable.GetInt32(19852);
		IntPtr nativeHatchData = IntPtr.Zero;
		if (ApplySmoothing)
		{
			nativeHatchData = NativeWrapper.GenerateSmoothedHatchData(policyNative, ref numYPositions);
		}
		else
		{
			nativeHatchData = NativeWrapper.GenerateHatchData(policyNative, ref numYPositions);
		}
		float[] array = new float[numYPositions];
		Marshal.Copy(nativeHatchData, array, 0, numYPositions);
		NativeWrapper.FreeHatchData(policyNative, nativeHatchData);
		NativeWrapper.DestroyPolicy(policyNative);
		return array;
	}
}
