/*
 * Public feature enum with implicit values counted from 0, so Canvas is 3 here but 4 in the
 * internal enum.
 */
using System;

namespace WelveVex.Extension.License
{
    public enum LicenseFeature
    {
        VectorFileReadingApi,

        [Obsolete("This enumerator is obsolete. Use ShapeOperationsApi enumerator instead.", true)]
        BoundingBoxHelper,
        
        ShapeOperationsApi,
        Canvas,
    }
}
