/*
 * Backs the loop-count dialog: LoopCount holds the chosen value, and the complete command closes
 * the view passed as its parameter by setting its DialogResult. Each member hands any exception to
 * QPK with the instance, then rethrows it.
 */
using A;
using System;
using ScanMasterDesigner.Framework.Wpf;
using ScanMaster.View;

namespace ScanMaster.ViewModels
{
    class ChooseLoopCountViewModel : PropertyStoreViewModelBase
    {
        private int loopCount = ROK.A(22071);

        public int LoopCount
        {
            get { try { return loopCount; } catch (Exception ex) { QPK.A(ex, this); throw; } }
            set { try { loopCount = value; } catch (Exception ex) { QPK.D(ex, this, value); throw; } }
        }

        public DelegateCommand<object> ChooseCompleteCommand
        {
            // Each read builds a new command bound to OnChooseComplete.
            get { try { return new DelegateCommand<object>(new Action<object>(OnChooseComplete)); } catch (Exception ex) { QPK.A(ex, this); throw; } }
        }
        private void CloseDialog(object parameter)
        {
            // A parameter that is not a ChooseLoopCountView becomes null here, so the assignment
            // throws and the exception is reported and rethrown.
            try { (parameter as ChooseLoopCountView).DialogResult = new bool?(ROK.A(22067) != 0); }
            catch (Exception ex) { QPK.D(ex, this, parameter); throw; }
        }
        private void OnChooseComplete(object parameter)
        {
            try { CloseDialog(parameter); }
            catch (Exception ex) { QPK.D(ex, this, parameter); throw; }
        }
    }
}
