/*
 * Part of the Windows Forms dialog that edits text and path-text shapes. It sets numeric limits
 * and display formats on the value boxes, loads fonts and marking orders, and exposes the editor's
 * state through properties. Initialize must run first: it assigns TextEditor, hooks editor and
 * undo/redo events, fills combos, picks a starting font, and applies limits and formats.
 * SetTextShape or SetPathTextParameters then load a shape into the controls, ShowFormModal shows
 * the dialog and commits on OK, and ApplyModifyTextObject writes the dialog's values back onto a
 * shape. The marking order travels through the Tag of the two selector buttons. Most members catch
 * exceptions, pass them with their arguments and locals to ExceptionHandler.HandleException, and
 * rethrow the original.
 */
#region Using directives

using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Reflection;
using System.Windows.Forms;

using DevComponents.DotNetBar;

using Ixtador.Framework;
using Ixtador.Framework.Hatch;
using Ixtador.Forms.Cad;
using Ixtador.Forms.Cad.Dialog;
using Ixtador.Framework.UndoRedo;
using Ixtador.Framework.Util;
using Ixtador.Framework.Shapes;
using Ixtador.Forms.Cad.TextEditor;

using ScanMaster.PropertyViewer;
using ScanMaster.Data.Shapes;
using ScanMaster.Data.SerialNumber;
using ScanMaster.NewStructure;

using ScanMasterDesigner.Framework;
using ScanMasterDesigner.Framework.Extensions;
using ScanMasterDesigner.Framework.Wpf.Controls;

#endregion

namespace ScanMaster.Design.Views
{
	internal partial class TextPropertiesDialog : Office2007Form, ITextEditingDialog, ICanvasDialog
	{
		/// <summary>
		/// Sets the min/max bounds of the text, path-text and variable value boxes. The parameter
		/// named arcMaxAngle is used as a symmetric bound: Initialize passes the onscreen value-box
		/// maximum, so horizontal spacing and vertical offset get [-max, +max] and outside distance
		/// gets [SmallestSizeAllowed, max]. All length boxes share one range derived from the
		/// project's scan field.
		/// </summary>
		private void ApplySizeLimitsToTextEditingControls( float arcMaxAngle )
		{
			// Locals are declared before the try with default values so the catch block can pass
			// whatever was computed so far to the exception handler.
			float defaultTextBoxWidth = default( float );
			float minimumAllowed = default( float );
			float maximumAllowed = default( float );
			int minSerialIncrement = default( int );
			int maxSerialIncrement = default( int );

			try
			{
				#region Preliminary Parameter Settings

				// The project extents width is divided by the X factor and by the scan field width
				// in bits, then scaled by the hardware factor, giving the size of one scan-field
				// bit treated as inches. Example: extents 4, XFactor 2, 1000 bits and hardware
				// factor 1 give 4 / 2 / 1000 * 1 = 0.002 inch.
				defaultTextBoxWidth = ScanProject.ExtentsWidth / projectServices.ScanProject.ProjectSettings.XFactor / ScanProject.ProjectSettings.ScanFieldWidthInBits * ScanProject.ProjectSettings.XHardwareFactor;
				// This one-bit size, converted from inches to the dialog's length units, is the
				// smallest length allowed; in millimetres the 0.002 inch example becomes 0.0508.
				minimumAllowed = Unit.ConvertToUnits( Unit.Inches, LengthUnits, defaultTextBoxWidth );
				// The maximum is the same converted size times 10^4, so the 0.0508 mm example
				// allows lengths up to 508 mm.
				maximumAllowed = Unit.ConvertToUnits( Unit.Inches, LengthUnits, defaultTextBoxWidth ) * ( float )Math.Pow( 10, 4 );
				nmtxtPathTextRadiusInCustomUnits.MinimumAllowed = minimumAllowed;
				nmtxtPathTextRadiusInCustomUnits.MaximumAllowed = maximumAllowed;
					
				// Path-text font size uses fixed bounds here, while the text box font size below
				// takes TextUtil's limits.
				nmtxtPathTextFontSizeInPoints.MinimumAllowed = 1f;	// Min. Font Point Size.
				nmtxtPathTextFontSizeInPoints.MaximumAllowed = 720f;	// Max. Font Point Size.

				nmtxtPathTextHorizontalTextSpacingInCustomUnits.MinimumAllowed = -arcMaxAngle;	// Min. spacing set to -1 * [Arc Max. angle]
				nmtxtPathTextHorizontalTextSpacingInCustomUnits.MaximumAllowed = arcMaxAngle;	// Max. spacing set to +1 * [Arc Max. angle]
				
				nmtxtPathTextVerticalTextOffsetInCustomUnits.MinimumAllowed = -arcMaxAngle;
				nmtxtPathTextVerticalTextOffsetInCustomUnits.MaximumAllowed = arcMaxAngle;

				// Outside distance is bounded below by SmallestSizeAllowed, unlike spacing and
				// offset, which are symmetric around zero.
				nmtxtPathTextPathOutsideDistanceInCustomUnits.MinimumAllowed = SmallestSizeAllowed;
				nmtxtPathTextPathOutsideDistanceInCustomUnits.MaximumAllowed = arcMaxAngle;

				nmtxtTextBoxHeightInCustomUnits.MinimumAllowed = minimumAllowed;
				nmtxtTextBoxHeightInCustomUnits.MaximumAllowed = maximumAllowed;

				nmtxtTextSkewAngle.MinimumAllowed = TextUtil.SkewAngleMinimum;
				nmtxtTextSkewAngle.MaximumAllowed = TextUtil.SkewAngleMaximum;

				nmtxtTextBoxWidthInCustomUnits.MinimumAllowed = minimumAllowed;
				nmtxtTextBoxWidthInCustomUnits.MaximumAllowed = maximumAllowed;

				nmtxtTextFontSizeInPoints.MinimumAllowed = TextUtil.FontPointSizeMinimum;
				nmtxtTextFontSizeInPoints.MaximumAllowed = TextUtil.FontPointSizeMaximum;

				// Line spacing and character spacing share the length range, so their lowest value
				// is the one-bit size rather than zero or a negative number.
				nmtxtTextLineSpacing.MinimumAllowed = minimumAllowed;
				nmtxtTextLineSpacing.MaximumAllowed = maximumAllowed;

				nmtxtTextCharacterSpacingInCustomUnits.MinimumAllowed = minimumAllowed;
				nmtxtTextCharacterSpacingInCustomUnits.MaximumAllowed = maximumAllowed;

				// Prolet length takes TextUtil's bounds, while prolet width uses the shared length
				// range.
				nmtxtTextProletLength.MaximumAllowed = TextUtil.ProletLengthMaximum;
				nmtxtTextProletLength.MinimumAllowed = TextUtil.ProletLengthMinimum;

				nmtxtTextProletWidth.MinimumAllowed = minimumAllowed;
				nmtxtTextProletWidth.MaximumAllowed = maximumAllowed;

				// Increment bounds are symmetric around zero, so a maximum of 100 allows
				// increments from -100 to 100, including negative steps; the int cast drops any
				// fraction before negation.
				minSerialIncrement = -1 * ( int )VariableUtil.SerialNumberIncrementMaximum;
				maxSerialIncrement = ( int )VariableUtil.SerialNumberIncrementMaximum;
				nmtxtSerialNumberIncrement.MinimumAllowed = ( float )minSerialIncrement;
				nmtxtDateCodeIncrementAmount.MinimumAllowed = ( float )minSerialIncrement;
				nmtxtBatchCodeIncrementAmount.MinimumAllowed = ( float )minSerialIncrement;
				nmtxtUserDefinedIncrementAmount.MinimumAllowed = ( float )minSerialIncrement;
				nmtxtSerialNumberIncrement.MaximumAllowed = ( float )maxSerialIncrement;
				nmtxtDateCodeIncrementAmount.MaximumAllowed = ( float )maxSerialIncrement;
				nmtxtBatchCodeIncrementAmount.MaximumAllowed = ( float )maxSerialIncrement;
				nmtxtUserDefinedIncrementAmount.MaximumAllowed = ( float )maxSerialIncrement;

				// The year code increment uses the same symmetric range as the other four
				// increment boxes.
				nmtxtYearCodeIncrementAmount.MinimumAllowed = ( float )minSerialIncrement;
				nmtxtYearCodeIncrementAmount.MaximumAllowed = ( float )maxSerialIncrement;

				// Digit counts and the locked year take their own VariableUtil bounds, cast to
				// float because the boxes hold float values.
				nmtxtDateCodeDigitQuantity.MinimumAllowed = ( float )VariableUtil.DateCodeDigitQuantityMinimum;
				nmtxtDateCodeDigitQuantity.MaximumAllowed = ( float )VariableUtil.DateCodeDigitQuantityMaximum;

				nmtxtYearCodeDigitQuantity.MinimumAllowed = ( float )VariableUtil.YearCodeDigitQuantityMinimum;
				nmtxtYearCodeDigitQuantity.MaximumAllowed = ( float )VariableUtil.YearCodeDigitQuantityMaximum;

				nmtxtYearCodeLockedYear.MinimumAllowed = ( float )VariableUtil.YearCodeLockedYearMinimum;
				nmtxtYearCodeLockedYear.MaximumAllowed = ( float )VariableUtil.YearCodeLockedYearMaximum;

				#endregion
			}
			catch( Exception exc )
			{
				// Logs the exception with this method, its argument and its locals, then rethrows
				// with throw; so callers still receive the original exception and stack.
				StackTrace st = new StackTrace();
				ExceptionHandler.HandleException( exc, this.GetType(), MethodBase.GetCurrentMethod(), st.GetFrame( 0 ).GetFileLineNumber(), arcMaxAngle, defaultTextBoxWidth, minimumAllowed, maximumAllowed, minSerialIncrement, maxSerialIncrement );
				throw;
			}
		}

		/// <summary>
		/// Applies one display format, built from the application's decimal-places preference, to
		/// each listed box. Boxes not listed, such as the digit-quantity, locked-year, year-code
		/// increment and prolet boxes, keep whatever format they already had.
		/// </summary>
		private void FormatNumericTextBoxes()
		{
			string textFormat = default( string );

			try
			{
				textFormat = ApplicationPreference.Instance.NumericTextBoxDecimalPlacesToShow.GenerateNumericTextBoxTextFormat();

				nmtxtPathTextRadiusInCustomUnits.TextFormat = textFormat;
				nmtxtPathTextFontSizeInPoints.TextFormat = textFormat;
				nmtxtPathTextHorizontalTextSpacingInCustomUnits.TextFormat = textFormat;
				nmtxtPathTextVerticalTextOffsetInCustomUnits.TextFormat = textFormat;
				nmtxtPathTextPathOutsideDistanceInCustomUnits.TextFormat = textFormat;
				nmtxtTextCharacterSpacingInCustomUnits.TextFormat = textFormat;
				nmtxtTextBoxHeightInCustomUnits.TextFormat = textFormat;
				nmtxtTextSkewAngle.TextFormat = textFormat;
				nmtxtTextBoxWidthInCustomUnits.TextFormat = textFormat;
				nmtxtTextFontSizeInPoints.TextFormat = textFormat;
				nmtxtTextLineSpacing.TextFormat = textFormat;
				nmtxtHatchAngle.TextFormat = textFormat;
				nmtxtHatchLineSpacing.TextFormat = textFormat;
				nmtxtHatchOffset.TextFormat = textFormat;
				nmtxtHatchBorderGap.TextFormat = textFormat;
				nmtxtPathTextStartOffset.TextFormat = textFormat;
				nmtxtPathTextBaselineOffset.TextFormat = textFormat;
				nmtxtPathTextSpacing.TextFormat = textFormat;
				nmtxtTextHeightInCustomUnits.TextFormat = textFormat;
				nmtxtSerialNumberIncrement.TextFormat = textFormat;
				nmtxtDateCodeIncrementAmount.TextFormat = textFormat;
				nmtxtBatchCodeIncrementAmount.TextFormat = textFormat;
				nmtxtUserDefinedIncrementAmount.TextFormat = textFormat;
			}
			catch( Exception exc )
			{
				StackTrace st = new StackTrace();
				ExceptionHandler.HandleException( exc, this.GetType(), MethodBase.GetCurrentMethod(), st.GetFrame( 0 ).GetFileLineNumber(), textFormat );
				throw;
			}
		}

		/// <summary>
		/// Disables the text marking-order panel while re-creating a shape and enables it
		/// otherwise.
		/// </summary>
		private void SetReCreateMode( bool isReCreate )
		{
			try
			{
				pnlTextMarkingOrder.Enabled = !isReCreate;
			}
			catch( Exception exc )
			{
				StackTrace st = new StackTrace();
				ExceptionHandler.HandleException( exc, this.GetType(), MethodBase.GetCurrentMethod(), st.GetFrame( 0 ).GetFileLineNumber(), isReCreate );
				throw;
			}
		}

		/// <summary>
		/// Adds each recently used font name to the font combo's recent list in stored order; names
		/// the combo cannot resolve to a FontEntry are skipped without error.
		/// </summary>
		private void LoadRecentlyUsedFontNames()
		{
			try
			{
				foreach( string recentlyUsedFontName in projectServices.TwoDScanProjectService.ProjectTypePreference.RecentlyUsedFontNames )
				{
					FontEntry fontEntryToAdd = teldenoFontCombo.FindFontEntry( recentlyUsedFontName );
					
					if( fontEntryToAdd != null )
						teldenoFontCombo.RecentFonts.Add( fontEntryToAdd );
				}
			}
			catch( Exception exc )
			{
				StackTrace st = new StackTrace();
				ExceptionHandler.HandleException( exc, this.GetType(), MethodBase.GetCurrentMethod(), st.GetFrame( 0 ).GetFileLineNumber() );
				throw;
			}
		}

		/// <summary>
		/// Reads the marking order stored in the text selector button's Tag; with a null Tag
		/// nothing changes. The button icon is updated before the editor is touched.
		/// </summary>
		private void ApplyTextMarkingOrderSelection()
		{
			MarkingOrder newMarkingOrder = default( MarkingOrder );
			bool showHatch = default( bool );

			try
			{
				if( btnTextMarkingOrderSelector.Tag != null )
				{
					newMarkingOrder = ( MarkingOrder )btnTextMarkingOrderSelector.Tag;
					MakeBtnTextMarkingOrderSelectorDisplayMarkingOrder( newMarkingOrder, btnTextMarkingOrderSelector );

					// The editor steps run only once TextEditor has been assigned by Initialize;
					// before that only the button icon changes.
					if( TextEditor != null )
					{
						// With text present, the whole text is selected so the order is applied to
						// every character, then deselected; the order is then set again with
						// nothing selected.
						if( !String.IsNullOrEmpty( TextEditor.GetText() ) )
						{
							TextEditor.SelectAll();
							TextEditor.SetMarkingOrder( newMarkingOrder );
							TextEditor.DeselectAll();
						}
						
						TextEditor.SetMarkingOrder( newMarkingOrder );

						// Hatch is shown for every order that includes hatching (HatchOnly,
						// HatchBeforeOutline and OutlineBeforeHatch); OutlineOnly hides it.
						showHatch = ( newMarkingOrder == MarkingOrder.HatchOnly || newMarkingOrder == MarkingOrder.HatchBeforeOutline || newMarkingOrder == MarkingOrder.OutlineBeforeHatch );
						TextEditor.ShowHatch = showHatch;
						MakeTextEditingToolHatch_FontsAccordingToStrokeTypeSelected( showHatch );
					}
				}
			}
			catch( Exception exc )
			{
				StackTrace st = new StackTrace();
				ExceptionHandler.HandleException( exc, this.GetType(), MethodBase.GetCurrentMethod(), st.GetFrame( 0 ).GetFileLineNumber(), newMarkingOrder, showHatch );
				throw;
			}
		}

		/// <summary>
		/// Path-text counterpart: it reads the path selector's Tag and sets the order on the editor
		/// without selecting the text first and without setting ShowHatch, but it still updates the
		/// style buttons.
		/// </summary>
		private void ApplyPathTextMarkingOrderSelection()
		{
			MarkingOrder newMarkingOrder = default( MarkingOrder );
			bool showHatch = default( bool );

			try
			{
				if( btnPathTextMarkingOrderSelector.Tag != null )
				{
					newMarkingOrder = ( MarkingOrder )btnPathTextMarkingOrderSelector.Tag;
					MakeBtnTextMarkingOrderSelectorDisplayMarkingOrder( newMarkingOrder, ( ButtonItem )btnPathTextMarkingOrderSelector );

					if( TextEditor != null )
					{
						TextEditor.SetMarkingOrder( newMarkingOrder );
						showHatch = newMarkingOrder == MarkingOrder.HatchOnly || newMarkingOrder == MarkingOrder.HatchBeforeOutline || newMarkingOrder == MarkingOrder.OutlineBeforeHatch;
						MakeTextEditingToolHatch_FontsAccordingToStrokeTypeSelected( showHatch );
					}
				}
			}
			catch( Exception exc )
			{
				StackTrace st = new StackTrace();
				ExceptionHandler.HandleException( exc, this.GetType(), MethodBase.GetCurrentMethod(), st.GetFrame( 0 ).GetFileLineNumber(), newMarkingOrder, showHatch );
				throw;
			}
		}

		/// <summary>
		/// Shows the icon for the marking order on the given button; a value outside the four
		/// listed cases leaves the image unchanged. The method is static, so the exception handler
		/// receives the dialog type directly.
		/// </summary>
		private static void MakeBtnTextMarkingOrderSelectorDisplayMarkingOrder( MarkingOrder markingOrder, ButtonItem btnMarkingOrderSelector )
		{
			try
			{
				switch( markingOrder )
				{
					case MarkingOrder.HatchOnly:
						btnMarkingOrderSelector.Image = ScanMasterResources.HatchOnly;
						break;
					case MarkingOrder.OutlineOnly:
						btnMarkingOrderSelector.Image = ScanMasterResources.OutlineOnly;
						break;
					case MarkingOrder.HatchBeforeOutline:
						btnMarkingOrderSelector.Image = ScanMasterResources.HatchBeforeOutline;
						break;
					case MarkingOrder.OutlineBeforeHatch:
						btnMarkingOrderSelector.Image = ScanMasterResources.OutlineBeforeHatch;
						break;
				}
			}
			catch( Exception exc )
			{
				StackTrace st = new StackTrace();
				ExceptionHandler.HandleException( exc, typeof( TextPropertiesDialog ), MethodBase.GetCurrentMethod(), st.GetFrame( 0 ).GetFileLineNumber(), markingOrder, btnMarkingOrderSelector );
				throw;
			}
		}

		/// <summary>
		/// Enables or disables the bold, italic, strikethrough, uppercase, underline and lowercase
		/// buttons. When hatch is selected and the font has the OVF or Hershey extension, the
		/// buttons are left as they are. Otherwise they follow the hatch flag: outline-only
		/// disables them, and hatch with any other font enables them.
		/// </summary>
		private void MakeTextEditingToolHatch_FontsAccordingToStrokeTypeSelected( bool isButtonHatchSelected )
		{
			string selectedFontName = default( string );
			bool makeStrokeFontsOnly = default( bool );

			try
			{
				selectedFontName = teldenoFontCombo.SelectedFontName;
				makeStrokeFontsOnly = true;

				if( isButtonHatchSelected )
				{
					// Extensions are compared with String.Equals, so the match is case-sensitive.
					if( Path.GetExtension( selectedFontName ).Equals( SharedConstants.OvfFontExtension ) || Path.GetExtension( selectedFontName ).Equals( SharedConstants.HersheyFontExtension ) )
					{
						makeStrokeFontsOnly = false;
					}
				}

				if( makeStrokeFontsOnly )
				{
					btnBold.Enabled = isButtonHatchSelected;
					btnItalic.Enabled = isButtonHatchSelected;
					btnStrikethrough.Enabled = isButtonHatchSelected;
					btnUppercase.Enabled = isButtonHatchSelected;
					btnUnderline.Enabled = isButtonHatchSelected;
					btnLowercase.Enabled = isButtonHatchSelected;
				}
			}
			catch( Exception exc )
			{
				StackTrace st = new StackTrace();
				ExceptionHandler.HandleException( exc, this.GetType(), MethodBase.GetCurrentMethod(), st.GetFrame( 0 ).GetFileLineNumber(), isButtonHatchSelected, makeStrokeFontsOnly, selectedFontName );
				throw;
			}
		}

		/// <summary>
		/// Writes the dialog's path-text values onto the given shape: RTF text, start offset,
		/// spacing, direction, alignments, line spacing, and the deformation and reverse flags.
		/// InvalidateLoadedData is called last, after every value is in place.
		/// </summary>
		public void ApplyModifyTextObject( IxtadorPathText pathTextObject )
		{
			try
			{
				pathTextObject.Text = GenerateRtf();
				pathTextObject.StartOffset = StartOffset;
				pathTextObject.PathTextSpace = TextSpace;
				pathTextObject.TextDirection = TextDirection;
				pathTextObject.TextAlign = TextAlign;
				pathTextObject.HorizontalAlign = HorizontalAlign;
				pathTextObject.LineSpace = LineSpace;
				pathTextObject.LineSpaceStyle = LineSpaceStyle;
				pathTextObject.PathTextDeform = EnablePathDeformation;
				pathTextObject.PathTextReverse = EnablePathTextReverse;
				// The baseline offset is stored in the shape's extender under the key
				// "PathTextBarcodeProperties".
				pathTextObject.Extender.SetProperty( "PathTextBarcodeProperties", PathTextBaselineOffset );

				// IsDynamic and IsSerializationSupport are set on the shape's TextProperties
				// extender entry whether or not dynamic text is on.
				pathTextObject.Extender.GetProperty<TextProperties>( TextProperties.PropertyName ).IsDynamic = EnableDynamicText;
				pathTextObject.Extender.GetProperty<TextProperties>( TextProperties.PropertyName ).IsSerializationSupport = EnableSerialization;

				// With dynamic text on, the dialog's TextProperties are copied into the shape's
				// and path spacing is forced to 0, replacing the TextSpace value assigned above.
				if( EnableDynamicText )
				{
					pathTextObject.Extender.GetProperty<TextProperties>( TextProperties.PropertyName ).Copy( TextProperties );
					pathTextObject.PathTextSpace = 0F;
				}

				// The marking order comes from the path text selector button. When its Tag is null, the
				// shape keeps its existing order.
				if( btnPathTextMarkingOrderSelector.Tag != null )
				{
					pathTextObject.MarkingOrder = ( MarkingOrder )btnPathTextMarkingOrderSelector.Tag;
				}

				pathTextObject.InvalidateLoadedData();
			}
			catch( Exception exc )
			{
				StackTrace st = new StackTrace();
				ExceptionHandler.HandleException( exc, this.GetType(), MethodBase.GetCurrentMethod(), st.GetFrame( 0 ).GetFileLineNumber(), pathTextObject );
				throw;
			}
		}

		/// <summary>
		/// Box-text counterpart: copies text, box width and height, word wrap, both alignments and
		/// line spacing. Dynamic text copies TextProperties without any spacing override, and the
		/// order comes from the text selector button rather than the path one.
		/// </summary>
		public void ApplyModifyTextObject( IxtadorText textObject )
		{
			try
			{
				textObject.Text = GenerateRtf();
				textObject.TextBoxWidth = TextBoxWidth;
				textObject.TextBoxHeight = TextBoxHeight;
				textObject.WordWrap = WordWrap;
				textObject.HorizontalAlign = HorizontalAlign;
				textObject.VerticalAlign = VerticalAlign;
				textObject.LineSpace = LineSpace;
				textObject.LineSpaceStyle = LineSpaceStyle;
				textObject.Extender.GetProperty<TextProperties>( TextProperties.PropertyName ).IsDynamic = EnableDynamicText;
				textObject.Extender.GetProperty<TextProperties>( TextProperties.PropertyName ).IsSerializationSupport = EnableSerialization;

				if( EnableDynamicText )
				{
					textObject.Extender.GetProperty<TextProperties>( TextProperties.PropertyName ).Copy( TextProperties );
				}

				// As with path text, a null Tag keeps the shape's current marking order.
				if( btnTextMarkingOrderSelector.Tag != null )
				{
					textObject.MarkingOrder = ( MarkingOrder )btnTextMarkingOrderSelector.Tag;
				}

				textObject.InvalidateLoadedData();
			}
			catch( Exception exc )
			{
				StackTrace st = new StackTrace();
				ExceptionHandler.HandleException( exc, this.GetType(), MethodBase.GetCurrentMethod(), st.GetFrame( 0 ).GetFileLineNumber(), textObject );
				throw;
			}
		}

		protected override void OnClosing( CancelEventArgs e )
		{
			try
			{
				// Do not allow the Close() method to close this form if the current form reason is to show this form modally by ShowDialog().  Allow it to close as usual if
				// the Close() method was called as some result after ShowDialog() was called.
				if( showDialogWasCalled )
				{
					// The flag is cleared before cancelling, so only the first close after
					// ShowDialog is blocked and the next Close call reaches the base handler.
					showDialogWasCalled = false;
					e.Cancel = true;
				}
				else
				{
					base.OnClosing( e );
				}
			}
			catch( Exception exc )
			{
				StackTrace st = new StackTrace();
				ExceptionHandler.HandleException( exc, this.GetType(), MethodBase.GetCurrentMethod(), st.GetFrame( 0 ).GetFileLineNumber(), e );
				throw;
			}
		}

		/// <summary>
		/// The text box and paragraph getters here read live from TextEditor, which Initialize
		/// assigns; they keep no copy of their own.
		/// </summary>
		public float TextBoxWidth
		{
			get
			{
				try
				{
					return TextEditor.TextBoxWidth;
				}
				catch( Exception exc )
				{
					StackTrace st = new StackTrace();
					ExceptionHandler.HandleException( exc, this.GetType(), MethodBase.GetCurrentMethod(), st.GetFrame( 0 ).GetFileLineNumber() );
					throw;
				}
			}
		}

		public float TextBoxHeight
		{
			get
			{
				try
				{
					return TextEditor.TextBoxHeight;
				}
				catch( Exception exc )
				{
					StackTrace st = new StackTrace();
					ExceptionHandler.HandleException( exc, this.GetType(), MethodBase.GetCurrentMethod(), st.GetFrame( 0 ).GetFileLineNumber() );
					throw;
				}
			}
		}

		public TextHorizontalAlign HorizontalAlign
		{
			get
			{
				try
				{
					return TextEditor.TextHorizontalAlign;
				}
				catch( Exception exc )
				{
					StackTrace st = new StackTrace();
					ExceptionHandler.HandleException( exc, this.GetType(), MethodBase.GetCurrentMethod(), st.GetFrame( 0 ).GetFileLineNumber() );
					throw;
				}
			}
		}

		public TextVerticalAlign VerticalAlign
		{
			get
			{
				try
				{
					return TextEditor.TextVerticalAlign;
				}
				catch( Exception exc )
				{
					StackTrace st = new StackTrace();
					ExceptionHandler.HandleException( exc, this.GetType(), MethodBase.GetCurrentMethod(), st.GetFrame( 0 ).GetFileLineNumber() );
					throw;
				}
			}
		}

		public bool WordWrap
		{
			get
			{
				try
				{
					return TextEditor.WordWrappingState;
				}
				catch( Exception exc )
				{
					StackTrace st = new StackTrace();
					ExceptionHandler.HandleException( exc, this.GetType(), MethodBase.GetCurrentMethod(), st.GetFrame( 0 ).GetFileLineNumber() );
					throw;
				}
			}
		}

		public float LineSpace
		{
			get
			{
				try
				{
					return TextEditor.LineSpace;
				}
				catch( Exception exc )
				{
					StackTrace st = new StackTrace();
					ExceptionHandler.HandleException( exc, this.GetType(), MethodBase.GetCurrentMethod(), st.GetFrame( 0 ).GetFileLineNumber() );
					throw;
				}
			}
		}

		public TextLineSpaceStyle LineSpaceStyle
		{
			get
			{
				try
				{
					return TextEditor.LineSpaceStyle;
				}
				catch( Exception exc )
				{
					StackTrace st = new StackTrace();
					ExceptionHandler.HandleException( exc, this.GetType(), MethodBase.GetCurrentMethod(), st.GetFrame( 0 ).GetFileLineNumber() );
					throw;
				}
			}
		}

		/// <summary>
		/// Takes the units and the onscreen value-box maximum from the action receiver's document
		/// and environment and forwards them to the main Initialize.
		/// </summary>
		public void Initialize( IActionReceiver actReceiver )
		{
			try
			{
				Initialize( actReceiver.Document.Units, actReceiver.Environment.OnscreenValueBoxesMaxValue );
			}
			catch( Exception exc )
			{
				StackTrace st = new StackTrace();
				ExceptionHandler.HandleException( exc, this.GetType(), MethodBase.GetCurrentMethod(), st.GetFrame( 0 ).GetFileLineNumber(), actReceiver );
				throw;
			}
		}

		/// <summary>
		/// Must run before the dialog is used. It assigns TextEditor and subscribes its cursor,
		/// undo/redo and context-menu events, prepares hatch patterns, fills combos, picks a font,
		/// lays out panels, and applies limits and formats. Each call adds the event handlers
		/// again.
		/// </summary>
		public void Initialize( Unit lengthUnits, float onscreenValueBoxesMaxValue )
		{
			string fontName = default( string );
			Collection<string> recentlyUsedFontNames = default( Collection<string> );
			string defaultFontName = default( string );
			float maxValue = default( float );

			try
			{
				LengthUnits = lengthUnits;
				// customUnitsPerInch is cached here and later scales the maximum text height.
				customUnitsPerInch = LengthUnits.CustomUnitsPerInch;
				// TextEditor must be assigned before the event subscriptions and editor settings
				// that follow.
				TextEditor = teldenoTextEditor;
				TextEditor.CursorSettingChangedEventHandler += new EventHandler<CursorSettingChangedEventArgs>( TextEditor_CursorSettingChanged );
				TextEditor.VariableHighlightColor = IxtadorColor.GetIxtadorColor( Color.AliceBlue );
				hatchPatterns = new List<HatchPattern>();
				selectedHatchIndex = 0;
				TextEditor.ShowHatch = true;
				InitializeHatchPatterns();
				SetLengthUnits( LengthUnits );
				FillTextDirectionComboBox();
				FillTextAlignComboBox();
				FillLineSpaceStyleComboBox();
				FillHorizontalAlignComboBox( cmbHorizontalAlign );
				FillVerticalAlignComboBox( cmbVerticalAlign );
				cmbVerticalAlign.SelectedIndex = 0;
				// isLoading is true only while the marking-order combo is filled and its index
				// set, which marks those changes as load-time ones for any code that checks the
				// flag.
				isLoading = true;
				BarcodePropertyUtil.FillMarkingOrderTypesComboBox( cmbTextMarkingOrder );
				// The combo index is the enum value cast to int, so the combo items must follow
				// MarkingOrder's order; the initial order is OutlineBeforeHatch.
				cmbTextMarkingOrder.SelectedIndex = ( int )MarkingOrder.OutlineBeforeHatch;
				itmTextMarkingOrder.Enabled = true;
				isLoading = false;
				TextEditor.UndoRedoStack.ActionTokenReturned += new EventHandler<ActionTokenIssueEventArgs>( UndoRedoStack_ActionTokenReturned );
				TextEditor.UndoRedoStack.AfterUndoAction += new EventHandler<UndoRedoEventArgs>( UndoRedoStack_AfterUndoAction );
				TextEditor.UndoRedoStack.AfterRedoAction += new EventHandler<UndoRedoEventArgs>( UndoRedoStack_AfterRedoAction );
				TextEditor.UndoRedoStack.UndoRedoGroupingStopped += new EventHandler<UndoRedoGroupEventArgs>( UndoRedoStack_UndoRedoGroupingStopped );
				TextEditor.ContextMenuRequestedEventHandler += new EventHandler<ContextMenuRequestedEventArgs>( TextEditor_ContextMenuRequested );
				btnUndo.Enabled = false;
				btnRedo.Enabled = false;
				TextEditor.SetIncludeBorder( false );
				TextEditor.ShowRuler = false;
				TextEditor.ShowScrollBars = true;
				TextEditor.ShowTextBoxBoundary = true;

				// The font is the first recently used name if there is one, otherwise the literal
				// "DefaultFontName", passed through GetAvailableFontName. If the application's
				// DefaultFontName preference names an existing font, TextUtil fills
				// defaultFontName and that font takes priority over both.
				fontName = "DefaultFontName";
				recentlyUsedFontNames = projectServices.TwoDScanProjectService.ProjectTypePreference.RecentlyUsedFontNames;

				if( recentlyUsedFontNames != null && recentlyUsedFontNames.Count > 0 )
				{
					fontName = recentlyUsedFontNames[ 0 ];
				}

				fontName = GetAvailableFontName( fontName );
				defaultFontName = String.Empty;

				if( TextUtil.IsFontExist( ApplicationPreference.Instance.DefaultFontName, ref defaultFontName ) )
				{
					fontName = defaultFontName;
				}

				// An empty name leaves the editor's current font face unchanged.
				if( !String.IsNullOrEmpty( fontName ) )
				{
					TextEditor.SetFontFaceName( fontName );
				}

				tabTextProperties.SelectTabIndex( 0 );
				UpdateDynamicTextControls( false );
				UpdateSerializationControls( enableSerialization );

				// Box-text panels start visible and path-text panels start hidden; all four dock
				// Fill, so whichever pair is shown fills the same area.
				pnlTextBoxProperties.Visible = true;
				pnlPathTextProperties.Visible = false;
				pnlTextParagraph.Visible = true;
				pnlPathTextParagraph.Visible = false;
				pnlTextBoxProperties.Dock = DockStyle.Fill;
				pnlPathTextProperties.Dock = DockStyle.Fill;
				pnlTextParagraph.Dock = DockStyle.Fill;
				pnlPathTextParagraph.Dock = DockStyle.Fill;

				// The onscreen maximum gives symmetric ranges for path spacing and baseline
				// offset, and it is passed below as the bound for spacing, offset and outside
				// distance.
				maxValue = onscreenValueBoxesMaxValue;
				nmtxtPathTextSpacing.MaximumAllowed = maxValue;
				nmtxtPathTextSpacing.MinimumAllowed = -maxValue;
				nmtxtPathTextBaselineOffset.MaximumAllowed = maxValue;
				nmtxtPathTextBaselineOffset.MinimumAllowed = -maxValue;
				// Hatch angle spans a full turn either way, from -360 to 360, and hatch line
				// spacing cannot go below 0.
				nmtxtHatchAngle.MaximumAllowed = 360f;
				nmtxtHatchAngle.MinimumAllowed = -360f;
				nmtxtHatchLineSpacing.MaximumAllowed = 1000f;
				nmtxtHatchLineSpacing.MinimumAllowed = 0f;
				nmtxtHatchOffset.MaximumAllowed = 1000f;
				nmtxtHatchOffset.MinimumAllowed = -1000f;
				nmtxtHatchBorderGap.MaximumAllowed = 1000f;
				nmtxtHatchBorderGap.MinimumAllowed = -1000f;
				nmtxtTextHeightInCustomUnits.MinimumAllowed = 0f;
				// The text height maximum is maximumTextHeightInInches times the units per inch;
				// for example, 10 inches in millimetres at 25.4 per inch gives 254.
				nmtxtTextHeightInCustomUnits.MaximumAllowed = ( float )( maximumTextHeightInInches * customUnitsPerInch );

				// Limits and formats are applied after the fixed bounds above; the shared format
				// also covers some boxes bounded here, such as the hatch boxes.
				ApplySizeLimitsToTextEditingControls( maxValue );
				FormatNumericTextBoxes();

				chkHatchOutline.Checked = false;
				chkHatchFill.Checked = false;
				pnlHatchOptions.Visible = false;
				pnlHatchPreview.Visible = false;

				RefreshFontControls();
				RefreshParagraphControls();
				RestoreFontComboSize();
				UpdateVariableControls();

				// The date code, batch code and user-defined increment boxes and their labels are
				// hidden after UpdateVariableControls has run, so they stay hidden whatever that
				// call set.
				nmtxtDateCodeIncrementAmount.Visible = false;
				nmtxtBatchCodeIncrementAmount.Visible = false;
				nmtxtUserDefinedIncrementAmount.Visible = false;
				lblDateCodeIncrementAmount.Visible = false;
				lblBatchCodeIncrementAmount.Visible = false;
				lblUserDefinedIncrementAmount.Visible = false;
			}
			catch( Exception exc )
			{
				StackTrace st = new StackTrace();
				ExceptionHandler.HandleException( exc, this.GetType(), MethodBase.GetCurrentMethod(), st.GetFrame( 0 ).GetFileLineNumber(), lengthUnits, onscreenValueBoxesMaxValue, fontName, recentlyUsedFontNames, defaultFontName, maxValue );
				throw;
			}
		}

		public string GenerateRtf()
		{
			try
			{
				return TextEditor.GenerateRtf();
			}
			catch( Exception exc )
			{
				StackTrace st = new StackTrace();
				ExceptionHandler.HandleException( exc, this.GetType(), MethodBase.GetCurrentMethod(), st.GetFrame( 0 ).GetFileLineNumber() );
				throw;
			}
		}

		/// <summary>
		/// Height is set on the editor before width.
		/// </summary>
		public void SetWidthAndHeight( float textBoxWidth, float textBoxHeight )
		{
			try
			{
				TextEditor.TextBoxHeight = textBoxHeight;
				TextEditor.TextBoxWidth = textBoxWidth;
			}
			catch( Exception exc )
			{
				StackTrace st = new StackTrace();
				ExceptionHandler.HandleException( exc, this.GetType(), MethodBase.GetCurrentMethod(), st.GetFrame( 0 ).GetFileLineNumber(), textBoxWidth, textBoxHeight );
				throw;
			}
		}

		/// <summary>
		/// Loads the start offset and direction into their controls and stores the path shape;
		/// setting PathShape shows the arc options panel only for arc-type elliptical arcs.
		/// </summary>
		public void SetPathTextParameters( float startOffset, PathTextDirection textDirection, IxtadorShape pathShape )
		{
			try
			{
				StartOffset = startOffset;
				TextDirection = textDirection;
				PathShape = pathShape;
				LoadShapeSettings( pathShape );
			}
			catch( Exception exc )
			{
				StackTrace st = new StackTrace();
				ExceptionHandler.HandleException( exc, this.GetType(), MethodBase.GetCurrentMethod(), st.GetFrame( 0 ).GetFileLineNumber(), startOffset, textDirection, pathShape );
				throw;
			}
		}

		/// <summary>
		/// Width and height reach the editor before the shape is loaded; vertical and horizontal
		/// alignment are assigned last, so the editor ends up with the shape's alignment.
		/// </summary>
		public void SetTextShape( IxtadorText text )
		{
			try
			{
				SetWidthAndHeight( text.TextBoxWidth, text.TextBoxHeight );
				TextEditor.SetTextShape( text );
				RefreshFontControls();
				RefreshParagraphControls();
				LoadShapeSettings( text );
				TextEditor.TextVerticalAlign = text.VerticalAlign;
				TextEditor.TextHorizontalAlign = text.HorizontalAlign;
			}
			catch( Exception exc )
			{
				StackTrace st = new StackTrace();
				ExceptionHandler.HandleException( exc, this.GetType(), MethodBase.GetCurrentMethod(), st.GetFrame( 0 ).GetFileLineNumber(), text );
				throw;
			}
		}

		/// <summary>
		/// Path text has no text box, so width and height are zeroed first. Shape settings are
		/// loaded from the path, and PathShape is set last, which also updates the arc options
		/// panel.
		/// </summary>
		public void SetTextShape( IxtadorPathText text )
		{
			try
			{
				SetWidthAndHeight( 0F, 0F );
				TextEditor.SetTextShape( text );
				RefreshFontControls();
				LoadPathTextSettings( text );
				RefreshParagraphControls();
				LoadTextVariables( text );
				LoadShapeSettings( text.Path );
				PathShape = text.Path;
			}
			catch( Exception exc )
			{
				StackTrace st = new StackTrace();
				ExceptionHandler.HandleException( exc, this.GetType(), MethodBase.GetCurrentMethod(), st.GetFrame( 0 ).GetFileLineNumber(), text );
				throw;
			}
		}

		public CanvasDialogType DialogType
		{
			get
			{
				try
				{
					// The dialog always reports itself as the text editor type.
					return CanvasDialogType.TextEditor;
				}
				catch( Exception exc )
				{
					StackTrace st = new StackTrace();
					ExceptionHandler.HandleException( exc, this.GetType(), MethodBase.GetCurrentMethod(), st.GetFrame( 0 ).GetFileLineNumber() );
					throw;
				}
			}
		}

		/// <summary>
		/// Restores the font combo size, then shows the dialog modally. Whatever the result, the
		/// recent font names and the drop-down size are saved to the project type preference. Only
		/// OK commits the changes and returns OK; every other result returns Cancel.
		/// </summary>
		public DialogResult ShowFormModal()
		{
			try
			{
				RestoreFontComboSize();
				DialogResult result = ShowDialog();
				TwoDProjectTypePreference preference = projectServices.TwoDScanProjectService.ProjectTypePreference;
				ObservableCollection<FontEntry> recentFonts = teldenoFontCombo.RecentFonts;

				// Each recent FontEntry is reduced to its name in order; Initialize and
				// LoadRecentlyUsedFontNames read recent names from RecentlyUsedFontNames on the
				// same ProjectTypePreference property.
				preference.SetRecentlyUsedFontNames( recentFonts.Convert<FontEntry, string>( fontEntry => fontEntry.Name ).ToCollection<string>() );
				// The drop-down width and height are truncated to int for the Size.
				projectServices.TwoDScanProjectService.ProjectTypePreference.TextEditorFontComboSize = new Size( ( int )teldenoFontCombo.DropDownWidth, ( int )teldenoFontCombo.DropDownHeight );

				if( result == DialogResult.OK )
				{
					CommitChanges();
					return DialogResult.OK;
				}

				return DialogResult.Cancel;
			}
			catch( Exception exc )
			{
				StackTrace st = new StackTrace();
				ExceptionHandler.HandleException( exc, this.GetType(), MethodBase.GetCurrentMethod(), st.GetFrame( 0 ).GetFileLineNumber() );
				throw;
			}
		}

		/// <summary>
		/// Close triggers OnClosing, which cancels the first close after ShowDialog while
		/// showDialogWasCalled is set.
		/// </summary>
		public void CloseForm()
		{
			try
			{
				Close();
			}
			catch( Exception exc )
			{
				StackTrace st = new StackTrace();
				ExceptionHandler.HandleException( exc, this.GetType(), MethodBase.GetCurrentMethod(), st.GetFrame( 0 ).GetFileLineNumber() );
				throw;
			}
		}

		public bool EnableTextReverseSupport
		{
			get
			{
				try
				{
					return enableTextReverseSupport;
				}
				catch( Exception exc )
				{
					StackTrace st = new StackTrace();
					ExceptionHandler.HandleException( exc, this.GetType(), MethodBase.GetCurrentMethod(), st.GetFrame( 0 ).GetFileLineNumber() );
					throw;
				}
			}
			set
			{
				try
				{
					// The reverse check box is enabled exactly when reverse support is on.
					enableTextReverseSupport = value;

					if( enableTextReverseSupport )
						chkPathTextReverse.Enabled = true;
					else
						chkPathTextReverse.Enabled = false;
				}
				catch( Exception exc )
				{
					StackTrace st = new StackTrace();
					ExceptionHandler.HandleException( exc, this.GetType(), MethodBase.GetCurrentMethod(), st.GetFrame( 0 ).GetFileLineNumber(), value );
					throw;
				}
			}
		}

		public bool IsPathText
		{
			get
			{
				try
				{
					return isPathText;
				}
				catch( Exception exc )
				{
					StackTrace st = new StackTrace();
					ExceptionHandler.HandleException( exc, this.GetType(), MethodBase.GetCurrentMethod(), st.GetFrame( 0 ).GetFileLineNumber() );
					throw;
				}
			}
			set
			{
				try
				{
					isPathText = value;
				}
				catch( Exception exc )
				{
					StackTrace st = new StackTrace();
					ExceptionHandler.HandleException( exc, this.GetType(), MethodBase.GetCurrentMethod(), st.GetFrame( 0 ).GetFileLineNumber(), value );
					throw;
				}
			}
		}

		/// <summary>
		/// Only stores the flag and updates no controls here, unlike EnableSerialization;
		/// ApplyModifyTextObject reads it to decide whether to copy TextProperties.
		/// </summary>
		public bool EnableDynamicText
		{
			get
			{
				try
				{
					return enableDynamicText;
				}
				catch( Exception exc )
				{
					StackTrace st = new StackTrace();
					ExceptionHandler.HandleException( exc, this.GetType(), MethodBase.GetCurrentMethod(), st.GetFrame( 0 ).GetFileLineNumber() );
					throw;
				}
			}
			set
			{
				try
				{
					enableDynamicText = value;
				}
				catch( Exception exc )
				{
					StackTrace st = new StackTrace();
					ExceptionHandler.HandleException( exc, this.GetType(), MethodBase.GetCurrentMethod(), st.GetFrame( 0 ).GetFileLineNumber(), value );
					throw;
				}
			}
		}

		/// <summary>
		/// The object held here is what ApplyModifyTextObject copies into a shape when dynamic text
		/// is on.
		/// </summary>
		public TextProperties TextProperties
		{
			get
			{
				try
				{
					return textProperties;
				}
				catch( Exception exc )
				{
					StackTrace st = new StackTrace();
					ExceptionHandler.HandleException( exc, this.GetType(), MethodBase.GetCurrentMethod(), st.GetFrame( 0 ).GetFileLineNumber() );
					throw;
				}
			}
			set
			{
				try
				{
					textProperties = value;
				}
				catch( Exception exc )
				{
					StackTrace st = new StackTrace();
					ExceptionHandler.HandleException( exc, this.GetType(), MethodBase.GetCurrentMethod(), st.GetFrame( 0 ).GetFileLineNumber(), value );
					throw;
				}
			}
		}

		/// <summary>
		/// Start offset, baseline offset and spacing read and write their value boxes directly, so
		/// each value is whatever its box currently holds.
		/// </summary>
		public float StartOffset
		{
			get
			{
				try
				{
					return nmtxtPathTextStartOffset.TextBoxValue;
				}
				catch( Exception exc )
				{
					StackTrace st = new StackTrace();
					ExceptionHandler.HandleException( exc, this.GetType(), MethodBase.GetCurrentMethod(), st.GetFrame( 0 ).GetFileLineNumber() );
					throw;
				}
			}
			set
			{
				try
				{
					nmtxtPathTextStartOffset.TextBoxValue = value;
				}
				catch( Exception exc )
				{
					StackTrace st = new StackTrace();
					ExceptionHandler.HandleException( exc, this.GetType(), MethodBase.GetCurrentMethod(), st.GetFrame( 0 ).GetFileLineNumber(), value );
					throw;
				}
			}
		}

		public float PathTextBaselineOffset
		{
			get
			{
				try
				{
					return nmtxtPathTextBaselineOffset.TextBoxValue;
				}
				catch( Exception exc )
				{
					StackTrace st = new StackTrace();
					ExceptionHandler.HandleException( exc, this.GetType(), MethodBase.GetCurrentMethod(), st.GetFrame( 0 ).GetFileLineNumber() );
					throw;
				}
			}
			set
			{
				try
				{
					nmtxtPathTextBaselineOffset.TextBoxValue = value;
				}
				catch( Exception exc )
				{
					StackTrace st = new StackTrace();
					ExceptionHandler.HandleException( exc, this.GetType(), MethodBase.GetCurrentMethod(), st.GetFrame( 0 ).GetFileLineNumber(), value );
					throw;
				}
			}
		}

		public float TextSpace
		{
			get
			{
				try
				{
					return nmtxtPathTextSpacing.TextBoxValue;
				}
				catch( Exception exc )
				{
					StackTrace st = new StackTrace();
					ExceptionHandler.HandleException( exc, this.GetType(), MethodBase.GetCurrentMethod(), st.GetFrame( 0 ).GetFileLineNumber() );
					throw;
				}
			}
			set
			{
				try
				{
					nmtxtPathTextSpacing.TextBoxValue = value;
				}
				catch( Exception exc )
				{
					StackTrace st = new StackTrace();
					ExceptionHandler.HandleException( exc, this.GetType(), MethodBase.GetCurrentMethod(), st.GetFrame( 0 ).GetFileLineNumber(), value );
					throw;
				}
			}
		}

		/// <summary>
		/// The direction is the combo's selected index cast to the enum, so the combo items must
		/// follow PathTextDirection's order; with no selection the index is -1 and casts to -1.
		/// </summary>
		public PathTextDirection TextDirection
		{
			get
			{
				try
				{
					return ( PathTextDirection )cmbPathTextDirection.SelectedIndex;
				}
				catch( Exception exc )
				{
					StackTrace st = new StackTrace();
					ExceptionHandler.HandleException( exc, this.GetType(), MethodBase.GetCurrentMethod(), st.GetFrame( 0 ).GetFileLineNumber() );
					throw;
				}
			}
			set
			{
				try
				{
					cmbPathTextDirection.SelectedIndex = ( int )value;
				}
				catch( Exception exc )
				{
					StackTrace st = new StackTrace();
					ExceptionHandler.HandleException( exc, this.GetType(), MethodBase.GetCurrentMethod(), st.GetFrame( 0 ).GetFileLineNumber(), value );
					throw;
				}
			}
		}

		/// <summary>
		/// Alignment uses the same index-to-enum mapping, so the combo items must follow
		/// PathTextAlign's order.
		/// </summary>
		public PathTextAlign TextAlign
		{
			get
			{
				try
				{
					return ( PathTextAlign )cmbPathTextAlign.SelectedIndex;
				}
				catch( Exception exc )
				{
					StackTrace st = new StackTrace();
					ExceptionHandler.HandleException( exc, this.GetType(), MethodBase.GetCurrentMethod(), st.GetFrame( 0 ).GetFileLineNumber() );
					throw;
				}
			}
			set
			{
				try
				{
					cmbPathTextAlign.SelectedIndex = ( int )value;
				}
				catch( Exception exc )
				{
					StackTrace st = new StackTrace();
					ExceptionHandler.HandleException( exc, this.GetType(), MethodBase.GetCurrentMethod(), st.GetFrame( 0 ).GetFileLineNumber(), value );
					throw;
				}
			}
		}

		public bool EnablePathDeformation
		{
			get
			{
				try
				{
					return chkPathTextDeform.Checked;
				}
				catch( Exception exc )
				{
					StackTrace st = new StackTrace();
					ExceptionHandler.HandleException( exc, this.GetType(), MethodBase.GetCurrentMethod(), st.GetFrame( 0 ).GetFileLineNumber() );
					throw;
				}
			}
			set
			{
				try
				{
					chkPathTextDeform.Checked = value;
				}
				catch( Exception exc )
				{
					StackTrace st = new StackTrace();
					ExceptionHandler.HandleException( exc, this.GetType(), MethodBase.GetCurrentMethod(), st.GetFrame( 0 ).GetFileLineNumber(), value );
					throw;
				}
			}
		}

		public bool EnablePathTextReverse
		{
			get
			{
				try
				{
					return chkPathTextReverse.Checked;
				}
				catch( Exception exc )
				{
					StackTrace st = new StackTrace();
					ExceptionHandler.HandleException( exc, this.GetType(), MethodBase.GetCurrentMethod(), st.GetFrame( 0 ).GetFileLineNumber() );
					throw;
				}
			}
			set
			{
				try
				{
					chkPathTextReverse.Checked = value;
				}
				catch( Exception exc )
				{
					StackTrace st = new StackTrace();
					ExceptionHandler.HandleException( exc, this.GetType(), MethodBase.GetCurrentMethod(), st.GetFrame( 0 ).GetFileLineNumber(), value );
					throw;
				}
			}
		}

		public IxtadorShape PathShape
		{
			get
			{
				try
				{
					return pathShape;
				}
				catch( Exception exc )
				{
					StackTrace st = new StackTrace();
					ExceptionHandler.HandleException( exc, this.GetType(), MethodBase.GetCurrentMethod(), st.GetFrame( 0 ).GetFileLineNumber() );
					throw;
				}
			}
			// Hides the arc options panel first, then shows it only when the new path is an
			// IxtadorEllipticalArc whose manipulator type is Arc or ThreePointArc; null or any
			// other shape keeps it hidden.
			set
			{
				IxtadorEllipticalArc arc = default( IxtadorEllipticalArc );

				try
				{
					pathShape = value;
					pnlArcOptions.Visible = false;

					if( pathShape != null )
					{
						arc = pathShape as IxtadorEllipticalArc;

						if( arc != null )
						{
							if( arc.Manipulator.ManipulatorType == ManipulatorType.Arc || arc.Manipulator.ManipulatorType == ManipulatorType.ThreePointArc )
							{
								pnlArcOptions.Visible = true;
							}
						}
					}
				}
				catch( Exception exc )
				{
					StackTrace st = new StackTrace();
					ExceptionHandler.HandleException( exc, this.GetType(), MethodBase.GetCurrentMethod(), st.GetFrame( 0 ).GetFileLineNumber(), value, arc );
					throw;
				}
			}
		}

		/// <summary>
		/// Always reports multiline support; the setter ignores its value.
		/// </summary>
		public bool EnableMultilineSupport
		{
			get
			{
				try
				{
					return true;
				}
				catch( Exception exc )
				{
					StackTrace st = new StackTrace();
					ExceptionHandler.HandleException( exc, this.GetType(), MethodBase.GetCurrentMethod(), st.GetFrame( 0 ).GetFileLineNumber() );
					throw;
				}
			}
			set
			{
			}
		}

		public bool EnableSerialization
		{
			get
			{
				try
				{
					return enableSerialization;
				}
				catch( Exception exc )
				{
					StackTrace st = new StackTrace();
					ExceptionHandler.HandleException( exc, this.GetType(), MethodBase.GetCurrentMethod(), st.GetFrame( 0 ).GetFileLineNumber() );
					throw;
				}
			}
			// Enabling serialization clears all editor text before the serialization controls are
			// updated; disabling it keeps the text.
			set
			{
				try
				{
					enableSerialization = value;

					if( enableSerialization )
					{
						TextEditor.ClearAll();
					}

					UpdateSerializationControls( enableSerialization );
				}
				catch( Exception exc )
				{
					StackTrace st = new StackTrace();
					ExceptionHandler.HandleException( exc, this.GetType(), MethodBase.GetCurrentMethod(), st.GetFrame( 0 ).GetFileLineNumber(), value );
					throw;
				}
			}
		}

		public SerialNumberVariableSettings SerialNumberSettings
		{
			get
			{
				try
				{
					return serialNumberSettings;
				}
				catch( Exception exc )
				{
					StackTrace st = new StackTrace();
					ExceptionHandler.HandleException( exc, this.GetType(), MethodBase.GetCurrentMethod(), st.GetFrame( 0 ).GetFileLineNumber() );
					throw;
				}
			}
			set
			{
				try
				{
					serialNumberSettings = value;
				}
				catch( Exception exc )
				{
					StackTrace st = new StackTrace();
					ExceptionHandler.HandleException( exc, this.GetType(), MethodBase.GetCurrentMethod(), st.GetFrame( 0 ).GetFileLineNumber(), value );
					throw;
				}
			}
		}

		/// <summary>
		/// Returns true whenever an existing shape is being edited, meaning an edited text or
		/// path-text shape is set or the edit mode is Modify; otherwise it returns the flag stored
		/// by the setter.
		/// </summary>
		public bool IsReCreate
		{
			get
			{
				try
				{
					bool isEditingExistingShape = editedTextShape != null || editedPathTextShape != null || editMode == TextEditMode.Modify;

					if( !isEditingExistingShape )
						return isReCreate;

					return true;
				}
				catch( Exception exc )
				{
					StackTrace st = new StackTrace();
					ExceptionHandler.HandleException( exc, this.GetType(), MethodBase.GetCurrentMethod(), st.GetFrame( 0 ).GetFileLineNumber() );
					throw;
				}
			}
			set
			{
				try
				{
					isReCreate = value;
				}
				catch( Exception exc )
				{
					StackTrace st = new StackTrace();
					ExceptionHandler.HandleException( exc, this.GetType(), MethodBase.GetCurrentMethod(), st.GetFrame( 0 ).GetFileLineNumber(), value );
					throw;
				}
			}
		}
	}
}
