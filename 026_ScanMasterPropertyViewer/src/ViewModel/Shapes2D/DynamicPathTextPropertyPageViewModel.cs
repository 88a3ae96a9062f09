/*
 * Backs a property page for path-text shapes: the user names the shape's text variable and binds
 * it to a serial-number serialization variable whose generated text replaces the shape's text.
 * Each public property goes through base-class helpers such as GetStringPropertyValue or
 * SetBoolPropertyValue. These apply a per-figure getter or setter, such as GetVariableName or
 * SetSerializationSupport, which casts the figure to IxtadorPathText and edits its TextProperties.
 * The variable list is filled in the constructor from the service's serial-number services and
 * refilled after each add or edit dialog. Add, edit and delete run through the page service, then
 * ask it to refresh all shape properties and redraw the canvas.
 */
namespace ScanMaster.PropertyViewer.ViewModel.Shapes2D
{
    using Ixtador.Framework.Shapes;
    using ScanMaster.Data;
    using ScanMaster.Data.SerialNumber;
    using ScanMaster.Data.Shapes;
    using ScanMaster.PropertyViewer.View.Shapes2D;
    using ScanMaster.PropertyViewer.ViewModel.SerialNumber;
    using ScanMasterDesigner.Framework.Extensions;
    using ScanMasterDesigner.Framework.Wpf;
    using ScanMasterDesigner.Framework.Wpf.Controls.Docking;
    using System;
    using System.Collections.ObjectModel;
    using System.Globalization;
    using System.Linq;

    /// <summary>
    /// Lets the framework pair this view model with the DynamicPathTextPropertyPage view when it is
    /// shown as data.
    /// </summary>
    [DataTemplateView(typeof(DynamicPathTextPropertyPage))]
    class DynamicPathTextPropertyPageViewModel : ScanMaster.PropertyViewer.ViewModel.PropertyPages2D.TextShape2DPropertyPageVM
    {
        public DynamicPathTextPropertyPageViewModel(ObservableCollection<ScanMaster.PropertyViewer.ViewModel.Shapes2D.Shape2DViewModel> selectedFigures, ScanMaster.PropertyViewer.ViewModel.IShape2DPropertyPageService shape2DPropertyPageService) : base(selectedFigures, shape2DPropertyPageService)
        {
            // The list must exist before any binding reads SelectedSerializationVariable, because
            // its per-figure getter walks this list.
            this.InitializeSerializationVariableList();
        }

        /// <summary>
        /// Set only as a side effect of reading VariableName, so it reflects the name as of the
        /// last read of that getter.
        /// </summary>
        public bool IsVariableNameNull
        { get => this.GetFromStore(() => IsVariableNameNull); set => this.SetToStore(() => IsVariableNameNull, value); }

        public string VariableName
        {
            get
            {
                // An empty name counts the same as null here, so IsVariableNameNull becomes true
                // for both.
                var variableName = this.GetStringPropertyValue(GetVariableName);
                if (string.IsNullOrEmpty(variableName)) { IsVariableNameNull = true; return variableName; }
                IsVariableNameNull = false; return variableName;
            }
            // A null value is ignored. The store is updated only when SetStringPropertyValue
            // returns true, while SetVariableName itself may still decline to change a figure.
            set { if (value != null && this.SetStringPropertyValue(SetVariableName, value, false)) { this.SetToStore(() => this.VariableName, value); } }
        }

        /// <summary>
        /// Handed to the view as a validator: an empty string means the typed name is acceptable,
        /// anything else is the error text to show.
        /// </summary>
        public Func<object, string> DynamicPathTextVariableNameValidator { get { return this.ValidateVariableNameText; } }

        public bool? IsSerializationEnabled
        {
            get
            {
                return this.GetBoolPropertyValue(GetSerializationSupport);
            }
            set
            {
                if (this.SetBoolPropertyValue(SetSerializationSupport, value, false)) { this.SetToStore(() => this.IsSerializationEnabled, value); }
                // Raised even when the setter reports no change, so the view re-reads the actual
                // value and the properties that depend on it.
                this.RaisePropertyChanged(() => this.IsSerializationEnabled);
                this.RaisePropertyChanged(() => this.IsIgnoreNewLineEditable);
                this.RaisePropertyChanged(() => this.IsIgnoreNewLineInSerailizationText);
            }
        }

        /// <summary>
        /// Always true, so the new-line option stays editable whatever the serialization state.
        /// </summary>
        public bool IsIgnoreNewLineEditable { get => true; }

        public bool? IsIgnoreNewLineInSerailizationText
        {
            get
            {
                return this.GetBoolPropertyValue(GetIgnoreNewLine);
            }
            set
            {
                // The stored value is written under the IsSerializationEnabled key.
                if (this.SetBoolPropertyValue(SetIgnoreNewLine, value, false)) { this.SetToStore(() => this.IsSerializationEnabled, value); }
            }
        }

        public ObservableCollection<SerialNumberVariableSettings> SerializationVariableList
        { get => this.GetFromStore(() => SerializationVariableList); set => this.SetToStore(() => SerializationVariableList, value); }

        public SerialNumberVariableSettings SelectedSerializationVariable
        {
            get
            {
                return this.GetSerializationVariablePropertyValue(GetSerializationVariable);
            }
            set
            {
                if (value != null)
                {
                    // New lines count as wanted only when the ignore flag is exactly false; a null
                    // flag compares unequal to false, so it is treated like true.
                    if (IsValidTextForTextShapes(value, IsIgnoreNewLineInSerailizationText == false))
                    {
                        if (this.SetSerializationVariablePropertyValue(SetSerializationVariable, value, false)) { this.SetToStore(() => this.SelectedSerializationVariable, value); }
                    }
                    else
                    {
                        // The message is formatted with the rejected variable's name, and the
                        // figure keeps its previous variable.
                        MessageBoxUtil.ShowError(string.Format(global::A.ZVK.A(58145), value.VariableName));
                        // Refreshing every property and the canvas makes the view drop the
                        // rejected choice and show the figure's real state again.
                        this.Shape2DPropertyPageService.OnAllShapePropertyChanged();
                        this.Shape2DPropertyPageService.UpdateCanvas();
                    }
                }
            }
        }

        /// <summary>
        /// Each read builds a new command object; edit and delete are enabled only while a variable
        /// is selected.
        /// </summary>
        public DelegateCommand AddSerializationVariableCommand { get => new DelegateCommand(this.OnAddSerializationVariable); }

        public DelegateCommand EditSerializationVariableCommand { get => new DelegateCommand(this.OnEditSerializationVariable, CanEditSerializationVariable); }

        public DelegateCommand DeleteSerializationVariableCommand { get => new DelegateCommand(this.OnDeleteSerializationVariable, CanDeleteSerializationVariable); }

        /// <summary>
        /// Writes the new name only when validation with its prompt passes and the name differs
        /// from the current one. The cast throws for figures that are not IxtadorPathText.
        /// </summary>
        private void SetVariableName(IxtadorShape figure, string newVariableName)
        {
            var shape = (IxtadorPathText)figure;
            var oldVariableName = shape.Extender.GetProperty<TextProperties>(TextProperties.PropertyName).VariableName;
            if (this.ValidateVariableNameAndPrompt(oldVariableName, newVariableName) && oldVariableName != newVariableName)
            {
                shape.Extender.GetProperty<TextProperties>(TextProperties.PropertyName).VariableName = newVariableName;
            }
        }

        private string GetVariableName(IxtadorShape figure)
        {
            var shape = (IxtadorPathText)figure;
            return (shape.Extender.GetProperty<TextProperties>(TextProperties.PropertyName).VariableName);
        }

        private bool IsVariableNameExisting(string variableName)
        {
            return this.Shape2DPropertyPageService.VariableNameAlreadyExisting(variableName);
        }

        /// <summary>
        /// Accepts the name when ValidateVariableName, checked against the figure's current name,
        /// returns null or an empty string.
        /// </summary>
        private bool CanSetVariableName(IxtadorShape figure, string newVariableName)
        {
            var oldVariableName = ((IxtadorPathText)figure).Extender.GetProperty<TextProperties>(TextProperties.PropertyName).VariableName;
            return string.IsNullOrEmpty(this.ValidateVariableName(oldVariableName, newVariableName));
        }

        /// <summary>
        /// Enabling gives a not-yet-dynamic figure a generated unique name and marks it dynamic. If
        /// no variable is selected, it binds the first list entry, but only when that entry's text
        /// suits text shapes. Disabling only clears the flag, so the name and variable id stay on
        /// the figure.
        /// </summary>
        private void SetSerializationSupport(IxtadorShape figure, bool isSerializationSupport)
        {
            var shape = figure as IxtadorPathText;
            var textProperties = shape.Extender.GetProperty<TextProperties>(TextProperties.PropertyName);
            if (isSerializationSupport)
            {
                if (!textProperties.IsDynamic)
                {
                    textProperties.VariableName = this.GenerateVariableName();
                    textProperties.IsDynamic = true;
                }
                if (this.SelectedSerializationVariable == null)
                {
                    var firstSetting = this.SerializationVariableList.FirstOrDefault();
                    if (firstSetting != null && IsValidTextForTextShapes(firstSetting, IsIgnoreNewLineInSerailizationText == false))
                    {
                        textProperties.SerializationVariableId = firstSetting.VariableId;
                    }
                }
                // Lets the view pick up a variable id that was just assigned directly on the
                // figure rather than through the property setter.
                this.RaisePropertyChanged(() => this.SelectedSerializationVariable);
            }
            // The flag is stored before the text is rebuilt from the page's serialization state.
            textProperties.IsSerializationSupport = isSerializationSupport;
            this.UpdateSerializationText(shape);
        }

        private bool GetSerializationSupport(IxtadorShape figure)
        {
            var shape = figure as IxtadorPathText;
            return shape.Extender.GetProperty<TextProperties>(TextProperties.PropertyName).IsSerializationSupport;
        }

        private void SetIgnoreNewLine(IxtadorShape figure, bool isIgnoreNewLine)
        {
            var shape = figure as IxtadorPathText;
            var textProperties = shape.Extender.GetProperty<TextProperties>(TextProperties.PropertyName);
            textProperties.IsIgnoreNewLineInSerailizationText = isIgnoreNewLine;
            this.UpdateSerializationText(shape);
        }

        private bool GetIgnoreNewLine(IxtadorShape figure)
        {
            var shape = figure as IxtadorPathText;
            return shape.Extender.GetProperty<TextProperties>(TextProperties.PropertyName).IsIgnoreNewLineInSerailizationText;
        }

        /// <summary>
        /// Linear search by VariableId. It returns null when no entry in the list carries the
        /// figure's id, for example after that entry was deleted.
        /// </summary>
        private SerialNumberVariableSettings GetSerializationVariable(IxtadorShape figure)
        {
            var pathText = figure as IxtadorPathText;
            var textProperty = pathText.Extender.GetProperty<TextProperties>(TextProperties.PropertyName);
            SerialNumberVariableSettings selectedSetting = null;
            foreach (var setting in this.SerializationVariableList)
            {
                if (setting.VariableId == textProperty.SerializationVariableId)
                {
                    selectedSetting = setting;
                    break;
                }
            }
            return selectedSetting;
        }

        /// <summary>
        /// A null setting leaves the stored id alone, but the text is still rebuilt.
        /// </summary>
        private void SetSerializationVariable(IxtadorShape figure, SerialNumberVariableSettings setting)
        {
            var pathText = figure as IxtadorPathText;
            var textProperty = pathText.Extender.GetProperty<TextProperties>(TextProperties.PropertyName);
            if (setting != null)
            {
                textProperty.SerializationVariableId = setting.VariableId;
            }
            this.UpdateSerializationText(pathText);
        }

        private void AddSerializationVariable()
        {
            // The first argument selects add mode. The dialog gets the live list and is told
            // whether new lines are wanted.
            if (this.Shape2DPropertyPageService.ShowSerializationVaraibleEditDialog(true, this.SerializationVariableList,
                selectedSerializationVariable: null,
                isIgnoreNewLineInSerailizationText: this.IsIgnoreNewLineInSerailizationText == false))
            {
                // Reloads the names from the serial-number services before the last entry is
                // selected.
                SerializationUtil.UpdateSerializationNameList(this.SerializationVariableList, this.Shape2DPropertyPageService.SerialNumberServices);
                // Goes through the property setter, so the entry is checked against the new-line
                // setting before it is bound.
                this.SelectedSerializationVariable = this.SerializationVariableList.LastOrDefault();
                this.RaisePropertyChanged(() => this.SerializationVariableList);
                this.Shape2DPropertyPageService.OnAllShapePropertyChanged();
                this.Shape2DPropertyPageService.UpdateCanvas();
            }
        }

        private void EditSerializationVariable()
        {
            if (this.SelectedSerializationVariable != null)
            {
                SerialNumberVariableSettings oldSetting = this.SelectedSerializationVariable;
                // Taken before the dialog runs, because the refresh afterwards may change the
                // list.
                var index = this.SerializationVariableList.IndexOf(oldSetting);
                if (this.Shape2DPropertyPageService.ShowSerializationVaraibleEditDialog(false, this.SerializationVariableList,
                    selectedSerializationVariable: this.SelectedSerializationVariable,
                    isIgnoreNewLineInSerailizationText: this.IsIgnoreNewLineInSerailizationText == false))
                {
                    SerializationUtil.UpdateSerializationNameList(this.SerializationVariableList, this.Shape2DPropertyPageService.SerialNumberServices);
                    // Keeps the old position within range. With a count of 3, an index of 3
                    // becomes 2 and an index of -1 (setting not found) becomes 0.
                    index = index < this.SerializationVariableList.Count ? (index < 0) ? 0 : index : this.SerializationVariableList.Count - 1;
                    this.SelectedSerializationVariable = this.SerializationVariableList.ElementAt(index);
                    this.RaisePropertyChanged(() => this.SerializationVariableList);
                    this.RaisePropertyChanged(() => this.SelectedSerializationVariable);
                    this.Shape2DPropertyPageService.OnAllShapePropertyChanged();
                    this.Shape2DPropertyPageService.UpdateCanvas();
                }
            }
        }

        private void InitializeSerializationVariableList()
        {
            this.SerializationVariableList = new ObservableCollection<SerialNumberVariableSettings>();
            SerializationUtil.UpdateSerializationNameList(this.SerializationVariableList, this.Shape2DPropertyPageService.SerialNumberServices);
            this.RaisePropertyChanged(() => this.SerializationVariableList);
        }

        /// <summary>
        /// The text is always generated, but it is written to the shape only when serialization is
        /// exactly true and the text passes ValidateTextShapeText. Otherwise the shape keeps its
        /// current text. It uses the page-level selected variable and flags, not the figure's own.
        /// </summary>
        private void UpdateSerializationText(IxtadorPathText pathText)
        {
            var serializationSupport = this.IsSerializationEnabled == true;
            var newLineWanted = this.IsIgnoreNewLineInSerailizationText == false;
            var text = SerializationUtil.GetSerializedText(serializationSupport, this.SelectedSerializationVariable,
                newLineWanted, this.Shape2DPropertyPageService.SerialNumberServices);
            if (this.IsSerializationEnabled == true)
            {
                var textProperty = pathText.Extender.GetProperty<TextProperties>(TextProperties.PropertyName);
                if (textProperty != null && ShapePropertyUtil.ValidateTextShapeText(text))
                {
                    textProperty.Text = text;
                }
            }
        }

        private string GenerateVariableName()
        {
            var nameValue = string.Empty;
            var nameIndex = 1;
            // Tries 1, 2, 3 and so on in the variable name pattern until the service reports the name as
            // free. The loop ends because only a finite number of names can already exist.
            while (true)
            {
                // Uses the invariant culture so the number is formatted the same way on every
                // system locale.
                nameValue = string.Format(CultureInfo.InvariantCulture, global::A.ZVK.A(58831), nameIndex);
                if (this.IsVariableNameExisting(nameValue))
                {
                    nameIndex++;
                }
                else
                {
                    break;
                }
            }
            return nameValue;
        }

        private void DeleteSerializationVariable()
        {
            if (this.SelectedSerializationVariable != null)
            {
                var deleted = this.SelectedSerializationVariable;
                // The service removes the variable and returns the one to select next. Assigning
                // it through the setter applies the same text check, and a null result leaves the
                // selection unchanged.
                this.SelectedSerializationVariable = this.Shape2DPropertyPageService.DeleteSerializationVariableAndGetNextVariable(this.SerializationVariableList, deleted);
                this.RaisePropertyChanged(() => this.SerializationVariableList);
                this.Shape2DPropertyPageService.OnAllShapePropertyChanged();
                this.Shape2DPropertyPageService.UpdateCanvas();
            }
        }

        private string ValidateVariableNameText(object value)
        {
            string variableName = value as string;
            // Anything that is not a string reaches the check as null. The result is empty on
            // success or the invalid-name message.
            return this.CanSetStringPropertyValue(CanSetVariableName, variableName) ? (string.Empty) : (global::A.VPK.ErroMsg_VariableNameNotValid);
        }

        private void OnAddSerializationVariable()
        {
            this.AddSerializationVariable();
        }

        private void OnEditSerializationVariable()
        {
            this.EditSerializationVariable();
        }

        /// <summary>
        /// Gates the edit command; like the delete gate, it depends only on whether a variable is
        /// selected.
        /// </summary>
        private bool CanEditSerializationVariable()
        {
            return this.SelectedSerializationVariable != null;
        }

        private void OnDeleteSerializationVariable()
        {
            this.DeleteSerializationVariable();
        }

        /// <summary>
        /// Without a selection there is nothing to hand to the service for deletion.
        /// </summary>
        private bool CanDeleteSerializationVariable()
        {
            return this.SelectedSerializationVariable != null;
        }
    }
}
