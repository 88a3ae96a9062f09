namespace Ixtador.Conversion.Files.Readers
{
    /// <summary>
    /// Common import settings; a reader that asks for settings through ReaderSettingRequesting
    /// hands out its own derived setting.
    /// </summary>
    public class ReaderSetting
    {
        public ReaderSetting()
        {
        }
    }
}
