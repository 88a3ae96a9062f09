using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Runtime.CompilerServices;
using A;
using WelveVex.ScanDevice.Base;
namespace WelveVex.Extension.Shapes;

/// <summary>
/// Raster marking settings for one image. Clone builds a new instance from the constructor defaults
/// and then overwrites every field through CopyFrom, so the arrays are not shared between copies.
/// </summary>
internal class RasterParameters : ICloneable
{
	private PixelModulation pixelModulation;

	private float pulseFrequency;

	private float scanLength;

	private float rasterSpeed;

	private float zeroPointCorrectionSpeed;

	private RasterScanningDirection rasterScanningDirection;

	private PixelScanningDirection pixelScanningDirection;

	private PowerPort powerPort;

	private float[] priorities;

	private Collection<SkippingColorRange> skippingColorRanges;

	private int? exposureTime;

	private float redOpacityRate;

	private float greenOpacityRate;

	private float blueOpacityRate;

	private float alphaOpacityRate;

	private float moveSpeed;

	private float linePitch;

	private string autoExposureExpression;

	private bool isMonoColor;

	private int pixelFormat;

	private byte[] bitmapData;

	private float[] dotData;

	private int bitmapPixelWidth;

	private Point3D[] quadPoints;

	private RasterInterpolationAlgorithm interpolationAlgorithm;

	private bool isDynamic;

	/// <summary>
	/// Gets or sets the name of the variable.
	/// </summary>
	/// <value>The name of the variable.</value>
	private string variableName;

	/// <summary>
	/// Get/Set raster scanning speed [mm/sec]
	/// </summary>
	public float RasterSpeed
	{
		[MethodImpl(MethodImplOptions.NoInlining)]
		get
		{
			return rasterSpeed;
		}
		[MethodImpl(MethodImplOptions.NoInlining)]
		set
		{
			rasterSpeed = value;
		}
	}

	/// <summary>
	/// Gets or sets the speed for correcting zero point.
	/// </summary>
	/// <value>The speed for correcting zero point.</value>
	public float ZeroPointCorrectionSpeed
	{
		[MethodImpl(MethodImplOptions.NoInlining)]
		get
		{
			return zeroPointCorrectionSpeed;
		}
		[MethodImpl(MethodImplOptions.NoInlining)]
		set
		{
			zeroPointCorrectionSpeed = value;
		}
	}

	/// <summary>
	/// Get/Set pulse frequency [Hz](speed/pitch)
	/// </summary>
	public float PulseFrequency
	{
		[MethodImpl(MethodImplOptions.NoInlining)]
		get
		{
			return pulseFrequency;
		}
		[MethodImpl(MethodImplOptions.NoInlining)]
		set
		{
			pulseFrequency = value;
		}
	}

	/// <summary>
	/// Get/Set the pitch between inner skipping raster lines [mm]
	/// </summary>
	public float LinePitch
	{
		[MethodImpl(MethodImplOptions.NoInlining)]
		get
		{
			return linePitch;
		}
		[MethodImpl(MethodImplOptions.NoInlining)]
		set
		{
			linePitch = value;
		}
	}

	/// <summary>
	/// Get/Set the lenght of laser scanning movement direction [mm]
	/// </summary>
	public float ScanLength
	{
		[MethodImpl(MethodImplOptions.NoInlining)]
		get
		{
			return scanLength;
		}
		[MethodImpl(MethodImplOptions.NoInlining)]
		set
		{
			scanLength = value;
		}
	}

	/// <summary>
	/// Get/Set laser power modulation mode
	/// </summary>
	public PixelModulation PixelModulation
	{
		[MethodImpl(MethodImplOptions.NoInlining)]
		get
		{
			return pixelModulation;
		}
		[MethodImpl(MethodImplOptions.NoInlining)]
		set
		{
			pixelModulation = value;
		}
	}

	public PowerPort PowerPort
	{
		[MethodImpl(MethodImplOptions.NoInlining)]
		get
		{
			return powerPort;
		}
		[MethodImpl(MethodImplOptions.NoInlining)]
		set
		{
			powerPort = value;
		}
	}

	public float[] Priorities
	{
		[MethodImpl(MethodImplOptions.NoInlining)]
		get
		{
			return priorities;
		}
		[MethodImpl(MethodImplOptions.NoInlining)]
		set
		{
			priorities = value;
		}
	}

	/// <summary>
	/// There is no setter, so this collection instance stays the same for the object's lifetime.
	/// CopyFrom clears and refills it rather than replacing it, so references held by callers stay
	/// valid.
	/// </summary>
	public ICollection<SkippingColorRange> SkippingColorRanges
	{
		[MethodImpl(MethodImplOptions.NoInlining)]
		get
		{
			return skippingColorRanges;
		}
	}

	/// <summary>
	/// Gets or sets the auto exposure expression.
	/// </summary>
	/// <value>The auto exposure expression.</value>
	public string AutoExposureExpression
	{
		[MethodImpl(MethodImplOptions.NoInlining)]
		get
		{
			return autoExposureExpression;
		}
		[MethodImpl(MethodImplOptions.NoInlining)]
		set
		{
			autoExposureExpression = value;
		}
	}

	/// <summary>
	/// Gets or sets a value indicating whether this instance is mono color.
	/// </summary>
	/// <value>
	///   <c>true</c> if this instance is mono color; otherwise, <c>false</c>.
	/// </value>
	public bool IsMonoColor
	{
		[MethodImpl(MethodImplOptions.NoInlining)]
		get
		{
			return isMonoColor;
		}
		[MethodImpl(MethodImplOptions.NoInlining)]
		set
		{
			isMonoColor = value;
		}
	}

	/// <summary>
	/// Gets or sets the pixel format.
	/// </summary>
	/// <value>The pixel format.</value>
	public int PixelFormat
	{
		[MethodImpl(MethodImplOptions.NoInlining)]
		get
		{
			return pixelFormat;
		}
		[MethodImpl(MethodImplOptions.NoInlining)]
		set
		{
			pixelFormat = value;
		}
	}

	/// <summary>
	/// Gets or sets a byte bitmap array.
	/// </summary>
	/// <value>The byte bitmap array.</value>
	/// <remarks>Intensity or power modulation (varies depend on PixelModulation) is embeded.</remarks>
	public byte[] BitmapData
	{
		[MethodImpl(MethodImplOptions.NoInlining)]
		get
		{
			return bitmapData;
		}
		[MethodImpl(MethodImplOptions.NoInlining)]
		set
		{
			bitmapData = value;
		}
	}

	/// <summary>
	/// Gets or sets the dot data array.
	/// </summary>
	/// <value>The dot data array.</value>
	/// <remarks>Corresponding a color to its array position:
	/// 0:Red, 1:Green:, 2:Blue, and more.</remarks>
	public float[] DotData
	{
		[MethodImpl(MethodImplOptions.NoInlining)]
		get
		{
			return dotData;
		}
		[MethodImpl(MethodImplOptions.NoInlining)]
		set
		{
			dotData = value;
		}
	}

	/// <summary>
	/// Gets or sets the width of bitmap pixel.
	/// </summary>
	/// <value>The width of bitmap pixel.</value>
	public int BitmapPixelWidth
	{
		[MethodImpl(MethodImplOptions.NoInlining)]
		get
		{
			return bitmapPixelWidth;
		}
		[MethodImpl(MethodImplOptions.NoInlining)]
		set
		{
			bitmapPixelWidth = value;
		}
	}

	/// <summary>
	/// Gets or sets the exposure time.
	/// </summary>
	/// <value>The exposure time.</value>
	public int? ExposureTime
	{
		[MethodImpl(MethodImplOptions.NoInlining)]
		get
		{
			return exposureTime;
		}
		[MethodImpl(MethodImplOptions.NoInlining)]
		set
		{
			exposureTime = value;
		}
	}

	/// <summary>
	/// Gets or sets the red, Opacity rate.
	/// </summary>
	/// <value>The red Opacity rate.</value>
	public float RedOpacityRate
	{
		[MethodImpl(MethodImplOptions.NoInlining)]
		get
		{
			return redOpacityRate;
		}
		[MethodImpl(MethodImplOptions.NoInlining)]
		set
		{
			redOpacityRate = value;
		}
	}

	/// <summary>
	/// Gets or sets the green, Opacity rate.
	/// </summary>
	/// <value>The green Opacity rate.</value>
	public float GreenOpacityRate
	{
		[MethodImpl(MethodImplOptions.NoInlining)]
		get
		{
			return greenOpacityRate;
		}
		[MethodImpl(MethodImplOptions.NoInlining)]
		set
		{
			greenOpacityRate = value;
		}
	}

	public Point3D[] QuadPoints
	{
		[MethodImpl(MethodImplOptions.NoInlining)]
		get
		{
			return quadPoints;
		}
		[MethodImpl(MethodImplOptions.NoInlining)]
		set
		{
			quadPoints = value;
		}
	}

	public RasterInterpolationAlgorithm InterpolationAlgorithm
	{
		[MethodImpl(MethodImplOptions.NoInlining)]
		get
		{
			return interpolationAlgorithm;
		}
		[MethodImpl(MethodImplOptions.NoInlining)]
		set
		{
			interpolationAlgorithm = value;
		}
	}

	/// <summary>
	/// Gets or sets a value indicating whether this instance is dynamic.
	/// </summary>
	/// <value>
	/// <c>True</c> if this instance is dynamic; otherwise, <c>false</c>.
	/// </value>
	public bool IsDynamic
	{
		[MethodImpl(MethodImplOptions.NoInlining)]
		get
		{
			return isDynamic;
		}
		[MethodImpl(MethodImplOptions.NoInlining)]
		set
		{
			isDynamic = value;
		}
	}

	/// <summary>
	/// Gets or sets the name of the variable.
	/// </summary>
	/// <value>The name of the variable.</value>
	public string VariableName
	{
		[MethodImpl(MethodImplOptions.NoInlining)]
		get
		{
			return variableName;
		}
		[MethodImpl(MethodImplOptions.NoInlining)]
		set
		{
			variableName = value;
		}
	}

	public float BlueOpacityRate
	{
		[MethodImpl(MethodImplOptions.NoInlining)]
		get
		{
			return blueOpacityRate;
		}
		[MethodImpl(MethodImplOptions.NoInlining)]
		set
		{
			blueOpacityRate = value;
		}
	}

	public float AlphaOpacityRate
	{
		[MethodImpl(MethodImplOptions.NoInlining)]
		get
		{
			return alphaOpacityRate;
		}
		[MethodImpl(MethodImplOptions.NoInlining)]
		set
		{
			alphaOpacityRate = value;
		}
	}

	public float MoveSpeed
	{
		[MethodImpl(MethodImplOptions.NoInlining)]
		get
		{
			return moveSpeed;
		}
		[MethodImpl(MethodImplOptions.NoInlining)]
		set
		{
			moveSpeed = value;
		}
	}

	public RasterScanningDirection RasterScanningDirection
	{
		[MethodImpl(MethodImplOptions.NoInlining)]
		get
		{
			return rasterScanningDirection;
		}
		[MethodImpl(MethodImplOptions.NoInlining)]
		set
		{
			rasterScanningDirection = value;
		}
	}

	public PixelScanningDirection PixelScanningDirection
	{
		[MethodImpl(MethodImplOptions.NoInlining)]
		get
		{
			return pixelScanningDirection;
		}
		[MethodImpl(MethodImplOptions.NoInlining)]
		set
		{
			pixelScanningDirection = value;
		}
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	public RasterParameters()
	{
		rasterSpeed = 2000.0f;
		zeroPointCorrectionSpeed = 2000.0f;
		pixelModulation = PixelModulation.Light;
		rasterScanningDirection = RasterScanningDirection.X;
		pixelScanningDirection = PixelScanningDirection.TopToBottom;
		pulseFrequency = 15000.0f;
		scanLength = 30f;
		moveSpeed = 2000.0f;
		// The default line pitch is in millimetres, like the other lengths here.
		linePitch = 0.00455f;
		IsDynamic = false;
		VariableName = string.Empty;
		bitmapData = null;
		dotData = null;
		// Exactly 10 priority slots are created. CopyFrom always copies 10 entries, so the arrays
		// on both sides must have at least that length.
		priorities = new float[10];
		for (int i = 0; i < 10; i++)
		{
			// Defaults rise in steps of 0.01, so slot 0 is 0.00, slot 3 is 0.03 and slot 9 is
			// 0.09.
			priorities[i] = (float)i / 100.0f;
		}
		skippingColorRanges = new Collection<SkippingColorRange>();
		pixelFormat = 24;
		bitmapPixelWidth = 1;
		// The array holds two entries. CopyFrom replaces it with a new array sized to the source's
		// quad points.
		quadPoints = new Point3D[2];
		interpolationAlgorithm = RasterInterpolationAlgorithm.Linear;
	}

	/// <summary>
	/// Copies every setting from the source. Bitmap, dot and priority data go into new arrays, so
	/// later edits to one instance do not show in the other. Skipping colour range elements are
	/// added as they are and are not cloned.
	/// </summary>
	[MethodImpl(MethodImplOptions.NoInlining)]
	public void CopyFrom(RasterParameters source)
	{
		RasterSpeed = source.RasterSpeed;
		ZeroPointCorrectionSpeed = source.ZeroPointCorrectionSpeed;
		PulseFrequency = source.PulseFrequency;
		ScanLength = source.ScanLength;
		PixelModulation = source.PixelModulation;
		RasterScanningDirection = source.RasterScanningDirection;
		PixelScanningDirection = source.PixelScanningDirection;
		PowerPort = source.PowerPort;
		IsDynamic = source.IsDynamic;
		VariableName = source.VariableName;
		BlueOpacityRate = source.blueOpacityRate;
		AlphaOpacityRate = source.alphaOpacityRate;
		MoveSpeed = source.moveSpeed;
		LinePitch = source.LinePitch;
		autoExposureExpression = source.autoExposureExpression;
		isMonoColor = source.isMonoColor;
		pixelFormat = source.pixelFormat;
		// A null source bitmap stays null here and is not replaced by an empty array.
		if (source.BitmapData != null)
		{
			bitmapData = new byte[source.BitmapData.Length];
			for (int num = 0; num < source.BitmapData.Length; num++)
			{
				bitmapData[num] = source.BitmapData[num];
			}
		}
		else
		{
			bitmapData = null;
		}
		// Only the first 10 priorities are taken. A longer source array is truncated, and a
		// shorter one raises IndexOutOfRangeException.
		priorities = new float[10];
		for (int num2 = 0; num2 < 10; num2++)
		{
			priorities[num2] = source.priorities[num2];
		}
		// The list is cleared first so that a second CopyFrom replaces the ranges instead of
		// appending to them.
		SkippingColorRanges.Clear();
		IEnumerator<SkippingColorRange> enumerator = source.SkippingColorRanges.GetEnumerator();
		try
		{
			while (enumerator.MoveNext())
			{
				SkippingColorRange skippingColorRange = enumerator.Current;
				SkippingColorRanges.Add(skippingColorRange);
			}
		}
		finally
		{
			if (enumerator != null)
			{
				enumerator.Dispose();
			}
		}
		RedOpacityRate = source.RedOpacityRate;
		GreenOpacityRate = source.GreenOpacityRate;
		ExposureTime = source.ExposureTime;
		if (source.DotData != null)
		{
			DotData = new float[source.DotData.Length];
			for (int num3 = 0; num3 < source.DotData.Length; num3++)
			{
				DotData[num3] = source.DotData[num3];
			}
		}
		else
		{
			DotData = null;
		}
		bitmapPixelWidth = source.bitmapPixelWidth;
		// Each point is rebuilt with the Point3D copy constructor rather than assigned directly.
		quadPoints = new Point3D[source.quadPoints.Length];
		for (int num5 = 0; num5 < source.quadPoints.Length; num5++)
		{
			Point3D point = source.quadPoints[num5];
			quadPoints[num5] = new Point3D(point);
		}
		interpolationAlgorithm = source.InterpolationAlgorithm;
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	public object Clone()
	{
		try
		{
			// The constructor defaults are all overwritten by CopyFrom, so the clone depends only
			// on the source.
			RasterParameters parameters = new RasterParameters();
			parameters.CopyFrom(this);
			return parameters;
		}
		catch (Exception ex)
		{
			// The bare throw rethrows the original exception with its stack trace after QJ.A has
			// been given it.
			QJ.A(ex, this);
			throw;
		}
	}
}
