namespace Ixtador.Framework.Algorithms
{
    public sealed partial class GapCloser
    {
        /// <summary>
        /// Which ends of the two shapes a gap closure joins, or which side a closing curve takes.
        /// The gap closers compare it with these names and with hidden constants.
        /// </summary>
        private enum ClosureKind
        {
            one_1,
            one_2,
            two_1,
            two_2,
            FIRST,
            ChangeFirst,
            ChangeLast,
            ChangeBoth,
            ChangeSecond,
            StartToStart,
            StartToEnd,
            EndToStart,
            EndToEnd,
            LEFT,
            RIGHT,
            RIGHT_X_0,
            RANDOM
        }

        /// <summary>
        /// Which end or side of a shape a connection is built at, passed on to the overloads that
        /// build the connecting curve.
        /// </summary>
        private enum ConnectionSide
        {
            ChangeFront,
            ChangeBack,
            ChangeBoth,
            ExtendFirstThenClosed,
            GLTOPA,
            LTOPAC,
            GLTOMPAC,
            MLTOPAC,
            P0_35,
            P90_35,
            P180_35,
            P270_35,
            LEFT,
            RIGHT,
            LEFT_X_0,
            RIGHT_X_0
        }
    }
}
