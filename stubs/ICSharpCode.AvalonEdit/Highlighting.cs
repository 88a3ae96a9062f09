// Stand-in for the syntax highlighting registry of ICSharpCode.AvalonEdit (not served by NuGet
// here): only the members that 030_ScriptEditor calls. Definitions are read and registered by name
// and file extension; WPF does not run here, so nothing is coloured.
using System;
using System.Collections.Generic;
using System.Xml;

namespace ICSharpCode.AvalonEdit.Highlighting
{
    /// <summary>A highlighting definition read from an .xshd file.</summary>
    public interface IHighlightingDefinition
    {
        string Name { get; }
    }

    /// <summary>Holds the highlighting definitions by name and by file extension.</summary>
    public class HighlightingManager
    {
        private readonly Dictionary<string, IHighlightingDefinition> byName = new Dictionary<string, IHighlightingDefinition>();
        private readonly Dictionary<string, IHighlightingDefinition> byExtension = new Dictionary<string, IHighlightingDefinition>(StringComparer.OrdinalIgnoreCase);

        public static HighlightingManager Instance { get; } = new HighlightingManager();

        public void RegisterHighlighting(string name, string[] extensions, IHighlightingDefinition highlighting)
        {
            if (highlighting == null)
            {
                throw new ArgumentNullException(nameof(highlighting));
            }
            lock (byName)
            {
                if (name != null)
                {
                    byName[name] = highlighting;
                }
                foreach (string extension in extensions ?? new string[0])
                {
                    byExtension[extension] = highlighting;
                }
            }
        }
    }
}

namespace ICSharpCode.AvalonEdit.Highlighting.Xshd
{
    /// <summary>Reads an .xshd highlighting definition.</summary>
    public static class HighlightingLoader
    {
        /// <summary>Reads the document and keeps the name its root element gives.</summary>
        public static IHighlightingDefinition Load(XmlReader reader, HighlightingManager resolver)
        {
            XmlDocument document = new XmlDocument();
            document.Load(reader);
            return new XshdDefinition(document.DocumentElement?.GetAttribute("name"));
        }

        private sealed class XshdDefinition : IHighlightingDefinition
        {
            public XshdDefinition(string name)
            {
                Name = name;
            }

            public string Name { get; }
        }
    }
}
