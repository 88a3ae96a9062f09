/*
 * Holds the running state of one drill read: position, offsets, a tool list, the current tool and
 * a few mode values. When Status is Unlocked, the position and offset setters replace the stored
 * value; in any other lock state they add the new value to it, which makes coordinates relative.
 * Setting CoordinateStatus recomputes UserUnit through SetUnit. Values start at zero, Unlocked,
 * Unselected, Open and a unit of 100.
 */
using System.Collections.Generic;
using App.Fonts;

namespace Ixtador.Conversion.Files.Readers.DrillFile
{
    /// <summary>
    /// HANSドリルファイル読込部でのみ使用するステータス情報
    /// </summary>
    public class HansDrillStatusInfo
    {
        private LockState m_status;

        private SelectionState m_coordinateStatus;

        private ClosureState m_writeStatus;

        private float m_userUnit;

        private ToolInformation m_toolstatus;

        private float m_offset_x;

        private float m_offset_y;

        private float m_currentX;

        private float m_currentY;

        private SideKind m_eMillimeterUse;

        /// <summary>
        /// ツール情報リスト
        /// </summary>
        private List<ToolInformation> m_daperlist;
        

        /// <summary>
        /// コンストラクタ
        /// </summary>
        public HansDrillStatusInfo()
        {
            this.m_status = LockState.Unlocked;
            this.m_coordinateStatus = SelectionState.Unselected;
            this.m_writeStatus = ClosureState.Open;
            // 100 is also the value SetUnit restores whenever the coordinate status is Unselected.
            this.m_userUnit = 100;
            this.m_offset_x = 0;
            this.m_offset_y = 0;
            this.m_eMillimeterUse = SideKind.Left;
            this.m_currentX = 0;
            this.m_currentY = 0;

            // Starts empty; HansDrillFileReader adds tools as T codes arrive and looks them up by
            // name ignoring case.
            this.m_daperlist = new List<ToolInformation>();
        }
        
        internal LockState Status
        {
            get { return m_status; }
            set { m_status = value; }
        }

        internal SelectionState CoordinateStatus
        {
            get { return m_coordinateStatus; }
            set
            {
                m_coordinateStatus = value;
                // Every assignment recomputes UserUnit, even when the value does not change, so
                // repeated assignments of a selected state keep scaling it.
                this.SetUnit();
            }
        }

        internal ClosureState WriteStatus
        {
            get { return m_writeStatus; }
            set { m_writeStatus = value; }
        }

        internal float UserUnit
        {
            get { return m_userUnit; }
            set { m_userUnit = value; }
        }

        internal float OffsetX
        {
            get { return m_offset_x; }
            set
            {
                // With a locked status values accumulate: setting 5 and then 3 gives 8 instead of
                // 3.
                if (this.Status == LockState.Unlocked)
                {
                    m_offset_x = value;
                }
                else
                {
                    m_offset_x = m_offset_x + value;
                }
            }
        }

        internal float OffsetY
        {
            get { return m_offset_y; }
            set
            {
                if (this.Status == LockState.Unlocked)
                {
                    m_offset_y = value;
                }
                else
                {
                    m_offset_y = m_offset_y + value;
                }
            }
        }

        internal float PositionX
        {
            get { return m_currentX; }
            set
            {
                // Same rule as for the offsets: Unlocked replaces the value, and any other state
                // adds to it, so 100 followed by 50 gives 150 when locked.
                if (this.Status == LockState.Unlocked)
                {
                    m_currentX = value;
                }
                else
                {
                    m_currentX = m_currentX + value;
                }
            }
        }

        internal float PositionY
        {
            get { return m_currentY; }
            set
            {
                if (this.Status == LockState.Unlocked)
                {
                    m_currentY = value;
                }
                else
                {
                    m_currentY = m_currentY + value;
                }
            }
        }

        internal ToolInformation ToolStatus
        {
            get { return m_toolstatus; }
            set { m_toolstatus = value; }
        }

        internal List<ToolInformation> ListOfTool
        {
            get { return m_daperlist; }
            set { m_daperlist = value; }
        }

        /// <summary>
        /// ユーザ単位系を設定する
        /// </summary>
        private void SetUnit()
        {
            // Unselected resets the unit to 100; any other state multiplies the current unit by
            // 25.4 and truncates, so 100 becomes 2540, and a second call gives 64516 because the
            // result compounds.
            if (m_coordinateStatus == SelectionState.Unselected)
            {
                m_userUnit = 100;
            }
            else
            {
                m_userUnit = (int)(m_userUnit * 25.4);
            }
        }
    }
}
