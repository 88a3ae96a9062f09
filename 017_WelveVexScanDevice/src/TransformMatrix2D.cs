/*
 * Holds a 2x2 float matrix in four named elements. It can start as the identity, be built as a
 * rotation from an angle, and be written to or read from a binary stream. Serialize and
 * Deserialize use the same element order, M00, M01, M10, M11, so the stream layout depends on
 * keeping them matched.
 */
using System;
using System.IO;
using WelveVex.ScanDevice.Base;

namespace WelveVex.ScanDevice
{
	[global::System.Runtime.InteropServices.ComVisible(true)]
	[global::System.Runtime.InteropServices.ClassInterface(global::System.Runtime.InteropServices.ClassInterfaceType.AutoDual)]
	public class TransformMatrix2D
	{
		private float pattern00;

		private float pattern01;

		private float pattern10;

		private float pattern11;

		[SmapiCppIncluded]
		public float M00
		{
			get
			{
				return pattern00;
			}
			set
			{
				pattern00 = value;
			}
		}

		[SmapiCppIncluded]
		public float M01
		{
			get
			{
				return pattern01;
			}
			set
			{
				pattern01 = value;
			}
		}

		[SmapiCppIncluded]
		public float M10
		{
			get
			{
				return pattern10;
			}
			set
			{
				pattern10 = value;
			}
		}

		[SmapiCppIncluded]
		public float M11
		{
			get
			{
				return pattern11;
			}
			set
			{
				pattern11 = value;
			}
		}

		public TransformMatrix2D()
		{
			LoadIdentity();
		}

		/// <summary>
		/// Math.Cos and Math.Sin take radians. For an angle of π/2 this gives M00≈0, M01=-1, M10=1
		/// and M11≈0.
		/// </summary>
		public TransformMatrix2D(float angle)
		{
			M00 = (float)Math.Cos(angle);
			M01 = (float)(-Math.Sin(angle));
			M10 = (float)Math.Sin(angle);
			M11 = (float)Math.Cos(angle);
		}

		[SmapiCppIncluded]
		public void LoadIdentity()
		{
			M00 = 1f;
			M01 = 0f;
			M10 = 0f;
			M11 = 1f;
		}

		[SmapiCppIgnored]
		public void Deserialize(BinaryReader reader, float deserializeVersion)
		{
			M00 = reader.ReadSingle();
			M01 = reader.ReadSingle();
			M10 = reader.ReadSingle();
			M11 = reader.ReadSingle();
		}

		[SmapiCppIgnored]
		public void Serialize(BinaryWriter writer)
		{
			writer.Write(M00);
			writer.Write(M01);
			writer.Write(M10);
			writer.Write(M11);
		}
	}
}
