/*
 * Holds one dictionary from WHJ keys to strings, created empty by the constructor. Labels returns
 * that same instance, so callers read and change the shared map directly.
 */
using System;
using System.Collections.Generic;

namespace A
{
    class LabelRegistry
    {
        private Dictionary<WHJ, string> labels;

        public LabelRegistry()
        {
            this.labels = new Dictionary<WHJ, string>();
        }

        internal Dictionary<WHJ, string> Labels
        {
            get
            {
                try
                {
                    return this.labels;
                }
                catch (Exception ex)
                {
                    EZJ.A(ex, this);
                    throw;
                }
            }
        }
    }
}
