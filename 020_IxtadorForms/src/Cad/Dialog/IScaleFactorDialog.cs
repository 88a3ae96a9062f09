/*
 * Defines a modal scaling dialog that is initialized with the selection's width and height and
 * whether the aspect ratio is always kept. The host reads ScaleX and ScaleY back, while two change
 * events and the reference-position and bounding-box start properties describe the anchor
 * location.
 */
using System;
using Ixtador.Framework.Shapes;
using System.Windows.Forms;

namespace Ixtador.Forms.Cad.Dialog
{
    public interface IScaleFactorDialog : ICanvasDialog
    {
        event EventHandler ScaleFactorChanged;
        event EventHandler ReferanceLocationChanged;
        float ScaleY { get; }
        float ScaleX { get; }
        bool ShowReferanceLocation { set; }
        ReferencePositionStyle ReferencePositionPositionType { get; set; }
        float BoundingBoxStartLocationX { get; set; }
        float BoundingBoxStartLocationY { get; set; }
        DialogResult ShowFormModal();
        void CloseForm();
        void Initialize(IActionReceiver actReceiver, float width, float height, bool alwaysMaintainAspectRatio);
    }
}
