/*
 * Lets a user edit a polar array through a dialog. Initialize copies the array's center, item
 * count, spacing and rotation into the PolarArrayVM object, measures the boundary of the array's
 * basic shapes, and marks whichever of nine boundary points matches the array's base point.
 * ShowFormModal then opens a PolarArrayEditingDialog bound to this object and turns its result
 * into a DialogResult. Afterwards the read-only properties return the edited values, and
 * GetBasePoint turns the marked point back into coordinates. Initialize must run before the base
 * point properties are read, because it sets the boundary and polarArrayShape fields that they
 * use.
 */
using Ixtador.Forms.Cad;
using Ixtador.Forms.Cad.Dialog;
using Ixtador.Framework.Shapes;
using Ixtador.Framework.Util;
using ScanMaster.PropertyViewer;
using ScanMasterDesigner.Framework;
using ScanMasterDesigner.Framework.Wpf;
using System;
using System.Collections.Generic;
using System.Linq.Expressions;
using System.Windows.Forms;

namespace A
{
	internal class PolarArrayEditingDialogViewModel : PropertyStoreViewModelBase, IPolarArrayEditingDialog, ICanvasDialog, ICommittableArrayDialog
	{
		/// <summary>
		/// Basic shapes of the array being edited; Initialize uses them to compute boundary.
		/// </summary>
		private IList<IxtadorShape> shapeList;

		/// <summary>
		/// Bounding rectangle of shapeList, filled by ShapeUtil.Boundary in Initialize; the nine
		/// selectable base points lie on it.
		/// </summary>
		private IxtadorRectangle boundary;

		/// <summary>
		/// The array passed to Initialize; its ShapeListBasePoint is used when none of the nine
		/// boundary points is marked.
		/// </summary>
		private IxtadorPolarArray polarArrayShape;

		/// <summary>
		/// Holds the editable dialog state, kept in the base class property store and not in a
		/// field. The store is keyed by an expression that names this property's getter.
		/// </summary>
		public CEK PolarArrayVM
		{
			get
			{
				CEK fromStore;
				try
				{
					// The lambda built here is the store key; it must name get_PolarArrayVM so
					// that the getter and the setter use the same entry.
					fromStore = base.GetFromStore<CEK>(Expression.Lambda<Func<CEK>>((Expression)Expression.Property((Expression)Expression.Constant(this, typeof(PolarArrayEditingDialogViewModel)), typeof(PolarArrayEditingDialogViewModel).GetMethod("get_PolarArrayVM", new Type[0])), new ParameterExpression[0]));
				}
				catch (Exception exception)
				{
					// Passes the exception to QPK.A with this object, then rethrows so callers
					// still receive it; every other catch block follows this pattern.
					QPK.A(exception, this);
					throw;
				}
				return fromStore;
			}
			set
			{
				try
				{
					base.SetToStore<CEK>(Expression.Lambda<Func<CEK>>((Expression)Expression.Property((Expression)Expression.Constant(this, typeof(PolarArrayEditingDialogViewModel)), typeof(PolarArrayEditingDialogViewModel).GetMethod("get_PolarArrayVM", new Type[0])), new ParameterExpression[0]), value);
				}
				catch (Exception exception1)
				{
					QPK.D(exception1, this, value);
					throw;
				}
			}
		}

		/// <summary>
		/// Kept in the same expression-keyed store as PolarArrayVM.
		/// </summary>
		public bool CanCommitChanges
		{
			get
			{
				bool fromStore;
				try
				{
					fromStore = base.GetFromStore<bool>(Expression.Lambda<Func<bool>>((Expression)Expression.Property((Expression)Expression.Constant(this, typeof(PolarArrayEditingDialogViewModel)), typeof(PolarArrayEditingDialogViewModel).GetMethod("get_CanCommitChanges", new Type[0])), new ParameterExpression[0]));
				}
				catch (Exception exception)
				{
					QPK.A(exception, this);
					throw;
				}
				return fromStore;
			}
			set
			{
				try
				{
					base.SetToStore<bool>(Expression.Lambda<Func<bool>>((Expression)Expression.Property((Expression)Expression.Constant(this, typeof(PolarArrayEditingDialogViewModel)), typeof(PolarArrayEditingDialogViewModel).GetMethod("get_CanCommitChanges", new Type[0])), new ParameterExpression[0]), value);
				}
				catch (Exception exception1)
				{
					QPK.D(exception1, this, value);
					throw;
				}
			}
		}

		public PolarArrayEditingDialogViewModel(IScanProjectContext owner)
		{
			// The store entry for PolarArrayVM is created here, so it exists before Initialize or
			// any getter reads it.
			this.PolarArrayVM = new CEK(owner, true, this);
		}

		/// <summary>
		/// Returns the spacing between items, derived from the dialog fields according to which
		/// value is locked.
		/// </summary>
		public float AngleBetweenItems
		{
			get
			{
				float polarArrayAngleBetweenItem;
				try
				{
					// When the spacing itself is locked, the entered spacing is returned as it is.
					if (this.PolarArrayVM.LockState == PolarArrayItemState.LockAngleBetweenItems)
					{
						polarArrayAngleBetweenItem = this.PolarArrayVM.PolarArrayAngleBetweenItems * 1f;
					}
					else if (this.PolarArrayVM.PolarArrayTotlaAngleToFill == 360f || this.PolarArrayVM.PolarArrayNumberOfItems == 1)
					{
						// A full circle closes on itself, so n items make n gaps: 360 with 6 items
						// gives 60. This branch also handles 1 item, which would otherwise divide
						// by zero in the next branch.
						polarArrayAngleBetweenItem = this.PolarArrayVM.PolarArrayTotlaAngleToFill / (float)this.PolarArrayVM.PolarArrayNumberOfItems * 1f;
					}
					else
					{
						// A partial arc has items at both ends, so n items make n - 1 gaps: 180
						// with 5 items gives 180 / 4 = 45.
						polarArrayAngleBetweenItem = this.PolarArrayVM.PolarArrayTotlaAngleToFill / (float)(this.PolarArrayVM.PolarArrayNumberOfItems - 1) * 1f;
					}
				}
				catch (Exception exception)
				{
					QPK.A(exception, this);
					throw;
				}
				return polarArrayAngleBetweenItem;
			}
		}

		public float BasePointX
		{
			get
			{
				try
				{
					return this.GetBasePoint().X;
				}
				catch (Exception exception)
				{
					QPK.A(exception, this);
					throw;
				}
			}
		}

		public float BasePointY
		{
			get
			{
				try
				{
					return this.GetBasePoint().Y;
				}
				catch (Exception exception)
				{
					QPK.A(exception, this);
					throw;
				}
			}
		}

		public float CenterX
		{
			get
			{
				try
				{
					return this.PolarArrayVM.PolarArrayCenterX;
				}
				catch (Exception exception)
				{
					QPK.A(exception, this);
					throw;
				}
			}
		}

		public float CenterY
		{
			get
			{
				try
				{
					return this.PolarArrayVM.PolarArrayCenterY;
				}
				catch (Exception exception)
				{
					QPK.A(exception, this);
					throw;
				}
			}
		}

		public int NumberOfItems
		{
			get
			{
				try
				{
					return this.PolarArrayVM.PolarArrayNumberOfItems;
				}
				catch (Exception exception)
				{
					QPK.A(exception, this);
					throw;
				}
			}
		}

		public bool RotateEachItem
		{
			get
			{
				try
				{
					return this.PolarArrayVM.IsRotateEachItem;
				}
				catch (Exception exception)
				{
					QPK.A(exception, this);
					throw;
				}
			}
		}

		/// <summary>
		/// Turns the marked base point into coordinates on boundary. The top row uses
		/// UpperRightPoint.Y, the bottom row uses LowerLeftPoint.Y, and the middle row uses
		/// Center.Y.
		/// </summary>
		private IxtadorPoint GetBasePoint()
		{
			IxtadorPoint ixtadorPoint = null;
			try
			{
				ixtadorPoint = null;
				if (this.PolarArrayVM.IsTopLeftBasePointSelected)
				{
					ixtadorPoint = new IxtadorPoint(this.boundary.LowerLeftPoint.X, this.boundary.UpperRightPoint.Y);
				}
				else if (this.PolarArrayVM.IsTopCenterBasePointSelected)
				{
					ixtadorPoint = new IxtadorPoint(this.boundary.Center.X, this.boundary.UpperRightPoint.Y);
				}
				else if (this.PolarArrayVM.IsTopRightBasePointSelected)
				{
					ixtadorPoint = new IxtadorPoint(this.boundary.UpperRightPoint.X, this.boundary.UpperRightPoint.Y);
				}
				else if (this.PolarArrayVM.IsMiddleLeftBasePointSelected)
				{
					ixtadorPoint = new IxtadorPoint(this.boundary.LowerLeftPoint.X, this.boundary.Center.Y);
				}
				else if (this.PolarArrayVM.IsMiddleCenterBasePointSelected)
				{
					// Returns the boundary's own Center instance, not a new point.
					ixtadorPoint = this.boundary.Center;
				}
				else if (this.PolarArrayVM.IsMiddleRightBasePointSelected)
				{
					ixtadorPoint = new IxtadorPoint(this.boundary.UpperRightPoint.X, this.boundary.Center.Y);
				}
				else if (this.PolarArrayVM.IsBottomLeftBasePointSelected)
				{
					ixtadorPoint = new IxtadorPoint(this.boundary.LowerLeftPoint.X, this.boundary.LowerLeftPoint.Y);
				}
				else if (this.PolarArrayVM.IsBottomCenterBasePointSelected)
				{
					ixtadorPoint = new IxtadorPoint(this.boundary.Center.X, this.boundary.LowerLeftPoint.Y);
				}
				else if (!this.PolarArrayVM.IsBottomRightBasePointSelected)
				{
					ixtadorPoint = this.polarArrayShape.ShapeListBasePoint;
				}
				else
				{
					ixtadorPoint = new IxtadorPoint(this.boundary.UpperRightPoint.X, this.boundary.LowerLeftPoint.Y);
				}
			}
			catch (Exception exception)
			{
				QPK.D(exception, this, ixtadorPoint);
				throw;
			}
			return ixtadorPoint;
		}

		/// <summary>
		/// Marks the boundary point that matches the array's current base point. Points are tried
		/// from the bottom row up, and left to right within each row. If none matches, no flag is
		/// set.
		/// </summary>
		private void SelectBasePoint()
		{
			float lowerLeftPoint = 0f;
			float single = 0f;
			float upperRightPoint = 0f;
			float upperRightPoint1 = 0f;
			float width = 0f;
			try
			{
				lowerLeftPoint = this.boundary.LowerLeftPoint.X;
				single = this.boundary.LowerLeftPoint.Y;
				upperRightPoint = this.boundary.UpperRightPoint.X;
				upperRightPoint1 = this.boundary.UpperRightPoint.Y;
				// The tolerance is 0.1% of the larger side: a 200 x 50 boundary gives 0.2.
				width = (this.boundary.Width > this.boundary.Height ? this.boundary.Width * 0.001f : this.boundary.Height * 0.001f);
				// Bottom-left is tried first; each nested test runs only when every earlier point
				// has failed.
				if (!PolarArrayEditingDialogViewModel.IsAtPoint(this.polarArrayShape.ShapeListBasePoint, lowerLeftPoint, single, width))
				{
					if (!PolarArrayEditingDialogViewModel.IsAtPoint(this.polarArrayShape.ShapeListBasePoint, (lowerLeftPoint + upperRightPoint) / 2f, single, width))
					{
						if (!PolarArrayEditingDialogViewModel.IsAtPoint(this.polarArrayShape.ShapeListBasePoint, upperRightPoint, single, width))
						{
							if (!PolarArrayEditingDialogViewModel.IsAtPoint(this.polarArrayShape.ShapeListBasePoint, lowerLeftPoint, (single + upperRightPoint1) / 2f, width))
							{
								if (!PolarArrayEditingDialogViewModel.IsAtPoint(this.polarArrayShape.ShapeListBasePoint, (lowerLeftPoint + upperRightPoint) / 2f, (single + upperRightPoint1) / 2f, width))
								{
									if (!PolarArrayEditingDialogViewModel.IsAtPoint(this.polarArrayShape.ShapeListBasePoint, upperRightPoint, (single + upperRightPoint1) / 2f, width))
									{
										if (!PolarArrayEditingDialogViewModel.IsAtPoint(this.polarArrayShape.ShapeListBasePoint, lowerLeftPoint, upperRightPoint1, width))
										{
											if (!PolarArrayEditingDialogViewModel.IsAtPoint(this.polarArrayShape.ShapeListBasePoint, (lowerLeftPoint + upperRightPoint) / 2f, upperRightPoint1, width))
											{
												// If top-right also fails, nothing is marked, and
												// GetBasePoint then falls back to
												// ShapeListBasePoint.
												if (PolarArrayEditingDialogViewModel.IsAtPoint(this.polarArrayShape.ShapeListBasePoint, upperRightPoint, upperRightPoint1, width))
												{
													this.PolarArrayVM.IsTopRightBasePointSelected = true;
												}
											}
											else
											{
												this.PolarArrayVM.IsTopCenterBasePointSelected = true;
											}
										}
										else
										{
											this.PolarArrayVM.IsTopLeftBasePointSelected = true;
										}
									}
									else
									{
										this.PolarArrayVM.IsMiddleRightBasePointSelected = true;
									}
								}
								else
								{
									this.PolarArrayVM.IsMiddleCenterBasePointSelected = true;
								}
							}
							else
							{
								this.PolarArrayVM.IsMiddleLeftBasePointSelected = true;
							}
						}
						else
						{
							this.PolarArrayVM.IsBottomRightBasePointSelected = true;
						}
					}
					else
					{
						this.PolarArrayVM.IsBottomCenterBasePointSelected = true;
					}
				}
				else
				{
					this.PolarArrayVM.IsBottomLeftBasePointSelected = true;
				}
			}
			catch (Exception exception)
			{
				QPK.F(exception, this, lowerLeftPoint, single, upperRightPoint, upperRightPoint1, width);
				throw;
			}
		}

		/// <summary>
		/// True only when both X and Y are within tolerance of the target, each compared with
		/// MathUtil.FloatEq.
		/// </summary>
		private static bool IsAtPoint(IxtadorPoint point, float x, float y, float tolerance)
		{
			bool flag;
			try
			{
				if ((!MathUtil.FloatEq(point.X, x, tolerance) ? false : MathUtil.FloatEq(point.Y, y, tolerance)))
				{
					flag = true;
					return flag;
				}
			}
			catch (Exception exception)
			{
				QPK.E(exception, point, x, y, tolerance);
				throw;
			}
			return false;
		}

		/// <summary>
		/// Set by ShowFormModal; CloseForm needs ShowFormModal to have run first.
		/// </summary>
		private PolarArrayEditingDialog dialog;

		public void CloseForm()
		{
			try
			{
				this.dialog.Close();
			}
			catch (Exception exception)
			{
				QPK.A(exception, this);
				throw;
			}
		}

		/// <summary>
		/// Loads the dialog fields from an existing polar array, then marks the matching base
		/// point.
		/// </summary>
		public void Initialize(IActionReceiver actReceiver, IxtadorPolarArray polarArray)
		{
			float totalAngleToFill = 0f;
			try
			{
				this.shapeList = polarArray.BasicShapeList;
				this.boundary = new IxtadorRectangle();
				// Fills boundary with the extent of shapeList; SelectBasePoint and GetBasePoint
				// depend on it.
				bool flag = ShapeUtil.Boundary(this.shapeList, this.boundary);
				this.polarArrayShape = polarArray;
				this.PolarArrayVM.UpdateFields = true;
				this.PolarArrayVM.PolarArrayCenterX = polarArray.Center.X;
				this.PolarArrayVM.PolarArrayCenterY = polarArray.Center.Y;
				// First assumes a full circle of n times the spacing. Six items at 60 gives 360,
				// which is kept.
				totalAngleToFill = (float)polarArray.NumberOfItems * (polarArray.AngleBetweenItems * 1f / 1f);
				if (polarArray.NumberOfItems != 0)
				{
					// Any total other than 360 is taken as a partial arc and recomputed with n - 1
					// gaps: five items at 45 give 225 at first, then 4 * 45 = 180. With zero items
					// the total stays 0.
					if (totalAngleToFill != 360f)
					{
						totalAngleToFill = (float)((polarArray.NumberOfItems - 1) * (polarArray.AngleBetweenItems * 1f / 1f));
					}
				}
				this.PolarArrayVM.PolarArrayNumberOfItems = polarArray.NumberOfItems;
				this.PolarArrayVM.PolarArrayTotlaAngleToFill = totalAngleToFill;
				this.PolarArrayVM.PolarArrayAngleBetweenItems = polarArray.AngleBetweenItems * 1f / 1f;
				this.PolarArrayVM.IsRotateEachItem = polarArray.RotateEachItem;
				this.PolarArrayVM.UpdateFields = true;
				// Runs last, after boundary and polarArrayShape have been set, because it reads
				// both.
				this.SelectBasePoint();
			}
			catch (Exception exception)
			{
				QPK.E(exception, this, actReceiver, polarArray, totalAngleToFill);
				throw;
			}
		}

		/// <summary>
		/// Shows the dialog modally, with this object as its data context, and waits for it to
		/// close.
		/// </summary>
		public DialogResult ShowFormModal()
		{
			bool? nullable = null;
			bool value;
			DialogResult dialogResult;
			try
			{
				this.dialog = new PolarArrayEditingDialog(this);
				nullable = WindowHelper.ShowDialog(this.dialog);
				value = nullable.Value;
				// A true dialog result maps to OK and false maps to Cancel.
				dialogResult = (value ? DialogResult.OK : DialogResult.Cancel);
			}
			catch (Exception exception)
			{
				QPK.D(exception, this, nullable);
				throw;
			}
			return dialogResult;
		}

		public CanvasDialogType DialogType
		{
			get
			{
				try
				{
					// Always returns the enum's default (zero) value.
					return default(CanvasDialogType);
				}
				catch (Exception exception)
				{
					QPK.A(exception, this);
					throw;
				}
			}
		}
	}
}
