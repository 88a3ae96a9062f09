using Ixtador.Forms.Cad.TextEditor;

namespace Ixtador.Forms.Editors
{
    /// <summary>
    /// The control that shows a <see cref="TextEditorEngine"/>: its view (offsets, zoom, visible
    /// area), its unit conversions, and the notifications the engine sends it.
    /// </summary>
    internal interface ITextEditorHost
    {
        void Redraw();

        /// <summary>Layout units per view unit (ToView divides by it).</summary>
        float Zoom { get; }

        /// <summary>The view's zoom factor, handed back to UpdateOrigin.</summary>
        float Scale { get; }

        void UpdateOrigin(float zoomFactor, float left, float top);

        float OffsetX { get; }

        float OffsetY { get; }

        float ViewLeft { get; }

        float ViewTop { get; }

        float ViewBottom { get; }

        float ViewRight { get; }

        void SetContentBounds(float left, float top, float width, float height);

        void EnsureVisible(float x1, float y1, float x2, float y2);

        void OnCursorSettingChanged(CursorSetting setting);

        void OnVariableDetected(VariableSetting setting);

        /// <summary>A width in pixels in view units.</summary>
        float GetLineStart(int pixels);

        float UnitsToPixels(float units);

        float UnitScale { get; }

        /// <summary>Pixels per inch.</summary>
        float PixelScale { get; }
    }
}
