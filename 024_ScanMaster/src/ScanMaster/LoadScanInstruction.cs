/*
 * Carries one scan instruction's line length, pitch, height and path direction, set only through
 * the constructor and exposed read-only.
 */
using Ixtador.Framework.Util;

namespace ScanMaster
{
	internal class LoadScanInstruction
	{
		private float _lineLength;

		private float _pitch;

		private float _height;

		private PathTextDirection _pathDirection;

		public float LineLength => _lineLength;

		public float Pitch => _pitch;

		public float Height => _height;

		public PathTextDirection PathDirection => _pathDirection;

		/// <summary>
		/// Leaves every value at its default: zero for the floats.
		/// </summary>
		public LoadScanInstruction()
		{
		}

		/// <summary>
		/// Stores the arguments as given, without range checks.
		/// </summary>
		public LoadScanInstruction(float lineLength, float pitch, float height, PathTextDirection pathDirection)
		{
			_lineLength = lineLength;
			_pitch = pitch;
			_height = height;
			_pathDirection = pathDirection;
		}
	}
}
