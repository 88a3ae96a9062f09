/*
 * Holds the options that a directional optimise dialog edits: whether complex shapes are exploded,
 * a sort direction and a tolerance percentage. Sort direction and tolerance live in the base
 * class's property store, while ExplodeComplexShapes is a plain field whose setter raises no
 * change notification.
 */
using Ixtador.Framework.Algorithms;
using ScanMasterDesigner.Framework.Wpf;

namespace ScanMaster.CadForms
{
	internal class DirectionalOptimizeVM : PropertyStoreViewModelBase
	{
		private bool explodeComplexShapes;

		public bool ExplodeComplexShapes
		{
			get
			{
				return explodeComplexShapes;
			}
			set
			{
				explodeComplexShapes = value;
			}
		}

		public SortDirection SortDirection
		{
			get
			{
				return GetFromStore(() => SortDirection);
			}
			set
			{
				SetToStore(() => SortDirection, value);
			}
		}

		public float TolerancePercentage
		{
			get
			{
				return GetFromStore(() => TolerancePercentage);
			}
			set
			{
				SetToStore(() => TolerancePercentage, value);
			}
		}

		public DirectionalOptimizeVM(bool explodeComplexShapes)
		{
			ExplodeComplexShapes = explodeComplexShapes;
			SortDirection = SortDirection.None;
			TolerancePercentage = 5f;
			RaisePropertyChanged(() => SortDirection);
			RaisePropertyChanged(() => TolerancePercentage);
		}
	}
}
