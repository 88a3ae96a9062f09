/*
 * Pairs a camera video format description with a display name, holding both in fields exposed
 * through plain get/set properties.
 */
using Ixtador.Forms.Cad.CustomShape.Camera;

namespace ScanMasterDesigner.ApplicationPreferenceControls.ViewModel
{
    /// <summary>
    /// Video Formats data
    /// </summary>
    public class VideoFormatData
    {
        VideoFormatInfo videoFormatInfo;

        string videoFormatName;

        /// <summary>
        /// Both arguments are stored as given through the property setters, and nulls are accepted
        /// because neither setter checks its value.
        /// </summary>
        public VideoFormatData(VideoFormatInfo videoFormatInfo, string videoFormatName)
        {
            this.VideoFormatInfo = videoFormatInfo;
            this.VideoFormatName = videoFormatName;
        }

        public VideoFormatInfo VideoFormatInfo
        {
            get { return videoFormatInfo; }
            set { videoFormatInfo = value; }
        }

        public string VideoFormatName
        {
            get { return videoFormatName; }
            set { videoFormatName = value; }
        }
    }
}
