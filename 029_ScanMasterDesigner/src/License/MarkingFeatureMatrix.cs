/*
 * Groups the licensing feature flags into nine category matrices, which the constructor creates
 * once. Eight of them are exposed as read-only properties. GetAllFeatures flattens every category
 * into one list by reading, through reflection, each public FeatureInfo property of each
 * sub-matrix.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using ScanMasterDesigner.License;

namespace ScanMasterDesigner.License
{
	public class MarkingFeatureMatrix
	{
		private StandardFeatureMatrix _standard;
		private ViewFeatureMatrix _view;
		private ArrangeFeatureMatrix _arrange;
		private CanvasOperationsFeatureMatrix _canvasOperations;
		private HatchFeatureMatrix _hatch;
		private ImportExportFeatureMatrix _importExport;
		private ShapesFeatureMatrix _shapes;
		private SnapFeatureMatrix _snap;
		private MeasureToolsFeatureMatrix _measureTools;

		/// <summary>
		/// Internal, so only this assembly creates it; all fields are assigned here and nowhere
		/// else, so they stay non-null.
		/// </summary>
		internal MarkingFeatureMatrix()
		{
			_standard = new StandardFeatureMatrix();
			_view = new ViewFeatureMatrix();
			_arrange = new ArrangeFeatureMatrix();
			_canvasOperations = new CanvasOperationsFeatureMatrix();
			_hatch = new HatchFeatureMatrix();
			_importExport = new ImportExportFeatureMatrix();
			_shapes = new ShapesFeatureMatrix();
			_snap = new SnapFeatureMatrix();
			_measureTools = new MeasureToolsFeatureMatrix();
		}

		public StandardFeatureMatrix Standard
		{
			get { return _standard; }
		}

		public ViewFeatureMatrix View
		{
			get { return _view; }
		}

		public ArrangeFeatureMatrix Arrange
		{
			get { return _arrange; }
		}

		public CanvasOperationsFeatureMatrix CanvasOperations
		{
			get { return _canvasOperations; }
		}

		public HatchFeatureMatrix Hatch
		{
			get { return _hatch; }
		}

		public ImportExportFeatureMatrix ImportExport
		{
			get { return _importExport; }
		}

		public ShapesFeatureMatrix Shapes
		{
			get { return _shapes; }
		}

		public MeasureToolsFeatureMatrix MeasureTools
		{
			get { return _measureTools; }
		}

		/// <summary>
		/// Appends every public instance property of obj whose type is exactly FeatureInfo, matched
		/// by full type name, so properties declared as a subclass or base type are skipped. A
		/// property holding null adds a null entry.
		/// </summary>
		private static void CollectFeatureInfo(Object obj, List<FeatureInfo> list)
		{
			PropertyInfo[] infos = obj.GetType().GetProperties(BindingFlags.GetProperty | BindingFlags.Instance | BindingFlags.Public);
			string featureInfoTypeName = typeof(FeatureInfo).FullName;
			foreach(PropertyInfo info in infos)
			{
				if (info.PropertyType.FullName == featureInfoTypeName)
				{
					FeatureInfo featureInfo = info.GetValue(obj, null) as FeatureInfo;
					list.Add(featureInfo);
				}
			}
		}

		/// <summary>
		/// Categories come in the order of the calls below, and within each one in reflection
		/// order, which the runtime does not promise to be declaration order. _snap has no public
		/// property and is reached only here.
		/// </summary>
		public ICollection<FeatureInfo> GetAllFeatures()
		{
			List<FeatureInfo> list = new List<FeatureInfo>();

			CollectFeatureInfo(_standard, list);
			CollectFeatureInfo(_view, list);
			CollectFeatureInfo(_arrange, list);
			CollectFeatureInfo(_canvasOperations, list);
			CollectFeatureInfo(_hatch, list);
			CollectFeatureInfo(_importExport, list);
			CollectFeatureInfo(_shapes, list);
			CollectFeatureInfo(_snap, list);
			CollectFeatureInfo(_measureTools, list);

			return list;
		}
	}
}
