using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using HelpViewer;
using HelpViewer.ViewModel;
using Xunit;

namespace Tests.HelpViewer
{
    public class ChmContentReaderTests
    {
        // help.chm was compiled (chmcmd) from a sitemap of two entries, the second a folder of two
        // pages; the sitemap is stored compressed. Its contents read back as that tree, each page
        // linked inside the help file.
        [Fact]
        public void TheContentsOfAHelpFileReadBackAsATree()
        {
            string chm = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "HelpViewer", "help.chm");

            IList<ContentNode> nodes = ChmContentReader.Read(chm);

            Assert.Equal(new[] { "Welcome", "Drawing & Editing" }, nodes.Select(n => n.Title));
            Assert.Equal("mk:@MSITStore:" + chm + "::/index.htm", nodes[0].Link);
            Assert.Null(nodes[1].Link);
            Assert.Equal(new[] { "Getting started", "Lines" }, nodes[1].Children.Select(n => n.Title));
            Assert.EndsWith("::/html/lines.htm", nodes[1].Children[1].Link);
        }
    }
}
