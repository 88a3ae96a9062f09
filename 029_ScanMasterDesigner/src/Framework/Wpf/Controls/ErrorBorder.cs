/*
 * Computes an error string for the value bound to ValueToValidate by calling the Validator
 * delegate each time that value changes, and exposes the result through Error. Nothing recomputes
 * when Validator itself is set, so a validator assigned after the value only takes effect on the
 * next value change. The static constructor centres content horizontally and makes the control
 * focusable by default.
 */
#pragma warning disable 1591
#region Usings
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;
#endregion

namespace ScanMasterDesigner.Framework.Wpf.Controls
{
	public class ErrorBorder : ContentControl
    {
        #region Dependency properties
        /// <summary>
        /// Written by CalculateError; it can also be set directly, and the next value change
        /// overwrites it.
        /// </summary>
        public static readonly DependencyProperty ErrorProperty =
            DependencyProperty.Register(
                "Error",
                typeof(string),
                typeof(ErrorBorder),
                new UIPropertyMetadata(null));

        public static readonly DependencyProperty ValueToValidateProperty =
            DependencyProperty.Register(
                "ValueToValidate",
                typeof(object),
                typeof(ErrorBorder),
                new UIPropertyMetadata(null, OnValueToValidatePropertyChanged));

        public static readonly DependencyProperty ValidatorProperty =
            DependencyProperty.Register(
                "Validator",
                typeof(Func<object, string>),
                typeof(ErrorBorder),
                new UIPropertyMetadata(null));
        #endregion

        #region Constructors
        static ErrorBorder()
		{
			HorizontalContentAlignmentProperty.OverrideMetadata(
				typeof(ErrorBorder),
				new FrameworkPropertyMetadata(HorizontalAlignment.Center));

			FocusableProperty.OverrideMetadata(
				typeof(ErrorBorder),
				new FrameworkPropertyMetadata(true));
		}

		public ErrorBorder()
		{
		}
        #endregion

        #region Properties
        public string Error
        {
            get { return (string)GetValue(ErrorProperty); }
            set { SetValue(ErrorProperty, value); }
        }

        public object ValueToValidate
        {
            get { return GetValue(ValueToValidateProperty); }
            set { SetValue(ValueToValidateProperty, value); }
        }
        #endregion

        #region Private stuff
        /// <summary>
        /// Registered only for ErrorBorder, so the cast always yields this control.
        /// </summary>
        private static void OnValueToValidatePropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            (d as ErrorBorder).CalculateError();
        }

        private void CalculateError()
        {
            // With no Validator the previous Error is left as it is rather than cleared; a
            // validator that returns null clears it.
            if (Validator != null)
            {
                this.Error = Validator(ValueToValidate);
            }
        }
        #endregion

        #region Other stuff
        public Func<object, string> Validator
        {
            get { return (Func<object, string>)GetValue(ValidatorProperty); }
            set { SetValue(ValidatorProperty, value); }
        }
        #endregion
    }
}
