/*
 * Copies a TextBox's text into the TypedText dependency property on every TextChanged, so bindings
 * on TypedText see the current text. The handler is added in Initialize and removed in
 * Uninitialize, both overrides from BehaviorBase. The copy runs one way only: setting TypedText
 * does not write back to the TextBox.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;

namespace ScanMasterDesigner.Framework.Wpf.Controls
{
	public class TextBoxTypedTextCaptureBehavior : BehaviorBase<TextBox>
	{
		public static readonly DependencyProperty TypedTextProperty;

		public string TypedText
		{
			get
			{
				try
				{
					return (string)this.GetValue(TextBoxTypedTextCaptureBehavior.TypedTextProperty);
				}
				catch (Exception exception)
				{
					A.HEL.A(exception, this);
					throw;
				}
			}
			set
			{
				try
				{
					base.SetValue(TextBoxTypedTextCaptureBehavior.TypedTextProperty, value);
				}
				catch (Exception exception)
				{
					A.HEL.D(exception, this, value);
					throw;
				}
			}
		}

		static TextBoxTypedTextCaptureBehavior()
		{
			// Until the first text change, TypedText holds string.Empty rather than null.
			TextBoxTypedTextCaptureBehavior.TypedTextProperty = DependencyProperty.Register(A.HDL.A(62021), typeof(string), typeof(TextBoxTypedTextCaptureBehavior), new UIPropertyMetadata(string.Empty));
		}

		public TextBoxTypedTextCaptureBehavior()
		{
		}

		private void AssociatedObject_TextChanged(object sender, TextChangedEventArgs e)
		{
			try
			{
				// The whole Text is copied each time, including after programmatic changes,
				// because TextChanged fires for those too.
				this.TypedText = (sender as TextBox).Text;
			}
			catch (Exception exception)
			{
				A.HEL.B(exception, this, sender, e);
				throw;
			}
		}

		protected override void Initialize()
		{
			try
			{
				base.AssociatedObject.TextChanged += new TextChangedEventHandler(this.AssociatedObject_TextChanged);
			}
			catch (Exception exception)
			{
				A.HEL.A(exception, this);
				throw;
			}
		}

		protected override void Uninitialize()
		{
			try
			{
				base.AssociatedObject.TextChanged -= new TextChangedEventHandler(this.AssociatedObject_TextChanged);
			}
			catch (Exception exception)
			{
				A.HEL.A(exception, this);
				throw;
			}
		}
	}
}
