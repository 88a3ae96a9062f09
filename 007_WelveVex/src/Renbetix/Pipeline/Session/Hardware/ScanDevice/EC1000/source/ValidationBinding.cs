/*
 * Links one WinForms control to value accessors, a validator and an ErrorProvider, each assigned
 * from outside through plain properties. Setting ErrorText shows the message on the control
 * straight away.
 */
using System;
using System.Windows.Forms;

#nullable enable
namespace Renbetix.Pipeline.Session.Hardware.ScanDevice.EC1000.source
{
    internal class ValidationBinding
    {

        /// <summary>
        /// Starts empty so that ErrorText reads as an empty string, not null, before it is first
        /// set.
        /// </summary>
        private string errorText = string.Empty;
        private ErrorProvider errorProvider;
        private Control control;
        private Func<object?, bool>? setter;
        /// <summary>
        /// The validator also receives this binding, so it can set ErrorText itself.
        /// </summary>
        private Func<object?, ValidationBinding, bool>? validator;
        private Func<object?>? getter;

        public ValidationBinding()
        {
        }

        public ErrorProvider ErrorProvider
        {
            get => errorProvider;
            set => errorProvider = value;
        }

        public Control Control
        {
            get => control;
            set => control = value;
        }

        public Func<object?, bool>? Setter
        {
            get => setter;
            set => setter = value;
        }

        public Func<object?, ValidationBinding, bool>? Validator
        {
            get => validator;
            set => validator = value;
        }

        public Func<object?>? Getter
        {
            get => getter;
            set => getter = value;
        }

        public string ErrorText
        {
            get => errorText;
            set
            {
                errorText = value;
                // ErrorProvider and Control must both be assigned before ErrorText is set, because
                // this line uses them directly.
                ErrorProvider.SetError(Control, errorText);
            }
        }

    }

}
