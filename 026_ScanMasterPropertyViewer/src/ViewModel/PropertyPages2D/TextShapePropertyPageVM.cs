/*
 * Exposes a text shape's location, scale, dot duration and angle as nullable floats for a property
 * page bound to the shape list. Getters read each shape through GetFloatPropertyValue. Setters run
 * a validator where one applies, then pass a per-shape writer to SetFloatPropertyValue. Only when
 * that returns true do they call SetToStore and, for values that move the reference position,
 * UpdateReferencePositionUI. X and Y are shown after applying TransformationMatrix, while Z is
 * read and written raw.
 */
using System;
using System.Collections.ObjectModel;
using Ixtador.Framework.Shapes;
using ScanMaster.PropertyViewer.ViewModel.Shapes2D;
using ScanMasterDesigner.Framework.UsersAndGroups;
using ScanMasterDesigner.Framework.Wpf;

namespace ScanMaster.PropertyViewer.ViewModel.PropertyPages2D
{
internal class TextShapePropertyPageVM : TwoDShapePropertyPageVM
{
    public TextShapePropertyPageVM(ObservableCollection<Shape2DViewModel> shapeList, IShape2DPropertyPageService service)
		: base(shapeList, service)
	{
	}

	public float? LocationX
	{
		get
		{
			return GetFloatPropertyValue(delegate(IxtadorShape s)
			{
				IxtadorText text = (IxtadorText)s;
				// Stored Z is left out of the point, so the matrix acts on X and Y only and the
				// result is where the text sits after its transform.
				IxtadorPoint point = new IxtadorPoint(text.Location.X, text.Location.Y);
				point.Transform(text.TransformationMatrix);
				return point.X;
			});
		}
		set
		{
			// A null value is ignored, so nothing is validated, written or stored.
			if (value.HasValue)
			{
				if (ValidateLocationProperty(value.Value) && SetFloatPropertyValue(delegate(IxtadorShape s, float v)
				{
					IxtadorText text = (IxtadorText)s;
					IxtadorPointReadOnly location = text.Location;
					IxtadorPoint current = new IxtadorPoint(location.X, location.Y);
					current.Transform(text.TransformationMatrix);
					IxtadorPoint point = new IxtadorPoint(v, current.Y);
					// The edited X is paired with the current transformed Y and mapped back through
					// the inverse matrix so the stored location matches the value the user typed in
					// transformed space; stored Z is preserved.
					point.Transform(text.InverseTransformationMatrix);
					text.SetLocation(new IxtadorPoint(point.X, point.Y, location.Z));
				}, value.Value))
				{
					// The store and the reference-position UI are touched only when validation
					// passes and SetFloatPropertyValue reports success.
					SetToStore(() => LocationX, value);
					UpdateReferencePositionUI();
				}
			}
		}
	}

	public float? LocationY
	{
		get
		{
			return GetFloatPropertyValue(delegate(IxtadorShape s)
			{
				IxtadorText text = (IxtadorText)s;
				IxtadorPoint point = new IxtadorPoint(text.Location.X, text.Location.Y);
				point.Transform(text.TransformationMatrix);
				return point.Y;
			});
		}
		set
		{
			if (value.HasValue)
			{
				if (ValidateLocationProperty(value.Value) && SetFloatPropertyValue(delegate(IxtadorShape s, float v)
				{
					IxtadorText text = (IxtadorText)s;
					IxtadorPointReadOnly location = text.Location;
					IxtadorPoint current = new IxtadorPoint(location.X, location.Y);
					current.Transform(text.TransformationMatrix);
					IxtadorPoint point = new IxtadorPoint(current.X, v);
					// Mirrors LocationX: the edited Y is paired with the current transformed X and
					// mapped back through the inverse matrix; stored Z is preserved.
					point.Transform(text.InverseTransformationMatrix);
					text.SetLocation(new IxtadorPoint(point.X, point.Y, location.Z));
				}, value.Value))
				{
					SetToStore(() => LocationY, value);
					UpdateReferencePositionUI();
				}
			}
		}
	}

	public float? LocationZ
	{
		get
		{
			// Z bypasses the transformation matrix and comes straight from Location.
			return GetFloatPropertyValue((IxtadorShape s) => ((IxtadorText)s).Location.Z);
		}
		set
		{
			if (value.HasValue)
			{
				if (ValidateLocationProperty(value.Value) && SetFloatPropertyValue(delegate(IxtadorShape s, float v)
				{
					IxtadorText text = (IxtadorText)s;
					IxtadorPointReadOnly location = text.Location;
					// Only Z changes here, and stored X and Y are copied back unchanged, which is
					// why no reference-position refresh follows.
					text.SetLocation(new IxtadorPoint(location.X, location.Y, v));
				}, value.Value))
				{
					SetToStore(() => LocationZ, value);
				}
			}
		}
	}

	public float? ScaleX
	{
		get
		{
			return GetFloatPropertyValue((IxtadorShape s) => ((IxtadorText)s).ScaleX);
		}
		set
		{
			if (value.HasValue)
			{
				if (SetFloatPropertyValue(delegate(IxtadorShape s, float val)
				{
					((IxtadorText)s).ScaleX = val;
					// ScaleFactorN8 runs after each shape's scale is written. It does nothing in
					// this class and is virtual for subclasses.
					ScaleFactorN8();
				}, value.Value))
				{
					SetToStore(() => ScaleX, value);
					UpdateReferencePositionUI();
				}
			}
		}
	}

	public float? ScaleY
	{
		get
		{
			return GetFloatPropertyValue((IxtadorShape s) => ((IxtadorText)s).ScaleY);
		}
		set
		{
			if (value.HasValue)
			{
				if (SetFloatPropertyValue(delegate(IxtadorShape s, float val)
				{
					((IxtadorText)s).ScaleY = val;
					ScaleFactorN8();
				}, value.Value))
				{
					SetToStore(() => ScaleY, value);
					UpdateReferencePositionUI();
				}
			}
		}
	}

	public float? DotDuration
	{
		get
		{
			// Dot duration is kept as an int in the shape's Extender under DotDurationMSName and
			// surfaced as a float.
			return GetFloatPropertyValue((IxtadorShape s) => ((IxtadorText)s).Extender.GetProperty<int>(TwoDShapePropertyPageVM.DotDurationMSName));
		}
		set
		{
			if (value.HasValue)
			{
				// The (int) cast truncates toward zero, so 2.9 is stored as 2.
				if (SetFloatPropertyValue(delegate(IxtadorShape s, float val)
				{
					((IxtadorText)s).Extender.SetProperty(TwoDShapePropertyPageVM.DotDurationMSName, (int)val);
				}, (float)value.Value))
				{
					SetToStore(() => DotDuration, value);
				}
			}
		}
	}

	public float? TextAngle
	{
		get
		{
			// TextAngle is stored in radians and shown in degrees. π/2 gives 90, and 2.5π gives
			// 450 % 360 = 90. The C# remainder keeps the sign, so −π/2 shows as −90.
			return GetFloatPropertyValue((IxtadorShape s) => (float)(((IxtadorText)s).TextAngle * 180.0 / Math.PI) % 360f);
		}
		set
		{
			if (value.HasValue)
			{
				if (ValidateAngleProperty(value.Value) && SetFloatPropertyValue(delegate(IxtadorShape s, float v)
				{
					// Degrees go back to radians, so 180 becomes π. No wrapping is done on write,
					// and the accepted range is left to ValidateAngleProperty.
					double num = v * Math.PI / 180.0;
					((IxtadorText)s).TextAngle = (float)num;
				}, value.Value))
				{
					SetToStore(() => TextAngle, value);
					UpdateReferencePositionUI();
				}
			}
		}
	}

	/// <summary>
	/// A new command is built on every read, and its can-execute check follows
	/// IsTextShapeTextEditable.
	/// </summary>
	public DelegateCommand EditText => new DelegateCommand(EditTextAction, CanExecuteEditTextAction);

	public virtual float ScaleMaximum => 1000f;

	public virtual float ScaleMinimum => 0.001f;

	public override bool IsTextShapeTextEditable
	{
		get
		{
			// Editing needs the text-property feature permission and an unlocked selection. It
			// also needs exactly one shape in ShapeList.
			if (UserManager.IsFeatureAllowed((Feature)RuleMatrix.DesignCanvasRule.ModifyProperties.TextShapeTextProperty) && !IsLockedShapes)
			{
				return ShapeList.Count == 1;
			}
			return false;
		}
	}

	public override bool IsBaseLineReferencePositionVisible => false;

	/// <summary>
	/// Only X and Y depend on the transform, so only they are re-raised, and Z is unaffected.
	/// </summary>
	protected override void UpdatePropertyPageUIAccoringToReferencePositionChange()
	{
		base.RaisePropertyChanged(() => LocationX);
		base.RaisePropertyChanged(() => LocationY);
	}

	protected virtual void ScaleFactorN8()
	{
	}

	private void EditTextAction()
	{
		// The dialog is opened through the service, and the command guard limits this to the
		// single editable shape case.
		Shape2DPropertyPageService.ShowShapeEditDialog();
	}

	private bool CanExecuteEditTextAction()
	{
		return IsTextShapeTextEditable;
	}
}
}
