namespace A
{

    using System;

    using XUID = System.Int32;

    /// <summary>
    /// 창 표시와 Undo/Redo 대상을 관리하는 기능입니다.
    /// </summary>
    internal interface IUndoTargetManager
    {

        /// <summary>
        /// 원하는 창을 표시합니다.
        /// </summary>
        /// <param name="windowTag">표시할 창의 태그.</param>
        void ShowWindow(WindowTag windowTag);

        /// <summary>
        /// 플로팅 창을 Undo 대상으로 추가합니다.
        /// </summary>
        /// <param name="windowID">플로팅 창의 ID.</param>
        void AddUndoTarget(XUID windowID);

        /// <summary>
        /// 플로팅 창을 Undo 대상에서 제외합니다.
        /// </summary>
        /// <param name="windowID">플로팅 창의 ID.</param>
        void UndoRedoTarget_Remove(XUID windowID);

        /// <summary>
        /// 현재 Undo/Redo 대상의 Document ID
        /// </summary>
        int UndoRedoTargetDocumentId { get; }

    }

}
