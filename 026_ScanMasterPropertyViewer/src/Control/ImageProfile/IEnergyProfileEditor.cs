/*
 * Contract for an editor of an ImageEnergyProfile that lives in WinForms picture boxes and a
 * DotNetBar grid. Callers forward mouse events to it, ask it to paint, and exchange its data as
 * int arrays, point lists, grid cells or a whole profile. The implementer keeps the profile, edit
 * mode, texts, selected point and modified flag.
 */
using DevComponents.DotNetBar.Controls;
using Ixtador.Framework.Shapes;
using ScanMaster.Data.Shapes;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace ScanMaster.PropertyViewer.Control.ImageProfile
{
    internal interface IEnergyProfileEditor
    {
        ImageEnergyProfile EnergyProfile { get; }
        EnergyProfileEditMode EditMode { get; }
        string PrimaryText { get; set; }
        int[] GetValues();
        void SetValues(int[] values);
        string SecondaryText { get; set; }
        void DrawProfile(Graphics graphics, PictureBox pictureBox);
        /// <summary>
        /// Only mouse-down is given a separate location besides the event arguments; move and up
        /// receive the arguments alone.
        /// </summary>
        void OnMouseDown(PictureBox pictureBox, MouseEventArgs e, Point location);
        void OnMouseMove(PictureBox pictureBox, MouseEventArgs e);
        void OnMouseUp(PictureBox pictureBox, MouseEventArgs e);
        void Initialize(PictureBox profilePictureBox, PictureBox previewPictureBox, int[] values, float first, float second, float third, float fourth, float fifth, string primaryText, string secondaryText);
        IEnergyProfileEditor CopyFrom(IEnergyProfileEditor source);
        void FillGrid(DataGridViewX grid, bool readOnly);
        PointF SelectedPoint { get; }
        void OnCellValueChanged(DataGridViewCellEventArgs e);
        object GetCellValue(int rowIndex, int columnIndex);
        /// <summary>
        /// Settable, so callers outside the editor can clear or raise the flag.
        /// </summary>
        bool IsModified { get; set; }
        void SetPoints(List<IxtadorPoint> points);
        void LoadProfile(ImageEnergyProfile profile);
    }
}
