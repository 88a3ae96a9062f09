using WelveVex.Extension.Shapes;
using System.Drawing;

namespace WelveVex.Extension.Controls.Canvas;

/// <summary>
/// 提供图像与对象信息映射
/// </summary>
public struct ShapeImageMapper
{
    private ShapeType shapeType;
    private Image image;

    /// <summary>
    /// 初始化一个新的结构体实例。
    /// </summary>
    /// <param name="shapeType">图形类型。</param>
    /// <param name="image">图像对象。</param>
    public ShapeImageMapper(ShapeType shapeType, Image image)
    {
        this.shapeType = shapeType;
        // Keeps a reference to the image and never disposes it.
        this.image = image;
    }

    /// <summary>
    /// 获取图形类型。
    /// </summary>
    public ShapeType ShapeType
    {
        get
        {
            return this.shapeType;
        }
    }

    /// <summary>
    /// 获取图像。
    /// </summary>
    public Image ShapeImage
    {
        get
        {
            return image;
        }
    }
}
