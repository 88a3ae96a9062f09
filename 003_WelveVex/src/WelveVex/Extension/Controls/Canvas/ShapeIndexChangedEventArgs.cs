/*
 * Describes a shape's change of position inside a layer as a before and after index plus that
 * layer; all three values can be given to the constructor or changed later through the properties.
 */
using WelveVex.Extension.Shapes;
using System;

namespace WelveVex.Extension.Controls.Canvas;

/// <summary>
/// 提供图层中图形对象索引发生变化事件的事件信息。
/// </summary>
public class ShapeIndexChangedEventArgs : EventArgs
{
    /// <summary>
    /// With the parameterless constructor both indices stay 0 and the layer stays null until they
    /// are set.
    /// </summary>
    private int beforeIndex;
    private int afterIndex;
    private Layer layer;

    /// <summary>
    /// 初始化类的新实例。
    /// </summary>
    public ShapeIndexChangedEventArgs()
    {
    }

    /// <summary>
    /// 初始化 <see cref="T:WelveVex.Extension.Controls.Canvas.ShapeIndexChangedEventArgs" />类的新实例。
    /// </summary>
    public ShapeIndexChangedEventArgs(Layer layer, int beforeIndex, int afterIndex)
    {
        // Example: moving a shape from index 3 to index 0 gives BeforeIndex 3 and AfterIndex 0;
        // nothing checks the two against each other or the layer, so equal or negative values are
        // stored as given.
        this.layer = layer;
        this.beforeIndex = beforeIndex;
        this.afterIndex = afterIndex;
    }

    /// <summary>
    /// 获取或设置图形对象的修改前的索引。
    /// </summary>
    public int BeforeIndex
    {
        get
        {
            return this.beforeIndex;
        }
        set
        {
            this.beforeIndex = value;
        }
    }

    /// <summary>
    /// 获取或设置图形对象的修改后的索引。
    /// </summary>
    public int AfterIndex
    {
        get
        {
            return afterIndex;
        }
        set
        {
            afterIndex = value;
        }
    }

    /// <summary>
    /// 获取或设置索引发生变化的图层。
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
}
