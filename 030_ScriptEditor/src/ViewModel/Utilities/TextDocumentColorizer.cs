/*
 * Paints a light green background under document segments that the find and replace view model
 * supplies. AvalonEdit calls ColorizeLine for each rendered line, and only the parts of segments
 * on that line are painted. Callers clear or add segments and then redraw the text view
 * themselves.
 */
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows.Media;
using ICSharpCode.AvalonEdit.Document;
using ICSharpCode.AvalonEdit.Rendering;

namespace ScriptEditor.ViewModel.Utilities
{
    public class TextDocumentColorizer : DocumentColorizingTransformer
    {
        /// <summary>
        /// Read on every render; changes show only after the owner redraws the view.
        /// </summary>
        private Collection<TextSegment> highlightSegments = new Collection<TextSegment>();

        #region Implementation of TextDocumentColorizer

        public void ClearHighlightSegments()
        {
            highlightSegments.Clear();
        }

        public void AddHighlightSegment(TextSegment textSegment)
        {
            highlightSegments.Add(textSegment);
        }

        #endregion

        #region Overriden Methods

        protected override void ColorizeLine(DocumentLine line)
        {
            // For each of the segments that intersect with the line, highlight that part of the line
            // using a specific highlight color
            foreach (var segment in highlightSegments.Where(e => e.EndOffset > line.Offset && e.StartOffset < line.EndOffset))
            {
                // The segment is clipped to the line: a line from 10 to 20 and a segment from 18
                // to 25 give 18 to 20 here. The filter above skips segments that only touch the
                // line's edges.
                int colorizationStart = segment.StartOffset >= line.Offset ? segment.StartOffset : line.Offset;
                int colorizationEnd = segment.EndOffset <= line.EndOffset ? segment.EndOffset : line.EndOffset;

                ChangeLinePart(colorizationStart, colorizationEnd, (element => element.BackgroundBrush = new SolidColorBrush(Colors.LightGreen)));
            }
        }

        #endregion
    }
}
