namespace A
{

    using WelveVex.ScanDevice;

    using Ixtador.Framework;
    using Ixtador.Framework.Shapes;

    /// <summary>
    /// 프로젝트 타입 별 영역 정보를 다루는 인터페이스.
    /// </summary>
    internal interface IProjectTypeLayoutService
    {

        /// <summary>
        /// 도형리스트를 Validate하는 객체.
        /// </summary>
        RWI GetShapeValidator();

        /// <summary>
        /// 리본조각 객체에 Lens Correction 프로퍼티가
        /// 존재하는 지 판단.
        /// </summary>
        /// <param name="rvm">리본조각 객체.</param>
        /// <param name="sessionContext">런타임 정보 객체.</param>
        /// <returns>
        /// 리본조각 객체 속성값 중에 Lens Correction 설정을
        /// 담당하는 경우인지 여부
        /// </returns>
        bool HasLensCorrection(ITwoDScanProjectService rvm, ISessionContext sessionContext);

        /// <summary>
        /// 리본조각 객체에 ‘Light Source(광원)’ 프로퍼티가
        /// 존재하는 지 판단.
        /// </summary>
        /// <param name="rvm">리본조각 객체.</param>
        /// <param name="sessionContext">런타임 정보 객체.</param>
        /// <returns>
        /// 리본조각 객체 속성값 중에 ‘Light Source(광원)’ 설정을
        /// 담당하는 경우인지 여부
        /// </returns>
        bool HasLightSource(ITwoDScanProjectService rvm, ISessionContext sessionContext);

        /// <summary>
        /// 리본조각 객체의 속성값 중에 "투사면적"을
        /// 담당하는 경우인 리본 조각에 대응하는 프로젝트 타입 별
        /// 영역 정보의 참조를 반환.
        /// </summary>
        /// <param name="rvm">리본조각 객체.</param>
        /// <param name="sessionContext">런타임 정보 객체.</param>
        /// <returns>프로젝트 타입 별 범위 정보.</returns>
        IxtadorRectangle GetProjectionArea(ITwoDScanProjectService rvm, ISessionContext sessionContext);

        /// <summary>
        /// 프로젝트 타입 별 스캔헤드 dynamic range 영역 정보의 참조를 반환.
        /// </summary>
        /// <param name="rvm">리본조각 객체.</param>
        /// <param name="sessionContext">런타임 정보 객체.</param>
        /// <returns>프로젝트 타입 별 스캔헤드 범위 정보.</returns>
        IxtadorRectangle GetDynamicRangeArea(ITwoDScanProjectService rvm, ISessionContext sessionContext);

        /// <summary>
        /// 프로젝트 타입 별 스캔헤드 X 축 단위를 반환.
        /// </summary>
        /// <param name="rvm">리본조각 객체.</param>
        /// <param name="sessionContext">런타임 정보 객체.</param>
        /// <returns>프로젝트 타입 별 스캔헤드 X 축 단위.</returns>
        Unit GetXAxisUnit(ITwoDScanProjectService rvm, ISessionContext sessionContext);

        /// <summary>
        /// 프로젝트 타입 별 스캔헤드 Y 축 단위를 반환.
        /// </summary>
        /// <param name="rvm">리본조각 객체.</param>
        /// <param name="sessionContext">런타임 정보 객체.</param>
        /// <returns>프로젝트 타입 별 스캔헤드 Y 축 단위.</returns>
        Unit GetYAxisUnit(ITwoDScanProjectService rvm, ISessionContext sessionContext);

        /// <summary>
        /// 지원하는 가장 작은 사각형 크기를 적용
        /// </summary>
        /// <param name="docuDesign">도면에 담긴 도면정보 객체.</param>
        /// <param name="rvm">리본조각 객체.</param>
        /// <param name="sessionContext">런타임 정보 객체.</param>
        void ApplySmallestSize(ScanDocument docuDesign, ITwoDScanProjectService rvm, ISessionContext sessionContext);

        /// <summary>
        /// 지원하는 소형의 사각형 크기를 적용
        /// </summary>
        /// <param name="docuDesign">도면에 담긴 도면정보 객체.</param>
        /// <param name="rvm">리본조각 객체.</param>
        /// <param name="sessionContext">런타임 정보 객체.</param>
        void ApplySmallSize(ScanDocument docuDesign, ITwoDScanProjectService rvm, ISessionContext sessionContext);

        /// <summary>
        /// 지원하는 중간의 사각형 크기를 적용
        /// </summary>
        /// <param name="docuDesign">도면에 담긴 도면정보 객체.</param>
        /// <param name="rvm">리본조각 객체.</param>
        /// <param name="sessionContext">런타임 정보 객체.</param>
        void ApplyMediumSize(ScanDocument docuDesign, ITwoDScanProjectService rvm, ISessionContext sessionContext);

        /// <summary>
        /// 지원하는 가장 큰 사각형 크기를 적용
        /// </summary>
        /// <param name="docuDesign">도면에 담긴 도면정보 객체.</param>
        /// <param name="rvm">리본조각 객체.</param>
        /// <param name="sessionContext">런타임 정보 객체.</param>
        void ApplyLargestSize(ScanDocument docuDesign, ITwoDScanProjectService rvm, ISessionContext sessionContext);

    }

}
