/*
 * Holds one drilling recipe (a name, one drill pattern, an ordered list of pass recipes, and
 * distance, angle and time units) and moves it between memory, a binary stream and an XML file.
 * The Set*Unit methods rescale stored values in place before recording the new unit. They get a
 * factor from the matching ConvertToUnits overload and apply it through the Convert*Units helpers.
 * On XML load, the Pattern element sets the pattern type, which then decides which pass recipe
 * class each PassRecipes child becomes. Dirty flags on the recipe, its pattern, its passes and
 * some pulse lists decide whether SaveDrillRecipe writes anything.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Xml;
using WelveVex.ScanDevice.Base;
using Ixtador.Framework.Serialize;
using ScanMaster.Data.Laser;

namespace ScanMaster.Data.Drill
{
   /// <summary>
   /// Binary persistence goes through the virtual Serialize and Deserialize pair. XML persistence
   /// goes through LoadDrillRecipe and SaveDrillRecipe, which share no code with the binary path.
   /// </summary>
   public class DrillingRecipe : IBinarySerializable
   {
      #region Constants

      /// <summary>
      /// These XML format versions are compared against currentVersion. Only recipes at 1.10 or
      /// later have their values rescaled by the Set*Unit methods.
      /// </summary>
      private const float VersionOnePointZero = 1.00f;

      //drill units versions
      private const float VersionOnePointOne = 1.10f;

      //latest version
      internal const float VersionOnePointTwo = 1.20f;

      #endregion

      #region Properties

      //versions
      private float currentVersion = VersionOnePointTwo;
      /// <summary>
      /// Written as the Name element and as the first binary field. LoadDefaults does not reset it,
      /// so a failed XML load keeps the previous name.
      /// </summary>
      public string DrillingName { get; set; }
      private DrillPattern drillPattern;
      public DrillPattern DrillPattern
      {
         get
         {
            return drillPattern;
         }
         set
         {
            drillPattern = value;
         }
      }

      // Drill pass recipe list.
      private List<DrillPassRecipe> passRecipeList;
      /// <summary>
      /// Read-only view of the pass list. Changes go through AddPassRecipe, RemovePassRecipe and
      /// ClearPassRecipeList, which set IsDirty. Binary Deserialize can leave null entries in it.
      /// </summary>
      public IReadOnlyList<DrillPassRecipe> PassRecipeList
      {
         get
         {
            return passRecipeList;
         }
      }

      /// <summary>
      /// The setter stores the value without converting anything. The value decides whether
      /// Set*Unit rescales, and LoadDrillRecipe replaces it with the file's Version attribute.
      /// </summary>
      public float Version
      {
         get { return currentVersion; }
         set
         {
            currentVersion = value;
         }
      }

      /// <summary>
      /// SaveRecipe always writes this value to the XML Version attribute, whatever currentVersion
      /// holds.
      /// </summary>
      public float LatestVersion
      {
         get { return VersionOnePointTwo; }
      }

      /// <summary>
      /// Covers only recipe-level changes. IsNeedToSave checks the pattern, pass and pulse flags
      /// separately.
      /// </summary>
      public bool IsDirty { get; private set; }

      private DistanceUnit distanceUnit;
      /// <summary>
      /// The public setter only relabels the unit and leaves stored values unscaled;
      /// SetDistanceUnit both scales the values and changes the unit.
      /// </summary>
      public DistanceUnit DistanceUnit
      {
         get
         {
            return distanceUnit;
         }
         set
         {
            distanceUnit = value;
         }
      }

      private AngleUnit angleUnit;
      public AngleUnit AngleUnit
      {
         get
         {
            return angleUnit;
         }
         // Like the distance setter, this relabels without rescaling; SetAngleUnit does the
         // conversion.
         internal set
         {
            angleUnit = value;
         }
      }

      private TimeUnit timeUnit;
      public TimeUnit TimeUnit
      {
         get
         {
            return timeUnit;
         }
         // Relabels without rescaling; SetTimeUnit does the conversion.
         internal set
         {
            timeUnit = value;
         }
      }

      /// <summary>
      /// Used only by the XML path. The getter returns the enum name. The setter matches names
      /// case-insensitively and leaves the unit unchanged for null, empty or unrecognized text.
      /// </summary>
      private string DistanceUnitName
      {
         get
         {
            return this.distanceUnit.ToString();
         }
         set
         {
            if (!string.IsNullOrEmpty(value))
            {
               if (value.Equals("Millimeters", StringComparison.InvariantCultureIgnoreCase))
               {
                  this.distanceUnit = DistanceUnit.Millimeters;
               }
               else if (value.Equals("Inches", StringComparison.InvariantCultureIgnoreCase))
               {
                  this.distanceUnit = DistanceUnit.Inches;
               }
               else if (value.Equals("Centimeters", StringComparison.InvariantCultureIgnoreCase))
               {
                  this.distanceUnit = DistanceUnit.Millimeters;
               }
            }
         }
      }

      /// <summary>
      /// XML-only name mapping for the angle unit; empty or unrecognized text keeps the current
      /// unit.
      /// </summary>
      private string AngleUnitName
      {
         get
         {
            return this.angleUnit.ToString();
         }
         set
         {
            if (!string.IsNullOrEmpty(value))
            {
               if (value.Equals("Radians", StringComparison.InvariantCultureIgnoreCase))
               {
                  this.angleUnit = AngleUnit.Radians;
               }
               else if (value.Equals("Degrees", StringComparison.InvariantCultureIgnoreCase))
               {
                  this.angleUnit = AngleUnit.Degrees;
               }
            }
         }
      }

      /// <summary>
      /// XML-only name mapping for the time unit; empty or unrecognized text keeps the current
      /// unit.
      /// </summary>
      private string TimeUnitName
      {
         get
         {
            return this.timeUnit.ToString();
         }
         set
         {
            if (!string.IsNullOrEmpty(value))
            {
               if (value.Equals("Microseconds", StringComparison.InvariantCultureIgnoreCase))
               {
                  this.timeUnit = TimeUnit.Microseconds;
               }
               else if (value.Equals("Seconds", StringComparison.InvariantCultureIgnoreCase))
               {
                  this.timeUnit = TimeUnit.Seconds;
               }
            }
         }
      }

      #endregion

      /// <summary>
      /// A new recipe starts at version 1.20 with a jump-and-drill pattern, no passes, millimeters,
      /// radians and microseconds. IsDirty starts false.
      /// </summary>
      public DrillingRecipe()
      {
         currentVersion = VersionOnePointTwo;
         passRecipeList = new List<DrillPassRecipe>();
         LoadDefaults();
      }

      public void SetDirtyFlag(bool dirty)
      {
         this.IsDirty = dirty;
      }

      /// <summary>
      /// Matches by reference identity, so an equal but distinct object is not removed. IsDirty is
      /// set only when the exact instance was found.
      /// </summary>
      public void RemovePassRecipe(DrillPassRecipe passRecipe)
      {
         DrillPassRecipe passRecipe1 = passRecipeList.FirstOrDefault(e => (object)e == (object)passRecipe);

         if (passRecipe1 != null)
         {
            passRecipeList.Remove(passRecipe);
            IsDirty = true;
         }
      }

      /// <summary>
      /// Null is ignored. The same instance can be added more than once.
      /// </summary>
      public void AddPassRecipe(DrillPassRecipe passRecipe)
      {
         if (passRecipe != null)
         {
            passRecipeList.Add(passRecipe);
            IsDirty = true;
         }
      }

      /// <summary>
      /// Marks the recipe dirty even when the list was already empty.
      /// </summary>
      public void ClearPassRecipeList()
      {
         passRecipeList.Clear();
         IsDirty = true;
      }

      /// <summary>
      /// The factor runs from the current unit to the new one and is applied before the unit is
      /// reassigned. For example, millimeters to inches gives 0.03937008, so a circle MaxRadius of
      /// 2.54 becomes 0.1. Below version 1.10 only the label changes.
      /// </summary>
      public void SetDistanceUnit(DistanceUnit distanceUnit)
      {
         if (currentVersion >= VersionOnePointOne)
         {
            var scaleFactor = ConvertToUnits(this.DistanceUnit, distanceUnit, 1);
            ConvertDistanceUnits(this, scaleFactor);
         }
         this.DistanceUnit = distanceUnit;
      }

      /// <summary>
      /// Radians to degrees uses 57.29578, so a spiral Angle of 0.5 becomes about 28.65. Below
      /// version 1.10 only the label changes.
      /// </summary>
      public void SetAngleUnit(AngleUnit angleUnit)
      {
         if (currentVersion >= VersionOnePointOne)
         {
            var scaleFactor = ConvertToUnits(this.AngleUnit, angleUnit, 1);
            ConvertAngleUnits(this, scaleFactor);
         }
         this.AngleUnit = angleUnit;
      }

      /// <summary>
      /// Seconds to microseconds uses 1,000,000, so a PipelineDelay of 0.002 becomes 2000. Below
      /// version 1.10 only the label changes.
      /// </summary>
      public void SetTimeUnit(TimeUnit timeUnit)
      {
         if (currentVersion >= VersionOnePointOne)
         {
            var scaleFactor = ConvertToUnits(this.TimeUnit, timeUnit, 1);
            ConvertTimeUnits(this, scaleFactor);
         }
         this.TimeUnit = timeUnit;
      }

      /// <summary>
      /// Clears the passes and resets the pattern and all three units. The name, version and
      /// IsDirty are left as they were.
      /// </summary>
      private void LoadDefaults()
      {
         passRecipeList.Clear();
         DrillPattern = new JumpAndDrillPattern();

         //Initialize units with default values
         this.distanceUnit = DistanceUnit.Millimeters;
         this.angleUnit = AngleUnit.Radians;
         this.timeUnit = TimeUnit.Microseconds;
      }

      /// <summary>
      /// The Type attribute picks the pattern class; "JumpAndFire" is read as JumpAndDrill. An
      /// unknown type leaves DrillPattern and patternType untouched and returns false, which makes
      /// the loader skip PassRecipes. A missing Type attribute throws NullReferenceException, which
      /// LoadDrillRecipe catches.
      /// </summary>
      private bool DeserializePattern(XmlNode node, ref DrillPatternType patternType)
      {
         bool isPatternFound = false;

         // Retrieve the drill pattern type
         string strType = node.Attributes["Type"].Value;
         switch (strType)
         {
            case "JumpAndFire":   //old name of jump and drill. for backward compatibility
            case "JumpAndDrill":
               DrillPattern = new JumpAndDrillPattern();
               patternType = DrillPatternType.JumpAndDrill;
               isPatternFound = true;
               break;
            case "PointAndShoot":
               DrillPattern = new PointAndShootDrillPattern();
               patternType = DrillPatternType.PointAndShoot;
               isPatternFound = true;
               break;
            case "Circle":
               DrillPattern = new CircleDrillPattern();
               patternType = DrillPatternType.Circle;
               isPatternFound = true;
               break;
            case "Spiral":
               DrillPattern = new SpiralDrillPattern();
               patternType = DrillPatternType.Spiral;
               isPatternFound = true;
               break;
         }

         if (isPatternFound)
         {
            DrillPattern.XmlDeserialize(node);
         }

         return isPatternFound;
      }

      /// <summary>
      /// Always appends a Pattern element to the root. If the pattern type is none of the four
      /// known ones, the element stays empty and has no Type attribute.
      /// </summary>
      private void SerializeDrillPattern(XmlDocument xmlDoc)
      {
         XmlElement newElement = xmlDoc.CreateElement("Pattern");
         xmlDoc.DocumentElement.AppendChild(newElement);

         string strType = String.Empty;
         switch (DrillPattern.DrillingType)
         {
            case DrillPatternType.JumpAndDrill:
               strType = "JumpAndDrill";
               break;
            case DrillPatternType.PointAndShoot:
               strType = "PointAndShoot";
               break;
            case DrillPatternType.Circle:
               strType = "Circle";
               break;
            case DrillPatternType.Spiral:
               strType = "Spiral";
               break;
         }

         if (!String.IsNullOrEmpty(strType))
         {
            newElement.SetAttribute("Type", strType);
            DrillPattern.XmlSerialize(xmlDoc, newElement);

         }
      }

      /// <summary>
      /// Every element child becomes one pass of the class matching the pattern type, whatever the
      /// child is named. Comment and whitespace nodes are skipped. The file version is passed on so
      /// each pass can read older layouts.
      /// </summary>
      private void DeserializePassRecipes(XmlNode node, DrillPatternType patternType, float deserializeVersion)
      {
         for (int nodeIndex = 0; nodeIndex < node.ChildNodes.Count; nodeIndex++)
         {
            XmlNode childNode = node.ChildNodes[nodeIndex];
            if (childNode.NodeType == XmlNodeType.Element)
            {
               DrillPassRecipe passRecipe = CreateValidPassRecipe(patternType);
               if (passRecipe != null)
               {
                  passRecipe.XmlDeserialize(childNode, deserializeVersion);
                  passRecipeList.Add(passRecipe);
               }
            }
         }
      }

      /// <summary>
      /// Returns null for a pattern type outside the four handled cases, and the caller then drops
      /// that child.
      /// </summary>
      private static DrillPassRecipe CreateValidPassRecipe(DrillPatternType patternType)
      {
         DrillPassRecipe passRecipe = null;

         switch (patternType)
         {
            case DrillPatternType.JumpAndDrill:
               passRecipe = new JumpAndDrillPassRecipe();
               break;
            case DrillPatternType.PointAndShoot:
               passRecipe = new PointAndShootPassRecipe();
               break;
            case DrillPatternType.Circle:
               passRecipe = new CirclePassRecipe();
               break;
            case DrillPatternType.Spiral:
               passRecipe = new SpiralPassRecipe();
               break;
         }

         return passRecipe;
      }

      /// <summary>
      /// Appends to the document root, so the root element must exist first, as SaveRecipe
      /// arranges.
      /// </summary>
      private static void AddXmlNode(XmlDocument xmlDoc, string nodeName, string nodeValue)
      {
         XmlNode newNode = xmlDoc.CreateElement(nodeName);
         newNode.InnerText = nodeValue;
         xmlDoc.DocumentElement.AppendChild(newNode);
      }

      /// <summary>
      /// Each pass is written as a PassRecipe child in list order, and loading restores that same
      /// order.
      /// </summary>
      private void SerializePassRecipes(XmlDocument xmlDoc)
      {
         XmlElement passRecipesElement = xmlDoc.CreateElement("PassRecipes");
         xmlDoc.DocumentElement.AppendChild(passRecipesElement);

         foreach (DrillPassRecipe passRecipe in PassRecipeList)
         {
            XmlElement newElement = xmlDoc.CreateElement("PassRecipe");
            passRecipesElement.AppendChild(newElement);
            passRecipe.XmlSerialize(xmlDoc, newElement);
         }
      }
      /// <summary>
      /// Writes the root, then Name, the three unit names, Pattern and PassRecipes. Pattern must
      /// come before PassRecipes, because the loader needs the pattern type when it reaches the
      /// passes. The version is formatted as "1.20" using the invariant culture.
      /// </summary>
      private void SaveRecipe(XmlDocument xmlDoc)
      {
         //Create the root element
         XmlElement newElement = xmlDoc.CreateElement("DrillRecipe");
         newElement.SetAttribute("Version", LatestVersion.ToString("f2", CultureInfo.InvariantCulture));
         xmlDoc.AppendChild(newElement);

         AddXmlNode(xmlDoc, "Name", DrillingName);

         AddXmlNode(xmlDoc, "DistanceUnitName", DistanceUnitName);
         AddXmlNode(xmlDoc, "AngleUnitName", AngleUnitName);
         AddXmlNode(xmlDoc, "TimeUnitName", TimeUnitName);

         SerializeDrillPattern(xmlDoc);
         SerializePassRecipes(xmlDoc);
      }

      /// <summary>
      /// Stops at the first dirty flag it finds. Pulse lists are inspected only for JumpAndDrill
      /// and PointAndShoot passes; other pass kinds are judged by their own flag alone.
      /// </summary>
      private bool IsNeedToSave()
      {
         bool needToSave = this.IsDirty || this.DrillPattern.IsDirty;
         if (!needToSave)
         {
            foreach (DrillPassRecipe passRecipe in PassRecipeList)
            {
               needToSave |= passRecipe.IsDirty;
               if (!needToSave)
               {
                  JumpAndDrillPassRecipe jumpAndDrillPassRecipe = passRecipe as JumpAndDrillPassRecipe;
                  PointAndShootPassRecipe pointNShootPassRecipe = passRecipe as PointAndShootPassRecipe;
                  if (jumpAndDrillPassRecipe != null)
                  {
                     foreach (var laserPulseProperty in jumpAndDrillPassRecipe.PulseRecipeList)
                     {
                        needToSave |= laserPulseProperty.IsDirty;
                     }

                     if (needToSave)
                     {
                        break;
                     }
                  }

                  if (pointNShootPassRecipe != null)
                  {
                     foreach (var laserPulseProperty in pointNShootPassRecipe.PulseRecipeList)
                     {
                        needToSave |= laserPulseProperty.IsDirty;
                     }

                     if (needToSave)
                     {
                        break;
                     }
                  }
               }

               if (needToSave)
               {
                  break;
               }
            }
         }

         return needToSave;
      }

      /// <summary>
      /// Builds a default instance and then overwrites it from this one, so the clone gets
      /// separately cloned pattern and pass objects.
      /// </summary>
      public DrillingRecipe Clone()
      {
         DrillingRecipe cloneObj = new DrillingRecipe();
         cloneObj.Copy(this);
         cloneObj.IsDirty = false;
         return cloneObj;
      }

      /// <summary>
      /// If the source has no pattern, this recipe keeps its own. Units and version are copied
      /// directly without rescaling, and the result is marked clean.
      /// </summary>
      public void Copy(DrillingRecipe sourceDrillRecipe)
      {
         DrillingName = sourceDrillRecipe.DrillingName;

         if (sourceDrillRecipe.DrillPattern != null)
         {
            DrillPattern = sourceDrillRecipe.DrillPattern.Clone();
         }

         passRecipeList.Clear();
         foreach (DrillPassRecipe passRecipe in sourceDrillRecipe.PassRecipeList)
         {
            passRecipeList.Add(passRecipe.Clone());
         }

         this.DistanceUnit = sourceDrillRecipe.DistanceUnit;
         this.AngleUnit = sourceDrillRecipe.AngleUnit;
         this.TimeUnit = sourceDrillRecipe.TimeUnit;

         this.currentVersion = sourceDrillRecipe.currentVersion;

         IsDirty = false;
      }

      /// <summary>
      /// One inch is 25.4 mm, and 0.03937008 is its inverse. The same unit or an unlisted pair
      /// gives a factor of 1. Callers pass 1, so the return value is the factor itself.
      /// </summary>
      private static float ConvertToUnits(DistanceUnit sourceUnit, DistanceUnit destinationUnit, float valueToConvert)
      {
         float scaleFactor = 1;

         if (sourceUnit != destinationUnit)
         {
            //millimeters to inches
            if (destinationUnit == DistanceUnit.Inches && sourceUnit == DistanceUnit.Millimeters)
            {
               scaleFactor = 0.03937008f;
            }
            else if (destinationUnit == DistanceUnit.Millimeters && sourceUnit == DistanceUnit.Inches)
            {
               scaleFactor = 25.4f;
            }
         }

         return valueToConvert * scaleFactor;
      }

      /// <summary>
      /// The factors are pi/180 for degrees to radians and 180/pi for radians to degrees. Any other
      /// pair returns the input unchanged.
      /// </summary>
      private static float ConvertToUnits(AngleUnit sourceUnit, AngleUnit destinationUnit, float valueToConvert)
      {
         float scaleFactor = 1;

         if (sourceUnit != destinationUnit)
         {
            //Degrees to Radians
            if (destinationUnit == AngleUnit.Radians && sourceUnit == AngleUnit.Degrees)
            {
               scaleFactor = 0.017453292f;
            }
            else if (destinationUnit == AngleUnit.Degrees && sourceUnit == AngleUnit.Radians)
            {
               scaleFactor = 57.29578f;
            }
         }

         return valueToConvert * scaleFactor;
      }

      /// <summary>
      /// Seconds and microseconds differ by 1,000,000. Any other pair returns the input unchanged.
      /// </summary>
      private static float ConvertToUnits(TimeUnit sourceUnit, TimeUnit destinationUnit, float valueToConvert)
      {
         float scaleFactor = 1;

         if (sourceUnit != destinationUnit)
         {
            //Seconds to MicroSeconds
            if (destinationUnit == TimeUnit.Microseconds && sourceUnit == TimeUnit.Seconds)
            {
               scaleFactor = 1000000.0f;
            }
            else if (destinationUnit == TimeUnit.Seconds && sourceUnit == TimeUnit.Microseconds)
            {
               scaleFactor = 0.000001f;
            }
         }

         return valueToConvert * scaleFactor;
      }

      #region Data Converters

      /// <summary>
      /// Only Circle and Spiral patterns carry lengths to scale here. JumpAndDrill passes fall
      /// outside the switch and stay as they are. Passes that use shape laser properties are
      /// skipped, so only their own LaserProperties get scaled.
      /// </summary>
      private static void ConvertDistanceUnits(DrillingRecipe drillingRecipe, float scaleFactor)
      {
         switch (drillingRecipe.DrillPattern.DrillingType)
         {
            case DrillPatternType.Circle:
               var circlePattern = (CircleDrillPattern)drillingRecipe.DrillPattern;

               circlePattern.MaxRadius = circlePattern.MaxRadius * scaleFactor;
               circlePattern.MinRadius = circlePattern.MinRadius * scaleFactor;
               circlePattern.DeltaRadius = circlePattern.DeltaRadius * scaleFactor;
               break;
            case DrillPatternType.Spiral:
               var spiralPattern = (SpiralDrillPattern)drillingRecipe.DrillPattern;

               spiralPattern.InnerRadius = spiralPattern.InnerRadius * scaleFactor;
               spiralPattern.OuterRadius = spiralPattern.OuterRadius * scaleFactor;
               spiralPattern.Pitch = spiralPattern.Pitch * scaleFactor;
               break;
         }

         foreach (var passRecipe in drillingRecipe.passRecipeList)
         {
            switch (passRecipe.PassRecipeType)
            {
               case DrillPassRecipeType.PointAndShoot:
                  {
                     var pointAndShootPassRecipe = (PointAndShootPassRecipe)passRecipe;
                     if (!pointAndShootPassRecipe.UseShapeLaserProperties)
                     {
                        ConvertDistanceUnits(pointAndShootPassRecipe.LaserProperties, scaleFactor);
                     }
                  }
                  break;
               case DrillPassRecipeType.Circle:
                  {
                     var circlePassRecipeInner = (CirclePassRecipe)passRecipe;
                     if (!circlePassRecipeInner.UseShapeLaserProperties)
                     {
                        ConvertDistanceUnits(circlePassRecipeInner.LaserProperties, scaleFactor);
                     }
                  }
                  break;
               case DrillPassRecipeType.Spiral:
                  {
                     var spiralPassRecipe = (SpiralPassRecipe)passRecipe;
                     if (!spiralPassRecipe.UseShapeLaserProperties)
                     {
                        ConvertDistanceUnits(spiralPassRecipe.LaserProperties, scaleFactor);
                     }
                  }
                  break;
            }
         }
      }

      /// <summary>
      /// Among patterns, only the Spiral Angle is rescaled. Pass-level laser properties follow the
      /// same skip rule as for distance.
      /// </summary>
      private static void ConvertAngleUnits(DrillingRecipe drillingRecipe, float scaleFactor)
      {
         switch (drillingRecipe.DrillPattern.DrillingType)
         {
            case DrillPatternType.Spiral:
               var spiralPattern = (SpiralDrillPattern)drillingRecipe.DrillPattern;
               spiralPattern.Angle *= scaleFactor;
               break;
         }

         foreach (var passRecipe in drillingRecipe.passRecipeList)
         {
            switch (passRecipe.PassRecipeType)
            {
               case DrillPassRecipeType.PointAndShoot:
                  {
                     var pointAndShootPassRecipe = (PointAndShootPassRecipe)passRecipe;
                     if (!pointAndShootPassRecipe.UseShapeLaserProperties)
                     {
                        ConvertAngleUnits(pointAndShootPassRecipe.LaserProperties, scaleFactor);
                     }
                  }
                  break;
               case DrillPassRecipeType.Circle:
                  {
                     var circlePassRecipeInner = (CirclePassRecipe)passRecipe;
                     if (!circlePassRecipeInner.UseShapeLaserProperties)
                     {
                        ConvertAngleUnits(circlePassRecipeInner.LaserProperties, scaleFactor);
                     }
                  }
                  break;
               case DrillPassRecipeType.Spiral:
                  {
                     var spiralPassRecipe = (SpiralPassRecipe)passRecipe;
                     if (!spiralPassRecipe.UseShapeLaserProperties)
                     {
                        ConvertAngleUnits(spiralPassRecipe.LaserProperties, scaleFactor);
                     }
                  }
                  break;
            }
         }
      }

      /// <summary>
      /// No pattern field is time-based here, so only pass-level laser delays are converted.
      /// </summary>
      private static void ConvertTimeUnits(DrillingRecipe drillingRecipe, float scaleFactor)
      {
         foreach (var passRecipe in drillingRecipe.passRecipeList)
         {
            switch (passRecipe.PassRecipeType)
            {
               case DrillPassRecipeType.PointAndShoot:
                  {
                     var pointAndShootPassRecipe = (PointAndShootPassRecipe)passRecipe;
                     if (!pointAndShootPassRecipe.UseShapeLaserProperties)
                     {
                        ConvertTimeUnits(pointAndShootPassRecipe.LaserProperties, scaleFactor);
                     }
                  }
                  break;
               case DrillPassRecipeType.Circle:
                  {
                     var circlePassRecipeInner = (CirclePassRecipe)passRecipe;
                     if (!circlePassRecipeInner.UseShapeLaserProperties)
                     {
                        ConvertTimeUnits(circlePassRecipeInner.LaserProperties, scaleFactor);
                     }
                  }
                  break;
               case DrillPassRecipeType.Spiral:
                  {
                     var spiralPassRecipe = (SpiralPassRecipe)passRecipe;
                     if (!spiralPassRecipe.UseShapeLaserProperties)
                     {
                        ConvertTimeUnits(spiralPassRecipe.LaserProperties, scaleFactor);
                     }
                  }
                  break;
            }
         }
      }

      /// <summary>
      /// Speeds are scaled by the length factor alone because the time unit is not changing. For
      /// example, 500 mm/s becomes about 19.685 in/s.
      /// </summary>
      private static void ConvertDistanceUnits(LaserProperties laserProperties, float scaleFactor)
      {
         laserProperties.JumpSpeed *= scaleFactor;
         laserProperties.MarkingSpeed *= scaleFactor;
         laserProperties.WobbleThickness *= scaleFactor;
         laserProperties.MaxRadialError *= scaleFactor;
      }

      /// <summary>
      /// BreakAngle is the only angle stored on laser properties.
      /// </summary>
      private static void ConvertAngleUnits(LaserProperties laserProperties, float scaleFactor)
      {
         laserProperties.BreakAngle *= scaleFactor;
      }

      private static void ConvertTimeUnits(LaserProperties laserProperties, float scaleFactor)
      {
         // Delays are integers, so the cast drops the fraction. Going from microseconds to seconds
         // (factor 0.000001) turns any delay under 1,000,000 us into 0. Switching back then
         // multiplies 0, so the original value is lost. PipelineDelay is a float and keeps its
         // fractional part.
         laserProperties.JumpDelay = (int)(laserProperties.JumpDelay * scaleFactor);
         laserProperties.LaserOnDelay = (int)(laserProperties.LaserOnDelay * scaleFactor);
         laserProperties.LaserOffDelay = (int)(laserProperties.LaserOffDelay * scaleFactor);
         laserProperties.MarkDelay = (int)(laserProperties.MarkDelay * scaleFactor);
         laserProperties.PolyDelay = (int)(laserProperties.PolyDelay * scaleFactor);
         laserProperties.PipelineDelay = laserProperties.PipelineDelay * scaleFactor;
      }
      #endregion

      #region Binary Serialization

      /// <summary>
      /// Reads fields in exactly the order Serialize writes them: name, pattern flag with type and
      /// data, pass flag with count and per-item flag, type and data, then the units. The three
      /// unit fields are read only when the version is 35.02 or higher; otherwise the current units
      /// stay. The recipe ends up clean.
      /// </summary>
      public virtual void Deserialize(BinaryReader reader, float deserializeVersion)
      {
         DrillingName = SerializeHelper.DeserializeStringAsBytes(reader);

         var deserializeExistance = reader.ReadBoolean();
         if (deserializeExistance == true)
         {
            //this is needed to set type
            DrillPatternType patternType = (DrillPatternType)reader.ReadInt32();
            // Cleared first so that an unrecognized type leaves no pattern, and nothing further is
            // read for it.
            drillPattern = null;

            if (patternType == DrillPatternType.JumpAndDrill)
            {
               drillPattern = new JumpAndDrillPattern();
            }
            else if (patternType == DrillPatternType.PointAndShoot)
            {
               drillPattern = new PointAndShootDrillPattern();
            }
            else if (patternType == DrillPatternType.Circle)
            {
               drillPattern = new CircleDrillPattern();
            }
            else if (patternType == DrillPatternType.Spiral)
            {
               drillPattern = new SpiralDrillPattern();
            }

            if (drillPattern != null)
            {
               drillPattern.Deserialize(reader, deserializeVersion);
            }
         }

         // The list is replaced even when the stream says no list follows, so that case ends with
         // an empty list.
         passRecipeList.Clear();
         deserializeExistance = reader.ReadBoolean();
         if (deserializeExistance == true)
         {
            int numofObjects = reader.ReadInt32();

            for (int i = 0; i < numofObjects; i++)
            {
               deserializeExistance = reader.ReadBoolean();
               if (deserializeExistance == true)
               {
                  DrillPassRecipeType passType = (DrillPassRecipeType)reader.ReadInt32();

                  DrillPassRecipe passRecipe = null;

                  if (passType == DrillPassRecipeType.JumpAndDrill)
                  {
                     passRecipe = new JumpAndDrillPassRecipe();
                  }
                  else if (passType == DrillPassRecipeType.PointAndShoot)
                  {
                     passRecipe = new PointAndShootPassRecipe();
                  }
                  else if (passType == DrillPassRecipeType.Circle)
                  {
                     passRecipe = new CirclePassRecipe();
                  }
                  else if (passType == DrillPassRecipeType.Spiral)
                  {
                     passRecipe = new SpiralPassRecipe();
                  }

                  // An unrecognized pass type is kept as a null entry, and Serialize later writes
                  // that entry back as a false flag.
                  if (passRecipe == null)
                  {
                     passRecipeList.Add(null);
                  }
                  else
                  {
                     passRecipe.Deserialize(reader, deserializeVersion);
                     passRecipeList.Add(passRecipe);
                  }
               }
            }
         }

         if (deserializeVersion >= 35.02f)
         {
            distanceUnit = (DistanceUnit)reader.ReadInt32();
            angleUnit = (AngleUnit)reader.ReadInt32();
            timeUnit = (TimeUnit)reader.ReadInt32();
         }

         IsDirty = false;
      }

      /// <summary>
      /// Each pattern and pass is written as a presence flag, then its type as an int, then its own
      /// data. The three units are always appended as ints, whatever serializeVersion is.
      /// </summary>
      public virtual void Serialize(BinaryWriter writer, float serializeVersion)
      {
         SerializeHelper.SerializeStringAsBytes(writer, DrillingName);

         if (drillPattern == null)
         {
            writer.Write(false);
         }
         else
         {
            writer.Write(true);
            writer.Write((int)drillPattern.DrillingType);
            drillPattern.Serialize(writer, serializeVersion);
         }

         if (passRecipeList == null)
         {
            writer.Write(false);
         }
         else
         {
            writer.Write(true);
            writer.Write(passRecipeList.Count);
            foreach (DrillPassRecipe passRecipe in passRecipeList)
            {
               if (passRecipe == null)
               {
                  writer.Write(false);
               }
               else
               {
                  writer.Write(true);
                  writer.Write((int)passRecipe.PassRecipeType);
                  passRecipe.Serialize(writer, serializeVersion);
               }
            }
         }

         writer.Write((int)DistanceUnit);
         writer.Write((int)AngleUnit);
         writer.Write((int)TimeUnit);
      }

      #endregion

      #region XML Serialization

      /// <summary>
      /// The pass list is cleared even if the file does not exist. In that case nothing else
      /// changes and IsDirty keeps its value. The listed exceptions reset the recipe through
      /// LoadDefaults; any other exception propagates.
      /// </summary>
      public void LoadDrillRecipe(string filePath)
      {
         this.passRecipeList.Clear();

         try
         {
            if (System.IO.File.Exists(filePath))
            {
               var xmlDoc = new XmlDocument();
               var stringToLoad = System.IO.File.ReadAllText(filePath);
               xmlDoc.LoadXml(stringToLoad);

               var patternType = DrillPatternType.JumpAndDrill;
               var isPatternFound = false;

               // A root with no children skips all reading, including the version, but the recipe
               // is still marked clean afterwards.
               if (xmlDoc.DocumentElement.ChildNodes.Count > 0)
               {
                  XmlAttribute xmlAttribute = xmlDoc.DocumentElement.Attributes["Version"];

                  if (xmlAttribute != null)
                  {
                     // Set the version to the version that's found in the file
                     string versionInFile = xmlAttribute.Value;
                     float versionOfFile = currentVersion;
                     // Uses the invariant culture, so "1.10" parses the same on every locale. If
                     // parsing fails, currentVersion stays as it was.
                     if (float.TryParse(versionInFile, NumberStyles.Float, CultureInfo.InvariantCulture, out versionOfFile))
                     {
                        currentVersion = versionOfFile;
                     }
                  }

                  // Children are handled in document order, so a PassRecipes element that comes
                  // before Pattern is ignored.
                  for (int nodeIndex = 0; nodeIndex < xmlDoc.DocumentElement.ChildNodes.Count; nodeIndex++)
                  {
                     XmlNode curNode = xmlDoc.DocumentElement.ChildNodes[nodeIndex];
                     if (curNode.NodeType == XmlNodeType.Element)
                     {
                        switch (curNode.Name)
                        {
                           case "Name":
                              DrillingName = curNode.InnerText;
                              break;
                           case "Pattern":
                              isPatternFound = DeserializePattern(curNode, ref patternType);
                              break;
                           case "PassRecipes":
                              if (isPatternFound)
                              {
                                 // Hands the file's version to each pass, so older layouts are
                                 // read accordingly.
                                 DeserializePassRecipes(curNode, patternType, currentVersion);
                              }
                              break;
                           case "DistanceUnitName":
                              // Goes through the name setters, so unit labels are set without any
                              // rescaling of the values just read.
                              DistanceUnitName = (curNode.InnerText);
                              break;
                           case "AngleUnitName":
                              AngleUnitName = (curNode.InnerText);
                              break;
                           case "TimeUnitName":
                              TimeUnitName = (curNode.InnerText);
                              break;
                        }
                     }
                  }
               }

               IsDirty = false;
            }
         }
         catch (ArgumentException)
         {
            LoadDefaults();
         }
         catch (IOException)
         {
            LoadDefaults();
         }
         catch (UnauthorizedAccessException)
         {
            LoadDefaults();
         }
         catch (NotSupportedException)
         {
            LoadDefaults();
         }
         catch (System.Security.SecurityException)
         {
            LoadDefaults();
         }
         catch (XmlException)
         {
            LoadDefaults();
         }
         catch (NullReferenceException)
         {
            LoadDefaults();
         }
      }

      /// <summary>
      /// Returns an empty string on success or when nothing is dirty, and an error message on IO or
      /// access failure. Only the recipe's own flag is cleared; pattern, pass and pulse flags keep
      /// their values.
      /// </summary>
      public string SaveDrillRecipe(string recipeFilePath)
      {
         string saveRecipeError = string.Empty;

         if (IsNeedToSave())
         {
            try
            {
               XmlDocument recipeFileXml = new XmlDocument();

               // Serialize the drill recipe into XML file 
               SaveRecipe(recipeFileXml);

               // Overwrites any existing file rather than appending, and writes UTF-8.
               StreamWriter writer = new StreamWriter(recipeFilePath, false, System.Text.Encoding.UTF8);

               XmlWriterSettings settings = new XmlWriterSettings();
               settings.Indent = true;
               XmlWriter xmlWriter = XmlWriter.Create(writer, settings);
               recipeFileXml.WriteTo(xmlWriter);

               // Cleared once the document has been handed to the XML writer, before the writers
               // are closed.
               IsDirty = false;

               xmlWriter.Close();
               writer.Close();
            }
            catch (IOException)
            {
               saveRecipeError = "IO Exception occured";
            }
            catch (UnauthorizedAccessException)
            {
               saveRecipeError = "Recipe Could Not Be Saved";
            }
         }

         return saveRecipeError;
      }

      #endregion
   }
}
