/*
 * Declares shared types for canvas tools: a tool interface driven by mouse and key events, a
 * three-step tool state, a one-value mode enum and a callback delegate.
 */
namespace A
{
    internal enum SingleMode
    {
        Default
    }
    internal interface ICanvasTool
    {
        void SetDraw(WelveVex.Extension.Controls.Canvas.ICanvasDraw draw);
        void Attach(WelveVex.Extension.Controls.CanvasControl canvas);
        void MouseDown(OB args);
        void MouseMove(OB args);
        void MouseUp(OB args);
        void KeyDown(System.Windows.Forms.KeyEventArgs args);
        void Reset();
    }
    internal enum ToolState
    {
        First,
        Second,
        Third
    }
    /// <summary>
    /// Callback taking a raw pointer argument and an integer flag.
    /// </summary>
    internal delegate void TimerQueueCallback(System.IntPtr lpParameter, int TimerOrWaitFired);
}
