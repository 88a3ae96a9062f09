namespace Ixtador.Conversion.Files.Readers.Metafile
{
    /// <summary>
    /// Mapping mode of a metafile (SetMapMode record), with the values the records store.
    /// </summary>
    public enum MapMode
    {
        MMText = 1,
        MMLOMetric = 2,
        MmhiMetric = 3,
        MmloEnglish = 4,
        MmhiEnglish = 5,
        MMTwips = 6,
        MMIsoTropic = 7,
        MMAnisoTropic = 8
    }
}
