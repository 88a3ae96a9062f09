/*
 * Draws a coral dashed rectangle around the tiling cell selected in a cell-editing view model, on
 * the bottom drawing layer. CalculateCellRectangle computes the rectangle only when
 * UpdateCellRectangle is called, and the result is cached in cellRectangle, which both
 * DrawOnBottom and the CellRectangle property read. Until the first update the cache is null. A
 * rectangular grid gives the cell's bounds from its boundary positions, while a mosaic grid gives
 * the bounding box of the matching half-edge face. Only DrawOnBottom produces output.
 */
#pragma warning disable
using System;
using System.Data.OleDb;
using System.Data.SQLite;
using System.Data.SqlClient;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Drawing.Imaging;
using Newtonsoft.Json;


using ScanMaster.Data;
using ScanMaster.Data.Shapes;
using ScanMaster.Data.Automation;
using ScanMaster.Data.Util;


using Ixtador.Framework;
using Ixtador.Framework.Shapes;
using Ixtador.Framework.Algorithms;
using Ixtador.Forms;
using Ixtador.Forms.Cad;
using Ixtador.Forms.Cad.CustomShape;
using Ixtador.Sectioning;

using ScanMaster;
using ScanMaster.Automation;
using ScanMaster.Automation.Tiling;
using ScanMaster.Project;


using RALVELIO;
using System.Xml.Serialization;
using ScanMasterDesigner.Framework;
using ScanMaster.Common;
using System.Windows.Threading;
using Ixtador.Framework.UndoRedo;
using ScanMaster.Data.Automation.Tiling;
using A;

#pragma warning restore
namespace A
{
  internal class TilingCellOutlineShape : ICustomShape
  {
    public TilingCellOutlineShape(TilingCellEditingVM dlk)
    {
      tilingCellView = dlk;
    }

    /// <summary>
    /// Returns the value cached by the last UpdateCellRectangle; nothing is recomputed here.
    /// </summary>
    public IxtadorRectangle CellRectangle
    {
      get
      {
        try
        {
          return cellRectangle;
        }
        catch (Exception ex)
        {
          QPK.A(ex, new object[]
          {
                    this
          });
          throw;
        }
      }
    }

    /// <summary>
    /// Returns null when dlk, its selected cell or that cell's document is null, or when the grid
    /// is neither rectangular nor mosaic. Both casts are taken from the same grid object, and the
    /// rectangular case is tested first.
    /// </summary>
    private static IxtadorRectangle CalculateCellRectangle(TilingCellEditingVM dlk)
    {
      IxtadorRectangle result;
      IxtadorRectangle ixtadorRectangle = null;
      RectangularCellTilingGrid rectangularCellTilingGrid = null;
      MosaicCellTilingGrid mosaicCellTilingGrid = null;
      int columnIndex = 0;
      int nextColumnIndex = 0;
      int rowIndex = 0;
      int nextRowIndex = 0;
      float left = 0f;
      float right = 0f;
      float bottom = 0f;
      float top = 0f;
      int faceIndex = 0;
      try
      {
        if (dlk != null)
        {
          if (dlk.SelectedCellData != null)
          {
            if (dlk.SelectedCellData.Document != null)
            {
              rectangularCellTilingGrid = dlk.TilingAutomationObjectVM.TilingAutomationObject.TilingGrid as RectangularCellTilingGrid;
              mosaicCellTilingGrid = dlk.TilingAutomationObjectVM.TilingAutomationObject.TilingGrid as MosaicCellTilingGrid;
              if (rectangularCellTilingGrid != null)
              {
                rowIndex = dlk.SelectedCellData.RowIndex;
                columnIndex = dlk.SelectedCellData.ColumnIndex;
                nextColumnIndex = columnIndex + 1;
                nextRowIndex = rowIndex + 1;
                // XPositions and YPositions hold cell boundaries, so column c spans entries c and
                // c+1. For example, with XPositions {0, 10, 25} and column 1, left is 10 and right
                // is 25. Each list must have one entry more than the cells along its axis, or the
                // c+1 read fails.
                left = rectangularCellTilingGrid.XPositions[columnIndex];
                right = rectangularCellTilingGrid.XPositions[nextColumnIndex];
                bottom = rectangularCellTilingGrid.YPositions[rowIndex];
                top = rectangularCellTilingGrid.YPositions[nextRowIndex];
                ixtadorRectangle = new IxtadorRectangle();
                ixtadorRectangle.LowerLeftPoint = new IxtadorPoint(left, bottom);
                ixtadorRectangle.UpperRightPoint = new IxtadorPoint(right, top);
              }
              else if (mosaicCellTilingGrid != null)
              {
                // The cell index is shifted by a fixed ROK offset to pick the face in FaceList.
                // The cell's rectangle is that face's bounding box, so for a non-rectangular face
                // it covers more than the face itself.
                faceIndex = dlk.SelectedCellData.CellIndex + ROK.A(147938);
                ixtadorRectangle = HalfEdgeTools.GetBoundingRectangle(mosaicCellTilingGrid.HalfEdgeStructure.FaceList[faceIndex]);
              }
            }
          }
        }
        result = ixtadorRectangle;
      }
      catch (Exception ex)
      {
        QPK.A(ex, new object[]
        {
                    dlk,
                    ixtadorRectangle,
                    rectangularCellTilingGrid,
                    mosaicCellTilingGrid,
                    columnIndex,
                    nextColumnIndex,
                    rowIndex,
                    nextRowIndex,
                    left,
                    right,
                    bottom,
                    top,
                    faceIndex
        });
        throw;
      }
      return result;
    }

    /// <summary>
    /// Recomputes the cached rectangle behind the same null guards. When a guard fails, the
    /// previous rectangle is kept rather than cleared. Drawing never recomputes, so this must run
    /// after the selected cell or grid changes.
    /// </summary>
    public void UpdateCellRectangle()
    {
      try
      {
        if (tilingCellView != null)
        {
          if (tilingCellView.SelectedCellData != null)
          {
            if (tilingCellView.SelectedCellData.Document != null)
            {
              cellRectangle = CalculateCellRectangle(tilingCellView);
            }
          }
        }
      }
      catch (Exception ex)
      {
        QPK.A(ex, new object[]
        {
                    this
        });
        throw;
      }
    }

    public void DrawOnBottom(IShapeDraw graphics)
    {
      try
      {
        // Draws nothing without a selected cell that has a document. Otherwise it uses the cached
        // rectangle as it stands, which may belong to an earlier selection if UpdateCellRectangle
        // was not called since.
        if (tilingCellView != null && tilingCellView.SelectedCellData != null)
        {
          if (tilingCellView.SelectedCellData.Document != null)
          {
            // The colour is converted from System.Drawing.Color.Coral. Dash mode is switched off
            // right after the rectangle, so other drawing on the same graphics stays solid.
            graphics.SetDrawingColor(IxtadorColor.GetIxtadorColor(System.Drawing.Color.Coral));
            graphics.EnableDashMode();
            graphics.DrawRectangle(cellRectangle);
            graphics.DisableDashMode();
          }
        }
      }
      catch (Exception ex)
      {
        QPK.D(ex, new object[]
        {
                    this,
                    graphics
        });
        throw;
      }
    }

    public void DrawOnTopOfActions(IShapeDraw graphics)
    {
      try
      {
      }
      catch (Exception ex)
      {
        QPK.D(ex, new object[]
        {
                    this,
                    graphics
        });
        throw;
      }
    }

    public void DrawOnTopOfAxis(IShapeDraw graphics)
    {
      try
      {
      }
      catch (Exception ex)
      {
        QPK.D(ex, new object[]
        {
                    this,
                    graphics
        });
        throw;
      }
    }

    public void DrawOnTopOfGrid(IShapeDraw graphics)
    {
      try
      {
      }
      catch (Exception ex)
      {
        QPK.D(ex, new object[]
        {
                    this,
                    graphics
        });
        throw;
      }
    }

    public void DrawOnTopOfShapes(IShapeDraw graphics)
    {
      try
      {
      }
      catch (Exception ex)
      {
        QPK.D(ex, new object[]
        {
                    this,
                    graphics
        });
        throw;
      }
    }

    public void DrawOnTopOfSnapping(IShapeDraw graphics)
    {
      try
      {
      }
      catch (Exception ex)
      {
        QPK.D(ex, new object[]
        {
                    this,
                    graphics
        });
        throw;
      }
    }

    public Ixtador.Forms.Cad.IAction GetEditingAction()
    {
      Ixtador.Forms.Cad.IAction result;
      try
      {
        result = null;
      }
      catch (Exception ex)
      {
        QPK.A(ex, new object[]
        {
                    this
        });
        throw;
      }
      return result;
    }

    public void Initialize(IActionReceiver actReceiver)
    {
      try
      {
        actionReceiver = actReceiver;
      }
      catch (Exception ex)
      {
        QPK.D(ex, new object[]
        {
                    this,
                    actReceiver
        });
        throw;
      }
    }

    public bool SelectShape(IxtadorPoint point)
    {
      bool result;
      try
      {
        result = false;
      }
      catch (Exception ex)
      {
        QPK.D(ex, new object[]
        {
                    this,
                    point
        });
        throw;
      }
      return result;
    }

    private TilingCellEditingVM tilingCellView;

    private IActionReceiver actionReceiver;

    /// <summary>
    /// Null until UpdateCellRectangle finds a selected cell with a document.
    /// </summary>
    private IxtadorRectangle cellRectangle;
  }
}
