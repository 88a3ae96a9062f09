/*
 * Internal IDs for licensed features, with fixed explicit values. None is 0.
 */
using System;

namespace WelveVex.Extension.Internal
{
    internal enum LicensedFeatureId
    {
        None = 0,
        VectorFileReadingApi = 1,

        /// <summary>
        /// Because the error flag is true, any reference to this member fails to compile, but value
        /// 2 stays defined.
        /// </summary>
        [Obsolete("This enumerator is obsolete. Use ShapeOperationsApi enumerator instead.", true)]
        BoundingBoxHelper = 2,

        ShapeOperationsApi = 3,
        Canvas = 4,
    }
}
