/*
 * Holds the settings for the Cmd writer. It carries the base WriterSetting values plus the largest
 * writing step along X and Y, both starting at 32767. It also has a flag that enables the writing
 * limit, which starts false.
 */
namespace Ixtador.Conversion.Files.Writers.Cmd
{
  public sealed class CmdWriterSetting : WriterSetting
  {
    /// <summary>
    /// X方向の最大書込送りピッチ
    /// </summary>
    private float largest_writing_step_x_direction;

    /// <summary>
    /// Y方向の最大書込送りピッチ
    /// </summary>
    private float largest_writing_step_y_direction;

    /// <summary>
    /// 書込禁止範囲を有効にするか
    /// </summary>
    private bool is_writing_limit_enable;


    /// <summary>
    /// デフォルトコンストラクタ
    /// </summary>
    public CmdWriterSetting()
    {
      // Both step defaults are 32767. The setters below store any float, including zero or
      // negative values, without checking.
      largest_writing_step_x_direction = 32767;
      largest_writing_step_y_direction = 32767;
    }

    /// <summary>
    /// X方向の最大書込送りピッチ
    /// </summary>
    public float LargestWritingStepXDirection
    {
      get { return largest_writing_step_x_direction; }
      set { largest_writing_step_x_direction = value; }
    }

    /// <summary>
    /// Y方向の最大書込送りピッチ
    /// </summary>
    public float LargestWritingStepYDirection
    {
      get { return largest_writing_step_y_direction; }
      set { largest_writing_step_y_direction = value; }
    }

    /// <summary>
    /// 書込禁止設定の有無
    /// </summary>
    public bool EnableWritingLimit
    {
      // The flag stays false until it is set, because the constructor never assigns it.
      get { return is_writing_limit_enable; }
      set { is_writing_limit_enable = value; }
    }
  }
}
