using System.Collections.Generic;
using Ixtador.Framework.Shapes;
using Ixtador.Framework.Util;

namespace Ixtador.Framework.Util
{
    /// <summary>
    /// This is the main class that has the necessary data for TextLibrary. Text in line can be reached by <c>CharacterData</c>.
    /// </summary>
    public class TextRenderResult
    {
        /// <summary>
        /// Holds one inner collection per rendered character, each with the shapes drawn for it.
        /// </summary>
        private ICollection<ICollection<IxtadorShape>> characterData;
        public TextRenderResult()
        {
            // Starts empty, and callers fill it through CharacterData since the getter returns the
            // live collection.
            characterData = new List<ICollection<IxtadorShape>>();
        }

        public ICollection<ICollection<IxtadorShape>> CharacterData
        {
            get { return this.characterData; }
        }
    }
}
