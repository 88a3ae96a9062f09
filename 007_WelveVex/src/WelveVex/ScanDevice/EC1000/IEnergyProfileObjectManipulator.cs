/*
 * Declares the contract for an object that edits an energy profile on a picture-box canvas, plus a
 * DialogState enum with open and save members. An implementer draws itself, reacts to mouse press,
 * move and release on the draw pad, and sets up a background from axis ranges and names. It also
 * fills a data grid and raises DataModified.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using DevComponents.DotNetBar;
using DevComponents.DotNetBar.Controls;

using System.Drawing.Design;
using System.Windows.Forms.Design;
using System.Drawing.Imaging;
using WelveVex.ScanDevice.Base;
using WelveVex.ScanDevice.ScanInterface;

namespace WelveVex.ScanDevice.EC1000
{
  internal enum DialogState
  {
    OpenDialog,
    SaveDialog
  }

  internal interface IEnergyProfileObjectManipulator
  {
    EnergyProfileEditMode EditMode { get; }

    void Draw(Graphics graphics, PictureBox pictureBoxCanvas);

    void DrawPadMouseDown(PictureBox pictureBoxCanvas, MouseEventArgs e, Point absoluteLocation);

    void DrawPadMouseMove(PictureBox pictureBoxCanvas, MouseEventArgs e);

    void DrawPadMouseUp(PictureBox pictureBoxCanvas, MouseEventArgs e);

    void SetBackground(PictureBox pictureBoxBackground, PictureBox pictureBoxCanvas, float minimumX, float maximumX, float minimumY, float maximumY, float unitLengthY, string axisXName, string axisYName);

    void FillDataGrid(DataGridViewX dataGridView);

    event EventHandler DataModified;

    PointF CurrentPoint { get; }

    /// <summary>
    /// Given the row and column of a failing grid cell, returns an object for that cell.
    /// </summary>
    object OnDataGridDataError(int rowIndex, int columnIndex);
  }
}
