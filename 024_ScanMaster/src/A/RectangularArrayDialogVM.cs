/*
 * Holds the state of a rectangular array dialog in a RectangularArrayPageVM child and exposes it
 * through read-only getters that are read once the dialog closes. Initialize copies counts,
 * offsets, angle and both scan directions from an IxtadorRectangularArray into that child.
 * ShowFormModal builds the FEK window, stores it in the field A that CloseForm later closes, and
 * maps its result to OK or Cancel. Every member passes any exception to QPK and rethrows it.
 */
using System;
using System.Linq.Expressions;
using System.Windows;
using System.Windows.Forms;
using Ixtador.Forms.Cad;
using Ixtador.Forms.Cad.Dialog;
using Ixtador.Framework.Shapes;
using ScanMasterDesigner.Framework.Wpf;

namespace A;

/// <summary>
/// Dialog view model for a rectangular array: counts, offsets, angle and scan order are held in the
/// RectangularArrayPageVM child and exposed read-only here, and the edited values are read back through those getters
/// once the dialog closes.
/// </summary>
internal class RectangularArrayDialogVM : PropertyStoreViewModelBase, IRectangularArrayEditingDialog, ICanvasDialog, ICommittableArrayDialog
{
	/// <summary>
	/// Null until ShowFormModal assigns it, so CloseForm called before that throws
	/// NullReferenceException inside its try and is reported like any other failure.
	/// </summary>
	private FEK A;

	public RectangularArrayPageVM RectangularArrayVM
	{
		get
		{
			try
			{
				// The lambda names the property, and its value is read from the base class store
				// rather than from a field.
				return GetFromStore(() => RectangularArrayVM);
			}
			catch (Exception x)
			{
				QPK.A(x, this);
				// A bare throw rethrows the same exception, so callers still see the original
				// stack trace after QPK.A has been given it.
				throw;
			}
		}
		set
		{
			try
			{
				SetToStore(() => RectangularArrayVM, value);
			}
			catch (Exception x)
			{
				QPK.D(x, this, value);
				throw;
			}
		}
	}

	public bool CanCommitChanges
	{
		get
		{
			try
			{
				return GetFromStore(() => CanCommitChanges);
			}
			catch (Exception x)
			{
				QPK.A(x, this);
				throw;
			}
		}
		set
		{
			try
			{
				SetToStore(() => CanCommitChanges, value);
			}
			catch (Exception x)
			{
				QPK.D(x, this, value);
				throw;
			}
		}
	}

	/// <summary>
	/// Brings an angle into the range 0 up to but not including 360 using decimal arithmetic: -30
	/// becomes 330 after one addition, and 720 drops to 360 after one subtraction.
	/// </summary>
	private static float WE(float A)
	{
		decimal value = default(decimal);
		try
		{
			value = (decimal)A;
			while (value < new decimal(0, 0, 0, isNegative: false, 1))
			{
				value += new decimal(360, 0, 0, isNegative: false, 0);
			}
			while (value > new decimal(360, 0, 0, isNegative: false, 0))
			{
				value -= new decimal(360, 0, 0, isNegative: false, 0);
			}
			// Needed because the second loop stops at exactly 360; the remainder turns 360 into 0.
			value %= new decimal(360, 0, 0, isNegative: false, 0);
			return (float)value;
		}
		catch (Exception x)
		{
			QPK.D(x, A, value);
			throw;
		}
	}

	public float ArrayAngle
	{
		get
		{
			try
			{
				// Reads the angle straight from the page view model on every call, so it reflects
				// edits made since Initialize.
				return RectangularArrayVM.RectArrayAngle * 360f / 360f;
			}
			catch (Exception x)
			{
				QPK.A(x, this);
				throw;
			}
		}
	}

	public RectangularArrayDialogVM(IScanProjectContext A)
	{
		// The RectangularArrayPageVM instance is created once per dialog and receives this view model as its owner.
		RectangularArrayVM = new RectangularArrayPageVM(A, includeNonCompactCountTypes: true, this);
	}

	public void CloseForm()
	{
		try
		{
			this.A.Close();
		}
		catch (Exception x)
		{
			QPK.A(x, this);
			throw;
		}
	}

	public int ColumnCount
	{
		get
		{
			try
			{
				return RectangularArrayVM.RectArrayColumnCount;
			}
			catch (Exception x)
			{
				QPK.A(x, this);
				throw;
			}
		}
	}

	public float ColumnOffset
	{
		get
		{
			try
			{
				return RectangularArrayVM.RectArrayColumnOffset;
			}
			catch (Exception x)
			{
				QPK.A(x, this);
				throw;
			}
		}
	}

	public void Initialize(IxtadorRectangularArray array, IActionReceiver actReceiver)
	{
		try
		{
			RectangularArrayVM.RectArrayRowCount = array.RowCount;
			RectangularArrayVM.RectArrayColumnCount = array.ColumnCount;
			RectangularArrayVM.RectArrayRowOffset = array.RowOffset;
			RectangularArrayVM.RectArrayColumnOffset = array.ColumnOffset;
			// The angle is computed in double and then narrowed back to float for the page view
			// model.
			RectangularArrayVM.RectArrayAngle = (float)(array.ArrayAngle * 360f / 360.0);
			// Both directions are passed in one call, so the page view model receives them as a
			// pair.
			RectangularArrayVM.WE(array.ArrayScanDirection, array.CellScanDirection);
		}
		catch (Exception x)
		{
			QPK.B(x, this, array, actReceiver);
			throw;
		}
	}

	/// <summary>
	/// Both direction getters ask RectangularArrayPageVM for the pair and return one half of it.
	/// </summary>
	public RectangularArrayCellScanningDirection RectangularArrayCellScanningDirection
	{
		get
		{
			RectangularArrayScanningDirection arrayScanningDirection = default(RectangularArrayScanningDirection);
			RectangularArrayCellScanningDirection cellScanningDirection = default(RectangularArrayCellScanningDirection);
			try
			{
				// Both out values are filled even though only the cell direction is returned; the
				// sibling getter makes the same call for the other half.
				RectangularArrayVM.WE(out arrayScanningDirection, out cellScanningDirection);
				return cellScanningDirection;
			}
			catch (Exception x)
			{
				QPK.B(x, this, arrayScanningDirection, cellScanningDirection);
				throw;
			}
		}
	}

	public RectangularArrayScanningDirection RectangularArrayScanningDirection
	{
		get
		{
			RectangularArrayScanningDirection arrayScanningDirection = default(RectangularArrayScanningDirection);
			RectangularArrayCellScanningDirection cellScanningDirection = default(RectangularArrayCellScanningDirection);
			try
			{
				RectangularArrayVM.WE(out arrayScanningDirection, out cellScanningDirection);
				return arrayScanningDirection;
			}
			catch (Exception x)
			{
				QPK.B(x, this, arrayScanningDirection, cellScanningDirection);
				throw;
			}
		}
	}

	public int RowCount
	{
		get
		{
			try
			{
				return RectangularArrayVM.RectArrayRowCount;
			}
			catch (Exception x)
			{
				QPK.A(x, this);
				throw;
			}
		}
	}

	public float RowOffset
	{
		get
		{
			try
			{
				return RectangularArrayVM.RectArrayRowOffset;
			}
			catch (Exception x)
			{
				QPK.A(x, this);
				throw;
			}
		}
	}

	public DialogResult ShowFormModal()
	{
		bool? num = null;
		try
		{
			A = new FEK(this);
			// Stored in A first so CloseForm can reach the same window while it is showing.
			num = WindowHelper.ShowDialog(A);
			// If ShowDialog returns null, num.Value throws InvalidOperationException, which
			// reaches the catch and is reported with num.
			if (num.Value)
			{
				return DialogResult.OK;
			}
			// Any false result, including closing the window without confirming, maps to Cancel.
			return DialogResult.Cancel;
		}
		catch (Exception x)
		{
			QPK.D(x, this, num);
			throw;
		}
	}

	public CanvasDialogType DialogType
	{
		get
		{
			try
			{
				return CanvasDialogType.Modeless;
			}
			catch (Exception x)
			{
				QPK.A(x, this);
				throw;
			}
		}
	}
}
