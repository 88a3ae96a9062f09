namespace Ixtador.Conversion.Files.Readers.Metafile
{
    /// <summary>
    /// Record types of an enhanced metafile (EMR_* of the EMF format). EmfReader switches on the
    /// record type word it reads from each record header.
    /// </summary>
    internal enum EmfFunction
    {
        Header = 1,
        PolyBezier = 2,
        Polygon = 3,
        Polyline = 4,
        PolyBezierTo = 5,
        PolylineTo = 6,
        PolyPolyline = 7,
        PolyPolygon = 8,
        SetWindowExtEx = 9,
        SetWindowOrgEx = 10,
        SetViewportExtEx = 11,
        SetViewportOrgEx = 12,
        SetBrushOrgEx = 13,
        Eof = 14,
        SetPixel = 15,
        SetMapperFlags = 16,
        SetMapMode = 17,
        SetBkMode = 18,
        SetPolyFillMode = 19,
        SetROP2 = 20,
        SetStretchBltMode = 21,
        SetTextAlign = 22,
        SetColorAdjustment = 23,
        SetTextColor = 24,
        SetBkColor = 25,
        OffsetClipRgn = 26,
        MoveToEx = 27,
        SetMetaRgn = 28,
        ExcludeClipRect = 29,
        IntersectClipRect = 30,
        ScaleViewportExtEx = 31,
        ScaleWindowExtEx = 32,
        SaveDC = 33,
        RestoreDC = 34,
        SetWorldTransform = 35,
        ModifyWorldTransform = 36,
        SelectObject = 37,
        CreatePen = 38,
        CreateBrushIndirect = 39,
        DeleteObject = 40,
        AngleArc = 41,
        Ellipse = 42,
        Rectangle = 43,
        RoundRect = 44,
        Arc = 45,
        Chord = 46,
        Pie = 47,
        SelectPalette = 48,
        CreatePalette = 49,
        SetPaletteEntries = 50,
        ResizePalette = 51,
        RealizePalette = 52,
        ExtFloodFill = 53,
        LineTo = 54,
        ArcTo = 55,
        PolyDraw = 56,
        SetArcDirection = 57,
        SetMiterLimit = 58,
        BeginPath = 59,
        EndPath = 60,
        CloseFigure = 61,
        FillPath = 62,
        StrokeAndFillPath = 63,
        StrokePath = 64,
        FlattenPath = 65,
        WidenPath = 66,
        SelectClipPath = 67,
        AbortPath = 68,
        Reserved69 = 69,
        GdiComment = 70,
        FillRegion = 71,
        FrameRgn = 72,
        InvertRgn = 73,
        PaintRgn = 74,
        ExtSelectClipRgn = 75,
        BitBlt = 76,
        StretchBlt = 77,
        MaskBlt = 78,
        PlgBlt = 79,
        SetDIBitsToDevice = 80,
        StretchDIBits = 81,
        ExtCreateFontIndirectW = 82,
        ExtTextOutA = 83,
        ExtTextOutW = 84,
        PolyBezier16 = 85,
        Polygon16 = 86,
        Polyline16 = 87,
        PolyBezierTo16 = 88,
        PolylineTo16 = 89,
        PolyPolyline16 = 90,
        PolyPolygon16 = 91,
        PolyDraw16 = 92,
        /// <summary>EMR_CREATEMONOBRUSH, read as a filling brush like the pattern brush.</summary>
        CreateSolidBrush = 93,
        CreateDibPatternBrushPt = 94,
        ExtCreatePen = 95,
        PolyTextOutA = 96,
        PolyTextOutW = 97,
        SetIcmMode = 98,
        CreateColorSpace = 99,
        SetColorSpace = 100,
        DeleteColorSpace = 101,
        CreateColorSpaceW = 122
    }

    /// <summary>
    /// Function numbers of the Windows metafile records WmfReader handles (META_* of the WMF
    /// format), as the record's function word holds them. The numbers are those MetafileShapeReader
    /// switches on; three names stand for the record that shares their slot there: FillRegion is
    /// META_SETPOLYFILLMODE (the reader only switches filling on or off), CreateRegion is
    /// META_SELECTCLIPREGION (it only fills a slot in the object table) and CreatePatternBrush16 is
    /// META_DIBCREATEPATTERNBRUSH.
    /// </summary>
    internal static class RecordMetafile
    {
        public const int SaveDC = 0x001E;
        public const int CreatePalette = 0x00F7;
        public const int SetMapMode = 0x0103;
        public const int FillRegion = 0x0106;
        public const int SetTextCharExtra = 0x0108;
        public const int RestoreDC = 0x0127;
        public const int CreateRegion = 0x012C;
        public const int SelectObject = 0x012D;
        public const int SetTextAlign = 0x012E;
        public const int CreatePatternBrush16 = 0x0142;
        public const int DeleteObject = 0x01F0;
        public const int CreatePatternBrush = 0x01F9;
        public const int SetWindowOrg = 0x020B;
        public const int SetWindowExt = 0x020C;
        public const int SetViewportOrg = 0x020D;
        public const int SetViewportEXT = 0x020E;
        public const int LineTo = 0x0213;
        public const int MoveTo = 0x0214;
        public const int CreatePenIndirect = 0x02FA;
        public const int CreateFontIndirect = 0x02FB;
        public const int CreateBrushIndirect = 0x02FC;
        public const int Polygon16 = 0x0324;
        public const int Polyline16 = 0x0325;
        public const int ScaleWindowExt = 0x0410;
        public const int ScaleViewportExt = 0x0412;
        public const int Ellipse = 0x0418;
        public const int Rectangle = 0x041B;
        public const int Textout = 0x0521;
        public const int PolyPolygon16 = 0x0538;
        public const int RoundRect = 0x061C;
        public const int CreateRegion16 = 0x06FF;
        public const int Arc = 0x0817;
        public const int Pie = 0x081A;
        public const int Chord = 0x0830;
        public const int ExtTextOut = 0x0A32;
    }

    /// <summary>
    /// Stock objects a metafile selects by index with the high bit set.
    /// </summary>
    internal enum StockObject : uint
    {
        WhiteBrush = 0x80000000,
        LtGrayBrush = 0x80000001,
        GrayBrush = 0x80000002,
        DkGrayBrush = 0x80000003,
        BlackBrush = 0x80000004,
        NullBrush = 0x80000005,
        WhitePen = 0x80000006,
        BlackPen = 0x80000007,
        NullPen = 0x80000008,
        OemFixedFont = 0x8000000A,
        AnsiFixedFont = 0x8000000B,
        AnsiVarFont = 0x8000000C,
        SystemFont = 0x8000000D,
        DeviceDefaultFont = 0x8000000E,
        DefaultPalette = 0x8000000F,
        SystemFixedFont = 0x80000010,
        DefaultGuiFont = 0x80000011
    }

    /// <summary>
    /// How EMR_MODIFYWORLDTRANSFORM combines its matrix with the current world transform.
    /// </summary>
    internal enum ModeXForm
    {
        MWLoadIdentity = 1,
        MWLeftmultiply = 2,
        MWRightmultiply = 3,
        MWSet = 4
    }

    /// <summary>
    /// Brush styles of a LOGBRUSH; WmfReader only tests for the hollow brush.
    /// </summary>
    internal enum BrushStyle
    {
        BsSolid = 0,
        BsNull = 1,
        BsHatched = 2,
        BsPattern = 3
    }
}
