/*
 * Lets the user choose how to mirror drawing data on the canvas and reports each choice through
 * events. Six radio buttons each set a fixed mirror type and raise PreviewRequested. The
 * select-line and two-point buttons set their type and raise ValueEntered at once, with no
 * preview. OK raises ValueEntered with the stored type, and Cancel raises Terminated. Initialize
 * must run before ShowForm, because it stores the receiver that ShowForm uses to display the form,
 * and it decides whether the copy check box can be changed.
 */
using System;
using System.Windows.Forms;
using Ixtador.Forms.Cad.Operation;

namespace Ixtador.Forms.Cad.Dialog
{
    /// <summary>
    /// 描画領域への表示に対応したミラー操作用ダイアログの実装クラス
    /// </summary>
    public class MirrorDialog : Form, IMirrorDialog
    {
        /// <summary>
        /// ミラー処理用ダイアログを生成します。
        /// </summary>
        public MirrorDialog()
        {
            InitializeComponent();
            // InitializeComponent checks TopLinedRadioButton before attaching its CheckedChanged
            // handler, so no handler runs during construction; the field is set to OnTop here so
            // MirrorType matches the checked button from the start.
            myMirrorType = MirroringType.OnTop;
        }

        #region "プロパティ"

        /// <summary>
        /// ミラーのタイプを取得/設定します。
        /// </summary>
        public MirroringType MirrorType
        {
            // Returns the cached field that the handlers below overwrite; setting it does not
            // change which radio button is checked.
            get { return myMirrorType; }
            set { myMirrorType = value; }
        }

        /// <summary>
        /// ミラー処理時における元データのコピー要否を取得/設定します。
        /// True 対象データのコピーを作成して対象とする
        /// False 対象データをそのまま変更する
        /// </summary>
        public bool MirrorWithACopy
        {
            // No backing field: the check box itself holds the value, so a value set here shows in
            // the UI and later user clicks change what is read back.
            get { return MirrorCopiedCheckBox.Checked; }
            set { MirrorCopiedCheckBox.Checked = value; }
        }

        #endregion

        /// <summary>
        /// ミラー処理用ダイアログの初期設定を行います。
        /// </summary>
        /// <param name="actReceiver">入力アクションを受け取るオブジェクト</param>
        /// <param name="canRemoveSource">元データを残すオプションの追加可否</param>
        public void Initialize(IActionReceiver actReceiver ,bool canRemoveSource)
        {
            // When canRemoveSource is false the box is disabled and forced to checked, so
            // MirrorWithACopy then returns true whatever it held before.
            myActReceiver = actReceiver;

            //元データを残す選択肢の有効/無効を、渡された値にあわせる
            MirrorCopiedCheckBox.Enabled = canRemoveSource;

            //元データを残す選択肢が追加できない場合は、元データを残す設定とする
            //(元データを残す選択肢が存在しないので、そうしないとミラー処理の動作が UI に表示されないため)
            if (canRemoveSource == false)
                MirrorCopiedCheckBox.Checked = true;
        }

        /// <summary>
        /// 画面状態でダイアログを表示します。
        /// </summary>
        public void ShowForm()
        {
            // myActReceiver is null until Initialize runs, so calling ShowForm first throws a
            // NullReferenceException.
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
        /// プレビューが要求されたときに発生します。
        /// </summary>
        public event EventHandler PreviewRequested;

        /// <summary>
        /// 入力値が確定されたときに発生します。
        /// </summary>
        public event EventHandler ValueEntered;

        /// <summary>
        /// デフォルトの終了操作（Enterキーやクローズボタン）により終了したときに発生します。
        /// </summary>
        public event EventHandler Terminated;

        public event EventHandler DialogClosed;

        ///<summary>
        /// 操作ダイアログの種類を取得する
        /// </summary>
        public CanvasDialogType DialogType
        {
            get { return CanvasDialogType.Mirroring; }
        }

        #region 自動実装のメソッド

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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(MirrorDialog));
            this.OKButton = new System.Windows.Forms.Button();
            this.CancelDialogButton = new System.Windows.Forms.Button();
            this.MirrorCopiedCheckBox = new System.Windows.Forms.CheckBox();
            this.groupBox2 = new System.Windows.Forms.GroupBox();
            this.HorizonalLineRadioButton = new System.Windows.Forms.RadioButton();
            this.VerticalLineRadioButton = new System.Windows.Forms.RadioButton();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.TwoPointDesignatingLineButton = new System.Windows.Forms.Button();
            this.BottomLinedRadioButton = new System.Windows.Forms.RadioButton();
            this.SelectLineButton = new System.Windows.Forms.Button();
            this.TopLinedRadioButton = new System.Windows.Forms.RadioButton();
            this.LeftLinedRadioButton = new System.Windows.Forms.RadioButton();
            this.RightLinedRadioButton = new System.Windows.Forms.RadioButton();
            this.groupBox2.SuspendLayout();
            this.SuspendLayout();
            // 
            // OKButton
            // 
            this.OKButton.DialogResult = System.Windows.Forms.DialogResult.OK;
            resources.ApplyResources(this.OKButton, "OKButton");
            this.OKButton.Name = "OKButton";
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
            // MirrorCopiedCheckBox
            // 
            resources.ApplyResources(this.MirrorCopiedCheckBox, "LineVerticalCheckBox");
            this.MirrorCopiedCheckBox.Checked = true;
            this.MirrorCopiedCheckBox.CheckState = System.Windows.Forms.CheckState.Checked;
            this.MirrorCopiedCheckBox.Name = "LineVerticalCheckBox";
            this.MirrorCopiedCheckBox.UseVisualStyleBackColor = true;
            this.MirrorCopiedCheckBox.CheckedChanged += new System.EventHandler(this.MirrorCopiedCheckBox_CheckedChanged);
            // 
            // groupBox2
            // 
            this.groupBox2.Controls.Add(this.HorizonalLineRadioButton);
            this.groupBox2.Controls.Add(this.VerticalLineRadioButton);
            this.groupBox2.Controls.Add(this.groupBox1);
            this.groupBox2.Controls.Add(this.TwoPointDesignatingLineButton);
            this.groupBox2.Controls.Add(this.MirrorCopiedCheckBox);
            this.groupBox2.Controls.Add(this.BottomLinedRadioButton);
            this.groupBox2.Controls.Add(this.SelectLineButton);
            this.groupBox2.Controls.Add(this.TopLinedRadioButton);
            this.groupBox2.Controls.Add(this.LeftLinedRadioButton);
            this.groupBox2.Controls.Add(this.RightLinedRadioButton);
            resources.ApplyResources(this.groupBox2, "groupBox2");
            this.groupBox2.Name = "groupBox2";
            this.groupBox2.TabStop = false;
            // 
            // HorizonalLineRadioButton
            // 
            resources.ApplyResources(this.HorizonalLineRadioButton, "HorizonalLineRadioButton");
            this.HorizonalLineRadioButton.Name = "HorizonalLineRadioButton";
            this.HorizonalLineRadioButton.UseVisualStyleBackColor = true;
            this.HorizonalLineRadioButton.CheckedChanged += new System.EventHandler(this.HorizonalLineRadioButton_CheckedChanged);
            // 
            // VerticalLineRadioButton
            // 
            resources.ApplyResources(this.VerticalLineRadioButton, "VerticalLineRadioButton");
            this.VerticalLineRadioButton.Name = "VerticalLineRadioButton";
            this.VerticalLineRadioButton.UseVisualStyleBackColor = true;
            this.VerticalLineRadioButton.CheckedChanged += new System.EventHandler(this.VerticalLineRadioButton_CheckedChanged);
            // 
            // groupBox1
            // 
            resources.ApplyResources(this.groupBox1, "groupBox1");
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.TabStop = false;
            // 
            // TwoPointDesignatingLineButton
            // 
            this.TwoPointDesignatingLineButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            resources.ApplyResources(this.TwoPointDesignatingLineButton, "TwoPointDesignatingLineRadioButton");
            this.TwoPointDesignatingLineButton.Name = "TwoPointDesignatingLineRadioButton";
            this.TwoPointDesignatingLineButton.UseVisualStyleBackColor = true;
            this.TwoPointDesignatingLineButton.Click += new System.EventHandler(this.TwoPointDesignatingLineButton_Click);
            // 
            // BottomLinedRadioButton
            // 
            resources.ApplyResources(this.BottomLinedRadioButton, "BottomLinedRadioButton");
            this.BottomLinedRadioButton.Name = "BottomLinedRadioButton";
            this.BottomLinedRadioButton.UseVisualStyleBackColor = true;
            this.BottomLinedRadioButton.CheckedChanged += new System.EventHandler(this.BottomLinedRadioButton_CheckedChanged);
            // 
            // SelectLineButton
            // 
            resources.ApplyResources(this.SelectLineButton, "SelectLineButton");
            this.SelectLineButton.Name = "SelectLineButton";
            this.SelectLineButton.Click += new System.EventHandler(this.SelectLineButton_Click);
            // 
            // TopLinedRadioButton
            // 
            resources.ApplyResources(this.TopLinedRadioButton, "TopLinedRadioButton");
            this.TopLinedRadioButton.Checked = true;
            this.TopLinedRadioButton.Name = "TopLinedRadioButton";
            this.TopLinedRadioButton.TabStop = true;
            this.TopLinedRadioButton.UseVisualStyleBackColor = true;
            this.TopLinedRadioButton.CheckedChanged += new System.EventHandler(this.TopLinedRadioButton_CheckedChanged);
            // 
            // LeftLinedRadioButton
            // 
            resources.ApplyResources(this.LeftLinedRadioButton, "LeftLinedRadioButton");
            this.LeftLinedRadioButton.Name = "LeftLinedRadioButton";
            this.LeftLinedRadioButton.UseVisualStyleBackColor = true;
            this.LeftLinedRadioButton.CheckedChanged += new System.EventHandler(this.LeftLinedRadioButton_CheckedChanged);
            // 
            // RightLinedRadioButton
            // 
            resources.ApplyResources(this.RightLinedRadioButton, "RightLinedRadioButton");
            this.RightLinedRadioButton.Name = "RightLinedRadioButton";
            this.RightLinedRadioButton.UseVisualStyleBackColor = true;
            this.RightLinedRadioButton.CheckedChanged += new System.EventHandler(this.RightLinedRadioButton_CheckedChanged);
            // 
            // MirrorDialog
            // 
            this.AcceptButton = this.OKButton;
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.CancelDialogButton;
            this.ControlBox = false;
            this.Controls.Add(this.groupBox2);
            this.Controls.Add(this.CancelDialogButton);
            this.Controls.Add(this.OKButton);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "MirrorDialog";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.groupBox2.ResumeLayout(false);
            this.groupBox2.PerformLayout();
            this.ResumeLayout(false);

        }

        #endregion

        /// <summary>
        /// Leaves myMirrorType unchanged, so listeners read the type last set by a radio button, or
        /// OnTop by default. As the form's AcceptButton, this button is also clicked by Enter.
        /// </summary>
        private void OKButton_Click(object sender, EventArgs e)
        {
            if (ValueEntered != null)
            {
                ValueEntered(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// As the form's CancelButton, this button is also clicked by Esc.
        /// </summary>
        private void CancelButton_Click(object sender, EventArgs e)
        {
            if (Terminated != null)
            {
                Terminated(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// All six radio buttons sit in groupBox2, so checking one unchecks the others. The
        /// handlers do not test Checked, so the button losing its check runs its handler too. One
        /// change of selection therefore raises PreviewRequested twice, and myMirrorType keeps the
        /// value from whichever handler runs last.
        /// </summary>
        private void HorizonalLineRadioButton_CheckedChanged(object sender, EventArgs e)
        {
            myMirrorType = MirroringType.OnXAxis;

            if (PreviewRequested != null)
            {
                PreviewRequested(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// Vertical maps to OnYAxis, just as horizontal maps to OnXAxis above.
        /// </summary>
        private void VerticalLineRadioButton_CheckedChanged(object sender, EventArgs e)
        {
            myMirrorType = MirroringType.OnYAxis;

            if (PreviewRequested != null)
            {
                PreviewRequested(this, EventArgs.Empty);
            }
        }

        private void LeftLinedRadioButton_CheckedChanged(object sender, EventArgs e)
        {
            myMirrorType = MirroringType.OnLeft;

            if (PreviewRequested != null)
            {
                PreviewRequested(this, EventArgs.Empty);
            }
        }

        private void RightLinedRadioButton_CheckedChanged(object sender, EventArgs e)
        {
            myMirrorType = MirroringType.OnRight;

            if (PreviewRequested != null)
            {
                PreviewRequested(this, EventArgs.Empty);
            }
        }

        private void TopLinedRadioButton_CheckedChanged(object sender, EventArgs e)
        {
            myMirrorType = MirroringType.OnTop;

            if (PreviewRequested != null)
            {
                PreviewRequested(this, EventArgs.Empty);
            }
        }

        private void BottomLinedRadioButton_CheckedChanged(object sender, EventArgs e)
        {
            myMirrorType = MirroringType.OnBottom;

            if (PreviewRequested != null)
            {
                PreviewRequested(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// Commits at once, with no preview first. myMirrorType stays OnSelectedLine until a radio
        /// button handler runs again.
        /// </summary>
        private void SelectLineButton_Click(object sender, EventArgs e)
        {
            myMirrorType = MirroringType.OnSelectedLine;

            if (ValueEntered != null)
            {
                ValueEntered(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// Same as SelectLineButton but with OnTwoEndsOfLine. This button's DialogResult is Cancel,
        /// so a modally shown form closes with Cancel after ValueEntered has been raised.
        /// </summary>
        private void TwoPointDesignatingLineButton_Click(object sender, EventArgs e)
        {
            myMirrorType = MirroringType.OnTwoEndsOfLine;

            if (ValueEntered != null)
            {
                ValueEntered(this, EventArgs.Empty);
            }
        }

        private void MirrorCopiedCheckBox_CheckedChanged(object sender, EventArgs e)
        {
        }


        #region "フィールド"

        /// <summary>
        /// ミラーのタイプ
        /// </summary>
        private MirroringType myMirrorType;

        /// <summary>
        /// 入力アクションを受け取るオブジェクト
        /// </summary>
        private IActionReceiver myActReceiver;

        private System.ComponentModel.IContainer components;

        private System.Windows.Forms.Button OKButton;

        private System.Windows.Forms.Button CancelDialogButton;

        private System.Windows.Forms.CheckBox MirrorCopiedCheckBox;

        private System.Windows.Forms.GroupBox groupBox2;

        private System.Windows.Forms.RadioButton HorizonalLineRadioButton;

        private System.Windows.Forms.RadioButton VerticalLineRadioButton;

        private System.Windows.Forms.GroupBox groupBox1;

        private System.Windows.Forms.RadioButton BottomLinedRadioButton;

        private System.Windows.Forms.Button SelectLineButton;

        private System.Windows.Forms.Button TwoPointDesignatingLineButton;

        private System.Windows.Forms.RadioButton RightLinedRadioButton;

        private System.Windows.Forms.RadioButton LeftLinedRadioButton;

        private System.Windows.Forms.RadioButton TopLinedRadioButton;

        #endregion
    }
}
