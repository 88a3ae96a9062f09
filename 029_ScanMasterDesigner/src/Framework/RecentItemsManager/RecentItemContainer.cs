/*
 * A UserControl that shows recent files as rows in a DotNetBar ribbon bar, each row holding a
 * shortened-path button and a pin toggle. The constructor builds a row for each RecentItem and
 * inserts each at index 0, so the last item in the collection ends up on top. It then sizes the
 * control to at least 14 rows. Clicking a name raises OpenItem and then ClosePopup, while toggling
 * a pin writes Checked into the item's Pinned and raises ItemPinPropertyChanged. Tooltip text is
 * read from the file system when a row is built, but the thumbnail is loaded through reflection
 * only when a tooltip is about to show without an image.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Windows.Forms;

using DevComponents.DotNetBar;


namespace ScanMasterDesigner.Framework.RecentItemsManager
{
    public partial class RecentItemContainer : UserControl
    {
        /// <summary>
        /// _chartWidth is a character count handed to ChartButtonText as its length limit.
        /// _itemHeight and _tailMargin set the control height, and _margin is subtracted from the
        /// ribbon width for each row.
        /// </summary>
        private int _margin = 14, _chartWidth = 240, _itemHeight = 28, _tailMargin = 4;

        // A shortened path keeps its first segment, then "...", then the last segments that fit,
        // each after its separator: C:\...\Projects\Job.smd.
        private static readonly string ShortenedPathTemplate = "{0}" + Path.DirectorySeparatorChar + "...";
        /// <summary>
        /// Used when the final path segment alone is too long to fit, giving a result such as
        /// "...\VeryLongFileName.smd".
        /// </summary>
        private static readonly string LongFinalNamePathTemplate = "..." + Path.DirectorySeparatorChar + "{0}";
        /// <summary>
        /// Each loop step in ChartButtonText prepends "\segment" to the tail built so far, so
        /// segments accumulate from right to left.
        /// </summary>
        private static readonly string LongPathTemplate = Path.DirectorySeparatorChar + "{0}{1}";
        // Name, full path and size in bytes, one per line.
        private const string ToolTipTextTemplate = "{0}\n{1}\n{2} bytes";

        /// <summary>
        /// ClosePopup is raised after OpenItem on every name click that has a subscriber.
        /// </summary>
        public event EventHandler ClosePopup;

        public event EventHandler<RecentItemContainerEventArgs> OpenItem;

        public event EventHandler<RecentItemContainerEventArgs> ItemPinPropertyChanged;

        public RecentItemContainer(ICollection<RecentItem> recentItemList)
            : base()
        {
            InitializeComponent();

            AddRecentItems(recentItemList);

            // Example: 5 items give Max(5*28+4, 14*28+4) = Max(144, 396) = 396 pixels, while 20
            // items give 20*28+4 = 564. Short lists therefore still get room for 14 rows.
            Height = Math.Max(recentItemList.Count * _itemHeight + _tailMargin, 14 * _itemHeight + _tailMargin);
        }

        private void AddRecentItems(ICollection<RecentItem> recentItems)
        {
            try
            {
                foreach (RecentItem item in recentItems)
                {
                    AddRecentItem(item);
                }
            }
            catch (Exception ex)
            {
                Telemetry.InternalTrace(ex, this, recentItems);
                throw;
            }
        }

        /// <summary>
        /// Builds a horizontal container holding the name button (inside fileItem) and the pin
        /// button, then puts it at the top of itemsContainer. Both buttons keep the same RecentItem
        /// in Tag, so their handlers change and report that very instance.
        /// </summary>
        private void AddRecentItem(RecentItem recentItem)
        {
            try
            {
                ButtonItem fileNameDisplray = new ButtonItem();
                {
                    fileNameDisplray.CanCustomize = false;
                    // Paths longer than 240 characters are shortened for display. The tooltip
                    // still shows the full path.
                    fileNameDisplray.Text = ChartButtonText(recentItem.FileName, _chartWidth);
                    fileNameDisplray.Tag = recentItem;
                    fileNameDisplray.Click += FileNameDisplray_Click;

                    var tooltipInfo = new SuperTooltipInfo()
                    {
                        HeaderText = ProjectLiteralsTooltip,
                        FooterText = Literals.ToolTip_RecentItems_ClickToOpen,
                        CustomSize = new Size(800, 45),
                        BodyText = ChartToolTipText(recentItem.FileName)
                    };
                    // The body text is fixed here from the file's state at build time. BodyImage
                    // stays unset until sTooltip_BeforeTooltipDisplay fills it.
                    sTooltip.SetSuperTooltip(fileNameDisplray, tooltipInfo);
                }

                ButtonItem pinButton = new ButtonItem();
                {
                    pinButton.Image = ThumbnailImgs.Images["PinIcon"];
                    // AutoCheckOnClick lets a click toggle Checked, and PinButton_Click copies
                    // that state into the item. The starting state comes from recentItem.Pinned.
                    pinButton.AutoCheckOnClick = true;
                    pinButton.Checked = recentItem.Pinned;
                    pinButton.Tag = recentItem;
                    pinButton.Click += PinButton_Click;
                }

                ItemContainer fileItem = new ItemContainer();
                {
                    // With the designer ribbon width of 400, each row is at least 400 - 14 = 386
                    // pixels wide and 27 high.
                    fileItem.MinimumSize = new Size(ribbonBar.Width - _margin, 27);
                    fileItem.LayoutOrientation = eOrientation.Horizontal;
                    fileItem.CanCustomize = false;
                    int fileNameIndex = fileItem.SubItems.Add(fileNameDisplray);
                }

                ItemContainer togglePinItem = new ItemContainer();
                {
                    togglePinItem.CanCustomize = false;
                    togglePinItem.LayoutOrientation = eOrientation.Horizontal;
                    var recentItemPopupIndex = togglePinItem.SubItems.Add(fileItem);
                    var togglePinButtonIndex = togglePinItem.SubItems.Add(pinButton);
                }

                // Inserting at index 0 rather than appending reverses the input order on screen.
                itemsContainer.SubItems.Insert(0, togglePinItem);
            }
            catch (Exception ex)
            {
                Telemetry.InternalTrace(ex, this, recentItem);
                throw;
            }
        }

        /// <summary>
        /// Starting from a name button, walks up through fileItem to the row container and returns
        /// its second sub-item, which is the pin button. If the button is not nested that way, a
        /// cast yields null and the call throws.
        /// </summary>
        private static ButtonItem GetChartButtonInfoItem(ButtonItem chartButtonInfo)
        {
            try
            {
                var container1 = (chartButtonInfo.ContainerControl as ItemContainer).ContainerControl as ItemContainer;

                return container1.SubItems[1] as ButtonItem;
            }
            catch (Exception e)
            {
                Telemetry.InternalTrace(e, chartButtonInfo);
                throw;
            }
        }

        /// <summary>
        /// Example with limit 20 and "C:\Users\Me\Projects\Job.smd" (28 chars): the prefix is
        /// "C:\..." (6) and "Job.smd" (7) fits. When i=4, 6+0+7+1=14 ≤ 20, so the tail becomes
        /// "\Job.smd". When i=3, 6+8+8+1=23 &gt; 20, so the loop stops and the result is
        /// "C:\...\Job.smd". Paths at or under the limit are returned unchanged.
        /// </summary>
        internal static string ChartButtonText(string filename, int maxStringLenth)
        {
            string shorterFilePath = string.Empty;
            try
            {
                if (filename.Length > maxStringLenth)
                {
                    var split = filename.Split(new char[] { Path.DirectorySeparatorChar });
                    var elipsis = string.Format(CultureInfo.CurrentCulture, ShortenedPathTemplate, split[0]);

                    // When only the last segment is kept, it is not cut further, so the result can
                    // exceed the limit. A path with no separator always takes this branch, because
                    // the prefix is then the whole name plus "\...".
                    if (split[split.Length - 1].Length > (maxStringLenth - elipsis.Length))
                    {
                        return string.Format(CultureInfo.CurrentCulture, LongFinalNamePathTemplate, split[split.Length - 1]);
                    }

                    // The loop stops at the first segment that does not fit, even if a shorter one
                    // further left would. It never reaches split[0], which is already in the
                    // prefix.
                    for (var i = split.Length - 1; i >= 1; i -= 1)
                    {
                        if (elipsis.Length + shorterFilePath.Length + split[i].Length + 1 > maxStringLenth)
                            break;

                        shorterFilePath = string.Format(CultureInfo.CurrentCulture, LongPathTemplate, split[i], shorterFilePath);

                    }

                    return elipsis + shorterFilePath;
                }

                return filename;
            }
            catch (Exception e)
            {
                Telemetry.InternalTrace(e, filename, maxStringLenth, shorterFilePath);
                throw;
            }
        }

        /// <summary>
        /// Loads an assembly by file name from the folder of the executing assembly and finds a
        /// type in it by name. It then calls two static methods on that type through reflection:
        /// one builds a thumbnail at scale 1, and the other resizes it to width by height. It
        /// returns null when filename is empty or either call yields null. If the type is not
        /// found, type is null and InvokeMember throws, which is traced and rethrown.
        /// </summary>
        private static Bitmap FileNameDisplrayImage(string filename, int width, int height)
        {
            Type type = null;
            try
            {
                Bitmap originalImage = null;

                if (!string.IsNullOrEmpty(filename))
                {
                    string dllFolder = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location);
                    Assembly chartUiAssembly = Assembly.LoadFrom(Path.Combine(dllFolder, @"Delta.ScanMaster.InstrumentFramework.dll"));
                    type = chartUiAssembly.GetType(@"ScanMaster.DeviceGui.ChartUI");
                    originalImage = (Bitmap)type.InvokeMember(@"GetThumbnailForChart", BindingFlags.InvokeMethod, null, null, new object[] { filename, 1f }, CultureInfo.InvariantCulture);

                    /// Resize the image to desired size
                    if (originalImage != null)
                    {
                        var resizedImage = (Bitmap)type.InvokeMember(@"ResizeImage", BindingFlags.InvokeMethod, null, null, new object[] { originalImage, width, height }, CultureInfo.InvariantCulture);

                        // The full-size thumbnail is disposed once the resize call returns. The
                        // caller owns the resized bitmap that is returned.
                        originalImage.Dispose();
                        if (resizedImage != null)
                        {
                            return resizedImage;
                        }
                    }
                }

                return null;
            }
            catch (Exception e)
            {
                Telemetry.InternalTrace(e, filename, width, height, type);
                throw;
            }
        }

        private static string ProjectLiteralsTooltip { get { try { return Literals.ToolTip_RecentItems_ScanMasterProject; } catch (Exception erx) { Telemetry.InternalTrace(erx); throw; } } }

        /// <summary>
        /// A missing file gives the localized not-found message with the path filled in. An
        /// existing file gives, for example, "Job.smd\nC:\Data\Job.smd\n2048 bytes". The size is
        /// read once, so it does not update if the file changes later.
        /// </summary>
        private static string ChartToolTipText(string filename)
        {
            var tooltipText = string.Empty;
            string chartName = null;
            string chartPathShort = null;
            long chartSize = 0;
            try
            {
                if (!File.Exists(filename))
                {
                    tooltipText = string.Format(CultureInfo.CurrentCulture, Literals.ErrorMsg_RecentItems_FileDoesNotExist, filename);
                }
                else
                {
                    /// We are simply retrieving the information from the file system here
                    chartName = Path.GetFileName(filename);
                    chartPathShort = Path.GetFullPath(filename);
                    var fileInfo = new FileInfo(chartPathShort);
                    chartSize = fileInfo.Length;

                    tooltipText = string.Format(CultureInfo.CurrentCulture, ToolTipTextTemplate, chartName, chartPathShort, chartSize);
                }

                return tooltipText;
            }
            catch (Exception erx)
            {
                Telemetry.InternalTrace(erx, filename, tooltipText, chartName, chartPathShort, chartSize);
                throw;
            }
        }

        void FileNameDisplray_Click(object sender, EventArgs e)
        {
            RecentItem item = null;
            try
            {
                // The Tag holds the RecentItem set in AddRecentItem. A sender that is not a
                // ButtonItem throws, and the exception is traced and rethrown.
                item = (sender as ButtonItem).Tag as RecentItem;

                if (OpenItem != null)
                {
                    // OpenItem fires before ClosePopup, so handlers of the open request run while
                    // the popup is still shown.
                    OpenItem(this, new RecentItemContainerEventArgs(item));
                }

                if (ClosePopup != null)
                {
                    /// Close the recent items popup after an item has been clicked
                    ClosePopup(this, new EventArgs());
                }
            }
            catch (Exception erx)
            {
                Telemetry.InternalTrace(erx, this, sender, e, item);
                throw;
            }
        }

        void PinButton_Click(object sender, EventArgs e)
        {
            try
            {
                var pinButton = sender as ButtonItem;
                var item = pinButton.Tag as RecentItem;
                // This writes into the same RecentItem instance that came in through the
                // constructor's collection, so the caller's item changes directly.
                item.Pinned = pinButton.Checked;

                if (ItemPinPropertyChanged != null)
                {
                    ItemPinPropertyChanged(this, new RecentItemContainerEventArgs(item));
                }
            }
            catch (Exception e1)
            {
                Telemetry.InternalTrace(e1, this, sender, e);
                throw;
            }
        }

        /// <summary>
        /// Sets the tooltip colour and, if the info has no BodyImage yet, loads a 160 by 90
        /// thumbnail for the row's file. The file name comes from the hovered button's Tag, so the
        /// event source must be a button built by AddRecentItem.
        /// </summary>
        void sTooltip_BeforeTooltipDisplay(object sender, SuperTooltipEventArgs e)
        {
            string filename = null;
            try
            {
                filename = ((e.Source as ButtonItem).Tag as RecentItem).FileName;

                e.TooltipInfo.Color = eTooltipColor.Lemon;

                // Checking for an existing image avoids repeating the reflection load and resize
                // whenever BodyImage is already set.
                if (e.TooltipInfo.BodyImage == null)
                {
                    {
                        e.TooltipInfo.BodyImage = FileNameDisplrayImage(filename, 160, 90);
                    }
                }
            }
            catch (Exception erx)
            {
                Telemetry.InternalTrace(erx, this, sender, e, filename);
                throw;
            }
        }

        protected override void Dispose(bool disposing)
        {
            try
            {
                // Managed components are released only on an explicit Dispose, not during
                // finalization. base.Dispose runs in both cases.
                if (disposing && (components != null))
                {
                    components.Dispose();
                }

                base.Dispose(disposing);

            }
            catch (Exception erx)
            {
                Telemetry.InternalTrace(erx, this, disposing);
                throw;

            }
        }

        #region Component Designer generated code
        /// <summary>
        /// ThumbnailImgs is created with this container, so disposing components also disposes the
        /// image list.
        /// </summary>
        private System.ComponentModel.IContainer components;
        private DevComponents.DotNetBar.RibbonBar ribbonBar;
        private DevComponents.DotNetBar.ItemContainer itemsContainer;
        private System.Windows.Forms.ImageList ThumbnailImgs;
        private DevComponents.DotNetBar.SuperTooltip sTooltip;


        /// <summary>
        /// Creates the ribbon bar and the vertical itemsContainer that AddRecentItem inserts rows
        /// into. It also loads the image list whose "PinIcon" key the pin buttons use and hooks the
        /// tooltip's BeforeTooltipDisplay event. It must run before AddRecentItems, because the
        /// rows depend on these fields.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager componentResources = new System.ComponentModel.ComponentResourceManager(typeof(RecentItemContainer));
            this.ribbonBar = new DevComponents.DotNetBar.RibbonBar();
            this.itemsContainer = new DevComponents.DotNetBar.ItemContainer();
            this.ThumbnailImgs = new System.Windows.Forms.ImageList(this.components);
            this.sTooltip = new DevComponents.DotNetBar.SuperTooltip();
            this.SuspendLayout();
            // ribbonBar
            this.ribbonBar.AutoOverflowEnabled = false;
            this.ribbonBar.Dock = System.Windows.Forms.DockStyle.Fill;
            this.ribbonBar.Items.AddRange(new DevComponents.DotNetBar.BaseItem[] {
            this.itemsContainer});
            this.ribbonBar.LicenseKey = "YOUR-DOTNETBAR-LICENSE-KEY";
            this.ribbonBar.Location = new System.Drawing.Point(0, 0);
            this.ribbonBar.Name = "ribbonBar";
            this.ribbonBar.Size = new System.Drawing.Size(400, 500);
            this.ribbonBar.Style = DevComponents.DotNetBar.eDotNetBarStyle.Office2010;
            this.ribbonBar.TabIndex = 2;
            this.ribbonBar.Text = "ribbonBar";
            this.ribbonBar.TitleVisible = false;
            // itemsContainer
            this.itemsContainer.LayoutOrientation = DevComponents.DotNetBar.eOrientation.Vertical;
            this.itemsContainer.MinimumSize = new System.Drawing.Size(75, 500);
            this.itemsContainer.Name = "xb";
            // ThumbnailImgs
            this.ThumbnailImgs.ImageStream = ((System.Windows.Forms.ImageListStreamer)(componentResources.GetObject("ThumbnailImgs.ImageStream")));
            this.ThumbnailImgs.TransparentColor = System.Drawing.Color.Transparent;
            this.ThumbnailImgs.Images.SetKeyName(0, "PinIcon");
            // sTooltip
            this.sTooltip.LicenseKey = "YOUR-DOTNETBAR-LICENSE-KEY";
            this.sTooltip.PositionBelowControl = true;
            this.sTooltip.BeforeTooltipDisplay += new DevComponents.DotNetBar.SuperTooltipEventHandler(this.sTooltip_BeforeTooltipDisplay);
            // RecentItemContainer
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.ribbonBar);
            this.Name = "RecentItemContainer";
            this.Size = new System.Drawing.Size(400, 500);
            this.ResumeLayout(false);

        }
        #endregion
    }
}
