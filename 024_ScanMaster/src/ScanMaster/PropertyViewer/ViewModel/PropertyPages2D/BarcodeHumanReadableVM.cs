/*
 * Backs the human-readable text page of a linear barcode dialog. Most values are kept in the
 * inherited property store through GetFromStore/SetToStore, keyed by an expression naming the
 * property. Most setters then call barcodeProps.OnBarcodeDataChanged and raise change
 * notifications for the flags derived from them. Initialize must run first: it sets barcodeProps,
 * which most setters use, and builds the font list that FindFont searches. SetDefaults or
 * LoadSettings then fill the store, and SaveSettings and ApplyEmbedSettings write it back out. The
 * embed list is a flat array of start/end code-point pairs, written by ApplyEmbedSettings and read
 * by LoadEmbedList.
 */
using A;
using ScanMaster.Designer.Framework;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Linq.Expressions;
using System.Windows.Forms;
using System.Windows.Threading;
using WelveVex.ScanDevice.Base;
using Ixtador.Framework;
using Ixtador.Framework.Barcode;
using ScanMaster.Data.Project;
using ScanMaster.Data.Shapes;
using ScanMaster.PropertyViewer.ViewModel.PropertyPages2D;
using ScanMasterDesigner.Framework;
using ScanMasterDesigner.Framework.Native;
using ScanMasterDesigner.Framework.Wpf;
using ScanMasterDesigner.Framework.Wpf.Controls;
using MarkingOrder = WelveVex.ScanDevice.Base.MarkingOrder;
using UnicodeRange = WelveVex.ScanDevice.Base.UnicodeRange;

namespace ScanMaster.PropertyViewer.ViewModel.PropertyPages2D;

internal class BarcodeHumanReadableVM : PropertyStoreViewModelBase
{
	/// <summary>
	/// Assigned only in Initialize. Setters that call OnBarcodeDataChanged throw a
	/// NullReferenceException if they run before that.
	/// </summary>
	private BarcodeDialogVM barcodeProps;

	/// <summary>
	/// True only while LoadSettings runs. While it is set, the SelectedFont setter rebuilds the
	/// font view model at once instead of deferring a confirmation prompt.
	/// </summary>
	private bool isLoading;

	/// <summary>
	/// Filled once by Initialize from GetAvailableFonts. FindFont searches only this list.
	/// </summary>
	private List<FontHolder> fontList;

	/// <summary>
	/// Holds the Unicode subrange checks and custom characters for the current font. A font change
	/// replaces the whole object and subscribes OnFontSubRangeChanged to its FontVMChanged event.
	/// </summary>
	private HumamReadableFontVM selectedFontVM;

	public float TextHeight
	{
		get
		{
			try
			{
				return GetFromStore<float>(() 
				   => TextHeight);
			}
			catch (Exception ex)
			{
				AvatInject.ObjectUnload(ex, this);
				throw;
			}
		}
		set
		{
			try
			{
				SetToStore<float>(() 
				   => TextHeight, value);
				barcodeProps.OnBarcodeDataChanged();
			}
			catch (Exception ex)
			{
				AvatInject.ObjectUnload(ex, this, value);
				throw;
			}
		}
	}

	public float TextHatchGap
	{
		get
		{
			try
			{
				return GetFromStore<float>(() 
				   => TextHatchGap);
			}
			catch (Exception ex)
			{
				AvatInject.ObjectUnload(ex, this);
				throw;
			}
		}
		// Unlike TextHeight, this setter only stores the value and does not call
		// OnBarcodeDataChanged; TextHatchAngle behaves the same way.
		set
		{
			try
			{
				SetToStore<float>(() 
				   => TextHatchGap, value);
			}
			catch (Exception ex)
			{
				AvatInject.ObjectUnload(ex, this, value);
				throw;
			}
		}
	}

	public float TextHatchAngle
	{
		get
		{
			try
			{
				return GetFromStore<float>(()
				   => TextHatchAngle);
			}
			catch (Exception ex)
			{
				AvatInject.ObjectUnload(ex, this);
				throw;
			}
		}
		set
		{
			try
			{
				SetToStore<float>(()
				   => TextHatchAngle, value);
			}
			catch (Exception ex)
			{
				AvatInject.ObjectUnload(ex, this, value);
				throw;
			}
		}
	}

	public bool EnableHumanReadable
	{
		get
		{
			try
			{
				return GetFromStore<bool>(()
				   => EnableHumanReadable);
			}
			catch (Exception ex)
			{
				AvatInject.ObjectUnload(ex, this);
				throw;
			}
		}
		set
		{
			try
			{
				SetToStore<bool>(() 
				   => EnableHumanReadable, value);
				// The three flags below read EnableHumanReadable, so bindings must be told they
				// may have changed along with it.
				RaisePropertyChanged<bool>(
						() => CanChangeTextHeight);
				RaisePropertyChanged<bool>(
						() => CanChangeTextMargins);
				RaisePropertyChanged<bool>(
						() => IsLineHatchEnabled);
				barcodeProps.OnBarcodeDataChanged();
			}
			catch (Exception ex)
			{
				AvatInject.ObjectUnload(ex, this, value);
				throw;
			}
		}
	}

	/// <summary>
	/// True only when human-readable text is on and the default height is overridden. For example,
	/// enabled with override off gives false.
	/// </summary>
	public bool CanChangeTextHeight
	{
		get
		{
			try
			{
				if (EnableHumanReadable)
				{
					
					return OverrideDefaultTextHeight;
				}
				return false;
			}
			catch (Exception ex)
			{
				AvatInject.ObjectUnload(ex, this);
				throw;
			}
		}
	}

	public bool OverrideDefaultTextHeight
	{
		get
		{
			try
			{
				return GetFromStore<bool>(()
				   => OverrideDefaultTextHeight);
			}
			catch (Exception ex)
			{
				AvatInject.ObjectUnload(ex, this);
				throw;
			}
		}
		set
		{
			try
			{
				SetToStore<bool>(() 
				   => OverrideDefaultTextHeight, value);
				// CanChangeTextHeight reads this value, so its notification is raised as well.
				RaisePropertyChanged<bool>(
						() => CanChangeTextHeight);
				barcodeProps.OnBarcodeDataChanged();
			}
			catch (Exception ex)
			{
				AvatInject.ObjectUnload(ex, this, value);
				throw;
			}
		}
	}

	public bool EnableTextHatch
	{
		get
		{
			try
			{
				return GetFromStore<bool>(()
				   => EnableTextHatch);
			}
			catch (Exception ex)
			{
				AvatInject.ObjectUnload(ex, this);
				throw;
			}
		}
		set
		{
			try
			{
				SetToStore<bool>(() 
				   => EnableTextHatch, value);
				barcodeProps.OnBarcodeDataChanged();
			}
			catch (Exception ex)
			{
				AvatInject.ObjectUnload(ex, this, value);
				throw;
			}
		}
	}

	/// <summary>
	/// A plain field with no change notification. Replacing the list after binding is not announced
	/// to the view.
	/// </summary>
	public List<FontHolder> FontList
	{
		get
		{
			try
			{
				return fontList;
			}
			catch (Exception ex)
			{
				AvatInject.ObjectUnload(ex, this);
				throw;
			}
		}
		set
		{
			try
			{
				fontList = value;
			}
			catch (Exception ex)
			{
				AvatInject.ObjectUnload(ex, this, value);
				throw;
			}
		}
	}

	public FontHolder SelectedFont
	{
		get
		{
			try
			{
				return GetFromStore<FontHolder>(()
				   => SelectedFont);
			}
			catch (Exception ex)
			{
				AvatInject.ObjectUnload(ex, this);
				throw;
			}
		}
		set
		{
			try
			{
				// A null value, or one not different by the != operator from the current font,
				// changes nothing. The barcode refresh at the end of the setter still runs either
				// way.
				if (value != null 
				   && SelectedFont 
				   != value)
				{
					
					
					// Both are captured for the deferred delegate. previousFont is what gets
					// restored if the user declines the change.
					FontHolder theValue = value;
					FontHolder previousFont = SelectedFont;
					// The store takes the new font before any confirmation, so the selection shows
					// at once and is rolled back later if the user declines.
					SetToStore<FontHolder>(
							() => SelectedFont, theValue);
					RaisePropertyChanged<FontHolder>(
							() => SelectedFont);
					// Snapshots the old view model's subranges and custom characters so they can
					// be carried over to the view model built for the new font.
					string customRangeText =
							string.Empty;
					Collection<HumamReadableFontSubRangeVM>
							collection = null;
					if (SelectedFontVM != null)
					{
						collection = SelectedFontVM.UnicodeSubRangeList;
						customRangeText = 
								SelectedFontVM.CustomRangeText;
					}
					// The prompt is deferred only outside loading and when a previous view model
					// exists. The first selection and every selection made during LoadSettings
					// take the synchronous branch.
					if (!isLoading 
					   && collection != null)
					{
						// Queued at ApplicationIdle on the current thread's dispatcher, so the
						// setter returns and the UI settles before the dialog appears.
						Dispatcher.CurrentDispatcher.BeginInvoke(
								DispatcherPriority.ApplicationIdle, 
								new Action(
									delegate
										{
											// ConfirmFontChange returns false when the font does
											// not exist or when the user answers No.
											if (ConfirmFontChange(
														theValue
															.FontName, 
														collection))
											{
												HumamReadableFontVM
														humamReadableFontVM =
														null;
												if (SelectedFont 
												   != null)
												{
													
													// When this test fails, no new view model is built
													// and the delegate ends without any refresh.
													if (!SelectedFontVM
															.FontName.Equals(
																SelectedFont))
													{
														
														
														// The new view model receives the old checked
														// ranges, mapped onto its own subranges, and the old
														// custom characters.
														humamReadableFontVM = new HumamReadableFontVM();
														humamReadableFontVM
																.FontName =
																SelectedFont
																	.FontName;
														SelectedFontVM =
																humamReadableFontVM;
														SelectedFontVM
																.FontVMChanged +=
																OnFontSubRangeChanged;
														ApplySelectedRanges(
																SelectedFontVM, 
																collection);
														SelectedFontVM
																.CustomRangeText =
																customRangeText;
														RaisePropertyChanged<HumamReadableFontVM>(
																() => SelectedFontVM);
														barcodeProps.OnBarcodeDataChanged();
														return;
													}
												}
											}
											else
											{
												// Declined or missing font: the previous font goes
												// back into the store, and the notification makes
												// the selector revert.
												SetToStore<FontHolder>(
														() => SelectedFont, 
														previousFont);
												RaisePropertyChanged<FontHolder>(
														() => SelectedFont);
												barcodeProps
														.OnBarcodeDataChanged();
											}
										}));
					}
					else
					{
						// In this branch collection is null when there was no earlier view model.
						// ApplySelectedRanges then just checks the new font's first subrange.
						HumamReadableFontVM humamReadableFontVM2 = new HumamReadableFontVM();
						humamReadableFontVM2.FontName = 
								SelectedFont.FontName;
						SelectedFontVM = humamReadableFontVM2;
						SelectedFontVM.FontVMChanged += 
								OnFontSubRangeChanged;
						ApplySelectedRanges(SelectedFontVM, collection);
						SelectedFontVM.CustomRangeText = 
								customRangeText;
						RaisePropertyChanged<HumamReadableFontVM>(
								() => SelectedFontVM);
					}
				}
				// In the deferred path this refresh runs before the user has answered; the
				// delegate refreshes again once a decision is made.
				barcodeProps.OnBarcodeDataChanged();
			}
			catch (Exception ex)
			{
				AvatInject.ObjectUnload(ex, this, value);
				throw;
			}
		}
	}

	public HumamReadableFontVM SelectedFontVM
	{
		get
		{
			try
			{
				return selectedFontVM;
			}
			catch (Exception ex)
			{
				AvatInject.ObjectUnload(ex, this);
				throw;
			}
		}
		set
		{
			try
			{
				selectedFontVM = value;
			}
			catch (Exception ex)
			{
				AvatInject.ObjectUnload(ex, this, value);
				throw;
			}
		}
	}

	/// <summary>
	/// Embedding is offered only when human-readable text is on and the barcode reports IsDynamic.
	/// </summary>
	public bool IsEmbedFontEnabled
	{
		get
		{
			try
			{
				if (EnableHumanReadable)
				{
					
					return barcodeProps.IsDynamic;
				}
				return false;
			}
			catch (Exception ex)
			{
				AvatInject.ObjectUnload(ex, this);
				throw;
			}
		}
	}

	public BarcodeDialogVM BarcodeVM
	{
		get
		{
			try
			{
				return barcodeProps;
			}
			catch (Exception ex)
			{
				AvatInject.ObjectUnload(ex, this);
				throw;
			}
		}
	}

	/// <summary>
	/// False whenever embedding is not enabled. Otherwise true if the custom text has at least one
	/// character or any subrange is checked; for example, empty text with no checked subrange gives
	/// false.
	/// </summary>
	public bool IsValidHRData
	{
		get
		{
			bool flag = false;
			try
			{
				if (IsEmbedFontEnabled)
				{
					
					flag = false;
					if (SelectedFont != null 
					   && SelectedFontVM != null)
					{
						// Counting the char array is the same as testing that the custom text is
						// not empty.
						flag = SelectedFontVM.CustomRangeText
															.ToCharArray().Count() >
								0;
						if (!flag)
						{
							using (var enumerator = 
									SelectedFontVM
											.UnicodeSubRangeList.GetEnumerator())
							{
								while (enumerator.MoveNext())
								{
									if (enumerator.Current
									   .IsChecked)
									{
										flag = true;
										break;
									}
								}
							}
						}
					}
				}
				return flag;
			}
			catch (Exception ex)
			{
				AvatInject.ObjectUnload(ex, this, flag);
				throw;
			}
		}
	}

	public string OvfExtension
	{
		get
		{
			try
			{
				return ScanMasterDesignerMessage.OvfFontExtension;
			}
			catch (Exception ex)
			{
				AvatInject.ObjectUnload(ex, this);
				throw;
			}
		}
	}

	public MarkingOrder HumanReadableMarkingOrder
	{
		get
		{
			try
			{
				return GetFromStore<MarkingOrder>(()
				   => HumanReadableMarkingOrder);
			}
			catch (Exception ex)
			{
				AvatInject.ObjectUnload(ex, this);
				throw;
			}
		}
		set
		{
			try
			{
				SetToStore<MarkingOrder>(() 
				   => HumanReadableMarkingOrder, value);
				RaisePropertyChanged<bool>(
						() => IsLineHatchEnabled);
				barcodeProps.OnBarcodeDataChanged();
			}
			catch (Exception ex)
			{
				AvatInject.ObjectUnload(ex, this, value);
				throw;
			}
		}
	}

	/// <summary>
	/// Line hatching applies only to the FrameType marking order, and only while human-readable
	/// text is on. Both setters involved raise this flag.
	/// </summary>
	public bool IsLineHatchEnabled
	{
		get
		{
			try
			{
				if (EnableHumanReadable)
				{
					
					return HumanReadableMarkingOrder == 
					   MarkingOrder.FrameType;
				}
				return false;
			}
			catch (Exception ex)
			{
				AvatInject.ObjectUnload(ex, this);
				throw;
			}
		}
	}

	public bool OverrideDefaultTextMargins
	{
		get
		{
			try
			{
				return GetFromStore<bool>(()
				   => OverrideDefaultTextMargins);
			}
			catch (Exception ex)
			{
				AvatInject.ObjectUnload(ex, this);
				throw;
			}
		}
		set
		{
			try
			{
				SetToStore<bool>(() 
				   => OverrideDefaultTextMargins, value);
				RaisePropertyChanged<bool>(
						() => CanChangeTextMargins);
				barcodeProps.OnBarcodeDataChanged();
			}
			catch (Exception ex)
			{
				AvatInject.ObjectUnload(ex, this, value);
				throw;
			}
		}
	}

	public bool CanChangeTextMargins
	{
		get
		{
			try
			{
				if (EnableHumanReadable)
				{
					
					return OverrideDefaultTextMargins;
				}
				return false;
			}
			catch (Exception ex)
			{
				AvatInject.ObjectUnload(ex, this);
				throw;
			}
		}
	}

	public bool JustifyText
	{
		get
		{
			try
			{
				return GetFromStore<bool>(()
				   => JustifyText);
			}
			catch (Exception ex)
			{
				AvatInject.ObjectUnload(ex, this);
				throw;
			}
		}
		set
		{
			try
			{
				SetToStore<bool>(() 
				   => JustifyText, value);
				barcodeProps.OnBarcodeDataChanged();
			}
			catch (Exception ex)
			{
				AvatInject.ObjectUnload(ex, this, value);
				throw;
			}
		}
	}

	public float TopMargin
	{
		get
		{
			try
			{
				return GetFromStore<float>(()
				   => TopMargin);
			}
			catch (Exception ex)
			{
				AvatInject.ObjectUnload(ex, this);
				throw;
			}
		}
		set
		{
			try
			{
				SetToStore<float>(() 
				   => TopMargin, value);
				barcodeProps.OnBarcodeDataChanged();
			}
			catch (Exception ex)
			{
				AvatInject.ObjectUnload(ex, this, value);
				throw;
			}
		}
	}

	public float BottomMargin
	{
		get
		{
			try
			{
				return GetFromStore<float>(()
				   => BottomMargin);
			}
			catch (Exception ex)
			{
				AvatInject.ObjectUnload(ex, this);
				throw;
			}
		}
		set
		{
			try
			{
				SetToStore<float>(() 
				   => BottomMargin, value);
				barcodeProps.OnBarcodeDataChanged();
			}
			catch (Exception ex)
			{
				AvatInject.ObjectUnload(ex, this, value);
				throw;
			}
		}
	}

	public float LeftMargin
	{
		get
		{
			try
			{
				return GetFromStore<float>(()
				   => LeftMargin);
			}
			catch (Exception ex)
			{
				AvatInject.ObjectUnload(ex, this);
				throw;
			}
		}
		set
		{
			try
			{
				SetToStore<float>(() 
				   => LeftMargin, value);
				barcodeProps.OnBarcodeDataChanged();
			}
			catch (Exception ex)
			{
				AvatInject.ObjectUnload(ex, this, value);
				throw;
			}
		}
	}

	public float RightMargin
	{
		get
		{
			try
			{
				return GetFromStore<float>(()
				   => RightMargin);
			}
			catch (Exception ex)
			{
				AvatInject.ObjectUnload(ex, this);
				throw;
			}
		}
		set
		{
			try
			{
				SetToStore<float>(() 
				   => RightMargin, value);
				barcodeProps.OnBarcodeDataChanged();
			}
			catch (Exception ex)
			{
				AvatInject.ObjectUnload(ex, this, value);
				throw;
			}
		}
	}

	/// <summary>
	/// Merges the system font names with the .ovf and .jhf files found in the application fonts
	/// folder. Each file name has its directory and extension replaced by the matching extension
	/// constant, so "abc.ovf" becomes "abc" plus OvfFontExtension. Names are not de-duplicated.
	/// </summary>
	private static List<FontHolder> GetAvailableFonts()
	{
		try
		{
			List<string> names = new List<string>();
			List<FontHolder> list = new List<FontHolder>();
			FontEnumerator fontEnumerator = 
					new FontEnumerator();
			names.AddRange(
					fontEnumerator.FontNames);
			string fonts = 
					ApplicationFolders.Fonts;
			// When the fonts folder is missing, only the system fonts are returned.
			if (System.IO.Directory.Exists(fonts))
			{
				
				string[] files = 
						System.IO.Directory.GetFiles(
						fonts, "*.ovf");
				for (int i = 0; i < files.Length; i++)
				{
					names.Add(
							System.IO.Path.GetFileNameWithoutExtension(
								files[i])
					   + ScanMasterDesignerMessage
								.OvfFontExtension);
				}
				string[] files2 = 
						System.IO.Directory.GetFiles(
					fonts, "*.jhf");
				for (int i = 0; i < files2.Length; i++)
				{
					names.Add(
							System.IO.Path.GetFileNameWithoutExtension(
								files2[i])
					   + ScanMasterDesignerMessage
								.HersheyFontExtension);
				}
			}
			// Uses the default string comparer, so the order follows the current culture.
			names.Sort();
			foreach (var item in names)
			{
				list.Add(new FontHolder(item));
			}
			return list;
		}
		catch (Exception ex)
		{
			AvatInject.ObjectUnload(ex);
			throw;
		}
	}

	/// <summary>
	/// Builds one EmbeddingFont with the given name and selections and appends it to fontData.
	/// </summary>
	private static void AddEmbeddingFont(string fontName, 
	   List<EmbeddingFont> fontData,
	   int[] selections)
	{
		try
		{
			EmbeddingFont embeddingFont = 
					new EmbeddingFont();
			embeddingFont.FontName = fontName;
			embeddingFont.FontEmbedData
					.SetSelections(
							selections, 
					   true);
			fontData.Add(embeddingFont);
		}
		catch (Exception ex)
		{
			AvatInject.ObjectUnload(ex, fontName, fontData, selections);
			throw;
		}
	}

	/// <summary>
	/// Reads the flat embed list two entries at a time and looks for the first subrange that fully
	/// contains each pair. A pair with start equal to end is a single character and is appended to
	/// the custom text; other pairs check that subrange. For example, (65,90) checks the subrange
	/// covering 65–90, and (97,97) appends 'a'. A pair that no subrange contains is dropped, even a
	/// single character.
	/// </summary>
	private void LoadEmbedList(BarcodeProperties barcodeProperties)
	{
		try
		{
			if (barcodeProperties != null 
			   && barcodeProperties
						.GetEmbedList() 
			   != null 
			   && barcodeProperties.GetEmbedList().Length >
					0 
			   && SelectedFontVM 
			   != null)
			{
				
				int[] embedList = 
						barcodeProperties.GetEmbedList();
				// Expects an even count. With an odd count, embedList[i + 1] goes out of range on
				// the last step.
				for (int i = 0; i < embedList.Length; i += 2)
				{
					foreach (var item in SelectedFontVM
											.UnicodeSubRangeList)
					{
						if (RangeContains(
								item, 
									embedList[i], 
									embedList[i + 1]))
						{
							if (embedList[i] == 
									embedList[i + 1])
							{
								HumamReadableFontVM fontVM = 
								   SelectedFontVM;
								string customRangeText = 
								   fontVM
						   .CustomRangeText;
								char charUnicode = 
								   (char)
							   embedList[i];
							   fontVM.CustomRangeText = 
									   customRangeText
												+ charUnicode
															.ToString();
								// Each break stops at the first containing subrange, so a pair is
								// never applied twice.
								break;
							}
							item.IsChecked = true;
							break;
						}
					}
				}
			}
		}
		catch (Exception ex)
		{
			AvatInject.ObjectUnload(ex, this, barcodeProperties);
			throw;
		}
	}

	/// <summary>
	/// Returns every character from start to end inclusive. When start is greater than end, the
	/// list is empty.
	/// </summary>
	private static List<char> GetCharacters(
	   UnicodeRange range)
	{
		try
		{
			List<char> list = 
					new List<char>();
			for (int i = 
					range.StartingCharacter;
				i <= 
					range.EndingCharacter;
				i++)
			{
				list.Add((char)i);
			}
			return list;
		}
		catch (Exception ex)
		{
			AvatInject.ObjectUnload(ex, range);
			throw;
		}
	}

	/// <summary>
	/// True only when the query range lies wholly inside the subrange, with inclusive bounds. With
	/// a subrange of 32–126, the query 65–90 gives true and 65–200 gives false.
	/// </summary>
	private bool RangeContains(
	   HumamReadableFontSubRangeVM subRange,
	   int startingCharacter, 
	   int endingCharacter)
	{
		try
		{
			if (subRange.UnicodeRange
					   .StartingCharacter <=
					startingCharacter)
			{
				
				if (subRange.UnicodeRange
						   .EndingCharacter >=
						endingCharacter)
				{
					
					return true;
				}
				return false;
			}
			return false;
		}
		catch (Exception ex)
		{
			AvatInject.ObjectUnload(ex, this, subRange,
			   startingCharacter, 
							  endingCharacter);
			throw;
		}
	}

	/// <summary>
	/// Returns an empty string for null. Otherwise a name whose extension equals OvfFontExtension
	/// or HersheyFontExtension is cut to its file name plus that extension, dropping any directory.
	/// The comparison is ordinal and case-sensitive, so any other name passes through unchanged.
	/// </summary>
	private static string NormalizeFontName(string existingFontName)
	{
		try
		{
			string result = 
					string.Empty;
			if (existingFontName
			   != null)
			{
				
				if (System.IO.Path
						.GetExtension(
								existingFontName)
						.Equals(ScanMasterDesignerMessage
							.OvfFontExtension))
				{
					result = System.IO.Path
										.GetFileNameWithoutExtension(
											existingFontName)
					   + ScanMasterDesignerMessage.OvfFontExtension;
				}
				else if (System.IO
								.Path
								.GetExtension(
									existingFontName)
								.Equals(
									ScanMasterDesignerMessage.HersheyFontExtension))
				{
					result = System.IO.Path
										.GetFileNameWithoutExtension(
											existingFontName)
					   + ScanMasterDesignerMessage.HersheyFontExtension;
				}
				else
				{
					result = existingFontName;
				}
			}
			return result;
		}
		catch (Exception ex)
		{
			AvatInject.ObjectUnload(ex, existingFontName);
			throw;
		}
	}

	/// <summary>
	/// Returns false when the font does not exist, and true when there are no ranges to check. For
	/// each checked range it finds the entry with the same name, ignoring case, in a new
	/// EmbeddingFontRangeData list. If the font lacks that entry's code points, the user is asked
	/// Yes/No, with No as the default, and the answer is returned. If every range is covered, it
	/// returns true.
	/// </summary>
	private bool ConfirmFontChange(string fontName, 
	   Collection<HumamReadableFontSubRangeVM>
			  selectedRanges)
	{
		try
		{
			if (
				UnicodeRangeUtilityFunctions.IsFontExist(fontName))
			{
				
				if (selectedRanges != null)
				{
					EmbeddingFontRangeData embeddingFontRangeData = 
							new EmbeddingFontRangeData();
					foreach (var item in selectedRanges)
					{
						if (item.IsChecked)
						{
							foreach (var item2 in embeddingFontRangeData
													.EmbeddingUnicodeSubRangeList)
							{
								if (string.Compare(
											item2
												.UnicodeSubRangeName, 
											item.UnicodeSubRangeName, 
											StringComparison
														.CurrentCultureIgnoreCase) 
								   == 0 
								   && item
											.IsChecked 
								   && !UnicodeRangeUtilityFunctions.FontHasUnicodeRange(fontName, 
									   (int)item2
										   .UnicodeRange
							   .StartingCharacter, 
									   (int)item2
										   .UnicodeRange
							   .EndingCharacter))
								{
									// Right-to-left UI cultures get right-aligned, RTL-reading
									// message boxes.
									MessageBoxOptions options = 
									(CultureInfo
												.CurrentUICulture
												.TextInfo
												.IsRightToLeft ? 
									MessageBoxOptions.RightAlign | MessageBoxOptions.RtlReading : 
										default(MessageBoxOptions));
									if (MessageBox
											.Show(
												MJJ
													.ErrorMsg_CustomTextEditingDialog_LooseEmbedFonts, 
												Ixtador
													.Framework
													.ApplicationInformation
													.ApplicationName, 
												MessageBoxButtons
														.YesNo, 
												MessageBoxIcon
														.Question, 
												MessageBoxDefaultButton
														.Button2, 
												options) 
								   == 
									   DialogResult.Yes)
									{
										return true;
									}
									return false;
								}
							}
						}
					}
					return true;
				}
				return true;
			}
			return false;
		}
		catch (Exception ex)
		{
			AvatInject.ObjectUnload(ex, this, fontName, selectedRanges);
			throw;
		}
	}

	/// <summary>
	/// Each checked old range checks every subrange of the new view model that fully contains it,
	/// so one old range may check several. If nothing ends up checked, the first subrange is
	/// checked so the font never starts with an empty selection. A view model with no subranges is
	/// left as it is.
	/// </summary>
	private void ApplySelectedRanges(HumamReadableFontVM selectedFontVM,
	   Collection<HumamReadableFontSubRangeVM>
			  selectedRanges)
	{
		try
		{
			if (selectedFontVM != null)
			{
								
				bool anyChecked = false;
				if (selectedRanges != null)
				{
					new EmbeddingFontRangeData();
					foreach (var item in selectedRanges)
					{
						if (item.IsChecked)
						{
							foreach (var item2 in selectedFontVM
													.UnicodeSubRangeList)
							{
								if (RangeContains(item2,
								   (int)
							   item
									   .UnicodeRange
							   .StartingCharacter, 
									(int)item
										.UnicodeRange
							   .EndingCharacter))
								{
									item2.IsChecked = true;
									anyChecked = true;
								}
							}
						}
					}
				}
				if (!anyChecked)
				{
					
					HumamReadableFontSubRangeVM
							humamReadableFontSubRangeVM = 
								   selectedFontVM
											  .UnicodeSubRangeList
											  .FirstOrDefault();
					if (humamReadableFontSubRangeVM != null
					   )
					{
						
						humamReadableFontSubRangeVM
								.IsChecked = true;
					}
				}
			}
		}
		catch (Exception ex)
		{
			AvatInject.ObjectUnload(ex, this, selectedFontVM, selectedRanges);
			throw;
		}
	}

	/// <summary>
	/// Handles FontVMChanged. It rejects an uncheck, by setting AcceptChanges to false, when at
	/// that moment no subrange is checked and the custom text is empty. Checking a subrange is
	/// always accepted.
	/// </summary>
	private void OnFontSubRangeChanged(object sender, 
	   HumamReadableFontSubRangeEventArgs e)
	{
		List<HumamReadableFontSubRangeVM>
				humamReadableFontSubRangeVM = null;
		char[] array = null;
		try
		{
			if (!e.IsChecked)
			{
				
				if (SelectedFont != null 
				   && SelectedFontVM 
				   != null)
				{
					humamReadableFontSubRangeVM = new List<HumamReadableFontSubRangeVM>();
					foreach (HumamReadableFontSubRangeVM item in SelectedFontVM.UnicodeSubRangeList)
					{
						if (item.IsChecked)
						{
							humamReadableFontSubRangeVM.Add(item);
						}
					}
					array = SelectedFontVM
								.CustomRangeText
								.ToCharArray();
					if (humamReadableFontSubRangeVM.Count <=
							0 
					   && array.Length ==
							0)
					{
						e.AcceptChanges = 
								false;
					}
				}
			}
		}
		catch (Exception ex)
		{
			AvatInject.ObjectUnload(ex, this, sender, e,
			   humamReadableFontSubRangeVM, 
								   array);
			throw;
		}
	}

	/// <summary>
	/// Matches names ordinally and ignoring case. A null, empty or unknown name gives null, which
	/// the SelectedFont setter ignores, so the previous selection stays.
	/// </summary>
	private FontHolder FindFont(string fontName)
	{
		try
		{
			if (!string.IsNullOrEmpty(fontName))
			{
				
				FontHolder fontHolder = 
						FontList.FirstOrDefault(
						   (FontHolder fh)
				   => string.Compare(fh
										  .FontName,
						   fontName, 
				   StringComparison.OrdinalIgnoreCase) ==
								0);
				FontHolder result;
				if (fontHolder != null)
				{
					result = fontHolder;
				}
				else
				{
					result = null;
				}
				return result;
			}
			return null;
		}
		catch (Exception ex)
		{
			AvatInject.ObjectUnload(ex, fontName);
			throw;
		}
	}

		/// <summary>
		/// Must run before any other member. It sets barcodeProps and builds the list that FindFont
		/// and the font selector use.
		/// </summary>
		public void Initialize(BarcodeDialogVM barcodeVM)
	{
		try
		{
			barcodeProps = barcodeVM;
			FontList = GetAvailableFonts();
		}
		catch (Exception ex)
		{
			AvatInject.ObjectUnload(ex, this, barcodeVM);
			throw;
		}
	}

	/// <summary>
	/// Sizes are derived from the document unit. If CustomUnitsPerInch is 25.4, TextHeight = 10 ×
	/// 0.25 × 25.4 = 63.5 and TextHatchGap = 0.035 × 25.4 = 0.889. The top margin is then −63.5 and
	/// the bottom margin 1.1 × 63.5 = 69.85, both read back from the stored TextHeight.
	/// </summary>
	public void SetDefaults()
	{
		float documentUnitScale = 0f;
		float num = 0f,
		num2 = 0f;
		string text = null,
	   canonicalName = null;
		Unit docUnit = default;
		try
		{
			docUnit = BarcodeVM.DocumentUnit;
			documentUnitScale = 
					docUnit.CustomUnitsPerInch;
			num = 0.25f;
			num2 = 0.035f;
			TextHeight = 
					10 
			   * num 
			   * documentUnitScale;
			TextHatchGap = num2 
						  * documentUnitScale;
			TopMargin = -1f 
					  * TextHeight;
			BottomMargin = 1.1f 
						 * TextHeight;
			EnableHumanReadable = true;
			// Falls back to this name unless the preferred default font exists. In that case
			// IsFontExist returns its canonical name through the ref argument.
			text = "Gauge18";
			canonicalName = string.Empty;
			if (Ixtador.Framework.Util
					.TextUtil
					.IsFontExist(
							ScanMasterDesigner
									.Framework
									.ApplicationPreference
									.Instance
									.DefaultFontName, 
					   ref canonicalName))
			{
				
				
				text = canonicalName;
			}
			text = NormalizeFontName(text);
			// isLoading is false here, so if a font view model already exists the setter takes the
			// deferred confirmation path.
			SelectedFont = 
					FindFont(
					   text);
			// OutlineOnly makes IsLineHatchEnabled false.
			HumanReadableMarkingOrder = MarkingOrder.OutlineOnly;
			OverrideDefaultTextHeight = false;
			OverrideDefaultTextMargins = false;
			JustifyText = true;
		}
		catch (Exception ex)
		{
			AvatInject.ObjectUnload(ex, this, 
			   documentUnitScale, num, 
							num2, text, 
							   canonicalName, 
							   docUnit);
			throw;
		}
	}

	/// <summary>
	/// Copies stored settings into the view model with isLoading set, so the font change below
	/// never prompts. The font must be selected before LoadEmbedList, because the embed list is
	/// mapped onto the new view model's subranges. LoadEmbedList only adds checks and characters;
	/// it keeps the first-subrange default and anything carried over from an earlier view model.
	/// </summary>
	public void LoadSettings(LinearBarcodeSettings lbs, 
	   BarcodeProperties barcodeProperties)
	{
		string fontName = string.Empty;
		try
		{
			isLoading = true;
			TextHeight = lbs
								 .HumanReadableTextData
								 .HumanReadableTextHeight;
			TextHatchGap = lbs
									.HumanReadableTextData
									.HumanReadableHatchLineGap;
			TextHatchAngle = lbs
									 .HumanReadableTextData
									 .HumanReadableHatchLineAngle;
			EnableHumanReadable = lbs
										  .HumanReadableTextData
										  .ShowHumanReadableText;
			// The stored flag has the opposite meaning: UseDefaultTextHeight false means the
			// height is overridden. The margins flag below follows the same rule.
			OverrideDefaultTextHeight = 
					   (!lbs
									.HumanReadableTextData
									.UseDefaultTextHeight 
					   ? true : 
						false);
			JustifyText = lbs
								 .HumanReadableTextData
								 .JustifyText;
			OverrideDefaultTextMargins = 
					   (!lbs
									.HumanReadableTextData
									.AutoCalculateTextMargin 
					   ? true : 
						false);
			TopMargin = lbs
								.HumanReadableTextData
								.TextMargin
								.TopMargin;
			BottomMargin = lbs
									.HumanReadableTextData
									.TextMargin
									.BottomMargin;
			LeftMargin = lbs
								 .HumanReadableTextData
								 .TextMargin
								 .LeftMargin;
			RightMargin = lbs
									.HumanReadableTextData
									.TextMargin
									.RightMargin;
			fontName = NormalizeFontName(lbs
										   .HumanReadableTextData
										   .HumanReadableFontName);
			// An unknown font gives null here, which leaves the current selection in place.
			SelectedFont = FindFont(fontName);
			HumanReadableMarkingOrder = lbs
									.HumanReadableTextData
									.HumanReadableTextMarkingOrder;
			LoadEmbedList(barcodeProperties);
			isLoading = false;
		}
		catch (Exception ex)
		{
			AvatInject.ObjectUnload(ex, this, lbs, 
			   barcodeProperties, fontName);
			throw;
		}
	}

	/// <summary>
	/// Writes the view model back into the settings, inverting the two override flags to their
	/// stored sense. The embed list is not written here; ApplyEmbedSettings does that.
	/// </summary>
	public void SaveSettings(LinearBarcodeSettings lbs)
	{
		string fontName = default;
		try
		{
			lbs.HumanReadableTextData
					.HumanReadableTextHeight = 
					TextHeight;
			lbs.HumanReadableTextData
					.HumanReadableHatchLineGap = 
					TextHatchGap;
			lbs.HumanReadableTextData
					.HumanReadableHatchLineAngle = 
					TextHatchAngle;
			lbs.HumanReadableTextData
					.ShowHumanReadableText = 
					EnableHumanReadable;
			lbs.HumanReadableTextData.UseDefaultTextHeight = 
					   (!OverrideDefaultTextHeight 
					   ? true : 
						false);
			lbs.HumanReadableTextData
					.HumanReadableTextMarkingOrder = 
					HumanReadableMarkingOrder;
			lbs.HumanReadableTextData.JustifyText = 
					JustifyText;
			lbs.HumanReadableTextData
					.AutoCalculateTextMargin = 
					   (!OverrideDefaultTextMargins 
					   ? true : 
						false);
			lbs.HumanReadableTextData.TextMargin
					.TopMargin = TopMargin;
			lbs.HumanReadableTextData.TextMargin
					.BottomMargin = BottomMargin;
			lbs.HumanReadableTextData.TextMargin
					.LeftMargin = LeftMargin;
			lbs.HumanReadableTextData.TextMargin
					.RightMargin = RightMargin;
			// When no font is selected, the name already held in the settings is kept.
			fontName = GetFontFileName(
					SelectedFont?.FontName ?? lbs.HumanReadableTextData.HumanReadableFontName);
			lbs.HumanReadableTextData
					.HumanReadableFontName = 
					fontName;
		}
		catch (Exception ex)
		{
			AvatInject.ObjectUnload(ex, this, lbs, 
			   fontName);
			throw;
		}
	}

		/// <summary>
		/// Builds the flat embed list that LoadEmbedList reads. Each checked subrange adds its
		/// start and end, and each custom character adds itself twice, so it forms a
		/// single-character pair. For example, 65–90 checked with custom text "ab" gives
		/// [65,90,97,97,98,98]. Without a font and view model, nothing is set.
		/// </summary>
		public void ApplyEmbedSettings(BarcodeProperties 
	   barcodeSettings)
	{
		List<int> list = null;
		char[] array = null;
		try
		{
			if (barcodeSettings == null)
			{
				
				// A null argument is replaced by a new instance local to this call.
				barcodeSettings = 
						new BarcodeProperties();
			}
			if (SelectedFont != null 
			   && SelectedFontVM != null)
			{
				
				list = new List<int>();
				foreach (var item in SelectedFontVM
										 .UnicodeSubRangeList)
				{
					if (item.IsChecked)
					{
						list.Add((int)
						   item.UnicodeRange
						   .StartingCharacter);
						list.Add((int)
						   item.UnicodeRange
						   .EndingCharacter);
					}
				}
				
				
				
				array =
						SelectedFontVM
								.CustomRangeText
								.ToCharArray();
				for (int i = 0; i < array.Length; i++)
				{
					char charUnicode =
							array[i];
					list.Add((int)charUnicode);
					list.Add((int)
								 charUnicode);
				}
				barcodeSettings.Embed = true;
				barcodeSettings.SetEmbedList(
						list.ToArray());
			}
		}
		catch (Exception ex)
		{
			AvatInject.ObjectUnload(ex, this, 
			   barcodeSettings, list, 
							   array);
			throw;
		}
	}

	/// <summary>
	/// Returns its argument unchanged, so SaveSettings stores the font name as held in the
	/// FontHolder.
	/// </summary>
	internal static string GetFontFileName(string 
	   existingFontName)
	{
		try
		{
			return existingFontName;
		}
		catch (Exception ex)
		{
			AvatInject.ObjectUnload(ex, existingFontName);
			throw;
		}
	}
}
