using System;
using System.Runtime.CompilerServices;

namespace WelveVex.Extension.SMAPI.License
{
	/// <summary>
	/// Licensed features. The obsolete BoundingBoxHelper still holds value 1, so ShapeOperationsApi
	/// stays 2 and later members keep their numbers; removing it would shift them all. Its Obsolete
	/// error flag makes any use a compile error.
	/// </summary>
	public enum LicenseFeature
	{
		/// <summary>
		/// The vector file reading API.
		/// </summary>
		VectorFileReadingApi,
		/// <summary>
		/// The bounding box hepler.
		/// </summary>
		[Obsolete("This enumerator is obsolete. Use ShapeOperationsApi enumerator instead.", true)]
		BoundingBoxHelper,
		/// <summary>
		/// The shape operations API.
		/// </summary>
		ShapeOperationsApi,
		/// <summary>
		/// The canvas.
		/// </summary>
		Canvas,
		/// <summary>
		/// Path optimization.
		/// </summary>
		ScanPathOptimizationApi,
		/// <summary>
		/// 3D processing API.
		/// </summary>
		ThreeDProcessingApi,
		NickMarking,
		SURFACE_MARKING
	}
}
