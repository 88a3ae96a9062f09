/*
 * Base for all operations, which checks at construction, and again through D, that the licence
 * covers the operation's feature. Each subclass names its OperationType, and D maps it to one
 * feature. The geometry and image edits map to design, the two optimisations to path optimisation,
 * and everything else to import and draw.
 */
using A;
using WelveVex.Extension.SMAPI.License;
using WelveVex.ScanDevice.Base;

namespace WelveVex.Extension.SMAPI.Operation;

public abstract class BaseOperation
{
    public abstract OperationType OpeartionType
    {
        get;
    }

    /// <summary>
    /// The queue the operation was last added to.
    /// </summary>
    internal OperationQueue OperationQueue { get; set; }

    /// <summary>
    /// D reads the abstract OpeartionType before the subclass constructor has run, so overrides
    /// must not rely on subclass fields.
    /// </summary>
    public BaseOperation()
    {
        D();
    }

    /// <summary>
    /// The licence check that Execute makes again before the work.
    /// </summary>
    internal void InitializeAfterAddInFeatureMachine()
    {
        D();
    }

    internal void D()
    {
        YJE feature = YJE.SMAPI_IMPORT_N_DRAW;
        switch (OpeartionType)
        {
            case OperationType.Explode:
            case OperationType.Break:
            case OperationType.Join:
            case OperationType.SimplifyPolyline:
            case OperationType.Hatch:
            case OperationType.Rotate:
            case OperationType.Move:
            case OperationType.Scale:
            case OperationType.KeyStoneCorrection:
            case OperationType.Dithering:
            case OperationType.GrayScale:
            case OperationType.ImageResampling:
            case OperationType.ClosedShapeExtractor:
                feature = YJE.SMAPI_DESIGN;
                break;
            case OperationType.DirectionalOptimization:
            case OperationType.PathOptimization:
                feature = YJE.SMAPI_PATH_OPTIMISATION;
                break;
            default:
                feature = YJE.SMAPI_IMPORT_N_DRAW;
                break;
        }

        // A LicenseException from the check is wrapped in the same LicensingError SmapiException
        // that an unlicensed feature raises.
        try
        {
            if (!feature.IsLicensedFeature())
            {
                throw SmapiException.Create(ErrorCodes.LicensingError);
            }

        }
        catch (LicenseException ex) { throw SmapiException.Create(ErrorCodes.LicensingError, ex); }



    }
}
