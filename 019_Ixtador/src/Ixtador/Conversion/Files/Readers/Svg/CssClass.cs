using System.Collections.Generic;
using App.Fonts;
using Ixtador.Conversion.Files.Writers.Svg;

namespace Ixtador.Conversion.Files.Readers.Svg
{
    public struct CssClass
    {
        private string _mName;

        /// <summary>
        /// The list reference is fixed at construction, and Properties hands out this same list, so
        /// callers fill it in place and copies of the struct share it.
        /// </summary>
        private readonly IList<SvgAttribute> _mProperties;

        public CssClass(string name)
        {
            _mName = name;
            _mProperties = new List<SvgAttribute>();
        }

        public string Name => _mName;

        public IList<SvgAttribute> Properties => _mProperties;

        public bool ContainsProperty(string propertyName)
        {
            var contains = false;
            for (var i = 0; i < _mProperties.Count; i++)
            {
                // A property whose name equals this string-table entry acts as a container: the
                // search checks its values for propertyName instead of its own name.
                if (_mProperties[i].Name == StringTable.A(14254))
                {
                    for (var v = 0; v < _mProperties[i].Values.Count; v++)
                        if (_mProperties[i].Values[v].AttributeValue == propertyName)
                        {
                            contains = true;

                            // This break leaves only the value loop, so the outer scan goes on,
                            // but contains stays true.
                            break;
                        }
                }
                else if (_mProperties[i].Name == propertyName)
                {
                    contains = true;

                    break;
                }
            }

            return contains;
        }

        public bool Equals(CssClass other)
        {
            if (_mName != other._mName)
                return false;

            // Property contents are not compared, so two classes named btn with two properties
            // each are equal.
            return _mProperties.Count == other._mProperties.Count;
        }

        public override int GetHashCode()
        {
            // Equal classes share name and count, so they hash alike; btn with 2 properties gives
            // 3 ^ 2 = 1.
            return _mName.Length ^ _mProperties.Count;
        }

        public override bool Equals(object obj)
        {
            if (!(obj is CssClass))
                return false;

            return Equals((CssClass)obj);
        }

        public static bool operator ==(CssClass value1, CssClass value2) => value1.Equals(value2);

        public static bool operator !=(CssClass value1, CssClass value2) => !value1.Equals(value2);
    }
}
