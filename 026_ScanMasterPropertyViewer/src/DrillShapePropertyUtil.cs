/*
 * Manages drill recipes stored as files in a DrillRecipeFiles folder under the application profile
 * folder, along with the pass and pulse recipes nested inside them, for a property viewer. Recipes
 * are found by file name without extension, and LoadDrillRecipe copies that name into
 * DrillingName. A recipe's name is therefore the key used both to look it up and to decide which
 * file it is saved to. The add methods pick a free default name such as "Pulse3" and show an
 * InputBox that rejects names already in use; an empty returned name means the dialog was
 * cancelled, and then nothing is added. Every method logs any exception with its arguments through
 * ExceptionLogger and rethrows it, so a failure deep in a call chain is logged once at each level
 * it passes through.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Xml.Serialization;
using WelveVex.ScanDevice.Base;
using Ixtador.Framework;
using Microsoft.Win32;
using ScanMaster.Data;
using ScanMaster.Data.Drill;
using ScanMaster.Data.Laser;
using ScanMaster.Data.Shapes;
using ScanMasterDesigner.Framework;
using ScanMasterDesigner.Framework.Wpf;
using ScanMasterDesigner.Framework.Wpf.Controls;
using DrillPattern = ScanMaster.Data.Drill.DrillPattern;
using DrillPatternType = ScanMaster.Data.Drill.DrillPatternType;

namespace ScanMaster.PropertyViewer
{
	public class DrillShapePropertyUtil
	{
		/// <summary>
		/// Private so the class cannot be instantiated; every member is static.
		/// </summary>
		private DrillShapePropertyUtil()
		{
		}

		/// <summary>
		/// Returns the loaded recipe whose file name without extension equals drillRecipeName,
		/// converted to the distance unit for unitType. Returns null when no file matches. A null
		/// or empty name returns null without touching the disk.
		/// </summary>
		public static DrillingRecipe GetDrillRecipeFilePath(string drillRecipeName, UnitType unitType)
		{
            try
            {
                DrillingRecipe drillRecipe = null;
                if (!string.IsNullOrEmpty(drillRecipeName))
                {
                    string[] recipeFileFullNameList = GetAllDrillingRecipeFileNames();
                    for (int i = 0; i < recipeFileFullNameList.Length; i++)
                    {
                        string currentRecipeFileFullName = recipeFileFullNameList[i];
                        string currentDrillRecipeName = Path.GetFileNameWithoutExtension(currentRecipeFileFullName);
                        // Stops at the first matching file; string.Equals here is ordinal, so
                        // "Drill1" does not match "drill1".
                        if (drillRecipeName.Equals(currentDrillRecipeName))
                        {
                            drillRecipe = LoadDrillRecipeByUnitType(currentRecipeFileFullName, unitType);
                            break;
                        }
                    }
                }

                return drillRecipe;
            }
            catch (Exception err)
            {
				// throw; rather than throw err keeps the original stack trace for callers, which
				// log the same exception again.
				ExceptionLogger.ErrorLog(err, $"{drillRecipeName}, {unitType}");
                throw;
			}
		}

		/// <summary>
		/// Loads the file and then applies the distance unit that ShapePropertyUtil maps from
		/// unitType, so recipes returned by the public load methods are already in the caller's
		/// unit.
		/// </summary>
		private static DrillingRecipe LoadDrillRecipeByUnitType(string recipeFileFullName, UnitType unitType)
		{
            try
            {
                DrillingRecipe drillRecipe = LoadDrillRecipe(recipeFileFullName);
                var distanceUnit = ShapePropertyUtil.GetDistanceUnit(unitType);
                drillRecipe.SetDistanceUnit(distanceUnit);
                return drillRecipe;
            }
            catch (Exception err)
            {
				ExceptionLogger.ErrorLog(err, $"{recipeFileFullName}, {unitType}");
                throw;
			}
		}

		private static DrillingRecipe LoadDrillRecipe(string recipeFileFullName)
		{
            try
            {
                DrillingRecipe drillRecipe = new DrillingRecipe();
                drillRecipe.LoadDrillRecipe(recipeFileFullName);
                // DrillingName is overwritten with the file name after loading, so whatever name
                // the file content holds, the recipe is keyed by its file; SaveDrillRecipe relies
                // on this to match recipes back to existing files.
                drillRecipe.DrillingName = Path.GetFileNameWithoutExtension(recipeFileFullName);
                return drillRecipe;
            }
            catch (Exception err)
            {
				ExceptionLogger.ErrorLog(err, $"{recipeFileFullName}");
                throw;
			}
		}

		/// <summary>
		/// Returns full paths of the files in ProfileFolder\DrillRecipeFiles whose names end in the
		/// recipe extension; Directory.GetFiles throws if the folder is missing, and that exception
		/// is logged and rethrown here.
		/// </summary>
		private static string[] GetAllDrillingRecipeFileNames()
		{
            try
            {
                // The extension comes from Resources, and SaveNewDrillRecipe builds file names
                // with the same value, which is what lets newly saved files be found again by this
                // listing.
                string[] fileFullNameList = Directory.GetFiles(Path.Combine(ApplicationFolders.ProfileFolder, @"DrillRecipeFiles"),
                    $"*{Resources.DrillShape_RecipeFileExtension}");
                return fileFullNameList;
            }
            catch (Exception err)
            {
				ExceptionLogger.ErrorLog(err);
                throw;
			}
		}

		/// <summary>
		/// Collects the DrillingName of each recipe in the list and hands the names to the dialog
		/// overload, so uniqueness is checked against the in-memory list, not against files on
		/// disk.
		/// </summary>
		private static string GetAddingDrillRecipeName(IList<DrillingRecipe> drillRecipeList)
		{
			string result;
            try
            {
                IList<string> drillRecipeNameList = new List<string>();
                foreach (var drillRecipe in drillRecipeList)
                {
                    drillRecipeNameList.Add(drillRecipe.DrillingName);
                }

                result = GetAddingDrillRecipeName(drillRecipeNameList);
            }
            catch (Exception err)
            {
				ExceptionLogger.ErrorLog(err, $"{drillRecipeList}");
                throw;
			}
			return result;
		}

		/// <summary>
		/// Returns true when checkingName is free to use: no entry equals it, or checkingName is
		/// null or empty, because FirstOrDefault then yields null or an equal empty string. Callers
		/// treat false as "already exists".
		/// </summary>
		private static bool CheckSameDrillRecipeName(IList<string> drillRecipeNameList, string checkingName)
		{
            try
            {
                var result = drillRecipeNameList.FirstOrDefault(recipe => recipe == checkingName);
                return string.IsNullOrEmpty(result);
            }
            catch (Exception err)
            {
				ExceptionLogger.ErrorLog(err, $"{drillRecipeNameList}, {checkingName}");
                throw;
			}
		}

		/// <summary>
		/// Maps the recipe's pattern type to the matching pass recipe type. Returns None for a null
		/// recipe or for a pattern type not in the switch, and AddPassRecipeToDrillRecipe treats
		/// None as "no pass can be added". A recipe with a null DrillPattern throws here.
		/// </summary>
		private static DrillPassRecipeType GetDrillingPassRecipeType(DrillingRecipe drillRecipe)
		{
			DrillPassRecipeType recipeType = DrillPassRecipeType.None;
            try
            {

                if (drillRecipe != null)
                {
                    var patternType = drillRecipe.DrillPattern.DrillingType;
                    switch (patternType)
                    {
                        case DrillPatternType.JumpAndDrill:
                            recipeType = DrillPassRecipeType.JumpAndDrill;
                            break;
                        case DrillPatternType.PointAndShoot:
                            recipeType = DrillPassRecipeType.PointAndShoot;
                            break;
                        case DrillPatternType.Circle:
                            recipeType = DrillPassRecipeType.Circle;
                            break;
                        case DrillPatternType.Spiral:
                            recipeType = DrillPassRecipeType.Spiral;
                            break;
                    }
                }
            }
            catch (Exception err)
            {
				ExceptionLogger.ErrorLog(err, $"{drillRecipe}, {recipeType}");
                throw;
			}
			return recipeType;
		}

		/// <summary>
		/// Builds the list of recipe names from file names alone, without opening any file, keeping
		/// each name once in listing order; GetAddingDrillRecipeName() uses it as the set of taken
		/// names.
		/// </summary>
		public static List<string> GenerateDrillingRecipeNameList()
		{
			List<string> drillRecipeNameList;
            try
            {
                drillRecipeNameList = new List<string>();
                string[] fileFullNameList = GetAllDrillingRecipeFileNames();
                for (var i = 0; i < fileFullNameList.Length; i++)
                {
                    string currentRecipeFileFullName = fileFullNameList[i];

                    string currentNameTemp = Path.GetFileNameWithoutExtension(currentRecipeFileFullName);
                    var foundResult = drillRecipeNameList.FirstOrDefault(recipe => recipe == currentNameTemp);
                    if (foundResult == null)
                    {
                        drillRecipeNameList.Add(currentNameTemp);
                    }
                }
            }
            catch (Exception err)
            {
				ExceptionLogger.ErrorLog(err);
                throw;
			}
			return drillRecipeNameList;
		}

		/// <summary>
		/// Loads every recipe file in the folder, converted to unitType, keeping the first recipe
		/// for each DrillingName. Loading is not caught per file, so one unreadable file makes the
		/// whole call throw rather than return a partial list.
		/// </summary>
		public static List<DrillingRecipe> GenerateDrillingRecipeList(UnitType unitType)
		{
            try
            {
                List<string> drillRecipeNameList = new List<string>();
                List<DrillingRecipe> drillRecipeList = new List<DrillingRecipe>();
                string[] fileFullNameList = GetAllDrillingRecipeFileNames();
                for (var i = 0; i < fileFullNameList.Length; i++)
                {
                    DrillingRecipe drillRecipe =
                        LoadDrillRecipeByUnitType(fileFullNameList[i], unitType);

                    if (drillRecipe != null)
                    {
                        var foundResult = drillRecipeNameList.FirstOrDefault(recipe => recipe == drillRecipe.DrillingName);
                        if (foundResult == null)
                        {
                            drillRecipeNameList.Add(drillRecipe.DrillingName);
                            drillRecipeList.Add(drillRecipe);
                        }
                    }
                }

                return drillRecipeList;
            }
            catch (Exception err)
            {
				ExceptionLogger.ErrorLog(err, $"{unitType}");
                throw;
			}
		}

		/// <summary>
		/// Thin wrapper over GetDrillRecipeFilePath; its catch logs the same exception a second
		/// time before rethrowing.
		/// </summary>
		public static DrillingRecipe GenerateDrillingRecipe(string drillRecipeName, UnitType unitType)
		{
            try
            {
                return GetDrillRecipeFilePath(drillRecipeName, unitType);
            }
            catch (Exception err)
            {
				ExceptionLogger.ErrorLog(err, $"{drillRecipeName}, {unitType}");
                throw;
			}
		}

		/// <summary>
		/// Sets pattern and appends pass recipes for a drill shape, first reloading the shape's
		/// named recipe from disk when the shape uses one. UseDrillingRecipe picks the pattern and
		/// UsePassRecipesOfDrllRecipe picks which recipe supplies the passes, so a manual pattern
		/// can be combined with the named recipe's passes.
		/// </summary>
		public static void UpdatePassRecipeAndDrillPatternWithLoadingDrillRecipe(DrillShape drillShape,
			IList<DrillPassRecipe> passRecipeList, ref DrillPattern pattern, UnitType unitType)
		{
            try
            {
                var isUpdated = false;

                if (drillShape.UseDrillingRecipe)
                {
                    // Looks the recipe up by the name stored on the shape; the freshly loaded
                    // recipe then replaces the shape's copy, so changes written to the file since
                    // the shape was set up take effect.
                    DrillingRecipe drillRecipe =
                        GenerateDrillingRecipe(drillShape.DrillRecipeOfUseRecipeMode.DrillingName, unitType);
                    // When no file has that name, isUpdated stays false and both pattern and
                    // passRecipeList are left as the caller passed them.
                    if (drillRecipe != null)
                    {
                        drillShape.DrillRecipeOfUseRecipeMode = drillRecipe;
                        pattern = drillShape.DrillRecipeOfUseRecipeMode.DrillPattern;
                        isUpdated = true;
                    }
                }
                else
                {
                    pattern = drillShape.DrillRecipeOfManualMode.DrillPattern;
                    isUpdated = true;
                }

                // passRecipeList is only appended to, never cleared, so entries already in it stay
                // ahead of the added passes.
                if (isUpdated)
                {
                    if (drillShape.UsePassRecipesOfDrllRecipe)
                    {
                        // After a successful reload these are the passes of the file just read,
                        // because the shape's recipe was replaced above.
                        foreach (var passRecipe in drillShape.DrillRecipeOfUseRecipeMode.PassRecipeList)
                        {
                            passRecipeList.Add(passRecipe);
                        }
                    }
                    else
                    {
                        foreach (var passRecipe in drillShape.DrillRecipeOfManualMode.PassRecipeList)
                        {
                            passRecipeList.Add(passRecipe);
                        }
                    }
                }
            }
            catch (Exception err)
            {
				ExceptionLogger.ErrorLog(err);
                throw;
			}
		}

        /// <summary>
        /// Makes the same pattern and pass selection as the loading variant, but from the recipes
        /// the shape already holds, with no disk access, appending to passRecipeList without
        /// clearing it.
        /// </summary>
        public static void UpdatePassRecipeAndDrillPattern(DrillShape drillShape, IList<DrillPassRecipe> passRecipeList, ref DrillPattern pattern)
		{
            try
            {
                var isChanged = true;

                if (drillShape.UseDrillingRecipe)
                {
                    pattern = drillShape.DrillRecipeOfUseRecipeMode.DrillPattern;
                }
                else
                {
                    pattern = drillShape.DrillRecipeOfManualMode.DrillPattern;
                }

                // The pass source is chosen independently of UseDrillingRecipe, exactly as in the
                // loading variant.
                if (drillShape.UsePassRecipesOfDrllRecipe)
                {
                    foreach (var passRecipe in drillShape.DrillRecipeOfUseRecipeMode.PassRecipeList)
                    {
                        passRecipeList.Add(passRecipe);
                    }
                }
                else
                {
                    foreach (var passRecipe in drillShape.DrillRecipeOfManualMode.PassRecipeList)
                    {
                        passRecipeList.Add(passRecipe);
                    }
                }

                if (isChanged == false)
                {
                    pattern = drillShape.DrillRecipeOfManualMode.DrillPattern;
                    foreach (var passRecipe in drillShape.DrillRecipeOfManualMode.PassRecipeList)
                    {
                        passRecipeList.Add(passRecipe);
                    }
                }
            }
            catch (Exception err)
            {
				ExceptionLogger.ErrorLog(err);
                throw;
			}
		}

		/// <summary>
		/// Proposes a default pass name made of the pass type and the lowest free number, then lets
		/// the user edit it in a modal InputBox. Returns the accepted name, or an empty string when
		/// the dialog is not confirmed. Example: existing passes Circle1 and Circle2 give the
		/// default Circle3.
		/// </summary>
		public static string GetAddingPassName(DrillingRecipe drillRecipe, DrillPassRecipeType recipeType)
		{
            try
            {
                int passIndex = 1;
                string passName = string.Empty;
                var retryFlag = false;

                // Each collision bumps the index and rescans the list from the start, so order
                // does not matter: with [Spiral2, Spiral1], Spiral1 is found, then Spiral2 is
                // found on the rescan, and Spiral3 is returned.
                do
                {
                    retryFlag = false;
                    passName = $"{recipeType}{passIndex.ToString(CultureInfo.CurrentCulture)}";
                    foreach (var passRecipe in drillRecipe.PassRecipeList)
                    {
                        if (passRecipe.PassName == passName)
                        {
                            ++passIndex;
                            retryFlag = true;
                            break;
                        }
                    }
                } while (retryFlag);

                // Copy of the existing names for the dialog's validator, which returns an error
                // message for a taken name and an empty string to accept it.
                List<string> drillRecipePassNameList = new List<string>();
                foreach (var passRecipe in drillRecipe.PassRecipeList)
                {
                    drillRecipePassNameList.Add(passRecipe.PassName);
                }

                var inputBoxTemp = new InputBox { Title = "Add New Pass Recipe" };
                var passNameDataItem = inputBoxTemp.AddInputBoxDataItem("Name", passName, currentName =>
                {
                    var errMsg = string.Empty;
                    if (CheckSameDrillRecipeName(drillRecipePassNameList, currentName) == false)
                    {
                        errMsg = string.Format(CultureInfo.CurrentCulture, "Already exist {0}. Enter anothor name.", currentName);
                    }

                    return errMsg;
                });
                // ShowDialog blocks until the dialog closes; a true result means the user
                // confirmed.
                var result = WindowHelper.ShowDialog(inputBoxTemp);
                if (result.Value)
                {
                    passName = passNameDataItem.Value;
                }
                else
                {
                    // The empty string tells AddPassRecipeToDrillRecipe the dialog was cancelled,
                    // so it adds nothing.
                    passName = string.Empty;
                }

                return passName;
            }
            catch (Exception err)
            {
				ExceptionLogger.ErrorLog(err, $"{drillRecipe}, {recipeType}");
                throw;
			}
		}

        /// <summary>
        /// Returns passName unchanged when the recipe already has a pass of that name. Otherwise it
        /// returns passName with the lowest free number appended. Example: "Spiral" with passes
        /// Spiral1 and Jump1 tries Spiral1, finds it taken, and returns Spiral2.
        /// </summary>
        public static string GetCorrectPassName(DrillingRecipe drillRecipe, string passName)
		{
            try
            {
                var isCorrect = false;
                if (drillRecipe != null)
                {
                    foreach (var passRecipe in drillRecipe.PassRecipeList)
                    {
                        if (passRecipe.PassName == passName)
                        {
                            isCorrect = true;
                            break;
                        }
                    }
                }

                if (isCorrect == false)
                {
                    var currentPassName = passName;
                    var passNameIndex = 1;
                    bool retryFlag;
                    do
                    {
                        retryFlag = false;
                        // The number is appended to the original text, not to the previous
                        // attempt, so candidates run Spiral1, Spiral2 and so on rather than
                        // Spiral12.
                        passName = $"{currentPassName}{passNameIndex.ToString(CultureInfo.CurrentCulture)}";

                        foreach (var passRecipe in drillRecipe.PassRecipeList)
                        {
                            if (passRecipe.PassName == passName)
                            {
                                ++passNameIndex;
                                retryFlag = true;
                                break;
                            }
                        }
                    } while (retryFlag);
                }

                return passName;
            }
            catch (Exception err)
            {
				ExceptionLogger.ErrorLog(err, $"{drillRecipe}, {passName}");
                throw;
			}
		}

		/// <summary>
		/// Opens the new-recipe name dialog with the names of all recipe files on disk as the taken
		/// names; returns the chosen name, or empty on cancel.
		/// </summary>
		public static string GetAddingDrillRecipeName()
		{
			string result;
            try
            {
                result = GetAddingDrillRecipeName(GenerateDrillingRecipeNameList());
            }
            catch (Exception err)
            {
				ExceptionLogger.ErrorLog(err);
                throw;
			}
			return result;
		}

		/// <summary>
		/// Proposes JumpAndDrill followed by the lowest free number as the default recipe name,
		/// whatever pattern the new recipe will get, and shows a modal InputBox to edit it. Returns
		/// the accepted name, or empty when not confirmed.
		/// </summary>
		public static string GetAddingDrillRecipeName(IList<string> drillRecipeNameList)
		{
            try
            {
                int drillNameIndex = 1;
                string drillName = string.Empty;
                var retryFlag = false;

                do
                {
                    retryFlag = false;
                    drillName = $"JumpAndDrill{drillNameIndex.ToString(CultureInfo.CurrentCulture)}";
                    foreach (var drillNameTemp in drillRecipeNameList)
                    {
                        if (drillNameTemp == drillName)
                        {
                            ++drillNameIndex;
                            retryFlag = true;
                            break;
                        }
                    }
                } while (retryFlag);

                var inputBoxTemp = new InputBox { Title = "Add New Drill Recipe" };
                var drillNameDataItem = inputBoxTemp.AddInputBoxDataItem("Name", drillName, currentName =>
                {
                    var errMsg = string.Empty;
                    // A name must first pass the file-name check, because SaveNewDrillRecipe uses
                    // it as the file name; when that check fails, the message the validator wrote
                    // to errMsg is returned as the rejection.
                    if (UserTextInputValidator.IsValidFileName(currentName, out errMsg))
                    {
                        // Only a name that is a valid file name is then checked against the taken
                        // names.
                        if (CheckSameDrillRecipeName(drillRecipeNameList, currentName) == false)
                        {
                            errMsg = string.Format(CultureInfo.CurrentCulture, "Already exist {0}. Enter anothor name.", currentName);
                        }
                    }

                    return errMsg;
                });
                var result = WindowHelper.ShowDialog(inputBoxTemp);
                if (result.Value)
                {
                    drillName = drillNameDataItem.Value;
                }
                else
                {
                    drillName = string.Empty;
                }

                return drillName;
            }
            catch (Exception err)
            {
				ExceptionLogger.ErrorLog(err, $"{drillRecipeNameList}");
                throw;
			}
		}

		/// <summary>
		/// Adds a new empty pass of the type matching the recipe's pattern, named through the
		/// pass-name dialog. Returns true only if the pass was added. Returns false without showing
		/// a dialog when the pattern maps to None, and false when the dialog is cancelled.
		/// </summary>
		public static bool AddPassRecipeToDrillRecipe(DrillingRecipe drillRecipe)
		{
            try
            {
                var result = false;
                var recipeType = GetDrillingPassRecipeType(drillRecipe);
                DrillPassRecipe passRecipe = null;
                if (recipeType == DrillPassRecipeType.JumpAndDrill)
                {
                    passRecipe = new JumpAndDrillPassRecipe();
                }
                else if (recipeType == DrillPassRecipeType.PointAndShoot)
                {
                    passRecipe = new PointAndShootPassRecipe();
                }
                else if (recipeType == DrillPassRecipeType.Circle)
                {
                    passRecipe = new CirclePassRecipe();
                }
                else if (recipeType == DrillPassRecipeType.Spiral)
                {
                    passRecipe = new SpiralPassRecipe();
                }

                if (passRecipe != null)
                {
                    passRecipe.PassName = GetAddingPassName(drillRecipe, recipeType);
                    if (!string.IsNullOrEmpty(passRecipe.PassName))
                    {
                        result = true;
                        drillRecipe.AddPassRecipe(passRecipe);
                    }
                }

                return result;
            }
            catch (Exception err)
            {
				ExceptionLogger.ErrorLog(err, $"{drillRecipe}");
                throw;
			}
		}

		/// <summary>
		/// Removes the first pass whose PassName equals the selected pass's name, matching by name
		/// rather than by reference. Returns false for a null selection or when no pass has that
		/// name.
		/// </summary>
		public static bool DeletePassRecipeFromDrillRecipe(DrillingRecipe drillRecipe,
			DrillPassRecipe selectedPassRecipe)
		{
            try
            {
                var result = false;
                if (selectedPassRecipe != null)
                {
                    var passRecipe =
                        drillRecipe.PassRecipeList.FirstOrDefault(currentPass =>
                            currentPass.PassName == selectedPassRecipe.PassName);
                    if (passRecipe != null)
                    {
                        result = true;
                        drillRecipe.RemovePassRecipe(passRecipe);
                    }
                }

                return result;
            }
            catch (Exception err)
            {
				ExceptionLogger.ErrorLog(err, $"{drillRecipe}, {selectedPassRecipe}");
                throw;
			}
		}

		/// <summary>
		/// Creates a new recipe with a JumpAndDrill pattern through the overload below.
		/// </summary>
		public static DrillingRecipe CreateNewDrillRecipe(IList<DrillingRecipe> drillRecipeList, UnitType unitType)
		{
            try
            {
                return CreateNewDrillRecipe(DrillPatternType.JumpAndDrill, drillRecipeList, unitType);
            }
            catch (Exception err)
            {
				ExceptionLogger.ErrorLog(err, $"{drillRecipeList}, {unitType}");
                throw;
			}
		}

		/// <summary>
		/// Creates an unsaved recipe with a new pattern of the given type, a name chosen in the
		/// dialog and the distance unit for unitType. Returns null for a pattern type with no
		/// branch here or when the dialog is cancelled. The name is checked only against
		/// drillRecipeList, so its uniqueness on disk depends on the list mirroring the folder.
		/// </summary>
		public static DrillingRecipe CreateNewDrillRecipe(DrillPatternType patternType, IList<DrillingRecipe> drillRecipeList, UnitType unitType)
		{
            try
            {
                DrillingRecipe drillRecipe = null;
                DrillPattern pattern = null;

                if (patternType == DrillPatternType.JumpAndDrill)
                {
                    pattern = new JumpAndDrillPattern();
                }
                else if (patternType == DrillPatternType.PointAndShoot)
                {
                    pattern = new PointAndShootDrillPattern();
                }
                else if (patternType == DrillPatternType.Circle)
                {
                    pattern = new CircleDrillPattern();
                }
                else if (patternType == DrillPatternType.Spiral)
                {
                    pattern = new SpiralDrillPattern();
                }

                // The dialog is shown only after a pattern was created, so an unhandled pattern
                // type returns null without prompting the user.
                if (pattern != null)
                {
                    string drillName = GetAddingDrillRecipeName(drillRecipeList);
                    if (!string.IsNullOrEmpty(drillName))
                    {
                        drillRecipe = new DrillingRecipe();
                        drillRecipe.DistanceUnit = ShapePropertyUtil.GetDistanceUnit(unitType);
                        drillRecipe.DrillingName = drillName;
                        drillRecipe.DrillPattern = pattern;
                    }
                }

                return drillRecipe;
            }
            catch (Exception err)
            {
				ExceptionLogger.ErrorLog(err, $"{patternType}, {drillRecipeList}, {unitType}");
                throw;
			}
		}


		/// <summary>
		/// Syncs the folder with drillRecipeList in three steps: overwrite each file whose name
		/// matches a recipe, write a new file for each recipe without one, then delete each file
		/// without a recipe. Example: files A and B with list [A, C] overwrites A, creates C and
		/// deletes B. Returns false when any overwrite reported an error; new-file saves do not
		/// affect the result.
		/// </summary>
		public static bool SaveDrillRecipe(IList<DrillingRecipe> drillRecipeList)
		{
            try
            {
                IList<string> drillRecipeFileNameList =
                    new List<string>();
                string[] fileFullNameList = GetAllDrillingRecipeFileNames();

                IList<string> savedDrillRecipeNameList = new List<string>();
                var isAllSaved = true;

                for (int i = 0; i < fileFullNameList.Length; i++)
                {
                    string currentRecipeFileFullName = fileFullNameList[i];
                    string currentDrillRecipeName = Path.GetFileNameWithoutExtension(currentRecipeFileFullName);

                    // Matching is by DrillingName, which LoadDrillRecipe set from the file name,
                    // so a loaded recipe maps back to its own file; a recipe renamed in memory no
                    // longer matches, is written as a new file, and its old file is deleted.
                    DrillingRecipe drillRecipe = drillRecipeList.FirstOrDefault(recipe => recipe.DrillingName == currentDrillRecipeName);
                    if (drillRecipe != null)
                    {
                        // Failure is reported as a non-empty message rather than an exception, so
                        // the loop goes on to the remaining files.
                        var errMsg = drillRecipe.SaveDrillRecipe(currentRecipeFileFullName);
                        if (!string.IsNullOrEmpty(errMsg))
                        {
                            isAllSaved = false;
                        }
                        // Recorded even when saving failed, so that recipe is not written again as
                        // a new file below.
                        savedDrillRecipeNameList.Add(currentDrillRecipeName);
                    }
                    else
                    {
                        drillRecipeFileNameList.Add(currentRecipeFileFullName);
                    }
                }

                foreach (var drillRecipe in drillRecipeList)
                {
                    if (savedDrillRecipeNameList.FirstOrDefault(name => name == drillRecipe.DrillingName) == null)
                    {
                        SaveNewDrillRecipe(drillRecipe);
                    }
                }

                // Deletion runs after all writes, so if writing a new file throws, the method
                // exits before any file is deleted.
                foreach (var fileFullName in drillRecipeFileNameList)
                {
                    File.Delete(fileFullName);
                }

                return isAllSaved;
            }
            catch (Exception err)
            {
				ExceptionLogger.ErrorLog(err, $"{drillRecipeList}");
                throw;
			}
		}

		/// <summary>
		/// Writes the recipe into DrillRecipeFiles under its DrillingName plus the recipe
		/// extension, replacing any file of that name.
		/// </summary>
		public static void SaveNewDrillRecipe(DrillingRecipe drillRecipe)
		{
            try
            {
                var folder = Path.Combine(ApplicationFolders.ProfileFolder, @"DrillRecipeFiles");
                var fileName = $"{drillRecipe.DrillingName}{Resources.DrillShape_RecipeFileExtension}";
                string drillRecipeAbsoluteFilePath = Path.Combine(folder, fileName);
                drillRecipe.SetDirtyFlag(true);
                var result = drillRecipe.SaveDrillRecipe(drillRecipeAbsoluteFilePath);
            }
            catch (Exception err)
            {
				ExceptionLogger.ErrorLog(err, $"{drillRecipe}");
                throw;
			}
		}

		/// <summary>
		/// Adds a new pulse recipe, named through the pulse-name dialog, to a JumpAndDrill or
		/// PointAndShoot pass; other pass types return false. The cast follows PassRecipeType, so
		/// that property must match the object's class, or the cast throws InvalidCastException,
		/// which is logged and rethrown.
		/// </summary>
		public static bool AddPulseRecipeToPassRecipe(DrillPassRecipe passRecipe)
		{
            try
            {
                var result = false;
                if (passRecipe.PassRecipeType == DrillPassRecipeType.JumpAndDrill)
                {
                    var jumpPassRecipe = (JumpAndDrillPassRecipe)passRecipe;

                    var pulseRecipe = new DrillPulseRecipe();
                    pulseRecipe.PulseName = GetAddingPulseName(jumpPassRecipe);

                    if (!string.IsNullOrEmpty(pulseRecipe.PulseName))
                    {
                        result = true;
                        jumpPassRecipe.AddPulseRecipe(pulseRecipe);
                    }
                }
                else if (passRecipe.PassRecipeType == DrillPassRecipeType.PointAndShoot)
                {
                    var shootPassRecipe = (PointAndShootPassRecipe)passRecipe;
                    var pulseRecipe = new DrillPulseRecipe();
                    pulseRecipe.PulseName = GetAddingPulseName(shootPassRecipe);
                    if (!string.IsNullOrEmpty(pulseRecipe.PulseName))
                    {
                        result = true;
                        shootPassRecipe.AddPulseRecipe(pulseRecipe);
                    }
                }

                return result;
            }
            catch (Exception err)
            {
				ExceptionLogger.ErrorLog(err, $"{passRecipe}");
                throw;
			}
		}

		/// <summary>
		/// Removes the first pulse whose PulseName equals the selected pulse's name, matching by
		/// name as pass deletion does. Returns false for a null selection, a pass type without
		/// pulses, or no matching name.
		/// </summary>
		public static bool DeletePulseRecipeFromPassRecipe(DrillPassRecipe passRecipe, DrillPulseRecipe selectedPulseRecipe)
		{
            try
            {
                var result = false;
                if (selectedPulseRecipe != null)
                {
                    DrillPulseRecipe pulseRecipe = null;
                    if (passRecipe.PassRecipeType == DrillPassRecipeType.JumpAndDrill)
                    {
                        var jumpPassRecipe =
                            (JumpAndDrillPassRecipe)passRecipe;
                        pulseRecipe =
                            jumpPassRecipe.PulseRecipeList.FirstOrDefault(currentPulse => currentPulse.PulseName == selectedPulseRecipe.PulseName);
                        if (pulseRecipe != null)
                        {
                            result = true;
                            jumpPassRecipe.RemovePulseRecipe(pulseRecipe);
                        }
                    }
                    else if (passRecipe.PassRecipeType == DrillPassRecipeType.PointAndShoot)
                    {
                        var shootPassRecipe =
                            (PointAndShootPassRecipe)passRecipe;
                        pulseRecipe =
                            shootPassRecipe.PulseRecipeList.FirstOrDefault(currentPulse => currentPulse.PulseName == selectedPulseRecipe.PulseName);
                        if (pulseRecipe != null)
                        {
                            result = true;
                            shootPassRecipe.RemovePulseRecipe(pulseRecipe);
                        }
                    }
                }

                return result;
            }
            catch (Exception err)
            {
				ExceptionLogger.ErrorLog(err, $"{passRecipe}, {selectedPulseRecipe}");
                throw;
			}
		}

		/// <summary>
		/// Proposes "Pulse" plus the lowest free number (Pulse1 and Pulse2 taken gives Pulse3) and
		/// shows the name dialog. Returns the accepted name, or empty when cancelled. For a pass
		/// that is neither a JumpAndDrill nor a PointAndShoot pass, it returns empty and no dialog
		/// is shown.
		/// </summary>
		public static string GetAddingPulseName(DrillPassRecipe passRecipe)
		{
            try
            {
                int pulseIndex = 1;
                string pulseName = string.Empty;
                // The pulse list is chosen by runtime type with as, unlike
                // AddPulseRecipeToPassRecipe, which goes by PassRecipeType.
                var jumpPassRecipe = passRecipe as JumpAndDrillPassRecipe;
                var shootPassRecipe = passRecipe as PointAndShootPassRecipe;
                IReadOnlyList<DrillPulseRecipe> pulseRecipeList = null;
                if (jumpPassRecipe != null)
                {
                    pulseRecipeList = jumpPassRecipe.PulseRecipeList;
                }

                if (shootPassRecipe != null)
                {
                    pulseRecipeList = shootPassRecipe.PulseRecipeList;
                }

                if (pulseRecipeList != null)
                {
                    var retryFlag = false;

                    do
                    {
                        retryFlag = false;
                        pulseName = $"Pulse{pulseIndex.ToString(CultureInfo.CurrentCulture)}";
                        foreach (var pulseRecipe in pulseRecipeList)
                        {
                            if (pulseRecipe.PulseName == pulseName)
                            {
                                ++pulseIndex;
                                retryFlag = true;
                                break;
                            }
                        }
                    } while (retryFlag);

                    // Names are copied so the validator checks against the pulses present when the
                    // dialog opened.
                    List<string> passPulseNameList = new List<string>();
                    foreach (var pulseRecipe in pulseRecipeList)
                    {
                        passPulseNameList.Add(pulseRecipe.PulseName);
                    }

                    var inputBoxTemp = new InputBox { Title = "Add New Pulse Recipe" };
                    var passNameDataItem = inputBoxTemp.AddInputBoxDataItem("Name", pulseName, currentName =>
                    {
                        var errMsg = string.Empty;
                        if (CheckSameDrillRecipeName(passPulseNameList, currentName) == false)
                        {
                            errMsg = string.Format(CultureInfo.CurrentCulture, "Already exist {0}. Enter anothor name.", currentName);
                        }

                        return errMsg;
                    });
                    var result = WindowHelper.ShowDialog(inputBoxTemp);
                    if (result.Value)
                    {
                        pulseName = passNameDataItem.Value;
                    }
                    else
                    {
                        pulseName = string.Empty;
                    }
                }

                return pulseName;
            }
            catch (Exception err)
            {
				ExceptionLogger.ErrorLog(err, $"{passRecipe}");
                throw;
			}
		}

    }
}
