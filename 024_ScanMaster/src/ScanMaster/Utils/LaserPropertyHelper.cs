/*
 * Assigns laser and hatch recipes to the layers of a shape document, using a mapping that links
 * layer names or colors to recipe names. ApplyLaserRecipes and CreateHatches both walk the
 * document's layers by index and build a key from each layer's name or color, chosen by the map
 * mode. They resolve that key through the mapping, falling back to a shared default entry, or use
 * the key itself as the recipe name, then load the recipe file from a subfolder of the profile
 * folder. LoadLaserToolMapping supplies the mapping and mode those two methods take, and
 * ApplyLaserProperties pushes one property set onto a vector image. Every method reports its
 * arguments and locals on failure and rethrows.
 */
using A;
using WelveVex.ScanDevice;
using WelveVex.ScanDevice.Base;
using Ixtador.Framework;
using Ixtador.Framework.Factory;
using Ixtador.Framework.Hatch;
using Ixtador.Framework.Shapes;
using Newtonsoft.Json;
using ScanMaster.Data;
using ScanMaster.Data.Laser;
using ScanMaster.Data.Shapes;
using ScanMaster.Misc;
using ScanMasterDesigner.Framework;
using ScanMasterDesigner.Framework.Extensions;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;


namespace ScanMaster.Utils
{
	/// <summary>
	/// Holds no fields; the only state carried between layers is the laser variable list that each
	/// public method creates and passes down for one call.
	/// </summary>
	internal static class LaserPropertyHelper
	{
		/// <summary>
		/// Turns a layer's integer color into its decimal text, so color 255 becomes the mapping
		/// key "255". Any exception is reported with the color and rethrown.
		/// </summary>
		private static string GetColorKey(int color)
		{
			try
			{
				return color.ToString();
			}
			catch (Exception ex)
			{
				ErrorReporter.Report(ex, color);
				throw;
			}
		}

		/// <summary>
		/// Resolves a layer key to a recipe name and loads that laser recipe. With mapping on, the
		/// key's own entry is tried first. Its default entry is used when the key is absent or its
		/// LaserRecipeName is empty. With mapping off, the key is the recipe name. Returns null for
		/// an empty key, when no recipe name resolves, or when LoadLaserRecipe finds nothing. When
		/// useMapping is set, mapping must not be null, because ContainsKey is called on it.
		/// </summary>
		private static LaserProperties GetLayerLaserProperties(string key, bool useMapping, Dictionary<string, LaserToolMapDetails> mapping, IList<LaserVariable> variables, Unit unit, IScanProjectContext context)
		{
			LaserProperties properties = default(LaserProperties);
			string recipeName = default(string), mappedRecipe = default(string), defaultKey = default(string), defaultRecipe = default(string);
            try
            {
                // The locals are reset inside the try so that the catch block always sees defined
                // values in its state report.
                properties = null;
                recipeName = string.Empty;
                if (!string.IsNullOrEmpty(key))
                {
                    if (useMapping)
                    {
                        if (mapping.ContainsKey(key))
                        {
                            mappedRecipe = mapping[key].LaserRecipeName;
                            if (!string.IsNullOrEmpty(mappedRecipe))
                            {
                                recipeName = mappedRecipe;
                            }
                        }
                        // The fallback runs only when the key had no entry or its entry named no
                        // laser recipe. A mapped but empty name therefore behaves like a missing
                        // key.
                        if (string.IsNullOrEmpty(recipeName))
                        {
                            // The default entry key comes from the string table.
                            // GetLayerHatchProfile uses the same id, so both lookups share one
                            // fallback entry.
                            defaultKey = StringTable.Get(197568);
                            if (mapping.ContainsKey(defaultKey))
                            {
                                defaultRecipe = mapping[defaultKey].LaserRecipeName;
                                if (!string.IsNullOrEmpty(defaultRecipe))
                                {
                                    recipeName = defaultRecipe;
                                }
                            }
                        }
                    }
                    else
                    {
                        // Without a mapping, a layer named "Cut" loads the recipe file "Cut" plus
                        // the recipe extension.
                        recipeName = key;
                    }
                    if (!string.IsNullOrEmpty(recipeName))
                    {
                        properties = LoadLaserRecipe(recipeName, variables, unit, context);
                    }
                }
                return properties;
            }
            catch (Exception ex)
            {
                // Each argument and local goes into a fixed slot of the state array for the
                // report. The bare throw then rethrows the original exception with its stack trace
                // intact.
                object[] state = new object[ValueTable.Get(58075)];
                state[ValueTable.Get(58079)] = key;
                state[ValueTable.Get(58083)] = useMapping;
                state[ValueTable.Get(58087)] = mapping;
                state[ValueTable.Get(58091)] = variables;
                state[ValueTable.Get(58095)] = unit;
                state[ValueTable.Get(58099)] = context;
                state[ValueTable.Get(58103)] = properties;
                state[ValueTable.Get(58107)] = recipeName;
                state[ValueTable.Get(58111)] = mappedRecipe;
                state[ValueTable.Get(58115)] = defaultKey;
                state[ValueTable.Get(58119)] = defaultRecipe;
                ErrorReporter.Report(ex, state);
                throw;
            }
        }

		/// <summary>
		/// Builds the path ProfileFolder/&lt;recipe subfolder&gt;/&lt;name&gt;&lt;recipe
		/// extension&gt; and returns null when the name is empty, the file is missing or
		/// LoadLaserProfile fails. The error text it reports is kept only for the failure report.
		/// On success it returns a clone of the profile's properties. When the active editor can
		/// bind the profile, the clone is also tied to a laser variable from the shared list.
		/// </summary>
		private static LaserProperties LoadLaserRecipe(string recipeName, IList<LaserVariable> variables, Unit unit, IScanProjectContext context)
		{
            LaserProperties properties = default(LaserProperties);
            string fileName = default(string), filePath = default(string);
            LaserProfile profile = default(LaserProfile);
            string error = default(string);
            ScanMaster.ViewModel.ScanImageVM editor = default(ScanMaster.ViewModel.ScanImageVM);
            Unit profileUnit = default(Unit);
            ILaserPropertyBinder binder = default(ILaserPropertyBinder);
            LaserVariable variable = default(LaserVariable), existingVariable = default(LaserVariable);
            try
            {
                properties = null;
                if (!string.IsNullOrEmpty(recipeName))
                {
                    fileName = string.Concat(recipeName, ScanMaster.Designer.Framework.ScanMasterDesignerMessage.Laser_RecipeFileExtension);
                    filePath = Path.Combine(Path.Combine(ApplicationFolders.ProfileFolder, StringTable.Get(83582)), fileName);
                    if (File.Exists(filePath))
                    {
                        profile = new LaserProfile();
                        if (profile.LoadLaserProfile(filePath, out error))
                        {
                            properties = profile.LaserProperties.Clone();
                            // Distance scaling runs only when the profile's stored distance unit
                            // differs from the caller's unit type. A Unit object is first built
                            // from the profile's unit type to serve as the source of the
                            // conversion.
                            if (profile.DistanceUnit != unit.UnitType)
                            {
                                profileUnit = UnitHelper.CreateUnit(profile.DistanceUnit);
                                LaserPropertyUtil.ScaleLaserProperties(profile.LaserProperties, profileUnit, unit);
                            }
                            // Angle conversion is skipped when the profile's angle unit is the
                            // enum's default value. Otherwise it converts to a fixed target unit
                            // taken from the value table.
                            if (profile.AngleUnit != default(AngleUnitType))
                            {
                                LaserPropertyUtil.ConvertAngleUnits(profile.LaserProperties, profile.AngleUnit, (AngleUnitType)ValueTable.Get(58123));
                            }
                            // Time conversion runs only when the profile's time unit differs from
                            // one table value, and it converts to another table value.
                            if (profile.TimeUnit != (TimeUnitType)ValueTable.Get(58127))
                            {
                                LaserPropertyUtil.ConvertTimeUnits(profile.LaserProperties, profile.TimeUnit, (TimeUnitType)ValueTable.Get(58131));
                            }
                            // Variable binding needs the active editor to be a ScanImageVM. With
                            // any other editor, or none, the properties are returned without a
                            // variable.
                            editor = context.ProjectEditorVM.ActiveEditor as ScanMaster.ViewModel.ScanImageVM;
                            if (editor != null)
                            {
                                binder = editor.LaserPropertiesVM.LaserPropertyBinderService;
                                if (binder.CanBind(profile))
                                {
                                    variable = null;
                                    // The variables list lives for one ApplyLaserRecipes call, so
                                    // every layer that loads the same profile finds the variable
                                    // whose name equals the profile name. They then share it
                                    // instead of creating one each.
                                    existingVariable = variables.FirstOrDefault(v => v.LaserProperties.VariableName == profile.ProfileName);
                                    if (existingVariable != null)
                                    {
                                        variable = existingVariable;
                                    }
                                    else
                                    {
                                        // A new variable is added to the shared list right away,
                                        // so later layers with the same profile take the reuse
                                        // branch above.
                                        variable = binder.AddLaserVariable(profile);
                                        variables.Add(variable);
                                    }
                                    // Runs for both the reused and the new variable, so every
                                    // bindable recipe ends up tied to exactly one variable.
                                    properties.SetLaserVariable(variable, binder.LaserVariableService);
                                }
                            }
                        }
                    }
                }
                return properties;
            }
            catch (Exception ex)
            {
                object[] state = new object[ValueTable.Get(58135)];
                state[ValueTable.Get(58139)] = recipeName;
                state[ValueTable.Get(58143)] = variables;
                state[ValueTable.Get(58147)] = unit;
                state[ValueTable.Get(58151)] = context;
                state[ValueTable.Get(58155)] = properties;
                state[ValueTable.Get(58159)] = fileName;
                state[ValueTable.Get(58163)] = filePath;
                state[ValueTable.Get(58167)] = profile;
                state[ValueTable.Get(58171)] = error;
                state[ValueTable.Get(58175)] = editor;
                state[ValueTable.Get(58179)] = profileUnit;
                state[ValueTable.Get(58183)] = binder;
                state[ValueTable.Get(58187)] = variable;
                state[ValueTable.Get(58191)] = existingVariable;
                ErrorReporter.Report(ex, state);
                throw;
            }
        }

		/// <summary>
		/// Fills boundaryShapes through CollectBoundaryShapes and maps its bool to 0 or 1 before
		/// comparing it with a table value. The list is filled as a side effect whatever the
		/// returned flag is, and CreateLayerHatch decides by the list's count.
		/// </summary>
		private static bool CheckBoundaryShapes(IList<IxtadorShape> shapes, List<IxtadorShape> boundaryShapes)
		{
			try
			{
				return (CollectBoundaryShapes(shapes, boundaryShapes) ? 1 : 0) == ValueTable.Get(58195);
			}
			catch (Exception ex)
			{
				ErrorReporter.ReportWithArguments(ex, shapes, boundaryShapes);
				throw;
			}
		}

		/// <summary>
		/// Searches a shape list recursively for shapes of the flagged types. Shapes that pass the
		/// container test descend into their children: a group's ShapeList or an array's
		/// BasicShapeList. Two other shape types set the flag directly. The loop breaks as soon as
		/// the flag is set, so a true result from any element or descendant ends the search. The
		/// flag is otherwise overwritten by each recursive result. An empty list returns the
		/// initial table value.
		/// </summary>
		private static bool ContainsExcludedShape(IEnumerable<IxtadorShape> shapes)
		{
            bool found = default(bool);
            IEnumerator<IxtadorShape> enumerator = default(IEnumerator<IxtadorShape>);
            IxtadorShape shape = default(IxtadorShape);
            try
            {
                found = ValueTable.Get(58199) != 0;
                // The enumerator is disposed in the finally block, the same cleanup a foreach loop
                // would perform, so an exception inside the loop still releases it.
                enumerator = shapes.GetEnumerator();
                try
                {
                    while (enumerator.MoveNext())
                    {
                        shape = enumerator.Current;
                        // The outer test admits three container types, and the inner tests choose
                        // the cast. A shape that passes the outer test but none of the inner ones
                        // leaves the flag unchanged.
                        if (shape.ShapeType == (IxtadorShapeType)ValueTable.Get(58203) || shape.ShapeType == (IxtadorShapeType)ValueTable.Get(58207) || shape.ShapeType == (IxtadorShapeType)ValueTable.Get(58211))
                        {
                            if (shape.ShapeType == (IxtadorShapeType)ValueTable.Get(58215))
                            {
                                found = ContainsExcludedShape(((IxtadorGroup)shape).ShapeList);
                            }
                            else if (shape.ShapeType == (IxtadorShapeType)ValueTable.Get(58219))
                            {
                                found = ContainsExcludedShape(((IxtadorPolarArray)shape).BasicShapeList);
                            }
                            else if (shape.ShapeType == (IxtadorShapeType)ValueTable.Get(58223))
                            {
                                found = ContainsExcludedShape(((IxtadorRectangularArray)shape).BasicShapeList);
                            }
                        }
                        else if (shape.ShapeType == (IxtadorShapeType)ValueTable.Get(58227) || shape.ShapeType == (IxtadorShapeType)ValueTable.Get(58231))
                        {
                            // Shapes of these two types set the flag directly from a table value,
                            // without any recursion.
                            found = ValueTable.Get(58235) != 0;
                        }
                        if (found)
                        {
                            break;
                        }
                    }
                }
                finally
                {
                    if (enumerator != null)
                    {
                        enumerator.Dispose();
                    }
                }
                return found;
            }
            catch (Exception ex)
            {
                ErrorReporter.ReportWithLocals(ex, shapes, found, enumerator, shape);
                throw;
            }
        }

		/// <summary>
		/// Makes the top-level pass that decides which shapes become hatch boundaries. A container
		/// is added whole, and only when ContainsExcludedShape finds nothing flagged among its
		/// children; its children are never added one by one. Each other shape goes through
		/// CollectBoundaryShape. The result is overwritten on every pass, so the returned bool
		/// reflects only the last shape handled. An empty input returns the initial table value.
		/// </summary>
		private static bool CollectBoundaryShapes(IEnumerable<IxtadorShape> shapes, List<IxtadorShape> boundaryShapes)
		{
            bool result = default(bool);
            IEnumerator<IxtadorShape> enumerator = default(IEnumerator<IxtadorShape>);
            IxtadorShape shape = default(IxtadorShape);
            try
            {
                result = ValueTable.Get(58239) != 0;
                enumerator = shapes.GetEnumerator();
                try
                {
                    while (enumerator.MoveNext())
                    {
                        shape = enumerator.Current;
                        if (shape.ShapeType == (IxtadorShapeType)ValueTable.Get(58243) || shape.ShapeType == (IxtadorShapeType)ValueTable.Get(58247) || shape.ShapeType == (IxtadorShapeType)ValueTable.Get(58251))
                        {
                            if (shape.ShapeType == (IxtadorShapeType)ValueTable.Get(58255))
                            {
                                result = ContainsExcludedShape(((IxtadorGroup)shape).ShapeList);
                            }
                            else if (shape.ShapeType == (IxtadorShapeType)ValueTable.Get(58259))
                            {
                                result = ContainsExcludedShape(((IxtadorPolarArray)shape).BasicShapeList);
                            }
                            else if (shape.ShapeType == (IxtadorShapeType)ValueTable.Get(58263))
                            {
                                result = ContainsExcludedShape(((IxtadorRectangularArray)shape).BasicShapeList);
                            }
                            // The add here depends only on the recursive result for this
                            // container. A single flagged descendant anywhere inside therefore
                            // keeps the whole container out of the boundary list.
                            if (!result)
                            {
                                boundaryShapes.Add(shape);
                            }
                        }
                        else
                        {
                            // Non-container shapes are judged one at a time, and each call appends
                            // to the same boundaryShapes list.
                            result = CollectBoundaryShape(shape, boundaryShapes);
                        }
                    }
                }
                finally
                {
                    if (enumerator != null)
                    {
                        enumerator.Dispose();
                    }
                }
                return result;
            }
            catch (Exception ex)
            {
                ErrorReporter.ReportWithDetails(ex, shapes, boundaryShapes, result, enumerator, shape);
                throw;
            }
        }

		/// <summary>
		/// Adds a single shape to the boundary list unless its type is one of three excluded types.
		/// Both the starting value and the value after adding come from the table, and the method
		/// returns the second one when the shape is added.
		/// </summary>
		private static bool CollectBoundaryShape(IxtadorShape shape, List<IxtadorShape> boundaryShapes)
		{
			bool added = default(bool);
			try
			{
				added = ValueTable.Get(58267) != 0;
				if (shape.ShapeType != (IxtadorShapeType)ValueTable.Get(58271) && shape.ShapeType != (IxtadorShapeType)ValueTable.Get(58275) && shape.ShapeType != (IxtadorShapeType)ValueTable.Get(58279))
				{
                    added = ValueTable.Get(58283) != 0;
                    boundaryShapes.Add(shape);
                }
				return added;
			}
			catch (Exception ex)
			{
				ErrorReporter.ReportWithState(ex, shape, boundaryShapes, added);
				throw;
			}
		}

		/// <summary>
		/// Builds one hatch for a layer from its boundary shapes and the profile's patterns.
		/// Returns null for a null layer, when the layer's shape count fails the table threshold,
		/// or when no boundary shapes are collected. The hatch is not added to the layer here.
		/// CreateHatches appends it afterwards, so it is never among the shapes it bounds.
		/// </summary>
		private static IxtadorHatch CreateLayerHatch(ShapeDocument document, IxtadorLayer layer, HatchProfile hatchProfile)
		{
            IxtadorHatch hatch = default(IxtadorHatch);
            IList<IxtadorShape> shapes = default(IList<IxtadorShape>);
            List<IxtadorShape> boundaryShapes = default(List<IxtadorShape>);
            try
            {
                hatch = null;
                if (layer != null)
                {
                    if (layer.ShapeList.Count > ValueTable.Get(58287))
                    {
                        shapes = layer.ShapeList;
                        // Repeats the layer and count checks alongside the profile check. A null
                        // hatchProfile leaves the hatch null, even though CreateHatches already
                        // filters null profiles out.
                        if (hatchProfile != null && layer != null && layer.ShapeList.Count > ValueTable.Get(58291))
                        {
                            boundaryShapes = new List<IxtadorShape>();
                            // The decision to build a hatch rests on the boundary list's count,
                            // not on the returned flag.
                            bool collected = CheckBoundaryShapes(shapes, boundaryShapes);
                            if (boundaryShapes.Count > ValueTable.Get(58295))
                            {
                                // The factory returns a general shape, which is cast to
                                // IxtadorHatch. If the table's shape type produced another kind of
                                // shape, the cast would throw and the exception would be reported
                                // and rethrown.
                                hatch = (IxtadorHatch)ShapeFactory.CreateShape((IxtadorShapeType)ValueTable.Get(58299));
                                hatch.AddBoundaryShapes(boundaryShapes);
                                // Patterns come from the profile after GetLayerHatchProfile has
                                // already replaced them with unit-corrected ones.
                                hatch.AddHatchPatterns(hatchProfile.HatchPatternList);
                                hatch.Associativity = ValueTable.Get(58303) != 0;
                            }
                        }
                    }
                }
                return hatch;
            }
            catch (Exception ex)
            {
                ErrorReporter.ReportWithContext(ex, document, layer, hatchProfile, hatch, shapes, boundaryShapes);
                throw;
            }
        }

		/// <summary>
		/// Uses the same key resolution as GetLayerLaserProperties, but reads HatchRecipeName, so a
		/// mapping entry can name a hatch recipe, a laser recipe or both. The file is read from a
		/// separate profile subfolder with its own extension. Returns null for an empty key, when
		/// no name resolves, when loading fails or when the loaded profile has no pattern list.
		/// </summary>
		private static HatchProfile GetLayerHatchProfile(string key, bool useMapping, Dictionary<string, LaserToolMapDetails> mapping, IList<LaserVariable> variables, Unit unit, IScanProjectContext context)
		{
            HatchProfile result = default(HatchProfile);
            string recipeName = default(string), mappedRecipe = default(string), defaultKey = default(string), defaultRecipe = default(string);
            HatchProfile profile = default(HatchProfile);
            string fileName = default(string), filePath = default(string), error = default(string);
            IList<Ixtador.Framework.Hatch.HatchPattern> patterns = default(IList<Ixtador.Framework.Hatch.HatchPattern>);
            try
            {
                result = null;
                recipeName = string.Empty;
                if (!string.IsNullOrEmpty(key))
                {
                    if (useMapping)
                    {
                        if (mapping.ContainsKey(key))
                        {
                            mappedRecipe = mapping[key].HatchRecipeName;
                            if (!string.IsNullOrEmpty(mappedRecipe))
                            {
                                recipeName = mappedRecipe;
                            }
                        }
                        // Falls back to the shared default entry only when the key's own entry is
                        // missing or its hatch recipe name is empty.
                        if (string.IsNullOrEmpty(recipeName))
                        {
                            defaultKey = StringTable.Get(197568);
                            if (mapping.ContainsKey(defaultKey))
                            {
                                defaultRecipe = mapping[defaultKey].HatchRecipeName;
                                if (!string.IsNullOrEmpty(defaultRecipe))
                                {
                                    recipeName = defaultRecipe;
                                }
                            }
                        }
                    }
                    else
                    {
                        recipeName = key;
                    }
                    if (!string.IsNullOrEmpty(recipeName))
                    {
                        profile = new HatchProfile();
                        fileName = string.Concat(recipeName, StringTable.Get(206299));
                        // This uses the three-argument Path.Combine, giving ProfileFolder/<hatch
                        // subfolder>/<name><hatch extension>.
                        filePath = Path.Combine(ApplicationFolders.ProfileFolder, StringTable.Get(90470), fileName);
                        if (profile.LoadHatchProfile(filePath, out error) && profile != null)
                        {
                            if (profile.HatchPatternList != null)
                            {
                                // The stored patterns are replaced by the corrected list before
                                // the profile is returned. Callers therefore see only patterns
                                // already adjusted for the caller's unit.
                                patterns = HatchProfileHelper.GetCorrectedPatterns(profile.HatchPatternList, ValueTable.Get(58307) != 0, unit);
                                profile.HatchPatternList = patterns;
                                result = profile;
                            }
                        }
                    }
                }
                return result;
            }
            catch (Exception ex)
            {
                object[] state = new object[ValueTable.Get(58311)];
                state[ValueTable.Get(58315)] = key;
                state[ValueTable.Get(58319)] = useMapping;
                state[ValueTable.Get(58323)] = mapping;
                state[ValueTable.Get(58327)] = variables;
                state[ValueTable.Get(58331)] = unit;
                state[ValueTable.Get(58335)] = context;
                state[ValueTable.Get(58339)] = result;
                state[ValueTable.Get(58343)] = recipeName;
                state[ValueTable.Get(58347)] = mappedRecipe;
                state[ValueTable.Get(58351)] = defaultKey;
                state[ValueTable.Get(58355)] = defaultRecipe;
                state[ValueTable.Get(58359)] = profile;
                state[ValueTable.Get(58363)] = fileName;
                state[ValueTable.Get(58367)] = filePath;
                state[ValueTable.Get(58371)] = error;
                state[ValueTable.Get(58375)] = patterns;
                ErrorReporter.Report(ex, state);
                throw;
            }
        }

		/// <summary>
		/// Assigns laser properties to every layer of the document in list order. The key is the
		/// layer name or the color text, depending on mapMode. Whether the mapping is consulted
		/// depends on whether mapping is null. A fresh variable list is shared by all layers in
		/// this call, so layers that use the same recipe share one laser variable. mappingName
		/// appears only in the failure report.
		/// </summary>
		public static void ApplyLaserRecipes(ShapeDocument document, string mappingName, Dictionary<string, LaserToolMapDetails> mapping, LaserToolMapMode mapMode, Unit unit, IScanProjectContext context)
		{
            bool useMapping = default(bool);
            List<LaserVariable> variables = default(List<LaserVariable>);
            int layerIndex = default(int);
            LaserProperties properties = default(LaserProperties);
            string key = default(string);
            IxtadorLayer layer = default(IxtadorLayer);
            try
            {
                useMapping = ValueTable.Get(58379) != 0;
                if (mapping != null)
                {
                    useMapping = ValueTable.Get(58383) != 0;
                }
                variables = new List<LaserVariable>();
                layerIndex = ValueTable.Get(58387);
                // Count is read again on each pass, and the step added to layerIndex comes from
                // the table.
                while (layerIndex < document.LayerList.Count)
                {
                    properties = null;
                    key = string.Empty;
                    layer = document.LayerList[layerIndex];
                    // A single table value of the map mode selects name-based keys, and every
                    // other mode uses the layer color.
                    if (mapMode == (LaserToolMapMode)ValueTable.Get(58391))
                    {
                        key = layer.LayerName;
                    }
                    else
                    {
                        key = GetColorKey(layer.Color);
                    }
                    properties = GetLayerLaserProperties(key, useMapping, mapping, variables, unit, context);
                    // This runs for every layer, even when no recipe resolved and properties is
                    // null.
                    ScanMaster.PropertyViewer.LaserPropertiesUtilityFunctions.SetLayerLaserProperties(layer, properties);
                    layerIndex += ValueTable.Get(58395);
                }
            }
            catch (Exception ex)
            {
                object[] state = new object[ValueTable.Get(58399)];
                state[ValueTable.Get(58403)] = document;
                state[ValueTable.Get(58407)] = mappingName;
                state[ValueTable.Get(58411)] = mapping;
                state[ValueTable.Get(58415)] = mapMode;
                state[ValueTable.Get(58419)] = unit;
                state[ValueTable.Get(58423)] = context;
                state[ValueTable.Get(58427)] = useMapping;
                state[ValueTable.Get(58431)] = variables;
                state[ValueTable.Get(58435)] = layerIndex;
                state[ValueTable.Get(58439)] = properties;
                state[ValueTable.Get(58443)] = key;
                state[ValueTable.Get(58447)] = layer;
                ErrorReporter.Report(ex, state);
                throw;
            }
        }

		/// <summary>
		/// Reads a JSON mapping file named mappingName plus the mapping extension from a profile
		/// subfolder. Returns null, and leaves mapMode untouched, when the name is empty or the
		/// file is missing. Otherwise mapMode is overwritten with the file's RecipeMapMode. The
		/// result is then the deserialized MappingData dictionary when it has at least one entry,
		/// and an empty new dictionary when it has none. Read or parse errors are reported and
		/// rethrown.
		/// </summary>
		public static Dictionary<string, LaserToolMapDetails> LoadLaserToolMapping(string mappingName, ref LaserToolMapMode mapMode)
		{
            Dictionary<string, LaserToolMapDetails> mappingData = default(Dictionary<string, LaserToolMapDetails>);
            string fileName = default(string), filePath = default(string);
            LaserToolMapping mapping = default(LaserToolMapping);
            Dictionary<string, LaserToolMapDetails>.Enumerator enumerator = default(Dictionary<string, LaserToolMapDetails>.Enumerator);
            try
            {
                mappingData = null;
                if (!string.IsNullOrEmpty(mappingName))
                {
                    fileName = string.Concat(mappingName, ScanMaster.Designer.Framework.ScanMasterDesignerMessage.Laser_MappingFileExtension);
                    filePath = Path.Combine(Path.Combine(ApplicationFolders.ProfileFolder, StringTable.Get(201183)), fileName);
                    if (File.Exists(filePath))
                    {
                        mappingData = new Dictionary<string, LaserToolMapDetails>();
                        mapping = JsonConvert.DeserializeObject<LaserToolMapping>(File.ReadAllText(filePath));
                        enumerator = mapping.MappingData.GetEnumerator();
                        try
                        {
                            // Each iteration assigns the same deserialized dictionary. The loop
                            // only makes the result depend on there being at least one entry: with
                            // three entries, it is assigned three times and returned.
                            while (enumerator.MoveNext())
                            {
                                mappingData = mapping.MappingData;
                            }
                        }
                        finally
                        {
                            // The Dictionary enumerator is a struct, so it is disposed directly
                            // without a null check.
                            enumerator.Dispose();
                        }
                        mapMode = mapping.RecipeMapMode;
                    }
                }
                return mappingData;
            }
            catch (Exception ex)
            {
                ErrorReporter.ReportWithArguments(ex, mappingName, mapMode, mappingData, fileName, filePath, mapping, enumerator);
                throw;
            }
        }

		/// <summary>
		/// Creates hatches layer by layer, using the same key and mapping rules as
		/// ApplyLaserRecipes. Each hatch that gets built is appended to its own layer's shape list
		/// and also collected into the returned list. Layers with no resolved hatch profile or no
		/// usable boundaries are skipped, and the list is empty, never null, when no layer
		/// qualifies.
		/// </summary>
		public static IList<IxtadorHatch> CreateHatches(ShapeDocument document, string mappingName, Dictionary<string, LaserToolMapDetails> mapping, LaserToolMapMode mapMode, Unit unit, IScanProjectContext context)
		{
            List<IxtadorHatch> hatches = default(List<IxtadorHatch>);
            bool useMapping = default(bool);
            List<LaserVariable> variables = default(List<LaserVariable>);
            int layerIndex = default(int);
            string key = default(string);
            IxtadorLayer layer = default(IxtadorLayer);
            HatchProfile hatchProfile = default(HatchProfile);
            IxtadorHatch hatch = default(IxtadorHatch);
            try
            {
                hatches = new List<IxtadorHatch>();
                useMapping = ValueTable.Get(58451) != 0;
                if (mapping != null)
                {
                    useMapping = ValueTable.Get(58455) != 0;
                }
                variables = new List<LaserVariable>();
                layerIndex = ValueTable.Get(58459);
                while (layerIndex < document.LayerList.Count)
                {
                    key = string.Empty;
                    layer = document.LayerList[layerIndex];
                    if (mapMode == (LaserToolMapMode)ValueTable.Get(58463))
                    {
                        key = layer.LayerName;
                    }
                    else
                    {
                        key = GetColorKey(layer.Color);
                    }
                    // The variables list and context are passed along with the other arguments, as
                    // the laser lookup does.
                    hatchProfile = GetLayerHatchProfile(key, useMapping, mapping, variables, unit, context);
                    if (hatchProfile != null)
                    {
                        hatch = CreateLayerHatch(document, layer, hatchProfile);
                        if (hatch != null)
                        {
                            // Only the current layer's list is changed, so hatches added earlier
                            // do not affect the boundaries collected for later layers.
                            layer.ShapeList.Add(hatch);
                            hatches.Add(hatch);
                        }
                    }
                    layerIndex += ValueTable.Get(58467);
                }
                return hatches;
            }
            catch (Exception ex)
            {
                object[] state = new object[ValueTable.Get(58471)];
                state[ValueTable.Get(58475)] = document;
                state[ValueTable.Get(58479)] = mappingName;
                state[ValueTable.Get(58483)] = mapping;
                state[ValueTable.Get(58487)] = mapMode;
                state[ValueTable.Get(58491)] = unit;
                state[ValueTable.Get(58495)] = context;
                state[ValueTable.Get(58499)] = hatches;
                state[ValueTable.Get(58503)] = useMapping;
                state[ValueTable.Get(58507)] = variables;
                state[ValueTable.Get(58511)] = layerIndex;
                state[ValueTable.Get(58515)] = key;
                state[ValueTable.Get(58519)] = layer;
                state[ValueTable.Get(58523)] = hatchProfile;
                state[ValueTable.Get(58527)] = hatch;
                ErrorReporter.Report(ex, state);
                throw;
            }
        }

		/// <summary>
		/// Pushes one property set onto a vector image. When the properties carry a variable name,
		/// only that name is set. Otherwise each marking, delay, pulse, duty-cycle and wobble value
		/// is written directly. properties, settings and image must be non-null, because all three
		/// are dereferenced without checks.
		/// </summary>
		public static void ApplyLaserProperties(LaserSettings settings, LaserProperties properties, VectorImage image)
		{
			try
			{
                if (string.IsNullOrEmpty(properties.VariableName))
                {
                    image.SetMarkSpeed(properties.MarkingSpeed);
                    image.SetJumpSpeed(properties.JumpSpeed);
                    image.SetLaserPowerPercentage(properties.Power);
                    image.SetJumpDelay(properties.JumpDelay);
                    image.SetLaserOnDelay(properties.LaserOnDelay);
                    image.SetLaserOffDelay(properties.LaserOffDelay);
                    image.SetMarkDelay(properties.MarkDelay);
                    image.SetPolyDelay(properties.PolyDelay);
                    image.SetPipelineDelay(properties.PipelineDelay);
                    image.SetVelocityCompensationMode(properties.VelocityCompensationMode, properties.VelocityCompensationLimit, properties.VelocityCompensationAggressiveness);
                    image.SetRepeatCount(properties.RepeatCount);
                    image.SetModulationFrequency(properties.ModulationFrequency);
                    image.SetMaxRadialError(properties.MaxRadialError);
                    image.SetBreakAngle(properties.BreakAngle);
                    // When the display config hides pulse waveforms, a fixed table value is
                    // written instead of the recipe's waveform.
                    if (settings.Config.Display.PulseWaveformVisibility)
                    {
                        image.SetPulseWaveform(properties.PulseWaveform);
                    }
                    else
                    {
                        image.SetPulseWaveform(ValueTable.Get(58531));
                    }
                    // When power depends on duty cycle, both channel duty cycles take the Power
                    // value. For example, Power 40 sets channels one and two to 40, and the
                    // recipe's own duty-cycle fields are ignored.
                    if (settings.Config.PowerDependsOnDutyCycle)
                    {
                        image.SetChannelOneDutyCycle(properties.Power);
                        image.SetChannelTwoDutyCycle(properties.Power);
                    }
                    else
                    {
                        image.SetChannelOneDutyCycle(properties.DutyCycleOne);
                        image.SetChannelTwoDutyCycle(properties.DutyCycleTwo);
                    }
                    // Wobble defined by thickness is turned on only above a threshold from the
                    // table, using the overlap percentage and thickness. Otherwise it is disabled.
                    if (properties.WobbleThickness > ValueTable.GetDouble(58535))
                    {
                        image.EnableWobble(properties.WobbleOverlapPercentage, properties.WobbleThickness);
                    }
                    else
                    {
                        image.DisableWobble();
                    }
                    // This check runs after the thickness branch. A recipe with EnableWobble set
                    // and a non-null pattern therefore enables pattern wobble even when the
                    // thickness branch just called DisableWobble.
                    if (properties.EnableWobble && properties.WobblePattern != null)
                    {
                        image.EnableWobble(properties.WobblePattern);
                    }
                }
                else
                {
                    // A variable name takes precedence over every direct value in the set.
                    image.SetLaserPropertyVariable(properties.VariableName);
                }
			}
			catch (Exception ex)
			{
				ErrorReporter.ReportWithState(ex, settings, properties, image);
				throw;
			}
		}
    }
}
