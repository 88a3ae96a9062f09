/*
 * Backs the drill patterns page of the 2D property viewer. The page shows and edits how the
 * selected drill shapes are drilled, either from a named drilling recipe or from each shape's
 * manual recipe, and it lists the drill pattern and pass recipe view models the page binds to.
 * LoadDrillInfoVM must run first: it builds one pattern view model per accepted pattern type,
 * takes the first selected shape as _CurrentShape, and fills the recipe name and pass lists. The
 * flag, name and pattern properties read and write the shapes through getter and setter callbacks
 * handed to DrillShapePropertyPageVM, and each successful change ends in NotifyPropertyChange,
 * which refreshes the bound values. Commands open the recipe configurator or a save dialog and
 * refresh the lists when they report success, and every member hands any exception with its local
 * values to Trap.trap before rethrowing it unchanged.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using ScanMaster.Data.Shapes;
using Ixtador.Framework;
using Ixtador.Framework.Shapes;
using ScanMaster.PropertyViewer.ViewModel.Shapes2D;
using ScanMaster.Data.Drill;
using ScanMasterDesigner.Framework.Extensions;
using ScanMaster.PropertyViewer.ViewModel.PropertyPages2D.Drill;
using ScanMaster.PropertyViewer.View.Drill;
using System.Windows.Forms;
using ScanMasterDesigner.Framework;
using ScanMasterDesigner.Framework.Wpf.Controls.Docking;
using ScanMaster.PropertyViewer.View.Shapes2D;
using ScanMasterDesigner.Framework.Wpf;

namespace ScanMaster.PropertyViewer.ViewModel.PropertyPages2D
{
    /// <summary>
    /// The attribute ties this view model to the DrillPatternsPage view.
    /// </summary>
    [DataTemplateViewAttribute(typeof(DrillPatternsPage))]
    public class DrillInfoPageVM :PropertyStoreViewModelBase
    {
        #region Fields

        /// <summary>
        /// Recipe names offered for selection. UpdateAllPassRecipes refills it from
        /// DrillShapePropertyUtil, and so does SavePassRecipe after it creates a new recipe.
        /// </summary>
        private ObservableCollection<string> _DrillingRecipeNameList;
        /// <summary>
        /// View models for the passes of _CurrentShape. ShowDrillPassRecipes rebuilds it from
        /// either the recipe-mode or the manual-mode pass list.
        /// </summary>
        private ObservableCollection<PassRecipeVM> _DrillPassRecipes;
        /// <summary>
        /// Holds one view model for each pattern type that CreateAndUpdatePatternVM accepted.
        /// GetDrillPatternValue looks entries up here by type, so the collection must hold one for
        /// every type a shape can use.
        /// </summary>
        private ObservableCollection<DrillPatternVM> _DrillPatterns;
        /// <summary>
        /// The owning property page. It supplies the selected shapes, the canvas unit, the laser
        /// settings and the callback-driven get/set helpers.
        /// </summary>
        private DrillShapePropertyPageVM _DrillShapePropertyPageVM;
        /// <summary>
        /// The first shape of the selection, set by InitializeDrillPatterns. Pass lists, recipe
        /// replacement and the pass commands all work on this shape.
        /// </summary>
        private DrillShape _CurrentShape;
        /// <summary>
        /// When true, SetDrillingRecipe routes recipe name changes through
        /// PropertyPageService.SetStringPropertyValue instead of calling the setter on each shape
        /// directly.
        /// </summary>
        private bool _AddUndoRedoAfterEachPropertyChange;

        #endregion

        #region Constructor
        /// <summary>
        /// The three collections are created here and afterwards only cleared and refilled, so
        /// bindings to them stay valid for the life of the object. Nothing is loaded until
        /// LoadDrillInfoVM is called.
        /// </summary>
        public DrillInfoPageVM(DrillShapePropertyPageVM drillShapeVM) 
        {            
            _DrillShapePropertyPageVM = drillShapeVM;
            this._DrillingRecipeNameList = new ObservableCollection<string>();
            this._DrillPassRecipes = new ObservableCollection<PassRecipeVM>();
            this._DrillPatterns = new ObservableCollection<DrillPatternVM>();
        }

        #endregion

        #region Properties

        /// <summary>
        /// Exposes the drill property page as its TwoDShapePropertyPageVM base. That base provides
        /// the generic bool and string get/set helpers used by the properties below.
        /// </summary>
        private TwoDShapePropertyPageVM PropertyPageService
        {
            get
            {
                try
                {
                    return _DrillShapePropertyPageVM;
                }
                catch (Exception ex)
                {
                    Trap.trap(ex, this);
                    throw;
                }
            }
        }

        /// <summary>
        /// A plain flag with no change notification. It only selects the path taken by
        /// SetDrillingRecipe.
        /// </summary>
        public  bool AddUndoRedoAfterEachPropertyChange 
        {
            get
            {
                try
                {
                    return _AddUndoRedoAfterEachPropertyChange;
                }
                catch (Exception ex)
                {
                    Trap.trap(ex, this);
                    throw;
                }
            }
            set
            {
                try
                {
                    _AddUndoRedoAfterEachPropertyChange = value;
                }
                catch (Exception ex)
                {
                    Trap.trap(ex, this, value);
                    throw;
                }
            }
        }

        /// <summary>
        /// Nullable, so callers elsewhere in this class compare it against true or false
        /// explicitly, and a null value takes neither branch.
        /// </summary>
        public bool? UseDrillRecipe 
        {
            get
            {
                try
                {
                    // GetDrillingRecipeApplied is passed as the callback that reads the flag from
                    // a shape.
                    return PropertyPageService.GetBoolPropertyValue(GetDrillingRecipeApplied);
                }
                catch (Exception ex)
                {
                    Trap.trap(ex, this);
                    throw;
                }
            }
            set
            {
                try
                {
                    // SetDrillingRecipeApplied runs for the shapes and switches them between
                    // recipe and manual mode. The store and the bindings are updated only when the
                    // helper reports success.
                    if (PropertyPageService.SetBoolPropertyValue(SetDrillingRecipeApplied, value))
                    {
                        SetToStore<bool?>(() => this.UseDrillRecipe, value);                        
                        NotifyPropertyChange();
                    }
                }
                catch (Exception ex)
                {
                    Trap.trap(ex, this, value);
                    throw;
                }
            }
        }

        /// <summary>
        /// Tells whether the pass list comes from the drilling recipe rather than from the manual
        /// recipe. ShowDrillPassRecipes and the add and delete commands depend on it.
        /// </summary>
        public bool? UsePassRecipes
        {
            get
            {
                try
                {
                    return PropertyPageService.GetBoolPropertyValue(GetPassRecipesApplied);
                }
                catch (Exception ex)
                {
                    Trap.trap(ex, this);
                    throw;
                }
            }
            set
            {
                try
                {
                    // SetPassRecipesApplied copies the recipe passes into manual mode when this
                    // turns off, so the list the user saw stays editable.
                    if (PropertyPageService.SetBoolPropertyValue(SetPassRecipesApplied, value))
                    {
                        SetToStore<bool?>(() => this.UsePassRecipes, value);
                        NotifyPropertyChange();
                    }
                }
                catch (Exception ex)
                {
                    Trap.trap(ex, this, value);
                    throw;
                }
            }
        }

        public ObservableCollection<DrillPatternVM> DrillPatterns 
        {
            get
            {
                try
                {
                    return _DrillPatterns;
                }
                catch (Exception ex)
                {
                    Trap.trap(ex, this);
                    throw;
                }
            }
        }

        /// <summary>
        /// Not stored: every read asks the shapes again through GetDrillPatternValue, which picks
        /// the DrillPatterns entry matching the active recipe's pattern type and points it at that
        /// pattern. NotifyPropertyChange therefore re-reads it on each refresh.
        /// </summary>
        public DrillPatternVM DrillPattern 
        {
            get
            {
                try
                {
                    return _DrillShapePropertyPageVM.GetDrillPatternValue(GetDrillPatternValue);
                }
                catch (Exception ex)
                {
                    Trap.trap(ex, this);
                    throw;
                }
            }
            set
            {
                try
                {
                    // SetDrillPatternValue writes the new pattern into whichever recipe the shape
                    // is using and raises the full refresh itself, so no NotifyPropertyChange call
                    // follows here.
                    if (_DrillShapePropertyPageVM.SetDrillPatternValue(SetDrillPatternValue, value))
                    {
                        SetToStore<DrillPatternVM>(() => this.DrillPattern, value);
                    }
                }
                catch (Exception ex)
                {
                    Trap.trap(ex, this, value);
                    throw;
                }
            }
        }

        public ObservableCollection<string> DrillingRecipeNameList 
        {
            get
            {
                try
                {
                    return _DrillingRecipeNameList;
                }
                catch (Exception ex)
                {
                    Trap.trap(ex, this);
                    throw;
                }
            }
        }

        /// <summary>
        /// Read from the shapes, not from the store. GetDrillingRecipe gives the recipe-mode name,
        /// or an empty string while a shape is in manual mode.
        /// </summary>
        public string DrillRecipeName 
        {
            get
            {
                try
                {
                    return PropertyPageService.GetStringPropertyValue(GetDrillingRecipe);
                }
                catch (Exception ex)
                {
                    Trap.trap(ex, this);
                    throw;
                }
            }
            set
            {
                try
                {
                    // The helper overload below runs the string setter on the shapes, and the name
                    // is stored only when it returns true. With AddUndoRedoAfterEachPropertyChange
                    // false, it always returns true.
                    if (SetDrillingRecipe(SetDrillingRecipe, value))
                    {
                        SetToStore<string>(() => this.DrillRecipeName, value);
                    }
                }
                catch (Exception ex)
                {
                    Trap.trap(ex, this, value);
                    throw;
                }
            }
        }

        /// <summary>
        /// The recipe loaded for recipe mode, kept only in the property store.
        /// UpdateShowDrillPassRecipes sets it to the same recipe it assigns to _CurrentShape, and
        /// SetDrillingRecipe and the pattern callbacks treat null as "no recipe loaded yet".
        /// </summary>
        public DrillingRecipe DrillRecipe
        {
            get
            {
                try
                {
                    return GetFromStore<DrillingRecipe>(() => this.DrillRecipe);
                }
                catch(Exception ex)
                {
                    Trap.trap(ex, this);
                    throw;
                }
            }
            set
            {
                try
                {
                    SetToStore<DrillingRecipe>(() => this.DrillRecipe, value);
                }
                catch (Exception ex)
                {
                    Trap.trap(ex, this, value);
                    throw;
                }
            }
        }

        /// <summary>
        /// Items are PassRecipeVM subclasses chosen by pass type in ShowDrillPassRecipes.
        /// </summary>
        public ObservableCollection<PassRecipeVM> DrillPassRecipes 
        {
            get
            {
                try
                {
                    return _DrillPassRecipes;
                }
                catch (Exception ex)
                {
                    Trap.trap(ex, this);
                    throw;
                }
            }
        }

        /// <summary>
        /// The selected pass. It is set to the first pass after every redraw, set to the last pass
        /// after AddPassRecipe, and captured by DeletePassRecipe before deleting.
        /// </summary>
        public PassRecipeVM PassRecipe 
        {
            get
            {
                try
                {
                    return GetFromStore<PassRecipeVM>(() => this.PassRecipe);
                }
                catch (Exception ex)
                {
                    Trap.trap(ex, this);
                    throw;
                }
            }
            set
            {
                try
                {
                    SetToStore<PassRecipeVM>(() => this.PassRecipe, value);
                }
                catch (Exception ex)
                {
                    Trap.trap(ex, this, value);
                    throw;
                }
            }
        }

        #endregion

        #region Commands

        /// <summary>
        /// Each read of a command property builds a new DelegateCommand around its handler.
        /// </summary>
        public DelegateCommand EditDrillRecipeCommand
        {
            get
            {
                try
                {
                    return new DelegateCommand(OnEditDrillRecipeCommand);
                }
                catch (Exception ex)
                {
                    Trap.trap(ex, this);
                    throw;
                }

            }
        }


        public DelegateCommand SaveDrillRecipeCommand
        {
            get
            {
                try
                {
                    return new DelegateCommand(OnSaveDrillRecipeCommand);
                }
                catch (Exception ex)
                {
                    Trap.trap(ex, this);
                    throw;
                }
            }
        }

        public DelegateCommand AddPassRecipeCommand
        {
            get
            {
                try
                {
                    return new DelegateCommand(OnAddPassRecipeCommand);
                }
                catch (Exception ex)
                {
                    Trap.trap(ex, this);
                    throw;
                }
            }
        }

        public DelegateCommand DeletePassRecipeCommand
        {
            get
            {
                try
                {
                    return new DelegateCommand(OnDeletePassRecipeCommand);
                }
                catch (Exception ex)
                {
                    Trap.trap(ex, this);
                    throw;
                }
            }
        }

        public DelegateCommand EditPassRecipeCommand
        {
            get
            {
                try
                {
                    return new DelegateCommand(OnEditPassRecipeCommand);
                }
                catch (Exception ex)
                {
                    Trap.trap(ex, this);
                    throw;
                }
            }
        }

        public DelegateCommand SavePassRecipeCommand
        {
            get
            {
                try
                {
                    return new DelegateCommand(OnSavePassRecipeCommand);
                }
                catch (Exception ex)
                {
                    Trap.trap(ex, this);
                    throw;
                }
            }
        }

        #endregion

        #region Methods
        /// <summary>
        /// Raises change events for the shape-backed properties so the view re-reads them, then
        /// refreshes the pattern view model. Each read of DrillPattern, including the two below,
        /// runs GetDrillPatternValue again.
        /// </summary>
        private void NotifyPropertyChange()
        {
            try
            {
                RaisePropertyChanged(() => this.UseDrillRecipe);
                RaisePropertyChanged(() => this.DrillRecipeName);                
                RaisePropertyChanged(() => this.UsePassRecipes);                
                RaisePropertyChanged(() => this.PassRecipe);                
                RaisePropertyChanged(() => this.DrillPattern);

                // DrillPattern is read again here. When it yields null, the pattern refresh is
                // skipped.
                if(DrillPattern != null)
                {
                    DrillPattern.UpdatePatternVM();
                }               
            }
            catch (Exception ex)
            {
                Trap.trap(ex, this);
                throw;
            }
        }
        /// <summary>
        /// Builds the pattern view models from one prototype of each of the four pattern types,
        /// then fills the recipe names and the pass list. ShapeList must have at least one entry,
        /// because index 0 is read.
        /// </summary>
        private void InitializeDrillPatterns()
        {
            List<DrillPattern> dpTypeList = null;
            try
            {
                dpTypeList = new List<DrillPattern>();
                dpTypeList.Add(new JumpAndDrillPattern());
                dpTypeList.Add(new PointAndShootDrillPattern());
                dpTypeList.Add(new CircleDrillPattern());
                dpTypeList.Add(new SpiralDrillPattern());

                // Only the first selected shape is used to build the pattern view models and as
                // the shape whose passes are shown. The as-cast yields null when that shape is not
                // a DrillShape.
                _CurrentShape = _DrillShapePropertyPageVM.ShapeList[0].Shape as DrillShape;                
                foreach(var dpType in dpTypeList)
                {
                    // This loop must finish before anything reads DrillPattern, because
                    // GetDrillPatternValue uses First over DrillPatterns and throws when no entry
                    // matches.
                    TryCreatePattern(dpType, _CurrentShape);
                }                
                // Relies on _CurrentShape, which is set just above.
                UpdateAllPassRecipes();
            }
            catch (Exception ex)
            {
                Trap.trap(ex, this, dpTypeList, _CurrentShape);
                throw;
            }
        }

        /// <summary>
        /// Switches a shape to manual mode. Its manual recipe is replaced by a clone whose pattern,
        /// and whose passes when recipe passes were in use, are copies taken from the recipe, so
        /// the user continues from what recipe mode showed.
        /// </summary>
        private void AddPassRecipesToSelectedShape(DrillShape shape)
        {
            DrillingRecipe defaultDrillingRecipe = null;
            bool showWindowFlag = false;
            bool? tempFlag = null;
            bool flag = false;

            try
            {
                defaultDrillingRecipe = shape.DrillRecipeOfManualMode.Clone();
                // DrillPattern is read through the shapes here. When it yields a value, the manual
                // pattern becomes a clone of the recipe's pattern; for example, a Circle recipe
                // turns the manual pattern into a Circle pattern.
                if (DrillPattern != null)
                {
                    defaultDrillingRecipe.DrillPattern = shape.DrillRecipeOfUseRecipeMode.DrillPattern.Clone();
                }

                showWindowFlag = true;
                tempFlag = this.UsePassRecipes;
                // When the recipe's passes are in use, the manual pass list is replaced with
                // clones of the recipe's passes. The list is redrawn below in either case.
                if (tempFlag == true)
                {
                    defaultDrillingRecipe.ClearPassRecipeList();                    
                    foreach (var drillPassRecipe in shape.DrillRecipeOfUseRecipeMode.PassRecipeList)
                    {
                        defaultDrillingRecipe.AddPassRecipe(drillPassRecipe.Clone());
                    }
                }

                // The flag is set to false on every path, so after leaving recipe mode the shape
                // always starts out using its manual passes.
                shape.UsePassRecipesOfDrllRecipe = false;
                shape.DrillRecipeOfManualMode = defaultDrillingRecipe;

                if (showWindowFlag)
                {
                    // The pass list is redrawn from the new manual recipe, since
                    // UsePassRecipesOfDrllRecipe is now false.
                    ShowDrillPassRecipes(shape);
                }

            }
            catch (Exception ex)
            {
                Trap.trap(ex, this, shape, defaultDrillingRecipe, showWindowFlag, tempFlag, flag);
                throw;
            }
        }

        /// <summary>
        /// Refreshes everything derived from _CurrentShape and the recipe catalogue: the name list,
        /// the recipe-mode values and the pass list. It is called at load and after the
        /// configurator reports a saved change.
        /// </summary>
        private void UpdateAllPassRecipes()
        {
            try
            {
                // With the flag false, assigning DrillRecipeName inside UpdateDrillPatternsVM runs
                // the setter on each shape directly instead of through SetStringPropertyValue.
                this.AddUndoRedoAfterEachPropertyChange = false;
                _DrillingRecipeNameList.Clear();
                foreach (var recipeName in DrillShapePropertyUtil.GenerateDrillingRecipeNameList())
                {
                    _DrillingRecipeNameList.Add(recipeName);
                }                
                // Runs before ShowDrillPassRecipes, so any recipe that the name setter loads into
                // _CurrentShape is in place before the passes are listed.
                UpdateDrillPatternsVM(_CurrentShape);
                ShowDrillPassRecipes(_CurrentShape);
                this.AddUndoRedoAfterEachPropertyChange = false;
            }
            catch (Exception ex)
            {
                Trap.trap(ex, this);
                throw;
            }
        }

        /// <summary>
        /// Wraps one pattern prototype in a view model for the current shape and, when one is
        /// produced, adds it to DrillPatterns. A null result leaves that pattern type out, and
        /// GetDrillPatternValue then cannot find it.
        /// </summary>
        private void TryCreatePattern(DrillPattern pattern, DrillShape currentShape)
        {
            DrillPatternVM drillPatternVM = null;
            JumpAndDrillPatternVM jumpAndDrillPatternVM = null;
            PointAndShootDrillPatternVM pointAndShootDrillPatternVM = null;
            try
            {
                drillPatternVM = DrillPatternVM.CreateAndUpdatePatternVM(pattern, currentShape, _DrillShapePropertyPageVM, this.PropertyPageService.Shape2DPropertyPageService);
                if (drillPatternVM != null)
                {
                    // Only jump-and-drill and point-and-shoot view models are subscribed to
                    // DrillPatternUpdated here. Other view model types pass both casts as null.
                    jumpAndDrillPatternVM = drillPatternVM as JumpAndDrillPatternVM;
                    pointAndShootDrillPatternVM = drillPatternVM as PointAndShootDrillPatternVM;
                    if(jumpAndDrillPatternVM != null)
                    {
                        jumpAndDrillPatternVM.DrillPatternUpdated += DrillPatternVM_DrillPatternUpdated;
                    }

                    if(pointAndShootDrillPatternVM != null)
                    {
                        pointAndShootDrillPatternVM.DrillPatternUpdated += DrillPatternVM_DrillPatternUpdated;
                    }
                    
                    _DrillPatterns.Add(drillPatternVM);
                }
            }
            catch (Exception ex)
            {
                Trap.trap(ex, this, pattern, currentShape, drillPatternVM, jumpAndDrillPatternVM, pointAndShootDrillPatternVM);
                throw;
            }
        }

        /// <summary>
        /// Pattern edits can change what a pass shows, so the selected pass view model is told to
        /// refresh. With no pass selected, nothing happens.
        /// </summary>
        private void DrillPatternVM_DrillPatternUpdated(object sender, EventArgs e)
        {
            try
            {
                if (this.PassRecipe != null)
                {
                    this.PassRecipe.UpdateUI();
                }
            }
            catch (Exception ex)
            {
                Trap.trap(ex, this, sender, e);
                throw;
            }
        }

        private void Pattern_OnPropertyChanged(DrillShape shape, string sender, string propertyName)
        {
            try
            {
            }
            catch (Exception ex)
            {
                Trap.trap(ex, this, shape, sender, propertyName);
                throw;
            }
        }        

        /// <summary>
        /// Rebuilds DrillPassRecipes from the shape's recipe-mode passes when
        /// UsePassRecipesOfDrllRecipe is set, otherwise from its manual passes, then selects the
        /// first pass. An empty source list leaves the collection empty and PassRecipe null.
        /// </summary>
        private void ShowDrillPassRecipes(DrillShape shape)
        {
            IReadOnlyList<DrillPassRecipe> passRecipeList = null;
            PassRecipeVM passRecipeVM = null;
            DrillPassRecipeType recipeType = default;
            try
            {
                if (shape.UsePassRecipesOfDrllRecipe)
                {
                    passRecipeList = shape.DrillRecipeOfUseRecipeMode.PassRecipeList;      
                }
                else
                {
                    passRecipeList = shape.DrillRecipeOfManualMode.PassRecipeList;
                }
                // Cleared before the loop so the collection holds only the passes built in this
                // call.
                _DrillPassRecipes.Clear();
                foreach (var passRecipe in passRecipeList)
                {
                    passRecipeVM = null ;
                    recipeType = passRecipe.PassRecipeType;

                    // Pass types not listed here produce no view model and are left out, so the
                    // list can be shorter than the source.
                    switch (recipeType)
                    {
                        case DrillPassRecipeType.JumpAndDrill:
                            passRecipeVM = new JumpAndDrillPassRecipeVM(_DrillShapePropertyPageVM, passRecipe);
                            break;
                        case DrillPassRecipeType.PointAndShoot:
                            passRecipeVM = new PointAndShootPassRecipeVM(_DrillShapePropertyPageVM, passRecipe);
                            break;
                        case DrillPassRecipeType.Circle:
                            passRecipeVM = new CirclePassRecipeVM(_DrillShapePropertyPageVM, passRecipe);
                            break;
                        case DrillPassRecipeType.Spiral:
                            passRecipeVM = new CirclePassRecipeVM(_DrillShapePropertyPageVM, passRecipe);
                            break;
                    }

                    if(passRecipeVM != null)
                    {
                        _DrillPassRecipes.Add(passRecipeVM);
                    }
                }

                // Selects the first pass, or null when the list is empty. AddPassRecipe replaces
                // this choice with the last entry.
                this.PassRecipe = _DrillPassRecipes.FirstOrDefault();
            }
            catch (Exception ex)
            {
                Trap.trap(ex, this, shape, passRecipeList, passRecipeVM, recipeType);
                throw;
            }            
        }

        /// <summary>
        /// Loads a recipe by name only when a shape is given. The shape itself is not used further,
        /// because the overload below always updates _CurrentShape.
        /// </summary>
        private void UpdateShowDrillPassRecipes(ScanMaster.Data.Shapes.DrillShape shape, string recipeName)
        {
            try
            {
                if (shape != null)
                {                    
                    UpdateShowDrillPassRecipes(recipeName);
                }
            }
            catch (Exception ex)
            {
                Trap.trap(ex, this, shape, recipeName);
                throw;
            }
        }

        /// <summary>
        /// Builds the named recipe for the canvas document's unit type. When that succeeds, it
        /// installs the recipe both as _CurrentShape's recipe-mode recipe and as DrillRecipe, so
        /// the two refer to the same recipe; when GenerateDrillingRecipe returns null, nothing
        /// changes.
        /// </summary>
        private void UpdateShowDrillPassRecipes(string recipeName)
        {
            DrillingRecipe drillRecipe = null;
            Unit currentUnit = null;
            try
            {
                var drillingName = recipeName;
                // The unit is read at call time and its unit type is passed to the recipe
                // generation.
                currentUnit = _DrillShapePropertyPageVM.Shape2DPropertyPageService.CanvasDocumentUnit;
                drillRecipe = DrillShapePropertyUtil.GenerateDrillingRecipe(drillingName, currentUnit.UnitType);
                if (drillRecipe != null)
                {
                    _CurrentShape.DrillRecipeOfUseRecipeMode = drillRecipe;
                    this.DrillRecipe = drillRecipe;
                }
            }
            catch (Exception ex)
            {
                Trap.trap(ex, this, recipeName, drillRecipe, currentUnit);
                throw;
            }
        }

        /// <summary>
        /// Picks the first name in DrillingRecipeNameList, or an empty string when the list is
        /// empty, and loads that recipe. It is used when a shape turns on recipe mode, so the shape
        /// starts with the first listed recipe when that recipe can be generated.
        /// </summary>
        private void ShowDrillPassRecipesForSelectedShape(ScanMaster.Data.Shapes.DrillShape shape)
        {
            string drillName = default;
            try
            {
                drillName = string.Empty;
                if (DrillingRecipeNameList.Count > 0)
                {
                    drillName = DrillingRecipeNameList[0];
                }
                
                UpdateShowDrillPassRecipes(shape, drillName);
            }
            catch (Exception ex)
            {
                Trap.trap(ex, this, shape,drillName);
                throw;
            }
        }

        /// <summary>
        /// Copies the current shape's recipe-mode name and recipe into the page, but only when
        /// UseDrillRecipe reads true. False and null leave the page as it is.
        /// </summary>
        private void UpdateDrillPatternsVM(DrillShape shape)
        {
            bool? drillRecipeFlag = null;
            bool targetDrillRecipeFlag = false;
            try
            {
                drillRecipeFlag = this.UseDrillRecipe;
                if (drillRecipeFlag != null)
                {
                    drillRecipeFlag = this.UseDrillRecipe;
                    targetDrillRecipeFlag = true;

                    if (drillRecipeFlag == targetDrillRecipeFlag)
                    {                        
                        // Assigning the name runs its setter. While DrillRecipe is null,
                        // SetDrillingRecipe does nothing and only the name is stored; otherwise
                        // the named recipe is regenerated and installed, and DrillRecipe is then
                        // taken from the shape on the next line.
                        DrillRecipeName = shape.DrillRecipeOfUseRecipeMode.DrillingName;
                        DrillRecipe = shape.DrillRecipeOfUseRecipeMode;
                        NotifyPropertyChange();
                    }
                }
            }
            catch (Exception ex)
            {
                Trap.trap(ex, this, shape, drillRecipeFlag, targetDrillRecipeFlag);
                throw;
            }
        }        

        /// <summary>
        /// Returns false without calling the utility when no pass is selected. Otherwise it returns
        /// what DeletePassRecipeFromDrillRecipe reports.
        /// </summary>
        private bool DeletePassRecipeFromDrillRecipe(DrillingRecipe drillRecipe, PassRecipeVM passRecipeVM)
        {
            bool status = default;
            try
            {
                status = false;

                if (passRecipeVM != null)
                {                    
                    status = DrillShapePropertyUtil.DeletePassRecipeFromDrillRecipe(drillRecipe, passRecipeVM.PassRecipe);                                        
                }

                return status;
            }
            catch (Exception ex)
            {
                Trap.trap(ex, this, drillRecipe, passRecipeVM, status);
                throw;
            }
        }

        /// <summary>
        /// Keeps the manual pass list consistent after a pattern type may have changed, then
        /// redraws the list. manualDrllingType is the type before the change and
        /// useRecipeDrillingType the type after it, in either mode; with showWindowFlag set, the
        /// manual recipe also gets a clone of the recipe-mode pattern.
        /// </summary>
        private void HandlingDrillRecipeWhenUsePassRecipesChanged(DrillPatternType manualDrllingType, DrillPatternType useRecipeDrillingType, bool showWindowFlag)
        {
            bool? tempFlag = null;
            bool targetTempFlag = false;

            try
            {                
                tempFlag = this.UsePassRecipes;
                targetTempFlag = false;

                // Applies only in manual-pass mode, and a null UsePassRecipes matches neither this
                // check nor the one below. Example: with two manual passes for JumpAndDrill and a
                // new type of Circle, the warning is shown, both passes are removed, and the list
                // is redrawn empty.
                if (tempFlag == targetTempFlag)
                {
                    if (manualDrllingType != useRecipeDrillingType)
                    {
                        if (_CurrentShape.DrillRecipeOfManualMode.PassRecipeList.Count > 0)
                        {
                            // The dialog's result is not consulted; the manual passes are cleared
                            // after it closes in every case.
                            var result = MessageBoxUtil.ShowWarning(UIStrings.Get("INV_DRILL_PATTERN_TYPE_MISMATCH_DETECTED"));
                            _CurrentShape.DrillRecipeOfManualMode.ClearPassRecipeList();
                            ShowDrillPassRecipes(_CurrentShape);
                        }
                    }
                }

                // UsePassRecipes is read again from the shapes. When recipe passes are in use, the
                // list is redrawn from them.
                tempFlag = this.UsePassRecipes;
                targetTempFlag = true;
                if (tempFlag == targetTempFlag)
                {                    
                    ShowDrillPassRecipes(_CurrentShape);
                }
                // Copying the pattern last leaves the manual recipe with the same pattern type as
                // the recipe, which is the type GetDrillPatternValue looks up in manual mode.
                if (showWindowFlag)
                {
                    _CurrentShape.DrillRecipeOfManualMode.DrillPattern = _CurrentShape.DrillRecipeOfUseRecipeMode.DrillPattern.Clone();
                }
            }
            catch (Exception ex)
            {
                Trap.trap(ex, this, manualDrllingType, useRecipeDrillingType, showWindowFlag, tempFlag, targetTempFlag);
                throw;
            }
        }

        #region Event Handlers
        /// <summary>
        /// Per-shape reader for UseDrillRecipe. It expects a DrillShape; any other shape makes s
        /// null.
        /// </summary>
        private bool GetDrillingRecipeApplied(IxtadorShape shape)
        {
            try
            {
                var s = shape as DrillShape;
                return s.UseDrillingRecipe;
            }
            catch (Exception ex)
            {
                Trap.trap(ex, this, shape);
                throw;
            }
        }

        /// <summary>
        /// Per-shape writer for UseDrillRecipe. Turning it on loads the first listed recipe,
        /// compares its pattern type with the manual one and copies the recipe's pattern into
        /// manual mode; turning it off builds a manual recipe from what recipe mode showed, and
        /// either way the page is refreshed.
        /// </summary>
        private void SetDrillingRecipeApplied(IxtadorShape shape, bool bState)
        {
            DrillShape drillShape = default;
            DrillPatternType manualDrllingType = default;
            DrillPatternType useRecipeDrillingType = default;
            try
            {

                drillShape = shape as DrillShape;
                drillShape.UseDrillingRecipe = bState;
                if (bState)
                {
                    ShowDrillPassRecipesForSelectedShape(drillShape);
                    manualDrllingType = drillShape.DrillRecipeOfManualMode.DrillPattern.DrillingType;
                    // Read after the recipe was loaded above, so for _CurrentShape this is the new
                    // recipe's pattern type. Example: manual Spiral with three manual passes,
                    // UsePassRecipes false and a first recipe of Circle gives the mismatch warning
                    // and clears the manual passes.
                    useRecipeDrillingType = drillShape.DrillRecipeOfUseRecipeMode.DrillPattern.DrillingType;

                    HandlingDrillRecipeWhenUsePassRecipesChanged(manualDrllingType, useRecipeDrillingType, true);
                }
                else
                {                     
                    AddPassRecipesToSelectedShape(drillShape);
                }
                NotifyPropertyChange();
            }
            catch (Exception ex)
            {
                Trap.trap(ex, this, shape, bState, drillShape, manualDrllingType, useRecipeDrillingType);
                throw;
            }
        }

        /// <summary>
        /// Per-shape reader for UsePassRecipes.
        /// </summary>
        private bool GetPassRecipesApplied(IxtadorShape shape)
        {
            try
            {
                var s = shape as DrillShape;
                return s.UsePassRecipesOfDrllRecipe;
            }
            catch (Exception ex)
            {
                Trap.trap(ex, this, shape);
                throw;
            }
        }

        /// <summary>
        /// Per-shape writer for UsePassRecipes. Turning it off replaces the manual passes with
        /// clones of the recipe passes, so editing continues from the list that was on screen;
        /// turning it on leaves the manual passes untouched, and the list is then redrawn from
        /// whichever source is now active.
        /// </summary>
        private void SetPassRecipesApplied(IxtadorShape shape, bool bState)
        {
            DrillShape drillShape = default;
            IEnumerator<DrillPassRecipe> passRecipeEnumerator = default;
            DrillPassRecipe passRecipe = default;
            try
            {
                drillShape = shape as DrillShape;
                drillShape.UsePassRecipesOfDrllRecipe = bState;
                if (!bState)
                {
                    drillShape.DrillRecipeOfManualMode.ClearPassRecipeList();
                    passRecipeEnumerator = drillShape.DrillRecipeOfUseRecipeMode.PassRecipeList.GetEnumerator();
                    while (passRecipeEnumerator.MoveNext())
                    {
                        passRecipe = passRecipeEnumerator.Current.Clone();
                        drillShape.DrillRecipeOfManualMode.AddPassRecipe(passRecipe);
                    }                    
                }
                ShowDrillPassRecipes(drillShape);

                NotifyPropertyChange();
            }
            catch (Exception ex)
            {
                Trap.trap(ex, this, shape, bState, drillShape, passRecipeEnumerator, passRecipe);
                throw;
            }
        }


        /// <summary>
        /// Per-shape reader for DrillRecipeName: the recipe-mode recipe's name in recipe mode, and
        /// an empty string in manual mode.
        /// </summary>
        private string GetDrillingRecipe(IxtadorShape shape)
        {
            DrillShape drillShape = default; 
            try
            {
                drillShape = shape as DrillShape;
                if (drillShape.UseDrillingRecipe)
                {
                    return drillShape.DrillRecipeOfUseRecipeMode.DrillingName;
                }
                else
                {
                    return string.Empty;
                }
            }
            catch (Exception ex)
            {
                Trap.trap(ex, this, shape, drillShape);
                throw;
            }
        }

        /// <summary>
        /// Per-shape writer for DrillRecipeName. It loads the named recipe and then clears or
        /// redraws the manual passes if the pattern type changed.
        /// </summary>
        private void SetDrillingRecipe(IxtadorShape shape, string newDrillingName)
        {
            DrillShape drillShape = default;
            DrillPatternType manualDrllingType = default;
            DrillPatternType useRecipeDrillingType = default;
            try
            {
                drillShape = shape as DrillShape;
                // DrillRecipe is null until a recipe has been loaded; until then, the name is only
                // stored by the property setter.
                if (this.DrillRecipe != null)
                {                    
                    manualDrllingType = this.DrillRecipe.DrillPattern.DrillingType;
                    UpdateShowDrillPassRecipes(drillShape, newDrillingName);
                    // If the new recipe could be generated, DrillRecipe has been replaced by the
                    // call above; otherwise both types are equal and no warning can follow. With
                    // several shapes selected, the first call already installs the new recipe, so
                    // later calls see equal types.
                    useRecipeDrillingType = this.DrillRecipe.DrillPattern.DrillingType;
                    HandlingDrillRecipeWhenUsePassRecipesChanged(manualDrllingType, useRecipeDrillingType, false);
                    NotifyPropertyChange();
                }
            }
            catch (Exception ex)
            {
                Trap.trap(ex, this, shape, newDrillingName, drillShape, manualDrllingType, useRecipeDrillingType);
                throw;
            }
        }

        /// <summary>
        /// Returns the DrillPatterns entry whose type matches the pattern of the recipe in use, and
        /// points that entry at the pattern object so the page edits the active pattern. First
        /// throws when no entry has that type.
        /// </summary>
        private DrillPatternVM GetDrillPatternValue(IxtadorShape shape)
        {
            DrillShape drillShape = default;
            DrillPatternVM drillPatternVM = default;
            try
            {                
                drillShape = shape as DrillShape;
                drillPatternVM = null;

                if (drillShape.UseDrillingRecipe && this.DrillRecipe != null)
                {   
                    // Means Use Recipe
                    drillPatternVM = DrillPatterns.First((obj) => { return obj.Pattern.DrillingType == this.DrillRecipe.DrillPattern.DrillingType; });
                    drillPatternVM.Pattern = this.DrillRecipe.DrillPattern;
                }
                else
                {   
                    // Means Manual 
                    drillPatternVM = DrillPatterns.First((obj) => { return obj.Pattern.DrillingType == drillShape.DrillRecipeOfManualMode.DrillPattern.DrillingType; });
                    drillPatternVM.Pattern = drillShape.DrillRecipeOfManualMode.DrillPattern;
                }

                return drillPatternVM;
            }
            catch (Exception ex)
            {
                Trap.trap(ex, this, shape, drillPatternVM);
                throw;
            }
        }

        /// <summary>
        /// Writes the chosen pattern into the recipe in use. The previous type of that recipe and
        /// the type of the new pattern are passed on, so a change of type with manual passes
        /// present triggers the warning and clearing in
        /// HandlingDrillRecipeWhenUsePassRecipesChanged.
        /// </summary>
        private void SetDrillPatternValue(IxtadorShape shape, DrillPatternVM newDrillPatternVM)
        {
            DrillShape drillShape = default;
            DrillPatternType manualDrllingType = default;
            DrillPatternType useRecipeDrillingType = default;

            try
            {                
                drillShape = shape as DrillShape;
                // None is only a starting value; both branches below overwrite it with the
                // previous type.
                manualDrllingType = DrillPatternType.None;
                useRecipeDrillingType = newDrillPatternVM.Pattern.DrillingType;

                if (drillShape.UseDrillingRecipe && this.DrillRecipe != null)
                {
                    // Means Use Recipe
                    manualDrllingType = drillShape.DrillRecipeOfUseRecipeMode.DrillPattern.DrillingType;
                    drillShape.DrillRecipeOfUseRecipeMode.DrillPattern = newDrillPatternVM.Pattern;
                }
                else
                {
                    // Means Manual 
                    manualDrllingType = drillShape.DrillRecipeOfManualMode.DrillPattern.DrillingType;
                    drillShape.DrillRecipeOfManualMode.DrillPattern = newDrillPatternVM.Pattern;
                }

                // In recipe mode, passing true makes the handler copy a clone of the recipe-mode
                // pattern into manual mode at the end. Manual mode then holds its own copy and
                // does not share the recipe's object.
                HandlingDrillRecipeWhenUsePassRecipesChanged(manualDrllingType, useRecipeDrillingType, drillShape.UseDrillingRecipe && this.DrillRecipe != null);
                NotifyPropertyChange();
            }
            catch (Exception ex)
            {
                Trap.trap(ex, this, shape, newDrillPatternVM, drillShape, manualDrllingType, useRecipeDrillingType);
                throw;
            }
        }
        #endregion

        #region External Events
        /// <summary>
        /// Appends the current manual passes to a catalogue recipe the user picks, then opens the
        /// configurator on it. Only recipes with the same pattern type as the current pattern are
        /// offered; when there are none, a new recipe of that type is created, saved and offered,
        /// and nothing happens when DrillPattern yields null.
        /// </summary>
        private void SavePassRecipe()
        {
            DrillPatternType drillingType = default;
            List<string> recipeList = default;
            string oldDrillRecipeName = default;
            bool flag = false;
            PassRecipeSaveVM passRecipeSaveVM = default;
            IEnumerator <string> enumerator = default;
            string recipeName = default;
            DrillingRecipe recipe = default;
            Unit currentUnit = default;
            List<DrillingRecipe> defaultRecipeList = default;
            DrillingRecipe newDrillRecipe = default;
            string newDrillingName = default;
            bool? newDrillRecipeFlag = null;
            bool newDrillRecipeFlagTarget = false;
            string newDrillRecipeName = default;
            DrillingRecipe newDrillRecipe2 = default;
            IEnumerator < DrillPassRecipe> drillPassRecipeEnumerator = default;
            DrillPassRecipe passRecipe = default;
            List<string>.Enumerator drillingRecipeNameListEnumerator = default;
            string drilingRecipeName = default;


            try
            {
               
                if (DrillPattern != null)
                {
                    drillingType = DrillPattern.Pattern.DrillingType;
                    recipeList = new List<string>();
                    // Every listed recipe is generated just to read its pattern type. Example:
                    // with names A (Circle), B (Spiral) and C (Circle) and a Circle pattern,
                    // recipeList becomes A and C.
                    foreach (var currentRecipeName in this.DrillingRecipeNameList)
                    {
                        var recipeName2 = currentRecipeName;
                        currentUnit = _DrillShapePropertyPageVM.Shape2DPropertyPageService.CanvasDocumentUnit;
                        recipe = DrillShapePropertyUtil.GenerateDrillingRecipe(recipeName2, currentUnit.UnitType);
                        if (recipe != null)
                        {
                            if (recipe.DrillPattern.DrillingType == drillingType)
                            {
                                recipeList.Add(currentRecipeName);
                            }
                        }
                    }

                    // The default choice is the first matching recipe, replaced by the loaded
                    // recipe's name when the shape uses a recipe and one is loaded. That name need
                    // not be in recipeList.
                    oldDrillRecipeName = recipeList.FirstOrDefault();
                    if (_CurrentShape.UseDrillingRecipe)
                    {
                        if (DrillRecipe != null)
                        {
                            oldDrillRecipeName = DrillRecipe.DrillingName;
                        }
                    }


                    flag = false;
                    // flag records that a recipe was created, which requires the name list to be
                    // reloaded at the end.
                    if (recipeList.Count == 0)
                    {
                        currentUnit = _DrillShapePropertyPageVM.Shape2DPropertyPageService.CanvasDocumentUnit;
                        defaultRecipeList = DrillShapePropertyUtil.GenerateDrillingRecipeList(currentUnit.UnitType);
                        newDrillRecipe = DrillShapePropertyUtil.CreateNewDrillRecipe(drillingType, defaultRecipeList, currentUnit.UnitType);
                        if (newDrillRecipe != null)
                        {
                            flag = true;
                            DrillShapePropertyUtil.SaveNewDrillRecipe(newDrillRecipe);
                            newDrillingName = newDrillRecipe.DrillingName;
                            currentUnit = _DrillShapePropertyPageVM.Shape2DPropertyPageService.CanvasDocumentUnit;
                            DrillShapePropertyUtil.GenerateDrillingRecipe(newDrillingName, currentUnit.UnitType);
                            recipeList.Add(newDrillingName);
                            oldDrillRecipeName = recipeList.FirstOrDefault();
                        }
                    }

                    // The dialog shows the matching names with the default selected. Only a true
                    // result from ShowDialog continues, so cancelling or closing it saves nothing.
                    passRecipeSaveVM = new PassRecipeSaveVM(recipeList);
                    passRecipeSaveVM.DrillRecipeName = oldDrillRecipeName;
                    newDrillRecipeFlag = new PassRecipeSaveView(passRecipeSaveVM).ShowDialog();
                    newDrillRecipeFlagTarget = true;
                    if (newDrillRecipeFlag == newDrillRecipeFlagTarget)
                    {
                        newDrillRecipeName = passRecipeSaveVM.DrillRecipeName;
                        if (!string.IsNullOrEmpty(newDrillRecipeName))
                        {
                            // currentUnit is set by now: either the filtering loop ran, or the
                            // name list was empty and the creation branch assigned it.
                            newDrillRecipe2 = DrillShapePropertyUtil.GenerateDrillingRecipe(newDrillRecipeName, currentUnit.UnitType);
                            drillPassRecipeEnumerator = _CurrentShape.DrillRecipeOfManualMode.PassRecipeList.GetEnumerator();
                            while (drillPassRecipeEnumerator.MoveNext())
                            {
                                passRecipe = drillPassRecipeEnumerator.Current.Clone();
                                // Each cloned manual pass is renamed through GetCorrectPassName
                                // against the target recipe, then appended after the passes the
                                // generated recipe already has.
                                passRecipe.PassName = DrillShapePropertyUtil.GetCorrectPassName(newDrillRecipe2, passRecipe.PassName);
                                newDrillRecipe2.AddPassRecipe(passRecipe);
                            }
                            // The recipe is passed as the existing recipe, so the configurator
                            // opens it for update. Its result is not used here.
                            SavePassRecipes(null, newDrillRecipe2, _DrillShapePropertyPageVM.Shape2DPropertyPageService.LaserPropertyEditingHelperService.ScanProject.ProjectSettings);
                        }
                    }

                    // The list is reloaded even when the save dialog was cancelled, because the
                    // new recipe was already saved above.
                    if (flag)
                    {
                        this.AddUndoRedoAfterEachPropertyChange = false;
                        _DrillingRecipeNameList.Clear();
                        drillingRecipeNameListEnumerator = DrillShapePropertyUtil.GenerateDrillingRecipeNameList().GetEnumerator();
                        try
                        {
                            while (drillingRecipeNameListEnumerator.MoveNext())
                            {
                                drilingRecipeName = drillingRecipeNameListEnumerator.Current;
                                _DrillingRecipeNameList.Add(drilingRecipeName);
                            }
                        }
                        finally
                        {
                            drillingRecipeNameListEnumerator.Dispose();
                        }
                        this.AddUndoRedoAfterEachPropertyChange = false;
                    }
                }
            }
            catch (Exception ex)
            {
                Trap.trap(ex, this, drillingType, recipeList, oldDrillRecipeName, flag, passRecipeSaveVM, enumerator, recipeName, recipe, currentUnit, defaultRecipeList, newDrillRecipe, newDrillingName, newDrillRecipeFlag, newDrillRecipeFlagTarget, newDrillRecipeName, newDrillRecipe2, drillPassRecipeEnumerator, passRecipe, drillingRecipeNameListEnumerator, drilingRecipeName);
                throw;
            }
        }

        /// <summary>
        /// Opens the configurator on the loaded DrillRecipe and refreshes the page when it reports
        /// a change, the same as EditDrillRecipe.
        /// </summary>
        private void EditPassRecipe()
        {
            try
            {
                if (SavePassRecipes(null, DrillRecipe, _DrillShapePropertyPageVM.Shape2DPropertyPageService.LaserPropertyEditingHelperService.ScanProject.ProjectSettings))
                {
                    UpdateAllPassRecipes();
                }
            }
            catch (Exception ex)
            {
                Trap.trap(ex, this);
                throw;
            }
        }

        /// <summary>
        /// Deletes the selected pass from the manual recipe of each selected shape. It does nothing
        /// when _CurrentShape is unset or when the recipe's passes are in use.
        /// </summary>
        private void DeletePassRecipe()
        {
            try
            {
                if (_CurrentShape != null)
                {                    
                    if (!_CurrentShape.UsePassRecipesOfDrllRecipe)
                    {
                        // Captured once before the loop. ShowDrillPassRecipes inside the loop
                        // resets PassRecipe to the first pass, so reading PassRecipe per shape
                        // would target a different pass from the second shape on.
                        var selectedPassRecipe = PassRecipe;
                        var status = _DrillShapePropertyPageVM.ApplyOnEachShape((shape) =>
                        {
                            try
                            {
                                var deleteSuccess = DeletePassRecipeFromDrillRecipe((shape as DrillShape).DrillRecipeOfManualMode, selectedPassRecipe);
                                if (deleteSuccess)
                                {
                                    // The view always shows _CurrentShape, so it is redrawn after
                                    // each successful deletion, whichever shape was changed.
                                    ShowDrillPassRecipes(_CurrentShape);
                                    NotifyPropertyChange();
                                }
                            }
                            catch (Exception ex)
                            {
                                Trap.trap(ex, this, shape);
                                throw;
                            }
                        });
                    }
                }
            }
            catch (Exception ex)
            {
                Trap.trap(ex, this);
                throw;
            }
        }

        /// <summary>
        /// Appends a pass to the manual recipe of each selected shape, under the same conditions as
        /// DeletePassRecipe, then selects the last pass of the redrawn list.
        /// </summary>
        private void AddPassRecipe()
        {
            try
            {
                if (_CurrentShape != null)
                {                    
                    if (!_CurrentShape.UsePassRecipesOfDrllRecipe)
                    {
                        var status = _DrillShapePropertyPageVM.ApplyOnEachShape((shape) =>
                        {
                            try
                            {
                                if (DrillShapePropertyUtil.AddPassRecipeToDrillRecipe((shape as DrillShape).DrillRecipeOfManualMode))
                                {
                                    ShowDrillPassRecipes(_CurrentShape);
                                    // Replaces the first-pass selection made by
                                    // ShowDrillPassRecipes with the last entry of the list.
                                    this.PassRecipe = _DrillPassRecipes.LastOrDefault();
                                    NotifyPropertyChange();
                                }
                            }
                            catch (Exception ex)
                            {
                                Trap.trap(ex, this, shape);
                                throw;
                            }
                        });
                    }
                }
            }
            catch (Exception ex)
            {
                Trap.trap(ex, this);
                throw;
            }
        }

        /// <summary>
        /// Creates a new catalogue recipe from a clone of the current pattern plus clones of
        /// _CurrentShape's manual passes, under a name from GetAddingDrillRecipeName. An empty or
        /// null name ends the method; otherwise the configurator opens the recipe as a new one, and
        /// the page is refreshed when it reports success.
        /// </summary>
        private void SaveDrillRecipe()
        {
            string newDrillingName = default;
            DrillingRecipe newDrillRecipe = default;
            IEnumerator<DrillPassRecipe> enumerator = default;
            DrillPassRecipe passRecipe = default;
            try
            {
                newDrillingName = DrillShapePropertyUtil.GetAddingDrillRecipeName();

                if (!string.IsNullOrEmpty(newDrillingName))
                {
                    newDrillRecipe = new DrillingRecipe();
                    newDrillRecipe.DrillingName = newDrillingName;
                    // DrillPattern must yield a value here.
                    newDrillRecipe.DrillPattern = this.DrillPattern.Pattern.Clone();

                    enumerator = _CurrentShape.DrillRecipeOfManualMode.PassRecipeList.GetEnumerator();
                    while (enumerator.MoveNext())
                    {
                        passRecipe = enumerator.Current;
                        newDrillRecipe.AddPassRecipe(passRecipe.Clone());
                    }

                    if (SavePassRecipes(newDrillRecipe, null, _DrillShapePropertyPageVM.Shape2DPropertyPageService.LaserPropertyEditingHelperService.ScanProject.ProjectSettings))
                    {
                        UpdateAllPassRecipes();
                    }
                }
            }
            catch (Exception ex)
            {
                Trap.trap(ex, this, newDrillingName, newDrillRecipe, enumerator, passRecipe);
                throw;
            }
        }

        /// <summary>
        /// Opens the configurator to update the loaded DrillRecipe and refreshes the page when it
        /// returns true.
        /// </summary>
        private void EditDrillRecipe()
        {
            try
            {
                if (SavePassRecipes(null, DrillRecipe, _DrillShapePropertyPageVM.Shape2DPropertyPageService.LaserPropertyEditingHelperService.ScanProject.ProjectSettings))
                {
                    UpdateAllPassRecipes();
                }
            }
            catch (Exception ex)
            {
                Trap.trap(ex, this);
                throw;
            }
        }

        /// <summary>
        /// Sets up a DrillRecipeConfigurator with the laser settings and laser timing values and
        /// opens it. newDrillingRecipe is handed over as a new recipe and oldDrillingRecipe as one
        /// to update; callers here pass exactly one of them, and the window's result is returned.
        /// </summary>
        private bool SavePassRecipes(DrillingRecipe newDrillingRecipe, DrillingRecipe oldDrillingRecipe, ScanMaster.Data.Project.ProjectSettings projectSettings)
        {
            DrillRecipeConfigurator drillRecipeConfigurator = default;
            JumpAndDrillingLaserProperties jaDrillingLaserProps = default;
            try
            {
                // The modulation display option comes from the editing service's project settings,
                // while the delay, skew and off-lag below come from the projectSettings argument.
                // Every caller here passes that same settings object.
                drillRecipeConfigurator = new DrillRecipeConfigurator(_DrillShapePropertyPageVM.LaserSettings, _DrillShapePropertyPageVM.Shape2DPropertyPageService.LaserPropertyEditingHelperService.ScanProject.ProjectSettings.ShowModulationAsFrequency);
                jaDrillingLaserProps = new JumpAndDrillingLaserProperties(projectSettings.LaserModulationDelay, projectSettings.LaserPulseSkew, projectSettings.LaserOffLag);
                drillRecipeConfigurator.SetJumpAndDrillingLaserProperties(jaDrillingLaserProps, _DrillShapePropertyPageVM.Shape2DPropertyPageService.CanvasDocumentUnit, ApplicationPreference.Instance.EnableReverseMappingFromFrequencyToWaveform);

                if (newDrillingRecipe != null)
                {
                    drillRecipeConfigurator.SetDrillRecipe(newDrillingRecipe);
                }
                if (oldDrillingRecipe != null)
                {
                    drillRecipeConfigurator.UpdateDrillRecipe(oldDrillingRecipe);
                }

                return drillRecipeConfigurator.ShowConfigurationWidow();
            }
            catch (Exception ex)
            {
                Trap.trap(ex, this, newDrillingRecipe, oldDrillingRecipe, projectSettings, drillRecipeConfigurator, jaDrillingLaserProps);
                throw;
            }
        }

        #endregion

        #endregion

        #region Public Method
        /// <summary>
        /// Entry point that fills the page. Run it before the view reads any bound property,
        /// because the pattern lookups depend on DrillPatterns and _CurrentShape.
        /// </summary>
        public void LoadDrillInfoVM()
        {
            try
            {                
                // Builds the pattern view models and lists first, so the refresh below can resolve
                // DrillPattern.
                InitializeDrillPatterns();
                NotifyPropertyChange();
                this.AddUndoRedoAfterEachPropertyChange = false;
            }
            catch (Exception ex)
            {
                Trap.trap(ex, this);
                throw;
            }
        }
        #endregion Public Method

        #region Helper Methods

        /// <summary>
        /// Applies the same recipe to all selected shapes, through the property editing undo/redo when it is enabled
        /// </summary>
        private bool SetDrillingRecipe(Action<IxtadorShape, string> setFunc, string newRecipeName)
        {
            bool flag = default;
            IEnumerator<Shape2DViewModel> enumerator = default;
            Shape2DViewModel shape = default;
            
            try
            {
                flag = true;

                // With the flag on and a service present, the string helper handles the update,
                // and its result decides whether the name is stored.
                if (AddUndoRedoAfterEachPropertyChange && this.PropertyPageService != null)
                {
                    flag = this.PropertyPageService.SetStringPropertyValue(setFunc, newRecipeName, false);
                }
                else
                {
                    // Otherwise the setter runs once for every entry of ShapeList and the result
                    // is always true. Example: two selected shapes run SetDrillingRecipe twice,
                    // the second time with DrillRecipe already replaced.
                    enumerator = _DrillShapePropertyPageVM.ShapeList.GetEnumerator();
                    while (enumerator.MoveNext())
                    {
                        shape = enumerator.Current;
                        setFunc(shape.Shape, newRecipeName);
                    }
                    flag = true;
                }
                
                return flag;
            }
            catch (Exception ex)
            {
                Trap.trap(ex, this, setFunc, newRecipeName, flag, enumerator, shape);
                throw;
            }
        }
        #endregion

        #region Command Handlers
        /// <summary>
        /// Each command handler only forwards to the matching action method.
        /// </summary>
        private void OnEditDrillRecipeCommand()
        {
            try
            {
                EditDrillRecipe();
            }
            catch (Exception ex)
            {
                Trap.trap(ex, this);
                throw;
            }
        }

        private void OnSaveDrillRecipeCommand()
        {
            try
            {
                SaveDrillRecipe();
            }
            catch (Exception ex)
            {
                Trap.trap(ex, this);
                throw;
            }
        }

        private void OnAddPassRecipeCommand()
        {
            try
            {
                AddPassRecipe();
            }
            catch (Exception ex)
            {
                Trap.trap(ex, this);
                throw;
            }
        }

        private void OnDeletePassRecipeCommand()
        {
            try
            {
                DeletePassRecipe();
            }
            catch (Exception ex)
            {
                Trap.trap(ex, this);
                throw;
            }
        }

        private void OnEditPassRecipeCommand()
        {
            try
            {
                EditPassRecipe();
            }
            catch (Exception ex)
            {
                Trap.trap(ex, this);
                throw;
            }
        }

        private void OnSavePassRecipeCommand()
        {
            try
            {
                SavePassRecipe();
            }
            catch (Exception ex)
            {
                Trap.trap(ex, this);
                throw;
            }
        }
        #endregion
    }
}
