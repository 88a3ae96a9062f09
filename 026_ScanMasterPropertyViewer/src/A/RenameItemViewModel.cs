/*
 * Holds the state of renaming one item: the caller passes the current name, a description, the
 * names already in use and a flag that picks material or process wording. RenameCommand runs
 * Commit, which trims the edited Name, rejects an empty result with a message box, checks the
 * trimmed name against the other names through NameExists and stores the outcome in CommitDone.
 * The trimmed name is kept in ModifiedName, while Name itself stays untrimmed.
 */
namespace A
{
    using System;
    using System.Collections.ObjectModel;
    using System.Globalization;
    using System.Windows.Forms;
    using Ixtador.Framework;
    using ScanMasterDesigner.Framework.Wpf;

    internal class RenameItemViewModel : PropertyStoreViewModelBase
    {
        private Collection<string> existingNames;
        private bool isMaterial;
        /// <summary>
        /// Name as given to the constructor; NameExists skips entries equal to it, so keeping the
        /// item's own name is not treated as a clash.
        /// </summary>
        private string originalName;
        private string modifiedName;

        public RenameItemViewModel(string name, string description, Collection<string> existingNames, bool isMaterial)
        {
            this.Description   = description;
            this.Name          = name;
            this.existingNames = existingNames;
            this.isMaterial    = isMaterial;
            this.originalName  = name;
        }

        public bool CommitDone
        {
            get => this.GetFromStore(() => this.CommitDone);
            set => this.SetToStore(() => this.CommitDone, value);
        }

        public string ModifiedName
        {
            get => this.modifiedName;
            set => this.modifiedName = value;
        }

        public string Description
        {
            get => this.GetFromStore(() => this.Description);
            set => this.SetToStore(() => this.Description, value);
        }

        public string Name
        {
            get => this.GetFromStore(() => this.Name);
            set => this.SetToStore(() => this.Name, value);
        }

        /// <summary>
        /// A new command object is built on each read, each wrapping OnRename.
        /// </summary>
        public DelegateCommand RenameCommand => new DelegateCommand(this.OnRename);

        public string Title
        {
            get => this.GetFromStore(() => this.Title);
            set => this.SetToStore(() => this.Title, value);
        }

        public string NameError
        {
          get => this.GetFromStore(() => this.NameError);
          set => this.SetToStore(() => this.NameError, value);
        }

        private void Commit()
        {
            // The current UI culture's reading direction picks between two option values, and both
            // message boxes below use the chosen one.
            var options = (MessageBoxOptions)(CultureInfo.CurrentUICulture.TextInfo.IsRightToLeft ? AWK.A(20575) : AWK.A(20571));
            // Whitespace-only input counts as empty here: "  " trims to "" and falls through to
            // the empty-name message.
            if (!string.IsNullOrEmpty(this.Name.Trim()))
            {
                this.modifiedName = this.Name.Trim();
                // The name is checked in its trimmed form, so " Bolt " is compared as "Bolt".
                if (this.NameExists(this.existingNames, this.modifiedName))
                {
                    var message = string.Empty;
                    // The flag only chooses which already-exists text is shown.
                    if (this.isMaterial)
                        message = PUK.MaterialLibrary_MaterialAlreadyExists;
                    else
                        message = PUK.MaterialLibrary_ProcessAlreadyExists;
                    MessageBox.Show(message, ApplicationInformation.ApplicationName, (MessageBoxButtons)AWK.A(20579), (MessageBoxIcon)AWK.A(20583), (MessageBoxDefaultButton)AWK.A(20587), options);
                    this.CommitDone = AWK.A(20591) != 0;
                    return;
                }

                // Reached only when the trimmed name is non-empty and matches none of the other
                // names.
                this.CommitDone = AWK.A(20595) != 0;
                return;
            }

            MessageBox.Show(PUK.ErrorMsg_General_FileNameEmpty, ApplicationInformation.ApplicationName, (MessageBoxButtons)AWK.A(20599), (MessageBoxIcon)AWK.A(20603), (MessageBoxDefaultButton)AWK.A(20607), options);
            this.CommitDone = AWK.A(20611) != 0;
        }

        private bool NameExists(Collection<string> names, string newName)
        {
            // An entry matches only when it differs from originalName and equals newName, both
            // using the comparison mode from the lookup; the first match ends the loop.
            foreach (var existing in names)
                if (string.Compare(existing, this.originalName, (StringComparison)AWK.A(20615)) != 0 && string.Compare(existing, newName, (StringComparison)AWK.A(20619)) == 0)
                    return AWK.A(20623) != 0;
            // Reached when no entry matched, including when the collection is empty.
            return AWK.A(20627) != 0;
        }

        private void OnRename() => this.Commit();
    }
}
