/*
 * Draws the original outlines behind cutter-compensated shapes as red dashed lines over a tiling
 * view, but only while the ribbon's second tiling view option is on. The outline list is cached in
 * originalShapes and rebuilt lazily. RequestRefresh only marks it stale, and the next
 * DrawOnTopOfActions call that finds the display on rebuilds it through RefreshOriginalShapes
 * before drawing. Of the drawing hooks, only DrawOnTopOfActions produces output. Each member
 * catches any exception, passes it with its current values to QPK, and rethrows it.
 */
#pragma warning disable
using System;
using System.Collections.Generic;
using System.Data.OleDb;
using System.Data.SQLite;
using System.Data.SqlClient;
using System.Windows;
using System.Windows.Controls;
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
  internal class OriginalOutlineOverlay : ICustomShape
  {
    /// <summary>
    /// Starts with an empty list and the stale flag set, so the first draw with the display on
    /// builds the list. A supplies the sync flag, view mode and cell documents, and B reaches the
    /// ribbon setting.
    /// </summary>
    public OriginalOutlineOverlay(PartSizeTilingPanelVM A, IScanProjectContext B)
    {
      tilingView = A;
      projectHost = B;
      originalShapes = new List<IxtadorShape>();
      isRefreshNeeded = true;
    }

    /// <summary>
    /// Read through the project host on every draw, so toggling the ribbon option takes effect on
    /// the next repaint without a refresh request.
    /// </summary>
    private bool IsOriginalShapesDisplayOn
    {
      get
      {
        try
        {
          return projectHost.TwoDScanProjectService.Ribbon2DManager.TilingViewSecondEnabled;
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
    /// When the view model reports that scan images still need syncing, the refresh skips both
    /// view-mode branches.
    /// </summary>
    private bool IsSynchronizationNeeded
    {
      get
      {
        try
        {
          return tilingView.IsSynchronizedWithScanImagesNeed;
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
    /// Rebuilds the outline list. While scan images still need syncing nothing from the current
    /// view is added. In one view mode the outlines come only from the current view's shapes; the
    /// flag can instead route collection through every document that TilingUtil.GetCellDocumentList returns.
    /// </summary>
    private void RefreshOriginalShapes()
    {
      // Only this flag decides whether the per-document pass at the end runs. It is set from ROK
      // values here and may be overwritten in the sync branch and the mode 0 branch.
      bool flag = false;
      IList<IxtadorShape> list = null;
      IEnumerator<IxtadorShape> enumerator = null;
      CutterCompensatedShape cutterCompensatedShape = null;
      IEnumerator<ShapeDocument> enumerator2 = null;
      IList<IxtadorShape> list2 = null;
      CutterCompensatedShape cutterCompensatedShape2 = null;
      try
      {
        flag = ROK.A(148006) != 0;
        // Cleared before any collecting, so a rebuild replaces the old outlines rather than
        // appending to them. If an exception is thrown mid-rebuild, the list is left partly
        // filled.
        originalShapes.Clear();
        if (IsSynchronizationNeeded)
        {
          flag = ROK.A(148010) != 0;
        }
        else if ((int)tilingView.TilingViewMode == ROK.A(148014))
        {
          list = new List<IxtadorShape>();
          // Fills list with the shapes of the selected cell. Only CutterCompensatedShape entries
          // contribute, each adding all of its ResultedOriginalShapeList, and other shape types
          // are skipped. No duplicates are removed.
          TilingUtil.GetSelectedCellShapesIfNotSynchronized(tilingView, list);
          if (list.Count > 0)
          {
            enumerator = list.GetEnumerator();
            try
            {
              while (enumerator.MoveNext())
              {
                cutterCompensatedShape = (enumerator.Current as CutterCompensatedShape);
                if (cutterCompensatedShape != null)
                {
                  originalShapes.AddRange(cutterCompensatedShape.ResultedOriginalShapeList);
                }
              }
            }
            finally
            {
              if (enumerator != null)
              {
                enumerator.Dispose();
              }
            }
          }
        }
        else if (tilingView.TilingViewMode == 0)
        {
          flag = ROK.A(148022) != 0;
        }
        if (flag)
        {
          // Walks every cell document and collects the outlines of each cutter-compensated shape
          // in the same way as above. With no documents, or none holding such shapes, the list
          // stays empty and nothing is drawn.
          enumerator2 = TilingUtil.GetCellDocumentList(tilingView).GetEnumerator();
          try
          {
            while (enumerator2.MoveNext())
            {
              list2 = TilingUtil.GetShapeList(enumerator2.Current);
              if (list2.Count > 0)
              {
                // The same enumerator variable is reused for each document's shape list, and each
                // one is disposed in its own finally before the next document is read.
                enumerator = list2.GetEnumerator();
                try
                {
                  while (enumerator.MoveNext())
                  {
                    cutterCompensatedShape2 = (enumerator.Current as CutterCompensatedShape);
                    if (cutterCompensatedShape2 != null)
                    {
                      originalShapes.AddRange(cutterCompensatedShape2.ResultedOriginalShapeList);
                    }
                  }
                }
                finally
                {
                  if (enumerator != null)
                  {
                    enumerator.Dispose();
                  }
                }
              }
            }
          }
          finally
          {
            if (enumerator2 != null)
            {
              enumerator2.Dispose();
            }
          }
        }
      }
      catch (Exception ex)
      {
        // The locals hold whatever the last completed step assigned, including values left over
        // from an earlier iteration.
        QPK.G(ex, new object[]
        {
                    this,
                    flag,
                    list,
                    enumerator,
                    cutterCompensatedShape,
                    enumerator2,
                    list2,
                    cutterCompensatedShape2
        });
        throw;
      }
    }

    /// <summary>
    /// Only marks the cache stale; nothing is collected here. Repeated calls before the next draw
    /// lead to a single rebuild, which happens the next time the overlay is drawn with the display
    /// on.
    /// </summary>
    public void RequestRefresh()
    {
      try
      {
        isRefreshNeeded = true;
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

    public void DrawOnTopOfActions(IShapeDraw graphics)
    {
      List<IxtadorShape>.Enumerator enumerator = default(List<IxtadorShape>.Enumerator);
      IxtadorShape ixtadorShape = null;
      try
      {
        if (IsOriginalShapesDisplayOn)
        {
          // The flag is cleared only after RefreshOriginalShapes returns. If the refresh throws,
          // the flag stays set and the next draw tries again.
          if (isRefreshNeeded)
          {
            this.RefreshOriginalShapes();
            isRefreshNeeded = false;
          }
          // Dash mode and the red colour are set once for the whole pass. Dash mode is turned off
          // after the last outline, so later drawing on the same graphics is not dashed.
          graphics.EnableDashMode();
          graphics.SetDrawingColor(IxtadorColor.Red);
          enumerator = originalShapes.GetEnumerator();
          try
          {
            while (enumerator.MoveNext())
            {
              ixtadorShape = enumerator.Current;
              graphics.DrawShapes(ixtadorShape);
            }
          }
          finally
          {
            enumerator.Dispose();
          }
          graphics.DisableDashMode();
        }
      }
      catch (Exception ex)
      {
        QPK.E(ex, new object[]
        {
                    this,
                    graphics,
                    enumerator,
                    ixtadorShape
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

    public void DrawOnBottom(IShapeDraw graphics)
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

    /// <summary>
    /// View model that supplies the sync flag, the view mode and the cell documents the outlines
    /// are collected from.
    /// </summary>
    private PartSizeTilingPanelVM tilingView;

    private IActionReceiver actionReceiver;

    private bool isRefreshNeeded;

    /// <summary>
    /// Cached outlines, replaced on each rebuild and read on every draw.
    /// </summary>
    private List<IxtadorShape> originalShapes;

    private IScanProjectContext projectHost;
  }
}
