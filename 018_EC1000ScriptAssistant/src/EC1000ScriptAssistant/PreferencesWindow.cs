/*
 * Empty preferences form whose only setup is font-based autoscaling and a localized title; its
 * components container is disposed along with it.
 */
using System.Windows.Forms;

namespace EC1000ScriptAssistant
{
    public class PreferencesWindow : Form
    {
        private System.ComponentModel.IContainer components = null;

        public PreferencesWindow()
        {
            InitializeComponent();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Text = LocalizingResources.PreferencesWindow_Text;
        }
    }
}
