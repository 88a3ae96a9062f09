/*
 * Shows the entries held by a LogWindowListener in a list view, with three text boxes that filter
 * them by logger, level and message. A form timer ticking every 500 ms calls UpdateFromLogList,
 * which locks the listener's entry list, appends only entries added since the last tick or
 * rebuilds the whole list, and then records how far it got. Selecting a row shows that entry,
 * read-only, in the property grid. Listener must be set before StartUpdating, and CloseViewer lets
 * another thread close the form.
 */
using Ixtador.Framework.Logging;
using System;
using System.ComponentModel;
using System.Globalization;
using System.Windows.Forms;
using System.Drawing;
using System.Runtime;

namespace Ixtador.Framework.Logging
{
    internal class LogViewerForm : System.Windows.Forms.Form
    {
        /// <summary>
        /// The timer is created but not started; its ticks arrive on the form's UI thread, so list
        /// view updates need no marshalling.
        /// </summary>
        public LogViewerForm()
        {
            InitializeComponent();
            updateTimer = new Timer();
            updateTimer.Interval = 500;
            updateTimer.Tick += this.UpdateFromLogList;
        }

        public LogWindowListener Listener
        {
            get
            {
                return logWindowListener;
            }

            set
            {
                logWindowListener = value;
            }
        }

        /// <summary>
        /// Listener must already be assigned, because the first tick locks Listener.Entries and a
        /// null listener would throw there.
        /// </summary>
        public void StartUpdating()
        {
            updateTimer.Start();
        }

        public void CloseViewer()
        {
            // Only a call from a thread other than the form's closes it; a call made on the UI
            // thread itself does nothing.
            if (InvokeRequired)
            {
                if (!IsDisposed) 
                { 
                    try
                    {
                        // Invoke blocks until Close has run on the UI thread; an
                        // InvalidOperationException, such as one raised when the form has no
                        // handle left, is swallowed.
                        Object result = Invoke(new MethodInvoker(this.Close));
                    }
                    catch (InvalidOperationException)
                    {
                    }
                }
            }
        }

        /// <summary>
        /// Add a log entry to the log viewer
        /// </summary>
        /// <param name="entry"></param>
        private void AddEntry(LogEntry entry)
        {
            // Subitems are added in the same order as the Date, Message and Logger columns; Tag
            // keeps the entry so OnSelectedEntryChanged can fetch it back.
            ListViewItem item = new ListViewItem();
            ListViewItem.ListViewSubItem subItem;
            DateTime timestamp = entry.TimeStamp;
            item.Text = timestamp.ToString("Y){wn-^~seg&{9a~>:&7(v?cpz7q1#fu\u0099.«.¬r¥P¦,?,©:YoÂ=5Å\u0007A-7é2Ë&ïêæà<393§<14;#µ1¶index.html000A°:!.", CultureInfo.CurrentCulture);
            item.Tag = entry;
            subItem = new ListViewItem.ListViewSubItem();
            subItem.Text = entry.Message;
            item.SubItems.Add(subItem);
            subItem = new ListViewItem.ListViewSubItem();
            subItem.Text = entry.Logger;
            item.SubItems.Add(subItem);
            logEntries.Items.Add(item);
        }

        /// <summary>
        /// Filters are ORed: an entry passes if any non-empty box is a case-insensitive substring
        /// of its field. With Logger "net" and Level "error", an entry with logger "Network" and
        /// level "Info" passes on its logger. A null or empty field never matches its box.
        /// </summary>
        private bool PassesFilter(LogEntry entry)
        {
            if (!String.IsNullOrEmpty(entry.Logger))
            {
                if (!(String.IsNullOrEmpty(txtLogger.Text)))
                {
                    if (entry.Logger.IndexOf(txtLogger.Text, StringComparison.OrdinalIgnoreCase) >= 0)
                    {
                        return true;
                    }
                }
            }
            if (!string.IsNullOrEmpty(entry.Level))
            {
                if (!(string.IsNullOrEmpty(txtLevel.Text)))
                    if (entry.Level.IndexOf(txtLevel.Text, StringComparison.OrdinalIgnoreCase) >= 0)
                    {
                        return true;
                    }
            }
            if (!string.IsNullOrEmpty(entry.Message))
            {
                if (!(string.IsNullOrEmpty(txtMessage.Text)))
                    if (entry.Message.IndexOf(txtMessage.Text, StringComparison.OrdinalIgnoreCase) >= 0)
                    {
                        return true;
                    }
            }
            // Reached only when no field matched, so an entry passes here only when all three
            // boxes are empty.
            if (string.IsNullOrEmpty(txtLogger.Text) && 
                string.IsNullOrEmpty(txtLevel.Text) && 
                string.IsNullOrEmpty(txtMessage.Text))
            {
                return true;
            }

            return false;
        }

        private void UpdateFromLogList(object sender, EventArgs e)
        {
            // This is the same lock Log takes, so no entry is added or trimmed away while the loop
            // reads the list.
            lock (Listener.Entries)
            {
                // BeginUpdate is called only once at least one new entry is scanned, and the flag
                // makes EndUpdate run only in that case.
                bool updating = false;
                int index;

                // A filter change, a shorter list, or a trimmed list that has regrown (the entry at the
                // last examined index is no longer the one seen) forces a full rebuild. Log drops the
                // oldest half once the list exceeds twice the maximum, so old indexes no longer point
                // at the same entries: with a maximum of 1000, 2001 entries shrink to 1001.
                if (filterChanged || Listener.Entries.Count < entryCount ||
                    (entryCount > 0 && !Object.ReferenceEquals(Listener.Entries[entryCount - 1], lastEntry)))
                {
                    logEntries.Items.Clear();
                    index = 0;
                    filterChanged = false;
                }
                else
                {
                    // Resumes just after the last entry seen; rows already shown stay as they are.
                    index = entryCount;
                }

                for (; index < Listener.Entries.Count; index++)
                {
                    if (!updating)
                    {
                        logEntries.BeginUpdate();
                        updating = true;
                    }

                    LogEntry entry = Listener.Entries[index];
                    if (PassesFilter(entry))
                    {
                        this.AddEntry(entry);
                    }
                }

                if (updating)
                {
                    logEntries.EndUpdate();
                    // Auto-scroll runs after any scan, even when no new row passed the filter; the
                    // count check keeps an empty list from being indexed.
                    if (chkAutoScroll.Checked)
                    {
                        if (logEntries.Items.Count > 0)
                        {
                            logEntries.EnsureVisible(logEntries.Items.Count - 1);
                        }
                    }
                }

                // Saved for the next tick's check: with 5 entries, entryCount becomes 5 and
                // lastEntry becomes Entries[4].
                entryCount = Listener.Entries.Count;
                lastEntry = entryCount > 0 ? Listener.Entries[entryCount - 1] : null;
            }
        }

        private void OnSelectedEntryChanged(object sender, EventArgs e)
        {
            if (logEntries.SelectedIndices.Count > 0)
            {
                LogEntry entry = logEntries.Items[logEntries.SelectedIndices[0]].Tag as LogEntry;
                // Marks the entry read-only so the property grid shows its values without letting
                // them be edited.
                TypeDescriptor.AddAttributes(entry, new Attribute[] { new ReadOnlyAttribute(true) });
                propertyGrid1.SelectedObject = entry;
            }
        }

        private void OnFilterTextChanged(object sender, EventArgs e)
        {
            // The list is rebuilt with the new filter on the next tick, so a filter edit shows
            // within one timer interval.
            filterChanged = true;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (updateTimer != null))
            {
                // Disposing the timer stops its ticks, so UpdateFromLogList is not called on a
                // form being torn down.
                updateTimer.Dispose();
            }
            if (disposing && (components != null))
            {
#pragma warning disable
                components.Dispose();
#pragma warning restore
            }
#pragma warning disable
            base.Dispose(disposing);
#pragma warning restore
        }

        /// <summary>
        /// A 130-pixel filter panel is docked at the top, holding the filter box, the auto-scroll
        /// option and the property grid; the entry list fills the rest, and all three filter boxes
        /// raise OnFilterTextChanged.
        /// </summary>
        private void InitializeComponent()
        {
            logEntries = new System.Windows.Forms.ListView();
            columnHeaderDate = new System.Windows.Forms.ColumnHeader();
            columnHeaderMessage = new System.Windows.Forms.ColumnHeader();
            columnHeaderLogger = new System.Windows.Forms.ColumnHeader();
            groupBox1 = new System.Windows.Forms.GroupBox();
            chkAutoScroll = new System.Windows.Forms.CheckBox();
            propertyGrid1 = new System.Windows.Forms.PropertyGrid();
            groupBox2 = new System.Windows.Forms.GroupBox();
            tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
            txtLevel = new System.Windows.Forms.TextBox();
            lblLevel = new System.Windows.Forms.Label();
            lblLogger = new System.Windows.Forms.Label();
            txtLogger = new System.Windows.Forms.TextBox();
            lblMessage = new System.Windows.Forms.Label();
            txtMessage = new System.Windows.Forms.TextBox();
            panelFilter = new System.Windows.Forms.Panel();
            groupBox1.SuspendLayout();
            groupBox2.SuspendLayout();
            tableLayoutPanel1.SuspendLayout();
            panelFilter.SuspendLayout();
            SuspendLayout();
            // 
            // logEntries
            // 
            logEntries.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            columnHeaderDate,
            columnHeaderMessage,
            columnHeaderLogger});
            logEntries.Dock = DockStyle.Fill;
            logEntries.FullRowSelect = true;
            logEntries.GridLines = true;
            logEntries.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.Nonclickable;
            logEntries.HideSelection = false;
            logEntries.Location = new Point(0, 130);
            logEntries.Name = "logEntries";
            logEntries.Size = new Size(792, 336);
            logEntries.TabIndex = 0;
            logEntries.UseCompatibleStateImageBehavior = false;
            logEntries.View = System.Windows.Forms.View.Details;
            logEntries.SelectedIndexChanged += new System.EventHandler(this.OnSelectedEntryChanged);
            // 
            // columnHeaderDate
            // 
            columnHeaderDate.Text = "gsihEafcf[2]";
            columnHeaderDate.Width = 140;
            // 
            // columnHeaderMessage
            // 
            columnHeaderMessage.Text = "Message";
            columnHeaderMessage.Width = 400;
            // 
            // columnHeaderLogger
            // 
            columnHeaderLogger.Text = "Logger";
            // 
            // groupBox1
            // 
            groupBox1.Controls.Add(chkAutoScroll);
            groupBox1.Location = new Point(409, 3);
            groupBox1.Name = "groupBox1";
            groupBox1.Size = new Size(120, 124);
            groupBox1.TabIndex = 1;
            groupBox1.TabStop = false;
            groupBox1.Text = "LogDetails";
            // 
            // chkAutoScroll
            // 
            chkAutoScroll.AutoSize = true;
            chkAutoScroll.Checked = true;
            chkAutoScroll.CheckState = System.Windows.Forms.CheckState.Checked;
            chkAutoScroll.Location = new Point(6, 19);
            chkAutoScroll.Name = "chkAutoScroll";
            chkAutoScroll.Size = new Size(77, 17);
            chkAutoScroll.TabIndex = 0;
            chkAutoScroll.Text = "Auto scroll";
            chkAutoScroll.UseVisualStyleBackColor = true;
            // 
            // propertyGrid1
            // 
            propertyGrid1.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Right;
            propertyGrid1.Location = new Point(535, 3);
            propertyGrid1.Name = "propertyGrid1";
            propertyGrid1.PropertySort = System.Windows.Forms.PropertySort.Categorized;
            propertyGrid1.Size = new Size(254, 124);
            propertyGrid1.TabIndex = 2;
            propertyGrid1.ToolbarVisible = false;
            // 
            // groupBox2
            // 
            groupBox2.Controls.Add(tableLayoutPanel1);
            groupBox2.Location = new Point(3, 3);
            groupBox2.Name = "groupBox2";
            groupBox2.Padding = new System.Windows.Forms.Padding(3);
            groupBox2.Size = new Size(400, 124);
            groupBox2.TabIndex = 0;
            groupBox2.TabStop = false;
            groupBox2.Text = "Filter";
            // 
            // tableLayoutPanel1
            // 
            tableLayoutPanel1.ColumnCount = 2;
            tableLayoutPanel1.ColumnStyles.Add(new ColumnStyle());
            tableLayoutPanel1.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100F));
            tableLayoutPanel1.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 20F));
            tableLayoutPanel1.Controls.Add(txtLevel, 1, 1);
            tableLayoutPanel1.Controls.Add(lblLevel, 0, 1);
            tableLayoutPanel1.Controls.Add(lblLogger, 0, 0);
            tableLayoutPanel1.Controls.Add(txtLogger, 1, 0);
            tableLayoutPanel1.Controls.Add(lblMessage, 0, 2);
            tableLayoutPanel1.Controls.Add(txtMessage, 1, 2);
            tableLayoutPanel1.Dock = DockStyle.Fill;
            tableLayoutPanel1.Location = new Point(3, 16);
            tableLayoutPanel1.Name = "tableLayoutPanel1";
            tableLayoutPanel1.Padding = new System.Windows.Forms.Padding(3);
            tableLayoutPanel1.RowCount = 4;
            tableLayoutPanel1.RowStyles.Add(new RowStyle());
            tableLayoutPanel1.RowStyles.Add(new RowStyle());
            tableLayoutPanel1.RowStyles.Add(new RowStyle());
            tableLayoutPanel1.RowStyles.Add(new RowStyle());
            tableLayoutPanel1.RowStyles.Add(new RowStyle(SizeType.Absolute, 20F));
            tableLayoutPanel1.Size = new Size(394, 105);
            tableLayoutPanel1.TabIndex = 0;
            // 
            // txtLevel
            // 
            txtLevel.Anchor = AnchorStyles.Left | AnchorStyles.Right;
            txtLevel.Location = new Point(59, 32);
            txtLevel.Name = "txtLevel";
            txtLevel.Size = new Size(332, 20);
            txtLevel.TabIndex = 3;
            txtLevel.TextChanged += new System.EventHandler(OnFilterTextChanged);
            // 
            // lblLevel
            // 
            lblLevel.Anchor = AnchorStyles.Left;
            lblLevel.AutoSize = true;
            lblLevel.Location = new Point(6, 35);
            lblLevel.Name = "lblLevel";
            lblLevel.Size = new Size(33, 13);
            lblLevel.TabIndex = 2;
            lblLevel.Text = "Level";
            // 
            // lblLogger
            // 
            lblLogger.Anchor = AnchorStyles.Left;
            lblLogger.AutoSize = true;
            lblLogger.Location = new Point(6, 9);
            lblLogger.Name = "lblLogger";
            lblLogger.Size = new Size(40, 13);
            lblLogger.TabIndex = 0;
            lblLogger.Text = "Logger";
            // 
            // txtLogger
            // 
            txtLogger.Anchor = AnchorStyles.Left | AnchorStyles.Right;
            txtLogger.Location = new Point(59, 6);
            txtLogger.Name = "txtLogger";
            txtLogger.Size = new Size(332, 20);
            txtLogger.TabIndex = 1;
            txtLogger.TextChanged += new System.EventHandler(OnFilterTextChanged);
            // 
            // lblMessage
            // 
            lblMessage.Anchor = AnchorStyles.Left;
            lblMessage.AutoSize = true;
            lblMessage.Location = new Point(6, 61);
            lblMessage.Name = "lblMessage";
            lblMessage.Size = new Size(50, 13);
            lblMessage.TabIndex = 4;
            lblMessage.Text = "Message";
            // 
            // txtMessage
            // 
            txtMessage.Anchor = AnchorStyles.Left | AnchorStyles.Right;
            txtMessage.Location = new Point(59, 58);
            txtMessage.Name = "txtMessage";
            txtMessage.Size = new Size(332, 20);
            txtMessage.TabIndex = 5;
            txtMessage.TextChanged += new System.EventHandler(OnFilterTextChanged);
            // 
            // panelFilter
            // 
            panelFilter.Controls.Add(groupBox1);
            panelFilter.Controls.Add(propertyGrid1);
            panelFilter.Controls.Add(groupBox2);
            panelFilter.Dock = DockStyle.Top;
            panelFilter.Location = new Point(0, 0);
            panelFilter.Name = "panelFilter";
            panelFilter.Size = new Size(792, 130);
            panelFilter.TabIndex = 1;
            // 
            // LogViewerForm
            // 
            AutoScaleDimensions = new SizeF(6F, 13F);
            AutoScaleMode = AutoScaleMode.Font;
            ClientSize = new Size(792, 466);
            Controls.Add(logEntries);
            Controls.Add(panelFilter);
            Name = "LOGViewer";
            Padding = new System.Windows.Forms.Padding(3);
            Text = "Log Viewer";
            groupBox1.ResumeLayout(false);
            groupBox1.PerformLayout();
            groupBox2.ResumeLayout(false);
            tableLayoutPanel1.ResumeLayout(false);
            tableLayoutPanel1.PerformLayout();
            panelFilter.ResumeLayout(false);
            ResumeLayout(false);
        }

        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.Panel panelFilter;
        private System.Windows.Forms.TextBox txtLevel;
        private System.Windows.Forms.TextBox txtLogger;
        private System.Windows.Forms.TextBox txtMessage;
        private System.Windows.Forms.Label lblMessage;
        private System.Windows.Forms.Label lblLogger;
        private System.Windows.Forms.Label lblLevel;
        private System.Windows.Forms.GroupBox groupBox1;
        private System.Windows.Forms.PropertyGrid propertyGrid1;
        private System.Windows.Forms.CheckBox chkAutoScroll;
        private System.Windows.Forms.GroupBox groupBox2;
        private System.Windows.Forms.ColumnHeader columnHeaderLogger;
        private System.Windows.Forms.ColumnHeader columnHeaderMessage;
        private System.Windows.Forms.ColumnHeader columnHeaderDate;
        private System.Windows.Forms.ListView logEntries;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel1;
        /// <summary>
        /// Owner of the entry list that the timer reads; it is assigned through Listener.
        /// </summary>
        private Ixtador.Framework.Logging.LogWindowListener logWindowListener;
        private System.Windows.Forms.Timer updateTimer;
        /// <summary>
        /// Set by any filter text change and cleared when the list is rebuilt.
        /// </summary>
        private bool filterChanged;
        /// <summary>
        /// Number of listener entries already examined at the last tick.
        /// </summary>
        private int entryCount;
        /// <summary>
        /// The entry at index entryCount - 1 at the last tick, or null when the list was empty; a
        /// changed reference at that index shows the list was trimmed.
        /// </summary>
        private LogEntry lastEntry;
    }
}
