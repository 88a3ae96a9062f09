/*
 * Undo-stack entry for one character setting change: it keeps the settings before and after the
 * change and the index of the control they belong to. Undo and Redo look up the control through
 * the provider, hand it the stored setting and trigger its change notification. The alterNative
 * flag makes the two apply strictly in turn, and Execute does nothing.
 */
using Ixtador.Framework.Text;
using Ixtador.Framework.UndoRedo;

namespace Ixtador.Forms.Cad.TextEditor
{
    /// <summary>
    /// Undoの要求内容を格納したクラスです。
    /// </summary>
    class CharacterSettingCommand : ICommand
    {
        /// <summary>
        /// 元の文字設定情報
        /// </summary>
        private CharacterSetting oldSetting;

        /// <summary>
        /// 新しい文字設定情報
        /// </summary>
        private CharacterSetting newSetting;

        /// <summary>
        /// 変更ロジックを保持するコントロールの識別子
        /// </summary>
        private int controlIndex;

        /// <summary>
        /// 切り替え状態情報
        /// </summary>
        private bool alterNative;

        /// <summary>
        /// CharacterSettingCommandのインスタンスを初期化します
        /// </summary>
        /// <param name="oldSetting">元の文字設定情報</param>
        /// <param name="newSetting">新しい文字設定情報</param>
        /// <param name="controlIndex">変更ロジックを保持するコントロールの識別子</param>
        public CharacterSettingCommand(CharacterSetting oldSetting, CharacterSetting newSetting, int controlIndex)
        {
            this.oldSetting = oldSetting;
            this.newSetting = newSetting;
            this.controlIndex = controlIndex;
        }

        #region ICommand メンバ

        /// <summary>
        /// コマンドの処理を実行します。
        /// </summary>
        /// <param name="undoRedoInfoProvider">制御情報を提供するコードブロック。</param>
        public void Execute(IUndoRedoInfoProvider undoRedoInfoProvider)
        {
        }

        /// <summary>
        /// コマンドの処理を再実行します。
        /// </summary>
        /// <param name="undoRedoInfoProvider">制御情報を提供するコードブロック。</param>
        public void Redo(IUndoRedoInfoProvider undoRedoInfoProvider)
        {
            // alterNative starts false, so Redo is ignored until an Undo has run, and a second
            // Redo in a row does nothing.
            if (alterNative)
            {
                // The control is looked up by index on every call. The cast throws if the provider
                // returns any other type.
                UndoRedoControl targetControl = (UndoRedoControl)undoRedoInfoProvider.GetUndoRedoControl(controlIndex);
                // The new setting also goes through SetOldCharacterSetting, the same method Undo
                // uses with the old setting.
                targetControl.SetOldCharacterSetting(newSetting);
                targetControl.InvokeOnCharacterSettingChanged(0, 0);
                alterNative = false;
            }
        }

        /// <summary>
        /// コマンドの処理を元に戻します。
        /// </summary>
        /// <param name="undoRedoInfoProvider">制御情報を提供するコードブロック。</param>
        public void Undo(IUndoRedoInfoProvider undoRedoInfoProvider)
        {
            // Applies only when not already undone, so repeated Undo calls take effect once.
            if (!alterNative)
            {
                UndoRedoControl targetControl = (UndoRedoControl)undoRedoInfoProvider.GetUndoRedoControl(controlIndex);
                targetControl.SetOldCharacterSetting(oldSetting);
                targetControl.InvokeOnCharacterSettingChanged(0, 0);
                alterNative = true;
            }
        }

        #endregion
    }
}
