using System;
using System.IO;
using Ixtador.Framework;
using Newtonsoft.Json;

namespace WelveVex.ScanDevice.Base
{
    /// <summary>
    /// Provides the base wobble pattern functionality.
    /// </summary>
    [Serializable]
    public abstract class WobblePattern
    {
        /// <summary>
        /// Defines this version.
        /// </summary>
        private const float Version4004 = 40.04f;

        /// <summary>
        /// Gets or sets the wobble pattern type.
        /// </summary>
        public WobblePatternType WobblePatternType { get; set; }

        /// <summary>
        /// Gets the current internal version.
        /// </summary>
        protected float CurrentVersion
        {
            // Every subclass writes this value at the start of its binary stream, and readers
            // compare against it to find optional trailing fields.
            get { return Version4004; }
        }

        /// <summary>
        /// Creates a copy of this object.
        /// </summary>
        /// <returns></returns>
        public virtual object Clone()
        {
            // A shallow copy: subclasses holding arrays override this so that copies do not share
            // them.
            return this.MemberwiseClone();
        }

        /// <summary>
        /// Serializes the state from this object using the provided BinaryWriter.
        /// </summary>
        /// <param name="writer"></param>
        public virtual void Serialize(BinaryWriter writer)
        {
        }

        /// <summary>
        /// Deserializes the state for this object from the provided BinaryReader.
        /// </summary>
        /// <param name="reader"></param>
        /// <param name="deserializeVersion"></param>
        public virtual void Deserialize(BinaryReader reader, float deserializeVersion)
        {
        }

        /// <summary>
        /// Distance units (millimeter, inch or centimeter)
        /// </summary>
        protected UnitType distanceUnit;
    }
}
