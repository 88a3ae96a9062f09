namespace Ixtador.Conversion.Files.Readers.Metafile
{
    /// <summary>
    /// Direction in which a metafile's y coordinates grow: down the page (device and text
    /// mapping) or up the page (the metric and English mapping modes).
    /// </summary>
    public enum YAxisOrientation
    {
        TopToBottom,
        BottomToTop
    }
}
