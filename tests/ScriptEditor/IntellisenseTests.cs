using System;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using ScriptEditor.Intellisense;
using Xunit;

namespace Tests.ScriptEditor
{
    public class IntellisenseTests
    {
        // The default data shipped beside the program lists the script language's keywords; the
        // completion list offers them, and those that introduce a new name hold completion back.
        [Fact]
        public void TheShippedKeywordsAreOffered()
        {
            string path = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "ScriptIntellisense.xml");
            var blocks = new Collection<IntellisenseDataBlock> { ScriptIntellisenseExports.DeserializeStaticDataBock(path) };

            var offered = ScriptIntellisenseHelper.GetCompletionData(blocks).Select(d => d.Text).ToList();

            Assert.Equal(new[] { "if", "else", "elseif", "for", "while", "repeat", "function", "end", "until", "local" }, offered);
            Assert.True(blocks[0].KeywordSet.Single(k => k.Name == "local").SuppressAutoComplete);
            Assert.False(blocks[0].KeywordSet.Single(k => k.Name == "if").SuppressAutoComplete);
            // A missing file gives an empty block, not an error.
            Assert.Empty(ScriptIntellisenseExports.DeserializeStaticDataBock(path + ".missing").KeywordSet);
        }

        // Typing "Laser.Sc" names the library before the dot and the partly typed member; the
        // completion list then holds the library's members, and an unknown name gives nothing.
        [Fact]
        public void CompletionAfterADotListsTheMembersOfWhatPrecedesIt()
        {
            var laser = new ScanScriptLibrary { Name = "Laser" };
            laser.FunctionSet.Add(new ScanScriptFunction { Name = "Scan" });
            laser.PropertySet.Add(new ScanScriptProperty { Name = "Power" });
            var block = new IntellisenseDataBlock();
            block.LibrarySet.Add(laser);
            var blocks = new Collection<IntellisenseDataBlock> { block };

            string text = "x = 1\nLaser.Sc";
            string typed = null;
            Collection<string> entities = ScriptIntellisenseHelper.GetEntitiesBesideControlSpace(text, text.Length, 0, ref typed);

            Assert.Equal("Sc", typed);
            Assert.Equal(new[] { "Laser" }, entities);
            Assert.Equal(new[] { "Power", "Scan" }, ScriptIntellisenseHelper.GetCompletionDataForEntities(blocks, entities).Select(d => d.Text).OrderBy(t => t));
            Assert.Empty(ScriptIntellisenseHelper.GetCompletionDataForEntities(blocks, new[] { "Camera" }));
        }

        // Two user definitions of Mark give two overloads; opening its call shows both, and a
        // comma picks the overload whose parameter count fits best. A definition inside a comment
        // is no function.
        [Fact]
        public void InsightShowsEachOverloadOfAFunction()
        {
            string script = "function Mark(x, y)\nend\n--function Mark(a, b, c)\nfunction Mark(x)\nend\nMark(1";
            var mark = new ScanScriptFunction { Name = "Mark" };
            foreach (int at in ScriptIntellisenseHelper.GetAllOccurencesOfString(script, "function "))
            {
                int lineStart = script.LastIndexOf('\n', at) + 1;
                if (!ScriptIntellisenseHelper.InsideComments(script, at, lineStart))
                {
                    mark.FunctionOverloads.Add(ScriptIntellisenseHelper.GetUserFunctionOverload(script, at));
                }
            }
            var block = new IntellisenseDataBlock();
            block.FunctionSet.Add(mark);
            var blocks = new Collection<IntellisenseDataBlock> { block };

            int argument = 0;
            bool invalid = false;
            Collection<string> call = ScriptIntellisenseHelper.GetFullNamespaceOfFunction(script, script.Length, ",", ref argument, ref invalid);

            Assert.Equal(new[] { "Mark" }, call);
            Assert.Equal(2, argument);
            Assert.Equal(new[] { "Varies Mark( x,  y)", "Varies Mark( x)" }, ScriptIntellisenseHelper.GetInsightData(blocks, call).Select(i => i.Header));
            Assert.Equal(0, ScriptIntellisenseHelper.GetDefaultOverloadNumber(blocks, call, argument));
            Assert.Equal(1, ScriptIntellisenseHelper.GetDefaultOverloadNumber(blocks, call, 1));
        }
    }
}
