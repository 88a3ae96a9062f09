/*
 * A WPF user control for picking a font from three sorted lists plus a most-recently-used list.
 * The three lists hold system TrueType names from a font enumerator and the OVF and HOF files
 * found in the application's fonts folder. The drop-down's open state drives selection: opening
 * copies SelectedFont into the pending DropDownSelectedFont, captures the mouse and focuses the
 * text box. Closing commits the pending font to SelectedFont and moves it to the front of the
 * recent list. Keys typed into the text box set a flag so the next ComboText change opens the
 * drop-down and searches the active tab's list. OnApplyTemplate must look up the template parts
 * before any of the key, mouse or text handlers can use them.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Windows.Media;

using WelveVex.ScanDevice.Base;
using ScanMasterDesigner.Framework.Native;

namespace ScanMasterDesigner.Framework.Wpf.Controls
{
  public partial class FontComboBox : UserControl
  {
    /// <summary>
    /// The TrueType, OVF and Hershey collections are filled and sorted once in the constructor; the
    /// binary search in UpdateListBoxesFromText depends on them staying in sorted order.
    /// </summary>
    public static readonly DependencyProperty TrueTypeFontsProperty = DependencyProperty.Register( "TrueTypeFonts", typeof( ObservableCollection<FontEntry> ), typeof( FontComboBox ), new UIPropertyMetadata( null ) );
    public static readonly DependencyProperty OvfFontsProperty = DependencyProperty.Register( "OvfFonts", typeof( ObservableCollection<FontEntry> ), typeof( FontComboBox ), new UIPropertyMetadata( null ) );
    public static readonly DependencyProperty HersheyFontsProperty = DependencyProperty.Register( "HersheyFonts", typeof( ObservableCollection<FontEntry> ), typeof( FontComboBox ), new UIPropertyMetadata( null ) );
    /// <summary>
    /// The default value here is one collection instance held by the metadata, so the constructor
    /// assigns a new collection to each control instead of using it.
    /// </summary>
    public static readonly DependencyProperty RecentFontsProperty = DependencyProperty.Register( "RecentFonts", typeof( ObservableCollection<FontEntry> ), typeof( FontComboBox ), new UIPropertyMetadata( new ObservableCollection<FontEntry>() ) );
    /// <summary>
    /// The change callback closes the drop-down, syncs ComboText and the active tab, then raises
    /// SelectedFontChanged.
    /// </summary>
    public static readonly DependencyProperty SelectedFontProperty = DependencyProperty.Register( "SelectedFont", typeof( FontEntry ), typeof( FontComboBox ), new UIPropertyMetadata( null, new PropertyChangedCallback( OnSelectedFontChanged ) ) );
    /// <summary>
    /// Opening and closing do their real work in this_IsDropDownOpen, reached through this
    /// callback.
    /// </summary>
    public static readonly DependencyProperty IsDropDownOpenProperty = DependencyProperty.Register( "IsDropDownOpen", typeof( bool ), typeof( FontComboBox ), new UIPropertyMetadata( false, new PropertyChangedCallback( OnIsDropDownOpen ) ) );
    /// <summary>
    /// The default drop-down size is 600 by 400; ThumbDragDelta never lets a drag shrink it below
    /// 320 by 200.
    /// </summary>
    public static readonly DependencyProperty DropDownWidthProperty = DependencyProperty.Register( "DropDownWidth", typeof( double ), typeof( FontComboBox ), new UIPropertyMetadata( 600.0 ) );
    public static readonly DependencyProperty DropDownHeightProperty = DependencyProperty.Register( "DropDownHeight", typeof( double ), typeof( FontComboBox ), new UIPropertyMetadata( 400.0 ) );
    /// <summary>
    /// This caps the recent list: with the default of 15, adding a sixteenth distinct font drops
    /// the oldest one at the end.
    /// </summary>
    public static readonly DependencyProperty MaxRecentItemCountProperty = DependencyProperty.Register( "MaxRecentItemCount", typeof( int ), typeof( FontComboBox ), new UIPropertyMetadata( 15 ) );
    /// <summary>
    /// Changes only trigger a search when _updateFromTextBox was set by a keystroke in the text
    /// box.
    /// </summary>
    public static readonly DependencyProperty ComboTextProperty = DependencyProperty.Register( "ComboText", typeof( string ), typeof( FontComboBox ), new UIPropertyMetadata( string.Empty, new PropertyChangedCallback( OnComboTextChanged ) ) );
    /// <summary>
    /// This is the pending choice while the drop-down is open; it only becomes SelectedFont when
    /// the drop-down closes.
    /// </summary>
    public static readonly DependencyProperty DropDownSelectedFontProperty = DependencyProperty.Register( "DropDownSelectedFont", typeof( FontEntry ), typeof( FontComboBox ), new UIPropertyMetadata( null ) );
    /// <summary>
    /// This chooses which of the three lists the text search and the Up/Down keys work on.
    /// </summary>
    public static readonly DependencyProperty FontTypeTabSelectedProperty = DependencyProperty.Register( "FontTypeTabSelected", typeof( FontEntryType ), typeof( FontComboBox ), new UIPropertyMetadata( FontEntryType.TrueType ) );

    /// <summary>
    /// The text box preview handlers set this flag, and the next ComboText change clears it. Text
    /// written by code, such as the name set in this_SelectedFontChanged, therefore does not reopen
    /// the drop-down.
    /// </summary>
    private bool _updateFromTextBox;
    private Popup _popup;
    private ListBox _recentItemsListBox;
    private ListBox _trueTypeItemsListBox;
    private ListBox _ovfItemsListBox;
    private ListBox _hersheyItemsListBox;
    private TextBox _textBox;

    /// <summary>
    /// This backing delegate for SelectedFontChanged is only replaced through compare-exchange in
    /// the event accessors.
    /// </summary>
    private EventHandler _selectedFontChangedEventHandler;

    static FontComboBox()
    {
      // Tab moves through the control's parts using its own TabIndex scope. Ctrl+Tab and arrow-key
      // focus moves are switched off inside the control, leaving Up and Down to OnPreviewKeyDown.
      KeyboardNavigation.TabNavigationProperty.OverrideMetadata( typeof( FontComboBox ), new FrameworkPropertyMetadata( KeyboardNavigationMode.Local ) );
      KeyboardNavigation.ControlTabNavigationProperty.OverrideMetadata( typeof( FontComboBox ), new FrameworkPropertyMetadata( KeyboardNavigationMode.None ) );
      KeyboardNavigation.DirectionalNavigationProperty.OverrideMetadata( typeof( FontComboBox ), new FrameworkPropertyMetadata( KeyboardNavigationMode.None ) );
    }

    public FontComboBox()
    {
      this.InitializeComponent();

      // The keyboard and mouse handlers are attached on Loaded rather than here.
      Loaded += FontComboBox_Loaded;

      var fontEnumerator = new FontEnumerator();

      // The names come from FontEnumerator.FontNames and are copied into an array so they can
      // share the path used by the file-based lists.
      var trueTypeFonts = fontEnumerator.FontNames.ToArray();
      var ovfFonts = GetOvfFonts();
      var hersheyFonts = GetHersheyFonts();

      TrueTypeFonts = this.CreateFontEntryCollection( trueTypeFonts, FontEntryType.TrueType );
      OvfFonts = this.CreateFontEntryCollection( ovfFonts, FontEntryType.Ovf );
      HersheyFonts = this.CreateFontEntryCollection( hersheyFonts, FontEntryType.Hershey );

      RecentFonts = new ObservableCollection<FontEntry>();
    }


    public FontEntryType FontTypeTabSelected
    {
      get
      {
        return (FontEntryType)GetValue( FontTypeTabSelectedProperty );
      }
      set
      {
        SetValue( FontTypeTabSelectedProperty, value );
      }
    }

    public FontEntry DropDownSelectedFont
    {
      get
      {
        return (FontEntry)GetValue( DropDownSelectedFontProperty );
      }
      set
      {
        SetValue( DropDownSelectedFontProperty, value );
      }
    }

    public string ComboText
    {
      get
      {
        return (string)GetValue( ComboTextProperty );
      }
      set
      {
        SetValue( ComboTextProperty, value );
      }
    }

    public ObservableCollection<FontEntry> TrueTypeFonts
    {
      get
      {
        return (ObservableCollection<FontEntry>)GetValue( TrueTypeFontsProperty );
      }
      private set
      {
        SetValue( TrueTypeFontsProperty, value );
      }
    }

    public ObservableCollection<FontEntry> OvfFonts
    {
      get
      {
        return (ObservableCollection<FontEntry>)GetValue( OvfFontsProperty );
      }
      private set
      {
        SetValue( OvfFontsProperty, value );
      }
    }

    public ObservableCollection<FontEntry> HersheyFonts
    {
      get
      {
        return (ObservableCollection<FontEntry>)GetValue( HersheyFontsProperty );
      }
      private set
      {
        SetValue( HersheyFontsProperty, value );
      }
    }

    public ObservableCollection<FontEntry> RecentFonts
    {
      get
      {
        return (ObservableCollection<FontEntry>)GetValue( RecentFontsProperty );
      }
      private set
      {
        SetValue( RecentFontsProperty, value );
      }
    }

    public FontEntry SelectedFont
    {
      get
      {
        return (FontEntry)GetValue( SelectedFontProperty );
      }
      set
      {
        SetValue( SelectedFontProperty, value );
      }
    }

    /// <summary>
    /// The getter returns an empty string when nothing is selected. The setter resolves the name
    /// through FindFontEntry, so an unknown name sets SelectedFont to null, which also clears
    /// ComboText.
    /// </summary>
    public string SelectedFontName
    {
      get
      {
        return SelectedFont != null ? SelectedFont.Name : string.Empty;
      }
      set
      {
        SelectedFont = this.FindFontEntry( value );
      }
    }

    public bool IsDropDownOpen
    {
      get
      {
        return (bool)GetValue( IsDropDownOpenProperty );
      }
      set
      {
        SetValue( IsDropDownOpenProperty, value );
      }
    }

    public double DropDownWidth
    {
      get
      {
        return (double)GetValue( DropDownWidthProperty );
      }
      set
      {
        SetValue( DropDownWidthProperty, value );
      }
    }

    public double DropDownHeight
    {
      get
      {
        return (double)GetValue( DropDownHeightProperty );
      }
      set
      {
        SetValue( DropDownHeightProperty, value );
      }
    }

    public int MaxRecentItemCount
    {
      get
      {
        return (int)GetValue( MaxRecentItemCountProperty );
      }
      set
      {
        SetValue( MaxRecentItemCountProperty, value );
      }
    }

    /// <summary>
    /// These part references stay null until OnApplyTemplate fills them from the template.
    /// </summary>
    public Popup Popup
    {
      get
      {
        return _popup;
      }
      set
      {
        _popup = value;
      }
    }

    public ListBox RecentItemsListBox
    {
      get
      {
        return _recentItemsListBox;
      }
      set
      {
        _recentItemsListBox = value;
      }
    }

    public ListBox TrueTypeItemsListBox
    {
      get
      {
        return _trueTypeItemsListBox;
      }
      set
      {
        _trueTypeItemsListBox = value;
      }
    }

    public ListBox OvfItemsListBox
    {
      get
      {
        return _ovfItemsListBox;
      }
      set
      {
        _ovfItemsListBox = value;
      }
    }

    public ListBox HersheyItemsListBox
    {
      get
      {
        return _hersheyItemsListBox;
      }
      set
      {
        _hersheyItemsListBox = value;
      }
    }

    public TextBox ComboTextBox
    {
      get
      {
        return _textBox;
      }
      set
      {
        _textBox = value;
      }
    }

    /// <summary>
    /// This lock-free add reads the current delegate and builds a combined one. It swaps the new
    /// delegate in only if the field still holds what was read; otherwise it loops with the newer
    /// value, so concurrent subscribers are not lost.
    /// </summary>
    public event EventHandler SelectedFontChanged
    {
      add
      {
        EventHandler handler;
        EventHandler currentHandler = _selectedFontChangedEventHandler;
        do
        {
          handler = currentHandler;
          EventHandler newHandler = Delegate.Combine( handler, value ) as EventHandler;
          currentHandler = System.Threading.Interlocked.CompareExchange( ref _selectedFontChangedEventHandler, newHandler, handler );
        } while( currentHandler != handler );
      }
      // Removal uses the same retry loop; removing a handler that was never added leaves the
      // delegate list as it was.
      remove
      {
        EventHandler handler;
        EventHandler currentHandler = _selectedFontChangedEventHandler;
        do
        {
          handler = currentHandler;
          EventHandler newHandler = Delegate.Remove( handler, value ) as EventHandler;
          currentHandler = System.Threading.Interlocked.CompareExchange( ref _selectedFontChangedEventHandler, newHandler, handler );
        } while( currentHandler != handler );
      }
    }

    private static void OnComboTextChanged( DependencyObject dependencyObject, DependencyPropertyChangedEventArgs e )
    {
      ( dependencyObject as FontComboBox ).this_ComboTextChanged( e );
    }

    private void this_ComboTextChanged( DependencyPropertyChangedEventArgs e )
    {
      // Only an edit made by typing in the text box gets past this check.
      if( _updateFromTextBox )
      {
        // The drop-down is opened first so the search result is shown, and only then are the
        // lists searched.
        IsDropDownOpen = true;
        this.UpdateListBoxesFromText( e.NewValue as string );
        // The flag is cleared once the search is done, so later text changes from code are
        // ignored.
        _updateFromTextBox = false;
      }
    }

    private static void OnSelectedFontChanged( DependencyObject dependencyObject, DependencyPropertyChangedEventArgs e )
    {
      ( dependencyObject as FontComboBox ).this_SelectedFontChanged( e );
    }

    private void this_SelectedFontChanged( DependencyPropertyChangedEventArgs e )
    {
      // If the drop-down is open, this re-enters this_IsDropDownOpen. That call assigns
      // DropDownSelectedFont to SelectedFont and updates the recent list before the rest of this
      // method runs.
      IsDropDownOpen = false;

      var fontEntry = e.NewValue as FontEntry;

      // This reads the property's current value rather than e.NewValue, because the nested close
      // above may have changed it.
      ComboText = SelectedFont != null ? SelectedFont.Name : string.Empty;

      if( fontEntry != null )
      {
        // Switching the tab to the font's type makes later searches and arrow keys work on that
        // font's list.
        FontTypeTabSelected = fontEntry.FontEntryType;
      }

      // Subscribers are notified only after ComboText and the tab already reflect the new font.
      if( _selectedFontChangedEventHandler != null )
      {
        _selectedFontChangedEventHandler( this, EventArgs.Empty );
      }
    }

    /// <summary>
    /// This moves a font to the front of the recent list. For example, with recent fonts [A,B,C]
    /// and a maximum of 3, selecting B gives [B,A,C]. Selecting a new D removes C to make room and
    /// gives [D,A,B]. A null font leaves the list unchanged.
    /// </summary>
    private void SelectRecentItem( FontEntry fontEntryToSelect )
    {
      int foundIndex;

      if( fontEntryToSelect != null )
      {
        foundIndex = RecentFonts.IndexOf( fontEntryToSelect );

        if( foundIndex >= 0 )
        {
          RecentFonts.RemoveAt( foundIndex );
        }

        while( RecentFonts.Count >= MaxRecentItemCount )
        {
          RecentFonts.RemoveAt( RecentFonts.Count - 1 );
        }

        RecentFonts.Insert( 0, fontEntryToSelect );
      }
    }

    private void ThumbDragDelta( object sender, DragDeltaEventArgs e )
    {
      var resize = sender as Thumb;

      // The thumb's cursor tells which edge is being dragged: SizeWE resizes width only, SizeNS
      // height only, and SizeNWSE both. For example, a width of 330 dragged by -20 becomes
      // Math.Max(320, 310) = 320.
      if( resize.Cursor == Cursors.SizeWE || resize.Cursor == Cursors.SizeNWSE )
      {
        DropDownWidth = Math.Max( 320, DropDownWidth + e.HorizontalChange );
      }

      if( resize.Cursor == Cursors.SizeNS || resize.Cursor == Cursors.SizeNWSE )
      {
        DropDownHeight = Math.Max( 200, DropDownHeight + e.VerticalChange );
      }
    }

    /// <summary>
    /// Event raised when the IsDropDownOpen property changes.
    /// </summary>
    private static void OnIsDropDownOpen( DependencyObject o, DependencyPropertyChangedEventArgs e )
    {
      ( o as FontComboBox ).this_IsDropDownOpen( e );
    }

    private void this_IsDropDownOpen( DependencyPropertyChangedEventArgs e )
    {
      if( (bool)e.NewValue )
      {
        // popup was opened
        DropDownSelectedFont = SelectedFont;

        // Capture the mouse so we can detect mouse down outside of the popup
        Mouse.Capture( this, CaptureMode.SubTree );

        // put the keyboard focus into the textbox
        ComboTextBox.Focus();
      }
      else
      {
        // combobox dropdown was closed

        // take over the font chosen in the dropdown
        // and put it at the top of the recent fonts.
        SelectedFont = DropDownSelectedFont;

        // SelectedFont has just taken the pending value, which may be null if nothing was chosen;
        // SelectRecentItem skips null.
        SelectRecentItem( SelectedFont );
      }
    }

    private void OnKeyDown( object sender, KeyEventArgs e )
    {
      if( e.Key == Key.Escape )
      {
        // cancel selecting a new font
        // and close the drop-down.
        CancelDropDown();
      }
    }

    /// <summary>
    /// Setting IsDropDownOpen to false goes through the close branch of this_IsDropDownOpen, so
    /// whatever DropDownSelectedFont holds at that point is assigned to SelectedFont.
    /// </summary>
    private void CancelDropDown()
    {
      if( IsDropDownOpen )
      {
        IsDropDownOpen = false;
      }

      // release the mouse
      ReleaseMouseCapture();
    }

    private void OnMouseDownOutsideCapturedElement( object sender, MouseButtonEventArgs e )
    {
      // a mouse button was pressed (this event is raised only when the mouse
      // has been captured). So, cancel the selection and return the
      // mouse back to it's normal mode.
      CancelDropDown();
    }

    /// <summary>
    /// Find the parts of the visual tree we need
    /// </summary>
    public override void OnApplyTemplate()
    {
      base.OnApplyTemplate();

      // Each part is found by its template name. The text box handlers are attached immediately
      // after the lookup, so the template has to supply a PART_TextBox.
      Popup = this.GetTemplateChild( "PART_Popup" ) as Popup;
      RecentItemsListBox = this.GetTemplateChild( "PART_RecentListBox" ) as ListBox;
      TrueTypeItemsListBox = this.GetTemplateChild( "PART_TrueTypeListBox" ) as ListBox;
      OvfItemsListBox = this.GetTemplateChild( "PART_OvfListBox" ) as ListBox;
      HersheyItemsListBox = this.GetTemplateChild( "PART_HersheyListBox" ) as ListBox;
      ComboTextBox = this.GetTemplateChild( "PART_TextBox" ) as TextBox;

      ComboTextBox.PreviewTextInput += ComboTextBox_PreviewTextInput;
      ComboTextBox.PreviewKeyDown += ComboTextBox_PreviewKeyDown;
    }

    private void ComboTextBox_PreviewTextInput( object sender, TextCompositionEventArgs e )
    {
      // Only input made entirely of letters and digits marks the next text change as a search. For
      // example, typing "a" sets the flag, while "-" or a space does not.
      if( e.Text.All( c => char.IsLetterOrDigit( c ) ) )
      {
        _updateFromTextBox = true;
      }
    }

    private void ComboTextBox_PreviewKeyDown( object sender, KeyEventArgs e )
    {
      // Backspace and Delete change the text without raising PreviewTextInput, so they set the
      // flag here instead.
      if( e.Key == Key.Back || e.Key == Key.Delete )
      {
        _updateFromTextBox = true;
      }
    }

    private void FontComboBox_Loaded( object sender, RoutedEventArgs e )
    {
      // Key-down events bubbling up from any child of the control reach OnKeyDown, which handles
      // Escape.
      Keyboard.AddKeyDownHandler( this, OnKeyDown );
      Mouse.AddPreviewMouseDownOutsideCapturedElementHandler( this, OnMouseDownOutsideCapturedElement );
    }

    /// <summary>
    /// This runs for every key before the children see it, and it never marks the event handled, so
    /// base handling still follows.
    /// </summary>
    protected override void OnPreviewKeyDown( KeyEventArgs e )
    {
      if( e.Key == Key.Down )
      {
        // move to the next font in the dropdown
        if( IsDropDownOpen )
        {
          OnHandleDownKey();
        }
      }
      else if( e.Key == Key.Up )
      {
        // move to the previous font in the dropdown
        if( IsDropDownOpen )
        {
          OnHandleUpKey();
        }
      }
      else if( e.Key == Key.F4 )
      {
        // If a recent entry is highlighted, it becomes the pending font and its highlight is
        // cleared before the drop-down opens.
        if( RecentItemsListBox.SelectedIndex >= 0 )
        {
          DropDownSelectedFont = RecentItemsListBox.SelectedValue as FontEntry;

          RecentItemsListBox.SelectedIndex = -1;
        }

        IsDropDownOpen = true;
      }

      base.OnPreviewKeyDown( e );
    }

    /// <summary>
    /// The search list is picked by the active tab, with TrueType used for any other value. The
    /// typed text becomes a probe FontEntry, which is binary-searched with FontFamilyComparer.
    /// </summary>
    private void UpdateListBoxesFromText( string text )
    {
      ObservableCollection<FontEntry> fonts = TrueTypeFonts;
      ListBox listBox = TrueTypeItemsListBox;

      switch( FontTypeTabSelected )
      {
        case FontEntryType.TrueType:
          fonts = TrueTypeFonts;
          listBox = TrueTypeItemsListBox;
          break;

        case FontEntryType.Ovf:
          fonts = OvfFonts;
          listBox = OvfItemsListBox;
          break;

        case FontEntryType.Hershey:
          fonts = HersheyFonts;
          listBox = HersheyItemsListBox;
          break;

        default:
          break;
      }

      // The collection is copied with ToList so List.BinarySearch can be used. A miss returns the
      // bitwise complement of the insertion point.
      int index = fonts.ToList().BinarySearch( new FontEntry( text, FontTypeTabSelected ), new FontFamilyComparer() );

      if( index < 0 )
      {
        // For example, if the comparer places the text between the second and third entries,
        // BinarySearch returns ~2 and index 2 is highlighted. Text past the last entry gives an
        // index equal to Count, which SelectListBoxItemAt ignores.
        index = ~index;
      }

      SelectListBoxItemAt( listBox, index );
    }

    /// <summary>
    /// Up treats the recent list as sitting above the active font list. From the first font it
    /// jumps to the last recent entry, and otherwise it moves up one within the font list.
    /// </summary>
    private void OnHandleUpKey()
    {
      ListBox listBox = TrueTypeItemsListBox;

      switch( FontTypeTabSelected )
      {
        case FontEntryType.TrueType:
          listBox = TrueTypeItemsListBox;
          break;

        case FontEntryType.Ovf:
          listBox = OvfItemsListBox;
          break;

        case FontEntryType.Hershey:
          listBox = HersheyItemsListBox;
          break;
      }

      if( listBox.SelectedIndex == 0 )
      {
        if( RecentItemsListBox.Items.Count > 0 )
        {
          SelectListBoxItemAt( RecentItemsListBox, RecentItemsListBox.Items.Count - 1 );
        }
      }
      else
      {
        if( listBox.SelectedIndex > 0 )
        {
          SelectListBoxItemAt( listBox, listBox.SelectedIndex - 1 );
        }
        else if( listBox.SelectedIndex < 0 )
        {
          // With nothing highlighted in the font list, Up steps back through the recent list. At
          // recent index 0, or with no recent highlight, the index goes negative and
          // SelectListBoxItemAt does nothing.
          SelectListBoxItemAt( RecentItemsListBox, RecentItemsListBox.SelectedIndex - 1 );
        }
      }
    }

    private void OnHandleDownKey()
    {
      ListBox listBox = TrueTypeItemsListBox;

      switch( FontTypeTabSelected )
      {
        case FontEntryType.TrueType:
          listBox = TrueTypeItemsListBox;
          break;

        case FontEntryType.Ovf:
          listBox = OvfItemsListBox;
          break;

        case FontEntryType.Hershey:
          listBox = HersheyItemsListBox;
          break;
      }

      // With no recent entry selected, down moves to the next font in the active font list; from
      // no selection that is index 0.
      if( RecentItemsListBox.SelectedIndex < 0 )
      {
        SelectListBoxItemAt( listBox, listBox.SelectedIndex + 1 );
      }
      else if( RecentItemsListBox.SelectedIndex == RecentItemsListBox.Items.Count - 1 )
      {
        SelectListBoxItemAt( listBox, 0 );
      }
      else if( RecentItemsListBox.SelectedIndex >= 0 )
      {
        SelectListBoxItemAt( RecentItemsListBox, RecentItemsListBox.SelectedIndex + 1 );
      }
    }

    /// <summary>
    /// An index outside the list's range does nothing at all, with no clamping. An index in range
    /// highlights that item and clears the other three lists, so only one list shows a selection
    /// after this call.
    /// </summary>
    private void SelectListBoxItemAt( ListBox listBox, int index )
    {
      if( index >= 0 && index < listBox.Items.Count )
      {
        ScrollSelectedListBoxItemIntoView( listBox, index );

        if( listBox != TrueTypeItemsListBox )
        {
          TrueTypeItemsListBox.SelectedIndex = -1;
        }

        if( listBox != OvfItemsListBox )
        {
          OvfItemsListBox.SelectedIndex = -1;
        }

        if( listBox != HersheyItemsListBox )
        {
          HersheyItemsListBox.SelectedIndex = -1;
        }

        if( listBox != RecentItemsListBox )
        {
          RecentItemsListBox.SelectedIndex = -1;
        }
      }
    }

    private static void ScrollSelectedListBoxItemIntoView( ListBox listBox, int index )
    {
      // The index is set first so SelectedItem holds the item to scroll to.
      listBox.SelectedIndex = index;
      listBox.ScrollIntoView( listBox.SelectedItem );
    }

    private void ListBox_MouseLeftButtonDown( object sender, MouseButtonEventArgs e )
    {
      var listBox = sender as ListBox;

      // A click that does not land inside a ListBoxItem, for example on empty space, resolves to
      // null and changes nothing.
      var item = GetItemAt( listBox, e.GetPosition( listBox ) ) as FontEntry;

      if( item != null )
      {
        // user has selected a font
        DropDownSelectedFont = item;

        // close the drop-down list
        IsDropDownOpen = false;
      }
    }

    private static object GetItemAt( ItemsControl ItemsControl, Point pt )
    {
      ListBoxItem item = GetItemContainerAt( ItemsControl, pt );

      if( item == null )
      {
        return null;
      }
      else
      {
        // The container is mapped back to its data item, which GetItemAt's caller expects to be a
        // FontEntry.
        return ItemsControl.ItemContainerGenerator.ItemFromContainer( item );
      }
    }

    private static ListBoxItem GetItemContainerAt( ItemsControl ItemsControl, Point pt )
    {
      // The walk climbs the visual parents from the element that was hit up to the first
      // ListBoxItem. If it reaches the top without finding one, the cast returns null.
      DependencyObject obj = VisualTreeHelper.HitTest( ItemsControl, pt ).VisualHit;

      while( VisualTreeHelper.GetParent( obj ) != null && !( obj is ListBoxItem ) )
      {
        obj = VisualTreeHelper.GetParent( obj );
      }

      return obj as ListBoxItem;
    }

    private void TabsGotFocus( object sender, RoutedEventArgs e )
    {
      // Focus is sent back to the text box whenever the tabs take it, so typing keeps feeding the
      // search.
      bool result = ComboTextBox.Focus();
    }

    /// <summary>
    /// This lists the OVF files in the application's fonts folder by name with " (ovf)" appended,
    /// so "Simplex.ovf" becomes "Simplex (ovf)". A missing folder gives an empty array. The suffix
    /// is part of the entry name and must be included when looking the font up with FindFontEntry.
    /// </summary>
    private static string[] GetOvfFonts()
    {
      var ovfFonts = new string[0];
      var fontExtensionPattern = "*.OVF";

      var fontsFolder = ApplicationFolders.Fonts;

      if( System.IO.Directory.Exists( fontsFolder ) )
      {
        var fontFiles = System.IO.Directory.GetFiles( fontsFolder, fontExtensionPattern );

        ovfFonts = new string[fontFiles.Length];

        for( int i = 0; i < fontFiles.Length; ++i )
        {
          ovfFonts[i] = System.IO.Path.GetFileNameWithoutExtension( fontFiles[i] ) + " (ovf)";
        }
      }

      return ovfFonts;
    }

    /// <summary>
    /// This reads HOF files the same way, appending " (Hershey)" to each file name without its
    /// extension.
    /// </summary>
    private static string[] GetHersheyFonts()
    {
      var ovfFonts = new string[0];
      var fontExtensionPattern = "*.HOF";

      var fontsFolder = ApplicationFolders.Fonts;

      if( System.IO.Directory.Exists( fontsFolder ) )
      {
        var fontFiles = System.IO.Directory.GetFiles( fontsFolder, fontExtensionPattern );

        ovfFonts = new string[fontFiles.Length];

        for( int i = 0; i < fontFiles.Length; ++i )
        {
          ovfFonts[i] = System.IO.Path.GetFileNameWithoutExtension( fontFiles[i] ) + " (Hershey)";
        }
      }

      return ovfFonts;
    }

    private ObservableCollection<FontEntry> CreateFontEntryCollection( string[] fontNames, FontEntryType fontEntryType )
    {
      var result = new List<FontEntry>();

      foreach( var fontName in fontNames )
      {
        result.Add( new FontEntry( fontName, fontEntryType ) );
      }

      // List.Sort here uses FontEntry's default comparison, putting each list in the order the
      // text search expects.
      result.Sort();

      return new ObservableCollection<FontEntry>( result );
    }

    /// <summary>
    /// The lists are searched in order TrueType, OVF, then Hershey, comparing names ordinally and
    /// ignoring case. The first match wins, and null is returned when no list has the name.
    /// </summary>
    public FontEntry FindFontEntry( string fontName )
    {
      FontEntry fontEntry = TrueTypeFonts.FirstOrDefault( fe => string.Compare( fe.Name, fontName, StringComparison.OrdinalIgnoreCase ) == 0 );

      if( fontEntry == null )
      {
        fontEntry = OvfFonts.FirstOrDefault( fe => string.Compare( fe.Name, fontName, StringComparison.OrdinalIgnoreCase ) == 0 );
      }

      if( fontEntry == null )
      {
        fontEntry = HersheyFonts.FirstOrDefault( fe => string.Compare( fe.Name, fontName, StringComparison.OrdinalIgnoreCase ) == 0 );
      }

      return fontEntry;
    }
  }
}
