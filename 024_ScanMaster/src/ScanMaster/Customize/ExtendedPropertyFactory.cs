/*
 * Turns an integer shape-type code into a new, empty property object for that kind of shape. Codes
 * that are not listed get null. Image shapes are the only case with extra logic: if the
 * application preference enables a default raster profile, that profile is attached, but only when
 * its name is non-empty and RasterParameters can build parameters from it.
 */
using WelveVex.ScanDevice.Base;
using Ixtador.Framework.Factory;
using Ixtador.Framework.Shapes;
using ScanMaster.Data.LILO;
using ScanMaster.Data.Shapes;
namespace ScanMaster.Customize
{
    /// <summary>
    /// 사용자 정의 속성 생성 클래스
    /// </summary>
    public class ExtendedPropertyFactory : CustomPropertyFactory
    {
        public ExtendedPropertyFactory()
        { }

        /// <summary>
        /// The code is compared with ShapeTypeValues members cast to int. Each call returns a new
        /// instance, so callers never share one property object.
        /// </summary>
        public override IPropertyType CreateProperty(int propertyType)
        {
            switch (propertyType)
            {
                case (int)ShapeTypeValues.ShapeLaser:
                    return new ScanMaster.Data.Laser.LaserProperties();

                case (int)ShapeTypeValues.ShapeString:
                    return new TextProperties();

                case (int)ShapeTypeValues.ShapeImage:   
                    // The image properties keep their defaults unless all three checks below pass:
                    // the preference flag is on, the profile name is non-empty, and the raster
                    // parameters are created.
                    ImageProperties property = new ImageProperties();
                    if (ScanMasterDesigner.Framework.ApplicationPreference.Instance.IsDefaultRasterProfileUse)
                    {
                        if (string.IsNullOrEmpty(ScanMasterDesigner.Framework.ApplicationPreference.Instance.DefaultRasterProfileName) == false)
                        {
                            // Any exception while loading the profile is swallowed. The image
                            // properties are then returned without a raster profile rather than
                            // causing the whole creation to fail.
                            try
                            {
                                // The created parameters serve only to check that the named
                                // profile loads. They are not stored.
                                if (RasterParameters.CreateRasterParameters(ScanMasterDesigner.Framework.ApplicationPreference.Instance.DefaultRasterProfileName) != null)
                                {
                                    property.UseRasterProfile = true;
                                    property.RasterProfileName = ScanMasterDesigner.Framework.ApplicationPreference.Instance.DefaultRasterProfileName;
                                }
                            }
                            catch { }
                        }
                    }
                    return property;

                case (int)ShapeTypeValues.ShapeExtender:
                    return new ScanMaster.Data.ShapePropertyExtender();

                case (int)ShapeTypeValues.ShapeBarcode:
                    return new BarcodeProperties();

                case (int)ShapeTypeValues.ShapeCutterCompensation:
                    return new CutterCompensationProperties();

                case (int)ShapeTypeValues.ShapeHatchPatternGap:
                    return new HatchPatternGapProperties();

                case (int)ShapeTypeValues.ShapeHatchPatternOffsetInOut:
                    //속성창을 이용하여 Outward, Inward Shape 속성 제어
                    return new HatchPatternOffsetInOutProperties();

                case (int)ShapeTypeValues.ShapeLILO:
                    return new LILOProperties();

                case (int)ShapeTypeValues.ShapeSkipMarking:
                    return new SkipMarkingProperties();

                // An unknown code yields null, so callers must check for it before using the
                // result.
                default:
                    return null;
            }
        }
    }
}
