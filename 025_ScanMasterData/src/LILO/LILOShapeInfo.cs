using System.Linq;
using IxtadorFramework = Ixtador.Framework;
using Ixtador.Framework.Shapes;
using System.IO;

namespace ScanMaster.Data.LILO
{
    /// <summary>
    /// Defines the shape settings for a lead-in and lead-out vector. This class is abstract and should be
    /// inherited for actual shape types.
    /// </summary>
    public abstract class LILOShapeInfo
    {
        /// <summary>
        /// Retrieves the shape type.
        /// </summary>
        public abstract LILOType ShapeType { get; }

        #region Public Methods


        #region Copy method

        /// <summary>
        /// Copies data from LILOShapeInfo to the current object
        /// </summary>
        /// <param name="source">source shape info to copy from</param>
        public virtual void Copy(LILOShapeInfo source)
        {
        }
        #endregion
        #region Serialize/Deserailze methods

        /// <summary>
        /// Serializes the lead vector shape information into a binary stream.
        /// </summary>
        /// <param name="writer">BinaryWriter that serializes data</param>
        public virtual void Serialize(BinaryWriter writer, float serializeVersion)
        {
        }

        /// <summary>
        /// Deserializer lead vector shape informtation from a binary stream.
        /// </summary>
        /// <param name="reader">BinaryReader that deserializes the stream</param>
        public virtual void Deserialize(BinaryReader reader, float deserializeVersion)
        {
        }

        /// <summary>
        /// Equals method
        /// </summary>
        /// <param name="obj">object to comparis with</param>
        /// <returns>true if equal, false otherwise</returns>
        public override bool Equals(object obj)
        {
            // The cast throws InvalidCastException if obj is a different type, and null obj throws
            // NullReferenceException on ShapeType. GetHashCode is not overridden, so these objects
            // should not be used as hash keys.
            bool isEqual = false;
            LILOShapeInfo info = (LILOShapeInfo)obj;
            if (this.ShapeType == info.ShapeType)
            {
                // The type check comes first so subclasses can cast info without failing.
                isEqual = IsInfoEquals(info);
            }

            return isEqual;
        }

        /// <summary>
        /// Checks whether the LILOShapeInfo are equal.
        /// </summary>        
        /// <param name="info">LILOShapeInfo to be compared with.</param>
        public virtual bool IsInfoEquals(LILOShapeInfo info)
        {
            // The base class treats every pair as unequal. Subclasses must override this for
            // Equals to ever return true.
            return false;
        }
        #endregion
        #endregion
    }
}
