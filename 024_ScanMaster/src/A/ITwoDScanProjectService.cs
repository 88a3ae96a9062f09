namespace A
{
    using WelveVex.ScanDevice;

    using Ixtador.Forms.CustomShapes.Camera;

    using ScanMaster.NewStructure;

    using ScanMasterDesigner.Framework;
    using ScanMasterDesigner.Framework.Hardware;

    /// <summary>
    /// 2D 스캔 프로젝트 타입별 서비스를 의미합니다.
    /// </summary>
    internal interface ITwoDScanProjectService : IProjectTypeManager
    {

        /// <summary>
        /// 2D 스캔 프로젝트 타입 별 고유 설정값을 관리하는 필드.
        /// </summary>
        TwoDProjectTypePreference Preference { get; }

        /// <summary>
        /// 2D 스캔 프로젝트의 리본 매니저.
        /// </summary>
        TXI Ribbon2DManager { get; }

        /// <summary>
        /// 2D 스캔 프로젝트의 도킹 윈도우 매니저.
        /// </summary>
        OBJ Workspace2DVM { get; }

        /// <summary>
        /// 카메라 매니저.
        /// </summary>
        CameraManager CameraManager { get; }

        /// <summary>
        /// 스캔프로젝트의 스캔툴이 갖는 장치 이름.
        /// </summary>
        /// <param name="scanToolName">
        /// 변경코자하는 장치의 이름.
        /// </param>
        void UpdateDeviceName(string scanToolName);

        /// <summary>
        /// Apply current z-offset to lens correction.
        /// </summary>
        void ApplyCurrentZOffset(CorrectionContext correctionContext);

        /// <summary>
        /// Brings the dual-head state of the 2D scan project up to date.
        /// </summary>
        void UpdateDualHeadState();

        /// <summary>
        /// 렌즈 파일 데이터를 제공하는 Bean 객체를 제거합니다.
        /// </summary>
        void ClearLensFile();

        /// <summary>
        /// 스캔프로젝트의 스캔 디바이스 장치 단일 이름을 설정합니다.
        /// </summary>
        /// <param name="name">설정할 단일 이름.</param>
        void ScanDeviceName(string name);
        /// <summary>
        /// Sets the z offset to z together with a file path; ApplyCurrentZOffset is what applies
        /// the current offset to a correction object.
        /// </summary>
        void UpdateZOffset(float z, string path);
        /// <summary>
        /// Returns whether the lens file at the path could be loaded and verified, so callers can
        /// branch without catching an exception.
        /// </summary>
        bool loadAndVerifyLensFile(string lensFilePath);
        void EnableWorkspacePreview(bool enabled);

        /// <summary>
        /// Returns the hardware profile that matches the given identity.
        /// </summary>
        HardwareProfile WhichHardwareProfile(HardwareProfileIdentity hardwareProfileIdentity);
    }

}
