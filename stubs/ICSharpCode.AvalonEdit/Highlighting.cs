// Stand-in for the syntax highlighting registry of ICSharpCode.AvalonEdit (not served by NuGet
// here): only the members that 030_ScriptEditor calls. Definitions are read and registered by name
// and file extension, and XAML names them by name; their colours are not read, so the editor shows
// the text in one colour.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.Xml;

namespace ICSharpCode.AvalonEdit.Highlighting
{
    /// <summary>A highlighting definition read from an .xshd file; XAML names it by its registered name.</summary>
    [TypeConverter(typeof(HighlightingDefinitionTypeConverter))]
    public interface IHighlightingDefinition
    {
        string Name { get; }
    }

    /// <summary>Turns a name given in XAML into the definition registered under it.</summary>
    public sealed class HighlightingDefinitionTypeConverter : TypeConverter
    {
        public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType) => sourceType == typeof(string);

        public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value) => HighlightingManager.Instance.GetDefinition((string)value);
    }

    /// <summary>Holds the highlighting definitions by name and by file extension.</summary>
    public class HighlightingManager
    {
        private readonly Dictionary<string, IHighlightingDefinition> byName = new Dictionary<string, IHighlightingDefinition>();
        private readonly Dictionary<string, IHighlightingDefinition> byExtension = new Dictionary<string, IHighlightingDefinition>(StringComparer.OrdinalIgnoreCase);

        public static HighlightingManager Instance { get; } = new HighlightingManager();

        /// <summary>The definition registered under the name, or null.</summary>
        public IHighlightingDefinition GetDefinition(string name)
        {
            lock (byName)
            {
                return byName.TryGetValue(name, out IHighlightingDefinition definition) ? definition : null;
            }
        }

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
