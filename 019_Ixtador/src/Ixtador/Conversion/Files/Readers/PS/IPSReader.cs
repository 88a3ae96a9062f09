using System;
using System.Collections.Generic;
using App.Fonts;
using Ixtador.Conversion.Files.Algorithms;

namespace Ixtador.Conversion.Files.Readers.PS
{
    /// <summary>
    /// A reader of one PostScript-family format (PS, EPS, AI or PDF) that PSReader drives: it reads
    /// into the document it is given and reports the fonts and texts it could not lay out yet.
    /// </summary>
    internal interface IPSReader : IFileReader
    {
        FileInformation FileInfo { get; }

        IList<UnprocessedText> UnprocessedTextList { get; }

        IList<string> UnavailableFonts { get; }

        IList<string> AvailableFonts { get; }

        /// <summary>
        /// Raised to ask the caller something while reading, such as the page to read.
        /// </summary>
        event EventHandler<EventArgs> NotificationRequesting;
    }
}
