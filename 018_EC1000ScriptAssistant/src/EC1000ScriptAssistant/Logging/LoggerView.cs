using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Windows.Forms;

namespace EC1000ScriptAssistant.Logging
{
    partial class LoggerView : Form
    {
        ListViewVertualized lstView;
        bool userScrolled;
        IList<ListViewItem> itemCache = new List<ListViewItem>();
        ILoggerManagerServices loggerManagerServices;
        bool suspendUiEvents;
        int startIndex;
        Timer timer;       
        bool modifyingListViewInProgress;
        public List<string> ConnectedIPList { get; set; }       
        public int ConnectedPortNumber { get; set; }

        
        public event EventHandler OnLoggerClosed;

        public LoggerView(ILoggerManagerServices loggerManagerServices)
        {
            InitializeComponent();
            // The window cannot be resized below 480 by 480.
            this.MinimumSize = new System.Drawing.Size(480, 480);

            this.loggerManagerServices = loggerManagerServices;

            InitializeUiWithMessageFilters();

            lstView = new ListViewVertualized();
            /*
             * We create two columns here upfront. ID is the number of the log and shows at what number it's in the whole log list.
             * And message is the message we write when logging.
             */
            lstView.Columns.Add(LocalizingResources.LoggerView_Column_ID);
            lstView.Columns.Add(LocalizingResources.LoggerView_Column_Message);
            lstView.Columns[0].Width = 50;
            lstView.View = View.Details;
            lstView.Dock = DockStyle.Fill;

            lstView.UserScrolled += lstView_UserScrolled;
            this.pnlListView.Controls.Add(lstView);

            // VirtualListSize stays zero until the first timer tick, so both item handlers are
            // attached before any item is requested.
            lstView.VirtualMode = true;
            lstView.RetrieveVirtualItem += listView1_RetrieveVirtualItem;
            lstView.CacheVirtualItems += listView1_CacheVirtualItems;
            lstView.ColumnWidthChanging += lstView_ColumnWidthChanging;
            lstView.Resize += lstView_Resize;

            AdjustViewColumns(lstView);

            // This is a Windows Forms timer, so ticks run on the thread that owns this form, and
            // new logs appear within about 200 ms.
            timer = new Timer();
            timer.Interval = 200;
            timer.Tick += timer_Tick;
            timer.Start();
        }




        /// <summary>
        /// Invoke blocks the caller until the list is built; ConnectedIPList must be set first,
        /// because a null list throws in the foreach.
        /// </summary>
        public void InitializeUI()
        {
            if (this.InvokeRequired)
            {
                this.Invoke(new MethodInvoker(() => {
                    InitializeIpAddressTreeView();
                }));
            }
            else
            {
                InitializeIpAddressTreeView();
            }
        }

        /// <summary>
        /// BeginInvoke returns at once; the progress bar changes later on the form thread.
        /// </summary>
        public void ClientConnectionChanged(bool connected)
        {
            if (this.InvokeRequired)
            {
                this.BeginInvoke(new MethodInvoker(() =>
                {
                    UpdateProgressBarStyle(connected);
                }));
            }
            else
            {
                UpdateProgressBarStyle(connected);
            }
        }

        private void UpdateProgressBarStyle(bool connected)
        {
            progressBarIndicator.Style = connected ? ProgressBarStyle.Marquee : ProgressBarStyle.Blocks;
            // A speed of 0 stops the marquee when disconnected.
            progressBarIndicator.MarqueeAnimationSpeed = connected ? 15 : 0;
        }

        #region Filters handling
        /*
         * A click event to change the selected filter (the logs shown in the logger within the allowed frame)
         */
        void filterMenuItem_Click(object sender, EventArgs e)
        {
         
            // UpdateFilterUis sets node.Checked, which raises AfterCheck; the flag stops that from
            // toggling the filter a second time.
            if (!suspendUiEvents)
            {
                var sendingTsmi = sender as ToolStripDropDownItem;
                if (sendingTsmi != null)
                {
                    var filter = sendingTsmi.Tag as Filter;
                    // Tag must hold a Filter, otherwise this line throws.
                    filter.FilterOn = !filter.FilterOn;

                    suspendUiEvents = true;
                    UpdateFilterUis();
                    suspendUiEvents = false;
                }
            }
        }
        #endregion
        /*
         * OnLoggerClosed attaching post close the logger window
         */
        private void LoggerView_FormClosed(object sender, FormClosedEventArgs e)
        {
            // The timer is stopped first so no tick reaches the list after the window closes.
            timer.Stop();
            if (OnLoggerClosed != null)
            {
                OnLoggerClosed(this, EventArgs.Empty);
            }
        }
        /*
         * Save log button click event, this calls logger manager save operation.
         */
        private void saveToolStripMenuItem_Click(object sender, EventArgs e)
        {
            loggerManagerServices.SaveLog();
        }

        void listView1_RetrieveVirtualItem(object sender, RetrieveVirtualItemEventArgs e)
        {
            /*
             * The item is taken from the cache when the index lies within it, otherwise it is built from the selected logs.
             */

            if (itemCache != null && e.ItemIndex >= startIndex
                && e.ItemIndex < startIndex + itemCache.Count)
            {
                e.Item = itemCache[e.ItemIndex - startIndex];
            }
            else
            {
                // Each call filters a fresh copy of the log list, and Count and ElementAt each
                // walk it, so the cost grows with the total number of logs.
                var selectedlogs = loggerManagerServices.GetSelectedLogs();
                if (selectedlogs != null && selectedlogs.Count() > e.ItemIndex)
                {
                    Log log = selectedlogs.ElementAt(e.ItemIndex);
                    e.Item = new ListViewItem(new[] { log.ID.ToString(CultureInfo.InvariantCulture), log.Message });
                }
                else
                {
                    e.Item = null;
                }
            }
        }

        void listView1_CacheVirtualItems(object sender, CacheVirtualItemsEventArgs e)
        {
            /*
             * If the requested range is already in the cache, the cache is reused.
             */
            if (itemCache != null && e.StartIndex >= startIndex
                && e.EndIndex < startIndex + itemCache.Count)
            {
                return;
            }

            startIndex = e.StartIndex;
            // EndIndex is inclusive: StartIndex 10 and EndIndex 29 give 20 items.
            var length = e.EndIndex - e.StartIndex + 1; 
            
            itemCache = new List<ListViewItem>();
            var selectedlogs = loggerManagerServices.GetSelectedLogs();
            for (var i = 0; i < length; i++)
            {
                // If there are fewer logs than requested, the cache is shorter, and
                // RetrieveVirtualItem builds the missing rows itself.
                if (selectedlogs.Count() > e.StartIndex + i)
                {
                    Log log = selectedlogs.ElementAt(e.StartIndex + i);
                    itemCache.Add(new ListViewItem(new[] { log.ID.ToString(CultureInfo.InvariantCulture), log.Message }));
                }
            }
        }
        /*
         * Set user scroll to true for block the later reset of the list.
         */
        void lstView_UserScrolled(object sender, EventArgs e)
        {
            userScrolled = true;
            // Unchecking raises CheckedChanged, which sets userScrolled from the check box, so
            // both stay true.
            chkAutoScroll.Checked = false;
        }
        #region Filters handling

        private void trvFilters_AfterCheck(object sender, TreeViewEventArgs e)
        {
            if (!suspendUiEvents)
            {
                var node = e.Node;
                if (node != null)
                {
                    var filter = node.Tag as Filter;
                    // The filter is toggled rather than read from the node, which works because
                    // the node and the filter held the same state before the click.
                    filter.FilterOn = !filter.FilterOn;

                    suspendUiEvents = true;
                    UpdateFilterUis();
                    suspendUiEvents = false;
                }
            }
        } 

        #endregion

        private void lstView_ColumnWidthChanging(object sender, ColumnWidthChangingEventArgs e)
        {
            // Column widths are locked: every resize is cancelled and the current width is kept.
            e.NewWidth = lstView.Columns[e.ColumnIndex].Width;
            e.Cancel = true;
        }

        private void lstView_Resize(object sender, EventArgs e)
        {
            // The progress bar fills the panel width beside the auto-scroll box.
            progressBarIndicator.Width = this.pnlListView.Width - chkAutoScroll.Width;
            SetViewItemCount();
        }

        private void toolStripButtonAutoScroll_Click(object sender, EventArgs e)
        {
            /*
             * If autoscroll is checked, the newest item is kept in view at the end of the list.
             * If it is unchecked, the list stays where the user left it.
             */
            userScrolled = !chkAutoScroll.Checked;
        }

        void timer_Tick(object sender, EventArgs e)
        {
            /*
             * As we use virtual mode for our listview, the timer periodically updates the item count of the list.
             */
            SetViewItemCount();
        }

        /// <summary>
        /// Each filter gets a tree node and a menu item that share the same Filter object through
        /// Tag, so toggling either one changes both.
        /// </summary>
        private void InitializeUiWithMessageFilters()
        {
            trvFilters.Nodes.Clear();
            /*
             * Here we set correct check box status for the logging filters, these pick the way we get or don't get specific logs.
             */
            foreach (var messageFilter in loggerManagerServices.MessageFilters)
            {
                var treeNode = new TreeNode();
                treeNode.Text = messageFilter.FilterName;
                treeNode.Checked = messageFilter.FilterOn;
                treeNode.Tag = messageFilter;
                trvFilters.Nodes.Add(treeNode);

                var tsmi = new ToolStripMenuItem(messageFilter.FilterName);
                tsmi.Checked = messageFilter.FilterOn;
                tsmi.Tag = messageFilter;
                tsmi.Click +=filterMenuItem_Click;
                this.filterToolStripMenuItem.DropDownItems.Add(tsmi);
            }
        }

        /*
         * This update work as a filter checkbox state UI controller. Receives the boolean value for the checkbox state visible with the status of the logger filter.
         */
        private void UpdateFilterUis()
        {
            //Filter updating on menu strip
            foreach (var item in this.filterToolStripMenuItem.DropDownItems)
            {
                // Every drop-down item is expected to be a menu item tagged with a Filter; the
                // state is only set when it differs, to avoid extra events.
                var tsmi = item as ToolStripMenuItem;
                var filter = tsmi.Tag as Filter;
                if (tsmi.Checked != filter.FilterOn)
                {
                    tsmi.Checked = filter.FilterOn;
                }
            }

            //Filter updating on tree view
            foreach (var item in this.trvFilters.Nodes)
            {
                var node = item as TreeNode;
                var filter = node.Tag as Filter;
                if (node.Checked != filter.FilterOn)
                {
                    // Setting Checked raises AfterCheck; callers set suspendUiEvents so the filter
                    // is not toggled again.
                    node.Checked = filter.FilterOn;
                }
            }

            RefillLogList();
        }
        /*
         * Initializes the IP address list and fills it with the connected IPs and the port.
         */ 
        private void InitializeIpAddressTreeView()
        {
            trvIPList.Nodes.Clear();
            foreach (string connectedIP in ConnectedIPList)
            {
                var node = new TreeNode();
                node.Text = string.Format(CultureInfo.InvariantCulture, "{0} : {1}", connectedIP, ConnectedPortNumber.ToString(CultureInfo.InvariantCulture));
                trvIPList.Nodes.Add(node);
            }
        }
        /*
         * set the virtual item count, e.g. the bottom view end resets to bottom.
         */
        private void SetViewItemCount()
        {
            // While the window is minimized the count is not updated; the next tick after it is
            // restored catches up.
            if (this.WindowState != FormWindowState.Minimized)
            {
                // Guards against re-entry while the list is being changed.
                if (!modifyingListViewInProgress)
                {
                    modifyingListViewInProgress = true;
                    var selectedLogs = loggerManagerServices.GetSelectedLogs();
                    lstView.VirtualListSize = selectedLogs.Count();
                    if (!userScrolled && lstView.Items.Count > 0)
                    {
                        // In virtual mode Items.Count equals VirtualListSize, so this is the
                        // newest log.
                        int idx = lstView.Items.Count - 1;
                        lstView.EnsureVisible(idx);
                    }
                    modifyingListViewInProgress = false;
                }
            }

        }
        /*
         * Empty the item cache when we relist in new view e.g. when the filters change.
         */
        private void RefillLogList()
        {
            // Clearing the cache makes rows rebuild from the current filters instead of showing
            // rows from the old ones.
            itemCache.Clear();
            startIndex = 0;
            // If the list is empty, the next timer tick sets the count.
            if (lstView.Items.Count > 0)
            {
                SetViewItemCount();
            }
            lstView.Invalidate();
        }
        /*
         * We set the width of the columns based upon the view width, the column widths and the scrollbar width.
         */
        static void AdjustViewColumns(ListView view)
        {
            // Example: a width of 500, a scrollbar of 17 and FixedSingle leave 481; after the 50
            // px ID column, 431 remains for the message column.
            int totalWidth = view.Size.Width - SystemInformation.VerticalScrollBarWidth;
            switch (view.BorderStyle)
            {
                case BorderStyle.FixedSingle:
                    totalWidth -= 2;
                    break;
                case BorderStyle.Fixed3D:
                    totalWidth -= 4;
                    break;
            }

            for (var i = 0; i < view.Columns.Count; i++)
            {
                if (view.Columns[i].Width < totalWidth)
                {
                    totalWidth -= view.Columns[i].Width;
                    continue;
                }

                // A column wider than the remaining space is cut to fit, and the columns after it
                // get width 0.
                view.Columns[i].Width = totalWidth;
                for (var j = i + 1; j < view.Columns.Count; j++)
                {
                    view.Columns[j].Width = 0;
                }

                return;
            }
            // The last column takes the leftover space, so the columns together fill the view.
            view.Columns[view.Columns.Count - 1].Width += totalWidth;
        }
    }
}
