/*
 * View model that holds three store-backed settings for skip marking: whether path optimization is
 * on, the reference position where the path starts, and whether the original shapes are kept. It
 * also reports its CanvasDialogType. The constructor writes starting values through the normal
 * setters, so the properties hold them before anything reads them. Each accessor reports
 * exceptions to QPK with this instance, and setters also pass the value; the exception is then
 * rethrown.
 */
using A;
using Ixtador.Framework.Shapes;
using Ixtador.Forms.Cad;
using ScanMasterDesigner.Framework.Wpf;
using System;


namespace ScanMaster.CadForms
{
    public class SkipMarkingVM : PropertyStoreViewModelBase, ICanvasDialog
    {
        /// <summary>
        /// Instantiates a new instance of the <see cref="SkipMarkingVM"/> class.
        /// </summary>
        public SkipMarkingVM()
        {
            // Each starting value comes from a ROK.A lookup: for the two flags, nonzero means
            // true, and for the start position the integer is cast to ReferencePositionStyle.
            IsPathOptimizeEnabled = A.ROK.A(102511) != 0;
            StartPositionType = (ReferencePositionStyle)A.ROK.A(102515);
            KeepOriginalShapes = A.ROK.A(102519) != 0;
        }

        /// <summary>
        /// Gets the type of the instantiated dialog.
        /// </summary>
        public CanvasDialogType DialogType
        {
            get
            {
                try
                {
                    // There is no backing field; each read repeats the lookup and the cast.
                    return (CanvasDialogType)A.ROK.A(102507);
                }
                catch (Exception e)
                {
                    A.QPK.A(e, this);
                    throw;
                }
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether the optimize path is enabled.
        /// </summary>
        public bool IsPathOptimizeEnabled
        {
            get
            {
                try
                {
                    // The lambda names this property to the base store, and the read returns
                    // whatever the constructor or the setter last stored.
                    bool from = GetFromStore<bool>(() => IsPathOptimizeEnabled);
                    return from;
                }
                catch (Exception e)
                {
                    A.QPK.A(e, this);
                    throw;
                }
            }
            set
            {
                try
                {
                    bool store = SetToStore<bool>(() => IsPathOptimizeEnabled, value);
                }
                catch (Exception e)
                {
                    A.QPK.D(e, this, value);
                    throw;
                }
            }
        }

        /// <summary>
        /// Gets or sets a reference position where the mark path will start.
        /// </summary>
        public ReferencePositionStyle StartPositionType
        {
            get
            {
                try
                {
                    ReferencePositionStyle fromStore = GetFromStore<ReferencePositionStyle>(() => StartPositionType);
                    return fromStore;
                }
                catch (Exception e)
                {
                    A.QPK.A(e, this);
                    throw;
                }
            }
            set
            {
                try
                {
                    // Any ReferencePositionStyle value is stored as given, with no range check
                    // before storing.
                    bool store = SetToStore<ReferencePositionStyle>(() => StartPositionType, value);
                }
                catch (Exception e)
                {
                    A.QPK.D(e, this, value);
                    throw;
                }
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether to keep the original shapes after marking skip.
        /// </summary>
        public bool KeepOriginalShapes
        {
            get
            {
                try
                {
                    return GetFromStore<bool>(() => KeepOriginalShapes);
                }
                catch (Exception e)
                {
                    A.QPK.A(e, this);
                    throw;
                }
            }
            set
            {
                try
                {
                    bool store = SetToStore<bool>(() => KeepOriginalShapes, value);
                }
                catch (Exception e)
                {
                    A.QPK.D(e, this, value);
                    throw;
                }
            }
        }
    }
}
