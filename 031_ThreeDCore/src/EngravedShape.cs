// System
using System;
using System.ComponentModel;

namespace ThreeDCore
{
    /// <summary>
    /// Copies an engraving result from a native process data holder into summary values,
    /// per-section data and per-layer data. FillProperties must run before the getters return
    /// anything but zeros or null.
    /// </summary>
    public class EngravedShape : ProcessedShapes
    {
        #region Fields
        int noOfSections;
        int totalNoOfLayers;
        double minZ;
        double maxZ;
        /// <summary>
        /// Both arrays are rebuilt on every FillProperties call. Sections are indexed from 0, and
        /// each layer records the section it belongs to.
        /// </summary>
        EngravingSectionData[] sections;
        EngravingLayerData[] layers;
        #endregion Fields

        #region Properties

        /// <summary>
        /// To get the Engraved Shape's No Of Sections
        /// </summary>
        [Category("Engraving Properties")]
        public int NoOfSections
        {
            get { return noOfSections; }
        }

        /// <summary>
        /// To get the Engraved Shape's No Of Layers
        /// </summary>
        [Category("Engraving Properties")]
        public int TotalNoOfLayers
        {
            get { return totalNoOfLayers; }
        }

        /// <summary>
        /// To get the Engraved Shape's Minimum Z
        /// </summary>
        [Category("Engraving Properties")]
        public double MinimumZ
        {
            get { return minZ; }
        }

        /// <summary>
        /// To get the Engraved Shape's Maximum Z
        /// </summary>
        [Category("Engraving Properties")]
        public double MaximumZ
        {
            get { return maxZ; }
        }

        #endregion Properties

        #region Constructor

        /// <summary>
        /// Parameterized constructor to handle the engraved shape stuff
        /// </summary>
        /// <param name="engravingDataHolder">One created by GetOperationDataHolder</param>
        public EngravedShape( IntPtr engravingDataHolder )
            : base( engravingDataHolder )
        {
            ProcessDataHolder = engravingDataHolder;
        }

        #endregion Constructor

        #region Method

        public override void FillProperties( Unit unit )
        {
            // Four summary values, in this order: section count, total layer count, minimum Z and
            // maximum Z, requested in the given unit.
            double[] properties = new double[4];
            ThreeDCoreMain.GetEngravedShapeProperties( ProcessDataHolder, properties, properties.Length, unit );
            // The casts from double truncate toward zero, so a stored 3.0 gives 3 sections.
            noOfSections = ( int ) properties[0];
            totalNoOfLayers = ( int ) properties[1];
            minZ = properties[2];
            maxZ = properties[3];

            sections = new EngravingSectionData[noOfSections];
            properties = new double[9];

            // One native call per section index, and the same nine-slot array is refilled each
            // time.
            for ( int iLoop = 0; iLoop < noOfSections; iLoop ++ )
            {
                sections[iLoop] = new EngravingSectionData();
                ThreeDCoreMain.GetEngravedShapeSectionProperties( ProcessDataHolder,
                    iLoop, properties, properties.Length, unit );
                // Any positive value in slot 0 means layer-gap mode.
                sections[iLoop].IsLayerGapMode = properties[0] > 0 ? true : false;
                sections[iLoop].LayerGap = properties[1];
                sections[iLoop].NoOfLayers = ( int ) properties[2];
                sections[iLoop].MinimumZ = properties[3];
                sections[iLoop].MaximumZ = properties[4];
                // The colour channels are cast from double to byte.
                sections[iLoop].ColorR = ( byte ) properties[5];
                sections[iLoop].ColorG = ( byte ) properties[6];
                sections[iLoop].ColorB = ( byte ) properties[7];
                sections[iLoop].EngravingLayerOrder.LayerOrder = ( LayerOrder ) properties[8];
            }

            layers = new EngravingLayerData[totalNoOfLayers];
            properties = new double[2];
            for ( int iLoop = 0; iLoop < totalNoOfLayers; iLoop ++ )
            {
                layers[iLoop] = new EngravingLayerData();
                // LayerId is the 1-based position in the array, whatever native index the data
                // came from.
                layers[iLoop].LayerId = iLoop + 1;

                // The layer order of the first section decides how array positions map to native
                // layer indices for every layer.
                switch ( sections[0].EngravingLayerOrder.LayerOrder )
                {
                    case LayerOrder.Top_to_Bottom:
                        ThreeDCoreMain.GetEngravedShapeLayerProperties( ProcessDataHolder, iLoop, properties, properties.Length, unit );
                        break;

                    case LayerOrder.Bottom_to_Top:
                        // Example with 5 layers: position 0 reads native layer 4 and position 4
                        // reads native layer 0, while LayerId still runs from 1 to 5.
                        ThreeDCoreMain.GetEngravedShapeLayerProperties( ProcessDataHolder, totalNoOfLayers - iLoop - 1, properties, properties.Length, unit );
                        break;

                    default:
                        ThreeDCoreMain.GetEngravedShapeLayerProperties( ProcessDataHolder, iLoop, properties, properties.Length, unit );
                        break;
                };

                layers[iLoop].ZValue = properties[0];
                // The section id is truncated from the double in slot 1.
                layers[iLoop].SectionId = ( int ) properties[1];
            }
        }

        public EngravingLayerData[] GetLayers()
        {
            // Returns the field itself, not a copy, and it is null until FillProperties has run.
            return layers;
        }

        public EngravingSectionData[] GetSections()
        {
            return sections;
        }

        #endregion Method
    }
}
