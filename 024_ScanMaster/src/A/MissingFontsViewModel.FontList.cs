/*
 * Keeps a bindable list of missing font entries and lets the view copy their names to the
 * clipboard. The list is kept in the property store of PropertyStoreViewModelBase through
 * GetFromStore and SetToStore. OnCopyCommand runs OnCopy, which calls CopyMissingFontsToClipboard.
 * That method joins the MissingFont of every entry, adding an EYJ separator after each name.
 */
using ScanMaster.ViewModel.Scan3D;
using ScanMasterDesigner.Framework.Wpf;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows.Forms;

namespace A
{
	internal class MissingFontsViewModel : PropertyStoreViewModelBase
	{
		public ObservableCollection<MissingFontEntry> MissingFonts
		{
			get
			{
				try
				{
					return GetFromStore<ObservableCollection<MissingFontEntry>>(() => MissingFonts);
				}
				catch (Exception ex)
				{
					EZJ.A(ex, this);
					throw;
				}
			}
			set
			{
				try
				{
					SetToStore<ObservableCollection<MissingFontEntry>>(() => MissingFonts, value);
				}
				catch (Exception ex)
				{
					EZJ.D(ex, this, value);
					throw;
				}
			}
		}

		public DelegateCommand OnCopyCommand
		{
			get
			{
				try
				{
					// A new DelegateCommand is created each time this property is read.
					return new DelegateCommand(OnCopy);
				}
				catch (Exception ex)
				{
					EZJ.A(ex, this);
					throw;
				}
			}
		}

		public MissingFontsViewModel()
		{
			// The list starts out empty, so copying before any entries are added produces empty
			// text.
			this.MissingFonts = new ObservableCollection<MissingFontEntry>();
		}

		private void CopyMissingFontsToClipboard()
		{
			string text = default(string);
			IEnumerator<MissingFontEntry> enumerator = null;
			MissingFontEntry current = default(MissingFontEntry);
			try
			{
				text = string.Empty;
				enumerator = MissingFonts.GetEnumerator();
				try
				{
					while (enumerator.MoveNext())
					{
						current = enumerator.Current;
						// The separator follows every name, including the last. For example, two
						// entries give first, separator, second, separator.
						text = text + current.MissingFont + EYJ.A(178156);
					}
				}
				finally
				{
					if (enumerator != null)
					{
						enumerator.Dispose();
					}
				}
				// Windows Forms clipboard calls need an STA thread. An empty list leaves text
				// empty, and SetText rejects an empty string with an exception.
				Clipboard.SetText(text);
			}
			catch (Exception ex)
			{
				EZJ.E(ex, this, text, enumerator, current);
				throw;
			}
		}

		private void OnCopy()
		{
			try
			{
				CopyMissingFontsToClipboard();
			}
			catch (Exception ex)
			{
				EZJ.A(ex, this);
				throw;
			}
		}
	}
}
