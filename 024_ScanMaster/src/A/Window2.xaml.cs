/*
 * Builds barcode settings objects from the barcode editor's bound properties, and handles the
 * editor's value events and commands. CreateBarcodeSettings reads the selected barcode subtype and
 * compares it in turn against five specific types. It fills the matching settings class from
 * shared editor fields (height, quiet zone, text, hatch pattern, marking order) plus that type's
 * own fields, and any other subtype becomes linear settings. Commit, Cancel and the human-readable
 * edit hand off to other members of the partial class, and both CanExecute checks depend on a
 * selected serialization variable. Every method, on an exception, passes the exception and its
 * current state to QPK and then rethrows it unchanged.
 */
using System;

using Ixtador.Forms.Cad;
using Ixtador.Forms.Wpf.Controls;
using Ixtador.Framework.Barcode;

using ScanMaster.Data.Shapes;

using ScanMasterDesigner.Framework.Wpf;

namespace A
{
  internal partial class BarcodeEditorViewModel : PropertyStoreViewModelBase, ICanvasDialog
  {
    /// <summary>
    /// Returns null when no subtype is selected; otherwise it returns exactly one settings object,
    /// chosen by an if/else chain in which the first matching subtype wins. The hatch pattern is
    /// created once, and that same instance goes into whichever settings object is built. Locals
    /// are declared before the try so the catch block can report how far construction got.
    /// </summary>
    public BarcodeSettings CreateBarcodeSettings()
    {
      BarcodeSettings result = null;
      BarcodeHatchPattern hatchPattern = null;
      BarcodeType? selectedBarcodeSubType = null;
      BarcodeType barcodeType = default(BarcodeType);
      DataMatrixSettings dataMatrixSettings = null;
      QRCodeSettings qrCodeSettings = null;
      MicroQRCodeSettings microQRCodeSettings = null;
      PDF417BarcodeSetting pdf417BarcodeSetting = null;
      MacroPDF417BarcodeSetting macroPdf417BarcodeSetting = null;
      SEMI_T7_0516Settings semiSettings = null;
      LinearBarcodeSettings linearBarcodeSettings = null;
      try
      {
        // The hatch pattern is created before the subtype null check, so this work happens on
        // every call, even those that return null.
        hatchPattern = this.CreateHatchPattern();
        selectedBarcodeSubType = this.SelectedBarcodeSubType;
        if (selectedBarcodeSubType == null)
        {
          result = null;
        }
        else
        {
          // The property is read again before each comparison instead of reusing the earlier read,
          // so each test sees the property's value at that moment.
          selectedBarcodeSubType = this.SelectedBarcodeSubType;
          // The comparison target comes from ROK.A with a fixed argument, and each later branch
          // passes its own argument, so the five special-cased types are defined only by those
          // calls.
          barcodeType = (BarcodeType)ROK.A(106799);
          if (selectedBarcodeSubType != null && selectedBarcodeSubType.GetValueOrDefault() == barcodeType)
          {
            // BarcodeType is not assigned in this initializer, unlike in the other branches, so
            // the object keeps the value its type starts with. DataMatrixSize comes from the
            // editor here, whereas the SEMI branch fixes it.
            dataMatrixSettings = new DataMatrixSettings
            {
              Height = this.Height,
              DataMatrixFormat = this.DataMatrixFormat,
              DataMatrixSize = this.DataMatrixSize,
              AutoExpand = this.AutoExpand,
              InvertImage = this.Invert,
              QuietZone = this.QuietZone,
              HatchPattern = hatchPattern,
              Text = this.Text,
              MarkingOrder = this.MarkingOrder
            };
            // Vertical wins when both scan directions are enabled. If neither is enabled,
            // HatchingDirection and HatchLineDirection are left as the new object has them. The
            // same precedence repeats in every branch except the linear one.
            if (this.IsVerticalScanDirectionEnabled)
            {
              dataMatrixSettings.HatchingDirection = this.VerticalHatchingDirection;
              dataMatrixSettings.HatchLineDirection = this.VerticalHatchLineDirection;
            }
            else if (this.IsHorizontalScanDirectionEnabled)
            {
              dataMatrixSettings.HatchingDirection = this.HorizontalHatchingDirection;
              dataMatrixSettings.HatchLineDirection = this.HorizontalHatchLineDirection;
            }
            result = dataMatrixSettings;
          }
          else
          {
            selectedBarcodeSubType = this.SelectedBarcodeSubType;
            barcodeType = (BarcodeType)ROK.A(106803);
            if (selectedBarcodeSubType != null && selectedBarcodeSubType.GetValueOrDefault() == barcodeType)
            {
              // QR settings take the QR-specific size and mask pattern, and the error correction
              // level and encoding mode are shared with the Micro QR branch below.
              qrCodeSettings = new QRCodeSettings
              {
                BarcodeType = (BarcodeType)ROK.A(106807),
                Height = this.Height,
                InvertImage = this.Invert,
                QuietZone = this.QuietZone,
                HatchPattern = hatchPattern,
                AutoExpand = this.AutoExpand,
                Text = this.Text,
                ErrorCorrectionLevel = this.QRCodeErrorCorrectionLevel,
                QRCodeSize = this.QRCodeSize,
                EncodingMode = this.QRCodeEncodingMode,
                MaskPattern = this.QRCodeMaskPattern,
                MarkingOrder = this.MarkingOrder
              };
              if (this.IsVerticalScanDirectionEnabled)
              {
                qrCodeSettings.HatchingDirection = this.VerticalHatchingDirection;
                qrCodeSettings.HatchLineDirection = this.VerticalHatchLineDirection;
              }
              else if (this.IsHorizontalScanDirectionEnabled)
              {
                qrCodeSettings.HatchingDirection = this.HorizontalHatchingDirection;
                qrCodeSettings.HatchLineDirection = this.HorizontalHatchLineDirection;
              }
              result = qrCodeSettings;
            }
            else
            {
              selectedBarcodeSubType = this.SelectedBarcodeSubType;
              barcodeType = (BarcodeType)ROK.A(106811);
              if (selectedBarcodeSubType != null && selectedBarcodeSubType.GetValueOrDefault() == barcodeType)
              {
                // Uses the same QRCodeErrorCorrectionLevel and QRCodeEncodingMode as the QR
                // branch, but takes size and mask from the Micro QR properties. Switching between
                // the two subtypes therefore keeps correction and encoding, while size and mask
                // stay separate.
                microQRCodeSettings = new MicroQRCodeSettings
                {
                  BarcodeType = (BarcodeType)ROK.A(106815),
                  Height = this.Height,
                  InvertImage = this.Invert,
                  QuietZone = this.QuietZone,
                  HatchPattern = hatchPattern,
                  AutoExpand = this.AutoExpand,
                  Text = this.Text,
                  ErrorCorrectionLevel = this.QRCodeErrorCorrectionLevel,
                  QRCodeSize = this.MicroQRCodeSize,
                  EncodingMode = this.QRCodeEncodingMode,
                  MaskPattern = this.MicroQRCodeMaskPattern,
                  MarkingOrder = this.MarkingOrder
                };
                if (this.IsVerticalScanDirectionEnabled)
                {
                  microQRCodeSettings.HatchingDirection = this.VerticalHatchingDirection;
                  microQRCodeSettings.HatchLineDirection = this.VerticalHatchLineDirection;
                }
                else if (this.IsHorizontalScanDirectionEnabled)
                {
                  microQRCodeSettings.HatchingDirection = this.HorizontalHatchingDirection;
                  microQRCodeSettings.HatchLineDirection = this.HorizontalHatchLineDirection;
                }
                result = microQRCodeSettings;
              }
              else
              {
                selectedBarcodeSubType = this.SelectedBarcodeSubType;
                barcodeType = (BarcodeType)ROK.A(106819);
                if (selectedBarcodeSubType != null && selectedBarcodeSubType.GetValueOrDefault() == barcodeType)
                {
                  // The exact-type comparison means a subclass of LineBarcodeHatchPattern is not
                  // cast here and keeps its MergeCells value. Setting MergeCells changes the
                  // shared hatch pattern instance before it is placed in the settings.
                  if (hatchPattern.GetType() == typeof(LineBarcodeHatchPattern))
                  {
                    ((LineBarcodeHatchPattern)hatchPattern).MergeCells = ROK.A(106823) != 0;
                  }
                  // Unlike the matrix-style branches, PDF417 also carries Width, row and column
                  // counts, compact mode and its own error correction level. NumberOfColomns is
                  // the settings type's property name as it stands.
                  pdf417BarcodeSetting = new PDF417BarcodeSetting
                  {
                    BarcodeType = (BarcodeType)ROK.A(106827),
                    Height = this.Height,
                    Width = this.Width,
                    AutoExpand = this.AutoExpand,
                    InvertImage = this.Invert,
                    QuietZone = this.QuietZone,
                    HatchPattern = hatchPattern,
                    Text = this.Text,
                    MarkingOrder = this.MarkingOrder,
                    NumberOfRows = this.NumberOfRows,
                    NumberOfColomns = this.NumberOfColumns,
                    CompactMode = this.PDF417CompactMode,
                    ErrorCorrectionLevel = this.PDF417ErrorCorrectionLevel
                  };
                  if (this.IsVerticalScanDirectionEnabled)
                  {
                    pdf417BarcodeSetting.HatchingDirection = this.VerticalHatchingDirection;
                    pdf417BarcodeSetting.HatchLineDirection = this.VerticalHatchLineDirection;
                  }
                  else if (this.IsHorizontalScanDirectionEnabled)
                  {
                    pdf417BarcodeSetting.HatchingDirection = this.HorizontalHatchingDirection;
                    pdf417BarcodeSetting.HatchLineDirection = this.HorizontalHatchLineDirection;
                  }
                  result = pdf417BarcodeSetting;
                }
                else
                {
                  selectedBarcodeSubType = this.SelectedBarcodeSubType;
                  barcodeType = (BarcodeType)ROK.A(106831);
                  if (selectedBarcodeSubType != null && selectedBarcodeSubType.GetValueOrDefault() == barcodeType)
                  {
                    // Applies the same exact-type MergeCells adjustment as the PDF417 branch, with
                    // its own ROK.A argument.
                    if (hatchPattern.GetType() == typeof(LineBarcodeHatchPattern))
                    {
                      ((LineBarcodeHatchPattern)hatchPattern).MergeCells = ROK.A(106835) != 0;
                    }
                    // Macro PDF417 is filled from exactly the same editor fields as plain PDF417,
                    // and only the BarcodeType value differs.
                    macroPdf417BarcodeSetting = new MacroPDF417BarcodeSetting
                    {
                      BarcodeType = (BarcodeType)ROK.A(106839),
                      Height = this.Height,
                      Width = this.Width,
                      AutoExpand = this.AutoExpand,
                      InvertImage = this.Invert,
                      QuietZone = this.QuietZone,
                      HatchPattern = hatchPattern,
                      Text = this.Text,
                      MarkingOrder = this.MarkingOrder,
                      NumberOfRows = this.NumberOfRows,
                      NumberOfColomns = this.NumberOfColumns,
                      CompactMode = this.PDF417CompactMode,
                      ErrorCorrectionLevel = this.PDF417ErrorCorrectionLevel
                    };
                    if (this.IsVerticalScanDirectionEnabled)
                    {
                      macroPdf417BarcodeSetting.HatchingDirection = this.VerticalHatchingDirection;
                      macroPdf417BarcodeSetting.HatchLineDirection = this.VerticalHatchLineDirection;
                    }
                    else if (this.IsHorizontalScanDirectionEnabled)
                    {
                      macroPdf417BarcodeSetting.HatchingDirection = this.HorizontalHatchingDirection;
                      macroPdf417BarcodeSetting.HatchLineDirection = this.HorizontalHatchLineDirection;
                    }
                    result = macroPdf417BarcodeSetting;
                  }
                  else
                  {
                    selectedBarcodeSubType = this.SelectedBarcodeSubType;
                    barcodeType = (BarcodeType)ROK.A(106843);
                    if (selectedBarcodeSubType != null && selectedBarcodeSubType.GetValueOrDefault() == barcodeType)
                    {
                      // IsSEMI_T7_0516 and DataMatrixSize are fixed from ROK.A results instead of
                      // editor values, so the editor's DataMatrixSize choice has no effect for
                      // this subtype. DataMatrixFormat is still taken from the editor.
                      semiSettings = new SEMI_T7_0516Settings
                      {
                        BarcodeType = (BarcodeType)ROK.A(106847),
                        IsSEMI_T7_0516 = ROK.A(106851) != 0,
                        Height = this.Height,
                        DataMatrixFormat = this.DataMatrixFormat,
                        DataMatrixSize = (DataMatrixSize)ROK.A(106855),
                        AutoExpand = this.AutoExpand,
                        InvertImage = this.Invert,
                        QuietZone = this.QuietZone,
                        HatchPattern = hatchPattern,
                        Text = this.Text,
                        MarkingOrder = this.MarkingOrder
                      };
                      if (this.IsVerticalScanDirectionEnabled)
                      {
                        semiSettings.HatchingDirection = this.VerticalHatchingDirection;
                        semiSettings.HatchLineDirection = this.VerticalHatchLineDirection;
                      }
                      else if (this.IsHorizontalScanDirectionEnabled)
                      {
                        semiSettings.HatchingDirection = this.HorizontalHatchingDirection;
                        semiSettings.HatchLineDirection = this.HorizontalHatchLineDirection;
                      }
                      result = semiSettings;
                    }
                    else
                    {
                      // Every subtype not matched above lands here, so all remaining values
                      // produce linear settings. This branch repeats the MergeCells adjustment
                      // with its own ROK.A argument.
                      if (hatchPattern.GetType() == typeof(LineBarcodeHatchPattern))
                      {
                        ((LineBarcodeHatchPattern)hatchPattern).MergeCells = ROK.A(106859) != 0;
                      }
                      // The selected subtype is copied as-is into BarcodeType, so this branch
                      // keeps the exact linear type chosen. PrintRatio is set only here, and the
                      // hatching direction properties are not set at all.
                      linearBarcodeSettings = new LinearBarcodeSettings();
                      ((BarcodeSettings)linearBarcodeSettings).BarcodeType = this.SelectedBarcodeSubType.Value;
                      ((BarcodeSettings)linearBarcodeSettings).Height = this.Height;
                      linearBarcodeSettings.Width = this.Width;
                      linearBarcodeSettings.PrintRatio = this.PrintRatio;
                      ((BarcodeSettings)linearBarcodeSettings).InvertImage = this.Invert;
                      ((BarcodeSettings)linearBarcodeSettings).QuietZone = this.QuietZone;
                      ((BarcodeSettings)linearBarcodeSettings).HatchPattern = hatchPattern;
                      ((BarcodeSettings)linearBarcodeSettings).Text = this.Text;
                      ((BarcodeSettings)linearBarcodeSettings).MarkingOrder = this.MarkingOrder;
                      // This runs after the shared fields are filled, so the human-readable view
                      // model receives the completed linear settings object.
                      this.HumanReadableDataVM.UpdatePropertiesFromProperties(linearBarcodeSettings);
                      result = linearBarcodeSettings;
                    }
                  }
                }
              }
            }
          }
        }
      }
      catch (Exception ex)
      {
        // Slot order is fixed: the view model, then the hatch pattern, the subtype and the last
        // comparison value, then one slot per settings type in branch order. Slots for branches
        // not reached hold null, or the default value for barcodeType.
        object[] array = new object[11];
        array[0] = this;
        array[1] = hatchPattern;
        array[2] = selectedBarcodeSubType;
        array[3] = barcodeType;
        array[4] = dataMatrixSettings;
        array[5] = qrCodeSettings;
        array[6] = microQRCodeSettings;
        array[7] = pdf417BarcodeSetting;
        array[8] = macroPdf417BarcodeSetting;
        array[9] = semiSettings;
        array[10] = linearBarcodeSettings;
        QPK.A(ex, array);
        // throw; rethrows the original exception with its stack trace intact, so callers still see
        // the failure after QPK.A has received the state.
        throw;
      }
      return result;
    }

    /// <summary>
    /// Forwards the properties only when HumanReadableDataVM exists; when it is null, the call does
    /// nothing.
    /// </summary>
    public void UpdatePropertiesFromProperties(BarcodeProperties barcodeProperties)
    {
      try
      {
        if (this.HumanReadableDataVM != null)
        {
          this.HumanReadableDataVM.SetupPropertiesFromProperties(barcodeProperties);
        }
      }
      catch (Exception ex)
      {
        QPK.D(ex, this, barcodeProperties);
        throw;
      }
    }

    /// <summary>
    /// Raises change notifications for Height and CanCommit so that bindings re-read both values
    /// after the selected geometries' attributes change. Nothing else is recomputed here.
    /// </summary>
    public void UpdateAfterSelectedGeometriesAttributesChanged()
    {
      try
      {
        base.RaisePropertyChanged<float>(() => this.Height);
        base.RaisePropertyChanged<bool>(() => this.CanCommit);
      }
      catch (Exception ex)
      {
        QPK.A(ex, this);
        throw;
      }
    }

    /// <summary>
    /// Height is handled while the entered value is still being validated, whereas line spacing
    /// below is handled only once its value is committed. Both pass the validation arguments
    /// through unchanged.
    /// </summary>
    private void heightIntegerEditor_OnValueValidating(InputValidationArgs<int> obj)
    {
      try
      {
        this.UpdateHeight(obj);
      }
      catch (Exception ex)
      {
        QPK.D(ex, this, obj);
        throw;
      }
    }

    private void lineSpaceIntegerEditor_OnValueCommitting(InputValidationArgs<int> obj)
    {
      try
      {
        this.UpdateLineSpacing(obj);
      }
      catch (Exception ex)
      {
        QPK.D(ex, this, obj);
        throw;
      }
    }

    /// <summary>
    /// Commit saves through SaveCurrentDefinitions and Cancel discards through CancelChanges.
    /// Neither method checks CommitCanExecute itself.
    /// </summary>
    private void Commit()
    {
      try
      {
        this.SaveCurrentDefinitions();
      }
      catch (Exception ex)
      {
        QPK.A(ex, this);
        throw;
      }
    }

    private void Cancel()
    {
      try
      {
        this.CancelChanges();
      }
      catch (Exception ex)
      {
        QPK.A(ex, this);
        throw;
      }
    }

    /// <summary>
    /// Commit is available only when a serialization variable is selected;
    /// EditHumanReadableCanExecute below applies the same rule to the human-readable edit.
    /// </summary>
    private bool CommitCanExecute()
    {
      try
      {
        return this.SelectedSerializationVariable != null;
      }
      catch (Exception ex)
      {
        QPK.A(ex, this);
        throw;
      }
    }

    /// <summary>
    /// Opens the human-readable editing through EditHumanReadable, and its availability is gated by
    /// EditHumanReadableCanExecute.
    /// </summary>
    private void HumanReadableDataVM_Edit()
    {
      try
      {
        this.EditHumanReadable();
      }
      catch (Exception ex)
      {
        QPK.A(ex, this);
        throw;
      }
    }

    private bool EditHumanReadableCanExecute()
    {
      try
      {
        return this.SelectedSerializationVariable != null;
      }
      catch (Exception ex)
      {
        QPK.A(ex, this);
        throw;
      }
    }
  }
}
