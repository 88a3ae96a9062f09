using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using ScanMasterDesigner.Framework.Wpf.Controls.Docking;
using ScanMaster.PropertyViewer.View.Shapes2D;
using ScanMaster.PropertyViewer.ViewModel.Shapes2D;
using ScanMaster.PropertyViewer.ViewModel;
using System.Collections.ObjectModel;
using Ixtador.Framework;
using ScanMasterDesigner.Framework.Wpf.Controls;
using ScanMasterDesigner.Framework.Native;
using WelveVex.ScanDevice.Base;
using ScanMaster.Data.Project;
using ScanMaster.Data.Shapes;
using Ixtador.Framework.Shapes;
using ScanMaster.PropertyViewer.ViewModel.PropertyPages2D;
using Ixtador.Framework.Barcode;
using System.Windows.Threading;
using System.Windows.Forms;
using MarkingOrder = WelveVex.ScanDevice.Base.MarkingOrder;

namespace ScanMaster.PropertyViewer.ViewModel.Shapes2D
{
    /// <summary>
    /// View model of the linear barcode property page
    /// </summary>
    [DataTemplateViewAttribute(typeof(LinearBarcodePropertyPage))]
    internal class LinearBarcodePropertyViewModel : BarcodePropertyPageVM
    {
        /// <summary>
        /// This variable is used initialize the font. As Selection changed will get invoked if fetching the current from linearbarcode settings.
        /// So use this variable to avoid invoking that event
        /// </summary>
        private bool _callSelectionChanged = false;
        
        /// <summary>
        /// Specifies whether a barcode is selected or not
        /// </summary>
        private bool _isBarcodeSelected = false;

        /// <summary>
        /// Specifies the visibility of the human readable text panel
        /// </summary>
        private string _selectVisibility;

        /// <summary>
        /// Specifies the list of fonts that can be selected in human readable text font in the propertypage.
        /// </summary>
        private List<FontHolder> _fontList;

        /// <summary>
        /// Specifies the selected font vm
        /// </summary>
        private HumamReadableFontVM _selectedFontVM;
        
        #region Ctor & Initialisation related functions

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="shapes">Specifies the shapes</param>
        /// <param name="propertyPageService">Specifies the IShape2DPropertyPageService that manages the platform related functionalities</param>
        public LinearBarcodePropertyViewModel(ObservableCollection<Shape2DViewModel> shapes, IShape2DPropertyPageService propertyPageService)
            : base(shapes, propertyPageService)
        {
            // FontList must be filled before anything reads SelectedFont, which searches it.
            FontList = GetFontObj();
            // This is set before any binding reads the font name, so the first read initialises
            // SelectedFontVM. It also keeps check-box events from writing to the shape while that
            // happens.
            _callSelectionChanged = true;
            UpdateControlsOnSelectionChanged(shapes);
        }

        /// <summary>
        /// Gets the width of the linear barcode
        /// </summary>
        /// 
        public float? Width
        {
            get { return this.GetFloatPropertyValue(this.GetBarcodeWidth); }
            set
            {
                if (value != null)
                {
                    // Values that fail length validation are dropped silently and not stored.
                    if (ValidateLengthProperty((float)value))
                    {
                        // Store and UI refresh happen only when the value was applied to the
                        // shapes.
                        if (this.SetFloatPropertyValue(this.SetWidthOfBarcode, (float)value, false))
                        {
                            this.SetToStore(() => this.Width, value);
                            this.UpdateReferencePositionUI();
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Gets the print ratio of the linear barcode
        /// </summary>
        /// 
        public float? PrintRatio
        {
            get { return this.GetFloatPropertyValue(this.GetBarcodePrintRatio); }
            set
            {
                if (value != null)
                {
                    // The print ratio is not length-validated here. Its bounds come only from
                    // PrintRatioMinimum and PrintRatioMaximum, which the binding may use.
                    if (this.SetFloatPropertyValue(this.SetBarcodePrintRatio, (float)value, false))
                    {
                        this.SetToStore(() => this.PrintRatio, value);
                        this.UpdateReferencePositionUI();
                    }
                }
            }
        }

        /// <summary>
        /// Gets the maximum print ratio of the linear barcode
        /// </summary>
        /// 
        public static int PrintRatioMaximum
        {
            get { return AutoCalculateValues.PrintRatioMaximum; }
        }

        /// <summary>
        /// Gets the minimum print ratio of the linear barcode
        /// </summary>
        /// 
        public static int PrintRatioMinimum
        {
            get { return AutoCalculateValues.PrintRatioMinimum; }
        }

        /// <summary>
        /// Gets the height of the human readable text
        /// </summary>
        /// 
        public float? TextHeight
        {
            get { return this.GetFloatPropertyValue(this.GetHumanReadableTextHeight); }
            set
            {
                if (value != null)
                {
                    if (ValidateLengthProperty((float)value))
                    {
                        if (this.SetFloatPropertyValue(this.SetHumanReadableTextHeight, (float)value, false))
                        {
                            this.SetToStore(() => this.TextHeight, value);
                            this.UpdateReferencePositionUI();
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Gets the gap in which the line hatch will be printed in the human readable text
        /// </summary>
        /// 
        public float? TextHatchGap
        {
            get { return this.GetFloatPropertyValue(this.GetHumanReadableTextHatchGap); }
            set
            {
                if (value != null)
                {
                    if (ValidateLengthProperty((float)value))
                    {
                        if (this.SetFloatPropertyValue(this.SetHumanReadableTextHatchGap, (float)value, false))
                        {
                            this.SetToStore(() => this.TextHatchGap, value);
                            this.UpdateReferencePositionUI();
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Gets the angle of the line hatch in the human readable text
        /// </summary>
        /// 
        public float? TextHatchAngle
        {
            get { return this.GetFloatPropertyValue(this.GetHumanReadableTextHatchAngle); }
            set
            {
                if (value != null)
                {
                    // The hatch angle goes through the same length validation as the distances.
                    if (ValidateLengthProperty((float)value))
                    {
                        if (this.SetFloatPropertyValue(this.SetHumanReadableTextHatchAngle, (float)value, false))
                        {
                            this.SetToStore(() => this.TextHatchAngle, value);
                            this.UpdateReferencePositionUI();
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Gets the human readable text visibility
        /// </summary>
        public string HumanReadablePanelVisibility
        {
            get { return this._selectVisibility; }
        }

        /// <summary>
        /// Gets the show human readable text
        /// </summary>
        /// 
        public bool? EnableHumanReadable
        {
            get { return this.GetBoolPropertyValue(this.GetShowHumanReadableText); }
            set
            {
                // A null value is passed on to the setter helper, unlike the float setters, which
                // ignore null.
                if (this.SetBoolPropertyValue(this.SetShowHumanReadableText, value, false))
                {
                    this.SetToStore(() => this.EnableHumanReadable, value);
                    // The IsHumanReadableEditable, IsLineHatchEnabled, IsEmbedFontEnabled and
                    // CanChangeTextHeight flags all depend on this value, so each is re-announced.
                    this.UpdateTextSizePanelVisibility();
                    base.RaisePropertyChanged(() => this.IsHumanReadableEditable);
                    base.RaisePropertyChanged(() => this.IsLineHatchEnabled);
                    base.RaisePropertyChanged(() => this.IsEmbedFontEnabled);
                    base.RaisePropertyChanged(() => this.CanChangeTextHeight);
                    this.UpdateReferencePositionUI();
                }
            }
        }

        /// <summary>
        /// Gets whether human readable text editable or not
        /// </summary>
        /// 
        public bool IsHumanReadableEditable
        {
            get
            {
                if (EnableHumanReadable == true)
                    return true;
                else
                    return false;
            }
        }

        /// <summary>
        /// Gets the Font name of the human readable text
        /// </summary>
        /// 
        public List<FontHolder> FontList
        {
            get
            {
                return this._fontList;
            }

            set
            {
                this._fontList = value;
            }
        }

        /// <summary>
        /// Gets the fontholder instance of the current human readable text font
        /// </summary>
        /// 
        public FontHolder SelectedFont
        {
            get
            {
                // The getter maps the stored name back onto an entry of FontList, so a name not
                // found there (or an empty name) gives null and the combo box shows no selection.
                string curretnFontName = GetStringPropertyValue(this.GetHumanReadableTextFontName);
                return FetchMatchingSelectedFontFromFontList(curretnFontName);
            }

            set
            {
                if (value != null)
                {
                    // This comparison calls the getter, which re-reads the barcode settings;
                    // setting the same instance does nothing.
                    if (SelectedFont != value)
                    {
                        FontHolder previousFont = SelectedFont;
                        Collection<HumamReadableFontSubRangeVM> tmpSubRangeList = null;
                        string tmpCustomRange = string.Empty;
                        // The new font goes to the store and is announced before verification, so
                        // the UI shows it at once; a rejected change reverts it below.
                        this.SetToStore(() => this.SelectedFont, value);
                        this.RaisePropertyChanged(() => this.SelectedFont);
                        if (SelectedFontVM != null)
                        {
                            tmpSubRangeList = SelectedFontVM.UnicodeSubRangeList;
                            tmpCustomRange = SelectedFontVM.CustomRangeText;
                        }
                        // When the page is not in barcode selection mode and ranges are already
                        // chosen, the change is deferred to Loaded priority so the prompt in
                        // VerifyOnFontTypeChange runs after the binding update completes.
                        if ((this._isBarcodeSelected == false) && (tmpSubRangeList != null))
                        {
                            Dispatcher.CurrentDispatcher.BeginInvoke(DispatcherPriority.Loaded, new Action(
                                delegate()
                                {
                                    // The deferred path verifies the font with the ranges and
                                    // custom text captured before the change, so later edits to
                                    // SelectedFontVM do not affect the check.
                                    if(VerifyOnFontTypeChange(value.FontName, tmpSubRangeList))
                                    {
                                        if (this.SetStringPropertyValue(this.SetHumanReadbleTextFontName, value.FontName, false))
                                        {
                                            this.SetToStore(() => this.SelectedFont, value);
                                        }
                                        // A new font view model is built and the previous checked
                                        // ranges are cleared on it, so the new font never starts
                                        // with ranges carried over from the old one.
                                        this.SelectedFontVM = new HumamReadableFontVM() { FontName = value.FontName };
                                        this.SelectedFontVM.FontVMChanged += new EventHandler<HumamReadableFontSubRangeEventArgs>(SelectedFontVMChanged);
                                        SelectedFontVM_PropertyChanged(_selectedFontVM, tmpSubRangeList);
                                        // Custom characters do carry over to the new font
                                        // unchanged.
                                        SelectedFontVM.CustomRangeText = tmpCustomRange;
                                        this.RaisePropertyChanged(() => this.SelectedFontVM);
                                    }
                                    else
                                    {
                                        // A rejected change puts back the previous font in the
                                        // store only; the barcode settings were never written on
                                        // this path.
                                        this.SetToStore(() => this.SelectedFont, previousFont);
                                        this.RaisePropertyChanged(() => this.SelectedFont);
                                    }
                                }
                                ));
                        }
                        else
                        {
                            if (this.SetStringPropertyValue(this.SetHumanReadbleTextFontName, value.FontName, false))
                            {
                                this.SetToStore(() => this.SelectedFont, value);
                            }
                            // This path skips verification entirely. It reads SelectedFont again
                            // after the write, so if the write failed the view model is built for
                            // the font still on the barcode.
                            this.SelectedFontVM = new HumamReadableFontVM() { FontName = SelectedFont.FontName };
                            this.SelectedFontVM.FontVMChanged += new EventHandler<HumamReadableFontSubRangeEventArgs>(SelectedFontVMChanged);
                            SelectedFontVM_PropertyChanged(_selectedFontVM, tmpSubRangeList);
                            SelectedFontVM.CustomRangeText = tmpCustomRange;
                            this.RaisePropertyChanged(() => this.SelectedFontVM);
                        }
                        this.UpdateReferencePositionUI();
                    }
                }
            }
        }

        /// <summary>
        /// Gets the unselected character under the selected font 
        /// </summary>
        /// 
        public HumamReadableFontVM SelectedFontVM
        {
            get
            {
                return this._selectedFontVM;
            }

            set
            {
                this._selectedFontVM = value;
            }
        }

        /// <summary>
        /// Gets whether the selected font character embedding enabled or not
        /// </summary>
        /// 
        public bool IsEmbedFontEnabled
        {
            get
            {
                // Font embedding applies only to dynamic barcodes that show human-readable text.
                if ((EnableHumanReadable == true) && (IsDynamic == true)) 
                    return true;
                else
                    return false;
            }
        }

        /// <summary>
        /// Gets whether only one shape is selected or not
        /// </summary>
        /// 
        public bool IsSingleShapeSelected
        {
            // The page decides single selection from the number of shapes, not from their type.
            get { return ((this.ShapeList.Count == 1)); }
        }

        /// <summary>
        /// Gets whether text height canbe chanded or not
        /// </summary>
        /// 
        public bool CanChangeTextHeight
        {
            get
            {
                // A null (mixed) OverrideDefaultTextHeight also makes this false, so the height
                // cannot be edited.
                return (this.OverrideDefaultTextHeight == false);
            }
        }

        /// <summary>
        /// Gets a flag which specifies whether to use the default text height in point / TextHeight for human readable text
        /// </summary>
        /// <remarks>Specifies some fixed value for the human readable text</remarks>
        public bool? OverrideDefaultTextHeight
        {
            get
            {
                return this.GetBoolPropertyValue(this.GetUseDefaultTextHeight);
            }
            set
            {
                if (this.SetBoolPropertyValue(this.SetUseDefaultTextHeight, value, false))
                {
                    this.SetToStore(() => this.OverrideDefaultTextHeight, value);
                    this.RaisePropertyChanged(() => this.CanChangeTextHeight);
                    this.UpdateReferencePositionUI();
                }
            }
        }

        /// <summary>
        /// Gets a marking order in which the human redable text is marked
        /// </summary>
        public MarkingOrder? HumanReadableMarkingOrder
        {
            get
            {
                return this.GetEnumPropertyValue(this.GetHumanReadableTextMarkingOrder);
            }
            set
            {
                if (value != null)
                {
                    if (this.SetEnumPropertyValue(this.SetHumanReadableTextMarkingOrder, (MarkingOrder)value, false))
                    {
                        this.SetToStore(() => this.HumanReadableMarkingOrder, value);
                        // The hatch controls depend on the marking order.
                        this.RaisePropertyChanged(() => this.IsLineHatchEnabled);
                        this.UpdateReferencePositionUI();
                    }
                }
            }
        }

        /// <summary>
        /// Gets whether the line hatch enabled or not
        /// </summary>
        /// 
        public bool IsLineHatchEnabled
        {
            get
            {
                // The hatch settings apply only when the text is marked in frame order and is
                // shown.
                if ((EnableHumanReadable == true) && (HumanReadableMarkingOrder == MarkingOrder.FrameType))
                    return true;
                else
                    return false;
            }
        }

        /// <summary>
        /// Gets a flag which specifies whether to use the specified margins / TextMargin for human readable text
        /// </summary>
        /// <remarks>Specifies some fixed value for the human readable text</remarks>
        public bool? OverrideDefaultTextMargins
        {
            get
            {
                return this.GetBoolPropertyValue(this.GetUseDefaultTextMarginValue);
            }
            set
            {
                if (this.SetBoolPropertyValue(this.SetUseDefaultTextMarginValue, value, false))
                {
                    this.SetToStore(() => this.OverrideDefaultTextMargins, value);
                    // The margin setters already resize the barcode, but the reference position is
                    // not refreshed here.
                    this.RaisePropertyChanged(() => this.CanChangeTextMargins);
                }
            }
        }

        /// <summary>
        /// Gets whether the margin editing is enabled or not
        /// </summary>
        /// 
        public bool CanChangeTextMargins
        {
            get
            {
                // The margins can be edited only while the text is shown and automatic margins are
                // off. A null (mixed) value from multiple selection disables editing.
                if ((EnableHumanReadable == true) && (OverrideDefaultTextMargins == false))
                    return true;
                else
                    return false;
            }
        }
        
        /// <summary>
        /// Gets the justify text property of the human readable text
        /// </summary>
        /// <remarks>If it is true the human readbale text displayed at the center of the barcode else it will be at the corner</remarks>
        public bool? JustifyText
        {
            get
            {
                return this.GetBoolPropertyValue(this.GetJustifyText);
            }
            set
            {
                if (this.SetBoolPropertyValue(this.SetJustifyText, value, false))
                {
                    this.SetToStore(() => this.JustifyText, value);
                    this.UpdateReferencePositionUI();
                }
            }
        }

        /// <summary>
        /// Gets the top margint of the human readable text 
        /// </summary>
        public float? TopMargin
        {
            get { return this.GetFloatPropertyValue(this.GetTopMargin); }
            set
            {
                if (value != null)
                {
                    if (ValidateLengthProperty((float)value))
                    {
                        if (this.SetFloatPropertyValue(this.SetTopMargin, (float)value, false))
                        {
                            this.SetToStore(() => this.TopMargin, value);
                            this.UpdateReferencePositionUI();
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Gets the bottom margint of the human readable text 
        /// </summary>
        public float? BottomMargin
        {
            get { return this.GetFloatPropertyValue(this.GetBottomMargin); }
            set
            {
                if (value != null)
                {
                    if (ValidateLengthProperty((float)value))
                    {
                        if (this.SetFloatPropertyValue(this.SetBottomMargin, (float)value, false))
                        {
                            this.SetToStore(() => this.BottomMargin, value);
                            this.UpdateReferencePositionUI();
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Gets the left margint of the human readable text 
        /// </summary>
        public float? LeftMargin
        {
            get { return this.GetFloatPropertyValue(this.GetLeftMargin); }
            set
            {
                if (value != null)
                {
                    if (ValidateLengthProperty((float)value))
                    {
                        if (this.SetFloatPropertyValue(this.SetLeftMargin, (float)value, false))
                        {
                            this.SetToStore(() => this.LeftMargin, value);
                            this.UpdateReferencePositionUI();
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Gets the right margint of the human readable text 
        /// </summary>
        public float? RightMargin
        {
            get { return this.GetFloatPropertyValue(this.GetRightMargin); }
            set
            {
                if (value != null)
                {
                    if (ValidateLengthProperty((float)value))
                    {
                        if (this.SetFloatPropertyValue(this.SetRightMargin, (float)value, false))
                        {
                            this.SetToStore(() => this.RightMargin, value);
                            this.UpdateReferencePositionUI();
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Gets whether the EnableIngnoreNewLineText is editable or not
        /// </summary>
        public override bool IsIgnoreNewLineEditable
        {
            // The ignore-new-line option cannot be edited for linear barcodes.
            get { return false; }
        }
        #endregion

        #region Implementational function

        /// <summary>
        /// Get all the font names in the system. Include .hf,.shx also
        /// </summary>
        /// <returns>List of all the FontHolder object created in the system</returns>
        private static List<FontHolder> GetFontObj()
        {
            // The system fonts are merged with the font files from the application folder, each
            // given its type's extension, and sorted together. The sort is culture-sensitive while
            // the lookup above is ordinal, and duplicate names are kept.
            List<string> fontNames = new List<string>();
            List<FontHolder> foneHolderList = new List<FontHolder>();
            FontEnumerator fe = new FontEnumerator();
            fontNames.AddRange(fe.FontNames);
            string fontDirectory = ApplicationFolders.Fonts;
            // A missing font folder is not an error; only the system fonts are listed.
            if (Directory.Exists(fontDirectory) == true)
            {
                string[] files = Directory.GetFiles(fontDirectory, ScanMasterFont.OvfFontsFileSearchPattern);
                for (int count = 0; count < files.Length; count++)
                {
                    fontNames.Add(Path.GetFileNameWithoutExtension(files[count]) + ScanMasterFont.OvfFontExtension);
                }
                string[] hashFiles = Directory.GetFiles(fontDirectory, ScanMasterFont.HersheyFontsFileSearchPattern);
                for (int count2 = 0; count2 < hashFiles.Length; count2++)
                {
                    fontNames.Add(Path.GetFileNameWithoutExtension(hashFiles[count2]) + ScanMasterFont.HersheyFontExtension);
                }
            }
            fontNames.Sort();
            foreach (string fontName in fontNames)
            {
                foneHolderList.Add(new FontHolder(fontName));
            }
            return foneHolderList;
        }

        /// <summary>
        /// Set the embeded info in project
        /// </summary>
        /// <param name="fontName">Specifies the font name</param>
        /// <param name="projectEmbedInfo">Specifies the project info</param>
        /// <param name="characterList">Specifies the characters to embed</param>
        private static void AddProjectEmbedInfo(string fontName, List<EmbeddingFont> projectEmbedInfo, int[] characterList)
        {
            EmbeddingFont embedFont = new EmbeddingFont();
            embedFont.FontName = fontName;
            // The characters are passed to SetSelections exactly as given, so the caller controls
            // their layout.
            embedFont.FontEmbedData.SetSelections(characterList, true);
            projectEmbedInfo.Add(embedFont);
        }

        private static List<char> GetAllChars(UnicodeRange unicodeRange)
        {
            List<char> allChars = new List<char>();
            // Both ends are inclusive, and each code point is cast to char, so values above 0xFFFF
            // would be truncated.
            for (int index = unicodeRange.StartingCharacter; index <= unicodeRange.EndingCharacter; index += 1)
            {
                allChars.Add((char)index);
            }
            return allChars;
        }

        /// <summary>
        /// Specified wether the Unicoderange contains the given character range or not
        /// </summary>
        /// <param name="unicodeRangeVM"></param>
        /// <param name="startingCharacter"></param>
        /// <param name="endingCharacter"></param>
        /// <returns></returns>
        private bool ContainsCharacters(HumamReadableFontSubRangeVM unicodeRangeVM, int startingCharacter, int endingCharacter)
        {
            // True only when the sub-range fully covers start to end inclusive. A pair that only
            // partly overlaps does not match.
            if (unicodeRangeVM.UnicodeRange.StartingCharacter <= startingCharacter)
            {
                if (unicodeRangeVM.UnicodeRange.EndingCharacter >= endingCharacter)
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Refreshes the property page after the human readable text visibility changed
        /// </summary>
        private void UpdateTextSizePanelVisibility()
        {
            this.UpdateReferencePositionUI();
        }

        /// <summary>
        /// Returns the font holder from the font list which matches the given font name
        /// </summary>
        /// <param name="fontName">Specifies the font name</param>
        /// <returns>Returns the matching font holder or null</returns>
        private FontHolder FetchMatchingSelectedFontFromFontList(string fontName)
        {
            if (string.IsNullOrEmpty(fontName) == false)
            {
                // The font name match is exact and case-sensitive, so a font stored with different
                // casing is not found.
                return FontList.FirstOrDefault(font => string.Compare(font.FontName, fontName, StringComparison.Ordinal) == 0);
            }
            return null;
        }
        #endregion

        #region Wrappers

        /// <summary>
        /// Returns the font name as read from the barcode settings
        /// </summary>
        /// <param name="fname"></param>
        /// <returns></returns>
        private static string GetHumanReadbleTextFontName(string fname)
        {
            return fname;
        }

        /// <summary>
        /// Returns the font name to be written to the barcode settings
        /// </summary>
        /// <param name="fname"></param>
        /// <returns></returns>
        private static string SetHumanReadbleTextFontName(string fname)
        {
            return fname;
        }

        /// <summary>
        /// Populate the embeded info from barcode property
        /// </summary>
        /// <param name="shape">Specifies barcode shape</param>
        private void PopulateProjectEmbedInfo(IxtadorShape shape)
        {
            int[] characterList;
            // This casts the shape to IxtadorBarcode directly, so any other shape type throws here.
            BarcodeProperties barcodeProperty = (((IxtadorBarcode)shape).Extender.GetProperty<BarcodeProperties>(BarcodeProperties.PropertyName));
            if (barcodeProperty != null)
            {
                // Check boxes are restored only when embedding is on, and the embed list is
                // non-empty and a font view model already exists.
                if (barcodeProperty.Embed == true && barcodeProperty.GetEmbedList() != null)
                {
                    if (barcodeProperty.GetEmbedList().Length > 0)
                    {
                        if (this.SelectedFontVM != null)
                        {
                            characterList = barcodeProperty.GetEmbedList();
                            // The embed list is stored as start/end pairs, so it is walked two
                            // entries at a time and must have an even length; an odd length reads
                            // past the end at index + 1. For example, {65, 90, 97, 97} holds the
                            // range A to Z followed by the single character 'a'.
                            for (int index = 0; index < characterList.Length; index += 2)
                            {
                                // A pair that no sub-range of the selected font fully contains is
                                // dropped here and does not show in the page.
                                foreach (HumamReadableFontSubRangeVM subRange in this.SelectedFontVM.UnicodeSubRangeList)
                                {
                                    if (ContainsCharacters(subRange, characterList[index], characterList[index + 1]) == true)
                                    {
                                        // A pair whose start equals its end came from a custom
                                        // character (SetEmbed writes each custom character twice),
                                        // so it is appended to the custom text rather than
                                        // checking a sub-range.
                                        if (characterList[index] == characterList[index + 1])
                                        {
                                            this.SelectedFontVM.CustomRangeText = this.SelectedFontVM.CustomRangeText + ((char)characterList[index]).ToString();
                                        }
                                        else
                                        {
                                            subRange.IsChecked = true;
                                        }
                                        // Only the first sub-range that fully contains the pair is
                                        // updated, which matters when sub-ranges overlap.
                                        break;
                                    }
                                }
                            }
                        }
                    }
                }
            }
        }
        

        /// <summary>
        /// Wrapper for barcode.BarcodeSettings.HumanReadableTextData.HumanReadableFontName
        /// </summary>
        /// <param name="shape"></param>
        /// <param name="name"></param>
        private void SetHumanReadbleTextFontName(IxtadorShape shape, string name)
        {
            IxtadorBarcode ixtadorBarcode = shape as IxtadorBarcode;
            string newFontName = SetHumanReadbleTextFontName(name);
            ((LinearBarcodeSettings)ixtadorBarcode.BarcodeSettings).HumanReadableTextData.HumanReadableFontName = newFontName;
            this.SetBarcodeTransformationSizeValues(ixtadorBarcode);
        }

        #endregion

        #region Setting Transformation values - For various barcode enhancements

        /// <summary>
        /// Wrapper for the linear barcode width
        /// </summary>
        /// <param name="shape"></param>
        /// <param name="val"></param>
        private void SetWidthOfBarcode(IxtadorShape shape, float val)
        {
            IxtadorBarcode ixtadorBarcode = shape as IxtadorBarcode;
            LinearBarcodeSettings linearBarcodeSettings = ixtadorBarcode.BarcodeSettings as LinearBarcodeSettings;
            linearBarcodeSettings.Width = val;
            linearBarcodeSettings.WidthRatio = 1;
            // The width was just written as an absolute value, so its ratio is reset to 1 and
            // only the height scale is folded here.
            float cachedValue = ((BarcodeSettings)linearBarcodeSettings).Height;
            float cachedScale = linearBarcodeSettings.HeightRatio;
            double tmpVal = cachedValue * cachedScale;
            ((BarcodeSettings)linearBarcodeSettings).Height = (float)tmpVal;
            linearBarcodeSettings.HeightRatio = 1;
            BarcodePropertyUtil.UpdateBarcodeSettingsDimensions(ixtadorBarcode.BarcodeSettings);
        }

        /// <summary>
        /// Returns the scaled width of the linear barcode
        /// </summary>
        /// <param name="shape"></param>
        /// <returns></returns>
        private float GetBarcodeWidth(IxtadorShape shape)
        {
            LinearBarcodeSettings linearBarcodeSettings = ((IxtadorBarcode)shape).BarcodeSettings as LinearBarcodeSettings;
            // The reported width includes the ratio, for example 20 × 1.5 gives 30. Width setters
            // from this page fold the ratio back in before recalculating.
            return linearBarcodeSettings.Width * linearBarcodeSettings.WidthRatio;
        }

        /// <summary>
        /// Wrapper for barcode.BarcodeSettings.PrintRatio
        /// </summary>
        /// <param name="shape"></param>
        /// <param name="val"></param>
        private void SetBarcodePrintRatio(IxtadorShape shape, float val)
        {
            ((LinearBarcodeSettings)((IxtadorBarcode)shape).BarcodeSettings).PrintRatio = val;
        }

        /// <summary>
        /// Wrapper for barcode.BarcodeSettings.PrintRatio
        /// </summary>
        /// <param name="shape"></param>
        /// <returns></returns>
        private float GetBarcodePrintRatio(IxtadorShape shape)
        {
            return ((LinearBarcodeSettings)((IxtadorBarcode)shape).BarcodeSettings).PrintRatio;
        }

        /// <summary>
        /// wrapper for barcode.BarcodeSettings.HumanReadableTextData.HumanReadableTextHeight
        /// </summary>
        /// <param name="shape"></param>
        private void SetHumanReadableTextHeight(IxtadorShape shape, float val)
        {
            IxtadorBarcode ixtadorBarcode = shape as IxtadorBarcode;
            ((LinearBarcodeSettings)ixtadorBarcode.BarcodeSettings).HumanReadableTextData.HumanReadableTextHeight = val;
            this.SetBarcodeTransformationSizeValues(ixtadorBarcode);
        }

        /// <summary>
        /// wrapper for barcode.BarcodeSettings.HumanReadableTextData.HumanReadableTextHeight
        /// </summary>
        /// <param name="shape"></param>
        /// <returns></returns>
        private float GetHumanReadableTextHeight(IxtadorShape shape)
        {
            return ((LinearBarcodeSettings)((IxtadorBarcode)shape).BarcodeSettings).HumanReadableTextData.HumanReadableTextHeight;
        }

        /// <summary>
        /// Wrapper for barcode.BarcodeSettings.HumanReadableTextData.HumanReadableHatchLineGap
        /// </summary>
        /// <param name="shape"></param>
        private void SetHumanReadableTextHatchGap(IxtadorShape shape, float val)
        {
            ((LinearBarcodeSettings)((IxtadorBarcode)shape).BarcodeSettings).HumanReadableTextData.HumanReadableHatchLineGap = val;
        }

        /// <summary>
        /// wrapper for barcode.BarcodeSettings.HumanReadableTextData.HumanReadableHatchLineGap
        /// </summary>
        /// <param name="shape"></param>
        /// <returns></returns>
        private float GetHumanReadableTextHatchGap(IxtadorShape shape)
        {
            return ((LinearBarcodeSettings)((IxtadorBarcode)shape).BarcodeSettings).HumanReadableTextData.HumanReadableHatchLineGap;
        }

        /// <summary>
        /// wrapper for barcode.BarcodeSettings.HumanReadableTextData.HumanReadableHatchLineAngle
        /// </summary>
        /// <param name="shape"></param>
        /// <returns></returns>
        private float GetHumanReadableTextHatchAngle(IxtadorShape shape)
        {
            return ((LinearBarcodeSettings)((IxtadorBarcode)shape).BarcodeSettings).HumanReadableTextData.HumanReadableHatchLineAngle;
        }

        /// <summary>
        /// Wrapper for barcode.BarcodeSettings.HumanReadableTextData.HumanReadableHatchLineAngle
        /// </summary>
        /// <param name="shape"></param>
        private void SetHumanReadableTextHatchAngle(IxtadorShape shape, float val)
        {
            ((LinearBarcodeSettings)((IxtadorBarcode)shape).BarcodeSettings).HumanReadableTextData.HumanReadableHatchLineAngle = val;
        }
        /// <summary>
        /// Wrapper for barcode.BarcodeSettings.HumanReadableTextData.ShowHumanReadableText
        /// </summary>
        /// <param name="shape"></param>
        /// <param name="val"></param>
        private void SetShowHumanReadableText(IxtadorShape shape, bool val)
        {
            IxtadorBarcode ixtadorBarcode = shape as IxtadorBarcode;
            ((LinearBarcodeSettings)ixtadorBarcode.BarcodeSettings).HumanReadableTextData.ShowHumanReadableText = val;
            this.SetBarcodeTransformationSizeValues(ixtadorBarcode);

            // Height and Width are re-announced because showing or hiding the text changes the
            // shape size once it is recalculated.
            base.RaisePropertyChanged( () => this.Height);
            base.RaisePropertyChanged( () => this.Width);
        }

        /// <summary>
        /// Wrapper for barcode.BarcodeSettings.HumanReadableTextData.ShowHumanReadableText
        /// </summary>
        /// <param name="shape"></param>
        /// <returns></returns>
        private bool GetShowHumanReadableText(IxtadorShape shape)
        {
            return ((LinearBarcodeSettings)((IxtadorBarcode)shape).BarcodeSettings).HumanReadableTextData.ShowHumanReadableText;
        }

        #endregion

        #region HumanReadable text options

        /// <summary>
        /// Get humanreadble font name from barcode settings. Later fontholder object wil be created with this string
        /// </summary>
        /// <returns>Returns humanreadable text name</returns>
        private string GetHumanReadableTextFontName(IxtadorShape _shape)
        {
            IxtadorBarcode ixtadorBarcode = _shape as IxtadorBarcode;
            string fontName = GetHumanReadbleTextFontName(((LinearBarcodeSettings)ixtadorBarcode.BarcodeSettings).HumanReadableTextData.HumanReadableFontName);
            // On the first read after construction, a non-empty font name also builds the font
            // view model and restores its check boxes from the barcode's embed list. The flag then
            // clears so later reads have no side effects.
            if (_callSelectionChanged == true)
            {
                // Initial font name read from linearbarcodesetting
                if (string.IsNullOrEmpty(fontName) == false)
                {
                    this.SelectedFontVM = new HumamReadableFontVM() { FontName = fontName };
                    this.SelectedFontVM.FontVMChanged += new EventHandler<HumamReadableFontSubRangeEventArgs>(SelectedFontVMChanged);
                    this.RaisePropertyChanged(() => this.SelectedFontVM);
                    this.PopulateProjectEmbedInfo(ixtadorBarcode);
                    this._callSelectionChanged = false;
                }
            }
            return fontName;
        }

        /// <summary>
        /// Wrapper for barcode.BarcodeSettings.HumanReadableTextData.UseDefaultTextHeight
        /// </summary>
        /// <param name="shape"></param>
        /// <param name="val"></param>
        private void SetUseDefaultTextHeight(IxtadorShape shape, bool val)
        {
            IxtadorBarcode ixtadorBarcode = shape as IxtadorBarcode;
            ((LinearBarcodeSettings)ixtadorBarcode.BarcodeSettings).HumanReadableTextData.UseDefaultTextHeight = (val == true);
            this.SetBarcodeTransformationSizeValues(ixtadorBarcode);
        }

        /// <summary>
        /// Set the transformation values by calculating/receiving the values.
        /// </summary>
        /// <param name="barcode">Specifies the barcode</param>
        private void SetBarcodeTransformationSizeValues(IxtadorBarcode barcode)
        {
            // The HeightRatio and WidthRatio scales are folded into the absolute Height and Width,
            // and the ratios are reset to 1, so the next recalculation does not apply the same
            // scale again. For example, Width 20 with WidthRatio 1.5 becomes Width 30 with ratio
            // 1.
            LinearBarcodeSettings linearBarcodeSettings = barcode.BarcodeSettings as LinearBarcodeSettings;
            float cachedValue = ((BarcodeSettings)linearBarcodeSettings).Height;
            float cachedScale = linearBarcodeSettings.HeightRatio;
            double tmpVal = cachedValue * cachedScale;
            // Reset scale value to 1 to avoid repetitive calculation
            ((BarcodeSettings)linearBarcodeSettings).Height = (float)tmpVal;
            linearBarcodeSettings.HeightRatio = 1;

            float widthValue = linearBarcodeSettings.Width;
            float widthScaleValue = linearBarcodeSettings.WidthRatio;
            double tmpWidthValue = widthValue * widthScaleValue;
            linearBarcodeSettings.Width = (float)tmpWidthValue;
            linearBarcodeSettings.WidthRatio = 1;

            // The dimensions are recomputed only after the scales are folded, so the update sees
            // unscaled values.
            BarcodePropertyUtil.UpdateBarcodeSettingsDimensions(linearBarcodeSettings);
        }

        /// <summary>
        /// Wrapper for barcode.BarcodeSettings.HumanReadableTextData.UseDefaultTextHeight
        /// </summary>
        /// <param name="shape"></param>
        /// <returns></returns>
        private bool GetUseDefaultTextHeight(IxtadorShape shape)
        {
            // Both getters normalise to a plain bool so the page can compare the values across
            // shapes.
            return (((LinearBarcodeSettings)((IxtadorBarcode)shape).BarcodeSettings).HumanReadableTextData.UseDefaultTextHeight == true);
        }

        /// <summary>
        /// Wrapper for barcode.BarcodeSettings.HumanReadableTextData.HumanReadableTextMarkingOrder
        /// </summary>
        /// <param name="shape"></param>
        /// <param name="val"></param>
        private void SetHumanReadableTextMarkingOrder(IxtadorShape shape, MarkingOrder val)
        {
            ((LinearBarcodeSettings)((IxtadorBarcode)shape).BarcodeSettings).HumanReadableTextData.HumanReadableTextMarkingOrder = val;
        }

        /// <summary>
        /// Wrapper for barcode.BarcodeSettings.HumanReadableTextData.HumanReadableTextMarkingOrder
        /// </summary>
        /// <param name="shape"></param>
        /// <returns></returns>
        private MarkingOrder GetHumanReadableTextMarkingOrder(IxtadorShape shape)
        {
            return ((LinearBarcodeSettings)((IxtadorBarcode)shape).BarcodeSettings).HumanReadableTextData.HumanReadableTextMarkingOrder;
        }

        #endregion

        #region Font's character embedding

        /// <summary>
        /// Verifies the font change against the ranges selected for the current font
        /// </summary>
        /// <param name="fontName">Specifies the font name</param>
        /// <returns>Returns true or false</returns>
        private bool VerifyOnFontTypeChange(string fontName)
        {
            Collection<HumamReadableFontSubRangeVM> predefinedRange = null;
            if (SelectedFontVM != null)
            {
                predefinedRange = SelectedFontVM.UnicodeSubRangeList;
            }
            return VerifyOnFontTypeChange(fontName, predefinedRange);
        }

        /// <summary>
        /// when we change the font, the old font selection, range selection, custom range selection should be maintained and it should be verfied
        /// </summary>
        /// <param name="fontName">Specifies the font name</param>
        /// <param name="predefinedRange">Specifies the selected ranges (only user check box based ranges)</param>
        /// <returns>Returns true or false</returns>
        private bool VerifyOnFontTypeChange(string fontName, Collection<HumamReadableFontSubRangeVM> predefinedRange)
        {
            EmbeddingFontRangeData newUnicodeRangeData;
            MessageBoxOptions messageBoxOption;

            if (UnicodeRangeUtilityFunctions.IsFontExist(fontName) == true)
            {
                if (predefinedRange != null)
                {
                    newUnicodeRangeData = new EmbeddingFontRangeData();
                    foreach (HumamReadableFontSubRangeVM unicodeRangeVM in predefinedRange)
                    {
                        if (unicodeRangeVM.IsChecked == true)
                        {
                            // The checked range is matched by name against a freshly built
                            // EmbeddingFontRangeData, and the new font is tested against that
                            // object's range bounds rather than the view model's bounds. The
                            // method returns on the first checked range the new font lacks, so at
                            // most one prompt is shown.
                            foreach (EmbeddingUnicodeSubRange subRange in newUnicodeRangeData.EmbeddingUnicodeSubRangeList)
                            {
                                if ((string.Compare(subRange.UnicodeSubRangeName, unicodeRangeVM.UnicodeSubRangeName, StringComparison.Ordinal) == 0) && (unicodeRangeVM.IsChecked == true))
                                {
                                    if (UnicodeRangeUtilityFunctions.FontHasUnicodeRange(fontName, subRange.UnicodeRange.StartingCharacter, subRange.UnicodeRange.EndingCharacter) == false)
                                    {
                                        messageBoxOption = 0;
                                        if (CultureInfo.CurrentUICulture.TextInfo.IsRightToLeft == true)
                                        {
                                            // Right-to-left UI cultures get right-aligned message
                                            // text. Other cultures pass no options.
                                            messageBoxOption = (MessageBoxOptions.ServiceNotification | MessageBoxOptions.RightAlign);
                                        }
                                        // Answering No keeps the new font even though it lacks a
                                        // checked range, while Yes keeps the previous font,
                                        // because this method returns false and the caller
                                        // restores the earlier font. The default button is No, so
                                        // pressing Enter keeps the new font.
                                        if (MessageBox.Show(global::A.VPK.ErrorMsg_LinearBarcode_LooseEmbedFonts, ApplicationInformation.ApplicationName, MessageBoxButtons.YesNo, MessageBoxIcon.Question, MessageBoxDefaultButton.Button2, messageBoxOption) == DialogResult.No)
                                        {
                                            return true;
                                        }
                                        else
                                        {
                                            return false;
                                        }
                                    }
                                }
                            }
                        }
                    }
                    return true;
                }
                // With no ranges to carry over, any existing font is accepted without a prompt.
                return true;
            }
            // A font that UnicodeRangeUtilityFunctions cannot find is always rejected, whatever
            // ranges are checked.
            return false;
        }
        #endregion

        #region Font's Extended Ascii Section Select / Text Box related

        /// <summary>
        /// Updated chaanged custom text to target and update the transformation values
        /// </summary>
        /// <param name="sender">Specifies the sender</param>
        /// <param name="e">Specifies the event args</param>
        private void SelectedFontVMChanged(object sender, HumamReadableFontSubRangeEventArgs e)
        {
            // Events are ignored while the initial embed state is still being loaded from the
            // barcode, so restoring check boxes does not write back to the shape.
            if (this._callSelectionChanged == false)
            {
                // Embedding is edited for a single selected shape only; with several shapes
                // selected the event is dropped and the reference position is not refreshed.
                if (this.ShapeList.Count == 1)
                {
                    Shape2DViewModel shape = this.ShapeList[0];
                    bool canUpdate = e.IsChecked;
                    if (e.IsChecked == false)
                    {
                        BarcodeProperties barcodeProperty = (((IxtadorBarcode)shape.Shape).Extender.GetProperty<BarcodeProperties>(BarcodeProperties.PropertyName));
                        if (barcodeProperty != null)
                        {
                            if (barcodeProperty.IsDynamic == true)
                            {
                                // Setting Embed on a dynamic barcode happens before the check
                                // below, so that check always passes, and unchecking a range
                                // switches embedding on as a side effect.
                                barcodeProperty.Embed = true;
                                if (barcodeProperty.Embed == true)
                                {
                                    if (this.SelectedFont != null)
                                    {
                                        if (this.SelectedFontVM != null)
                                        {
                                            List<HumamReadableFontSubRangeVM> tmpSubRangeVMList = new List<HumamReadableFontSubRangeVM>();
                                            foreach (HumamReadableFontSubRangeVM subRangeVM in this.SelectedFontVM.UnicodeSubRangeList)
                                            {
                                                if (subRangeVM.IsChecked == true)
                                                {
                                                    tmpSubRangeVMList.Add(subRangeVM);
                                                }
                                            }
                                            // CustomRangeText is assumed to be non-null here; an
                                            // empty string gives an empty array.
                                            char[] customChars = this.SelectedFontVM.CustomRangeText.ToCharArray();
                                            // When other ranges or custom characters remain, the
                                            // uncheck is written to the barcode, so its stored
                                            // embed list drops the unchecked range.
                                            if ((tmpSubRangeVMList.Count > 0) || (customChars.Length > 0))
                                            {
                                                canUpdate = true;
                                            }
                                            else
                                            {
                                                // We are reverting back earlier state of the property page with out embed fonts. But the barcode shape property has already embed list, so recovering
                                                e.AcceptChanges = false;
                                                canUpdate = true;
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                    if (canUpdate == true)
                    {
                        this.UpdateChanges(this.SetEmbed, e);
                    }
                    this.UpdateReferencePositionUI();
                }
            }
        }

        /// <summary>
        /// Update the character embedding data in barcode extender
        /// </summary>
        /// <param name="shape">Specifies the barcode</param>
        /// <param name="e">Specifies the ucicode related data</param>
        private void SetEmbed(IxtadorShape shape, HumamReadableFontSubRangeEventArgs e)
        {
            BarcodeProperties barcodeProperty = (((IxtadorBarcode)shape).Extender.GetProperty<BarcodeProperties>(BarcodeProperties.PropertyName));
            if (barcodeProperty != null)
            {
                if (barcodeProperty.IsDynamic == true)
                {
                    // Writing any embed selection forces embedding on for a dynamic barcode.
                    // Non-dynamic barcodes are left untouched.
                    barcodeProperty.Embed = true;
                    if (barcodeProperty.Embed == true)
                    {
                        if ((this.SelectedFont != null) && (this.SelectedFontVM != null))
                        {
                            // Every checked range becomes a start/end pair, and each custom
                            // character becomes a pair with equal ends; PopulateProjectEmbedInfo
                            // reads this same layout back.
                            List<int> charactersToEmbed = new List<int>();
                            List<HumamReadableFontSubRangeVM> tmpSubRangeVMList = new List<HumamReadableFontSubRangeVM>();
                            foreach (HumamReadableFontSubRangeVM subRangeVM in this.SelectedFontVM.UnicodeSubRangeList)
                            {
                                if (subRangeVM.IsChecked == true)
                                {
                                    tmpSubRangeVMList.Add(subRangeVM);
                                }
                            }
                            // The range in the event is added or removed on top of the currently
                            // checked set, so the result does not depend on whether its IsChecked
                            // flag is already updated. Adding a range that is already checked
                            // gives a duplicate pair.
                            HumamReadableFontSubRangeVM subRange = e.FontSubRangeVM;
                            if (e.IsChecked == true)
                            {
                                tmpSubRangeVMList.Add(subRange);
                            }
                            else
                            {
                                tmpSubRangeVMList.Remove(subRange);
                            }
                            foreach (HumamReadableFontSubRangeVM tmpSubRangeVM in tmpSubRangeVMList)
                            {
                                charactersToEmbed.Add((int)tmpSubRangeVM.UnicodeRange.StartingCharacter);
                                charactersToEmbed.Add((int)tmpSubRangeVM.UnicodeRange.EndingCharacter);
                            }
                            char[] customChars = this.SelectedFontVM.CustomRangeText.ToCharArray();
                            for (int count = 0; count < customChars.Length; count++)
                            {
                                char ch = customChars[count];
                                charactersToEmbed.Add((int)ch);
                                charactersToEmbed.Add((int)ch);
                            }
                            // The list is replaced wholesale, so any earlier pair that is not
                            // rebuilt here is lost.
                            barcodeProperty.SetEmbedList(charactersToEmbed.ToArray());
                        }
                    }
                }
            }
        }

        #endregion

        #region Setting Barcode Shape properties

        /// <summary>
        /// Wrapper for barcode.BarcodeSettings.HumanReadableTextData.AutoCalculateTextMargin
        /// </summary>
        /// <param name="shape"></param>
        /// <returns></returns>
        private bool GetUseDefaultTextMargins(IxtadorShape shape)
        {
            return ((LinearBarcodeSettings)((IxtadorBarcode)shape).BarcodeSettings).HumanReadableTextData.AutoCalculateTextMargin;
        }

        /// <summary>
        /// Wrapper for barcode.BarcodeSettings.HumanReadableTextData.AutoCalculateTextMargin
        /// </summary>
        /// <param name="shape"></param>
        /// <param name="val"></param>
        private void SetUseDefaultTextMargins(IxtadorShape shape, bool val)
        {
            ((LinearBarcodeSettings)((IxtadorBarcode)shape).BarcodeSettings).HumanReadableTextData.AutoCalculateTextMargin = val;
            this.SetBarcodeTransformationSizeValues(((IxtadorBarcode)shape));
        }

        /// <summary>
        /// Wrapper for barcode.BarcodeSettings.HumanReadableTextData.JustifyText
        /// </summary>
        /// <param name="shape"></param>
        /// <returns></returns>
        private bool GetJustifyText(IxtadorShape shape)
        {
            return ((LinearBarcodeSettings)((IxtadorBarcode)shape).BarcodeSettings).HumanReadableTextData.JustifyText;
        }

        /// <summary>
        /// Wrapper for barcode.BarcodeSettings.HumanReadableTextData.JustifyText
        /// </summary>
        /// <param name="shape"></param>
        private void SetJustifyText(IxtadorShape shape, bool val)
        {
            ((LinearBarcodeSettings)((IxtadorBarcode)shape).BarcodeSettings).HumanReadableTextData.JustifyText = val;
            this.SetBarcodeTransformationSizeValues(((IxtadorBarcode)shape));
        }
        
        /// <summary>
        /// wrapper for barcode.BarcodeSettings.HumanReadableTextData.AutoCalculateTextMargin
        /// </summary>
        private bool GetUseDefaultTextMarginValue(IxtadorShape shape)
        {
            return (((LinearBarcodeSettings)((IxtadorBarcode)shape).BarcodeSettings).HumanReadableTextData.AutoCalculateTextMargin == true);
        }

        /// <summary>
        /// Wrapper for barcode.BarcodeSettings.HumanReadableTextData.AutoCalculateTextMargin
        /// </summary>
        /// <param name="shape"></param>
        /// <param name="val"></param>
        private void SetUseDefaultTextMarginValue(IxtadorShape shape, bool val)
        {
            ((LinearBarcodeSettings)((IxtadorBarcode)shape).BarcodeSettings).HumanReadableTextData.AutoCalculateTextMargin = (val == true);
            this.SetBarcodeTransformationSizeValues(((IxtadorBarcode)shape));
        }

        /// <summary>
        /// Gets the Top Margin
        /// </summary>
        private float GetTopMargin(IxtadorShape shape)
        {
            return ((LinearBarcodeSettings)((IxtadorBarcode)shape).BarcodeSettings).HumanReadableTextData.TextMargin.TopMargin;
        }

        /// <summary>
        /// Sets the Top Margin
        /// </summary>
        private void SetTopMargin(IxtadorShape shape, float val)
        {
            ((LinearBarcodeSettings)((IxtadorBarcode)shape).BarcodeSettings).HumanReadableTextData.TextMargin.TopMargin = val;
            this.SetBarcodeTransformationSizeValues(((IxtadorBarcode)shape));
        }

        /// <summary>
        /// Gets the Bottom Margin
        /// </summary>
        private float GetBottomMargin(IxtadorShape shape)
        {
            return ((LinearBarcodeSettings)((IxtadorBarcode)shape).BarcodeSettings).HumanReadableTextData.TextMargin.BottomMargin;
        }

        /// <summary>
        /// Sets the Bottom Margin
        /// </summary>
        private void SetBottomMargin(IxtadorShape shape, float val)
        {
            ((LinearBarcodeSettings)((IxtadorBarcode)shape).BarcodeSettings).HumanReadableTextData.TextMargin.BottomMargin = val;
            this.SetBarcodeTransformationSizeValues(((IxtadorBarcode)shape));
        }

        /// <summary>
        /// Gets the Left Margin
        /// </summary>
        private float GetLeftMargin(IxtadorShape shape)
        {
            return ((LinearBarcodeSettings)((IxtadorBarcode)shape).BarcodeSettings).HumanReadableTextData.TextMargin.LeftMargin;
        }

        /// <summary>
        /// Sets the Left Margin
        /// </summary>
        private void SetLeftMargin(IxtadorShape shape, float val)
        {
            ((LinearBarcodeSettings)((IxtadorBarcode)shape).BarcodeSettings).HumanReadableTextData.TextMargin.LeftMargin = val;
            this.SetBarcodeTransformationSizeValues(((IxtadorBarcode)shape));
        }

        /// <summary>
        /// Gets the Right Margin
        /// </summary>
        private float GetRightMargin(IxtadorShape shape)
        {
            return ((LinearBarcodeSettings)((IxtadorBarcode)shape).BarcodeSettings).HumanReadableTextData.TextMargin.RightMargin;
        }

        /// <summary>
        /// Sets the Right Margin
        /// </summary>
        private void SetRightMargin(IxtadorShape shape, float val)
        {
            ((LinearBarcodeSettings)((IxtadorBarcode)shape).BarcodeSettings).HumanReadableTextData.TextMargin.RightMargin = val;
            this.SetBarcodeTransformationSizeValues(((IxtadorBarcode)shape));
        }
        #endregion

        #region Selecion changed

        /// <summary>
        /// Update UI controls when shape selection changes
        /// </summary>
        /// <param name="shapes">Specifies the shape selections</param>
        private void UpdateControlsOnSelectionChanged(ObservableCollection<Shape2DViewModel> shapes)
        {           
            // Used for barcode/ non barcode selection
            foreach (Shape2DViewModel shape in shapes)
            {
                if (shape.Shape != null)
                {
                    // Every selected shape is cast to IxtadorBarcode, so a selection that contains a
                    // non-barcode shape throws here.
                    if (((IxtadorBarcode)shape.Shape).BarcodeSettings != null)
                    {
                        if (((IxtadorBarcode)shape.Shape).BarcodeSettings is LinearBarcodeSettings)
                        {
                            // The panel becomes visible as soon as one selected shape is a linear
                            // barcode. Otherwise the field stays null.
                            this._selectVisibility = "Visible";
                            break;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Refreshes the location values when the reference position changes
        /// </summary>
        protected override void UpdatePropertyPageUIAccoringToReferencePositionChange()
        {
            // Only the location moves when the reference position changes, so only X and Y are
            // re-announced.
            base.RaisePropertyChanged(() => this.LocationX);
            base.RaisePropertyChanged(() => this.LocationY);
        }

        #endregion

        #region Custom range reading and writing

        /// <summary>
        /// Handles custom range text changes
        /// </summary>
        /// <param name="shape">Specifies the shape</param>
        /// <param name="customtext">Specifies the custom text</param>
        private void SetCustomText(IxtadorShape shape, string customtext)
        {
            IxtadorBarcode ixtadorBarcode = shape as IxtadorBarcode;
            string proposedFont = customtext;
            HumamReadableFontVM tmpFontVM = null;
            if (proposedFont != null )
            {
                // SelectedFont is a FontHolder compared to a string here, and throws if no font is
                // selected.
                if (this.SelectedFont.Equals(proposedFont) == false)
                {
                    ((LinearBarcodeSettings)ixtadorBarcode.BarcodeSettings).HumanReadableTextData.HumanReadableFontName = customtext;
                    Collection<HumamReadableFontSubRangeVM> tmpSubRangeList = null;
                    string tmpCustomRange = string.Empty;
                    if (SelectedFontVM != null)
                    {
                        tmpSubRangeList = SelectedFontVM.UnicodeSubRangeList;
                        tmpCustomRange = SelectedFontVM.CustomRangeText;
                    }
                    tmpFontVM = new HumamReadableFontVM() { FontName = proposedFont };
                    this.SelectedFontVM = tmpFontVM;
                    this.SelectedFontVM.FontVMChanged += new EventHandler<HumamReadableFontSubRangeEventArgs>(SelectedFontVMChanged);
                    SelectedFontVM_PropertyChanged(_selectedFontVM, tmpSubRangeList);
                    SelectedFontVM.CustomRangeText = tmpCustomRange;
                    this.RaisePropertyChanged(() => this.SelectedFontVM);
                }
            }
        }

        /// <summary>
        /// Raised when selected font type changes, unchecks the ranges of the font which were already checked
        /// </summary>
        /// <param name="fontVM">Specifies the font view model</param>
        /// <param name="predefinedRanges">Specifies the previously selected ranges</param>
        private void SelectedFontVM_PropertyChanged(HumamReadableFontVM fontVM, Collection<HumamReadableFontSubRangeVM> predefinedRanges)
        {
            if ((fontVM != null) && (predefinedRanges != null))
            {
                // The new EmbeddingFontRangeData object is created and discarded without use.
                new EmbeddingFontRangeData();
                foreach (HumamReadableFontSubRangeVM tmpFontRangeVM in predefinedRanges)
                {
                    // This loop for embed in project.
                    if (tmpFontRangeVM.IsChecked == true)
                    {
                        foreach (HumamReadableFontSubRangeVM subRange in fontVM.UnicodeSubRangeList)
                        {
                            if (ContainsCharacters(subRange, (int)tmpFontRangeVM.UnicodeRange.StartingCharacter, (int)tmpFontRangeVM.UnicodeRange.EndingCharacter) == true)
                            {
                                // Ranges checked on the previous font are cleared, not carried
                                // over. Every sub-range of the new font that covers a previously
                                // checked range is unchecked.
                                subRange.IsChecked = false;
                            }
                        }
                    }
                }
            }

        }
      
        #endregion
    }
}
