using System;
using System.Globalization;
using System.Runtime.InteropServices;

namespace Ixtador.Framework.Util
{
	/// <summary>
	/// Decides the position of cursor within a string in a given font. Start position represents the characters first point in raster, end position represents the character second point and so on.
	/// </summary>
	public struct CursorPosition
	{
        private float startX;
        private float startY;
        private float endX;
        private float endY;
		private float baselineY;

		/// <summary>
		/// Marshals as a 4-byte Win32 BOOL instead of a 1-byte value.
		/// </summary>
		[MarshalAs(UnmanagedType.Bool)]
		private bool startOfNewLine;

		/// <summary>
		/// The engine's last field: the X offset from the pen's end to this cursor, which the
		/// simple text takes off its data's final X (engine units).
		/// </summary>
		private float match;

		public float Match
		{
			get { return match; }
			set { match = value; }
		}

		/// <summary>
		/// Returns start position of <c>X</c> axis
		/// </summary>
		public float StartX
		{
            get { return this.startX; }
            set { this.startX = value; }
		}

		/// <summary>
		/// Returns start position of <c>Y</c> axis
		/// </summary>
		public float StartY
		{
			get { return startY; }
			set { startY = value; }
		}

		/// <summary>
		/// Returns end position of <c>X</c> axis
		/// </summary>
		public float EndX
		{
			get { return endX; }
			set { endX = value; }
		}

		/// <summary>
		/// Returns end position of <c>Y</c> axis
		/// </summary>
		public float EndY
		{
			get { return endY; }
			set { endY = value; }
		}

		/// <summary>
		/// The text editor's names: the caret runs from (X1, Y1) at its top to (X2, Y2) at its
		/// bottom.
		/// </summary>
		public float X1 { get { return StartX; } set { StartX = value; } }
		public float Y1 { get { return StartY; } set { StartY = value; } }
		public float X2 { get { return EndX; } set { EndX = value; } }
		public float Y2 { get { return EndY; } set { EndY = value; } }
		public bool IsLineStart { get { return StartOfNewLine; } set { StartOfNewLine = value; } }
		public float Baseline { get { return BaselineY; } set { BaselineY = value; } }

		/// <summary>
		/// If true, cursor is at the start of the new line.
		/// </summary>
		public bool StartOfNewLine
		{
            get { return startOfNewLine; }
            set { startOfNewLine = value; }
		}

		/// <summary>
		/// Returns Baseline of the cursor's <c>Y</c> value.
		/// </summary>
		public float BaselineY
		{
			get { return baselineY; }
			set { baselineY = value; }
		}

        /// <summary>
        /// Returns a string that represents cursor position.
        /// </summary>
        public override string ToString()
        {
            return string.Format(CultureInfo.InvariantCulture, "StartX: {0} StartY: {1} EndX: {2} EndY: {3} StartOfNewLine: {4}", StartX, StartY, EndX, EndY, StartOfNewLine);
        }

        /// <summary>
        /// Determines wheter cursor position is equal to given cursor position.
        /// </summary>
        /// <param name="obj">The cursor position to compare with.</param>
        public override bool Equals(Object obj)
        {
            // The cast throws for null or any non-CursorPosition object instead of returning
            // false.
            return this == (CursorPosition)obj;
        }

        /// <summary>
        /// Serves as a hash function for a particular type.
        /// </summary>
        public override int GetHashCode()
        {
            // Uses the default value-type hash, which is computed separately from the fields
            // compared by ==.
            return base.GetHashCode();
        }

        /// <summary>
        /// Determines whether two <c>CursorPosition<c/> are equal. This overload of the == operator exists to overcome the boxing-unboxing issue while comparing these structs.
        /// </summary>
        /// <param name="cursorPosition1">The first cursor position to compare.</param>
        /// <param name="cursorPosition2">The second cursor position to compare.</param>
        /// <returns>true if the cursor positions are equal, false otherwise</returns>
        public static bool operator ==(CursorPosition cursorPosition1, CursorPosition cursorPosition2)
        {
            // Compares floats exactly and leaves BaselineY out, so positions differing only in
            // baseline count as equal.
            return
                cursorPosition1.StartX == cursorPosition2.StartX &&
                cursorPosition1.StartY == cursorPosition2.StartY &&
                cursorPosition1.EndX == cursorPosition2.EndX &&
                cursorPosition1.EndY == cursorPosition2.EndY &&
                cursorPosition1.startOfNewLine == cursorPosition2.startOfNewLine;
        }

        /// <summary>
        /// Determines wheter two <c>CursorPosition<c/> are not equal. This overload of the != operator exists to overcome the boxing-unboxing issue while comparing these structs. 
        /// </summary>
        /// <param name="cursorPosition1">The first cursor position to compare.</param>
        /// <param name="cursorPosition2">The second cursor position to compare.</param>
        /// <returns>true if the cursor positions are not equal, false otherwise</returns>
        public static bool operator !=(CursorPosition cursorPosition1, CursorPosition cursorPosition2)
        {
            // Defined through == so the two operators always agree.
            return !(cursorPosition1 == cursorPosition2);
        }
	}
}
