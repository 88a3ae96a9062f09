using System.Collections.Generic;
using HelpViewer;
using Xunit;

namespace Tests.HelpViewer
{
    public class HtmlTokenizerTests
    {
        // A help page's tags come out one by one, with their attributes, and the text between
        // them is skipped; an unclosed tag at the end runs to the end of the page.
        [Fact]
        public void TheTagsOfAHelpPageComeOutInTurn()
        {
            var tokenizer = new HtmlTokenizer("<HTML><BODY><UL>\n<LI> <OBJECT type=\"text/sitemap\"><param name=\"Name\" value=\"Start\"></OBJECT>text</UL><BR");
            var tokens = new List<string>();
            while (tokenizer.MoveNext())
            {
                tokens.Add(tokenizer.CurrentToken);
            }

            Assert.Equal(new[] { "<HTML>", "<BODY>", "<UL>", "<LI>", "<OBJECT type=\"text/sitemap\">", "<param name=\"Name\" value=\"Start\">", "</OBJECT>", "</UL>", "<BR" }, tokens);
            Assert.False(new HtmlTokenizer("no tags").MoveNext());
        }
    }
}
