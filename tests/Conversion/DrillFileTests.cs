using System.IO;
using System.Linq;
using System.Text;
using Ixtador.Conversion.Files.EventArguments;
using Ixtador.Conversion.Files.Readers;
using Ixtador.Conversion.Files.Readers.DrillFile;
using Ixtador.Framework.Shapes;
using Xunit;

namespace Tests.Conversion
{
    /// <summary>
    /// Import of drill files: the CSV drill reader that DrillFileReader hands the file to.
    /// DrillFileReader itself starts in FileReader.ReadDocument, which reads a hidden string, so the
    /// test gives the reader its document and text the way DrillFileReader does.
    /// </summary>
    public class DrillFileTests
    {
        private static ShapeDocument Read(string text, ErrorInformationEventArgs errors)
        {
            var document = new ShapeDocument();
            var reader = new CsvDrillFileReader();
            reader.SetErrorInformation(errors);
            reader.SetDocument(document);
            reader.SetReader(new StreamReader(new MemoryStream(Encoding.ASCII.GetBytes(text))));
            reader.ReadFile();
            return document;
        }

        [Fact]
        public void EachLineBecomesADrillDot()
        {
            var errors = new ErrorInformationEventArgs();
            ShapeDocument document = Read("569.170,-136.076,0.600000\n23.367,-42.464,0.600000\nEND\n", errors);

            // The dots go to the drill layer the reader adds, not to the document's first layer.
            IxtadorDot[] dots = document.LayerList[document.LayerList.Count - 1].ShapeList.OfType<IxtadorDot>().ToArray();
            Assert.Equal(2, dots.Length);
            Assert.Equal(569.17f, dots[0].X, 3);
            Assert.Equal(-136.076f, dots[0].Y, 3);
            Assert.Equal(23.367f, dots[1].X, 3);
            Assert.Equal("Drill", document.LayerList[document.LayerList.Count - 1].LayerName);
            Assert.Empty(errors.ErrorInformation);
        }

        [Fact]
        public void AWrongLineStopsReadingWithTheReadersError()
        {
            var errors = new ErrorInformationEventArgs();
            ShapeDocument document = Read("1.5,2.5\nG01 X3\n4,5\n", errors);

            // The dot before the bad line stays; reading ends at it.
            Assert.Single(document.LayerList[document.LayerList.Count - 1].ShapeList.OfType<IxtadorDot>());
            Assert.Equal(new[] { "An invalid format was found." }, errors.ErrorInformation.ToArray());
        }

        [Fact]
        public void ReadingWithoutADocumentThrowsTheReadersError()
        {
            var reader = new CsvDrillFileReader();
            reader.SetErrorInformation(new ErrorInformationEventArgs());
            reader.SetReader(new StreamReader(new MemoryStream(Encoding.ASCII.GetBytes("1,2\n"))));
            var error = Assert.Throws<FileReadingException>(() => reader.ReadFile());
            Assert.Equal("There is no shape document to read the drill file into.", error.Message);
        }
    }
}
