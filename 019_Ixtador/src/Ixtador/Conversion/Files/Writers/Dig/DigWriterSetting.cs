/*
 * Adds no members, so Dig writers use only WriterSetting's settings and defaults.
 */
namespace Ixtador.Conversion.Files.Writers.Dig
{
    public sealed class DigWriterSetting : WriterSetting
    {
    }
}
