/*
 * Code-behind for the main ribbon window. When the DataContext becomes a MainframeApplication, the
 * window subscribes to its ribbon manager's input binding collection and mirrors it into its own
 * InputBindings. On load, size change and state change, it paints the area behind the window with
 * the ribbon's background colour through GDI+. On load it also relabels the application menu's
 * toggle buttons, sets the quick access toolbar layout, closes the splash screen and activates
 * itself. The template walks depend on fixed child positions inside the ribbon templates.
 */
namespace ScanMasterDesigner.View {
    using A;
    using System;
    using System.Collections;
    using System.Collections.ObjectModel;
    using System.Collections.Specialized;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Controls.Ribbon;
    using System.Windows.Input;
    using System.Windows.Media;

    public partial class MainWindow : RibbonWindow {
        public MainWindow() {
            this.InitializeComponent();
            this.SizeChanged += this.MainWindow_SizeChanged;
            this.StateChanged += this.MainWindow_StateChanged;
            this.DataContextChanged += this.MainWindow_DataContextChanged;
        }

        /// <summary>
        /// The window's key bindings are the ribbon manager's shortcut bindings, copied again each
        /// time the manager rebuilds them (a shortcut preference changed, another editor active).
        /// </summary>
        private void MainWindow_DataContextChanged(object sender, DependencyPropertyChangedEventArgs e) {
            MainframeApplication application = default(MainframeApplication);
            ObservableCollection<InputBinding> inputBindings = default(ObservableCollection<InputBinding>);
            try {
                // The as cast yields null for a null or non-MainframeApplication context, and then
                // nothing is subscribed.
                application = e.NewValue as MainframeApplication;
                if (application != null) {
                    inputBindings = ((ViewModel.RibbonManager)application.RibbonManager).InputBindingCollection;
                    inputBindings.CollectionChanged += this.InputBindingCollection_CollectionChanged;
                    // Called once directly with null event args so the current bindings are copied
                    // at once rather than on the next change; the handler never reads its args.
                    this.InputBindingCollection_CollectionChanged(inputBindings, null);
                }
            } catch (Exception ex) {
                CBL.B(ex, this, sender, (object)e, application, inputBindings);
                throw;
            }
        }

        private void InputBindingCollection_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e) {
            try {
                // The whole set is replaced on every change instead of applying the delta. Sender
                // must therefore be the collection itself; it is cast to ICollection for AddRange.
                this.InputBindings.Clear();
                this.InputBindings.AddRange((ICollection)sender);
            } catch (Exception ex) {
                CBL.B(ex, this, sender, e);
                throw;
            }
        }

        public Ribbon Ribbon {
            get {
                try {
                    return this.ribbon;
                } catch (Exception ex) {
                    CBL.A(ex, (object)this);
                    throw;
                }
            }
        }
        
        private void MainWindow_StateChanged(object sender, EventArgs e) {
            try {
                this.DrawBackground();
            } catch (Exception ex) {
                CBL.B(ex, this, sender, (object)e);
                throw;
            }
        }

        private void MainWindow_SizeChanged(object sender, SizeChangedEventArgs e) {
            try {
                this.DrawBackground();
            } catch (Exception ex) {
                CBL.B(ex, this, sender, (object)e);
                throw;
            }
        }
        
        /// <summary>
        /// Fills a rectangle the size of the primary screen with the ribbon's background colour,
        /// drawing straight onto the window handle.
        /// </summary>
        private void DrawBackground() {
            System.Drawing.Rectangle screenSize = default(System.Drawing.Rectangle);
            System.Drawing.Brush solidBrush = default(System.Drawing.Brush);
            
            try {
                screenSize = System.Windows.Forms.Screen.PrimaryScreen.Bounds;
                
                // The WPF brush is turned into a System.Drawing colour by round-tripping its
                // string form. A SolidColorBrush gives a string such as #FF2B579A that
                // ColorConverter parses; a brush whose string form is not a colour makes the
                // conversion throw.
                solidBrush = new System.Drawing.SolidBrush(
                    (System.Drawing.Color)new System.Drawing.ColorConverter()
                        .ConvertFromString(new BrushConverter().ConvertToString(this.ribbon.Background)));

                // The Graphics object is disposed by the using block after the single fill.
                using (System.Drawing.Graphics graphics = System.Drawing.Graphics.FromHwnd(new System.Windows.Interop.WindowInteropHelper(this).Handle)) {
                    graphics.FillRectangle(
                        solidBrush, 
                        new System.Drawing.Rectangle(DAL.A(5284), DAL.A(5288), screenSize.Width, screenSize.Height));
                }
            } catch (Exception ex) {
                CBL.B(ex, this, screenSize, solidBrush);
                throw;
            }
        }
        
        /// <summary>
        /// Walks the application menu's template: the first visual child at the DAL index is a Grid
        /// whose children include a toggle button, relabelled now, and the Popup. The popup's own
        /// toggle button is relabelled later, when the popup first opens, through a
        /// PopupOpenedHandler that keeps the popup, menu and delegate together. The template must
        /// already be applied, and this runs from Loaded.
        /// </summary>
        private static void InitializeApplicationMenu(RibbonApplicationMenu applicationMenu) {
            PopupOpenedHandler popupHandler; System.Windows.Controls.Grid grid = default(System.Windows.Controls.Grid);
            
            try {
                popupHandler = new PopupOpenedHandler();
                popupHandler.applicationMenu = applicationMenu;
                grid = (Grid)System.Windows.Media.VisualTreeHelper.GetChild(popupHandler.applicationMenu, DAL.A(5292));
                MainWindow.SetToggleButtonLabel((RibbonToggleButton)grid.Children[DAL.A(5296)], popupHandler.applicationMenu.Label);
                popupHandler.popup = (System.Windows.Controls.Primitives.Popup)grid.Children[DAL.A(5300)];
                // The delegate is stored before subscribing so that OnPopupOpened can unsubscribe
                // the same instance.
                popupHandler.handler = popupHandler.OnPopupOpened;
                popupHandler.popup.Opened += popupHandler.handler;
            } catch (Exception ex) {
                CBL.D(ex, applicationMenu, grid);
                throw;
            }
        }
        
        /// <summary>
        /// Rebuilds a ribbon toggle button's content from its template grid. It sets the opacity of
        /// a Border, empties a StackPanel's children through RemoveRange with the panel's count,
        /// and appends a white TextBlock showing the label.
        /// </summary>
        private static void SetToggleButtonLabel(RibbonToggleButton toggleButton, string label) {
            UIElementCollection children = default(UIElementCollection); TextBlock textBlock = default(TextBlock);
            
            try {
                Grid grid = (Grid)VisualTreeHelper.GetChild(toggleButton, DAL.A(5304));
                ((System.Windows.Controls.Border)grid.Children[DAL.A(5308)]).Opacity = DAL.sk(5312);
                children = ((System.Windows.Controls.StackPanel)grid.Children[DAL.A(5320)]).Children;
                children.RemoveRange(DAL.A(5324), children.Count);
                textBlock = new TextBlock(new System.Windows.Documents.Run(label));
                textBlock.Foreground = Brushes.White;
                int index = children.Add(textBlock);
            } catch (Exception ex) {
                CBL.E(ex, toggleButton, label, children, textBlock);
                throw;
            }
        }

        /// <summary>
        /// The background and template changes are made before the splash screen closes. Activate
        /// then brings the window to the front; its result is not used.
        /// </summary>
        private void MainWindow_Loaded(object sender, RoutedEventArgs e) {
            try {
                this.DrawBackground();
                // The menu is optional; without it, only the toolbar layout, splash closing and
                // activation run.
                if (this.ribbonApplicationMenu != null) {
                    MainWindow.InitializeApplicationMenu(this.ribbonApplicationMenu);
                }
                this.Ribbon_Sizechanged();
                SplashScreenManager.Instance.CloseSplashScreen();
                bool activated = this.Activate();
            } catch (Exception ex) {
                CBL.B(ex, this, sender, (object)e);
                throw;
            }
        }
        
        /// <summary>
        /// Picks one of two margin and height sets depending on whether the quick access toolbar
        /// sits above the ribbon, and does nothing when there is no toolbar.
        /// </summary>
        private void Ribbon_Sizechanged() {
            try {
                if (this.ribbon.QuickAccessToolBar != null) {
                    if (this.ribbon.ShowQuickAccessToolBarOnTop) {
                        this.ribbon.QuickAccessToolBar.Margin = new System.Windows.Thickness(DAL.sk(5328), DAL.sk(5336), DAL.sk(5344), DAL.sk(5352));
                        this.ribbon.QuickAccessToolBar.Height = DAL.sk(5360);
                    } else {
                        this.ribbon.QuickAccessToolBar.Margin = new System.Windows.Thickness(DAL.sk(5368), DAL.sk(5376), DAL.sk(5384), DAL.sk(5392));
                        this.ribbon.QuickAccessToolBar.Height = DAL.sk(5400);
                    }
                }
            } catch (Exception ex) {
                CBL.A(ex, (object)this);
                throw;
            }
        }
        
        private void Ribbon_SizeChanged(object sender, SizeChangedEventArgs e) {
            try {
                this.Ribbon_Sizechanged();
            } catch (Exception ex) {
                CBL.B(ex, this, sender, (object)e);
                throw;
            }
        }
        
        /// <summary>
        /// Holds the popup, the menu and the handler delegate, so the handler can find the popup's
        /// button and remove itself.
        /// </summary>
        private sealed class PopupOpenedHandler {
            public System.Windows.Controls.Primitives.Popup popup; public RibbonApplicationMenu applicationMenu; public EventHandler handler;

            internal void OnPopupOpened(object sender, EventArgs e) {
                // Walks the Decorator, Grid and Canvas inside the popup to reach its toggle
                // button, relabels it, then unsubscribes so this runs only on the first open. If
                // relabelling throws, the unsubscribe is skipped and the next open tries again.
                try { MainWindow.SetToggleButtonLabel((RibbonToggleButton)((System.Windows.Controls.Canvas)((System.Windows.Controls.Grid)((System.Windows.Controls.Decorator)this.popup.Child).Child).Children[DAL.A(10060)]).Children[DAL.A(10064)], this.applicationMenu.Label); this.popup.Opened -= this.handler;
                } catch (Exception ex) {
                    CBL.B(ex, this, sender, (object)e);
                    throw;
                }
            }
        }
    }
}
