/*
 * Keeps the list of missing fonts for a WPF view and copies their names to the clipboard when
 * asked. The collection lives in the property store of PropertyStoreViewModelBase and is created
 * once in the constructor. OnCopyCommand runs OnCopy, which calls CopyMissingFontsToClipboard.
 * That method joins the MissingFont of every entry into one string.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using ScanMaster.ViewModel.Scan3D;
using ScanMasterDesigner.Framework.Wpf;

#nullable disable

namespace A;

internal class MissingFontsViewModel : PropertyStoreViewModelBase
{

    public MissingFontsViewModel()
    {
      MissingFonts = new ObservableCollection<MissingFontEntry>();
    }

    public ObservableCollection<MissingFontEntry> MissingFonts
    {
      get
      {
        try
        {
          return GetFromStore(() => MissingFonts);
        }
        catch (Exception ex)
        {
          QPK.A(ex, this);
          throw;
        }
      }
      set
      {
        try
        {
          SetToStore(() => MissingFonts, value);
        }
        catch (Exception ex)
        {
          QPK.D(ex, this, value);
          throw;
        }
      }
    }

    /// <summary>
    /// A new DelegateCommand is built on every read, so two reads of this property return different
    /// command objects.
    /// </summary>
    public DelegateCommand OnCopyCommand
    {
      get
      {
        try
        {
          return new DelegateCommand(new Action(this.OnCopy));
        }
        catch (Exception ex)
        {
          QPK.A(ex, this);
          throw;
        }
      }
    }

    private void CopyMissingFontsToClipboard()
    {
      string str = default (string);
      IEnumerator<MissingFontEntry> enumerator = null;
      MissingFontEntry current = null;

      try
      {
        str = string.Empty;
        // Each font name is followed by the QOK string, so that separator also trails the last
        // entry.
        using (enumerator = this.MissingFonts.GetEnumerator())
        {
          while (enumerator.MoveNext())
          {
            current = enumerator.Current;
            str = str + current.MissingFont + QOK.A(184438);
          }
        }

        System.Windows.Forms.Clipboard.SetText(str);
      }
      catch (Exception ex)
      {
        // The partial string and the current entry go to QPK.E, so a failure partway through the
        // loop passes along how far the copy got.
        QPK.E(ex, this, str, enumerator, current);
        throw;
      }
    }

    private void OnCopy()
    {
      try
      {
        this.CopyMissingFontsToClipboard();
      }
      catch (Exception ex)
      {
        QPK.A(ex, this);
        throw;
      }
    }
}
