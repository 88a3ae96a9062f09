using System;
using Ixtador.Framework.Shapes;
using Ixtador.Framework.Serialize;
using System.IO;

namespace ScanMaster.Data.Shapes {

	/// <summary>
	/// Settings for the spacing between hatch lines. They are stored as a mode followed by an
	/// overlap percentage.
	/// </summary>
	public class HatchPatternGapProperties : ICloneable, IPropertyType, IBinarySerializable {
		
    /// <summary>
    /// The property type
    /// </summary>
		public const int HatchPatternGapPropertyType = 20015;
		/// <summary>
		/// The mode to calculate the gap distance between two hatch lines
		/// </summary>
		public HatchGapMode GapMode			{ get; set; }

    /// <summary>
    /// The duplicate laser on percentage
    /// </summary>
		public float BeamOverlapPercentage	{ get; set; }
		
		/// <summary>
		/// Copy method 
		/// </summary>
		/// <param name="linePatternProperties">Source properties</param>
		private void Copy(HatchPatternGapProperties linePatternProperties) {
			GapMode					= linePatternProperties.GapMode;
			BeamOverlapPercentage	= linePatternProperties.BeamOverlapPercentage;
		} // Copy

    /// <summary>
    /// Constructor
    /// </summary>
    public HatchPatternGapProperties() {
			// BeamOverlapPercentage is left at 0.
			GapMode = HatchGapMode.Absolute;
		} // HatchPatternGapProperties

    /// <summary>
    /// Clone method
    /// </summary>
    /// <returns>Returns a cloned instance of <see cref="HatchPatternGapProperties"/></returns>
		public object Clone() {
			HatchPatternGapProperties linePatternProperties = new HatchPatternGapProperties();
			linePatternProperties.Copy(this);
			return linePatternProperties;
		} // Clone

    /// <summary>
    /// The property type
    /// </summary>
    public int PropertyType {
			get { return HatchPatternGapPropertyType; }
		}

    /// <summary>
    /// Serialize method
    /// </summary>
    /// <param name="writer">Binary writer</param>
    /// <param name="serializeVersion">Current serialization version</param>
		public void Serialize(BinaryWriter writer, float serializeVersion) {
			// The stream has no version field. Adding fields here would break reading of existing
			// data.
			writer.Write((int)GapMode);
			writer.Write(BeamOverlapPercentage);
		} // Serialize

    /// <summary>
    /// Deserialize method
    /// </summary>
    /// <param name="reader">Binary reader</param>
    /// <param name="deserializeVersion">Current deserialization version</param>
		public void Deserialize(BinaryReader reader, float deserializeVersion) {
			GapMode = (HatchGapMode)reader.ReadInt32();
			BeamOverlapPercentage = reader.ReadSingle();
		} // Deserialize

	} // HatchPatternGapProperties

} // ScanMaster.Data.Shapes
