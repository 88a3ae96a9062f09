/*
 * Collects the parameters for copying shapes around a center: item count, angle between items,
 * total angle, center, and a base point taken from nine positions on the shapes' bounding box.
 * Callers must run Initialize with the shapes before reading the properties, because it fills
 * _boundingBox, which GetBasePoint reads. Edits to the count, angle or total boxes run
 * CalculateAngleNumberOfShapesInCircle, which derives whichever of the three the selected mode
 * disables from the other two. Edits to the center and changes of mode or base point refresh the
 * read-only angle and distance from the center to the base point.
 */
using Ixtador.Framework.Shapes;
using Ixtador.Framework.Util;
using Ixtador.Forms;
using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace Ixtador.Forms.Cad.Dialog
{
  public partial class PolarArrayCreatingDialog : Form
  {
    /// <summary>
    /// Bounds of the shapes given to Initialize; null until then.
    /// </summary>
    IxtadorRectangle _boundingBox;

    public PolarArrayCreatingDialog()
    {
      InitializeComponent();
    }

    /// <summary>
    /// Angel between two objects
    /// </summary>
    public float AngleBetweenItems => AngleTextBox.Value;

    /// <summary>
    /// Number of objects
    /// </summary>
    public int NumberOfItems => (int)_NTextBox.Value;

    /// <summary>
    /// X value of center
    /// </summary>
    public float CenterX => XTextBox.Value;

    /// <summary>
    /// Y value of center
    /// </summary>
    public float CenterY => YTextBox.Value;

    /// <summary>
    /// X value of base point
    /// </summary>
    public float BasePointX => GetBasePoint().X;

    /// <summary>
    /// Y value of base point
    /// </summary>
    public float BasePointY => GetBasePoint().Y;

    /// <summary>
    /// Rotate each item
    /// </summary>
    public bool RotateEachItem => _RotateEachItemCheckBox.Checked;

    /// <summary>
    /// Remove source element
    /// </summary>
    public bool RemoveSource => _RemoveSourceCheckBox.Checked;

    /// <summary>
    /// Gets the base point of bounding box
    /// </summary>
    private IxtadorPoint GetBasePoint()
    {
      // The horizontal position comes from RightTop.X or LeftBottom.X, and the vertical from
      // LeftBottom.Y or RightTop.Y, as each branch below shows.
      IxtadorPoint result = null;
      if (BasePointRightBottomRadioButton.Checked)
      {
        result = new IxtadorPoint(_boundingBox.RightTop.X, _boundingBox.LeftBottom.Y);
      }
      else if (BasePointCenterBottomRadioButton.Checked)
      {
        result = new IxtadorPoint(_boundingBox.Center.X, _boundingBox.LeftBottom.Y);
      }
      else if (BasePointLeftBottomRadioButton.Checked)
      {
        result = new IxtadorPoint(_boundingBox.LeftBottom.X, _boundingBox.LeftBottom.Y);
      }
      else if (BasePointRightCenterRadioButton.Checked)
      {
        result = new IxtadorPoint(_boundingBox.RightTop.X, _boundingBox.Center.Y);
      }
      else if (BasePointCenterCenterRadioButton.Checked)
      {
        result = _boundingBox.Center;
      }
      else if (BasePointLeftCenterRadioButton.Checked)
      {
        result = new IxtadorPoint(_boundingBox.LeftBottom.X, _boundingBox.Center.Y);
      }
      else if (BasePointRightTopRadioButton.Checked)
      {
        result = new IxtadorPoint(_boundingBox.RightTop.X, _boundingBox.RightTop.Y);
      }
      else if (BasePointCenterTopRadioButton.Checked)
      {
        result = new IxtadorPoint(_boundingBox.Center.X, _boundingBox.RightTop.Y);
      }
      else if (BasePointLeftTopRadioButton.Checked)
      {
        result = new IxtadorPoint(_boundingBox.LeftBottom.X, _boundingBox.RightTop.Y);
      }
      else
      {
        // Falls back to the box center when no position is checked.
        result = _boundingBox.Center;
      }
      return result;
    }

    /// <summary>
    /// Calculates the angle and number of shapes in the circle
    /// </summary>
    private void CalculateAngleNumberOfShapesInCircle()
    {
      // With the designer defaults of 4 items and 360, this mode sets the angle to 360 / 4 = 90.
      if (RadioButtonUseScale.Checked)
      {
        if (NumericTextBox.ValidateTextBoxes(_NTextBox, ScaleTextBox))
        {
          AngleTextBox.Value = ScaleTextBox.Value / _NTextBox.Value;
        }
      }
      else if (RadioButtonUseAngle.Checked)
      {
        if (NumericTextBox.ValidateTextBoxes(AngleTextBox, ScaleTextBox))
        {
          // The cast truncates, so 360 / 100 gives 3 items.
          _NTextBox.Value = (int)(ScaleTextBox.Value / AngleTextBox.Value);
        }
      }
      else if (RadioButtonUseDistance.Checked)
      {
        if (NumericTextBox.ValidateTextBoxes(AngleTextBox, _NTextBox))
        {
          // For example 4 items at 45 give a total of 180.
          ScaleTextBox.Value = AngleTextBox.Value * _NTextBox.Value;
        }
      }
    }
    /// <summary>
    /// Also wired to the nine base point buttons, so it runs for them too; it enables the two
    /// inputs of the selected mode and disables the derived one, but only recomputes the base point
    /// values.
    /// </summary>
    private void AngleOrNRadioButton_CheckedChanged(object sender, EventArgs e)
    {
      if (RadioButtonUseScale.Checked)
      {
        AngleTextBox.Enabled = false;
        _NTextBox.Enabled = true;
        ScaleTextBox.Enabled = true;
      }
      else if (RadioButtonUseAngle.Checked)
      {
        AngleTextBox.Enabled = true;
        _NTextBox.Enabled = false;
        ScaleTextBox.Enabled = true;
      }
      else if (RadioButtonUseDistance.Checked)
      {
        AngleTextBox.Enabled = true;
        _NTextBox.Enabled = true;
        ScaleTextBox.Enabled = false;
      }
      CalculateBasePointAngle();
    }

    private void CalculateBasePointAngle()
    {
      IxtadorPoint basePoint = GetBasePoint();
      IxtadorPoint center = new IxtadorPoint(XTextBox.Value, YTextBox.Value);
      // AngleBetween's radian result is converted to degrees, so π/2 shows as 90.
      AngleTextBox2.Value = ((float)IxtadorPoint.AngleBetween(center, basePoint) * 180 / (float)Math.PI);
      DistanceTextBox.Value = IxtadorPoint.GetDistance(center, basePoint);
    }

    private void BasePointRadioButton_ControlAdded(object sender, ControlEventArgs e)
    {

    }

    private void OKButton_Click(object sender, EventArgs e)
    {
      if (NumericTextBox.ValidateTextBoxes(_NTextBox, AngleTextBox, ScaleTextBox, XTextBox, YTextBox))
      {
        // The OK button already sets OK on click; this handler confirms or overrides that choice.
        DialogResult = DialogResult.OK;
      }
      else
      {
        // None keeps the dialog open so invalid entries can be corrected.
        DialogResult = DialogResult.None;
      }
    }

    private void ScaleTextBox_TextChanged(object sender, EventArgs e)
    {
      CalculateAngleNumberOfShapesInCircle();
    }

    private void XTextBox_TextChanged(object sender, EventArgs e)
    {
      CalculateBasePointAngle();
    }

    /// <summary>
    /// Narrows the designer's ±float.MaxValue limits: at least 1 and at most 1000 items, and angles
    /// within ±360.
    /// </summary>
    private void Init()
    {
      _NTextBox.Minimum = 1;
      _NTextBox.Maximum = 1000;
      AngleTextBox.Minimum = -360;
      AngleTextBox.Maximum = 360;
      ScaleTextBox.Minimum = -360;
      ScaleTextBox.Maximum = 360;
      AngleTextBox2.Minimum = -360;
      AngleTextBox2.Maximum = 360;
    }

    public void Initialize(IList<IxtadorShape> shapeList)
    {
      Init();
      // A fresh rectangle is filled by ShapeUtil.Boundary, then its center becomes the default
      // array center.
      _boundingBox = new IxtadorRectangle();
      ShapeUtil.Boundary(shapeList, _boundingBox);
      XTextBox.Value = _boundingBox.Center.X;
      YTextBox.Value = _boundingBox.Center.Y;

      // Run last so the base point angle and distance use both the new box and the new center.
      CalculateBasePointAngle();
    }
  }
}
