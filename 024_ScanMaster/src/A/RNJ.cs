using System;
using System.Collections.Generic;
using System.Linq;
using System.Management;
using System.Windows.Forms;
using ScanMasterDesigner.Framework.Extensions;
using ScanMasterDesigner.Framework.Wpf;
using ScanMasterDesigner.Framework.Wpf.Controls.Ribbon;
using Ixtador.Forms.Cad;
using Ixtador.Forms.Cad.Snap;
using Ixtador.Forms.CustomShapes.Camera;
using Ixtador.Framework.UndoRedo;
using Ixtador.Framework.Shapes;
using ScanMaster.PropertyViewer.ViewModel;
using ScanMaster.PropertyViewer.ShapeTree;
namespace A
{
    internal sealed partial class RNJ : PropertyStoreViewModelBase, IDisposable, IShape2DPropertyPageService, IMultiSelectShapeTreeService, IMultiSelectShapeTreeSupportive
    {
        private Ixtador.Forms.Cad.ICanvas Canvas
        {
            get
            {
                try
                {
                    return pw;
                }
                catch (Exception ex)
                {
                    QPK.A(ex, this);
                    throw;
                }
            }
        }
        /// <summary>
        /// Returns the resource string for the key, or whatever the resource manager gives for a
        /// missing key. The menu builder treats a null or empty result as "no translation".
        /// </summary>
        private static string WE(string locKey)
        {
            try
            {
                return NJJ.ResourceManager.GetString(locKey);
            }
            catch (Exception ex)
            {
                QPK.A(ex, locKey);
                throw;
            }
        }

        /// <summary>
        /// Builds WinForms menu items from ContextMenuItemInfo descriptions, recursing into
        /// SubMenuItems so nested menus come out as drop-down items. The result holds one entry per
        /// input item, in input order, hidden ones included.
        /// </summary>
        private List<ToolStripItem> WE(IList<ContextMenuItemInfo> items)
        {
            List<ToolStripItem> result = default;
            int index = default;
            ContextMenuItemInfo info = default;
            ToolStripMenuItem menuItem = default;
            string localizedText = default;
            int position = default;
            List<ToolStripItem> subItems = default;

            try
            {
                result = new List<ToolStripItem>();
                for (index = ROK.A(19255); index < items.Count; index += ROK.A(19271))
                {
                    info = items[index];
                    // An item whose Text matches the marker string becomes a separator. Key,
                    // Image, Enabled, Visible and Tag are never read for it, and it gets no click
                    // handler.
                    if (string.Compare(info.Text, QOK.A(84452), (StringComparison)ROK.A(19259)) == 0)
                    {
                        result.Add(new ToolStripSeparator());
                    }
                    else
                    {
                        menuItem = new ToolStripMenuItem();
                        // The localized text is looked up by Key. When the lookup returns null or
                        // empty, the item's own Text is shown instead, so every item needs a
                        // usable Text even if its Key is set.
                        localizedText = WE(info.Key);
                        if (!string.IsNullOrEmpty(localizedText))
                        {
                            menuItem.Text = localizedText;
                        }
                        else
                        {
                            menuItem.Text = info.Text;
                        }
                        if (info.Image != null)
                        {
                            menuItem.Image = info.Image;
                        }
                        // When the text contains the marker substring, a second string is inserted
                        // just before its first occurrence. Only that first occurrence is changed;
                        // any later ones stay as they are.
                        if (menuItem.Text.Contains(QOK.A(157728)))
                        {
                            position = menuItem.Text.IndexOf(QOK.A(157728), (StringComparison)ROK.A(19263));
                            menuItem.Text = menuItem.Text.Insert(position, QOK.A(157731));
                        }
                        menuItem.Enabled = info.Enabled;
                        menuItem.Visible = info.Visible;
                        // Only leaf items get the click handler. An item with sub-items opens its
                        // drop-down and raises no click of its own here, so a parent entry can
                        // never run an action.
                        if (info.SubMenuItems.Count > ROK.A(19267))
                        {
                            subItems = WE(info.SubMenuItems);
                            menuItem.DropDownItems.AddRange(subItems.ToArray());
                        }
                        else
                        {
                            menuItem.Click += new System.EventHandler(ZE);
                        }
                        // The Tag keeps the source description so the shared click handler can
                        // tell which entry was chosen. Every item built here, except separators,
                        // carries one.
                        menuItem.Tag = info;
                        result.Add(menuItem);
                    }
                }
                return result;
            }
            catch (Exception ex)
            {
                QPK.E(ex, this, items, result, index, info, menuItem, localizedText, position, subItems);
                throw;
            }
        }
        /// <summary>
        /// Forwards the event's shapes together with a constant flag, then calls pz.B(). Keep this
        /// order: pz.B() runs only after the shapes have been handled.
        /// </summary>
        private void WE(object sender, ShapeEventArgs e)
        {
            try
            {
                WE(e.Shapes, ROK.A(19275) != 0);
                pz.B();
            }
            catch (Exception ex)
            {
                QPK.B(ex, this, sender, e);
                throw;
            }
        }
        /// <summary>
        /// The grid style is stored on the project service, not on this view model. Changes made
        /// there directly raise no notification from this property.
        /// </summary>
        public GridStyle CanvasGridStyle
        {
            get
            {
                try
                {
                    return pv.TwoDScanProjectService.ProjectTypePreference.GridStyle;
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
                    pv.TwoDScanProjectService.ProjectTypePreference.GridStyle = value;
                    RaisePropertyChanged(() => CanvasGridStyle);
                }
                catch (Exception ex)
                {
                    QPK.D(ex, this, value);
                    throw;
                }
            }
        }
        public bool IsVideoEnabled
        {
            get
            {
                try
                {
                    return qr;
                }
                catch (Exception ex)
                {
                    QPK.A(ex, this);
                    throw;
                }
            }
            // The camera preferences are passed on before the new value is applied. The getter
            // only returns the backing flag, so the setter raises no change notification here.
            set
            {
                try
                {
                    WE(pv.TwoDScanProjectService.ApplicationService.ApplicationPreference.CameraPreferences);
                    WE(value);
                }
                catch (Exception ex)
                {
                    QPK.D(ex, this, value);
                    throw;
                }
            }
        }
        public bool CanEnableVideo
        {
            get
            {
                try
                {
                    return qu;
                }
                catch (Exception ex)
                {
                    QPK.A(ex, this);
                    throw;
                }
            }
            // A plain store with no change notification. Bindings will not see an update unless it
            // is raised elsewhere.
            set
            {
                try
                {
                    qu = value;
                }
                catch (Exception ex)
                {
                    QPK.D(ex, this, value);
                    throw;
                }
            }
        }
        /// <summary>
        /// Each snap-to property below reads and writes one flag in the canvas's
        /// ObjectSnappingTypesEnabled mask. Other bits are left as they are, so these toggles are
        /// independent of each other. The getter and the setter pass the same flag to HasFlag and
        /// SetFlag; they must stay equal or the toggle will not read back what it wrote.
        /// </summary>
        public bool IsSnapToEndPointEnabled
        {
            get
            {
                try
                {
                    return Canvas.Snap.ObjectSnappingTypesEnabled.HasFlag((ObjectSnappingTypes)ROK.A(18859));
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
                    Canvas.Snap.ObjectSnappingTypesEnabled = EnumHelper.SetFlag(Canvas.Snap.ObjectSnappingTypesEnabled, (ObjectSnappingTypes)ROK.A(18863), value);
                    RaisePropertyChanged(() => IsSnapToEndPointEnabled);
                }
                catch (Exception ex)
                {
                    QPK.D(ex, this, value);
                    throw;
                }
            }
        }
        public bool IsSnapToMidPointEnabled
        {
            get
            {
                try
                {
                    return Canvas.Snap.ObjectSnappingTypesEnabled.HasFlag((ObjectSnappingTypes)ROK.A(18867));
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
                    Canvas.Snap.ObjectSnappingTypesEnabled = EnumHelper.SetFlag(Canvas.Snap.ObjectSnappingTypesEnabled, (ObjectSnappingTypes)ROK.A(18871), value);
                    RaisePropertyChanged(() => IsSnapToMidPointEnabled);
                }
                catch (Exception ex)
                {
                    QPK.D(ex, this, value);
                    throw;
                }
            }
        }
        public bool IsSnapToCenterEnabled
        {
            get
            {
                try
                {
                    return Canvas.Snap.ObjectSnappingTypesEnabled.HasFlag((ObjectSnappingTypes)ROK.A(18875));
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
                    Canvas.Snap.ObjectSnappingTypesEnabled = EnumHelper.SetFlag(Canvas.Snap.ObjectSnappingTypesEnabled, (ObjectSnappingTypes)ROK.A(18879), value);
                    RaisePropertyChanged(() => IsSnapToCenterEnabled);
                }
                catch (Exception ex)
                {
                    QPK.D(ex, this, value);
                    throw;
                }
            }
        }
        public bool IsSnapToNodeEnabled
        {
            get
            {
                try
                {
                    return Canvas.Snap.ObjectSnappingTypesEnabled.HasFlag((ObjectSnappingTypes)ROK.A(18883));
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
                    Canvas.Snap.ObjectSnappingTypesEnabled = EnumHelper.SetFlag(Canvas.Snap.ObjectSnappingTypesEnabled, (ObjectSnappingTypes)ROK.A(18887), value);
                    RaisePropertyChanged(() => IsSnapToNodeEnabled);
                }
                catch (Exception ex)
                {
                    QPK.D(ex, this, value);
                    throw;
                }
            }
        }
        public bool IsSnapToQuadrantEnabled
        {
            get
            {
                try
                {
                    return Canvas.Snap.ObjectSnappingTypesEnabled.HasFlag((ObjectSnappingTypes)ROK.A(18891));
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
                    Canvas.Snap.ObjectSnappingTypesEnabled = EnumHelper.SetFlag(Canvas.Snap.ObjectSnappingTypesEnabled, (ObjectSnappingTypes)ROK.A(18895), value);
                    RaisePropertyChanged(() => IsSnapToQuadrantEnabled);
                }
                catch (Exception ex)
                {
                    QPK.D(ex, this, value);
                    throw;
                }
            }
        }
        public bool IsSnapToIntersectionEnabled
        {
            get
            {
                try
                {
                    return Canvas.Snap.ObjectSnappingTypesEnabled.HasFlag((ObjectSnappingTypes)ROK.A(18899));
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
                    Canvas.Snap.ObjectSnappingTypesEnabled = EnumHelper.SetFlag(Canvas.Snap.ObjectSnappingTypesEnabled, (ObjectSnappingTypes)ROK.A(18903), value);
                    RaisePropertyChanged(() => IsSnapToIntersectionEnabled);
                }
                catch (Exception ex)
                {
                    QPK.D(ex, this, value);
                    throw;
                }
            }
        }
        public bool IsSnapToExtensionEnabled
        {
            get
            {
                try
                {
                    return Canvas.Snap.ObjectSnappingTypesEnabled.HasFlag((ObjectSnappingTypes)ROK.A(18907));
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
                    Canvas.Snap.ObjectSnappingTypesEnabled = EnumHelper.SetFlag(Canvas.Snap.ObjectSnappingTypesEnabled, (ObjectSnappingTypes)ROK.A(18911), value);
                    RaisePropertyChanged(() => IsSnapToExtensionEnabled);
                }
                catch (Exception ex)
                {
                    QPK.D(ex, this, value);
                    throw;
                }
            }
        }

        public bool IsSnapToTrackingEnabled
        {
            get
            {
                try
                {
                    return Canvas.Snap.ObjectSnappingTypesEnabled.HasFlag((ObjectSnappingTypes)ROK.A(18915));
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
                    Canvas.Snap.ObjectSnappingTypesEnabled = EnumHelper.SetFlag(Canvas.Snap.ObjectSnappingTypesEnabled, (ObjectSnappingTypes)ROK.A(18919), value);
                    RaisePropertyChanged(() => IsSnapToTrackingEnabled);
                }
                catch (Exception ex)
                {
                    QPK.D(ex, this, value);
                    throw;
                }
            }
        }

        /// <summary>
        /// The object, polar and grid switches are single bits in SnappingTypesEnabled. This is a
        /// separate mask from the per-point object snapping types above.
        /// </summary>
        public bool IsObjectSnappingEnabled
        {
            get
            {
                try
                {
                    return Canvas.Snap.SnappingTypesEnabled.HasFlag((SnapTypes)ROK.A(18923));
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
                    Canvas.Snap.SnappingTypesEnabled = EnumHelper.SetFlag(Canvas.Snap.SnappingTypesEnabled, (SnapTypes)ROK.A(18927), value);
                    RaisePropertyChanged(() => IsObjectSnappingEnabled);
                }
                catch (Exception ex)
                {
                    QPK.D(ex, this, value);
                    throw;
                }
            }
        }
        public bool IsPolarSnappingEnabled
        {
            get
            {
                try
                {
                    return Canvas.Snap.SnappingTypesEnabled.HasFlag((SnapTypes)ROK.A(18931));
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
                    Canvas.Snap.SnappingTypesEnabled = EnumHelper.SetFlag(Canvas.Snap.SnappingTypesEnabled, (SnapTypes)ROK.A(18935), value);
                    RaisePropertyChanged(() => IsPolarSnappingEnabled);
                }
                catch (Exception ex)
                {
                    QPK.D(ex, this, value);
                    throw;
                }
            }
        }
        public bool IsGridSnappingEnabled
        {
            get
            {
                try
                {
                    return Canvas.Snap.SnappingTypesEnabled.HasFlag((SnapTypes)ROK.A(18939));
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
                    Canvas.Snap.SnappingTypesEnabled = EnumHelper.SetFlag(Canvas.Snap.SnappingTypesEnabled, (SnapTypes)ROK.A(18943), value);
                    RaisePropertyChanged(() => IsGridSnappingEnabled);
                    // When grid snapping is enforced and now on, polar and object snapping are set
                    // from the same value. This keeps grid snapping from being combined with the
                    // other modes under enforcement. The enforcement is checked after the grid
                    // flag is written, so the new state decides the outcome.
                    if (IsGridSnappingEnforced)
                    {
                        if (IsGridSnappingEnabled)
                        {
                            IsPolarSnappingEnabled = (value ? 1 : 0) == ROK.A(18947);
                            IsObjectSnappingEnabled = (value ? 1 : 0) == ROK.A(18951);
                            RaisePropertyChanged(() => IsPolarSnappingEnabled);
                            RaisePropertyChanged(() => IsObjectSnappingEnabled);
                        }
                    }
                    // The combined property has no setter and depends on both grid flags, so it is
                    // notified after every change to either of them.
                    RaisePropertyChanged(() => IsPolarObjectSnappingEnabled);
                }
                catch (Exception ex)
                {
                    QPK.D(ex, this, value);
                    throw;
                }
            }
        }
        public bool IsGridSnappingEnforced
        {
            get
            {
                try
                {
                    // Enforcement is stored on the canvas environment as
                    // GridSnappingThresholdMode. The view model keeps no copy of it.
                    return (Canvas.Environment.SnapInfo.GridSnappingThresholdMode ? 1 : 0) == ROK.A(18955);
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
                    Canvas.Environment.SnapInfo.GridSnappingThresholdMode = (value ? 1 : 0) == ROK.A(18959);
                    RaisePropertyChanged(() => IsGridSnappingEnforced);
                    // Applies the same coupling as the grid snapping setter, but triggered by
                    // turning enforcement on while grid snapping is already active.
                    if (IsGridSnappingEnforced)
                    {
                        if (IsGridSnappingEnabled)
                        {
                            IsPolarSnappingEnabled = (value ? 1 : 0) == ROK.A(18963);
                            IsObjectSnappingEnabled = (value ? 1 : 0) == ROK.A(18967);
                            RaisePropertyChanged(() => IsPolarSnappingEnabled);
                            RaisePropertyChanged(() => IsObjectSnappingEnabled);
                        }
                    }
                    RaisePropertyChanged(() => IsPolarObjectSnappingEnabled);
                }
                catch (Exception ex)
                {
                    QPK.D(ex, this, value);
                    throw;
                }
            }
        }
        /// <summary>
        /// Under enforcement this follows the grid snapping state. Otherwise it returns a fixed
        /// value, independent of any snapping flag.
        /// </summary>
        public bool IsPolarObjectSnappingEnabled
        {
            get
            {
                try
                {
                    if (IsGridSnappingEnforced)
                    {
                        return IsGridSnappingEnabled;
                    }
                    return ROK.A(18971) != 0;
                }
                catch (Exception ex)
                {
                    QPK.A(ex, this);
                    throw;
                }
            }
        }
        /// <summary>
        /// These coordinates are read live from the canvas on every get and are never cached. A
        /// binding only refreshes them when a change notification is raised for them.
        /// </summary>
        public float CanvasCursorX
        {
            get
            {
                try
                {
                    return Canvas.CurrentMousePointCoordinates.X;
                }
                catch (Exception ex)
                {
                    QPK.A(ex, this);
                    throw;
                }
            }
        }

        public float CanvasCursorY
        {
            get
            {
                try
                {
                    return Canvas.CurrentMousePointCoordinates.Y;
                }
                catch (Exception ex)
                {
                    QPK.A(ex, this);
                    throw;
                }
            }
        }
        public UndoRedoHistoryVM UndoHistoryData
        {
            get
            {
                try
                {
                    return qi;
                }
                catch (Exception ex)
                {
                    QPK.A(ex, this);
                    throw;
                }
            }
        }

        public UndoRedoHistoryVM RedoHistoryData
        {
            get
            {
                try
                {
                    return qj;
                }
                catch (Exception ex)
                {
                    QPK.A(ex, this);
                    throw;
                }
            }
        }
        /// <summary>
        /// Returns a new command instance on every read. Callers comparing command instances will
        /// never see the same object twice.
        /// </summary>
        private DelegateCommand<int> UndoHistoryClickCommand
        {
            get
            {
                try
                {
                    return new DelegateCommand<int>(new Action<int>(YE));
                }
                catch (Exception ex)
                {
                    QPK.A(ex, this);
                    throw;
                }
            }
        }

        private DelegateCommand<int> RedoHistoryClickCommand
        {
            get
            {
                try
                {
                    return new DelegateCommand<int>(new Action<int>(ZE));
                }
                catch (Exception ex)
                {
                    QPK.A(ex, this);
                    throw;
                }
            }
        }
        /// <summary>
        /// The edit count can only be changed inside this class. The setter raises no change
        /// notification.
        /// </summary>
        public int NumberOfModifications
        {
            get
            {
                try
                {
                    return qv;
                }
                catch (Exception ex)
                {
                    QPK.A(ex, this);
                    throw;
                }
            }
            private set
            {
                try
                {
                    qv = value;
                }
                catch (Exception ex)
                {
                    QPK.D(ex, this, value);
                    throw;
                }
            }
        }

        private ONJ A;
        private HKJ pv;
        private Ixtador.Forms.Canvas pw;
        private ContextMenuItemInfo px;
        private ContextMenuItemInfo B;
        private ContextMenuItemInfo C;
        private ContextMenuItemInfo D;
        private ContextMenuItemInfo E;
        private ContextMenuItemInfo F;
        private ContextMenuItemInfo G;
        private ContextMenuItemInfo H;
        private ContextMenuItemInfo I;
        private ContextMenuItemInfo J;
        private ContextMenuItemInfo K;
        private ContextMenuItemInfo L;
        private ContextMenuItemInfo M;
        private ContextMenuItemInfo N;
        private ContextMenuItemInfo O;
        private ContextMenuItemInfo P;
        private ContextMenuItemInfo Q;
        private ContextMenuItemInfo R;
        private ContextMenuItemInfo S;
        private ContextMenuItemInfo T;
        private ContextMenuItemInfo U;
        private ContextMenuItemInfo V;
        private ContextMenuItemInfo W;
        private ContextMenuItemInfo X;
        private ContextMenuItemInfo Y;
        private ContextMenuItemInfo Z;
        private ContextMenuItemInfo AB;
        private ContextMenuItemInfo BB;
        private ContextMenuItemInfo CB;
        private ContextMenuItemInfo DB;
        private ContextMenuStrip py;
        private MBK pz;
        private ActionToken qa;
        private IxtadorShape qb;
        private IxtadorLayer qc;
        private int qd;
        private int qe;
        private int qf;
        private int qg;
        private int qh;
        private UndoRedoHistoryVM qi;
        private UndoRedoHistoryVM qj;
        private IxtadorShape qk;
        private List<IxtadorShape> ql;
        private Ixtador.Framework.UndoRedo.ICommand qm;
        private Ixtador.Framework.UndoRedo.ICommand qn;
        private bool qo;
        private ShapeCompositeIndexSearcher qp;
        private CameraElement qq;
        private bool qr;
        private ManagementEventWatcher qs;
        private ManagementEventWatcher qt;
        private bool qu;
        private int qv;
    }
}
