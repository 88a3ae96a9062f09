/*
 * Implements an interactive canvas action that edits a grid of rectangular faces held in a
 * half-edge structure. Mouse-down hit-tests the centroid of face 0 to start a move of the whole
 * mesh and tests the edges to start dragging a grid line, recording the click point. Mouse-move
 * updates the current point and triggers a redraw, in which Draw previews the change on a clone of
 * the mesh. Mouse-up applies the offset or the line drag to the live mesh. Context-menu handlers
 * split a strip of faces through the midpoints of a row of parallel edges, or delete a whole grid
 * line and merge the faces on both sides. Initialize must supply the receiver and the
 * RectangularPolyMesh property must be set before any event or draw call, and the selected
 * half-edge plus the operation type are the state these paths share.
 */
using Ixtador.Framework.DataStructures;
using Ixtador.Framework.Shapes;
using Ixtador.Framework.Util;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.Windows.Forms;

namespace Ixtador.Forms.Cad.CustomShape
{
  /// <summary>
  ///  矩形划分网格编辑器
  /// </summary>
  public sealed class RectangularPolyMeshEditingAction : IAction
  {
    /// <summary>
    /// 矩形划分网格
    /// </summary>
    private RectangularPolyMesh m_RectangularPolyMesh = null;

    /// <summary>
    /// 输入数据接收者
    /// </summary>
    private IActionReceiver m_ActionReceiver = null;

    /// <summary>
    /// 选择的边
    /// </summary>
    private HalfEdge m_SelectedHalfEdge = null;

    /// <summary>
    /// 当前的操作类型
    /// </summary>
    private OperationType m_OperationType = OperationType.None;

    /// <summary>
    /// 左键点击的位置，锁定的参考点
    /// </summary>
    private IxtadorPoint m_ClickedLocation = null;

    /// <summary>
    /// 当前鼠标点击的点，滑动的点
    /// </summary>
    private IxtadorPoint m_CurrentLocation = null;

    /// <summary>
    /// 扩展右键菜单项
    /// </summary>
    private ContextMenuItemInfo m_menuItemInfo;

    /// <summary>
    /// 扩展菜单项
    /// </summary>
    private ContextMenuItemInfo m_SplitFatherHalfEdgeInfo;

    /// <summary>
    /// 删除边菜单项
    /// </summary>
    private ContextMenuItemInfo m_TotaoHalfEdgeInfo;

    /// <summary>
    /// 结束工作事件
    /// </summary>
    private EventHandler<ActionResultEventArgs> m_ActionCompleted;

    /// <summary>
    ///  矩形划分网格编辑器
    /// </summary>
    public RectangularPolyMeshEditingAction()
    {
    }

    /// <summary>
    /// 属性RectangularPolyMesh
    /// </summary>
    public RectangularPolyMesh RectangularPolyMesh
    {
        // Every other member reads PolyMesh through this value, so it must be set before drawing
        // or handling input; setting it does not reset the selection or the operation state.
        get { return m_RectangularPolyMesh; }
        set { m_RectangularPolyMesh = value; }
    }


    /// <summary>
    /// 获取面的几何中心
    /// </summary>
    /// <param name="what"></param>
    /// <returns></returns>
    private static IxtadorPoint GetHalfEdgeCenter(HEFace what)
    {
      // Averages the begin vertices of the face's half-edge loop, taking each corner once.
      // Example: a loop through (0,0), (2,0), (2,2), (0,2) sums to (4,4) over a count of 4, giving
      // the centre (1,1). The walk ends only when it comes back to WallHEdge, so the loop must be
      // closed.
      HalfEdge frist = what.WallHEdge;
      IxtadorPoint res = new IxtadorPoint();
      int count = 0;
      HalfEdge cur = frist;
      do
      {
        res.X += (float)cur.BeginVertex.X;
        res.Y += (float)cur.BeginVertex.Y;
        count += 1;
        cur = cur.NextHEdge;
      } while (cur != what.WallHEdge);

      res.X = res.X / count;
      res.Y = res.Y / count;

      return res;
    }

    /// <summary>
    /// 指定边是不是水平的边
    /// </summary>
    /// <param name="what"></param>
    /// <returns></returns>
    private static bool IsHalfEdgeRect(HalfEdge what)
    {
      // Uses exact equality on Radian, so only an edge at exactly 0 or ±π counts as horizontal;
      // one that is off by rounding does not.
      if (what.Radian == 0 || what.Radian == Math.PI || what.Radian == -Math.PI)
      {
        return true;
      }

      return false;
    }

    /// <summary>
    /// 是不是垂直的边
    /// </summary>
    /// <param name="what"></param>
    /// <returns></returns>
    private static bool IsRectVerticalHe(HalfEdge what)
    {
      // Exact comparison with ±π/2, so any rounding drift in Radian makes the edge count as not
      // vertical.
      return what.Radian == Math.PI / 2 || what.Radian == -Math.PI / 2;
    }

    /// <summary>
    /// 检查鼠标点击的位置是不是在第一个面的中心上
    /// </summary>
    /// <param name="mousePt"></param>
    /// <returns></returns>
    private bool CheckMoveHalfEdge(IxtadorPoint mousePt)
    {
      IxtadorPoint center;
      // The tolerance is configured in screen pixels and converted with Scr2Wld before it is
      // compared with mouse coordinates.
      float floatDistance = m_ActionReceiver.GetCurrentAnnotationSetting().SaveTolerancePixels;
      float checkDistance = m_ActionReceiver.Scr2Wld(floatDistance);

      // Only face 0 acts as the move handle: a click inside a square of half-width checkDistance
      // around its centroid returns true. Example: a centroid of (5,5) with a checkDistance of 0.5
      // accepts clicks from 4.5 to 5.5 on each axis.
      center = GetHalfEdgeCenter(m_RectangularPolyMesh.PolyMesh.HEFaceArray[0]);
      if (AGeometry.PtInRegion(AGeometry.CreateTopRect(center.X - checkDistance,
                                                      center.X + checkDistance,
                                                      center.Y - checkDistance,
                                                      center.Y + checkDistance), mousePt))
      {
        return true;
      }

      return false; 
    }

    /// <summary>
    /// 检查鼠标点击到的边
    /// </summary>
    /// <param name="mousePt"></param>
    /// <returns></returns>
    private bool CheckClickedHe(IxtadorPoint mousePt)
    {
      bool result = false;
      HalfEdge pRisetr = null;
      float floatDistance = m_ActionReceiver.GetCurrentAnnotationSetting().SaveTolerancePixels;
      float checkDistance = m_ActionReceiver.Scr2Wld(floatDistance);
      HEVertex b = null;
      HEVertex e = null;

      // Scans the half-edges in array order and stops at the first whose segment lies within
      // checkDistance of the click, so where lines overlap the earlier entry wins. Each segment
      // runs from the half-edge's begin vertex to its twin's begin vertex.
      foreach (HalfEdge item in m_RectangularPolyMesh.PolyMesh.HalfEdgeArray)
      {
        b = item.BeginVertex;
        e = item.OppositeHEdge.BeginVertex;
        if (AGeometry.PointToSegDist(mousePt, b.X, b.Y, e.X, e.Y) <= checkDistance)
        {
          result = true;
          pRisetr = item;
                    
          // When IsMeshFaceHE reports the hit half-edge, its twin is stored instead. A miss leaves
          // m_SelectedHalfEdge as it was.
          if (m_RectangularPolyMesh.PolyMesh.IsMeshFaceHE(pRisetr))
          {
            m_SelectedHalfEdge = pRisetr.OppositeHEdge;
          }
          else
          {
            m_SelectedHalfEdge = pRisetr;
          }                  
          break;
        }
      }

      return result;
    }

    #region 相关显示

    /// <summary>
    /// 绘制当前面
    /// </summary>
    /// <param name="shapeDraw"></param>
    /// <param name="polyMesh"></param>
    private void DrawCurrentHalfEdge(IShapeDraw shapeDraw, HalfEdgeStructure polyMesh)
    {
      // The node size is converted to world units, while the maximum size stays in pixels.
      int m_MaxPointSize = m_ActionReceiver.GetCurrentAnnotationSetting().MaxPointTolerancePixels;
      float fPointSize = m_ActionReceiver.Scr2Wld(m_ActionReceiver.GetCurrentAnnotationSetting().PointSizePixels);

      shapeDraw.SetForeColor(m_ActionReceiver.GetCurrentAnnotationSetting().OpenEntityColor);

      // Draws every half-edge as the segment from its begin vertex to its twin's begin vertex.
      foreach (HalfEdge item in polyMesh.HalfEdgeArray)
      {
        shapeDraw.DrawLine(item.BeginVertex.X, item.BeginVertex.Y, item.OppositeHEdge.BeginVertex.X, item.OppositeHEdge.BeginVertex.Y);
      }


      // 绘制第一个面的中心点
      if (polyMesh.HEFaceArray.Count > 0)
      {
        // The node at face 0's centroid marks the handle that CheckMoveHalfEdge tests, drawn at
        // the same position it hit-tests.
        IxtadorPoint center = GetHalfEdgeCenter(polyMesh.HEFaceArray[0]);
        shapeDraw.DrawNode(center.X, center.Y, fPointSize, m_MaxPointSize);
      }
    }

    /// <summary>
    /// 绘制被选中的面
    /// </summary>
    /// <param name="shapeDraw"></param>
    /// <param name="polyMesh"></param>
    private void DrawSelectedHalfEdge(IShapeDraw shapeDraw, HalfEdgeStructure polyMesh)
    {
      // A half-edge's WallHEdge is its face, and the face's WallHEdge is a half-edge on that
      // face's loop, so this walk outlines in pink the face that holds the selection.
      HalfEdge cur = m_SelectedHalfEdge.WallHEdge.WallHEdge;

      shapeDraw.SetForeColor(ColorTable.Pink);

      do
      {
        shapeDraw.DrawLine(cur.BeginVertex.X, cur.BeginVertex.Y, cur.OppositeHEdge.BeginVertex.X, cur.OppositeHEdge.BeginVertex.Y);
        cur = cur.NextHEdge;

      } while (cur != m_SelectedHalfEdge.WallHEdge.WallHEdge);

      // 绘制邻近的边框
      DrawVerticalFrame(shapeDraw, polyMesh);

      // 选择的边用不同的颜色显示出来
      shapeDraw.SetForeColor(ColorTable.DarkRed);

      // Drawn last so that the selected edge in dark red stays on top of the pink outline and of
      // the line drawn by DrawVerticalFrame.
      shapeDraw.DrawLine(m_SelectedHalfEdge.BeginVertex.X,
                         m_SelectedHalfEdge.BeginVertex.Y,
                         m_SelectedHalfEdge.OppositeHEdge.BeginVertex.X,
                         m_SelectedHalfEdge.OppositeHEdge.BeginVertex.Y);
    }

    /// <summary>
    /// 绘制邻近的边框（与选择边同方向的一条线）
    /// </summary>
    /// <param name="shapeDraw"></param>
    /// <param name="polyMesh"></param>
    private void DrawVerticalFrame(IShapeDraw shapeDraw, HalfEdgeStructure polyMesh)
    {
      HalfEdge bestPickHe;

      // Traces the grid line through the selection in both directions, first forward from the
      // selection and then forward from its twin, stopping when a half-edge is no longer vertical.
      if (IsRectVerticalHe(m_SelectedHalfEdge))
      {
        bestPickHe = m_SelectedHalfEdge;

        shapeDraw.SetForeColor(ColorTable.MediumVioletRed);

        while (IsRectVerticalHe(bestPickHe))
        {
          shapeDraw.DrawLine(bestPickHe.BeginVertex.X, bestPickHe.BeginVertex.Y, bestPickHe.OppositeHEdge.BeginVertex.X, bestPickHe.OppositeHEdge.BeginVertex.Y);

          // Where IsMeshFaceHE is true the walk takes NextHEdge directly. Otherwise
          // NextHEdge.OppositeHEdge.NextHEdge steps around the end vertex, through the
          // neighbouring loop, to the next half-edge leaving that vertex.
          if (polyMesh.IsMeshFaceHE(bestPickHe))
          {
            bestPickHe = bestPickHe.NextHEdge;
          }
          else
          {
            bestPickHe = bestPickHe.NextHEdge.OppositeHEdge.NextHEdge;
          }
        }

        // Starting from the twin walks the same line the other way, so the whole line is drawn
        // whichever of its segments was picked.
        bestPickHe = m_SelectedHalfEdge.OppositeHEdge;
        while (IsRectVerticalHe(bestPickHe))
        {
          shapeDraw.DrawLine(bestPickHe.BeginVertex.X, bestPickHe.BeginVertex.Y, bestPickHe.OppositeHEdge.BeginVertex.X, bestPickHe.OppositeHEdge.BeginVertex.Y);

          if (polyMesh.IsMeshFaceHE(bestPickHe))
          {
            bestPickHe = bestPickHe.NextHEdge;
          }
          else
          {
            bestPickHe = bestPickHe.NextHEdge.OppositeHEdge.NextHEdge;
          }
        }
      }
      else
      {
        // 中间水平的边 

        bestPickHe = m_SelectedHalfEdge;

        shapeDraw.SetForeColor(ColorTable.MediumVioletRed);

        // The same two-way trace for a non-vertical selection, continuing only while the half-edge
        // stays exactly horizontal; a selection that is neither horizontal nor vertical draws
        // nothing here.
        while (IsHalfEdgeRect(bestPickHe))
        {
          shapeDraw.DrawLine(bestPickHe.BeginVertex.X, bestPickHe.BeginVertex.Y, bestPickHe.OppositeHEdge.BeginVertex.X, bestPickHe.OppositeHEdge.BeginVertex.Y);

          if (polyMesh.IsMeshFaceHE(bestPickHe))
          {
            bestPickHe = bestPickHe.NextHEdge;
          }
          else
          {
            bestPickHe = bestPickHe.NextHEdge.OppositeHEdge.NextHEdge;
          }
        }

        bestPickHe = m_SelectedHalfEdge.OppositeHEdge;
        while (IsHalfEdgeRect(bestPickHe))
        {
          shapeDraw.DrawLine(bestPickHe.BeginVertex.X, bestPickHe.BeginVertex.Y, bestPickHe.OppositeHEdge.BeginVertex.X, bestPickHe.OppositeHEdge.BeginVertex.Y);

          if (polyMesh.IsMeshFaceHE(bestPickHe))
          {
            bestPickHe = bestPickHe.NextHEdge;
          }
          else
          {
            bestPickHe = bestPickHe.NextHEdge.OppositeHEdge.NextHEdge;
          }
        }
      }
    }

    /// <summary>
    /// 绘制面的编号
    /// </summary>
    /// <param name="shapeDraw"></param>
    /// <param name="polyMesh"></param>
    private void DrawHalfEdgeIndex(IShapeDraw shapeDraw, HalfEdgeStructure polyMesh)
    {
      HEFace face;

      // Face 0 gets no label, and the face at position i+1 is labelled i. Example: with four
      // faces, faces 1, 2 and 3 show 0, 1 and 2.
      for (int i = 0; i < polyMesh.HEFaceArray.Count - 1; i++)
      {
        face = polyMesh.HEFaceArray[i + 1];

        shapeDraw.SetForeColor(ColorTable.MediumVioletRed);

        if (face.EqualLetter(m_SelectedHalfEdge))
        {
          shapeDraw.DrawTextWithSize(LabelMessenger.GetLabel(0x00001ADC),
                            FontStyle.Regular,
                            GetHalfEdgeCenter(face).X,
                            GetHalfEdgeCenter(face).Y,
                            0.005f,
                            0f,
                            i.ToString(CultureInfo.CurrentCulture));
        }
        else
        {
          shapeDraw.DrawTextWithSize(LabelMessenger.GetLabel(0x00001ADC),
                    FontStyle.Regular,
                    GetHalfEdgeCenter(face).X,
                    GetHalfEdgeCenter(face).Y,
                    0.005f,
                    0f,
                    i.ToString(CultureInfo.CurrentCulture));
        }
      }
    }

    /// <summary>
    /// 得到拖动选择边时实际绘制的边
    /// </summary>
    /// <param name="mousePt"></param>
    /// <param name="ps"></param>
    /// <returns></returns>
    private List<HalfEdge> GetSplitViewEdge(IxtadorPoint mousePt, HalfEdgeStructure ps)
    {
      List<HalfEdge> result = null;
      // The selected half-edge belongs to the live mesh, so it is mapped onto ps by its index in
      // HalfEdgeArray; this needs ps to list half-edges in the same order as the live mesh.
      HalfEdge initalHalfEdge = EdgeStructureFactory.CreateHalfEdgeInstance();
      initalHalfEdge = ps.HalfEdgeArray[m_RectangularPolyMesh.PolyMesh.HalfEdgeArray.IndexOf(m_SelectedHalfEdge)];

      bool isReturn = false;
      // Normalises to the twin when IsMeshFaceHE reports the mapped half-edge, the same rule
      // CheckClickedHe uses.
      if (ps.IsMeshFaceHE(initalHalfEdge))
      {
        initalHalfEdge = initalHalfEdge.OppositeHEdge;
      }

      if (IsRectVerticalHe(initalHalfEdge))
      {
        // The drag is accepted only while the mouse X lies strictly between edctx and maxSeg,
        // tested by a negative product of the two differences. Example: edctx 10, maxSeg 0 and
        // mouse X 4 give 6 × −4 < 0, so it is accepted; mouse X 12 gives −2 × −12 > 0 and the
        // method returns null; a mouse X equal to either bound gives 0 and is also rejected.
        double stctx = initalHalfEdge.BeginVertex.X;
        double edctx = initalHalfEdge.NextHEdge.BeginVertex.X;

        double maxSeg = 0;
        // When IsMeshFaceHE reports the twin, maxSeg becomes −∞ if edctx is greater than stctx and
        // +∞ otherwise, so on that side the range is bounded only by edctx.
        if (ps.IsMeshFaceHE(initalHalfEdge.OppositeHEdge))
        {
          if (edctx > stctx)
          {
            maxSeg = double.NegativeInfinity;
          }
          else
          {
            maxSeg = double.PositiveInfinity;
          }
        }
        else
        {
          // Otherwise the far bound is the X where the twin's successor begins.
          maxSeg = initalHalfEdge.OppositeHEdge.NextHEdge.BeginVertex.X;
        }

        if ((edctx - mousePt.X) * (maxSeg - mousePt.X) < 0)
        {
          isReturn = true;
        }

        if (isReturn)
        {
          // A vertical selection is dragged sideways, so the vertical line is collected and moved
          // to the mouse X.
          result = GetViewHedgeYSpilt(mousePt, ps, initalHalfEdge);
        }
      }
      else
      {
        // The same range test on Y for a non-vertical selection, after which the horizontal line
        // is moved to the mouse Y.
        double stCtY = initalHalfEdge.BeginVertex.Y;
        double edCtY = initalHalfEdge.NextHEdge.BeginVertex.Y;

        double maxYSeg = 0;

        if (ps.IsMeshFaceHE(initalHalfEdge.OppositeHEdge))
        {                   
          if (edCtY > stCtY)
          {
            maxYSeg = double.NegativeInfinity;
          }
          else
          {
            maxYSeg = double.PositiveInfinity;
          }
        }
        else
        {
          maxYSeg = initalHalfEdge.OppositeHEdge.NextHEdge.BeginVertex.Y;
        }

        if ((edCtY - mousePt.Y) * (maxYSeg - mousePt.Y) < 0)
        {
          isReturn = true;
        }

        if (isReturn)
        {
          result = GetViewHedgeXSpilt(mousePt, ps, initalHalfEdge);
        }
      }

      return result;
    }

    /// <summary>
    /// 按照水平方向寻找实际绘制的边，并移到鼠标的 Y 坐标
    /// </summary>
    /// <param name="mousePt"></param>
    /// <param name="ps"></param>
    /// <param name="initalHalfEdge"></param>
    /// <returns></returns>
    private static List<HalfEdge> GetViewHedgeXSpilt(IxtadorPoint mousePt, HalfEdgeStructure ps, HalfEdge initalHalfEdge)
    {
      // Collects the horizontal line through initalHalfEdge in both directions, using the same
      // step rule as DrawVerticalFrame.
      HalfEdge runner = initalHalfEdge;
      List<HalfEdge> result = new List<HalfEdge>();
      while (IsHalfEdgeRect(runner))
      {
        result.Add(runner);

        if (ps.IsMeshFaceHE(runner))
        {
          runner = runner.NextHEdge;
        }
        else
        {
          runner = runner.NextHEdge.OppositeHEdge.NextHEdge;
        }
      }

      runner = initalHalfEdge.OppositeHEdge;
      while (IsHalfEdgeRect(runner))
      {
        result.Add(runner);

        if (ps.IsMeshFaceHE(runner))
        {
          runner = runner.NextHEdge;
        }
        else
        {
          runner = runner.NextHEdge.OppositeHEdge.NextHEdge;
        }
      }

      // Writes the mouse Y straight into each collected begin vertex, so the structure passed in
      // is changed: Draw passes a clone for the preview and MouseUp passes the live mesh to
      // commit. A vertex shared by several collected half-edges is simply written more than once.
      foreach (HalfEdge item in result)
      {
        item.BeginVertex.Y = mousePt.Y;
      }

      return result;
    }

    /// <summary>
    /// 按照垂直方向寻找实际绘制的边，并移到鼠标的 X 坐标
    /// </summary>
    /// <param name="mousePt"></param>
    /// <param name="ps"></param>
    /// <param name="initalHalfEdge"></param>
    /// <returns></returns>
    private static List<HalfEdge> GetViewHedgeYSpilt(IxtadorPoint mousePt, HalfEdgeStructure ps, HalfEdge initalHalfEdge)
    {
      // The vertical counterpart: collects the vertical line in both directions and sets each
      // begin vertex X to the mouse X.
      HalfEdge runner = initalHalfEdge;
      List<HalfEdge> result = new List<HalfEdge>();
      while (IsRectVerticalHe(runner))
      {
        result.Add(runner);

        if (ps.IsMeshFaceHE(runner))
        {
          runner = runner.NextHEdge;
        }
        else
        {
          runner = runner.NextHEdge.OppositeHEdge.NextHEdge;
        }
      }

      runner = initalHalfEdge.OppositeHEdge;
      while (IsRectVerticalHe(runner))
      {
        result.Add(runner);

        if (ps.IsMeshFaceHE(runner))
        {
          runner = runner.NextHEdge;
        }
        else
        {
          runner = runner.NextHEdge.OppositeHEdge.NextHEdge;
        }
      }

      foreach (HalfEdge item in result)
      {
        item.BeginVertex.X = mousePt.X;
      }
      return result;
    }

    /// <summary>
    /// 绘制拖动分裂线的效果
    /// </summary>
    /// <param name="shapeDraw"></param>
    private void DrawSplitView(IShapeDraw shapeDraw)
    {
      // Works on a clone so that the preview move made by GetSplitViewEdge leaves the live mesh
      // untouched until MouseUp.
      HalfEdgeStructure ps = m_RectangularPolyMesh.PolyMesh.Clone();
      HalfEdge r;
      List<HalfEdge> viewHalfEdge = GetSplitViewEdge(m_CurrentLocation, ps);

      shapeDraw.SetForeColor(m_ActionReceiver.GetCurrentAnnotationSetting().OpenEntityColor);

      float drawSize, scrtoleranceSize;
      // The clone's edges are drawn after the move, so the dragged line already appears at its new
      // place in the normal width.
      for (int i = 0; i < ps.HalfEdgeArray.Count; i++)
      {
        r = ps.HalfEdgeArray[i];
        shapeDraw.DrawLine(r.BeginVertex.X, r.BeginVertex.Y, r.OppositeHEdge.BeginVertex.X, r.OppositeHEdge.BeginVertex.Y);
      }

      // Null means the mouse is outside the allowed range, and then only the unchanged clone is
      // shown. Otherwise the moved line is drawn again at a width of 2 pixels, converted to world
      // units.
      if (viewHalfEdge != null)
      {
        drawSize = 2f;
        scrtoleranceSize = m_ActionReceiver.Scr2Wld(drawSize);
        shapeDraw.SetLineWidth(scrtoleranceSize);

        foreach (HalfEdge item in viewHalfEdge)
        {
          shapeDraw.DrawLine(item.BeginVertex.X, item.BeginVertex.Y, item.OppositeHEdge.BeginVertex.X, item.OppositeHEdge.BeginVertex.Y);
        }
      }

      // Restores the 1-pixel width so that the vertex nodes and labels Draw paints afterwards are
      // not drawn thick.
      drawSize = 1f;
      scrtoleranceSize = m_ActionReceiver.Scr2Wld(drawSize);
      shapeDraw.SetLineWidth(scrtoleranceSize);
    }

    /// <summary>
    /// 绘制
    /// </summary>
    /// <param name="graphics"></param>
    public void Draw(IShapeDraw graphics)
    {
      int scrmem = m_ActionReceiver.GetCurrentAnnotationSetting().MaxPointTolerancePixels;
      float scrtoleranceSize = m_ActionReceiver.Scr2Wld(m_ActionReceiver.GetCurrentAnnotationSetting().PointSizePixels);
      // This clone supplies the vertex nodes and face labels drawn at the end. It is moved only in
      // Move mode, so in Split mode those nodes stay at their original places while DrawSplitView
      // draws its own moved clone.
      HalfEdgeStructure ps = m_RectangularPolyMesh.PolyMesh.Clone(); 
      bool showIndex = true;

      // 绘制当前面和选择的面
      if (m_OperationType == OperationType.None)
      {
        // In None and Marge modes the live mesh is drawn directly, since nothing is being
        // previewed; the selection outline is added only in None.
        HalfEdgeStructure ps1 = m_RectangularPolyMesh.PolyMesh;
        this.DrawCurrentHalfEdge(graphics, ps1);

        if (m_SelectedHalfEdge != null)
        {
          this.DrawSelectedHalfEdge(graphics, ps1);
        }
      }

      // 合并面的选择操作
      if (m_OperationType == OperationType.Marge)
      {
        HalfEdgeStructure ps2 = m_RectangularPolyMesh.PolyMesh;
        this.DrawCurrentHalfEdge(graphics, ps2);
      }
         
      // 移动操作的绘制
      if (m_OperationType == OperationType.Move)
      {
        // The preview offset is the drag vector from the locked click point. Example: clicked
        // (10,10) and current (13,8) move the clone by (3,−2), and MouseUp applies the same offset
        // to the live mesh.
        float coordMoveX = m_CurrentLocation.X - m_ClickedLocation.X;
        float coordMoveY = m_CurrentLocation.Y - m_ClickedLocation.Y;

        // 移动正交矩形划分
        ps.MoveHalfEdgeStructure(coordMoveX, coordMoveY);

        #region 绘制
        // 绘制正交矩形划分
        graphics.SetForeColor(m_ActionReceiver.GetCurrentAnnotationSetting().OpenEntityColor);

        for (int i = 0; i < ps.HalfEdgeArray.Count; i++)
        {
          HalfEdge r = ps.HalfEdgeArray[i];

          graphics.DrawLine(r.BeginVertex.X, r.BeginVertex.Y, r.OppositeHEdge.BeginVertex.X, r.OppositeHEdge.BeginVertex.Y);
        }
        #endregion
      }

      // 绘制分裂的操作界面
      if (m_OperationType == OperationType.Split)
      {
        this.DrawSplitView(graphics);
      }

      // 绘制顶点
      foreach (HEVertex item in ps.HEVertexArray)
      {
        // Vertices come from ps, so in Move mode they follow the previewed offset.
        graphics.DrawNode(item.X, item.Y, scrtoleranceSize, scrmem);
      }

      if (showIndex)
      {
        DrawHalfEdgeIndex(graphics, ps);
      }
    }

    #endregion

    /// <summary>
    /// 附件右键菜单
    /// </summary>
    /// <param name="menus"></param>
    public void AppendToContextMenu(IList<ContextMenuItemInfo> menus)
    {
      if (menus == null)
      {
        throw new ArgumentNullException(LabelMessenger.GetLabel(0x00006B20));
      }

      // 初始化扩展菜单项
      if (m_menuItemInfo == null)
      {
        // The three menu items are created on the first call and reused afterwards; each binds two
        // label texts to a handler in this class.
        m_menuItemInfo = UiInfoFactory.CreateContextMenuItemInfo(LabelMessenger.GetLabel(0x0000D830), LabelMessenger.GetLabel(0x0000D87F), TotalSplitFaceHE);
      }

      if (m_SplitFatherHalfEdgeInfo == null)
      {
        m_SplitFatherHalfEdgeInfo = UiInfoFactory.CreateContextMenuItemInfo(LabelMessenger.GetLabel(0x0000D89C), LabelMessenger.GetLabel(0x0000D8E5), TotalSplitFaceByVerticalHE);
      }

      if (m_TotaoHalfEdgeInfo == null)
      {
        m_TotaoHalfEdgeInfo = UiInfoFactory.CreateContextMenuItemInfo(LabelMessenger.GetLabel(0x0000D8FC), LabelMessenger.GetLabel(0x0000D7BF), DeleteCurrentHalfEdge);
      }

      // 显示扩展菜单项
      if (m_SelectedHalfEdge != null)
      {
        // 删除选择的边
        EditProperty.Add(menus, m_TotaoHalfEdgeInfo);

        // Delete is offered for any selection. An exactly horizontal selection gets the horizontal
        // split, and anything else gets the vertical split, whose handler itself ignores edges
        // that are not vertical.
        if (IsHalfEdgeRect(m_SelectedHalfEdge))
        {
          EditProperty.Add(menus, m_menuItemInfo);
        }
        else
        {
          EditProperty.Add(menus, m_SplitFatherHalfEdgeInfo);
        }
      }
    }

    /// <summary>
    /// 初始化
    /// </summary>
    /// <param name="actReceiver"></param>
    public void Initialize(IActionReceiver actReceiver)
    {
      if (actReceiver == null)
      {
        throw new ArgumentNullException(LabelMessenger.GetLabel(0x000036FA));
      }

      // Stores the receiver that every hit test, size conversion and redraw goes through, so this
      // must run before any mouse or draw call.
      this.m_OperationType = OperationType.None;
      this.m_ActionReceiver = actReceiver;
    }

    /// <summary>
    /// 按键按下事件
    /// </summary>
    /// <param name="keyEventArgs"></param>
    public void KeyDown(CanvasKeyEventArgs keyEventArgs)
    {
      // 结束工作
      if (keyEventArgs == null)
      {
        throw new ArgumentNullException(LabelMessenger.GetLabel(0x00006ADF));
      }

      // Escape ends the action through Terminate; other keys are ignored.
      if (keyEventArgs.KeyCode == Keys.Escape)
      {
        Terminate();
      }
    }

    /// <summary>
    /// 按键放开事件
    /// </summary>
    /// <param name="keyEventArgs"></param>
    public void KeyUp(CanvasKeyEventArgs keyEventArgs)
    {
    }

    /// <summary>
    /// 鼠标点击事件
    /// </summary>
    /// <param name="mouseEventArgs"></param>
    public void MouseDown(CanvasMouseEventArgs mouseEventArgs)
    {
      // 输入一个位置
      if (mouseEventArgs == null)
      {
        throw new ArgumentNullException(LabelMessenger.GetLabel(0x00003711));
      }

      bool splitIt = false;
      bool canMove = false;
      // The event's X and Y are compared directly with vertex positions by the hit tests below.
      IxtadorPoint clickedPoint = IxtadorMathFactory.CreateIxtadorPoint();
      clickedPoint.X = mouseEventArgs.X;
      clickedPoint.Y = mouseEventArgs.Y;

      // 检查点击的地方是不是多边形划分网格的中心
      if (CheckMoveHalfEdge(clickedPoint))
      {
        canMove = true;
      }

      // 检查点击的地方是不是多边形划分网格的线上
      if (CheckClickedHe(clickedPoint))
      {
        splitIt = true;
      }

      // Both tests always run, and CheckClickedHe updates the selection as a side effect. When a
      // click hits both the centroid handle and an edge, Split wins over Move, and a click that
      // hits neither leaves the operation type and the points unchanged.
      if (splitIt | canMove)
      {
        // Two separate point objects are created because MouseMove changes m_CurrentLocation in
        // place while m_ClickedLocation must stay fixed.
        m_ClickedLocation = IxtadorMathFactory.CreateIxtadorPoint(mouseEventArgs.X, mouseEventArgs.Y);
        m_CurrentLocation = IxtadorMathFactory.CreateIxtadorPoint(mouseEventArgs.X, mouseEventArgs.Y);

        if (splitIt)
        {
          m_OperationType = OperationType.Split;
        }
        else if (canMove)
        {
          m_OperationType = OperationType.Move;
        }

        // The state changes for any button, but only a left click is marked Handled.
        if (mouseEventArgs.Button == MouseButtons.Left)
        {
          mouseEventArgs.Handled = true;
        }
      }      
    }
 
    /// <summary>
    /// 鼠标移动事件
    /// </summary>
    /// <param name="mouseEventArgs"></param>
    public void MouseMove(CanvasMouseEventArgs mouseEventArgs)
    {
      // 输入一个位置
      if (mouseEventArgs == null)
      {
        throw new ArgumentNullException(LabelMessenger.GetLabel(0x00003711));
      }

      // 更新点击的位置
      if (m_OperationType == OperationType.Move || m_OperationType == OperationType.Split)
      {
        // Only a drag started in MouseDown updates the point, and m_CurrentLocation is not null
        // here because MouseDown created it before setting Move or Split.
        m_CurrentLocation.SetPoint(mouseEventArgs.X, mouseEventArgs.Y);
      }

      // 绘制效果 
      m_ActionReceiver.Invalidate(InvalidateViewLevels.ActionLayers);
    }
 
    /// <summary>
    /// 鼠标放开事件
    /// </summary>
    /// <param name="mouseEventArgs"></param>
    public void MouseUp(CanvasMouseEventArgs mouseEventArgs)
    {
      // 输入一个位置
      if (mouseEventArgs == null)
      {
        throw new ArgumentNullException(LabelMessenger.GetLabel(0x00003711));
      }

      if (m_OperationType == OperationType.Move || m_OperationType == OperationType.Split)
      {
        if (m_OperationType == OperationType.Move)
        {
          // Commits the same offset that the Move preview showed, then returns to None.
          float coordMoveX = m_CurrentLocation.X - m_ClickedLocation.X;
          float coordMoveY = m_CurrentLocation.Y - m_ClickedLocation.Y;

          // 移动正交矩形划分
          m_RectangularPolyMesh.PolyMesh.MoveHalfEdgeStructure(coordMoveX, coordMoveY);

          m_OperationType = OperationType.None;
        }

        // Calling GetSplitViewEdge on the live mesh commits the drag by writing the mouse
        // coordinate into the vertices of the selected grid line. Outside the allowed range it
        // returns null and changes nothing.
        if (m_OperationType == OperationType.Split)
        {
          // 移动选择的边
          List<HalfEdge> dec = GetSplitViewEdge(m_CurrentLocation, m_RectangularPolyMesh.PolyMesh);

          m_OperationType = OperationType.None;
        }

        // ShapeLayers are invalidated here, unlike the ActionLayers used for previews, because the
        // mesh itself has changed.
        m_ActionReceiver.Invalidate(InvalidateViewLevels.ShapeLayers);
      }
    }
 
    /// <summary>
    /// 鼠标滚轮事件
    /// </summary>
    /// <param name="mouseEventArgs"></param>
    public void MouseWheel(CanvasMouseEventArgs mouseEventArgs)
    {
    }

    /// <summary>
    /// 结束操作
    /// </summary>
    public void Terminate()
    {
      // Listeners are notified before the action layers are redrawn.
      if (m_ActionCompleted != null)
      {
        m_ActionCompleted(this, new ActionResultEventArgs(true, false));
      }

      m_ActionReceiver.Invalidate(InvalidateViewLevels.ActionLayers);
    }

    /// <summary>
    /// 操作结束事件
    /// </summary>
    public event EventHandler<ActionResultEventArgs> ActionCompleted
    {
      add
      {
        // A lock-free subscribe builds the combined delegate from the value it read and stores it
        // only if the field still holds that value. If another thread changed the field in the
        // meantime, CompareExchange returns the newer value and the loop retries with it.
        EventHandler<ActionResultEventArgs> current = m_ActionCompleted;
        EventHandler<ActionResultEventArgs> previous;
        do
        {
          previous = current;
          var insert = (EventHandler<ActionResultEventArgs>)Delegate.Combine(previous, value);
          current = System.Threading.Interlocked.CompareExchange(ref m_ActionCompleted, insert, previous);
        } while (current != previous);
      }
      remove
      {
        // The same compare-and-swap retry for unsubscribe, using Delegate.Remove.
        EventHandler<ActionResultEventArgs> current = m_ActionCompleted;
        EventHandler<ActionResultEventArgs> previous;
        do
        {
          previous = current;
          var insert = (EventHandler<ActionResultEventArgs>)Delegate.Remove(previous, value);
          current = System.Threading.Interlocked.CompareExchange(ref m_ActionCompleted, insert, previous);
        } while (current != previous);
      }
    }

    /// <summary>
    /// 当前操作类型
    /// </summary>
    private enum OperationType
    {
      /// <summary>
      /// 空
      /// </summary>
      None = 0x00,

      /// <summary>
      /// 移动
      /// </summary>
      Move = 0x01,

      /// <summary>
      /// 分裂
      /// </summary>
      Split = 0x02,

      /// <summary>
      /// 合并
      /// </summary>
      Marge = 0x03,

      /// <summary>
      /// 添加
      /// </summary>
      Add = 0x04,
    }

    #region FMB正交矩形划分编辑操作

    /// <summary>
    /// 获取选择边所在的一排平行边
    /// </summary>
    /// <param name="ps"></param>
    /// <returns></returns>
    private List<HalfEdge> GetParallelHalfEdges(HalfEdgeStructure ps)
    {
      // If IsMeshFaceHE reports the selection or its twin, the selection is first replaced by the
      // half-edge two steps along the loop on the other side, taken as its twin. This reassigns
      // m_SelectedHalfEdge, which the later drawing and menus then use.
      if (ps.IsMeshFaceHE(m_SelectedHalfEdge))
      {
        m_SelectedHalfEdge = m_SelectedHalfEdge.OppositeHEdge.NextHEdge.NextHEdge.OppositeHEdge;
      }
      else if (ps.IsMeshFaceHE(m_SelectedHalfEdge.OppositeHEdge))
      {
        m_SelectedHalfEdge = m_SelectedHalfEdge.NextHEdge.NextHEdge.OppositeHEdge;
      }

      HalfEdge cur = m_SelectedHalfEdge;
      List<HalfEdge> FristHes = new List<HalfEdge>();

      // Steps with NextHEdge.NextHEdge.OppositeHEdge, which on a four-sided face reaches the side
      // across from cur and crosses into the neighbour. This collects one edge per face until one
      // that IsMeshFaceHE reports, which is added too.
      while (!ps.IsMeshFaceHE(cur))
      {
        FristHes.Add(cur);
        cur = cur.NextHEdge.NextHEdge.OppositeHEdge;
      }
      FristHes.Add(cur);

      // The second walk starts from the edge across from the selection on its twin's side and runs
      // the other way, so the list is not in geometric order and callers sort it before use.
      cur = m_SelectedHalfEdge.OppositeHEdge.NextHEdge.NextHEdge.OppositeHEdge;
      while (!ps.IsMeshFaceHE(cur))
      {
        FristHes.Add(cur);
        cur = cur.NextHEdge.NextHEdge.OppositeHEdge;
      }
      FristHes.Add(cur);

      return FristHes;
    }

    /// <summary>
    /// 自动矩形全分裂当前的格网（选择水平边）
    /// </summary>
    private void TotalSplitFaceHE(object sender, EventArgs e)
    {
      HalfEdgeStructure ps = m_RectangularPolyMesh.PolyMesh;

      if (m_SelectedHalfEdge != null)
      {
        if (IsHalfEdgeRect(m_SelectedHalfEdge))
        {
          List<HEVertex> CreateHevs = new List<HEVertex>();

          // Each parallel edge gets a midpoint vertex, and sorting by descending Y puts the
          // midpoints in order along the strip so that consecutive pairs can be joined. Example:
          // edges at Y 4, 0 and 2 give midpoints sorted 4, 2, 0, then joins 4–2 and 2–0.
          foreach (HalfEdge item in GetParallelHalfEdges(ps))
          {
            CreateHevs.Add(InsertHalfEdgeMibVertex(item));
          }

          SortHEVertexForCoordY(CreateHevs);

          // Count−1 joins are made for Count vertices, so a list of one or no vertices makes no
          // join.
          for (int i = 0; i < CreateHevs.Count - 1; i++)
          {
            TrimHalfEdge(CreateHevs[i], CreateHevs[i + 1]);
          }
        }
      }
    }

    /// <summary>
    /// 自动矩形全分裂当前的格网（选择垂直边）
    /// </summary>
    private void TotalSplitFaceByVerticalHE(object sender, EventArgs e)
    {
      HalfEdgeStructure ps = m_RectangularPolyMesh.PolyMesh;

      if (m_SelectedHalfEdge != null)
      {
        if (IsRectVerticalHe(m_SelectedHalfEdge))
        {
          List<HEVertex> CreateHevs = new List<HEVertex>();

          // Same as the horizontal split but for a vertical selection, with the midpoints sorted
          // by descending X.
          foreach (HalfEdge item in GetParallelHalfEdges(ps))
          {
            CreateHevs.Add(InsertHalfEdgeMibVertex(item));
          }

          SortHEVertexForCoordX(CreateHevs);

          for (int i = 0; i < CreateHevs.Count - 1; i++)
          {
            TrimHalfEdge(CreateHevs[i], CreateHevs[i + 1]);
          }
        }
      }
    }

    /// <summary>
    /// 删除当前选择的边所在的线，合并两侧的面
    /// </summary>
    private void DeleteCurrentHalfEdge(object sender, EventArgs e)
    {
      HalfEdgeStructure polyMesh = m_RectangularPolyMesh.PolyMesh;

      if (m_SelectedHalfEdge != null)
      {
        // A line can be deleted only when IsMeshFaceHE reports neither side of the selected
        // segment; otherwise the method just resets the operation to None.
        if (!polyMesh.IsMeshFaceHE(m_SelectedHalfEdge) && !polyMesh.IsMeshFaceHE(m_SelectedHalfEdge.OppositeHEdge))
        {
          m_OperationType = OperationType.Marge;

          // The direction of the selection decides which test keeps both walks on the same line.
          bool isVertical = IsRectVerticalHe(m_SelectedHalfEdge);

          HalfEdge inhe;
          HalfEdge u = m_SelectedHalfEdge;

          HalfEdge N1;
          HalfEdge N2;

          List<HalfEdge> deleteHalfEdge = new List<HalfEdge>();
          List<HEVertex> createHEVertex = new List<HEVertex>();

          while (isVertical ? IsRectVerticalHe(u) : IsHalfEdgeRect(u))
          {
            // Keeps one half-edge per twin pair and each distinct begin vertex along the line.
            // Both walks follow the same rule, so a pair seen twice is skipped.
            if (!deleteHalfEdge.Contains(u))
            {
              if (!deleteHalfEdge.Contains(u.OppositeHEdge))
              {
                deleteHalfEdge.Add(u);
              }
            }

            if (!createHEVertex.Contains(u.BeginVertex))
            {
              createHEVertex.Add(u.BeginVertex);
            }

            if (polyMesh.IsMeshFaceHE(u))
            {
              u = u.NextHEdge;
            }
            else
            {
              u = u.NextHEdge.OppositeHEdge.NextHEdge;
            }
          }

          u = m_SelectedHalfEdge.OppositeHEdge;
          while (isVertical ? IsRectVerticalHe(u) : IsHalfEdgeRect(u))
          {
            if (!deleteHalfEdge.Contains(u))
            {
              if (!deleteHalfEdge.Contains(u.OppositeHEdge))
              {
                deleteHalfEdge.Add(u);
              }
            }

            if (!createHEVertex.Contains(u.BeginVertex))
            {
              createHEVertex.Add(u.BeginVertex);
            }

            if (polyMesh.IsMeshFaceHE(u))
            {
              u = u.NextHEdge;
            }
            else
            {
              u = u.NextHEdge.OppositeHEdge.NextHEdge;
            }
          }

          // For each kept half-edge, its face is dropped from HEFaceArray and every half-edge on
          // its loop is reassigned to the twin's face. The two loops are then spliced around the
          // pair by relinking NextHEdge and LeftHEdge, the two begin vertices get new outgoing
          // half-edges, and both halves leave HalfEdgeArray.
          foreach (HalfEdge item in deleteHalfEdge)
          {
            inhe = item.OppositeHEdge;
            polyMesh.HEFaceArray.Remove(item.WallHEdge);

            u = item.NextHEdge;
            do
            {
              u.WallHEdge = inhe.WallHEdge;
              u = u.NextHEdge;
            } while (u != item);

            // The surviving face's WallHEdge is moved to inhe's successor because inhe itself is
            // removed below.
            inhe.WallHEdge.WallHEdge = inhe.NextHEdge;
            item.LeftHEdge.NextHEdge = inhe.NextHEdge;
            inhe.LeftHEdge.NextHEdge = item.NextHEdge;
            item.NextHEdge.LeftHEdge = inhe.LeftHEdge;
            inhe.NextHEdge.LeftHEdge = item.LeftHEdge;
            item.BeginVertex.OutcomingHalfEdge = inhe.LeftHEdge;
            inhe.BeginVertex.OutcomingHalfEdge = item.LeftHEdge;

            polyMesh.HalfEdgeArray.Remove(item);
            polyMesh.HalfEdgeArray.Remove(inhe);
          }

          // Each collected vertex is then dissolved: the successors of N1 and N2 are removed from
          // the array and from their loops, N1 and N2 take over those successors' begin vertices
          // and become twins, and the vertex leaves HEVertexArray.
          foreach (HEVertex vItem in createHEVertex)
          {
            N1 = vItem.OutcomingHalfEdge;
            N2 = vItem.OutcomingHalfEdge.NextHEdge.OppositeHEdge;

            polyMesh.HalfEdgeArray.Remove(N1.NextHEdge);
            polyMesh.HalfEdgeArray.Remove(N2.NextHEdge);

            N1.BeginVertex = N1.NextHEdge.BeginVertex;
            N1.NextHEdge = N1.NextHEdge.NextHEdge;
            N1.NextHEdge.LeftHEdge = N1;
            N1.BeginVertex.OutcomingHalfEdge = N1;

            N2.BeginVertex = N2.NextHEdge.BeginVertex;
            N2.NextHEdge = N2.NextHEdge.NextHEdge;
            N2.NextHEdge.LeftHEdge = N2;
            N2.BeginVertex.OutcomingHalfEdge = N2;

            N1.OppositeHEdge = N2;
            N2.OppositeHEdge = N1;

            polyMesh.HEVertexArray.Remove(vItem);
          }

          // The selection pointed into removed half-edges, so it is cleared.
          // ResetHalfEdgeStructure runs once after all edits, and the operation stays Marge.
          m_SelectedHalfEdge = null;
          polyMesh.ResetHalfEdgeStructure();
          return;
        }
      }

      // Reached when nothing was selected or the deletion check failed.
      m_OperationType = OperationType.None;
    }

    /// <summary>
    /// 用两个顶点之间的连线分裂当前格网
    /// </summary>
    /// <param name="from"></param>
    /// <param name="t"></param>
    private void TrimHalfEdge(HEVertex from, HEVertex t)
    {
      HalfEdgeStructure polyMesh = m_RectangularPolyMesh.PolyMesh;
      HEFace oneHEFace;
      HalfEdge oldHalfEdge = EdgeStructureFactory.CreateHalfEdgeInstance();

      HalfEdge newHalfEdge = EdgeStructureFactory.CreateHalfEdgeInstance();
      HalfEdge changeHalfEdge = null;
      HalfEdge targetHalfEdge = null;

      // Joining a vertex to itself changes nothing and leaves the operation type as it was.
      if (from == t)
      {
        return;
      }

      HalfEdge customHalfEdge;
      IxtadorPoint intersectionPoint = IxtadorMathFactory.CreateIxtadorPoint();

      int i = 0;
      // Faces are scanned in array order, and only the first one that qualifies is split. It must
      // contain both vertices, from.CheckVertexInHeFace(t) must be false, and the segment from–t
      // must not coincide with any existing edge.
      while (i < polyMesh.HEFaceArray.Count)
      {
        oneHEFace = polyMesh.HEFaceArray[i];

        if (oneHEFace.InFace(from) && oneHEFace.InFace(t))
        {
          if (from.CheckVertexInHeFace(t) == false)
          {
            bool flg = true;
            // flg stays true only if no half-edge's segment coincides with from–t, and every
            // half-edge is checked even after a coincidence is found.
            foreach (HalfEdge item in polyMesh.HalfEdgeArray)
            {
              IntersectionTypes check = EuclidGeometry.SegmentIntersection(item.BeginVertex.X, item.BeginVertex.Y, item.OppositeHEdge.BeginVertex.X, item.OppositeHEdge.BeginVertex.Y, from.X, from.Y, t.X, t.Y, intersectionPoint);
              flg = flg && check != IntersectionTypes.Coincide;
            }

            if (flg)
            {
              // In the new twin pair, oldHalfEdge starts at t and stays in the split face, and
              // newHalfEdge starts at from and becomes the wall of the new face.
              oldHalfEdge.BeginVertex = t;
              newHalfEdge.BeginVertex = from;
              oldHalfEdge.OppositeHEdge = newHalfEdge;
              newHalfEdge.OppositeHEdge = oldHalfEdge;

              polyMesh.HalfEdgeArray.Add(oldHalfEdge);
              polyMesh.HalfEdgeArray.Add(newHalfEdge);

              customHalfEdge = oneHEFace.WallHEdge;

              // Finds the half-edges on the loop that begin at from and at t; if a vertex begins
              // several of them, the last one found is used.
              do
              {
                if (customHalfEdge.BeginVertex == from)
                {
                  changeHalfEdge = customHalfEdge;
                }

                if (customHalfEdge.BeginVertex == t)
                {
                  targetHalfEdge = customHalfEdge;
                }

                customHalfEdge = customHalfEdge.NextHEdge;

              } while (customHalfEdge != oneHEFace.WallHEdge);

              // Relinks the loop with two cross links so it is cut in two across from–t. One part
              // runs through oldHalfEdge and keeps the existing face, with WallHEdge set to
              // changeHalfEdge, and the other part runs through newHalfEdge.
              oneHEFace.WallHEdge = changeHalfEdge;

              oldHalfEdge.NextHEdge = targetHalfEdge.NextHEdge;
              newHalfEdge.NextHEdge = changeHalfEdge.NextHEdge;
              oldHalfEdge.WallHEdge = changeHalfEdge.WallHEdge;
              changeHalfEdge.NextHEdge = oldHalfEdge;
              oldHalfEdge.LeftHEdge = changeHalfEdge;
              targetHalfEdge.NextHEdge = newHalfEdge;
              newHalfEdge.LeftHEdge = targetHalfEdge;
              oldHalfEdge.NextHEdge.LeftHEdge = oldHalfEdge;
              newHalfEdge.NextHEdge.LeftHEdge = newHalfEdge;

              oneHEFace = EdgeStructureFactory.CreateHEFace();
              polyMesh.HEFaceArray.Add(oneHEFace);

              // A new face takes newHalfEdge as its wall, and every half-edge on that loop is
              // pointed to it.
              oneHEFace.WallHEdge = newHalfEdge;
              customHalfEdge = newHalfEdge;

              do
              {
                customHalfEdge.WallHEdge = oneHEFace;
                customHalfEdge = customHalfEdge.NextHEdge;
              } while (customHalfEdge != newHalfEdge);

              polyMesh.ResetHalfEdgeStructure();
              m_OperationType = OperationType.Marge;

              return;
            }
          }
        }

        i++;
      }

      // When no face qualifies nothing is added, but the operation is still set to Marge.
      this.m_OperationType = OperationType.Marge;
    }

    /// <summary>
    /// 在一条边当中间添加点
    /// </summary>
    /// <param name="he"></param>
    /// <returns></returns>
    private HEVertex InsertHalfEdgeMibVertex(HalfEdge he)
    {
      HalfEdgeStructure polyMesh = m_RectangularPolyMesh.PolyMesh;
      HEVertex res = null;
      // A null edge returns null and changes nothing.
      if (he != null)
      {
        res = EdgeStructureFactory.CreateHEVertex();
        polyMesh.HEVertexArray.Add(res);
        // The new vertex is the midpoint of the edge. Example: an edge from (0,0) to (4,2) gives
        // (2,1).
        res.X = (he.BeginVertex.X + he.OppositeHEdge.BeginVertex.X) / 2;
        res.Y = (he.BeginVertex.Y + he.OppositeHEdge.BeginVertex.Y) / 2;
        HalfEdge NewHalfEdge1 = EdgeStructureFactory.CreateHalfEdgeInstance();
        HalfEdge NewHalfEdge2 = EdgeStructureFactory.CreateHalfEdgeInstance();
        // NewHalfEdge1 begins at the new vertex and is linked in front of he in he's loop, taking
        // he's face, and NewHalfEdge2 is linked in front of n in n's loop. The twins are then
        // re-paired crosswise, he with NewHalfEdge2 and n with NewHalfEdge1, so each original pair
        // becomes two pairs that meet at res.
        HalfEdge n = he.OppositeHEdge;
        res.OutcomingHalfEdge = NewHalfEdge1;
        HalfEdge we = he.LeftHEdge;
        we.NextHEdge = NewHalfEdge1;
        NewHalfEdge1.LeftHEdge = we;
        NewHalfEdge1.NextHEdge = he;
        he.LeftHEdge = NewHalfEdge1;
        NewHalfEdge1.OppositeHEdge = n;
        NewHalfEdge1.BeginVertex = res;
        NewHalfEdge1.WallHEdge = he.WallHEdge;
        we = n.LeftHEdge;
        we.NextHEdge = NewHalfEdge2;
        NewHalfEdge2.LeftHEdge = we;
        NewHalfEdge2.NextHEdge = n;
        n.LeftHEdge = NewHalfEdge2;
        NewHalfEdge2.OppositeHEdge = he;
        NewHalfEdge2.BeginVertex = res;
        NewHalfEdge2.WallHEdge = n.WallHEdge;
        he.OppositeHEdge = NewHalfEdge2;
        n.OppositeHEdge = NewHalfEdge1;
        // Refreshes the back-links from each original half-edge's successor before the new
        // half-edges are added to the array and the structure is reset.
        he.NextHEdge.LeftHEdge = he;
        n.NextHEdge.LeftHEdge = n;
        polyMesh.HalfEdgeArray.Add(NewHalfEdge1);
        polyMesh.HalfEdgeArray.Add(NewHalfEdge2);
        polyMesh.ResetHalfEdgeStructure();
      }

      return res;
    }

    /// <summary>
    /// 按照 X 坐标排序
    /// </summary>
    /// <param name="what"></param>
    private static void SortHEVertexForCoordX(List<HEVertex> what)
    {
      int i, j;
      // A bubble sort that swaps when the left X is smaller, so the list ends in descending X
      // order. Example: X values 1, 3, 2 end as 3, 2, 1, and equal values are not swapped.
      for (j = what.Count - 1; j >= 0; j--)
      {
        for (i = 1; i <= j; i++)
        {
          if (ComparerVertexOfCoordX(what[i - 1], what[i]) < 0)
          {
            HEVertex c = what[i - 1];
            what[i - 1] = what[i];
            what[i] = c;
          }
        }
      }
    }

    /// <summary>
    /// 比较函数
    /// </summary>
    /// <param name="v1"></param>
    /// <param name="v2"></param>
    /// <returns></returns>
    private static int ComparerVertexOfCoordX(HEVertex v1, HEVertex v2)
    {
      float dt = v1.X;
      // Float CompareTo is negative when v1.X is less than v2.X, which is the case where the sort
      // above swaps.
      return dt.CompareTo(v2.X);
    }

    /// <summary>
    /// 按照 Y 坐标排序
    /// </summary>
    /// <param name="what"></param>
    private static void SortHEVertexForCoordY(List<HEVertex> what)
    {
      int i, j; HEVertex temp;

      // The same bubble sort on Y, giving descending Y order.
      for (j = what.Count - 1; j >= 0; j--)
      {
        for (i = 1; i <= j; i++)
        {
          if (ComparerVertextOfCoordY(what[i - 1], what[i]) < 0)
          {
            temp = what[i - 1];

            what[i - 1] = what[i];
            what[i] = temp;
          }
        }
      }
    }

    /// <summary>
    /// 比较函数
    /// </summary>
    /// <param name="v1"></param>
    /// <param name="v2"></param>
    /// <returns></returns>
    private static int ComparerVertextOfCoordY(HEVertex v1, HEVertex v2)
    {
      float dt = v1.Y;
      // Negative when v1.Y is less than v2.Y, which makes the sort above swap.
      return dt.CompareTo(v2.Y);
    }

    #endregion
  }
}
