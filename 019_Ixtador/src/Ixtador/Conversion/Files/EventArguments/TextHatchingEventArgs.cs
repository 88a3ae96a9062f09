/*
 * Event data that carries a list of hatch patterns and a yes/no flag, both of which any handler
 * can read or replace.
 */
using System;
using System.Collections.Generic;
using Ixtador.Framework.Hatch;

namespace Ixtador.Conversion.Files.EventArguments
{
    public class TextHatchingEventArgs : EventArgs
    {
        private bool avoidTextHatching;
        /// <summary>
        /// The list starts empty, so handlers can add patterns to it without creating one first.
        /// The setter replaces the whole list.
        /// </summary>
        private IList<HatchPattern> hatchPatternlist = new List<HatchPattern>();

        public TextHatchingEventArgs()
            : base()
        {
        }

        public IList<HatchPattern> HatchPatternList
        {
            get { return hatchPatternlist; }
            set { hatchPatternlist = value; }
        }

        public bool AvoidTextHatching
        {
            get { return avoidTextHatching; }
            set { avoidTextHatching = value; }
        }
    }
}
