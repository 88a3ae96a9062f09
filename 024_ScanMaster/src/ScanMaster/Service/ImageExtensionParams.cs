/*
 * Holds the settings for one image operation: the image's index, an X and Y offset, a rotation
 * angle with its reference point, separate X and Y scale factors, a bounding rectangle and the
 * action to apply. It is a plain property bag with no logic or validation.
 */
using Ixtador.Framework.Shapes;
using ScanMaster.Service.ControllersAndCommands;

namespace ScanMaster.Service
{
    internal class ImageExtensionParams
    {
        public int ImageIndex
        {
            get;
            set;
        }

        public float XOffset
        {
            get;
            set;
        }

        public float YOffset
        {
            get;
            set;
        }

        public float RotationAngle
        {
            get;
            set;
        }

        public IxtadorPoint ReferencePoint
        {
            get;
            set;
        }

        public float ScaleX
        {
            get;
            set;
        }

        public float ScaleY
        {
            get;
            set;
        }

        public IxtadorRectangle BoundaryRectangle
        {
            get;
            set;
        }

        /// <summary>
        /// The full namespace qualifies the action type even though that namespace is already
        /// imported.
        /// </summary>
        public ScanMaster.Service.ControllersAndCommands.ImageExtensionAction Action
        {
            get;
            set;
        }
    }
}
