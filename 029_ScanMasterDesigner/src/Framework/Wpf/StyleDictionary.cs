using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Runtime.Serialization;
using System.Windows;

namespace ScanMasterDesigner.Framework.Wpf
{
    /// <summary>
    /// Defines a dictionary for Style objects identified by a Type.
    /// </summary>
    [Serializable]
    [EditorBrowsable(EditorBrowsableState.Never)]
    public sealed class StyleDictionary : Dictionary<Type, Style>
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="StyleDictionary" /> class.
        /// </summary>
        public StyleDictionary() : base()
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="StyleDictionary" /> class.
        /// </summary>
        /// <param name="info">Serialization info object.</param>
        /// <param name="context">Streaming context.</param>
        private StyleDictionary(SerializationInfo info, StreamingContext context) : base(info, context)
        {
        }

        /// <summary>
        /// Retrieves a serialized data from an object.
        /// </summary>
        /// <param name="info">Serialization info object.</param>
        /// <param name="context">Serialization context.</param>
        public override void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            // Only the base dictionary's entries and comparer are written, since this class adds
            // no fields. The private constructor reads them back.
            base.GetObjectData(info, context);
        }
    }

}
