using System;
using System.Drawing;
using System.Windows.Forms;
using DevComponents.DotNetBar.Controls;
using DevComponents.DotNetBar;

using WelveVex.ScanDevice.ScanInterface;


namespace WelveVex.ScanDevice.EC1000
{
    /// <summary>Enumeration of user Mouse actions</summary>
    enum MouseAction
    {
        /// <summary>No action</summary>
        NONE,
        /// <summary>Left button pressed</summary>
        LEFT_BUTTON_DOWN,
        /// <summary>Right button pressed</summary>
        RIGHT_BUTTON_DOWN,
        /// <summary>Left button depress</summary>
        LEFT_BUTTON_UP,
        /// <summary>Left button depress after dragging</summary>
        LEFT_BUTTON_DRAG,
        /// <summary>Mouse dragging</summary>
        MOUSE_MOVE,
        /// <summary>
        /// The members after MOUSE_MOVE have no explicit values and take consecutive numbers, so
        /// inserting a new member earlier in the list renumbers them.
        /// </summary>
        RIGHT_BUTTON_UP,
        RIGHT_BUTTON_DRAG,
        DOUBLE_CLICK,
        MOUSE_WHEEL,
    };

    /// <summary>Enumeration of user Mouse wheel movement</summary>
    enum MouseWheelMovement
    {
        /// <summary>
        /// The signs match the direction of the wheel delta, so a value can be multiplied straight
        /// into a step.
        /// </summary>
        UP = 1,
        DOWN = -1,
    };
    /// <summary>Enumeration of user selection in ED-CHANNEL selection box</summary>
    enum FingerChannel
    {
        LEFT,
        RIGHT,
    };

    /// <summary>
    /// State of a profile node during a drag, moving from SELECTED through DRAGGING to RELEASED.
    /// </summary>
    enum NodeDragState
    {
        NONE = 0,
        SELECTED = 1,
        DRAGGING = 2,
        RELEASED = 3,
    };

    /// <summary>
    /// NONE = 0 means the point lies in no zone. LOW, MEDIUM and HIGH follow in increasing order.
    /// </summary>
    enum ProfileZone
    {
        NONE = 0,
        LOW = 1,
        MEDIUM = 2,
        HIGH = 3,
    };

    /// <summary>Interface class for Energy Profile UI</summary>
    internal interface IEnergyProfileEditorUI
    {
        /// <summary>
        /// Energy profile UI edit mode
        /// </summary>
        EnergyProfileEditMode Mode { get; }
        /// <summary>A graphic event to notify parent window that it
        /// should repaint given registered PictureBox</summary>
        event System.EventHandler RepaintNeeded;
        /// <summary>
        /// Repaint the graph
        /// </summary>
        void Repaint(Graphics _gDC, PictureBox _pictureBox);
        /// <summary>
        /// Mouse drag processing method. Intended to run on MouseMove event of
        /// registered Picture Box control.
        /// </summary>
        void MouseDrag(PictureBox _pictureBox, MouseEventArgs e, Point MousePosition);
        /// <summary>
        /// Mouse left-botton down processing method. Intended to run on MouseDown
        /// event of registered Picture Box control.
        /// </summary>
        void MouseLeftDown(PictureBox _pictureBox, MouseEventArgs e);
        /// <summary>
        /// Mouse left-botton up processing method. Intended to run on MouseUp event
        /// of registered Picture Box control.
        /// </summary>
        void MouseLeftUp(PictureBox _pictureBox, MouseEventArgs e);
        /// <summary>
        /// Range control dialog processing method.
        /// </summary>
        void ControlRangeDialog(PictureBox _pictureBoxBarGraph, PictureBox _pictureBoxContigField,
         float _volLeft, float _volRight,
        float _volRangeLeft, float _volRangeRight, float _volImagePosition,
        string _volFeedbackText, string _volLevelText);
        /// <summary>
        /// Populate a datagrid with timeout info
        /// </summary>
        void PopulateEnergyTimeoutGrid(DataGridViewX _gridTimeout);
        /// <summary>
        /// Get the current ED profile 
        /// </summary>
        PointF EnergyProfile { get; }
        /// <summary>
        /// Get the overlapped array starting from origin x,y
        /// </summary>
        object GetOverlappedArray(int x, int y);
    }

    /// <summary>
    /// Implemented by a window that owns a bar-graph energy profile. AcceptDataGridChanges can be
    /// switched off so that grid edits are not applied while the grid is being refilled.
    /// </summary>
    internal interface IBarGraphEnergyProfileHost
    {
        BarGraphEnergyProfile BarEnergyProfile { get; }
        bool AcceptDataGridChanges { get; set; }
    }

}
