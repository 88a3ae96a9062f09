/*
 * Backs a modal dialog that edits the number of sides for a symmetric polyline and hands it to the
 * canvas through NumberOfSides. Initialize must run before the dialog is used: it seeds NoOfSides,
 * creates the ErrorContainer and subscribes to its changes so CanCommitChanges follows whether a
 * validation error is present.
 */
using System.Windows.Forms;
using Ixtador.Forms;
using Ixtador.Forms.Cad;
using Ixtador.Forms.Cad.Dialog;
using Ixtador.Forms.Wpf.Controls;
using ScanMasterDesigner.Framework.Wpf;

namespace ScanMaster.CadForms
{
	public class SymmetricPolylineNoOfSidesVM : PropertyStoreViewModelBase, ISymmetricPolylineNoOfSides, ICanvasDialog
	{
		private SymmetricPolylineNoOfSidesView polylineForm;

		public static int MinNoOfSides => Const.MinNoOfSides;

		public static int MaxNoOfSides => Const.MaxNoOfSides;

		public int NoOfSides
		{
			get
			{
				return GetFromStore(() => NoOfSides);
			}
			set
			{
				SetToStore(() => NoOfSides, value);
			}
		}

		public ErrorContainer ErrorContainer
		{
			get
			{
				return GetFromStore(() => ErrorContainer);
			}
			set
			{
				SetToStore(() => ErrorContainer, value);
			}
		}

		public bool CanCommitChanges
		{
			get
			{
				return GetFromStore(() => CanCommitChanges);
			}
			set
			{
				// The assigned value is ignored, and the stored flag is the negation of
				// ErrorContainer.HasError, so this setter throws a NullReferenceException if it
				// runs before Initialize has created ErrorContainer.
				SetToStore(() => CanCommitChanges, ErrorContainer.HasError ? false : true);
			}
		}

		public int NumberOfSides => this.NoOfSides;

		/// <summary>
		/// A new view is created on each call and kept, so that CloseForm can close it.
		/// </summary>
		public DialogResult ShowFormModal()
		{
			polylineForm = new SymmetricPolylineNoOfSidesView();
			polylineForm.DataContext = this;
			bool? num = WindowHelper.ShowDialog(polylineForm);
			if (num == true)
			{
				return DialogResult.OK;
			}
			return DialogResult.Cancel;
		}

		public void CloseForm()
		{
			if (polylineForm != null)
			{
				polylineForm.Close();
			}
		}

		public void Initialize(IActionReceiver actReceiver, int numberOfSides)
		{
			NoOfSides = numberOfSides;
			ErrorContainer = new ErrorContainer();
			ErrorContainer.PropertyChanged += delegate
			{
				CanCommitChanges = (ErrorContainer.HasError ? false : true);
			};
		}

		public CanvasDialogType DialogType => CanvasDialogType.SymmetricPolylineNoOfSides;
	}
}
