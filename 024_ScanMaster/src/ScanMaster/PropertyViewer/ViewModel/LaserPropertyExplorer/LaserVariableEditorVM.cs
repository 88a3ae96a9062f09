using System.Collections.Generic;
using System.Linq;
using A;
using ScanMaster.Data.Laser;
using ScanMasterDesigner.Framework.Wpf;

namespace ScanMaster.PropertyViewer.ViewModel.LaserPropertyExplorer
{
    /// <summary>
    /// The laser variable editor of the laser panel: the project's laser variables with the chosen
    /// one, and Add, which makes a variable of the panel's laser properties under the name given.
    /// </summary>
    internal class LaserVariableEditorVM : PropertyStoreViewModelBase
    {
        private readonly ILaserPropertyBinder laserPropertyBinderService;

        private readonly LaserProperties laserProperties;

        public LaserVariableEditorVM(ILaserPropertyBinder laserPropertyBinderService, LaserProperties laserProperties, string variableName)
        {
            this.laserPropertyBinderService = laserPropertyBinderService;
            this.laserProperties = laserProperties;
            this.SelectedVariable = this.Variables.FirstOrDefault(variable => variable.LaserProperties.VariableName == variableName);
        }

        public IEnumerable<LaserVariable> Variables
        {
            get { return this.laserPropertyBinderService.LaserVariables.ToList(); }
        }

        public LaserVariable SelectedVariable
        {
            get { return GetFromStore(() => this.SelectedVariable); }
            set { SetToStore(() => this.SelectedVariable, value); }
        }

        public string Name
        {
            get { return GetFromStore(() => this.Name); }
            set { SetToStore(() => this.Name, value); }
        }

        public DelegateCommand AddCommand
        {
            get { return new DelegateCommand(this.Add); }
        }

        /// <summary>
        /// A name that another kind of variable holds is refused by the binder; one that a laser
        /// variable holds is settled by its question. The variable made or kept is chosen.
        /// </summary>
        private void Add()
        {
            var laserProfile = new LaserProfile { ProfileName = this.Name, LaserProperties = this.laserProperties };
            if (this.laserPropertyBinderService.CanBind(laserProfile))
            {
                LaserVariable laserVariable = this.laserPropertyBinderService.AddLaserVariable(laserProfile);
                RaisePropertyChanged(() => this.Variables);
                this.SelectedVariable = laserVariable;
            }
        }
    }
}
