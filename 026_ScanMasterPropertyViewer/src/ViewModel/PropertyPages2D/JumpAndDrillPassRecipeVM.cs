using ScanMaster.Data.Drill;
using ScanMaster.Data.Shapes;
using ScanMasterDesigner.Framework.Wpf;
using System.Collections.ObjectModel;
using System.Linq;

namespace ScanMaster.PropertyViewer.ViewModel.PropertyPages2D
{
    /// <summary>
    /// Pass recipe view model for jump and drill.
    /// </summary>
    public class JumpAndDrillPassRecipeVM:PassRecipeVM
    {
        private ObservableCollection<PulseRecipeVM> m_PulseRecipes;

        public JumpAndDrillPassRecipeVM(DrillShapePropertyPageVM drillShapeVM, DrillPassRecipe passRecipe)
            : base(drillShapeVM, passRecipe)
        {
            m_PulseRecipes = new ObservableCollection<PulseRecipeVM>();
            // The list must exist before this call; it also selects the first pulse recipe, or
            // null when the pass has none.
            UpdatePulseRecipeList();
        }
        /// <summary>
        /// Indicate if the pass recipe is a pattern drilling.
        /// </summary>
        public override bool IsPatternType
        {
            get
            {
                    // Always false here, even when the shape uses a jump and drill pattern.
                    return false;
            }
        }

    

        /// <summary>
        /// The duration of first pulse in micro seconds. 
        /// </summary>
        public float? PulseWidth1
        {
            get
            {
                return PropertyPageService.GetFloatPropertyValue(GetPulseWidth1);
            }
            set
            {
                if (value.HasValue)
                {
                    // The store and change notifications are updated only when the service reports
                    // the value was set; a null value is ignored.
                    if (this.PropertyPageService.SetFloatPropertyValue(SetPulseWidth1, value.Value))
                    {
                        SetToStore(() => PulseWidth1, value);
                        UpdatePulseWidths();
                    }
                }
            }
        }

        /// <summary>
        /// The duration of second pulse in micro seconds. 
        /// </summary>
        public float? PulseWidth2
        {
            get
            {
                    return PropertyPageService.GetFloatPropertyValue(GetPulseWidth2);
            }
            set
            {
                if (value.HasValue)
                {
                    if (PropertyPageService.SetFloatPropertyValue(SetPulseWidth2, value.Value))
                    {
                        SetToStore(() => PulseWidth2, value);
                        // Raises change for all timing values so that LaserOnTime, which depends
                        // on both widths, refreshes.
                        UpdatePulseWidths();
                    }

                }
            }
        }


        /// <summary>
        /// LaserModulationDelay in micro-seconds.
        /// </summary>
        public float LaserModulationDelay
        {
            get
            {
                // Read from project settings on each access, so the value changes with the project
                // without this view model holding it.
                return DrillShapeVM.Shape2DPropertyPageService.LaserPropertyEditingHelperService.ScanProject.ProjectSettings.LaserModulationDelay;
            }
        }

        /// <summary>
        /// LaserPulseSkew in micro-seconds.
        /// </summary>
        public float LaserPulseSkew
        {
            get
            {
                return DrillShapeVM.Shape2DPropertyPageService.LaserPropertyEditingHelperService.ScanProject.ProjectSettings.LaserPulseSkew;
            }
        }

        /// <summary>
        /// LaserOffLag in micro-seconds.
        /// </summary>
        public float LaserOffLag
        {
            get
            {

                return DrillShapeVM.Shape2DPropertyPageService.LaserPropertyEditingHelperService.ScanProject.ProjectSettings.LaserOffLag;
            }
        }


        /// <summary>
        /// The duration of laser on time.
        /// </summary>
        public float? LaserOnTime
        {
            get
            {

                // Null unless both widths have values, so the UI shows no total when either width
                // is missing.
                if (this.PulseWidth1 is float pulseWidth1 && this.PulseWidth2 is float pulseWidth2)
                {
                    // Sum of the three project delays and both pulse widths, e.g. delay 2 + skew 1
                    // + off lag 3 + widths 10 and 5 gives 21 microseconds.
                    return this.LaserModulationDelay + this.LaserPulseSkew + this.LaserOffLag + pulseWidth1+ pulseWidth2;
                }
                else
                {
                    return null;
                }
            }
        }

        /// <summary>
        /// Pulse recipe list. 
        /// </summary>
        public ObservableCollection<PulseRecipeVM> PulseRecipes
        {
            get
            {
                return m_PulseRecipes;
            }
        }



        /// <summary>
        /// Pulse recipe, the selected recipe in PulseRecipes. 
        /// </summary>
        public PulseRecipeVM PulseRecipe
        {
            get
            {
                return GetFromStore(() => PulseRecipe);
            }
            set
            {
                SetToStore(() => PulseRecipe, value);
            }

        }

        /// <summary>
        /// Indicate whether the recipe, as a whole, needs to be burst modulated or
        /// frequency modulated.
        /// </summary>
        public bool UsePulseBurstMode
        {
            // False unless the shape has a pattern of type JumpAndDrill; the cast assumes
            // that type always holds a JumpAndDrillPattern.
            get => this.DrillShapeVM.DrillInfoVM.DrillPattern != null
                        && this.DrillShapeVM.DrillInfoVM.DrillPattern.Pattern.DrillingType == DrillPatternType.JumpAndDrill ?
                                     (this.DrillShapeVM.DrillInfoVM.DrillPattern.Pattern as JumpAndDrillPattern).UsePulseBurstMode :
                                     false;
        }

        /// <summary>
        /// The command to add new pulse recipe.
        /// </summary>
        public DelegateCommand AddPulseRecipeCommand
        {
            get
            {
                // A new command instance is made on every read of the property.
                return new DelegateCommand(AddPulseRecipe);
            }
        }

        /// <summary>
        /// The command to delete pulse recipe.
        /// </summary>
        public DelegateCommand DeletePulseRecipeCommand
        {
            get
            {
                return new DelegateCommand(DeletePulseRecipe);
            }
        }

        void UpdatePulseWidths()
        {
            RaisePropertyChanged(() => PulseWidth1);
            RaisePropertyChanged(() => PulseWidth2);
            RaisePropertyChanged(() => LaserModulationDelay);
            RaisePropertyChanged(() => LaserPulseSkew);
            RaisePropertyChanged(() => LaserOffLag);
            RaisePropertyChanged(() => LaserOnTime);
        }

        void UpdatePulseRecipeList()
        {
            // Only JumpAndDrill passes have pulse recipes; for other types the list keeps
            // its contents, and the selection is still reset below.
            if (this.PassRecipe.PassRecipeType == DrillPassRecipeType.JumpAndDrill)
            {
                JumpAndDrillPassRecipe passRecipe = this.PassRecipe as JumpAndDrillPassRecipe;
                this.m_PulseRecipes.Clear();
                foreach(DrillPulseRecipe pulseRecipe in passRecipe.PulseRecipeList)
                {
                    PulseRecipeVM pulseRecipeVM = new PulseRecipeVM(DrillShapeVM, this.PassRecipe, pulseRecipe);
                    this.m_PulseRecipes.Add(pulseRecipeVM);
                }
            }

            // Selects the first pulse recipe, or null when the list is empty.
            PulseRecipe = m_PulseRecipes.FirstOrDefault();

        }

        void DeletePulseRecipes()
        {
            if (this.PassRecipe.PassRecipeType == DrillPassRecipeType.JumpAndDrill)
            {
                // Runs once per shape that ApplyOnEachShape visits, so with several shapes the same
                // pass is changed more than once.
                var changed = this.DrillShapeVM.ApplyOnEachShape(reference=>DeletePulseRecipe(reference));
            }
        }

        void AddPulseRecipes()
        {
            if (this.PassRecipe.PassRecipeType == DrillPassRecipeType.JumpAndDrill)
            {
                var changed = this.DrillShapeVM.ApplyOnEachShape(shape=>AddPulseRecipe(shape));
            }
        }


        void AddPulseRecipe(Ixtador.Framework.Shapes.IxtadorShape shape)
        {
            if (DrillShapePropertyUtil.AddPulseRecipeToPassRecipe(this.PassRecipe))
            {
                UpdatePulseRecipeList();
                // Selects the last entry, which is where the added recipe ends up if the helper
                // appends it.
                PulseRecipe = m_PulseRecipes.LastOrDefault();
            }
        }

        void DeletePulseRecipe(Ixtador.Framework.Shapes.IxtadorShape shape)
        {
            // Dereferences PulseRecipe, so a pulse recipe must be selected before delete runs.
            if (DrillShapePropertyUtil.DeletePulseRecipeFromPassRecipe(PassRecipe, PulseRecipe.PulseRecipe as DrillPulseRecipe))
            {
                UpdatePulseRecipeList();
                // After a delete the selection moves to the last remaining recipe, or null when
                // none remain.
                PulseRecipe = m_PulseRecipes.LastOrDefault();
            }
        }

        void SetPulseWidth1(Ixtador.Framework.Shapes.IxtadorShape shape, float value)
        {
            // Uses FirstOrDefault, so a shape with no pass of this name is skipped; the value is
            // written to this pass, not to the matched pass on the shape.
            if ((shape as DrillShape).DrillRecipeOfManualMode.PassRecipeList.FirstOrDefault(PassRecipeNameEqual) != null)
            {
                (this.PassRecipe as JumpAndDrillPassRecipe).PulseWidth1 = value;
            }
        }

        void SetPulseWidth2(Ixtador.Framework.Shapes.IxtadorShape shape, float value)
        {
            if ((shape as DrillShape).DrillRecipeOfManualMode.PassRecipeList.FirstOrDefault(PassRecipeNameSame) != null)
            {
                (this.PassRecipe as JumpAndDrillPassRecipe).PulseWidth2 = value;
            }
        }


        float GetPulseWidth1(Ixtador.Framework.Shapes.IxtadorShape shape)
        {
            if (this.PassRecipe as JumpAndDrillPassRecipe is JumpAndDrillPassRecipe passRecipe)
            {
                return passRecipe.PulseWidth1;   
            }
            // NaN is returned when the pass is not a jump and drill pass.
            return float.NaN;
        }

        float GetPulseWidth2(Ixtador.Framework.Shapes.IxtadorShape shape)
        {
            if (this.PassRecipe as JumpAndDrillPassRecipe is JumpAndDrillPassRecipe passRecipe)
            {
                return passRecipe.PulseWidth2;
            }
            return float.NaN;
        }

        public override void UpdateUI()
        {
            // Only burst mode is refreshed here; pulse widths are refreshed by their own setters.
            RaisePropertyChanged(()=> UsePulseBurstMode);
        }

        void AddPulseRecipe()
        {
            AddPulseRecipes();
        }

        void DeletePulseRecipe()
        {
            DeletePulseRecipes();
        }


        bool PassRecipeNameEqual(DrillPassRecipe recipe)
        {
            return recipe.PassName == this.PassRecipe.PassName;
        }
        bool PassRecipeNameSame(DrillPassRecipe recipe)
        {
            return recipe.PassName == this.PassRecipe.PassName;
        }
    }
}
