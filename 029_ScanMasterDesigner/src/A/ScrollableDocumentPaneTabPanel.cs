/*
 * Hosts the document tab headers of an AvalonDock document pane and scrolls them through
 * IScrollInfo by moving a TranslateTransform on the whole panel instead of clipping or
 * repositioning the children. Measure adds up the children's desired sizes along the strip axis,
 * adds RightOverflowMargin, and records extent and viewport in UpdateScrollInfo. Arrange then
 * places the children end to end from zero. Line, page and wheel commands step one tab at a time
 * through ScrollToPreviousTab or ScrollToNextTab, and a new SelectedItem runs MakeVisible. These
 * paths all end in SetOffset, whose setters clamp the offset, notify the ScrollOwner, animate the
 * transform and request a new measure.
 */
namespace A
{
    using Xceed.Wpf.AvalonDock;
    using Xceed.Wpf.AvalonDock.Layout;
using Xceed.Wpf.AvalonDock.Controls;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Security;
using System.Security.Permissions;
using System.Windows;
using System.Windows.Automation.Peers;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Windows.Media.TextFormatting;
using System.Windows.Threading;
using System.Windows.Interop;

    /// <summary>
    /// The scroll axis follows TabStripPlacement. Left and Right use the vertical offset and child
    /// heights; every other value takes the horizontal branch of the axis helpers. Scrolling only
    /// ever moves the render transform, so child arrange positions stay unscrolled.
    /// </summary>
    internal class ScrollableDocumentPaneTabPanel : DocumentPaneTabPanel, IScrollInfo
    {
        /// <summary>
        /// The constructor installs this transform as the panel's RenderTransform, and
        /// SetVerticalOffset and SetHorizontalOffset animate its Y or X toward the negated offset.
        /// Because the whole panel slides, arrange code never has to subtract the offset.
        /// </summary>
        private TranslateTransform _translateTransform;
        /// <summary>
        /// Changing this property runs OnSelectedPanelPropertyChanged, which scrolls the container
        /// of the newly selected item into view.
        /// </summary>
        public static readonly DependencyProperty SelectedItemProperty;
        public static readonly DependencyProperty TabStripPlacementProperty;
        /// <summary>
        /// This length is reserved after the last tab and beside the tab being scrolled to; measure
        /// adds it to the extent and the scroll helpers add or subtract it.
        /// </summary>
        public static readonly DependencyProperty RightOverflowMarginProperty;

        /// <summary>
        /// These backing fields are written directly by the public property setters without any
        /// checks; only SetHorizontalOffset and SetVerticalOffset clamp the offsets before storing
        /// them.
        /// </summary>
        double _horizontalOffset;
        ScrollViewer _scrollOwner;
        double _verticalOffset;
        /// <summary>
        /// Holds the measured size of all tabs plus RightOverflowMargin, as last given to
        /// UpdateScrollInfo.
        /// </summary>
        Size _extent;
        /// <summary>
        /// Holds the availableSize from the last measure pass, which can be infinite if the parent
        /// measures with unlimited space.
        /// </summary>
        Size _viewport;

        static ScrollableDocumentPaneTabPanel()
        {
            // SelectedItem carries a change callback; an unset value is null.
            SelectedItemProperty = DependencyProperty.Register(
                HDL.A(59711),
                typeof(object),
                typeof(ScrollableDocumentPaneTabPanel),
                new UIPropertyMetadata(null, new PropertyChangedCallback(ScrollableDocumentPaneTabPanel.OnSelectedPanelPropertyChanged)));
            // The default placement comes from a looked-up value and is used by every axis
            // decision in the class.
            TabStripPlacementProperty = DependencyProperty.Register(
                HDL.A(63048),
                typeof(Dock),
                typeof(ScrollableDocumentPaneTabPanel),
                new UIPropertyMetadata((Dock)IDL.A(20596)));
            // The metadata options are also a looked-up value; they set how a change of the margin
            // affects layout.
            RightOverflowMarginProperty = DependencyProperty.Register(
                HDL.A(63083),
                typeof(int),
                typeof(ScrollableDocumentPaneTabPanel),
                new FrameworkPropertyMetadata(
                    IDL.A(20600),
                    (FrameworkPropertyMetadataOptions)IDL.A(20604)));
            // This and the next override give the panel its own tab-key and arrow-key navigation
            // modes.
            KeyboardNavigation.TabNavigationProperty.OverrideMetadata(
                typeof(ScrollableDocumentPaneTabPanel),
                new FrameworkPropertyMetadata((KeyboardNavigationMode)IDL.A(20608)));
            KeyboardNavigation.DirectionalNavigationProperty.OverrideMetadata(
                typeof(ScrollableDocumentPaneTabPanel),
                new FrameworkPropertyMetadata((KeyboardNavigationMode)IDL.A(20612)));
        }

        /// <summary>
        /// Installing the transform here gives the first scroll animation a target, and it starts
        /// at zero, so tabs first appear unscrolled.
        /// </summary>
        public ScrollableDocumentPaneTabPanel()
        {
            this._translateTransform = new TranslateTransform();
            base.RenderTransform = this._translateTransform;
        }

        public object SelectedItem
        {
            get
            {
                // Most members here wrap their body the same way: the catch passes the exception,
                // the instance and any locals to a HEL method, then uses a bare throw so the
                // caller sees the original exception and stack trace.
                try
                {
                    return base.GetValue(SelectedItemProperty);
                }
                catch (Exception ex)
                {
                    HEL.A(ex, this);
                    throw;
                }
            }
            set
            {
                try
                {
                    // Setting a non-null item here raises the change callback and scrolls that
                    // item's tab into view. Setting null only stores the value.
                    base.SetValue(SelectedItemProperty, value);
                    return;
                }
                catch (Exception ex)
                {
                    HEL.D(ex, this, value);
                    throw;
                }
            }
        }

        /// <summary>
        /// Gets/sets whether the tab strip is placed at top, bottom, left or right.
        /// </summary>
        public Dock TabStripPlacement
        {
            get
            {
                try
                {
                    return (Dock)base.GetValue(TabStripPlacementProperty);
                }
                catch (Exception ex)
                {
                    HEL.A(ex, this);
                    throw;
                }
            }
            set
            {
                try
                {
                    base.SetValue(TabStripPlacementProperty, value);
                    return;
                }
                catch (Exception ex)
                {
                    HEL.D(ex, this, value);
                    throw;
                }
            }
        }

        /// <summary>
        /// Stored as an int but used in double arithmetic. For example, tabs totalling 360 wide
        /// with a margin of 20 give a recorded extent width of 380.
        /// </summary>
        public int RightOverflowMargin
        {
            get
            {
                try
                {
                    return (int)base.GetValue(RightOverflowMarginProperty);
                }
                catch (Exception ex)
                {
                    HEL.A(ex, this);
                    throw;
                }
            }
            set
            {
                try
                {
                    base.SetValue(RightOverflowMarginProperty, value);
                    return;
                }
                catch (Exception ex)
                {
                    HEL.D(ex, this, value);
                    throw;
                }
            }
        }

        /// <summary>
        /// The panel is nested inside an ItemsControl's visual tree, so the callback walks up to
        /// the element whose visual parent is that ItemsControl. It then asks that control's
        /// generator for the selected item's container and hands the container to MakeVisible.
        /// </summary>
        private static void OnSelectedPanelPropertyChanged(DependencyObject dependencyObject, DependencyPropertyChangedEventArgs e)
        {
            DependencyObject parent = default;
            Visual visual = default;
            UIElement element = default;
            Rect rect = default;

            try
            {
                // Clearing the selection leaves the scroll position unchanged.
                if (e.NewValue != null)
                {
                    parent = dependencyObject;
                    // The loop stops at the element whose parent is an ItemsControl. If none
                    // exists, parent ends as null and the next test skips scrolling.
                    while (parent != null && !(VisualTreeHelper.GetParent(parent) is ItemsControl))
                    {
                        parent = VisualTreeHelper.GetParent(parent);
                    }

                    if (parent != null && VisualTreeHelper.GetParent(parent) is ItemsControl)
                    {
                        // ContainerFromItem returns null when the item has no generated container;
                        // element is then null, and no scrolling happens.
                        visual = (VisualTreeHelper.GetParent(parent) as ItemsControl).ItemContainerGenerator.ContainerFromItem(e.NewValue) as Visual;
                        element = visual as UIElement;
                        if (element != null)
                        {
                            // The bounds are the container's RenderSize passed through its own
                            // RenderTransform. MakeVisible only checks that this rectangle is
                            // non-empty before it computes its own result.
                            rect = element.RenderTransform.TransformBounds(new Rect(element.RenderSize));
                            (dependencyObject as ScrollableDocumentPaneTabPanel).MakeVisible(visual, rect);
                        }

                    }
                }
            }
            catch (Exception ex)
            {
                HEL.F(ex, dependencyObject, e, parent, visual, element, rect);
                throw;
            }
        }

        #region IScrollInfo Members

        /// <summary>
        /// The answer follows TabStripPlacement alone, so only a Top or Bottom strip reports
        /// horizontal scrolling.
        /// </summary>
        public bool CanHorizontallyScroll
        {
            get
            {
                try
                {
                    return this.TabStripPlacement == Dock.Top || this.TabStripPlacement == Dock.Bottom ? true : false;
                }
                catch (Exception ex)
                {
                    HEL.A(ex, this);
                    throw;
                }
            }
            // The setter keeps nothing, so a ScrollViewer assigning this property does not change
            // the result of the getter.
            set
            {
                try
                {
                }
                catch (Exception ex)
                {
                    HEL.D(ex, this, value);
                    throw;
                }
            }
        }

        /// <summary>
        /// This is the mirror of CanHorizontallyScroll: only a Left or Right strip reports vertical
        /// scrolling, and the setter likewise keeps nothing.
        /// </summary>
        public bool CanVerticallyScroll
        {
            get
            {
                try
                {
                    return this.TabStripPlacement == Dock.Left || this.TabStripPlacement == Dock.Right ? true : false;
                }
                catch (Exception ex)
                {
                    HEL.A(ex, this);
                    throw;
                }
            }
            set
            {
                try
                {
                }
                catch (Exception ex)
                {
                    HEL.D(ex, this, value);
                    throw;
                }
            }
        }

        /// <summary>
        /// This reads the Extent stored by the last measure pass, so it is stale until the next
        /// measure after the tabs change.
        /// </summary>
        public double ExtentHeight
        {
            get
            {
                Size e = default;
                try
                {

                    e = this.Extent;
                    return e.Height;
                }
                catch (Exception ex)
                {
                    HEL.D(ex, this, e);
                    throw;
                }
            }
        }

        public double ExtentWidth
        {
            get
            {
                Size e = default;
                try
                {
                    e = this.Extent;
                    return e.Width;
                }
                catch (Exception ex)
                {
                    HEL.D(ex, this, e);
                    throw;
                }
            }
        }

        /// <summary>
        /// Assigning this property stores the raw value with no clamping, no owner notification and
        /// no animation; SetHorizontalOffset is the path that does all three.
        /// </summary>
        public double HorizontalOffset
        {
            get
            {
                try
                {
                    return this._horizontalOffset;
                }
                catch (Exception ex)
                {
                    HEL.A(ex, this);
                    throw;
                }
            }
            set
            {
                try
                {
                    this._horizontalOffset = value;
                    return;
                }
                catch (Exception ex)
                {
                    HEL.D(ex, this, value);
                    throw;
                }
            }
        }

        /// <summary>
        /// The hosting ScrollViewer assigns itself here. The value is null when the panel has no
        /// scroll owner, and every InvalidateScrollInfo call below checks for that first.
        /// </summary>
        public ScrollViewer ScrollOwner
        {
            get
            {
                try
                {
                    return this._scrollOwner;
                }
                catch (Exception ex)
                {
                    HEL.A(ex, this);
                    throw;
                }
            }
            set
            {
                try
                {
                    this._scrollOwner = value;
                    return;
                }
                catch (Exception ex)
                {
                    HEL.D(ex, this, value);
                    throw;
                }
            }
        }

        /// <summary>
        /// Like HorizontalOffset, the setter only stores the value; SetVerticalOffset clamps it and
        /// moves the transform.
        /// </summary>
        public double VerticalOffset
        {
            get
            {
                try
                {
                    return this._verticalOffset;
                }
                catch (Exception ex)
                {
                    HEL.A(ex, this);
                    throw;
                }
            }
            set
            {
                try
                {
                    this._verticalOffset = value;
                    return;
                }
                catch (Exception ex)
                {
                    HEL.D(ex, this, value);
                    throw;
                }
            }
        }

        /// <summary>
        /// The viewport size comes from the availableSize of the last measure, not from the
        /// arranged size.
        /// </summary>
        public double ViewportHeight
        {
            get
            {
                Size e = default;
                try
                {
                    e = this.Viewport;
                    return e.Height;
                }
                catch (Exception ex)
                {
                    HEL.D(ex, this, e);
                    throw;
                }
            }
        }

        public double ViewportWidth
        {
            get
            {
                Size e = default;
                try
                {
                    e = this.Viewport;
                    return e.Width;
                }
                catch (Exception ex)
                {
                    HEL.D(ex, this, e);
                    throw;
                }
            }
        }

        /// <summary>
        /// Assigning Extent alone does not notify the ScrollOwner; UpdateScrollInfo pairs each
        /// change with InvalidateScrollInfo.
        /// </summary>
        public Size Extent
        {
            get
            {
                try
                {
                    return this._extent;
                }
                catch (Exception ex)
                {
                    HEL.A(ex, this);
                    throw;
                }
            }
            set
            {
                try
                {
                    this._extent = value;
                    return;
                }
                catch (Exception ex)
                {
                    HEL.D(ex, this, value);
                    throw;
                }
            }
        }

        public Size Viewport
        {
            get
            {
                try
                {
                    return this._viewport;
                }
                catch (Exception ex)
                {
                    HEL.A(ex, this);
                    throw;
                }
            }
            set
            {
                try
                {
                    this._viewport = value;
                    return;
                }
                catch (Exception ex)
                {
                    HEL.D(ex, this, value);
                    throw;
                }
            }
        }

        /// <summary>
        /// Gives the start of the visible window along the strip axis. It is the vertical offset
        /// for Left or Right placement and the horizontal offset otherwise.
        /// </summary>
        double ViewportBegin
        {
            get
            {
                Dock dock = default;
                try
                {
                    dock = this.TabStripPlacement;
                    return dock == Dock.Left || dock == Dock.Right ? this.VerticalOffset : this.HorizontalOffset;
                }
                catch (Exception ex)
                {
                    HEL.D(ex, this, dock);
                    throw;
                }
            }
        }

        /// <summary>
        /// Gives the end of the visible window. For example, a horizontal offset of 80 with a
        /// viewport width of 300 gives 380.
        /// </summary>
        double ViewportEnd
        {
            get
            {
                Dock dock = default;
                Size viewport = default;
                try
                {
                    dock = this.TabStripPlacement;
                    return dock == Dock.Left || dock == Dock.Right ? this.VerticalOffset + (viewport = this.Viewport).Height : this.HorizontalOffset + (viewport = this.Viewport).Width;
                }
                catch (Exception ex)
                {
                    HEL.B(ex, this, dock, viewport);
                    throw;
                }
            }
        }

        /// <summary>
        /// Gives the visible length along the strip axis, which is the end minus the begin of the
        /// window.
        /// </summary>
        double ViewportLength
        {
            get
            {
                Dock dock = default;
                Size viewport = default;
                try
                {
                    dock = this.TabStripPlacement;
                    return dock == Dock.Left || dock == Dock.Right ? (viewport = this.Viewport).Height : (viewport = this.Viewport).Width;
                }
                catch (Exception ex)
                {
                    HEL.B(ex, this, dock, viewport);
                    throw;
                }
            }
        }

        /// <summary>
        /// Gives the total scrollable length along the axis, including RightOverflowMargin.
        /// </summary>
        double ExtentEnd
        {
            get
            {
                Dock dock = default;
                try
                {
                    dock = this.TabStripPlacement;
                    return dock == Dock.Left || dock == Dock.Right ? this.ExtentHeight : this.ExtentWidth;
                }
                catch (Exception ex)
                {
                    HEL.D(ex, this, dock);
                    throw;
                }
            }
        }

        /// <summary>
        /// Uses DesiredSize, so it is only meaningful after the child has been measured; the scroll
        /// helpers and MakeVisible rely on the sizes from the last measure pass.
        /// </summary>
        double GetChildLength(UIElement child)
        {
            Dock dock = default;
            Size desiredSize = default;
            try
            {
                dock = this.TabStripPlacement;
                return dock == Dock.Left || dock == Dock.Right ? (desiredSize = child.DesiredSize).Height : (desiredSize = child.DesiredSize).Width;
            }
            catch (Exception ex)
            {
                HEL.E(ex, this, child, dock, desiredSize);
                throw;
            }
        }
        protected override Size MeasureOverride(Size availableSize)
        {
            Dock dock = default;
            try
            {
                dock = this.TabStripPlacement;
                // Both branches also refresh the scroll data as a side effect of measuring.
                return dock == Dock.Left || dock == Dock.Right ? MeasureVertical(availableSize) : this.MeasureHorizontal(availableSize);
            }
            catch (Exception ex)
            {
                HEL.B(ex, this, availableSize, dock);
                throw;
            }
        }
        /// <summary>
        /// Each child gets the full availableSize, the heights are summed, and the width is the
        /// widest child capped at the available width. The reported height is then replaced by the
        /// available height, so any overflow becomes scroll range rather than panel size. For
        /// example, three tabs 30 high with a margin of 10 and 80 available record an extent height
        /// of 100 and return 80.
        /// </summary>
        protected Size MeasureVertical(Size availableSize)
        {
            Size extent = default;
            IEnumerator enumerator = default;
            UIElement element = default;
            Size desiredSize = default;
            IDisposable disposable = default;
            try
            {
                // The loop body runs once and leaves at the break.
                for (; ; )
                {
                    extent = default(Size);
                    enumerator = base.InternalChildren.GetEnumerator();
                    try
                    {
                        while (enumerator.MoveNext())
                        {
                            element = (UIElement)enumerator.Current;
                            element.Measure(availableSize);         // try to give enough space to the child
                            extent.Height += (desiredSize = element.DesiredSize).Height;
                            extent.Width = Math.Min(Math.Max((desiredSize = element.DesiredSize).Width, extent.Width), availableSize.Width);
                        }
                    }
                    finally
                    {
                        // Disposing the enumerator when it supports IDisposable matches what a
                        // foreach would do.
                        disposable = (enumerator as IDisposable);
                        if (disposable != null)
                        {
                            disposable.Dispose();
                        }
                    }
                    // The margin is added before the extent is recorded, so the scroll range
                    // includes the space after the last tab.
                    extent.Height += RightOverflowMargin;
                    // UpdateScrollInfo gets the unclamped extent and the raw availableSize, and it
                    // may shift the offset if the content has shrunk.
                    UpdateScrollInfo(extent, availableSize);
                    // An infinite available height cannot be returned from measure, so in that
                    // case the summed height is kept instead.
                    extent.Height = double.IsPositiveInfinity(availableSize.Height) ? extent.Height : availableSize.Height;
                    break;
                }
                return extent;
            }
            catch (Exception ex)
            {
                HEL.D(ex, this, availableSize, extent, enumerator, element, desiredSize, disposable);
                throw;
            }
        }
        /// <summary>
        /// This is the horizontal twin of MeasureVertical. For example, tabs 120, 90 and 150 wide,
        /// the tallest 24 high, with a margin of 20 and 300 available, record an extent of 380 by
        /// 24 and return 300 by 24.
        /// </summary>
        protected Size MeasureHorizontal(Size availableSize)
        {
            Size extent = default;
            IEnumerator enumerator = default;
            UIElement element = default;
            Size desiredSize = default;
            IDisposable disposable = default;
            try
            {
                for (; ; )
                {
                    extent = default(Size);
                    enumerator = base.InternalChildren.GetEnumerator();
                    try
                    {
                        while (enumerator.MoveNext())
                        {
                            element = (UIElement)enumerator.Current;
                            element.Measure(availableSize);         // try to give enough space to the child
                            extent.Width += (desiredSize = element.DesiredSize).Width;
                            // The strip height is the tallest tab, capped at the available height.
                            extent.Height = Math.Min(Math.Max((desiredSize = element.DesiredSize).Height, extent.Height), availableSize.Height);
                        }
                    }
                    finally
                    {
                        disposable = (enumerator as IDisposable);
                        if (disposable != null)
                        {
                            disposable.Dispose();
                        }
                    }
                    extent.Width += RightOverflowMargin;
                    UpdateScrollInfo(extent, availableSize);
                    extent.Width = double.IsPositiveInfinity(availableSize.Width) ? extent.Width : availableSize.Width;
                    break;
                }
                return extent;
            }
            catch (Exception ex)
            {
                HEL.D(ex, this, availableSize, extent, enumerator, element, desiredSize, disposable);
                throw;
            }
        }

        /// <summary>
        /// Arrange ignores finalSize and the current offset because scrolling is done by the render
        /// transform. With no children it arranges nothing and still returns finalSize.
        /// </summary>
        protected override Size ArrangeOverride(Size finalSize)
        {
            Dock dock = default;
            try
            {
                for (; ; )
                {
                    if (base.InternalChildren == null || base.InternalChildren.Count < 1)
                    {
                        break;
                    }
                    dock = this.TabStripPlacement;
                    // A placement outside the four Dock values matches no case and arranges
                    // nothing.
                    switch (dock)
                    {
                        case Dock.Left:
                        case Dock.Right:
                            ArrangeVertical();
                            break;
                        case Dock.Top:
                        case Dock.Bottom:
                            ArrangeHorizontal();
                            break;
                    }
                    break;
                }
                return finalSize;
            }
            catch (Exception ex)
            {
                HEL.B(ex, this, finalSize, dock);
                throw;
            }
        }

        /// <summary>
        /// Stacks the children top-down at x 0, each at its own desired size. For example, heights
        /// 30 and 40 place the tabs at y 0 and y 30.
        /// </summary>
        private void ArrangeVertical()
        {
            double height = default;
            double num2 = 0.0;
            IEnumerator enumerator = default;
            UIElement element = default;
            Size desiredSize = default;
            IDisposable disposable = default;
            try
            {
                for (; ; )
                {
                    height = 0.0;
                    num2 = 0.0;
                    enumerator = base.InternalChildren.GetEnumerator();
                    try
                    {
                        while (enumerator.MoveNext())
                        {
                            element = (UIElement)enumerator.Current;
                            height = (desiredSize = element.DesiredSize).Height;
                            element.Arrange(
                                new Rect(
                                    0.0,
                                    num2,
                                    (desiredSize = element.DesiredSize).Width,
                                    height));
                            // The running total is the next tab's top edge, and it matches the
                            // start positions that GetChildLength sums in the scroll helpers.
                            num2 += height;
                        }
                    }
                    finally
                    {
                        disposable = (enumerator as IDisposable);
                        if (disposable != null)
                        {
                            disposable.Dispose();
                        }
                    }
                    break;
                }
            }
            catch (Exception ex)
            {
                HEL.D(ex, this, height, num2, enumerator, element, desiredSize, disposable);
                throw;
            }
        }
        /// <summary>
        /// Lays the children left to right at their desired sizes. Each child is pushed down by the
        /// difference between the panel's desired height and its own, so shorter tabs line up along
        /// the bottom edge.
        /// </summary>
        private void ArrangeHorizontal()
        {
            double width = default;
            double num2 = 0.0;
            IEnumerator enumerator = default;
            UIElement element = default;
            double num3 = default;
            Size desiredSize = default;
            IDisposable disposable = default;
            try
            {
                for (; ; )
                {
                    width = 0.0;
                    num2 = 0.0;
                    enumerator = base.InternalChildren.GetEnumerator();
                    try
                    {
                        while (enumerator.MoveNext())
                        {
                            element = (UIElement)enumerator.Current;
                            width = (desiredSize = element.DesiredSize).Width;
                            // For example, a panel desired height of 24 and a tab 20 high give y
                            // 4.
                            num3 = (desiredSize = base.DesiredSize).Height - (desiredSize = element.DesiredSize).Height;
                            element.Arrange(
                                new Rect(
                                    num2,
                                    num3,
                                    width,
                                    (desiredSize = element.DesiredSize).Height));
                            // The running total becomes the next tab's left edge, in the same
                            // coordinates the scroll helpers use.
                            num2 += width;
                        }
                    }
                    finally
                    {
                        disposable = (enumerator as IDisposable);
                        if (disposable != null)
                        {
                            disposable.Dispose();
                        }
                    }
                    break;
                }
            }
            catch (Exception ex)
            {
                HEL.G(ex, this, width, num2, enumerator, element, num3, desiredSize, disposable);
                throw;
            }
        }

        /// <summary>
        /// Called from measure. It stores the new extent and viewport, notifying the owner once for
        /// each value that changed, and then pulls the offset back if the visible window plus
        /// margin now runs past the end of the content.
        /// </summary>
        private void UpdateScrollInfo(Size extent, Size viewport)
        {
            try
            {
                if (extent != this.Extent)
                {
                    this.Extent = extent;
                    if (this.ScrollOwner != null)
                    {
                        this.ScrollOwner.InvalidateScrollInfo();
                    }
                }
                if (viewport != this.Viewport)
                {
                    this.Viewport = viewport;
                    if (this.ScrollOwner != null)
                    {
                        this.ScrollOwner.InvalidateScrollInfo();
                    }
                }
                // For example, an extent width of 380, a viewport of 300, an offset of 100 and a
                // margin of 20 give 100 + 300 + 20 = 420, which exceeds 380. SetOffset(420) then
                // clamps to 380 - 300 = 80, so the last tab and its margin end flush with the
                // viewport.
                if (this.ViewportEnd + RightOverflowMargin > this.ExtentEnd)
                {
                    // SetOffset ends with InvalidateMeasure, so a corrected offset leads to
                    // another measure pass.
                    this.SetOffset(this.ViewportEnd + RightOverflowMargin);
                }
            }
            catch (Exception ex)
            {
                HEL.B(ex, this, extent, viewport);
                throw;
            }
        }
        private void InvalidateScrollOwner()
        {
            try
            {
                if (this.ScrollOwner != null)
                {
                    this.ScrollOwner.InvalidateScrollInfo();
                }
            }
            catch (Exception ex)
            {
                HEL.A(ex, this);
                throw;
            }
        }

        /// <summary>
        /// Sends the offset to the vertical setter for Left or Right placement and to the
        /// horizontal setter for everything else; both setters clamp the value.
        /// </summary>
        private void SetOffset(double offset)
        {
            Dock dock = default;
            try
            {
                dock = this.TabStripPlacement;
                if (dock == Dock.Left || dock == Dock.Right)
                {
                    this.SetVerticalOffset(offset);
                    return;
                }
                this.SetHorizontalOffset(offset);
            }
            catch (Exception ex)
            {
                HEL.B(ex, this, offset, dock);
                throw;
            }
        }
        /// <summary>
        /// Walks the tabs from the first, adding up their lengths, and stops at the first tab whose
        /// end reaches ViewportBegin. It scrolls so that tab starts RightOverflowMargin after the
        /// window start. For example, with tabs 120, 90 and 150, a margin of 20 and an offset of
        /// 130, the running end reaches 210 at the second tab, and the offset becomes 210 - 20 - 90
        /// = 100.
        /// </summary>
        private void ScrollToPreviousTab()
        {
            double viewportBegin = default;
            double num2 = 0.0;
            IEnumerator enumerator = default;
            UIElement element = default;
            double num3 = default;
            IDisposable disposable = default;
            try
            {
                for (; ; )
                {
                    viewportBegin = this.ViewportBegin;
                    num2 = 0.0;
                    enumerator = base.InternalChildren.GetEnumerator();
                    try
                    {
                        while (enumerator.MoveNext())
                        {
                            element = (UIElement)enumerator.Current;
                            num3 = GetChildLength(element);
                            num2 += num3;
                            if (num2 >= viewportBegin)
                            {
                                // num2 - num3 is the start of the found tab; subtracting the
                                // margin leaves part of the tab before it in view.
                                this.SetOffset(num2 - RightOverflowMargin - num3);
                                // The break only leaves the while loop; the outer break after
                                // finally ends the method.
                                break;
                            }
                        }
                    }
                    finally
                    {
                        disposable = (enumerator as IDisposable);
                        if (disposable != null)
                        {
                            disposable.Dispose();
                        }
                    }
                    break;
                }
            }
            catch (Exception ex)
            {
                HEL.D(ex, this, viewportBegin, num2, enumerator, element, num3, disposable);
                throw;
            }
        }
        /// <summary>
        /// Finds the first tab whose end lies beyond the window end less the margin, and scrolls so
        /// that its end plus the margin meets the viewport end. For example, with tabs 120, 90 and
        /// 150, a margin of 20, a viewport of 300 and an offset of 0, the threshold is 280. The
        /// third tab ends at 360, so the offset becomes 360 + 20 - 300 = 80. If no tab passes the
        /// threshold, nothing scrolls.
        /// </summary>
        private void ScrollToNextTab()
        {
            double viewportEnd = default;
            double num2 = 0.0;
            IEnumerator enumerator = default;
            UIElement element = default;
            double num3 = default;
            IDisposable disposable = default;
            try
            {
                for (; ; )
                {
                    viewportEnd = this.ViewportEnd;
                    num2 = 0.0;
                    enumerator = base.InternalChildren.GetEnumerator();
                    try
                    {
                        while (enumerator.MoveNext())
                        {
                            element = (UIElement)enumerator.Current;
                            num3 = GetChildLength(element);
                            num2 += num3;
                            if (num2 > viewportEnd - RightOverflowMargin)
                            {
                                // The result is clamped by the offset setter, so with an extent of
                                // 380 and a viewport of 300 a larger request still stops at 80.
                                this.SetOffset(num2 + RightOverflowMargin - this.ViewportLength);
                                break;
                            }
                        }
                    }
                    finally
                    {
                        disposable = (enumerator as IDisposable);
                        if (disposable != null)
                        {
                            disposable.Dispose();
                        }
                    }
                    break;
                }
            }
            catch (Exception ex)
            {
                HEL.D(ex, this, viewportEnd, num2, enumerator, element, num3, disposable);
                throw;
            }
        }

        /// <fpdescription>Scrolls down within content by one logical unit.</fpdescription>
        public void LineDown()
        {
            // Line commands move by one whole tab, not a fixed distance. Down and right both go
            // forward, so the same call serves either orientation.
            try
            {
                this.ScrollToNextTab();
            }
            catch (Exception ex)
            {
                HEL.A(ex, this);
                throw;
            }
        }
        /// <fpdescription>Scrolls left within content by one logical unit.</fpdescription>
        public void LineLeft()
        {
            // Left and up both go back one tab.
            try
            {
                this.ScrollToPreviousTab();
            }
            catch (Exception ex)
            {
                HEL.A(ex, this);
                throw;
            }
        }
        /// <fpdescription>Scrolls right within content by one logical unit.</fpdescription>
        public void LineRight()
        {
            try
            {
                this.ScrollToNextTab();
            }
            catch (Exception ex)
            {
                HEL.A(ex, this);
                throw;
            }
        }
        /// <fpdescription>Scrolls up within content by one logical unit.</fpdescription>
        public void LineUp()
        {
            try
            {
                this.ScrollToPreviousTab();
            }
            catch (Exception ex)
            {
                HEL.A(ex, this);
                throw;
            }
        }
        /// <fpdescription>Forces content to scroll until the coordinate space of a System.Windows.Media.Visual object is visible.</fpdescription>
        /// <param name="visual">[System.Windows.Media.Visual] A visual that becomes visible.</param>
        /// <param name="rectangle">[System.Windows.Rect] A bounding rectangle that identifies the coordinate space to make visible.</param>
        /// <fpresult>[System.Windows.Rect] A rectangle that is visible.</fpresult>
        public Rect MakeVisible(Visual visual, Rect rectangle)
        {
            // num becomes the start position of the visual along the strip axis, num2 its end, and
            // num3 the offset that is chosen.
            double num = 0.0;
            UIElement element = default;
            double num2 = default, num3 = default;
            IEnumerator enumerator = default;
            UIElement element2 = default;
            IDisposable disposable = default;
            Dock dock = default;
            Size desiredSize = default;
            try
            {
                // An empty rectangle, a null visual, the panel itself or a visual outside this
                // subtree returns Rect.Empty without scrolling.
                if (rectangle.IsEmpty || visual == null || visual == this || !base.IsAncestorOf(visual))
                {
                    return Rect.Empty;
                }
                // Adds up the lengths of the children before the visual. A visual that is a deeper
                // descendant rather than a direct child never matches, so num ends as the total
                // length of all children.
                num = 0.0;
                enumerator = base.InternalChildren.GetEnumerator();
                try
                {
                    while (enumerator.MoveNext())
                    {
                        element2 = (UIElement)enumerator.Current;
                        if (element2 == visual)
                        {
                            break;
                        }
                        num += GetChildLength(element2);
                    }
                }
                finally
                {
                    disposable = (enumerator as IDisposable);
                    if (disposable != null)
                    {
                        disposable.Dispose();
                    }
                }
                element = visual as UIElement;
                // The visual is measured with the same desired-size rule as the other tabs, so the
                // tab spans num to num2.
                num2 = num + GetChildLength(element);
                num3 = 0.0;
                // The first two branches handle a tab that starts before the window and put its
                // start RightOverflowMargin before the window start. A tab that lies fully inside
                // keeps the current offset. The last two branches handle a tab that runs past the
                // end and bring its end plus the margin to the viewport end.
                if (num2 < this.ViewportBegin)
                {
                    num3 = num - RightOverflowMargin;
                }
                else if (num < this.ViewportBegin)
                {
                    num3 = num - RightOverflowMargin;
                }
                else if (num2 < this.ViewportEnd)
                {
                    num3 = this.ViewportBegin;
                }
                else if (num < this.ViewportEnd)
                {
                    // For example, with tabs 120, 90 and 150, a margin of 20, a viewport of 0 to
                    // 300 and the third tab selected, num is 210 and num2 is 360. This branch then
                    // gives 0 + 360 - 300 + 20 = 80.
                    num3 = this.ViewportBegin + num2 - this.ViewportEnd + RightOverflowMargin;
                }
                else if (num2 > this.ViewportEnd)
                {
                    num3 = num2 - (this.ViewportEnd - this.ViewportBegin) + RightOverflowMargin;
                }
                // When no branch matches, num3 stays 0 and the strip scrolls to its start.
                this.SetOffset(num3);
                dock = this.TabStripPlacement;
                // The returned rectangle is rebuilt from the offset after clamping, the element's
                // desired length along the axis and the viewport's cross size. It is not the tab's
                // arranged bounds.
                switch (dock)
                {
                    case Dock.Left:
                    case Dock.Right:
                        rectangle = new Rect(
                            0,
                            this.VerticalOffset,
                            (desiredSize = this.Viewport).Width,
                            (desiredSize = element.DesiredSize).Height);
                        break;
                    case Dock.Top:
                    case Dock.Bottom:
                        rectangle = new Rect(
                            this.HorizontalOffset,
                            0,
                            (desiredSize = element.DesiredSize).Width,
                            (desiredSize = this.Viewport).Height);
                        break;
                }
                return rectangle;
            }
            catch (Exception ex)
            {
                HEL.A(ex,
                    this,
                    visual,
                    rectangle,
                    num,
                    element,
                    num2,
                    num3,
                    enumerator,
                    element2,
                    disposable,
                    dock,
                    desiredSize);
                throw;
            }
        }
        /// <fpdescription>Scrolls down within content after a user clicks the wheel button on a mouse.</fpdescription>
        public void MouseWheelDown()
        {
            // Each wheel notch moves one tab; down and right go forward.
            try
            {
                this.ScrollToNextTab();
            }
            catch (Exception ex)
            {
                HEL.A(ex, this);
                throw;
            }
        }
        /// <fpdescription>Scrolls left within content after a user clicks the wheel button on a mouse.</fpdescription>
        public void MouseWheelLeft()
        {
            // Wheel left and up go back one tab.
            try
            {
                this.ScrollToPreviousTab();
            }
            catch (Exception ex)
            {
                HEL.A(ex, this);
                throw;
            }
        }
        /// <fpdescription>Scrolls right within content after a user clicks the wheel button on a mouse.</fpdescription>
        public void MouseWheelRight()
        {
            try
            {
                this.ScrollToNextTab();
            }
            catch (Exception ex)
            {
                HEL.A(ex, this);
                throw;
            }
        }
        /// <fpdescription>Scrolls up within content after a user clicks the wheel button on a mouse.</fpdescription>
        public void MouseWheelUp()
        {
            try
            {
                this.ScrollToPreviousTab();
            }
            catch (Exception ex)
            {
                HEL.A(ex, this);
                throw;
            }
        }
        /// <fpdescription>Scrolls down within content by one page.</fpdescription>
        public void PageDown()
        {
            // Page commands also move one tab, the same as line commands, so a page never skips
            // over hidden tabs.
            try
            {
                this.ScrollToNextTab();
            }
            catch (Exception ex)
            {
                HEL.A(ex, this);
                throw;
            }
        }
        /// <fpdescription>Scrolls left within content by one page.</fpdescription>
        public void PageLeft()
        {
            // Page left and up go back one tab.
            try
            {
                this.ScrollToPreviousTab();
            }
            catch (Exception ex)
            {
                HEL.A(ex, this);
                throw;
            }
        }
        /// <fpdescription>Scrolls right within content by one page.</fpdescription>
        public void PageRight()
        {
            try
            {
                this.ScrollToNextTab();
            }
            catch (Exception ex)
            {
                HEL.A(ex, this);
                throw;
            }
        }
        /// <fpdescription>Scrolls up within content by one page.</fpdescription>
        public void PageUp()
        {
            try
            {
                this.ScrollToPreviousTab();
            }
            catch (Exception ex)
            {
                HEL.A(ex, this);
                throw;
            }
        }
        /// <fpdescription>Sets the amount of vertical offset.</fpdescription>
        /// <param name="offset">[double] The degree to which content is vertically offset from the containing viewport.</param>
        public void SetVerticalOffset(double offset)
        {
            // The offset is clamped into 0 to ExtentHeight - ViewportHeight after a lower bound
            // from a looked-up value is applied. The offset is stored first, the owner is told,
            // and then the transform is animated from its current Y toward the negated offset. So
            // the ScrollViewer already reads the final value while the tabs are still moving.
            DoubleAnimation d = default;  
            Size viewport = default;
            try
            {
                // For example, an extent height of 260, a viewport of 200 and a request of 100
                // give min(60, a value of at least 100) = 60, so Y animates to -60. When the
                // extent is smaller than the viewport, the difference is negative and the outer
                // Max gives 0.
                this.VerticalOffset = Math.Max(
                    0.0,
                    Math.Min(
                        this.ExtentHeight - (viewport = this.Viewport).Height,
                        Math.Max(IDL.afy(20484), offset)));
                InvalidateScrollOwner();
                // Starting from the transform's current Y rather than the old offset lets a new
                // scroll begin from wherever a running animation has reached; duration, fill and
                // easing come from looked-up values.
                d = new DoubleAnimation(this._translateTransform.Y, -this.VerticalOffset, new Duration(new TimeSpan(IDL.A(20492), IDL.A(20496), IDL.A(20500), IDL.A(20504), IDL.A(20508))), (FillBehavior)IDL.A(20512));
                d.AccelerationRatio = IDL.afy(20516);
                d.DecelerationRatio = IDL.afy(20524);
                this._translateTransform.BeginAnimation(TranslateTransform.YProperty, d, (HandoffBehavior)IDL.A(20532));
                // The new measure runs UpdateScrollInfo again, which can pull the offset back if
                // it now overruns the extent.
                base.InvalidateMeasure();
            }
            catch (Exception ex)
            {
                HEL.E(ex, this, offset, d, viewport);
                throw;
            }
        }
        /// <fpdescription>Sets the amount of horizontal offset.</fpdescription>
        /// <param name="offset">[double] The degree to which content is horizontally offset from the containing viewport.</param>
        public void SetHorizontalOffset(double offset)
        {
            // This mirrors SetVerticalOffset on the X axis: the offset is clamped to 0 to
            // ExtentWidth - ViewportWidth, the owner is notified, and the transform's X is
            // animated to the negated offset.
            DoubleAnimation d = default;
            Size viewport = default;
            try
            {
                // For example, an extent width of 380, a viewport of 300 and a request of 420 give
                // min(80, a value of at least 420) = 80.
                this.HorizontalOffset = Math.Max(
                    0.0,
                    Math.Min(
                        this.ExtentWidth - (viewport = this.Viewport).Width,
                        Math.Max(IDL.afy(20544), offset)));
                InvalidateScrollOwner();
                d = new DoubleAnimation(this._translateTransform.X, -this.HorizontalOffset, new Duration(new TimeSpan(IDL.A(20552), IDL.A(20556), IDL.A(20560), IDL.A(20564), IDL.A(20568))), (FillBehavior)IDL.A(20572));
                d.AccelerationRatio = IDL.afy(20576);
                d.DecelerationRatio = IDL.afy(20584);
                // The handoff mode, a looked-up value, sets how this animation combines with one
                // already running on X.
                this._translateTransform.BeginAnimation(TranslateTransform.XProperty, d, (HandoffBehavior)IDL.A(20592));
                base.InvalidateMeasure();
            }
            catch (Exception ex)
            {
                HEL.E(ex, this, offset, d, viewport);
                throw;
            }
        }
        #endregion
    }
}
