/*
 * Carries the data for a cell-selection event: a selection mode, row, column and cell indexes, an
 * ignore flag, and the list of selected cell indexes. The constructors that take a list copy it
 * element by element into a new List<int>. Copy fills this instance's list the same way from
 * another instance. Because of this, changing the caller's list later does not change this object.
 * The parameterless constructor leaves SelectedCellList null until Copy or the setter supplies
 * one.
 */
#region Using Directives



using System;

using System.Collections.Generic;




using ScanMaster.Data.Automation.Tiling;



#endregion



namespace ScanMaster.Automation.Tiling

{
    /// <summary>

    /// Cell selection data

    /// </summary>

    /// 

    public class CellSelctionData : EventArgs

    {

        #region Construction

        public CellSelctionData(bool selectionDataIgnore)
        {
            SelectionDataIgnore = selectionDataIgnore;

            // An auto-property is still null at this point in construction, so this always creates
            // an empty list.
            if (SelectedCellList == null)
                SelectedCellList = new List<int>();
        }

        /// <summary>
        /// selectedCellList must not be null, because its Count is read with no check.
        /// </summary>
        public CellSelctionData(CellSelectionMode selectionMode, int selectionRowIndex, int selectionColumnIndex, int selectionCellIndex, IList<int> selectedCellList)
        {

            SelectionMode = selectionMode;

            SelectionRowIndex = selectionRowIndex;

            SelectionColumnIndex = selectionColumnIndex;

            SelectionCellIndex = selectionCellIndex;



            if (SelectedCellList == null)

                SelectedCellList = new List<int>();



            // The list was just created, so this clears nothing here. It matches the same sequence
            // in Copy, where an existing list is reused.
            SelectedCellList.Clear();



            // Copying items one by one instead of keeping the reference stops edits to the
            // caller's list from reaching this event data.
            for (int i = 0; i < selectedCellList.Count; i++)

                SelectedCellList.Add(selectedCellList[i]);



        }



        /// <summary>

        /// Constructor

        /// </summary>

        /// 

        public CellSelctionData(CellSelectionMode selectionMode, int selectionRowIndex, int selectionColumnIndex, IList<int> selectedCellList)

        {

            // This overload leaves SelectionCellIndex at 0 and SelectionDataIgnore false.
            SelectionMode = selectionMode;

            SelectionRowIndex = selectionRowIndex;

            SelectionColumnIndex = selectionColumnIndex;



            if (SelectedCellList == null)

                SelectedCellList = new List<int>();



            SelectedCellList.Clear();



            for (int i = 0; i < selectedCellList.Count; i++)

                SelectedCellList.Add(selectedCellList[i]);

        }



        /// <summary>

        /// Constructor

        /// </summary>

        /// 

        public CellSelctionData(CellSelectionMode selectionMode)

        {

            // Only the mode is set. All indexes stay 0 and the list starts empty.
            SelectionMode = selectionMode;



            if (SelectedCellList == null)

                SelectedCellList = new List<int>();

        }



        /// <summary>

        /// Constructor

        /// </summary>

        /// 

        public CellSelctionData()

        {

        }

        #endregion



        #region Public properties

        /// <summary>

        /// CellSelectionMode

        /// </summary>

        /// 

        public CellSelectionMode SelectionMode { get; set; }



        /// <summary>

        /// Selection Row index

        /// </summary>

        /// 

        public int SelectionRowIndex { get; set; }



        /// <summary>

        /// Selection Column index

        /// </summary>

        /// 

        public int SelectionColumnIndex { get; set; }



        /// <summary>

        /// Selection Cell index

        /// </summary>

        /// 

        public int SelectionCellIndex { get; set; }



        /// <summary>
        /// Set only through the first constructor, Copy, or this setter. Every other constructor
        /// leaves it false.
        /// </summary>
        public bool SelectionDataIgnore { get; set; }



        /// <summary>

        /// Selected cell list

        /// </summary>

        /// 

        public IList<int> SelectedCellList { get; set; }

        #endregion



        #region Public methods

        /// <summary>

        /// Copy

        /// </summary>

        /// 

        public void Copy(CellSelctionData source)

        {

            // source and source.SelectedCellList must be non-null. Both are dereferenced with no
            // check.
            SelectionMode = source.SelectionMode;

            SelectionRowIndex = source.SelectionRowIndex;

            SelectionColumnIndex = source.SelectionColumnIndex;

            SelectionCellIndex = source.SelectionCellIndex;

            SelectionDataIgnore = source.SelectionDataIgnore;



            // An existing list is reused rather than replaced. If it was assigned from outside
            // through the setter, Clear and Add change that shared list.
            if (SelectedCellList == null)

                SelectedCellList = new List<int>();



            SelectedCellList.Clear();



            for (int i = 0; i < source.SelectedCellList.Count; i++)

                SelectedCellList.Add(source.SelectedCellList[i]);
        }

        #endregion

    }

}
