/*
 * A property page view model for logo shapes. Each public property gives a private per-shape
 * accessor to the base helpers GetFloatPropertyValue, SetFloatPropertyValue, GetBoolPropertyValue
 * or SetBoolPropertyValue. When a set succeeds, the value goes to the store and the
 * reference-position UI is usually refreshed. Angles appear in degrees on the page but are kept on
 * the shape in radians. A flip is held as the sign of the shape's width or height. Size getters
 * return the magnitude, size setters put the flip sign back, and toggling a flip moves the logo
 * and re-raises every geometry property.
 */
using System;
using System.Collections.ObjectModel;
using Ixtador.Framework.Shapes;
using ScanMasterDesigner.Framework.Wpf.Controls.Docking;
using ScanMaster.PropertyViewer.View.Shapes2D;
using ScanMaster.PropertyViewer.ViewModel;
using ScanMaster.PropertyViewer.ViewModel.Shapes2D;
namespace ScanMaster.PropertyViewer.ViewModel.PropertyPages2D;

[DataTemplateView(typeof(LogoPropertyPage))]
internal partial class LogoPropertyPageVM : TwoDShapePropertyPageVM
{
	/// <summary>
	/// The setter does nothing unless the value is non-null, passes ValidateLocationProperty and
	/// the base setter reports success. Only then is it stored and the reference position
	/// refreshed.
	/// </summary>
	public float? LocationX
	{
		get
		{
			return GetFloatPropertyValue(GetLocationX);
		}
		set
		{
			if (value.HasValue && ValidateLocationProperty(value.Value) && SetFloatPropertyValue(SetLocationX, value.Value))
			{
				SetToStore(() => LocationX, value);
				UpdateReferencePositionUI();
			}
		}
	}

	public float? LocationY
	{
		get
		{
			return GetFloatPropertyValue(GetLocationY);
		}
		set
		{
			if (value.HasValue && ValidateLocationProperty(value.Value) && SetFloatPropertyValue(SetLocationY, value.Value))
			{
				SetToStore(() => LocationY, value);
				UpdateReferencePositionUI();
			}
		}
	}

	/// <summary>
	/// Unlike X and Y, a Z change does not refresh the reference-position UI.
	/// </summary>
	public float? LocationZ
	{
		get
		{
			return GetFloatPropertyValue(GetLocationZ);
		}
		set
		{
			if (value.HasValue && ValidateLocationProperty(value.Value) && SetFloatPropertyValue(SetLocationZ, value.Value))
			{
				SetToStore(() => LocationZ, value);
			}
		}
	}

	public float? LogoAngle
	{
		get
		{
			// Shown in degrees; GetLogoAngle converts from the shape's radians.
			return GetFloatPropertyValue(GetLogoAngle);
		}
		set
		{
			if (value.HasValue && ValidateAngleProperty(value.Value) && SetFloatPropertyValue(SetLogoAngle, value.Value))
			{
				SetToStore(() => LogoAngle, value);
				UpdateReferencePositionUI();
			}
		}
	}

	public float? ItalicAngle
	{
		get
		{
			return GetFloatPropertyValue(GetItalicAngle);
		}
		set
		{
			if (value.HasValue && ValidateAngleProperty(value.Value) && SetFloatPropertyValue(SetItalicAngle, value.Value))
			{
				SetToStore(() => ItalicAngle, value);
				UpdateReferencePositionUI();
			}
		}
	}

	public float? Height
	{
		get
		{
			return GetFloatPropertyValue(GetLogoHeight);
		}
		set
		{
			// Zero is refused even if ValidateLengthProperty accepts it. A zero size has no sign,
			// so IsLogoFlippedVertical would read it as unflipped.
			if (value.HasValue && ValidateLengthProperty(value.Value) && value.Value != 0f && SetFloatPropertyValue(SetLogoHeight, value.Value))
			{
				SetToStore(() => Height, value);
				UpdateReferencePositionUI();
			}
		}
	}

	public float? Width
	{
		get
		{
			return GetFloatPropertyValue(GetLogoWidth);
		}
		set
		{
			if (value.HasValue && ValidateLengthProperty(value.Value) && value.Value != 0f && SetFloatPropertyValue(SetLogoWidth, value.Value))
			{
				SetToStore(() => Width, value);
				UpdateReferencePositionUI();
			}
		}
	}

	public float? DotDuration
	{
		get
		{
			return GetFloatPropertyValue(GetDotDuration);
		}
		set
		{
			// Aside from the null check, no range validation applies to the duration.
			if (value.HasValue && SetFloatPropertyValue(SetDotDuration, value.Value))
			{
				SetToStore(() => DotDuration, value);
			}
		}
	}

	public bool? IsFlippedHorizontal
	{
		get
		{
			return GetBoolPropertyValue(IsLogoFlippedHorizontal);
		}
		set
		{
			// The nullable value is passed as-is to the base helper. On success NewMethod
			// re-raises all geometry, because SetFlippedHorizontal may have moved the logo.
			if (SetBoolPropertyValue(SetFlippedHorizontal, value))
			{
				SetToStore(() => IsFlippedHorizontal, value);
				NewMethod();
			}
		}
	}

	public bool? IsFlippedVertical
	{
		get
		{
			return GetBoolPropertyValue(IsLogoFlippedVertical);
		}
		set
		{
			if (SetBoolPropertyValue(SetFlippedVertical, value))
			{
				SetToStore(() => IsFlippedVertical, value);
				NewMethod();
			}
		}
	}

	/// <summary>
	/// Returns false when Width has no value and true when it is zero, ignoring IsPropertyEditable.
	/// Only a nonzero width defers to the base rule.
	/// </summary>
	public bool IsWidthEditable
	{
		get
		{
			if (!Width.HasValue)
			{
				return false;
			}
			if (Width != 0f)
			{
				return base.IsPropertyEditable;
			}
			return true;
		}
	}

	public bool IsHeightEditable
	{
		get
		{
			if (!Height.HasValue)
			{
				return false;
			}
			if (Height != 0f)
			{
				return base.IsPropertyEditable;
			}
			return true;
		}
	}

	public bool IsZeroWidthAllowed
	{
		get
		{
			return GetFromStore(() => IsZeroWidthAllowed);
		}
		set
		{
			SetToStore(() => IsZeroWidthAllowed, value);
		}
	}

	public bool IsZeroHeightAllowed
	{
		get
		{
			return GetFromStore(() => IsZeroHeightAllowed);
		}
		set
		{
			SetToStore(() => IsZeroHeightAllowed, value);
		}
	}

	public LogoPropertyPageVM(ObservableCollection<Shape2DViewModel> shape2DViewModels, IShape2DPropertyPageService shape2DPropertyPageService)
		: base(shape2DViewModels, shape2DPropertyPageService)
	{
	}

	/// <summary>
	/// Every accessor below casts with "as", so the selection must contain only IxtadorLogo shapes. Any
	/// other shape causes a null dereference.
	/// </summary>
	private void SetLocationX(IxtadorShape shape, float x)
	{
		IxtadorLogo logo = shape as IxtadorLogo;
		IxtadorPointReadOnly location = logo.Location;
		logo.SetLocation(new IxtadorPoint(x, location.Y, location.Z));
	}

	private float GetLocationX(IxtadorShape shape)
	{
		return (shape as IxtadorLogo).Location.X;
	}

	private void SetLocationY(IxtadorShape shape, float y)
	{
		IxtadorLogo logo = shape as IxtadorLogo;
		IxtadorPointReadOnly location = (shape as IxtadorLogo).Location;
		logo.SetLocation(new IxtadorPoint(location.X, y, location.Z));
	}

	private float GetLocationY(IxtadorShape shape)
	{
		return (shape as IxtadorLogo).Location.Y;
	}

	private void SetLocationZ(IxtadorShape shape, float z)
	{
		IxtadorLogo logo = shape as IxtadorLogo;
		IxtadorPointReadOnly location = (shape as IxtadorLogo).Location;
		logo.SetLocation(new IxtadorPoint(location.X, location.Y, z));
	}

	private float GetLocationZ(IxtadorShape shape)
	{
		return (shape as IxtadorLogo).Location.Z;
	}

	private void SetLogoAngle(IxtadorShape shape, float degrees)
	{
		IxtadorLogo logo = shape as IxtadorLogo;
		// Degrees to radians, e.g. 90 becomes about 1.5708.
		double radians = degrees * Math.PI / 180.0;
		logo.LogoAngle = (float)radians;
	}

	private float GetLogoAngle(IxtadorShape shape)
	{
		// Radians back to degrees, then % 360 keeps the sign of the dividend. For example, 7.0 rad
		// is about 401.07°, which becomes 41.07°, while -π/2 stays -90.
		return (float)((shape as IxtadorLogo).LogoAngle * 180f / Math.PI) % 360f;
	}

	private void SetItalicAngle(IxtadorShape shape, float degrees)
	{
		IxtadorLogo logo = shape as IxtadorLogo;
		double radians = degrees * Math.PI / 180.0;
		logo.ItalicAngle = (float)radians;
	}

	private float GetItalicAngle(IxtadorShape shape)
	{
		return (float)((shape as IxtadorLogo).ItalicAngle * 180f / Math.PI) % 360f;
	}

	private void SetLogoHeight(IxtadorShape shape, float height)
	{
		IxtadorLogo logo = shape as IxtadorLogo;
		// The sign comes from the page-level IsFlippedVertical, whose Value must be present. For
		// example, height 5 while flipped is stored as -5.
		bool? flipped = IsFlippedVertical;
		if (flipped.Value)
		{
			logo.Height = 0f - height;
		}
		else
		{
			logo.Height = height;
		}
	}

	private void SetLogoWidth(IxtadorShape shape, float width)
	{
		IxtadorLogo logo = shape as IxtadorLogo;
		// Same rule as SetLogoHeight, but using the horizontal flip and Width.
		bool? flipped = IsFlippedHorizontal;
		if (flipped.Value)
		{
			logo.Width = 0f - width;
		}
		else
		{
			logo.Width = width;
		}
	}

	/// <summary>
	/// The logo's size without the sign that holds its flip.
	/// </summary>
	private float GetLogoHeight(IxtadorShape shape)
	{
		return Math.Abs((shape as IxtadorLogo).Height);
	}

	private float GetLogoWidth(IxtadorShape shape)
	{
		return Math.Abs((shape as IxtadorLogo).Width);
	}

	private void SetDotDuration(IxtadorShape shape, float duration)
	{
		(shape as IxtadorLogo).Extender.SetProperty(TwoDShapePropertyPageVM.DotDurationMSName, (int)duration);
	}

	/// <summary>
	/// Reads back the int that SetDotDuration wrote; its cast truncates toward zero, so 2.9 reads
	/// back as 2.
	/// </summary>
	private float GetDotDuration(IxtadorShape shape)
	{
		return (shape as IxtadorLogo).Extender.GetProperty<int>(TwoDShapePropertyPageVM.DotDurationMSName);
	}

	private void SetFlippedHorizontal(IxtadorShape shape, bool flipped)
	{
		IxtadorLogo logo = shape as IxtadorLogo;
		// It acts only when the current sign disagrees with the requested state, so setting the
		// same flip twice leaves the logo unchanged.
		if ((flipped && logo.Width > 0f) || (!flipped && logo.Width < 0f))
		{
			if (flipped)
			{
				logo.Width = 0f - Math.Abs(logo.Width);
			}
			else
			{
				logo.Width = Math.Abs(logo.Width);
			}
			// The logo shifts by minus its new width along its own angle. With width now -10 and
			// angle 0, dx is 10 and dy is 0. Unflipping with width 10 gives dx of -10.
			float dx = 0f - logo.Width * (float)Math.Cos(logo.LogoAngle);
			float dy = 0f - logo.Width * (float)Math.Sin(logo.LogoAngle);
			logo.Move(dx, dy);
		}
	}

	private bool IsLogoFlippedHorizontal(IxtadorShape shape)
	{
		return (shape as IxtadorLogo).Width < 0f;
	}

	private void SetFlippedVertical(IxtadorShape shape, bool flipped)
	{
		IxtadorLogo logo = shape as IxtadorLogo;
		if ((flipped && logo.Height > 0f) || (!flipped && logo.Height < 0f))
		{
			if (flipped)
			{
				logo.Height = 0f - Math.Abs(logo.Height);
			}
			else
			{
				logo.Height = Math.Abs(logo.Height);
			}
			// The shift runs perpendicular to the logo angle. With height now -4 and angle 0, dx
			// is 0 and dy is 4. Unflipping with height 4 gives dy of -4.
			float dx = logo.Height * (float)Math.Sin(logo.LogoAngle);
			float dy = 0f - logo.Height * (float)Math.Cos(logo.LogoAngle);
			logo.Move(dx, dy);
		}
	}

	private bool IsLogoFlippedVertical(IxtadorShape shape)
	{
		return (shape as IxtadorLogo).Height < 0f;
	}

	/// <summary>
	/// A reference-position change only re-raises LocationX and LocationY. Z, the angles and the
	/// sizes are not re-raised.
	/// </summary>
	protected override void UpdatePropertyPageUIAccoringToReferencePositionChange()
	{
		RaisePropertyChanged(() => LocationX);
		RaisePropertyChanged(() => LocationY);
	}

	/// <summary>
	/// Re-raises every geometry property and then refreshes the reference-position UI. A flip
	/// changes the location through Move, and it can also change the sign-based values the getters
	/// read.
	/// </summary>
	private void NewMethod()
	{
		RaisePropertyChanged(() => LocationX);
		RaisePropertyChanged(() => LocationY);
		RaisePropertyChanged(() => LocationZ);
		RaisePropertyChanged(() => LogoAngle);
		RaisePropertyChanged(() => ItalicAngle);
		RaisePropertyChanged(() => Height);
		RaisePropertyChanged(() => Width);
		UpdateReferencePositionUI();
	}
}
