/*
 * Carries an optional layer and a list of shapes for shape events; every constructor creates the
 * list first, so Shapes is never null, while Layer stays null until a caller sets it.
 */
using WelveVex.Extension.Shapes;
using System;
using System.Collections.Generic;

namespace WelveVex.Extension.Controls.Canvas;

/// <summary>
/// 提供图形的图层以及包含的图形信息供事件参数类存储与访问。
/// </summary>
public class ShapeEventArgs : EventArgs
{
    private Layer layer;
    private List<ShapeBase> shapes;

    /// <summary>
    /// 初始化类的新实例。
    /// </summary>
    public ShapeEventArgs()
    {
        this.shapes = new List<ShapeBase>();
    }

    /// <summary>
    /// 初始化类的新实例。
    /// </summary>
    /// <param name="shape">附加至事件参数的图形对象。</param>
    public ShapeEventArgs(ShapeBase shape)
    {
        this.shapes = new List<ShapeBase>();
        // A null shape is not rejected here; it is stored as the list's single entry.
        shapes.Add(shape);
    }

    /// <summary>
    /// 初始化类的新实例。
    /// </summary>
    /// <param name="shapeList">附加至事件参数的图形对象列表。</param>
    public ShapeEventArgs(IEnumerable<ShapeBase> shapeList)
    {
        this.shapes = new List<ShapeBase>();
        // The shapes are copied into a new list, so later changes to the passed-in sequence are
        // not seen; a null sequence makes AddRange throw ArgumentNullException.
        shapes.AddRange(shapeList);
    }

    /// <summary>
    /// 获取或设置发生事件的图层。
    /// </summary>
    public Layer Layer
    {
        get
        {
            return this.layer;
        }
        set
        {
            this.layer = value;
        }
    }

    /// <summary>
    /// 获取包含在事件参数中的图形对象列表。
    /// </summary>
    public IEnumerable<ShapeBase> Shapes
    {
        get
        {
            return this.shapes;
        }
    }
}
