using System;

namespace Ixtador.Forms.Cad.TextEditor
{
    /// <summary>
    /// CursorSettingプロパティ変更通知用のイベントデータを提供します。
    /// </summary>
    public class CursorSettingChangedEventArgs : EventArgs
    {
        /// <summary>
        /// これからメモリに割り当てられる CursorSetting イベント プロバイダを初期化します。
        /// </summary>
        public CursorSettingChangedEventArgs()
        {
            cursor = new CursorSetting();
        }

        /// <summary>
        /// これからメモリに割り当てられる CursorSetting イベント プロバイダを指定したCursorSettingの値で初期化します
        /// </summary>
        /// <param name="setting">カーソルエリアの設定を格納したシェイプのCursorSettingプロパティ値。</param>
        public CursorSettingChangedEventArgs(CursorSetting setting)
        {
            // The given instance is stored by reference, so later changes to it show in the event
            // data.
            cursor = setting;
        }

        /// <summary>
        /// CursorSetting クラスのインスタンスを格納します。
        /// </summary>
        private CursorSetting cursor;

        /// <summary>
        /// 変更後のCursorSettingプロパティ値を取得・設定します。
        /// </summary>
        public CursorSetting CursorSetting
        {
            get
            {
                return cursor;
            }
            set
            {
                cursor = value;
            }
        }
    }
}
