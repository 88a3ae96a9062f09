/*
 * Collects a beam width and a corner option for overlap removal, requests previews while they
 * change, and shows progress. The constructor copies the control defaults into fields. The text
 * box and check box handlers refresh both fields and raise PreviewRequested, OK validates before
 * storing them and raising ValuesEntered, and Cancel raises Terminated. Initialize must be called
 * before ShowForm: it sets the beam width range from the receiver's environment and stores the
 * receiver that ShowForm uses. The progress bar starts in Marquee style, and the two stop methods
 * switch it to Blocks at its empty or full value.
 */
using System;
using System.Windows.Forms;

namespace Ixtador.Forms.Cad.Dialog
{
    /// <summary>
    /// 重複除去実行コマンド用のダイアログのクラスです。
    /// </summary>
    public sealed class OverlapRemovingDialog : Form, IOverlapRemoving
    {
        /// <summary>
        /// 重複除去実行コマンド用のダイアログを生成します。
        /// </summary>
        public OverlapRemovingDialog()
        {
            InitializeComponent();
            // Seeds both fields from the designer defaults, with the check box checked, so the
            // getters return values before any event fires.
            myBeamWidth = BeamWidthTextBox.Value;
            myRemoveCornerIntersection = RemoveCornerCheckBox.Checked;
        }

        #region "プロパティ"

        /// <summary>
        /// ダイアログのタイプを取得します
        /// </summary>
        public CanvasDialogType DialogType
        {
            get { return CanvasDialogType.OverlapRemoving; }
        }

        /// <summary>
        /// ビーム幅の設定値を取得します。
        /// </summary>
        public float BeamWidth
        {
            // Returns the last stored value, not the text box's live value, so text that has not
            // yet passed validation is not reflected here.
            get { return myBeamWidth; }
        }

        /// <summary>
        /// 直線端点のコーナー補正を有効にするか否かを取得します。
        /// </summary>
        public bool RemoveCornerIntersection
        {
            get { return myRemoveCornerIntersection; }
        }

        #endregion

        #region "メソッド"

        #region "自動実装のメソッド"

        /// <summary>
        /// 使用中のリソースをすべてクリーンアップする。
        /// 破棄が不要の場合はfalseです。
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// デザイナ サポートに必要なメソッドです。このメソッドの内容を
        /// コード エディタで変更しないでください。
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(OverlapRemovingDialog));
            this.OKButton = new System.Windows.Forms.Button();
            this.CancelDialogButton = new System.Windows.Forms.Button();
            this.BeamWidthLabel = new System.Windows.Forms.Label();
            this.RemoveCornerCheckBox = new System.Windows.Forms.CheckBox();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.BeamWidthTextBox = new Ixtador.Forms.NumericTextBox();
            this.progressBar1 = new System.Windows.Forms.ProgressBar();
            this.groupBox1.SuspendLayout();
            this.SuspendLayout();
            // 
            // OKButton
            // 
            this.OKButton.DialogResult = System.Windows.Forms.DialogResult.OK;
            resources.ApplyResources(this.OKButton, "OKButton");
            this.OKButton.Name = "OKButton";
            this.OKButton.UseVisualStyleBackColor = true;
            this.OKButton.Click += new System.EventHandler(this.OKButton_Click);
            // 
            // CancelDialogButton
            // 
            this.CancelDialogButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            resources.ApplyResources(this.CancelDialogButton, "CancelButton");
            this.CancelDialogButton.Name = "CancelButton";
            this.CancelDialogButton.UseVisualStyleBackColor = true;
            this.CancelDialogButton.Click += new System.EventHandler(this.CancelButton_Click);
            // 
            // BeamWidthLabel
            // 
            resources.ApplyResources(this.BeamWidthLabel, "BeamWidthLabel");
            this.BeamWidthLabel.Name = "BeamWidthLabel";
            // 
            // RemoveCornerCheckBox
            // 
            resources.ApplyResources(this.RemoveCornerCheckBox, "RemoveCornerCheckBox");
            this.RemoveCornerCheckBox.Checked = true;
            this.RemoveCornerCheckBox.CheckState = System.Windows.Forms.CheckState.Checked;
            this.RemoveCornerCheckBox.Name = "RemoveCornerCheckBox";
            this.RemoveCornerCheckBox.UseVisualStyleBackColor = true;
            this.RemoveCornerCheckBox.CheckedChanged += new System.EventHandler(this.RemoveCornerCheckBox_CheckedChanged);
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.RemoveCornerCheckBox);
            this.groupBox1.Controls.Add(this.BeamWidthLabel);
            this.groupBox1.Controls.Add(this.BeamWidthTextBox);
            resources.ApplyResources(this.groupBox1, "groupBox1");
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.TabStop = false;
            // 
            // BeamWidthTextBox
            // 
            this.BeamWidthTextBox.AllowEmptyText = false;
            this.BeamWidthTextBox.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            resources.ApplyResources(this.BeamWidthTextBox, "BeamWidthTextBox");
            this.BeamWidthTextBox.Maximum = 1000F;
            this.BeamWidthTextBox.Minimum = 0.00001F;
            this.BeamWidthTextBox.Name = "BeamWidthTextBox";
            this.BeamWidthTextBox.TextChanged += new System.EventHandler(this.BeamWidthTextBox_ValueChanged);
            // 
            // progressBar1
            // 
            resources.ApplyResources(this.progressBar1, "progressBar1");
            this.progressBar1.Name = "progressBar1";
            this.progressBar1.Style = System.Windows.Forms.ProgressBarStyle.Marquee;
            // 
            // OverlapRemovingDialog
            // 
            this.AcceptButton = this.OKButton;
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.CancelDialogButton;
            this.ControlBox = false;
            this.Controls.Add(this.progressBar1);
            this.Controls.Add(this.groupBox1);
            this.Controls.Add(this.CancelDialogButton);
            this.Controls.Add(this.OKButton);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "OverlapRemovingDialog";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            this.ResumeLayout(false);

        }

        #endregion

        #region "イベントハンドラ"

        /// <summary>
        /// OKボタンのクリックイベントハンドラです。
        /// </summary>
        private void OKButton_Click(object sender, EventArgs e)
        {
            // On success, DialogResult is OK and the OK button is disabled, so it cannot raise
            // ValuesEntered a second time. On failure, DialogResult None keeps a modally shown
            // form open, overriding the OK result that the button's own DialogResult property
            // sets.
            if (NumericTextBox.ValidateTextBoxes(BeamWidthTextBox))
            {
                this.DialogResult = DialogResult.OK;
                OKButton.Enabled = false;

                // ダイアログで入力した値を覚えておく
                myBeamWidth = BeamWidthTextBox.Value;
                myRemoveCornerIntersection = RemoveCornerCheckBox.Checked;

                // 値が確定したイベントを通知する
                if (ValuesEntered != null)
                {
                    ValuesEntered(this, EventArgs.Empty);
                }
            }
            else
            {
                this.DialogResult = DialogResult.None;
            }
        }

        /// <summary>
        /// キャンセルボタンのクリックイベントハンドラです。
        /// </summary>
        private void CancelButton_Click(object sender, EventArgs e)
        {
            // Sets Cancel again, although the button's DialogResult already assigns it, then
            // raises Terminated.
            this.DialogResult = DialogResult.Cancel;

            // アボートイベントを通知する
            if (Terminated != null)
            {
                Terminated(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// ビーム幅が更新されたときに発生します。
        /// </summary>
        private void BeamWidthTextBox_ValueChanged(object sender, EventArgs e)
        {
            // Wired to TextChanged, so it runs on every keystroke. Partial or out-of-range text
            // fails validation and leaves both fields and the preview unchanged. On success the
            // check box is re-read as well, so both fields match the controls.
            if (NumericTextBox.ValidateTextBoxes(BeamWidthTextBox))
            {
                myBeamWidth = BeamWidthTextBox.Value;
                
                // ダイアログで入力した値を覚えておく
                myRemoveCornerIntersection = RemoveCornerCheckBox.Checked;

                if (PreviewRequested != null)
                {
                    PreviewRequested(this, EventArgs.Empty);
                }
            }
        }

        /// <summary>
        /// 直線角のみの重複除去が更新されたときに発生します。
        /// </summary>
        private void RemoveCornerCheckBox_CheckedChanged(object sender, EventArgs e)
        {
            // Unlike the text handler, this one does not validate, so Value is copied as it stands
            // before the preview is requested.
            myBeamWidth = BeamWidthTextBox.Value;

            // ダイアログで入力した値を覚えておく
            myRemoveCornerIntersection = RemoveCornerCheckBox.Checked;

            if (PreviewRequested != null)
            {
                PreviewRequested(this, EventArgs.Empty);
            }
        }
        #endregion

        #region "公開メソッド"

        /// <summary>
        /// 指定した入力アクションオブジェクトを使用して
        /// 初期化します。
        /// </summary>
        /// <param name="actReceiver">入力アクションを受け取るオブジェクト</param>
        public void Initialize(IActionReceiver actReceiver)
        {
            // InitRangeProperty runs first and reads actReceiver.Environment, so a null receiver
            // throws before myActReceiver is assigned.
            InitRangeProperty(actReceiver);
            myActReceiver = actReceiver;
        }

        /// <summary>
        /// 画面状態でダイアログを表示します。
        /// </summary>
        public void ShowForm()
        {
            // myActReceiver is null until Initialize runs, so Initialize must come first.
            myActReceiver.ShowDialog(this);
        }

        /// <summary>
        /// ダイアログを閉じます。
        /// </summary>
        public void CloseForm()
        {
            this.Close();
        }

        /// <summary>
        /// ダイアログを非表示にします。
        /// </summary>
        public void HideForm()
        {
            this.Hide();
        }

        /// <summary>
        /// 進捗バーを処理中の表示にします。
        /// </summary>
        public void ShowProgressBar()
        {
            progressBar1.Style = ProgressBarStyle.Marquee;
        }

        /// <summary>
        /// 進捗バーを停止し、進捗なしの表示にします。
        /// </summary>
        public void StopProgressBarZeroProgress()
        {
            // Blocks style makes Value visible. Minimum shows an empty bar and Maximum a full one;
            // ShowProgressBar restores the Marquee animation.
            progressBar1.Style = ProgressBarStyle.Blocks;
            progressBar1.Value = progressBar1.Minimum;
        }

        /// <summary>
        /// 進捗バーを停止し、完了の表示にします。
        /// </summary>
        public void StopProgressBarHundredPercentProgress()
        {
            progressBar1.Style = ProgressBarStyle.Blocks;
            progressBar1.Value = progressBar1.Maximum;
        }

        /// <summary>
        /// 値が確定されたときに発生します。
        /// </summary>
        public event EventHandler ValuesEntered;

        /// <summary>
        /// プレビューが要求されたときに発生します。
        /// </summary>
        public event EventHandler PreviewRequested;
        
        /// <summary>
        /// デフォルトの終了操作（Enterキーやクローズボタン）により終了したときに発生します。
        /// </summary>
        public event EventHandler Terminated;

        /// <summary>
        /// ダイアログを閉じたときに発生します。
        /// </summary>
        public event EventHandler DialogClosed;

        #endregion

        #region "非公開メソッド"

        /// <summary>
        /// ビーム設定値入力ダイアログのプロパティの初期化作業
        /// を行います。
        /// </summary>
        /// <param name="actReceiver">入力アクションを受け取るオブジェクト</param>
        private void InitRangeProperty(IActionReceiver actReceiver)
        {
            // ビーム幅選択範囲の最小値を設定
            float range = (float)1E-5;
            // 1E-5 equals the designer's Minimum of 0.00001. The designer's Maximum of 1000 is
            // replaced by the environment's OnscreenValueBoxesMaxValue, converted to float.
            BeamWidthTextBox.Minimum = range;
            
            // ビーム幅選択範囲の最大値を設定
            BeamWidthTextBox.Maximum = Convert.ToSingle(actReceiver.Environment.OnscreenValueBoxesMaxValue);
        }

        #endregion

        #endregion

        #region "フィールド"

        /// <summary>
        /// 入力されたビーム幅
        /// </summary>
        private float myBeamWidth;

        /// <summary>
        /// 直線角のみの重複除去のオプション
        /// </summary>
        private bool myRemoveCornerIntersection;

        /// <summary>
        /// 入力アクションを受け取るオブジェクト
        /// </summary>
        private IActionReceiver myActReceiver;

        private System.ComponentModel.IContainer components;

        private System.Windows.Forms.Button OKButton;

        private System.Windows.Forms.Button CancelDialogButton;

        private System.Windows.Forms.Label BeamWidthLabel;

        private System.Windows.Forms.CheckBox RemoveCornerCheckBox;

        private System.Windows.Forms.GroupBox groupBox1;

        private System.Windows.Forms.ProgressBar progressBar1;

        /// <summary>
        /// Its range is reset by InitRangeProperty. Its Value is read by the constructor, both
        /// handlers and OK.
        /// </summary>
        private NumericTextBox BeamWidthTextBox;

        #endregion

        /// <summary>
        /// Explicit implementation with empty accessors, so handlers attached through the interface
        /// are dropped and never invoked.
        /// </summary>
        event EventHandler IOverlapRemoving.Abort { add {} remove {} }
    }
}
