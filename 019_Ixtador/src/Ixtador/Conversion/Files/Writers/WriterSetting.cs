/*
 * Holds the settings that writers share: the actual marking height, a writing accuracy kept
 * between 0 and 15, and flags for shapes and layers that must not be written. The Cmd and Dig
 * writer settings derive from it. Only the accuracy setter checks its input; the other properties
 * store whatever they are given.
 */
using System;
using Ixtador.Framework.Shapes;

namespace Ixtador.Conversion.Files.Writers
{
  public class WriterSetting
  {
    /// <summary>
    /// 書込実高
    /// </summary>
    private float actual_marking_height;

    /// <summary>
    /// 書込精度(0～15)
    /// </summary>
    private int writing_accuracy;

    /// <summary>
    /// 書込不可図形の種別
    /// </summary>
    private IxtadorShapeFlags not_writable_shape_flag;

    /// <summary>
    /// 書込不可レイヤの種別
    /// </summary>
    private IxtadorLayerFlags not_writable_layer_flag;


    /// <summary>
    /// デフォルトコンストラクタ
    /// </summary>
    public WriterSetting()
    {
      // Accuracy starts at 6 and height at 1, while both flag fields keep their default enum
      // value.
      writing_accuracy = 6;
      actual_marking_height = 1;
    }

    /// <summary>
    /// 書込実高
    /// </summary>
    public float ActualMarkingHeight
    {
      get { return actual_marking_height; }
      set { actual_marking_height = value; }
    }

    /// <summary>
    /// 書込精度
    /// </summary>
    public int WritingAccuracy
    {
      get { return writing_accuracy; }
      set
      {
        // Both bounds are inclusive, so 0 and 15 are stored. A value of -1 or 16 throws and leaves
        // the previous accuracy unchanged.
        if (value < 0 || 15 < value) {
          throw new ArgumentOutOfRangeException("value", "IxtadorFile.WriterSetting.WritingAccuracyAccessor: The writing accuracy is invalid. The valid range of the writing accuracy is between 0 and 15.");
        }
        else {
          writing_accuracy = value;
        }
      }
    }

    /// <summary>
    /// 書込不可図形の種別
    /// </summary>
    public IxtadorShapeFlags NotWritableShapeFlag
    {
      get { return not_writable_shape_flag; }
      set { not_writable_shape_flag = value; }
    }

    /// <summary>
    /// 書込不可レイヤの種別
    /// </summary>
    public IxtadorLayerFlags NotWritableLayerFlag
    {
      get { return not_writable_layer_flag; }
      set { not_writable_layer_flag = value; }
    }
  }
}
