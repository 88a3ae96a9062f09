namespace ScanMaster.Data.Automation.Database.Controls
{
    using System;
    using System.Collections.ObjectModel;
    using System.ComponentModel;
    using System.Drawing;
    using System.Windows.Forms;
    using DevComponents.DotNetBar;

    /// <summary>
    /// A list of tables available in database connection.
    /// </summary>
    internal class DatabaseConnectionTableDataControl :
        UserControl
    {
        /// <summary>
        /// The list of table data controls.
        /// </summary>
        private Collection<TableData> tableDataList;

        /// <summary>
        /// Determines whether to allow table selection.
        /// </summary>
        private bool allowSelect;

        /// <summary>
        /// Determines whether to allow selecting multiple tables.
        /// </summary>
        private bool allowMultiSelect;

        /// <summary>
        /// Occurs when a table is selected by the user with this 
        /// <see cref="DatabaseConnectionTableDataControl"/>.
        /// </summary>
        private EventHandler selectedTableHandler;

        /// <summary>
        /// Occurs when a table is enabled for selection by the user with
        /// this <see cref="DatabaseConnectionTableDataControl"/>.
        /// </summary>
        private EventHandler enabledTableHandler;

        /// <summary>
        /// The components of this control.
        /// </summary>
        private IContainer components;

        /// <summary>
        /// The panel holding the table items.
        /// </summary>
        private ItemPanel itemPanel;

        /// <summary>
        /// Initializes a new instance of the
        /// <see cref="DatabaseConnectionTableDataControl"/> class.
        /// </summary>
        public DatabaseConnectionTableDataControl()
        {
            this.allowSelect = true;
            this.allowMultiSelect = true;

            this.InitializeComponent();
        }

        /// <summary>
        /// Occurs when a table is selected by the user.
        /// </summary>
        public event EventHandler SelectedTable
        {
            add
            {
                this.selectedTableHandler += value;
            }

            remove
            {
                this.selectedTableHandler -= value;
            }
        }

        /// <summary>
        /// Occurs when a table is enabled for selection.
        /// </summary>
        public event EventHandler EnabledTable
        {
            add
            {
                this.enabledTableHandler += value;
            }

            remove
            {
                this.enabledTableHandler -= value;
            }
        }

        /// <summary>
        /// Gets the selected table.
        /// </summary>
        internal TableData SelectedTableData
        {
            get
            {
                // The first selected item wins; null is returned when the panel is empty or
                // nothing is selected. Every child is assumed to be a table control.
                foreach (Control controlEntry in this.itemPanel.Controls)
                {
                    DatabaseConnectionTableControl datac =
                        controlEntry as DatabaseConnectionTableControl;
                    if (datac.IsSelected)
                    {
                        return datac.Data;
                    }
                }

                return null;
            }
        }

        /// <summary>
        /// Sets a value indicating whether to allow selecting 
        /// tables with this <see cref="DatabaseConnectionTableDataControl"/>.
        /// </summary>
        public bool AllowSelect
        {
            set
            {
                // These flags are copied to items only when they are created, so they must be set
                // before SetData to take effect.
                this.allowSelect = value;
            }
        }

        /// <summary>
        /// Sets a value indicating whether to allow selecting 
        /// multiple tables.
        /// </summary>
        public bool AllowMultiSelect
        {
            set
            {
                this.allowMultiSelect = value;
            }
        }

        /// <summary>
        /// Sets the tableData.
        /// </summary>
        /// <param name="tableData">The tableData to set.</param>
        internal void SetData(Collection<TableData> tableData)
        {
            // The list is kept by reference, not copied, and CreateItems adds to the panel without
            // removing earlier items.
            this.tableDataList = tableData;
            this.CreateItems();

            if (this.itemPanel.Controls.Count > 0)
            {
                DatabaseConnectionTableControl control =
                    this.itemPanel.Controls[0] as DatabaseConnectionTableControl;
                // The first item is selected and its notification raised so that listeners see an
                // initial selection as soon as data is set.
                control.IsSelected = true;
                control.NotifyTableIsSelected();
            }
        }

        /// <summary>
        /// Creates a new <see cref="DatabaseConnectionTableControl"/> to this
        /// <see cref="DatabaseConnectionTableDataControl"/>.
        /// </summary>
        /// <param name="tableData">The data to be used with the new
        /// <see cref="DatabaseConnectionTableControl"/>.</param>
        /// <param name="x">The x coordinate of the new
        /// <see cref="DatabaseConnectionTableControl"/>.</param>
        /// <param name="y">The y coordinate of the new
        /// <see cref="DatabaseConnectionTableControl"/>.</param>
        private void CreateNewItem(TableData tableData, int x, int y)
        {
            DatabaseConnectionTableControl control = null;

            control = new DatabaseConnectionTableControl();
            control.SelectedTable += this.OnSelectedTable;
            control.DisabledTable += this.OnDisabledTable;
            control.EnabledTable += this.OnEnabledTable;
            control.AllowSelect = this.allowSelect;
            control.AllowMultiSelect = this.allowMultiSelect;

            control.Data = tableData;
            control.Location = new Point(x, y);
            this.itemPanel.Controls.Add(control);
        }

        /// <summary>
        /// Creates items from <see cref="DatabaseConnectionTableDataControl.tableDataList"/>.
        /// </summary>
        private void CreateItems()
        {
            int verticalMargin;
            int itemWidth;
            int i;

            verticalMargin = 10;

            // A throwaway instance is built only to read the default item width used for spacing.
            DatabaseConnectionTableControl bsc =
                new DatabaseConnectionTableControl();
            itemWidth = bsc.Width;

            for (i = 0; i < this.tableDataList.Count; i += 1)
            {
                // Item i is placed at x = i × (width + 10) + 10 with y fixed at 10; with a width
                // of 100 the third item sits at x = 230. The panel's vertical layout may override
                // these positions.
                this.CreateNewItem(
                    this.tableDataList[i],
                    (i * (itemWidth + verticalMargin))
                    + verticalMargin,
                    verticalMargin);
            }
        }

        /// <summary>
        /// Called when a table is enabled.
        /// </summary>
        /// <param name="sender">Object that sent this event.</param>
        /// <param name="e">Event args.</param>
        private void OnEnabledTable(object sender, EventArgs e)
        {
            if (this.enabledTableHandler != null)
            {
                // The event is raised with this control as the sender, not the item, so handlers
                // must use SelectedTableData to find which table changed.
                this.enabledTableHandler(this, new EventArgs());
            }
        }

        /// <summary>
        /// Called when a table is selected.
        /// </summary>
        /// <param name="sender">Object that sent this event.</param>
        /// <param name="e">Event args.</param>
        private void OnSelectedTable(object sender, EventArgs e)
        {
            DatabaseConnectionTableControl newControl =
                sender as DatabaseConnectionTableControl;

            // Unselect every item except for the selected item.
            foreach (Control controlEntry in this.itemPanel.Controls)
            {
                DatabaseConnectionTableControl control =
                    controlEntry as DatabaseConnectionTableControl;
                // Clearing every other item keeps a single selection among the items, whatever the
                // multi-select setting.
                if (control != newControl)
                {
                    control.IsSelected = false;
                }
            }

            if (this.selectedTableHandler != null)
            {
                this.selectedTableHandler(this, new EventArgs());
            }
        }

        /// <summary>
        /// Called when a table is disabled.
        /// </summary>
        /// <param name="sender">Object that sent this event.</param>
        /// <param name="e">Event args.</param>
        private void OnDisabledTable(object sender, EventArgs e)
        {
            DatabaseConnectionTableControl changedControl =
                sender as DatabaseConnectionTableControl;
            // The sender's state is saved because the loop below disables everything else, and the
            // sender is restored to it afterwards.
            bool originalState = changedControl.Disabled;

            // Change every item except for the sender.
            foreach (Control controlEntry in this.itemPanel.Controls)
            {
                DatabaseConnectionTableControl control =
                    controlEntry as DatabaseConnectionTableControl;
                if (control != changedControl)
                {
                    control.Disabled = true;
                }
            }

            // Restore the state of the sender.
            changedControl.Disabled = originalState;

            // Disabling also raises the enabled-table event, so listeners of EnabledTable are told
            // of both kinds of change.
            if (this.enabledTableHandler != null)
            {
                this.enabledTableHandler(this, new EventArgs());
            }
        }

        /// <summary>
        /// Releases the resources used by the Control.
        /// </summary>
        /// <param name="disposing">Set to true to release both managed and
        /// unmanaged resources; false to release only unmanaged
        /// resources.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (this.components != null)
                {
                    this.components.Dispose();
                }
            }

            base.Dispose(disposing);
        }

        /// <summary>
        /// Initializes the component.
        /// </summary>
        private void InitializeComponent()
        {
            this.itemPanel = new ItemPanel();
            this.SuspendLayout();

            // itemPanel
            this.itemPanel.AutoScroll = true;
            this.itemPanel.BackgroundStyle.BackColor = Color.White;
            this.itemPanel.BackgroundStyle.BorderBottom =
                eStyleBorderType.Solid;
            this.itemPanel.BackgroundStyle.BorderBottomWidth = 1;
            this.itemPanel.BackgroundStyle.BorderColor =
                Color.FromArgb(
                    ((int)(((byte)(59)))),
                    ((int)(((byte)(97)))),
                    ((int)(((byte)(156)))));
            this.itemPanel.BackgroundStyle.BorderLeft =
                eStyleBorderType.Solid;
            this.itemPanel.BackgroundStyle.BorderLeftWidth = 1;
            this.itemPanel.BackgroundStyle.BorderRight =
                eStyleBorderType.Solid;
            this.itemPanel.BackgroundStyle.BorderRightWidth = 1;
            this.itemPanel.BackgroundStyle.BorderTop =
                eStyleBorderType.Solid;
            this.itemPanel.BackgroundStyle.BorderTopWidth = 1;
            this.itemPanel.BackgroundStyle.PaddingBottom = 2;
            this.itemPanel.BackgroundStyle.PaddingLeft = 2;
            this.itemPanel.BackgroundStyle.PaddingRight = 2;
            this.itemPanel.BackgroundStyle.PaddingTop = 2;
            this.itemPanel.Dock = DockStyle.Fill;
            this.itemPanel.LayoutOrientation = eOrientation.Vertical;
            this.itemPanel.LicenseKey = "F962CEC7-CD8F-4911-A9E9-CAD86A150834";
            this.itemPanel.Location = new Point(0, 0);
            this.itemPanel.Name = "itemPanel";
            this.itemPanel.Size = new Size(150, 150);
            this.itemPanel.TabIndex = 0;
            this.itemPanel.Text = "itemPanel";

            // DatabaseConnectionTableDataControl
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.Controls.Add(this.itemPanel);
            this.Name = "DatabaseConnectionTableDataControl";
            this.Size = new Size(150, 150);
            this.ResumeLayout(false);
        }
    }
}
