using System;
using System.Collections.Generic;
using Ixtador.Conversion.Files.Misc;

namespace Ixtador.Conversion.Files.Writers.Logo
{
    /// <summary>
    /// Writer for CBN data, collected as float or integer arrays.
    /// </summary>
    [FileConversionComponent(ConversionType.Write, typeof(LogoCbnWriter), "CBN")]
    public sealed class LogoCbnWriter :
        LogoWriter
    {
        #region Constructor

        /// <summary>
        /// Both lists always exist, so either getter returns an empty array instead of null when
        /// that mode wrote nothing.
        /// </summary>
        public LogoCbnWriter()
        {
            this.floatList = new List<float>();
            this.intList = new List<int>();
        }

        #endregion
        #region Methods
        #region Public Methods

        /// <summary>
        /// Gets the float values of the CBN data. The array will always be created
        /// no matter whether float or integer values have been written.
        /// The format of the array is: OperationType, X0, Y0, OperationType, X1, Y1, ...
        /// Again, this method may be called after the conversion has been finished.
        /// </summary>
        /// <returns>A float array.</returns>
        public float[] GetCbnFloatArray()
        {
            // Returns a copy, so callers can't change the collected data. In integer mode this
            // array stays empty.
            float[] result = new float[this.floatList.Count];
            this.floatList.CopyTo( result );
            return result;
        }

        /// <summary>
        /// Gets the integer values of the CBN data. The array will always be created
        /// no matter whether float or integer values have been written.
        /// The format of the array is: OperationType, X0, Y0, OperationType, X1, Y1, ...
        /// Again, this method may be called after the conversion has been finished.
        /// </summary>
        /// <returns>An integer array.</returns>
        public int[] GetCbnIntArray()
        {
            // Returns a copy. In float mode this array stays empty.
            int[] result = new int[this.intList.Count];
            this.intList.CopyTo( result );
            return result;
        }

        #endregion
        #region Protected Methods

        /// <summary>
        /// In integer mode the rounding error of each coordinate is carried into the next one, so
        /// the sum of the steps stays close to the sum of the float steps. For example, 2.3 and
        /// then 2.3 give 2 (error -0.3) and then 3 (target 2.6, error 0.4), so the total is 5
        /// against 4.6.
        /// </summary>
        protected override void WriteDrawCommand( float xDraw, float yDraw )
        {
            if ( this.IsFloatArray )
            {
                this.floatList.Add( DrawCommand );
                this.floatList.Add( xDraw );
                this.floatList.Add( yDraw );
            }
            else
            {
                // Subtracting the previous error (rounded minus target) moves this step toward the
                // position that was lost or gained.
                float xTarget = xDraw - this.xMoveError;
                float yTarget = yDraw - this.yMoveError;
                // Round to int
                int xInt = (int) Math.Round( xTarget, 0 ); // Round( 0.5 ) = 0
                // Math.Round uses banker's rounding by default, so 1.5 rounds to 2 and 2.5 rounds
                // to 2.
                int yInt = (int) Math.Round( yTarget, 0 );

                // Add the new integer coordinates to the list
                this.xMoveError = xInt - xTarget;
                // The sign convention is rounded minus target, which is why the next call
                // subtracts it.
                this.yMoveError = yInt - yTarget;
                this.intList.Add( DrawCommand );
                this.intList.Add( xInt );
                this.intList.Add( yInt );
            }
        }

        /// <summary>
        /// Arc values are offsets from the arc start. Only the end offset moves the position, so
        /// only it updates the carried error.
        /// </summary>
        protected override void WriteArcCommand(
            float xMoveStartToEnd,
            float yMoveStartToEnd,
            float xMoveStartToCenter,
            float yMoveStartToCenter )
        {
            if ( this.IsFloatArray )
            {
                this.floatList.Add( ArcCommand );
                this.floatList.Add( xMoveStartToEnd );
                this.floatList.Add( yMoveStartToEnd );
                this.floatList.Add( xMoveStartToCenter );
                this.floatList.Add( yMoveStartToCenter );
            }
            else
            {
                float xTargetEnd = xMoveStartToEnd - this.xMoveError;
                float yTargetEnd = yMoveStartToEnd - this.yMoveError;
                // The center is corrected with the same error as the end, since both offsets start
                // from the same point.
                float xTargetCenter = xMoveStartToCenter - this.xMoveError;
                float yTargetCenter = yMoveStartToCenter - this.yMoveError;

                // Round to int
                int xEndInt = (int) Math.Round( xTargetEnd, 0 ); // Round( 0.5 ) = 0
                int yEndInt = (int) Math.Round( yTargetEnd, 0 );

                int xCenterInt = (int) Math.Round( xTargetCenter, 0 ); // Round( 0.5 ) = 0
                int yCenterInt = (int) Math.Round( yTargetCenter, 0 );

                // Add the new integer coordinates to the list
                this.xMoveError = xEndInt - xTargetEnd;
                // The center's rounding error is not carried, because the next command starts at
                // the end point, not at the center.
                this.yMoveError = yEndInt - yTargetEnd;
                this.intList.Add( ArcCommand );
                this.intList.Add( xEndInt );
                this.intList.Add( yEndInt );

                this.intList.Add( xCenterInt );
                this.intList.Add( yCenterInt );
            }
        }

        /// <summary>
        /// Moves share the same error chain as draws, so a skipped fraction is made up by whichever
        /// command follows.
        /// </summary>
        protected override void WriteMoveCommand( float xMove, float yMove )
        {
            if ( this.IsFloatArray )
            {
                this.floatList.Add( MoveCommand );
                this.floatList.Add( xMove );
                this.floatList.Add( yMove );
            }
            else
            {
                float xTarget = xMove - this.xMoveError;
                float yTarget = yMove - this.yMoveError;

                // Round to int
                int xInt = (int) Math.Round( xTarget, 0 ); // Round( 0.5 ) = 0
                int yInt = (int) Math.Round( yTarget, 0 );

                // Add the new integer coordinates to the list
                this.xMoveError = xInt - xTarget;
                this.yMoveError = yInt - yTarget;
                this.intList.Add( MoveCommand );
                this.intList.Add( xInt );
                this.intList.Add( yInt );
            }
        }

        /// <summary>
        /// Like a move, but written with its own command code. It uses and updates the same carried
        /// error.
        /// </summary>
        protected override void WritePointCommand( float xMove, float yMove )
        {
            if ( this.IsFloatArray )
            {
                this.floatList.Add( TactAndMoveCommand );
                this.floatList.Add( xMove );
                this.floatList.Add( yMove );
            }
            else
            {
                float xTarget = xMove - this.xMoveError;
                float yTarget = yMove - this.yMoveError;

                // Round to int
                int xInt = (int) Math.Round( xTarget, 0 ); // Round( 0.5 ) = 0
                int yInt = (int) Math.Round( yTarget, 0 );

                // Add the new integer coordinates to the list
                this.xMoveError = xInt - xTarget;
                this.yMoveError = yInt - yTarget;
                this.intList.Add( TactAndMoveCommand );
                this.intList.Add( xInt );
                this.intList.Add( yInt );
            }
        }

        /// <summary>
        /// Hands only the list of the active mode to the base class. The lists stay filled, so the
        /// getters still work after the conversion.
        /// </summary>
        protected override void OnAfterWrittenShapes()
        {
            base.OnAfterWrittenShapes();

            if ( this.IsFloatArray )
            {
                float[] newFloatList = new float[this.floatList.Count];
                this.floatList.CopyTo( newFloatList );
                this.SetFloatArray( newFloatList );
            }
            else
            {
                int[] newIntList = new int[this.intList.Count];
                this.intList.CopyTo( newIntList );
                this.SetIntArray( newIntList );
            }
        }
        #endregion
        #endregion
        #region Fields

        private List<float> floatList;
        private List<int> intList;
        private float xMoveError;
        private float yMoveError;

        /// <summary>
        /// The command codes go into both the int and the float arrays. Each is followed by two
        /// coordinates, or by four for an arc.
        /// </summary>
        private const int MoveCommand = 40;
        private const int DrawCommand = 41;
        private const int TactAndMoveCommand = 466;
        private const int ArcCommand = 42;
        #endregion
    }
}
