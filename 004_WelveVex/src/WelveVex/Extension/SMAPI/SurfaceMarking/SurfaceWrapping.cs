using System.Collections.Generic;
using WelveVex.ScanDevice;
using WelveVex.ScanDevice.Base;

namespace WelveVex.Extension.SMAPI.SurfaceMarking
{
	/// <summary>
	/// An implementation of SurfaceMarking that wraps one or more 2D models around a 3D model.
	/// </summary>
	public class SurfaceWrapping : SurfaceMarking
	{
		/// <summary>
		/// The 3D model is fixed at construction; only the 2D list can grow afterwards through
		/// Add2Dmodel.
		/// </summary>
		private readonly Model3D m3Model;
		private readonly IList<Model2D> m2Models;
		private SurfaceWrappingStyle wrappingStyle;

		/// <summary>
		/// Construct a new instance of SurfaceWrapping with a single 3D model.
		/// </summary>
		/// <param name="model3D">A 3D model</param>
		public SurfaceWrapping(Model3D model3D)
		{
			m3Model = model3D;
			m2Models = new List<Model2D>();
			wrappingStyle = SurfaceWrappingStyle.Default;
		}

		/// <summary>
		/// Construct a new instance of SurfaceWrapping with a single 3D model and one 2D model.
		/// </summary>
		/// <param name="model3D">A 3D model</param>
		/// <param name="model2D">A 2D model</param>
		public SurfaceWrapping(Model3D model3D, Model2D model2D) : this(model3D)
		{
			m2Models.Add(model2D);
			wrappingStyle = SurfaceWrappingStyle.Default;
		}

		/// <summary>
		/// Construct a new instance of SurfaceWrapping with a single 3D model and several 2D models.
		/// </summary>
		/// <param name="model3D">A 3D model</param>
		/// <param name="models2D">A collection of 2D models</param>
		public SurfaceWrapping(Model3D model3D, IEnumerable<Model2D> models2D)
			: this(model3D)
		{
			// A null collection throws here; null entries are added as they are and are not
			// filtered.
			foreach (var m2d in models2D)
			{
				m2Models.Add(m2d);
			}
			wrappingStyle = SurfaceWrappingStyle.Default;
		}

		/// <summary>
		/// The style used to wrap the 2D models over the 3D model.
		/// </summary>
		public SurfaceWrappingStyle WrappingStyle
		{
			get { return wrappingStyle; }
			set { wrappingStyle = value; }
		}

		/// <summary>
		/// Perform 2D->3D wrapping surface marking.
		/// </summary>
		/// <returns>List of new scanningLayer objects.</returns>
		/// <exception cref="WelveVex.Extension.SMAPI.License.LicenseException">Missing valid license.</exception>
		public override IList<ScanLayer> Perform()
		{
			CheckLicense();
			IList<ScanLayer> scanLayers = null;
			// A null 3D model or an empty 2D list makes Perform return null rather than an empty
			// list, so callers must check for null.
			if ((null != m3Model) && (null != m2Models) && (m2Models.Count > 0))
			{
				// A copy of the list is passed, so models added later do not change a marking
				// already in progress.
				scanLayers = WrappingSurfaceMarking.Mark(m3Model, new List<Model2D>(m2Models), wrappingStyle);
			}

			return scanLayers;
		}

		/// <summary>
		/// Add a 2D model to wrapping list.
		/// </summary>
		/// <param name="model2D">
		/// An instance of a <see cref="Model2D"/> to be wrapped over <see cref="Model3D"/>.
		/// </param>
		public void Add2Dmodel(Model2D model2D)
		{
			m2Models.Add(model2D);
		}
	}
}
