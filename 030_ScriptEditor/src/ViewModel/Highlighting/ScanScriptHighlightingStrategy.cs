/*
 * Loads the ScanScript syntax-highlighting definition from an XSHD file embedded in the assembly
 * and registers it with AvalonEdit's HighlightingManager under the name "ScanScript" for ".lsc"
 * files. Init can be called more than once.
 */
using System;
using System.Xml;
using System.IO;

using ICSharpCode.AvalonEdit.Highlighting;
using ICSharpCode.AvalonEdit.Highlighting.Xshd;

namespace ScriptEditor.ViewModel.Highlighting
{
    class ScanScriptHighlightingStrategy
    {
        private static IHighlightingDefinition scanScriptHighlightingStrategy = null;
        private static object scanScriptHighlightingStrategyLock = new object();

        public static void Init()
        {
            lock (scanScriptHighlightingStrategyLock)
            {
                // The null check under the lock makes later calls no-ops. If the resource is
                // missing or loading throws, the field stays null and the next call tries again.
                if (scanScriptHighlightingStrategy == null)
                {
                    using (Stream s = typeof(ScriptEditorControlVM).Assembly.GetManifestResourceStream("ScriptEditor.ViewModel.Highlighting.ScanScriptHighlightingStrategy." + "xshd"))
                    {
                        if (s == null)
                        {
                            throw new InvalidOperationException("Could not find embedded resource");
                        }
                        using (XmlReader reader = new XmlTextReader(s))
                        {
                            scanScriptHighlightingStrategy = HighlightingLoader.Load(reader, HighlightingManager.Instance);
                        }
                    }
                    HighlightingManager.Instance.RegisterHighlighting("ScanScript", new string[] { ".lsc" }, scanScriptHighlightingStrategy);
                }
            }
        }
    }
}
