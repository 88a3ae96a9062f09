namespace A
{

    using WelveVex.ScanDevice;

    using Ixtador.Forms;
    using Ixtador.Framework;
    using Ixtador.Framework.Shapes;

    using ScanMaster.Data.Laser;
    using ScanMaster.Data.Project;
    using ScanMaster.NewStructure;
    using ScanMaster.PropertyViewer.ViewModel.SerialNumber;

    using ScriptEditor.Intellisense;

    using System.Collections.Generic;
    using System.Collections.ObjectModel;

    using TS = ThreeDCore;
    using XS = WelveVex.ScanDevice;

    /// <summary>
    /// 런타임 세션 정보.
    /// </summary>
    internal interface ISessionContext
    {

        /// <summary>
        /// Largest value the design canvas accepts, as a float.
        /// </summary>
        float CanvasMaximumValue { get; }

        /// <summary>
        /// User script functions of the session; Collection allows callers to add and remove
        /// entries.
        /// </summary>
        Collection<ScanScriptFunction> UserScriptFunctions { get; }

        /// <summary>
        /// Variable names known to the session, as a general collection with no index order
        /// promised.
        /// </summary>
        ICollection<string> VariableNames { get; }

        /// <summary>
        /// 프로젝트 변수 정보.
        /// </summary>
        Collection<ProjectVariable> ProjectVariableList { get; }

        /// <summary>
        /// 현재 스캔 프로젝트.
        /// </summary>
        ScanProject ScanProject { get; }

        /// <summary>
        /// 2D 프로젝트가 사용하는 보정객체(Bean).
        /// </summary>
        CorrectionContext Correction { get; }

        /// <summary>
        /// 2D 프로젝트 서비스.
        /// </summary>
        ITwoDScanProjectService TwoDScanProjectService { get; }

        /// <summary>
        /// 현재 스캔 프로젝트의 레이저 설정 정보.
        /// </summary>
        LaserSettings LaserSettings { get; }

        /// <summary>
        /// 3D 입체개체 정보.
        /// </summary>
        TS.ThreeDCoreMain ThreeDCoreProject { get; }

        /// <summary>
        /// Redraws the design from the current session state.
        /// </summary>
        void RefreshDesign();

        /// <summary>
        /// 속성 객체가 스냅을 요청하는 상황에 대응합니다.
        /// </summary>
        /// <param name="snappingInfo">스냅 요청 처리에 필요한 정보.</param>
        void RequestSnapping(SnappingInfo snappingInfo);

        /// <summary>
        /// <para xml:lang="ko">문서의 편집 여부를 나타냅니다.</para>
        /// <para xml:lang="en">The document has been dirty.</para>
        /// </summary>
        bool ProjectEditorDirty { get; set; }

        /// <summary>
        /// 시퀀스 값을 설정합니다.
        /// </summary>
        /// <param name="name">시퀀스 이름.</param>
        /// <param name="value">시퀀스 값.</param>
        void SetSequence(string name, int value);

        /// <summary>
        /// 프로젝트 단위.
        /// </summary>
        Unit CurrentDocumentUnits { get; }

        /// <summary>
        /// 일련 번호에 대한 작동방식.
        /// </summary>
        ISerialNumberServices SerialNumberServices { get; }

        /// <summary>
        /// Applies a preference file to the given laser properties using inputUnit as the unit;
        /// ILaserSettingsContext declares the same signature.
        /// </summary>
        void ApplyPreference(Unit inputUnit, LaserProperties laserProperties, string preferenceFilePath);

        /// <summary>
        /// Returns whether the file at the path was loaded, instead of throwing on failure.
        /// </summary>
        bool TryLoadFile(string path);

        /// <summary>
        /// Resets the session.
        /// </summary>
        void Reset();

        /// <summary>
        /// 디자인 화면의 런타임 정보를 설정합니다.
        /// </summary>
        /// <param name="designerRenderer">런타임 자료객체.</param>
        /// <param name="di">Design2DService 프로퍼티에 부여할 값.</param>
        /// <param name="values">값 쌍.</param>
        void Initialize(ShapeDocument designerRenderer, string di, IEnumerable<DeviceLicenseKey> values);

        /// <summary>
        /// Same signature as IUndoTargetManager.ShowWindow, so a window can be shown from the
        /// session itself.
        /// </summary>
        void ShowWindow(WindowTag windowTag);

        /// <summary>
        /// 프로젝트가 hard-stop되기 직전에 호출되는 사용자 코드.
        /// </summary>
        void OnBeforeStop();

    }

}
