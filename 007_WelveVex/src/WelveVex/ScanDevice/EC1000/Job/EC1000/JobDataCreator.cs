/*
 * Builds a JobData for the scan device from a list of ScanningImage objects. It fills the header,
 * compiles static shapes into binary or streamed vector images, and writes one Lua-style script
 * module that drives those images. Create is the single entry point: it assigns a fresh
 * scriptBuilder and then calls the helpers in a fixed order, so every helper that appends to
 * scriptBuilder depends on running inside Create. The id counters live on the instance and are
 * never reset, so ids keep rising across repeated Create calls. Before each image's shapes are
 * exploded into line segments, the segmentation tolerance is recomputed for that image's unit.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using WelveVex.ScanDevice.Base;
using WelveVex.ScanDevice.ScanInterface;
using WelveVex.ScanDevice.ScanInterface.Command;
using Lorderia.Hardware.ScanDevice.ScanInterface;
using Ixtador.Framework;
using Ixtador.Framework.Algorithms;
using Ixtador.Framework.Factory;
using Ixtador.Framework.Shapes;

namespace WelveVex.ScanDevice.EC1000.Job.EC1000
{
    /// <summary>
    /// Creates a <see cref="JobData"/> from data stored in a <see cref="ScanningImage"/>.
    /// </summary>
    internal class JobDataCreator
    {
        /// <summary>
        /// Holds the script text being assembled. Create replaces it with a new builder on each
        /// call. Every instance helper that writes script (the Initialize, Append and scan-command
        /// helpers) appends here, so those helpers depend on Create having assigned it first.
        /// </summary>
        private StringBuilder scriptBuilder;

        /// <summary>
        /// Counter behind GetId. Vector images, raster images and dynamic raster images all draw
        /// from it, so their ids are unique among each other within one instance. For example, a
        /// vector image, then a raster image, then another vector image receive 0, 1 and 2.
        /// </summary>
        private int id;

        /// <summary>
        /// Separate counter for StreamedVectorImage ids. It advances only when an export produced
        /// data. A streamed image that falls under the size threshold is discarded after taking its
        /// id, so the ids stored in the streamedImages dictionary may have gaps.
        /// </summary>
        private int streamedImageID;

        /// <summary>
        /// Name under which Create attaches the generated script to the job as its script module.
        /// </summary>
        public const string ScriptModuleName = "ScriptModuleD09BDCE545FDCB62DF7";

        /// <summary>
        /// Copied unchanged into the job header by Create.
        /// </summary>
        private PreviewInfo previewInfo;

        /// <summary>
        /// Unit of the job as a whole. It is stored in the header and selects the units argument of
        /// every laser profile, while each image may still switch units inside its own scanimage
        /// branch.
        /// </summary>
        private DistanceUnit distanceUnitType;

        /// <summary>
        /// Segmentation tolerance passed to the shape exploder when a curve carries no positive
        /// MaximumSegmentationError of its own. Create resets it for each image, so its value
        /// follows the unit of the image currently being processed and, after Create, holds the
        /// last image's value.
        /// </summary>
        private float minimumSegmentSize;

        private int GetId()
        {
            // Post-increment: returns the current value and then advances it, so the first id
            // handed out by a new instance is 0.
            return id++;
        }

        private int GetStreamedImageID()
        {
            // Post-increment like GetId, but on the streamed-image counter, so streamed ids also
            // start at 0 and are numbered independently of vector ids.
            return streamedImageID++;
        }

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="distanceUnitType"></param>
        /// <param name="previewInfo"></param>
        public JobDataCreator(DistanceUnit distanceUnitType, PreviewInfo previewInfo)
        {
            this.distanceUnitType = distanceUnitType;
            this.previewInfo = previewInfo;
            // The base tolerance is 0.001 in inch units. For millimeters it is multiplied by 25.4
            // to cover the same physical length, giving 0.0254. Any other unit keeps 0.001
            // unchanged.
            minimumSegmentSize = 1.0f * 0.001f;
            if (distanceUnitType == DistanceUnit.Millimeters)
            {
                minimumSegmentSize *= 25.4f;
            }
        }

        /// <summary>
        /// Repeats the constructor's tolerance rule for the unit passed in, which is an image's
        /// unit rather than the job's. Create calls it for each image right before that image's
        /// shapes are exploded. Example: in a millimeter job, an inch image sets the value back to
        /// 0.001 for the duration of that image.
        /// </summary>
        private void ModifyMinimumDistanceUnitAccordingToImageUnit(DistanceUnit distanceUnitType)
        {
            minimumSegmentSize = 1.0f * 0.001f;
            if (distanceUnitType == DistanceUnit.Millimeters)
            {
                minimumSegmentSize *= 25.4f;
            }
        }

        /// <summary>
        /// Maps the job unit to the script's Units enum text used as the laser.createprofile
        /// argument. Inches and millimeters get their own names, and any other unit falls through
        /// to Units.Bits. Only the job unit is consulted here, never an image unit.
        /// </summary>
        private string GetUnitTypeEnumString()
        {
            string unitTypeEnumString;
            if (distanceUnitType == DistanceUnit.Inches)
            {
                unitTypeEnumString = "Units.Inches";
            }

            else if (distanceUnitType == DistanceUnit.Millimeters)
            {
                unitTypeEnumString = "Units.Millimeters";
            }

            else
            {
                unitTypeEnumString = "Units.Bits";
            }

            return unitTypeEnumString;
        }

        /// <summary>
        /// Initializes the job
        /// </summary>
        /// <returns></returns>
        public JobData Create(
            IList<ScanningImage> scanningImages,
            IEnumerable<ScanningScriptChunk> scripts, 
            DocumentTransformMatrix transformMatrix,
            ScanningCompletionState afterCompletion,
            ScanningStartingState beforeStart, 
            IEnumerable<EmbeddedFont> embeddedFonts,
            Dictionary<int, StreamedVectorImage> streamedImages, 
            IEnumerable<LaserVariable> laserVariables,
            int loopCount,
            string userName,
            string scanDocumentName, 
            bool isSaveAndUseSerailizationState,
            float serailizationStateSaveDataExpirationTime)
        {
            // Header fields are copied straight from the arguments and constructor state. The
            // scanning content built below goes into the job's vector, raster and dynamic raster
            // lists, its font table and its script module.
            var jobData = new JobData();
            jobData.Header.DistanceUnitType = distanceUnitType;
            jobData.Header.PreviewInfo = previewInfo;
            jobData.Header.BeforeStart = beforeStart;
            jobData.Header.AfterCompletion = afterCompletion;
            jobData.Header.Iterations = loopCount;
            jobData.Header.UserName = userName;

            // A new builder per call discards any script text from an earlier Create on the same
            // instance, but the id counters are not reset alongside it.
            scriptBuilder = new StringBuilder();
            // Invariant culture keeps the decimal separator a period. Under a culture such as
            // German, 0.5 would print as 0,5 and split into two arguments of settransform. The
            // seven values are the four matrix elements in the order 00, 01, 10, 11, followed by
            // the X, Y and Z offsets.
            scriptBuilder.Append(
                string.Format(
                CultureInfo.InvariantCulture, 
                "settransform({0}, {1}, {2}, {3}, {4}, {5}, {6})\n", 
                transformMatrix.TransformElement00, 
                transformMatrix.TransformElement01,
                transformMatrix.TransformElement10, 
                transformMatrix.TransformElement11,
                transformMatrix.OffsetX,
                transformMatrix.OffsetY, 
                transformMatrix.OffsetZ));
            
            // After the image loop this holds the flag of the last image only, or false when the
            // list is empty. That single value is then written into the VariPolyDelayFlag of every
            // laser profile below.
            bool variPolyDelayEnabled = false;

            // Builds a script table that maps each image name to its index, so every name must be
            // usable as a table field identifier. Example: images named Top and Bottom give Images
            // = {Top=0,Bottom=1,}. The trailing comma is accepted in Lua table constructors.
            scriptBuilder.Append("Images = {");
            for (int i = 0; i < scanningImages.Count; ++i)
            {
                var scanningImage = scanningImages[i];
                scriptBuilder.Append(scanningImage.Name);
                scriptBuilder.Append("=");
                scriptBuilder.Append(i.ToString(CultureInfo.InvariantCulture));
                scriptBuilder.Append(",");
                variPolyDelayEnabled = scanningImage.VariablePolyDelayEnabled;
            }

            scriptBuilder.Append("}\n");

            // Each laser variable becomes a script profile object whose fields mirror the
            // LaserVariable properties. Vector images that name this variable take their laser
            // settings from it instead of from per-set values (see CreateVectorImage), and repeat
            // loops can read their bound from it through GetRepeatCountString.
            foreach (var laserVar in laserVariables)
            {
                string laserVarName = laserVar.Name;

                // Create the laser profile
                scriptBuilder.Append(String.Format(CultureInfo.InvariantCulture,
                    "{0}=laser.createprofile({1})\n", laserVarName, GetUnitTypeEnumString()));

                // Set the laser property
                scriptBuilder.Append(String.Format(CultureInfo.InvariantCulture,
                    "{0}.velocitycompensationmode=VelocityCompensation.{1}\n", laserVarName, laserVar.VelocityCompensationMode.ToString()));
                // Numeric fields go through String.Format with invariant culture, so fractional
                // speeds and delays print with a period. The compensation mode on the previous
                // line is written as the C# enum member name after VelocityCompensation.
                scriptBuilder.Append(String.Format(CultureInfo.InvariantCulture,
                    "{0}.velocitycompensationlimit={1}\n", laserVarName, laserVar.VelocityCompensationLimit));
                scriptBuilder.Append(String.Format(CultureInfo.InvariantCulture,
                    "{0}.velocitycompensationaggressiveness={1}\n", laserVarName, laserVar.VelocityCompensationAggressiveness));
                scriptBuilder.Append(String.Format(CultureInfo.InvariantCulture,
                    "{0}.MarkSpeed={1}\n", laserVarName, laserVar.MarkingSpeed));
                scriptBuilder.Append(String.Format(CultureInfo.InvariantCulture,
                    "{0}.JumpSpeed={1}\n", laserVarName, laserVar.JumpSpeed));
                scriptBuilder.Append(String.Format(CultureInfo.InvariantCulture,
                    "{0}.Power={1}\n", laserVarName, laserVar.MarkingPowerPercentage));
                scriptBuilder.Append(String.Format(CultureInfo.InvariantCulture,
                    "{0}.WobbleThickness={1}\n", laserVarName, laserVar.WobbleThickness));
                scriptBuilder.Append(String.Format(CultureInfo.InvariantCulture,
                    "{0}.MarkDelay={1}\n", laserVarName, laserVar.MarkDelay));
                scriptBuilder.Append(String.Format(CultureInfo.InvariantCulture,
                    "{0}.JumpDelay={1}\n", laserVarName, laserVar.JumpDelay));
                scriptBuilder.Append(String.Format(CultureInfo.InvariantCulture,
                    "{0}.LaserOnDelay={1}\n", laserVarName, laserVar.LaserOnDelay));
                scriptBuilder.Append(String.Format(CultureInfo.InvariantCulture,
                    "{0}.LaserOffDelay={1}\n", laserVarName, laserVar.LaserOffDelay));
                scriptBuilder.Append(String.Format(CultureInfo.InvariantCulture,
                    "{0}.PolyDelay={1}\n", laserVarName, laserVar.PolyDelay));
                scriptBuilder.Append(String.Format(CultureInfo.InvariantCulture,
                    "{0}.LaserPipelineDelay={1}\n", laserVarName, laserVar.PipelineDelay));
                scriptBuilder.Append(String.Format(CultureInfo.InvariantCulture,
                    "{0}.Frequency={1}\n", laserVarName, laserVar.ModulationFrequency));
                scriptBuilder.Append(String.Format(CultureInfo.InvariantCulture,
                    "{0}.Dutycycle1={1}\n", laserVarName, laserVar.ChannelOneDutyCycle));
                scriptBuilder.Append(String.Format(CultureInfo.InvariantCulture,
                    "{0}.Dutycycle2={1}\n", laserVarName, laserVar.ChannelTwoDutyCycle));
                // This flag comes from the image loop above, not from the laser variable, so every
                // profile receives the same value.
                scriptBuilder.Append(String.Format(CultureInfo.InvariantCulture,
                    "{0}.VariPolyDelayFlag={1}\n", laserVarName, ToString(variPolyDelayEnabled)));
                scriptBuilder.Append(String.Format(CultureInfo.InvariantCulture,
                    "{0}.wobbleoverlap={1}\n", laserVarName, laserVar.WobbleOverlapPercentage));
                scriptBuilder.Append(String.Format(CultureInfo.InvariantCulture,
                    "{0}.repeatcount={1}\n", laserVarName, laserVar.RepeatCount));
            }

            // Initialize all shapes specified to be dynamic
            InitializeDynamicShapes(scanningImages);

            // Replaces the job's font table with one loaded from the embedded fonts. This step
            // adds no script text.
            CreateFontTables(jobData, embeddedFonts);
            
            // Script function for scanning all images
            scriptBuilder.Append("function scanall()\n");
            // The dynamic shape variables written just before this point are top-level statements,
            // so they are assigned once when the module runs, ahead of any call to the functions
            // defined here. scanall then calls scanimage for every index in list order.
            for (int i = 0; i < scanningImages.Count; ++i)
            {                
                // Example with three images: scanimage(0), scanimage(1) and scanimage(2), each on
                // its own line.
                scriptBuilder.Append("scanimage(" + i + ")\n");
            }

            scriptBuilder.Append("end\n");

            // Script function for scanning a specific image
            scriptBuilder.Append("function scanimage(id)\n");
            // Pairs with the image.popstate() written after the if chain, so the units switch and
            // the image scans of the chosen image sit between the push and the pop.
            scriptBuilder.Append("image.pushstate()\n");

            for (int i = 0; i < scanningImages.Count; ++i)
            {
                var image = scanningImages[i];
                // The first image opens the chain with if, and every later image continues it with
                // elseif, giving one branch per index. Example for two images: if id==0 then, then
                // that image's body, elseif id==1 then, then the second body, and finally the else
                // error branch and end.
                if (i == 0)
                {
                    scriptBuilder.Append(
                        "if id==" + 
                        i.ToString(CultureInfo.InvariantCulture) + " then\n");
                }
                else
                {
                    scriptBuilder.Append(
                        "elseif id==" + 
                        i.ToString(CultureInfo.InvariantCulture) + " then\n");
                }

                // Only inches and millimeters emit a setunits line. An image with any other unit
                // writes no units line and runs under whatever units are active when scanimage is
                // called.
                if (image.DistanceUnitType == DistanceUnit.Inches)
                {
                    scriptBuilder.Append("setunits(units.inches)\n");
                }

                else if (image.DistanceUnitType == DistanceUnit.Millimeters)
                {
                    scriptBuilder.Append("setunits(units.millimeters)\n");
                }

                // Must run before AddScanningShapes. Curves of this image that lack their own
                // tolerance are exploded with the value set here.
                ModifyMinimumDistanceUnitAccordingToImageUnit(image.DistanceUnitType);

                // Appends the body of this image's branch. As a side effect it adds the image's
                // vector, raster and dynamic raster images to the job and its large streamed
                // exports to streamedImages.
                AddScanningShapes(image, jobData, streamedImages, laserVariables);
            }
           
            // The else branch with the error call and the closing end are written only when at
            // least one branch was opened. With an empty list no if is written, and scanimage just
            // pushes and pops state.
            if (scanningImages.Count > 0)
            {
                scriptBuilder.Append(
                    "else\n" + 
                    "error('Specified image could not be found.', 2)\n" +
                    "end\n");
            }

            scriptBuilder.Append("image.popstate()\n");
            scriptBuilder.Append("end\n");

            // User script chunks are added to the job separately from the generated module. The
            // module is attached last, under ScriptModuleName, holding the complete script text.
            jobData.AddScripts(scripts);

            jobData.ScriptModules = new ScanningScriptChunk(ScriptModuleName, scriptBuilder.ToString());

            return jobData;
        }

        /// <summary>
        /// Turns each command set of one image into script calls plus the image objects those calls
        /// reference. The checks run in a fixed order: dynamic text, dynamic barcode, dynamic arc
        /// text, raster, then dynamic raster. The first match handles the whole set and skips the
        /// rest, so a set holding both dynamic text and a barcode only gets text calls. In each of
        /// these cases the set's static shapes still go into one BinaryVectorImage, which is
        /// scanned alongside the dynamic part. Sets matching none of the checks become plain,
        /// possibly streamed, vector images.
        /// </summary>
        private void AddScanningShapes(
            ScanningImage scanningImage, 
            JobData jobData, 
            Dictionary<int, 
            StreamedVectorImage> streamedImages, 
            IEnumerable<LaserVariable> laserVariables)
        {
            foreach (var scanningShapes in scanningImage.ScanCommandSets)
            {
                if (ContainDynamicText(scanningShapes.ScanCommands))
                {
                    var vectorImage = CreateVectorImage(scanningImage, scanningShapes, scanningImage.VariablePolyDelayEnabled);
                    jobData.VectorImages.Add(vectorImage);
                    AddDynamicTextToScript(scanningShapes, scriptBuilder, vectorImage, laserVariables);
                    continue;
                }

                if (ContainDynamicBarcode(scanningShapes.ScanCommands))
                {
                    var vectorImage = CreateVectorImage(scanningImage, scanningShapes, scanningImage.VariablePolyDelayEnabled);
                    jobData.VectorImages.Add(vectorImage);
                    AddDynamicBarcodeToScript(scanningShapes, scriptBuilder, vectorImage, laserVariables);
                    continue;
                }

                if (ContainDynamicArcText(scanningShapes.ScanCommands))
                {
                    var vectorImage = CreateVectorImage(scanningImage, scanningShapes, scanningImage.VariablePolyDelayEnabled);
                    jobData.VectorImages.Add(vectorImage);
                    AddDynamicArcTextToScript(scanningShapes, scriptBuilder, vectorImage, laserVariables);
                    continue;
                }

                if (ContainRasterImage(scanningShapes.ScanCommands))
                {
                    var vectorImage = CreateVectorImage(scanningImage, scanningShapes, scanningImage.VariablePolyDelayEnabled);
                    jobData.VectorImages.Add(vectorImage);

                    CreateAndAddRasterImageToScript(scanningShapes, scriptBuilder, vectorImage, jobData, laserVariables);
                    continue;
                }

                if (ContainDynamicRasterImage(scanningShapes.ScanCommands))
                {
                    var vectorImage = CreateVectorImage(scanningImage, scanningShapes, scanningImage.VariablePolyDelayEnabled);
                    jobData.VectorImages.Add(vectorImage);

                    CreateAndAddDynamicRasterImageToScript(scanningShapes, scriptBuilder, vectorImage, jobData, laserVariables);
                    continue;
                }

                // Repeat branch. The scan call is wrapped in a single-line for loop whose bound is
                // either a number or a laser variable field, as produced by GetRepeatCountString.
                if (HasRepeatCountGreaterThanOne(scanningShapes, laserVariables))
                {
                    bool handledByStreamImage = false;
                    if (scanningImage.IsStreamed)
                    {
                        var streamImage = CreateStreamedVectorImage(scanningImage, scanningShapes, scanningImage.DistanceUnitType);
                        // Streaming is tried only for images flagged IsStreamed, and only an
                        // export larger than 32768 bytes is used; smaller or empty exports are
                        // discarded. streamedImages.Add throws if the id is already a key, so a
                        // dictionary passed into Create must not already hold ids this instance
                        // will issue.
                        if (streamImage != null && streamImage.StreamedData.Length > 32768)
                        {
                            //Switch To Stream Mode
                            streamedImages.Add(streamImage.Id, streamImage);
                            // Example with repeat count 3 and streamed id 5: for index=1,3 do
                            // IO.PreloadStreamingVectorImageAndExecute(5) end.
                            scriptBuilder.Append(String.Format(CultureInfo.InvariantCulture,
                                "for index=1,{0} do IO.PreloadStreamingVectorImageAndExecute({1}) end\n",
                                GetRepeatCountString(scanningShapes, laserVariables),
                                streamImage.Id));
                            handledByStreamImage = true;
                        }
                    }

                    // Reached for non-streamed images, null exports and exports at or under the
                    // size threshold alike. In all these cases the set becomes an ordinary vector
                    // image with the next shared id.
                    if (handledByStreamImage == false)
                    {
                        var vectorImage = CreateVectorImage(scanningImage, scanningShapes, scanningImage.VariablePolyDelayEnabled);
                        jobData.VectorImages.Add(vectorImage);
                        // Example with repeat count 3 and vector id 4: for index=1,3 do
                        // scanvectorimage(4) end.
                        scriptBuilder.Append(String.Format(CultureInfo.InvariantCulture,
                            "for index=1,{0} do scanvectorimage({1}) end\n",
                            GetRepeatCountString(scanningShapes, laserVariables),
                            vectorImage.Id));
                    }
                }

                else
                {
                    // Same streaming decision as the repeat branch above, but the call is written
                    // once, without a loop.
                    bool handledByStreamImage = false;
                    if (scanningImage.IsStreamed)
                    {
                        var streamImage = CreateStreamedVectorImage(scanningImage, scanningShapes, scanningImage.DistanceUnitType);
                        if (streamImage != null && streamImage.StreamedData.Length > 32768)
                        {
                            //Switch To Stream Mode
                            streamedImages.Add(streamImage.Id, streamImage);
                            scriptBuilder.Append(String.Format(CultureInfo.InvariantCulture,
                                "IO.PreloadStreamingVectorImageAndExecute({0})\n", streamImage.Id));
                            handledByStreamImage = true;
                        }
                    }

                    if (handledByStreamImage == false)
                    {
                        var vectorImage = CreateVectorImage(scanningImage, scanningShapes, scanningImage.VariablePolyDelayEnabled);
                        jobData.VectorImages.Add(vectorImage);
                        // Example: a vector image with id 7 produces the line scanvectorimage(7).
                        scriptBuilder.Append("scanvectorimage(");
                        scriptBuilder.Append(vectorImage.Id);
                        scriptBuilder.Append(")\n");
                    }
                }
            }
        }

        /// <summary>
        /// Decides whether a repeat loop is written. With no variable name, it compares the set's
        /// own RepeatCount, so 1, 0 or a negative count mean no loop. With a name that matches a
        /// laser variable (case-sensitive comparison), it returns true without looking at any
        /// count; the loop bound is then the variable's field, read when the script runs. A name
        /// with no match returns false.
        /// </summary>
        private static bool HasRepeatCountGreaterThanOne(
            ScanCommandSet scanCommandSet, 
            IEnumerable<LaserVariable> laserVariables)
        {
            if (string.IsNullOrEmpty(scanCommandSet.VariableName))
            {
                return scanCommandSet.RepeatCount > 1;
            }

            var laserVar = laserVariables.FirstOrDefault(e => e.Name == scanCommandSet.VariableName);
            if (laserVar != null)
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Produces the loop bound text that matches HasRepeatCountGreaterThanOne. It returns the
        /// literal count in invariant digits, such as 3, or, when the set names a known laser
        /// variable, a field reference such as Laser1.RepeatCount. An unmatched name yields -1.
        /// </summary>
        private static string GetRepeatCountString(
            ScanCommandSet scanCommandSet,
            IEnumerable<LaserVariable> laserVariables)
        {
            if (string.IsNullOrEmpty(scanCommandSet.VariableName))
            {
                return scanCommandSet.RepeatCount.ToString(CultureInfo.InvariantCulture);
            }

            var laserVar = laserVariables.FirstOrDefault(e => e.Name == scanCommandSet.VariableName);
            if (laserVar != null)
            {
                return laserVar.Name + ".RepeatCount";
            }

            return "-1";
        }

        /// <summary>
        /// Reads the non-public instance property MetaData of the image by reflection and expects a
        /// string dictionary. Its RequiredLicenses entry is split on commas; pieces that
        /// int.TryParse rejects are dropped, and repeated ids are removed. Example: "3, 5,x,3"
        /// yields 3 and 5, because the default integer parse accepts surrounding spaces. A missing
        /// key gives an empty sequence.
        /// </summary>
        private static IEnumerable<int> GetRequireLicensesIds(ScanningImage scanningImage)
        {
            Dictionary<string, string> metadata = scanningImage.GetType().GetProperty("MetaData", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).GetValue(scanningImage, null) as Dictionary<string, string>;
            List<int> simulationLicenseIds = new List<int>();

            if (metadata.ContainsKey("RequiredLicenses"))
            {
                foreach (string str in metadata["RequiredLicenses"].Split(','))
                {
                    int parsedLicenseId;
                    if (int.TryParse(str, out parsedLicenseId))
                    {
                        simulationLicenseIds.Add(parsedLicenseId);
                    }
                }
            }
            return simulationLicenseIds.Distinct();
        }

        /// <summary>
        /// Copies every license id of the scanning image into the vector image's required-license
        /// table. CreateVectorImage calls this once per vector image, so every vector image built
        /// from the same ScanningImage carries the same ids.
        /// </summary>
        private static void AddRequireLicensesTableData(BinaryVectorImage vectorImage, ScanningImage scanningImage)
        {
            foreach (var licenseKey in GetRequireLicensesIds(scanningImage))
            {
                vectorImage.AddRequiredLicenseKey(licenseKey);
            }
        }

        /// <summary>
        /// Exports one command set to SVI bytes in the given unit, passing the image's license ids
        /// and simulated skywriting flag. A null or empty export returns null before a streamed id
        /// is taken, so streamed ids are consumed only for exports that contain data.
        /// </summary>
        private StreamedVectorImage CreateStreamedVectorImage(ScanningImage scanningImage, ScanCommandSet scanCommandSet, DistanceUnit distanceUnit)
        {
            byte[] imageData = ScanningImageUtilities.ExportToSvi(scanCommandSet, distanceUnit,
                GetRequireLicensesIds(scanningImage), scanningImage.SimulatedSkyWritingEnabled);
            if (imageData == null || imageData.Length == 0)
            {
                return null;
            }

            return new StreamedVectorImage(GetStreamedImageID(), imageData);
        }

        /// <summary>
        /// Builds a BinaryVectorImage with the next shared id, then adds its license table, its
        /// laser settings and finally the static shapes of the set. Laser settings come from one of
        /// two sources: a named laser variable, in which case the per-set values are not read, or
        /// the set's own delay, speed, power, wobble and pulse fields. The caller adds the result
        /// to the job's vector images.
        /// </summary>
        private BinaryVectorImage CreateVectorImage(
            ScanningImage scanningImage, 
            ScanCommandSet scanningShapes, 
            bool variPolyDelayEnabled)
        {
            var vectorImage = new BinaryVectorImage(GetId());

            AddRequireLicensesTableData(vectorImage, scanningImage);
                      
            // With a variable name, only that name is stored on the image. The script's laser
            // profile of the same name, created in Create, supplies the settings.
            if (!string.IsNullOrEmpty(scanningShapes.VariableName))
            {
                vectorImage.SetLaserPropertyVariable(scanningShapes.VariableName);
            }

            else
            {
                vectorImage.SetPipelineDelay(scanningShapes.PipelineDelay);
                vectorImage.SetJumpDelay(scanningShapes.JumpDelay);
                vectorImage.SetJumpSpeed(scanningShapes.JumpSpeed);
                vectorImage.SetMarkDelay(scanningShapes.MarkDelay);
                vectorImage.SetLaserOffDelay(scanningShapes.LaserOffDelay);
                vectorImage.SetLaserOnDelay(scanningShapes.LaserOnDelay);
                vectorImage.SetPolyDelay(scanningShapes.PolyDelay);
                vectorImage.SetVariablePolyDelayEnabled(variPolyDelayEnabled);
                vectorImage.SetVelocityCompensation(scanningShapes.VelocityCompensationMode,
                    scanningShapes.VelocityCompensationLimit,
                    scanningShapes.VelocityCompensationAggressiveness);

                // A negative PulseWaveform skips this call, leaving the vector image's waveform
                // setting untouched.
                if (scanningShapes.PulseWaveform >= 0)
                {
                    vectorImage.SetPulseWaveform(scanningShapes.PulseWaveform);
                }

                vectorImage.SetPower(scanningShapes.MarkingPowerPercentage);
                vectorImage.SetMarkingSpeed(scanningShapes.MarkingSpeed);
                // Wobble is switched on only for a positive thickness. Zero or negative thickness
                // disables wobble, and the overlap value is not written.
                if (scanningShapes.WobbleThickness > 0)
                {
                    vectorImage.SetWobble(scanningShapes.WobbleThickness,
                        scanningShapes.WobbleOverlapPercentage);
                    vectorImage.EnableWobble(true);
                }

                else
                {
                    vectorImage.EnableWobble(false);
                }
                // Both pulse channels share the set's modulation frequency and differ only in
                // their duty cycle: channel 1 takes ChannelOneDutyCycle and channel 2 takes
                // ChannelTwoDutyCycle.
                vectorImage.SetLaserPulse(1,
                    scanningShapes.ModulationFrequency,
                    scanningShapes.ChannelOneDutyCycle);
                vectorImage.SetLaserPulse(2,
                    scanningShapes.ModulationFrequency,
                    scanningShapes.ChannelTwoDutyCycle);
            }
            // Static shapes are added last. Dynamic commands in the set contribute nothing here,
            // because AddShapesToVectorImage has no case for their types.
            AddShapesToVectorImage(scanningShapes.ScanCommands, vectorImage);
            return vectorImage;
        }

        /// <summary>
        /// Writes each static command as absolute jump and mark moves, in list order. Command types
        /// not listed in the switch, such as dynamic text, barcodes and raster commands, add
        /// nothing here; they are driven through the script instead. Each cast uses as and relies
        /// on the command's ScanCommandType matching its class.
        /// </summary>
        private void AddShapesToVectorImage(IList<ScanCommand> scanCommands, BinaryVectorImage vectorImage)
        {
            foreach (var scanCommand in scanCommands)
            {
                switch (scanCommand.ScanCommandType)
                {
                    case ScanCommandType.Line:
                        var lineScanCommand = scanCommand as LineScanCommand;
                        // A line becomes one jump to its start point and one mark to its end
                        // point.
                        vectorImage.JumpAbs(lineScanCommand.StartPoint.X,
                            lineScanCommand.StartPoint.Y, 
                            lineScanCommand.StartPoint.Z);
                        vectorImage.MarkAbs(lineScanCommand.Endpoint.X,
                            lineScanCommand.Endpoint.Y,
                            lineScanCommand.Endpoint.Z);
                        break;
                    case ScanCommandType.Polyline:
                        var polylineScanCommand = scanCommand as PolylineScanCommand;
                            // Every segment is written as its own jump plus mark, even where
                            // consecutive segments share a vertex. Example for vertices A, B, C:
                            // Jump A, Mark B, Jump B, Mark C. A polyline with fewer than two
                            // vertices writes no open segments.
                            for (int i = 0; i < polylineScanCommand.Vertices.Count - 1; ++i)
                            {
                                var v1 = polylineScanCommand.Vertices[i];
                                var v2 = polylineScanCommand.Vertices[i + 1];
                                vectorImage.JumpAbs(v1.X, 
                                    v1.Y,
                                    v1.Z);
                                vectorImage.MarkAbs(v2.X, 
                                    v2.Y, 
                                    v2.Z);
                            }
                            // Closing adds the segment from the last vertex back to the first.
                            // With A, B, C this appends Jump C, Mark A.
                            if (polylineScanCommand.Closed)
                            {
                                var v1 = polylineScanCommand.Vertices[polylineScanCommand.Vertices.Count - 1];
                                var v2 = polylineScanCommand.Vertices[0];
                                vectorImage.JumpAbs(v1.X, 
                                    v1.Y,
                                    v1.Z);
                                vectorImage.MarkAbs(v2.X,
                                    v2.Y,
                                    v2.Z);
                            }
                        break;
                    case ScanCommandType.Dot:
                        var dotScanCommand = scanCommand as DotScanCommand;
                        // A dot moves to its point and then fires the laser in place for
                        // DotDurationMicroseconds.
                        vectorImage.JumpAbs(dotScanCommand.X, 
                            dotScanCommand.Y, 
                            dotScanCommand.Z);
                        vectorImage.LaserOn(dotScanCommand.DotDurationMicroseconds);
                        break;
                    case ScanCommandType.Degree3BezierPath:
                        var degree3BezierPathScanCommand = scanCommand as Degree3BezierPathScanCommand;
                        AddDegree3BezierScanCommand(vectorImage, degree3BezierPathScanCommand);
                        break;
                    case ScanCommandType.EllipticalArc:
                        var ellipticalArcScanCommand = scanCommand as EllipticalArcScanCommand;
                        AddEllipticalArcScanCommand(vectorImage, ellipticalArcScanCommand);
                        break;
                    case ScanCommandType.PrecisionCircle:
                        var precisionCircleScanCommand = scanCommand as PrecisionCircleScanCommand;
                        AddPrecisionCircleScanCommand(vectorImage, precisionCircleScanCommand);
                        break;
                    case ScanCommandType.Spiral:
                        var spiralScanCommand = scanCommand as SpiralScanCommand;
                        AddSpiralScanCommand(vectorImage, spiralScanCommand);
                        break;

                    case ScanCommandType.Drill:
                        var drillShapeScanCommand = scanCommand as DrillShapeScanCommand;

                        AddDrillShapeScanCommand(vectorImage, drillShapeScanCommand);
                        break;
                    case ScanCommandType.Hatch:
                        var hatchCommand = scanCommand as HatchShapeScanCommand;

                        JobDataCreationSupportiveFunctions.AddHatchAfterExploding(vectorImage, hatchCommand);
                        break;
                }
            }
        }

        private static void AddDrillShapeScanCommand(BinaryVectorImage vectorImage, DrillShapeScanCommand drillShapeScanCommand)
        {
            vectorImage.MarkDrillShape(drillShapeScanCommand);
        }

        /// <summary>
        /// Copies every spiral parameter into a framework spiral shape and explodes it into
        /// polylines using the command's own MaximumSegmentationError. There is no fallback to
        /// minimumSegmentSize, even when that error is zero or negative. Exploded results that are
        /// not polylines are skipped, and each polyline is written segment by segment as jump plus
        /// mark, closed back to its first vertex when Closed is set.
        /// </summary>
        private static void AddSpiralScanCommand(BinaryVectorImage vectorImage, SpiralScanCommand spiralScanCommand)
        {
            var spiral = ShapeFactory.CreateShape(IxtadorShapeType.Spiral) as IxtadorSpiral;
            spiral.Angle = spiralScanCommand.Angle;
            spiral.CenterPoint = new IxtadorPoint(
                spiralScanCommand.CenterPoint.X,
                spiralScanCommand.CenterPoint.Y,
                spiralScanCommand.CenterPoint.Z);
            spiral.Clockwise = spiralScanCommand.Clockwise;
            spiral.InnerRadius = spiralScanCommand.InnerRadius;
            spiral.InnerRotations = spiralScanCommand.InnerRotations;
            spiral.OuterRadius = spiralScanCommand.OuterRadius;
            spiral.OuterRotations = spiralScanCommand.OuterRotations;
            spiral.Outwards = spiralScanCommand.Outwards;
            spiral.Pitch = spiralScanCommand.Pitch;
            spiral.ReturnToStart = spiralScanCommand.ReturnToStart;

            var polyline = ShapeExploder.ExplodeShapes(spiral, ExplodeOption.GenerateShortLinesAccordingToSag, true,
                spiralScanCommand.MaximumSegmentationError);
            foreach (var explodedShape in polyline.ResultShapes)
            {
                var ixtadorPolyline = explodedShape as IxtadorPolyline;
                if (ixtadorPolyline != null)
                {
                    for (int i = 0; i < ixtadorPolyline.Vertices.Count - 1; ++i)
                    {
                        var v1 = ixtadorPolyline.Vertices[i];
                        var v2 = ixtadorPolyline.Vertices[i + 1];
                        vectorImage.JumpAbs(v1.X,
                            v1.Y,
                            v1.Z);
                        vectorImage.MarkAbs(v2.X,
                            v2.Y,
                            v2.Z);
                    }

                    if (ixtadorPolyline.Closed)
                    {
                        var v1 = ixtadorPolyline.Vertices[ixtadorPolyline.Vertices.Count - 1];
                        var v2 = ixtadorPolyline.Vertices[0];
                        vectorImage.JumpAbs(v1.X,
                            v1.Y,
                            v1.Z);
                        vectorImage.MarkAbs(v2.X,
                            v2.Y,
                            v2.Z);
                    }
                }
            }
        }

        /// <summary>
        /// Copies the control points in order into a cubic Bezier path and then explodes it. A
        /// positive MaximumSegmentationError on the command is used as the tolerance. Zero or
        /// negative values fall back to the instance's minimumSegmentSize, which is why this method
        /// is not static.
        /// </summary>
        private void AddDegree3BezierScanCommand(BinaryVectorImage vectorImage, Degree3BezierPathScanCommand degree3BezierPathScanCommand)
        {
            var bezier = ShapeFactory.CreateShape(IxtadorShapeType.Bezier3) as IxtadorBezierPath;
            foreach (var p in degree3BezierPathScanCommand.ControlPoints)
            {
                bezier.ControlPoints.Add(new IxtadorPoint(p.X, p.Y, p.Z));
            }

            if (degree3BezierPathScanCommand.MaximumSegmentationError > 0)
            {
                ExplodeAndAddIxtadorShape(vectorImage, bezier, degree3BezierPathScanCommand.MaximumSegmentationError);
            }

            else
            {
                ExplodeAndAddIxtadorShape(vectorImage, bezier);
            }
        }

        /// <summary>
        /// Uses the same tolerance rule as the Bezier case. The arc's center is set through the
        /// existing CenterPoint's Copy call, while axis angle, major length, minor-to-major ratio,
        /// start angle and sweep angle are assigned directly, with the angles passed through
        /// unconverted.
        /// </summary>
        private void AddEllipticalArcScanCommand(
            BinaryVectorImage vectorImage, 
            EllipticalArcScanCommand ellipticalArcScanCommand)
        {
            var arc = ShapeFactory.CreateShape(IxtadorShapeType.EllipticalArc) as IxtadorEllipticalArc;
            arc.AxisAngle = ellipticalArcScanCommand.AxisAngle;
            arc.CenterPoint.Copy(ellipticalArcScanCommand.CenterPoint.X,
                ellipticalArcScanCommand.CenterPoint.Y,
                ellipticalArcScanCommand.CenterPoint.Z);
            arc.MajorLength = ellipticalArcScanCommand.MajorAxisLength;
            arc.RatioMinorMajor = ellipticalArcScanCommand.RatioMinorMajor;
            arc.StartAngle = ellipticalArcScanCommand.StartAngle;
            arc.SweepAngle = ellipticalArcScanCommand.SweepAngle;

            if (ellipticalArcScanCommand.MaximumSegmentationError > 0)
            {
                ExplodeAndAddIxtadorShape(vectorImage, arc, ellipticalArcScanCommand.MaximumSegmentationError);
            }

            else
            {
                ExplodeAndAddIxtadorShape(vectorImage, arc);
            }
        }

        /// <summary>
        /// The circle is passed to the vector image as center and radius, without being exploded
        /// into segments.
        /// </summary>
        private static void AddPrecisionCircleScanCommand(
            BinaryVectorImage vectorImage, 
            PrecisionCircleScanCommand precisionCircleScanCommand)
        {
            vectorImage.MarkPrecisionCircle(
                precisionCircleScanCommand.CenterPoint.X,
                precisionCircleScanCommand.CenterPoint.Y,
                precisionCircleScanCommand.CenterPoint.Z,
                precisionCircleScanCommand.Radius
                );
        }

        /// <summary>
        /// Overload used when a curve has no tolerance of its own. It explodes the shape with
        /// minimumSegmentSize, the value set for the current image's unit: a millimeter image is
        /// split at a 0.0254 tolerance, an inch image at 0.001. Only results of type Polyline are
        /// written, using the same jump-then-mark pattern as the polyline command.
        /// </summary>
        private void ExplodeAndAddIxtadorShape(BinaryVectorImage vectorImage, IxtadorShape shape)
        {
            var polyline = ShapeExploder.ExplodeShapes(shape, ExplodeOption.GenerateShortLinesAccordingToSag, true,
                minimumSegmentSize);
            foreach (var explodedShape in polyline.ResultShapes)
            {
                if (explodedShape.ShapeType == IxtadorShapeType.Polyline)
                {
                    var ixtadorPolyline = explodedShape as IxtadorPolyline;
                    for (int i = 0; i < ixtadorPolyline.Vertices.Count - 1; ++i)
                    {
                        var v1 = ixtadorPolyline.Vertices[i];
                        var v2 = ixtadorPolyline.Vertices[i + 1];
                        vectorImage.JumpAbs(v1.X,
                            v1.Y,
                            v1.Z);
                        vectorImage.MarkAbs(v2.X,
                            v2.Y,
                            v2.Z);
                    }

                    if (ixtadorPolyline.Closed)
                    {
                        var v1 = ixtadorPolyline.Vertices[ixtadorPolyline.Vertices.Count - 1];
                        var v2 = ixtadorPolyline.Vertices[0];
                        vectorImage.JumpAbs(v1.X,
                            v1.Y,
                            v1.Z);
                        vectorImage.MarkAbs(v2.X,
                            v2.Y,
                            v2.Z);
                    }
                }
            }
        }

        /// <summary>
        /// Static overload that takes an explicit tolerance. Its body otherwise matches the other
        /// overload, so a change to how segments are emitted belongs in both.
        /// </summary>
        private static void ExplodeAndAddIxtadorShape(BinaryVectorImage vectorImage, IxtadorShape shape, float maximumSegmentationError)
        {
            var polyline = ShapeExploder.ExplodeShapes(shape, ExplodeOption.GenerateShortLinesAccordingToSag, true,
                maximumSegmentationError);
            foreach (var explodedShape in polyline.ResultShapes)
            {
                if (explodedShape.ShapeType == IxtadorShapeType.Polyline)
                {
                    var ixtadorPolyline = explodedShape as IxtadorPolyline;
                    for (int i = 0; i < ixtadorPolyline.Vertices.Count - 1; ++i)
                    {
                        var v1 = ixtadorPolyline.Vertices[i];
                        var v2 = ixtadorPolyline.Vertices[i + 1];
                        vectorImage.JumpAbs(v1.X,
                            v1.Y, 
                            v1.Z);
                        vectorImage.MarkAbs(v2.X,
                            v2.Y,
                            v2.Z);
                    }

                    if (ixtadorPolyline.Closed)
                    {
                        var v1 = ixtadorPolyline.Vertices[ixtadorPolyline.Vertices.Count - 1];
                        var v2 = ixtadorPolyline.Vertices[0];
                        vectorImage.JumpAbs(v1.X,
                            v1.Y,
                            v1.Z);
                        vectorImage.MarkAbs(v2.X,
                            v2.Y,
                            v2.Z);
                    }
                }
            }
        }

        /// <summary>
        /// Lua long strings are delimited by brackets holding N '=' signs, so we test N=1, N=2,... 
        /// and stop as soon as our string can no longer be confused with its delimiters.
        /// </summary>
        /// <param name="text">The text string which is to be wrapped in delimiters</param>
        /// <returns>delim+text+delim, `delim' being a string of '=' enclosed by brackets</returns>
        private static string GenerateLuaDelimitString(string text)
        {
            string beginDelimiter = "[=[";
            string endDelimiter = "]=]";

            int delimSize = 1;
            // Example: "a]=]b" contains ]=], so the level rises to 2 and the result is
            // [==[a]=]b]==]. Plain text such as "abc" stays at level 1 and gives [=[abc]=]. The
            // text itself is never altered, so quotes and backslashes need no escaping.
            while (text.Contains(beginDelimiter) || text.Contains(endDelimiter))
            {
                delimSize++;
                beginDelimiter = "[" + new String('=', delimSize) + "[";
                endDelimiter = "]" + new String('=', delimSize) + "]";
            }

            // The returned literal is rebuilt from delimSize, so it uses the same bracket level as
            // the last pair tested in the loop.
            return "[" + new String('=', delimSize) + "[" + text + "]" + new String('=', delimSize) + "]";
        }

        //
        // These functions will initialize dynamic shapes and add these initializations to the script
        //
        private void InitializeDynamicShapes(IList<ScanningImage> scanningImages)
        {
            // Visits every command of every set of every image and writes script setup by command
            // type, at the top level of the script ahead of scanall. Types outside the switch get
            // no setup. The setup is written once per occurrence found.
            for (int imageIndex = 0; imageIndex < scanningImages.Count; ++imageIndex)
            {
                var image = scanningImages[imageIndex];
                foreach (var setIndex in image.ScanCommandSets)
                {
                    foreach (var shape in setIndex.ScanCommands)
                    {
                        switch (shape.ScanCommandType)
                        {
                            case ScanCommandType.DynamicText:
                                InitializeDynamicText(shape);
                                break;
                            case ScanCommandType.DynamicArcText:
                                InitializeDynamicArcText(shape);
                                break;
                            case ScanCommandType.DataMatrixBarcode:
                                InitializeDynamicDatamatrixBarcode(shape);
                                break;
                            case ScanCommandType.LinearBarcode:
                                InitializeDynamicLinearBarcode(shape);
                                break;
                            case ScanCommandType.QRCodeBarcode:
                                InitializeDynamicQrCode(shape);
                                break;
                            case ScanCommandType.MicroQRCodeBarcode:
                                InitializeDynamicMicroQrCode(shape);
                                break;
                            case ScanCommandType.PDF417Barcode:
                                InitializePdf417(shape);
                                break;
                            case ScanCommandType.MacroPDF417Barcode:
                                InitializeMacroPdf(shape);
                                break;
                            case ScanCommandType.DynamicRasterImage:
                                InitializeDynamicRasterImage(shape);
                                break;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Creates a shapes.RasterImage variable and writes its location, angle, resolution, size,
        /// line offsets and lead pixel color. Then come scan direction, skipping color ranges,
        /// energy profile, pixel modulation and non-progressive mode, and the line count last. The
        /// angle here is written as stored, unlike the barcode and text angles, which are converted
        /// from radians to degrees.
        /// </summary>
        private void InitializeDynamicRasterImage(ScanCommand scanCommand)
        {
            var command = scanCommand as DynamicRasterImageScanCommand;
            var varName = command.VariableName;

            scriptBuilder.Append(String.Format(CultureInfo.InvariantCulture,
                "{0} = shapes.RasterImage()\n", varName));
            scriptBuilder.Append(String.Format(CultureInfo.InvariantCulture,
                "{0}.X= {1}\n", varName, command.Location.X));
            scriptBuilder.Append(String.Format(CultureInfo.InvariantCulture,
                "{0}.Y = {1}\n", varName, command.Location.Y));
            scriptBuilder.Append(String.Format(CultureInfo.InvariantCulture,
                "{0}.Elevation = {1}\n", varName, command.Location.Z));
            scriptBuilder.Append(String.Format(CultureInfo.InvariantCulture,
                "{0}.Angle = {1}\n", varName, command.Angle));
            scriptBuilder.Append(String.Format(CultureInfo.InvariantCulture,
                "{0}.dpihorizontal = {1}\n", varName, command.DotsPerUnitLengthHorizontal));
            scriptBuilder.Append(String.Format(CultureInfo.InvariantCulture,
                "{0}.dpiVertical = {1}\n", varName, command.DotsPerUnitLengthVertical));
            scriptBuilder.Append(String.Format(CultureInfo.InvariantCulture,
                "{0}.Height = {1}\n", varName, command.Height));
            scriptBuilder.Append(String.Format(CultureInfo.InvariantCulture,
                "{0}.Width = {1}\n", varName, command.Width));
            scriptBuilder.Append(String.Format(CultureInfo.InvariantCulture,
                "{0}.RasterLineOffsetX = {1}\n", varName, command.RasterLineOffsetX));
            scriptBuilder.Append(String.Format(CultureInfo.InvariantCulture,
                "{0}.RasterLineOffsetY = {1}\n", varName, command.RasterLineOffsetY));
            scriptBuilder.Append(String.Format(CultureInfo.InvariantCulture,
                "{0}.LeadPixelsColor = {1}\n", varName, command.LeadPixelsColor));

            SetRasterScaningDirection(scriptBuilder, command);
            SetSkippingColorRanges(scriptBuilder, command);
            SetEnergyProfile(scriptBuilder, command);
            SetPixelModulation(scriptBuilder, command);
            SetNonProgressiveMarkingMode(scriptBuilder, command);
            scriptBuilder.Append(String.Format(CultureInfo.InvariantCulture,
                "{0}.linecount = {1}\n", varName, command.LineCount));
        }

        /// <summary>
        /// Writes the setup for a Macro PDF417 barcode. Apart from the constructor call
        /// barcodes.macropdf417(), its fields match InitializePdf417 line for line, so a field
        /// change usually belongs in both methods.
        /// </summary>
        private void InitializeMacroPdf(ScanCommand scanCommand)
        {
            var command = scanCommand as MacroPdf417BarcodeScanCommand;
            var varName = command.VariableName;

            scriptBuilder.Append(String.Format(CultureInfo.InvariantCulture,
                "{0} = barcodes.macropdf417()\n", varName));

            var snVarName = command.SerialNumberVariableName;

            // Without a serial number variable, the fixed text is embedded as a long-bracket
            // literal. With one, the script calls that variable's Text() when this line runs and
            // stores the result as the barcode text.
            if (string.IsNullOrEmpty(snVarName))
            {
                scriptBuilder.Append(String.Format(CultureInfo.InvariantCulture,
                    "{0}.text = {1}\n", varName, GenerateLuaDelimitString(command.Text)));
            }

            else
            {
                scriptBuilder.Append(String.Format(CultureInfo.InvariantCulture,
                    "{0}.text = {1}.Text()\n", varName, snVarName));
            }

            scriptBuilder.Append(String.Format(CultureInfo.InvariantCulture,
                "{0}.height = {1}\n", varName, command.Height));
            scriptBuilder.Append(String.Format(CultureInfo.InvariantCulture,
                "{0}.width = {1}\n", varName, command.Width));

            AppendBarcodeHatchPattern(command.HatchPattern, varName);

            scriptBuilder.Append(String.Format(CultureInfo.InvariantCulture,
                "{0}.invert = {1}\n", varName, ToString(command.InvertImage)));
            scriptBuilder.Append(String.Format(CultureInfo.InvariantCulture,
                "{0}.quietzone = {1}\n", varName, ToString(command.QuietZone)));
            scriptBuilder.Append(String.Format(CultureInfo.InvariantCulture,
                "{0}.x = {1}\n", varName, command.Location.X));
            scriptBuilder.Append(String.Format(CultureInfo.InvariantCulture,
                "{0}.y = {1}\n", varName, command.Location.Y));
            scriptBuilder.Append(String.Format(CultureInfo.InvariantCulture,
                "{0}.elevation = {1}\n", varName, command.Location.Z));
            // The angle is converted from radians to degrees for the script: for example, π/2 is
            // written as 90.
            scriptBuilder.Append(String.Format(CultureInfo.InvariantCulture,
                "{0}.angle = {1}\n", varName, command.Angle * 180f / (float)System.Math.PI));
            // Enum settings are written under the script name that ScriptFieldAttribute.GetName
            // returns for the value, not under the C# member name.
            scriptBuilder.Append(String.Format(CultureInfo.InvariantCulture,
                "{0}.errorcorrectionlevel = {1}\n", varName, ScriptFieldAttribute.GetName(command.ErrorCorrectionLevel)));
            scriptBuilder.Append(String.Format(CultureInfo.InvariantCulture,
                "{0}.compactionmode = {1}\n", varName, ScriptFieldAttribute.GetName(command.CompactionMode)));
            scriptBuilder.Append(String.Format(CultureInfo.InvariantCulture,
                "{0}.autoexpand = {1}\n", varName, ToString(command.AutoExpand)));
            scriptBuilder.Append(String.Format(CultureInfo.InvariantCulture,
                "{0}.markingorder = {1}\n", varName, GetMarkingOrder(command.MarkingOrder)));
            scriptBuilder.Append(String.Format(CultureInfo.InvariantCulture,
                "{0}.printratio = {1}\n", varName, command.PrintRatio));
            scriptBuilder.Append(String.Format(CultureInfo.InvariantCulture,
                "{0}.numberofrows = {1}\n", varName, command.NumberOfRows));
            scriptBuilder.Append(String.Format(CultureInfo.InvariantCulture,
                "{0}.numberofcolumns = {1}\n", varName, command.NumberOfColumns));

            AppendBarcodeScanDirection(
                command.HatchPattern,
                command.HatchingDirection,
                command.HatchLineDirection,
                varName);
        }

        /// <summary>
        /// Writes the setup for a PDF417 barcode, in this order: text, height and width, hatch
        /// style, invert and quiet zone flags, placement, angle in degrees, error correction,
        /// compaction, auto-expand, marking order, print ratio, row and column counts. A
        /// hatching-direction call follows only for line hatches.
        /// </summary>
        private void InitializePdf417(ScanCommand scanCommand)
        {
            var command = scanCommand as Pdf417BarcodeScanCommand;
            var varName = command.VariableName;

            scriptBuilder.Append(String.Format(CultureInfo.InvariantCulture,
                "{0} = barcodes.pdf417()\n", varName));

            var snVarName = command.SerialNumberVariableName;

            if (string.IsNullOrEmpty(snVarName))
            {
                scriptBuilder.Append(String.Format(CultureInfo.InvariantCulture,
                    "{0}.text = {1}\n", varName, GenerateLuaDelimitString(command.Text)));
            }

            else
            {
                scriptBuilder.Append(String.Format(CultureInfo.InvariantCulture,
                    "{0}.text = {1}.Text()\n", varName, snVarName));
            }

            scriptBuilder.Append(String.Format(CultureInfo.InvariantCulture,
                "{0}.height = {1}\n", varName, command.Height));
            scriptBuilder.Append(String.Format(CultureInfo.InvariantCulture,
                "{0}.width = {1}\n", varName, command.Width));

            AppendBarcodeHatchPattern(command.HatchPattern, varName);

            scriptBuilder.Append(String.Format(CultureInfo.InvariantCulture,
                "{0}.invert = {1}\n", varName, ToString(command.InvertImage)));
            scriptBuilder.Append(String.Format(CultureInfo.InvariantCulture,
                "{0}.quietzone = {1}\n", varName, ToString(command.QuietZone)));
            scriptBuilder.Append(String.Format(CultureInfo.InvariantCulture,
                "{0}.x = {1}\n", varName, command.Location.X));
            scriptBuilder.Append(String.Format(CultureInfo.InvariantCulture,
                "{0}.y = {1}\n", varName, command.Location.Y));
            scriptBuilder.Append(String.Format(CultureInfo.InvariantCulture,
                "{0}.elevation = {1}\n", varName, command.Location.Z));
            scriptBuilder.Append(String.Format(CultureInfo.InvariantCulture,
                "{0}.angle = {1}\n", varName, command.Angle * 180f / (float)System.Math.PI));
            scriptBuilder.Append(String.Format(CultureInfo.InvariantCulture,
                "{0}.errorcorrectionlevel = {1}\n", varName, ScriptFieldAttribute.GetName(command.ErrorCorrectionLevel)));
            scriptBuilder.Append(String.Format(CultureInfo.InvariantCulture,
                "{0}.compactionmode = {1}\n", varName, ScriptFieldAttribute.GetName(command.CompactionMode)));
            scriptBuilder.Append(String.Format(CultureInfo.InvariantCulture,
                "{0}.autoexpand = {1}\n", varName, ToString(command.AutoExpand)));
            scriptBuilder.Append(String.Format(CultureInfo.InvariantCulture,
                "{0}.markingorder = {1}\n", varName, GetMarkingOrder(command.MarkingOrder)));
            scriptBuilder.Append(String.Format(CultureInfo.InvariantCulture,
                "{0}.printratio = {1}\n", varName, command.PrintRatio));
            scriptBuilder.Append(String.Format(CultureInfo.InvariantCulture,
                "{0}.numberofrows = {1}\n", varName, command.NumberOfRows));
            scriptBuilder.Append(String.Format(CultureInfo.InvariantCulture,
                "{0}.numberofcolumns = {1}\n", varName, command.NumberOfColumns));

            AppendBarcodeScanDirection(
                command.HatchPattern,
                command.HatchingDirection,
                command.HatchLineDirection,
                varName);
        }

        /// <summary>
        /// The micro QR setup writes a height but no width, and adds encoding mode, mask pattern
        /// and code size through their script names. Otherwise it writes the same fields in the
        /// same order as the QR setup.
        /// </summary>
        private void InitializeDynamicMicroQrCode(ScanCommand shape)
        {
            var command = shape as MicroQRCodeBarcodeScanCommand;
            var varName = command.VariableName;

            scriptBuilder.Append(String.Format(CultureInfo.InvariantCulture,
                "{0} = barcodes.microqrcode()\n", varName));

            var snVarName = command.SerialNumberVariableName;

            if(string.IsNullOrEmpty(snVarName))
            {
                scriptBuilder.Append(String.Format(CultureInfo.InvariantCulture,
                    "{0}.text = {1}\n", varName, GenerateLuaDelimitString(command.Text)));
            }

            else
            {
                scriptBuilder.Append(String.Format(CultureInfo.InvariantCulture,
                    "{0}.text = {1}.Text()\n", varName, snVarName));
            }

            scriptBuilder.Append(String.Format(CultureInfo.InvariantCulture,
                "{0}.height = {1}\n", varName, command.Height));
            AppendBarcodeHatchPattern(command.HatchPattern, varName);
            scriptBuilder.Append(String.Format(CultureInfo.InvariantCulture,
                "{0}.invert = {1}\n", varName, ToString(command.InvertImage)));
            scriptBuilder.Append(String.Format(CultureInfo.InvariantCulture,
                "{0}.quietzone = {1}\n", varName, ToString(command.QuietZone)));
            scriptBuilder.Append(String.Format(CultureInfo.InvariantCulture,
                "{0}.x = {1}\n", varName, command.Location.X));
            scriptBuilder.Append(String.Format(CultureInfo.InvariantCulture,
                "{0}.y = {1}\n", varName, command.Location.Y));
            scriptBuilder.Append(String.Format(CultureInfo.InvariantCulture,
                "{0}.elevation = {1}\n", varName, command.Location.Z));
            scriptBuilder.Append(String.Format(CultureInfo.InvariantCulture,
                "{0}.angle = {1}\n", varName, command.Angle * 180f / (float)System.Math.PI));
            scriptBuilder.Append(String.Format(CultureInfo.InvariantCulture,
                "{0}.errorcorrectionlevel = {1}\n", varName, ScriptFieldAttribute.GetName(command.ErrorCorrectionLevel)));
            scriptBuilder.Append(String.Format(CultureInfo.InvariantCulture,
                "{0}.encodingmode = {1}\n", varName, ScriptFieldAttribute.GetName(command.Mode)));
            scriptBuilder.Append(String.Format(CultureInfo.InvariantCulture,
                "{0}.maskpattern = {1}\n", varName, ScriptFieldAttribute.GetName(command.Mask)));
            scriptBuilder.Append(String.Format(CultureInfo.InvariantCulture,
                "{0}.codesize = {1}\n", varName, ScriptFieldAttribute.GetName(command.CodeSize)));
            scriptBuilder.Append(String.Format(CultureInfo.InvariantCulture,
                "{0}.autoexpand = {1}\n", varName, ToString(command.AutoExpand)));
            scriptBuilder.Append(String.Format(CultureInfo.InvariantCulture,
                "{0}.markingorder = {1}\n", varName, GetMarkingOrder(command.MarkingOrder)));
            AppendBarcodeScanDirection(
                command.HatchPattern, 
                command.HatchingDirection, 
                command.HatchLineDirection, 
                varName);
        }

        /// <summary>
        /// The QR setup writes the same fields in the same order as the micro QR setup and differs
        /// only in its constructor call, barcodes.qrcode().
        /// </summary>
        private void InitializeDynamicQrCode(ScanCommand scanCommand)
        {
            var command = scanCommand as QRCodeBarcodeScanCommand;
            var varName = command.VariableName;

            scriptBuilder.Append(String.Format(CultureInfo.InvariantCulture,
                "{0} = barcodes.qrcode()\n", varName));

            var snVarName = command.SerialNumberVariableName;

            if (string.IsNullOrEmpty(snVarName))
            {
                scriptBuilder.Append(String.Format(CultureInfo.InvariantCulture,
                    "{0}.text = {1}\n", varName, GenerateLuaDelimitString(command.Text)));
            }

            else
            {
                scriptBuilder.Append(String.Format(CultureInfo.InvariantCulture,
                    "{0}.text = {1}.Text()\n", varName, snVarName));
            }

            scriptBuilder.Append(String.Format(CultureInfo.InvariantCulture,
                "{0}.height = {1}\n", varName, command.Height));
            AppendBarcodeHatchPattern(command.HatchPattern, varName);
            scriptBuilder.Append(String.Format(CultureInfo.InvariantCulture,
                "{0}.invert = {1}\n", varName, ToString(command.InvertImage)));
            scriptBuilder.Append(String.Format(CultureInfo.InvariantCulture,
                "{0}.quietzone = {1}\n", varName, ToString(command.QuietZone)));
            scriptBuilder.Append(String.Format(CultureInfo.InvariantCulture,
                "{0}.x = {1}\n", varName, command.Location.X));
            scriptBuilder.Append(String.Format(CultureInfo.InvariantCulture,
                "{0}.y = {1}\n", varName, command.Location.Y));
            scriptBuilder.Append(String.Format(CultureInfo.InvariantCulture,
                "{0}.elevation = {1}\n", varName, command.Location.Z));
            scriptBuilder.Append(String.Format(CultureInfo.InvariantCulture,
                "{0}.angle = {1}\n", varName, command.Angle * 180f / (float)System.Math.PI));
            scriptBuilder.Append(String.Format(CultureInfo.InvariantCulture,
                "{0}.errorcorrectionlevel = {1}\n", varName, ScriptFieldAttribute.GetName(command.ErrorCorrectionLevel)));
            scriptBuilder.Append(String.Format(CultureInfo.InvariantCulture,
                "{0}.encodingmode = {1}\n", varName, ScriptFieldAttribute.GetName(command.Mode)));
            scriptBuilder.Append(String.Format(CultureInfo.InvariantCulture,
                "{0}.maskpattern = {1}\n", varName, ScriptFieldAttribute.GetName(command.Mask)));
            scriptBuilder.Append(String.Format(CultureInfo.InvariantCulture,
                "{0}.codesize = {1}\n", varName, ScriptFieldAttribute.GetName(command.CodeSize)));
            scriptBuilder.Append(String.Format(CultureInfo.InvariantCulture,
                "{0}.autoexpand = {1}\n", varName, ToString(command.AutoExpand)));
            scriptBuilder.Append(String.Format(CultureInfo.InvariantCulture,
                "{0}.markingorder = {1}\n", varName, GetMarkingOrder(command.MarkingOrder)));
            AppendBarcodeScanDirection(
                command.HatchPattern,
                command.HatchingDirection,
                command.HatchLineDirection,
                varName);
        }

        /// <summary>
        /// Chooses the script constructor from the barcode type. Example: Code128_B gives
        /// barcodes.code128(code128.code128_b), EAN13 gives barcodes.ean(ean.ean13), and Code39 has
        /// no subtype, so it gives barcodes.code39(). Unlike the 2D barcodes, this setup writes a
        /// print ratio but no auto-expand and no hatching-direction call.
        /// </summary>
        private void InitializeDynamicLinearBarcode(ScanCommand scanCommand)
        {
            var command = scanCommand as LinearBarcodeScanCommand;
            var varName = command.VariableName;

            var mainType = GetMainBarcodeTypeFromSubtypeEnum(command.BarcodeType);
            var subType = GetSubBarcodeTypeFromSubtypeEnum(command.BarcodeType);
            scriptBuilder.Append(String.Format(CultureInfo.InvariantCulture,
                "{0} = barcodes.{1}({2})\n", varName, mainType, GetBarcodeArgs(mainType, subType)));

            var snVarName = command.SerialNumberVariableName;
            if (string.IsNullOrEmpty(snVarName))
            {
                scriptBuilder.Append(String.Format(CultureInfo.InvariantCulture,
                    "{0}.text = {1}\n", varName, GenerateLuaDelimitString(command.Text)));
            }

            else
            {
                scriptBuilder.Append(String.Format(CultureInfo.InvariantCulture,
                    "{0}.text = {1}.Text()\n", varName, snVarName));
            }

            scriptBuilder.Append(String.Format(CultureInfo.InvariantCulture,
                "{0}.height = {1}\n", varName, command.Height));
            scriptBuilder.Append(String.Format(CultureInfo.InvariantCulture,
                "{0}.width = {1}\n", varName, command.Width));
            AppendBarcodeHatchPattern(command.HatchPattern, varName);
            scriptBuilder.Append(String.Format(CultureInfo.InvariantCulture,
                "{0}.x = {1}\n", varName, command.Location.X));
            scriptBuilder.Append(String.Format(CultureInfo.InvariantCulture,
                "{0}.y = {1}\n", varName, command.Location.Y));
            scriptBuilder.Append(String.Format(CultureInfo.InvariantCulture,
                "{0}.elevation = {1}\n", varName, command.Location.Z));
            scriptBuilder.Append(String.Format(CultureInfo.InvariantCulture,
                "{0}.invert = {1}\n", varName, ToString(command.InvertImage)));
            scriptBuilder.Append(String.Format(CultureInfo.InvariantCulture,
                "{0}.quietzone = {1}\n", varName, ToString(command.QuietZone)));
            scriptBuilder.Append(String.Format(CultureInfo.InvariantCulture,
                "{0}.angle = {1}\n", varName, command.Angle * 180f / (float)System.Math.PI));
            scriptBuilder.Append(String.Format(CultureInfo.InvariantCulture,
                "{0}.printratio = {1}\n", varName, command.PrintRatio));
            scriptBuilder.Append(String.Format(CultureInfo.InvariantCulture,
                "{0}.markingorder = {1}\n", varName, GetMarkingOrder(command.MarkingOrder)));
        }

        /// <summary>
        /// The DataMatrix setup writes a height only, plus matrix size and format through their
        /// script names, then the hatching direction for line hatches.
        /// </summary>
        private void InitializeDynamicDatamatrixBarcode(ScanCommand scanCommand)
        {
            var command = scanCommand as DataMatrixBarcodeScanCommand;
            var varName = command.VariableName;

            scriptBuilder.Append(String.Format(CultureInfo.InvariantCulture,
                "{0} = barcodes.datamatrix()\n", varName));
            var snVarName = command.SerialNumberVariableName;
            if (string.IsNullOrEmpty(snVarName))
            {
                scriptBuilder.Append(String.Format(CultureInfo.InvariantCulture,
                    "{0}.text = {1}\n", varName, GenerateLuaDelimitString(command.Text)));
            }

            else
            {
                scriptBuilder.Append(String.Format(CultureInfo.InvariantCulture,
                    "{0}.text = {1}.Text()\n", varName, snVarName));
            }

            scriptBuilder.Append(String.Format(CultureInfo.InvariantCulture,
                "{0}.height = {1}\n", varName, command.Height));
            AppendBarcodeHatchPattern(command.HatchPattern, varName);
            scriptBuilder.Append(String.Format(CultureInfo.InvariantCulture,
                "{0}.autoexpand = {1}\n", varName, ToString(command.AutoExpand)));
            scriptBuilder.Append(String.Format(CultureInfo.InvariantCulture,
                "{0}.invert = {1}\n", varName, ToString(command.InvertImage)));
            scriptBuilder.Append(String.Format(CultureInfo.InvariantCulture,
                "{0}.quietzone = {1}\n", varName, ToString(command.QuietZone)));
            scriptBuilder.Append(String.Format(CultureInfo.InvariantCulture,
                "{0}.x = {1}\n", varName, command.Location.X));
            scriptBuilder.Append(String.Format(CultureInfo.InvariantCulture,
                "{0}.y = {1}\n", varName, command.Location.Y));
            scriptBuilder.Append(String.Format(CultureInfo.InvariantCulture,
                "{0}.elevation = {1}\n", varName, command.Location.Z));
            scriptBuilder.Append(String.Format(CultureInfo.InvariantCulture,
                "{0}.angle = {1}\n", varName, command.Angle * 180f / (float)System.Math.PI));
            scriptBuilder.Append(String.Format(CultureInfo.InvariantCulture,
                "{0}.matrixsize = {1}\n", varName, ScriptFieldAttribute.GetName(command.DataMatrixSize)));
            scriptBuilder.Append(String.Format(CultureInfo.InvariantCulture,
                "{0}.format = {1}\n", varName, ScriptFieldAttribute.GetName(command.DataMatrixFormat)));
            scriptBuilder.Append(String.Format(CultureInfo.InvariantCulture,
                "{0}.markingorder = {1}\n", varName, GetMarkingOrder(command.MarkingOrder)));
            AppendBarcodeScanDirection(
                command.HatchPattern,
                command.HatchingDirection,
                command.HatchLineDirection,
                varName);
        }

        /// <summary>
        /// Setup is written only when DefaultText is non-empty; otherwise nothing is written for
        /// this command here. With a serial number variable, Text is assigned that variable itself,
        /// rather than a call to its Text() as in the barcode setups.
        /// </summary>
        private void InitializeDynamicArcText(ScanCommand scanCommand)
        {
            var dynamicArcTextMarkingCommand = scanCommand as DynamicArcTextScanCommand;
            if (!string.IsNullOrEmpty(dynamicArcTextMarkingCommand.DefaultText))
            {
                var varName = dynamicArcTextMarkingCommand.VariableName;
                scriptBuilder.Append(
                    String.Format(CultureInfo.InvariantCulture,
                        "{0}=Text.Arc()\n",
                        dynamicArcTextMarkingCommand.VariableName));
                var snVarName = dynamicArcTextMarkingCommand.SerialNumberVariableName;
                if (string.IsNullOrEmpty(snVarName))
                {
                    scriptBuilder.Append(String.Format(CultureInfo.InvariantCulture,
                        "{0}.Text={1}\n",
                        varName, GenerateLuaDelimitString(dynamicArcTextMarkingCommand.DefaultText)));
                }

                else
                {
                    scriptBuilder.Append(String.Format(CultureInfo.InvariantCulture,
                        "{0}.Text={1}\n",
                        varName, 
                        snVarName));
                }
                // The font name is placed between double quotes exactly as given.
                scriptBuilder.Append(String.Format(CultureInfo.InvariantCulture,
                        "{0}.Font=\"{1}\"\n",
                        varName, dynamicArcTextMarkingCommand.FontName));
                scriptBuilder.Append(String.Format(CultureInfo.InvariantCulture,
                        "{0}.CenterX={1}\n",
                        varName, dynamicArcTextMarkingCommand.Center.X));
                scriptBuilder.Append(String.Format(CultureInfo.InvariantCulture,
                        "{0}.CenterY={1}\n",
                        varName, dynamicArcTextMarkingCommand.Center.Y));
                scriptBuilder.Append(String.Format(CultureInfo.InvariantCulture,
                        "{0}.Elevation={1}\n",
                        varName, dynamicArcTextMarkingCommand.Elevation));
                scriptBuilder.Append(String.Format(CultureInfo.InvariantCulture,
                        "{0}.Clockwise={1}\n",
                        varName, ToString(dynamicArcTextMarkingCommand.Clockwise)));
                scriptBuilder.Append(String.Format(CultureInfo.InvariantCulture,
                        "{0}.EvaluateVariableTags={1}\n",
                        varName, ToString(dynamicArcTextMarkingCommand.EvaluateVariableTags)));
                scriptBuilder.Append(String.Format(CultureInfo.InvariantCulture,
                        "{0}.CharacterGap={1}\n",
                        varName, dynamicArcTextMarkingCommand.InterCharacterGap));
                scriptBuilder.Append(String.Format(CultureInfo.InvariantCulture,
                        "{0}.Radius={1}\n",
                        varName, dynamicArcTextMarkingCommand.Radius));
                scriptBuilder.Append(String.Format(CultureInfo.InvariantCulture,
                        "{0}.Align={1}\n",
                        varName, ScriptFieldAttribute.GetName(dynamicArcTextMarkingCommand.TextAlign)));
                // StartAngle is converted from radians to degrees, so π becomes 180. Radius,
                // character gap and height are written as stored.
                scriptBuilder.Append(String.Format(CultureInfo.InvariantCulture,
                        "{0}.StartAngle={1}\n",
                        varName, dynamicArcTextMarkingCommand.StartAngle * 180f / (float)System.Math.PI));
                scriptBuilder.Append(String.Format(CultureInfo.InvariantCulture,
                        "{0}.Height={1}\n",
                        varName, dynamicArcTextMarkingCommand.TextHeight));
                scriptBuilder.Append(String.Format(CultureInfo.InvariantCulture,
                        "{0}.dotduration={1}\n",
                        varName, dynamicArcTextMarkingCommand.DotDurationInMicroseconds));
                scriptBuilder.Append(String.Format(CultureInfo.InvariantCulture,
                        "{0}.markingorder = {1}\n",
                        varName, GetMarkingOrder(dynamicArcTextMarkingCommand.MarkingOrder)));
                AppendTextHatchPattern(dynamicArcTextMarkingCommand.HatchPattern, varName);
            }
        }

        /// <summary>
        /// Horizontal text setup. It follows the same rules as the arc text setup for an empty
        /// DefaultText and for serial number variables, but writes location, X and Y scale and a
        /// rotation angle in degrees in place of center, radius and start angle.
        /// </summary>
        private void InitializeDynamicText(ScanCommand scanCommand)
        {
            var dynamicTextMarkingCommand = scanCommand as DynamicTextScanCommand;
            if (!string.IsNullOrEmpty(dynamicTextMarkingCommand.DefaultText))
            {
                var varName = dynamicTextMarkingCommand.VariableName;
                scriptBuilder.Append(
                    String.Format(CultureInfo.InvariantCulture,
                        "{0}=Text.Horizontal()\n",
                        dynamicTextMarkingCommand.VariableName));
                var snVarName = dynamicTextMarkingCommand.SerialNumberVariableName;
                if (string.IsNullOrEmpty(snVarName))
                {
                    scriptBuilder.Append(String.Format(CultureInfo.InvariantCulture,
                        "{0}.Text={1}\n",
                        varName, GenerateLuaDelimitString(dynamicTextMarkingCommand.DefaultText)));
                }

                else
                {
                    scriptBuilder.Append(String.Format(CultureInfo.InvariantCulture,
                        "{0}.Text={1}\n",
                        varName, 
                        snVarName));
                }
                scriptBuilder.Append(String.Format(CultureInfo.InvariantCulture,
                        "{0}.Font=\"{1}\"\n",
                        varName, dynamicTextMarkingCommand.FontName));
                scriptBuilder.Append(String.Format(CultureInfo.InvariantCulture,
                        "{0}.X={1}\n",
                        varName, dynamicTextMarkingCommand.Location.X));
                scriptBuilder.Append(String.Format(CultureInfo.InvariantCulture,
                        "{0}.Y={1}\n",
                        varName, dynamicTextMarkingCommand.Location.Y));
                scriptBuilder.Append(String.Format(CultureInfo.InvariantCulture,
                        "{0}.Elevation={1}\n",
                        varName, dynamicTextMarkingCommand.Location.Z));
                scriptBuilder.Append(String.Format(CultureInfo.InvariantCulture,
                        "{0}.ScaleX={1}\n",
                        varName, dynamicTextMarkingCommand.ScaleX));
                scriptBuilder.Append(String.Format(CultureInfo.InvariantCulture,
                        "{0}.ScaleY={1}\n",
                        varName, dynamicTextMarkingCommand.ScaleY));
                scriptBuilder.Append(String.Format(CultureInfo.InvariantCulture,
                        "{0}.EvaluateVariableTags={1}\n",
                        varName, ToString(dynamicTextMarkingCommand.EvaluateVariableTags)));
                scriptBuilder.Append(String.Format(CultureInfo.InvariantCulture,
                        "{0}.CharacterGap={1}\n",
                        varName, dynamicTextMarkingCommand.InterCharacterGap));
                scriptBuilder.Append(String.Format(CultureInfo.InvariantCulture,
                        "{0}.Angle={1}\n",
                        varName, dynamicTextMarkingCommand.RotationAngle * 180f / (float)System.Math.PI));
                scriptBuilder.Append(String.Format(CultureInfo.InvariantCulture,
                        "{0}.Height={1}\n",
                        varName, dynamicTextMarkingCommand.TextHeight));
                scriptBuilder.Append(String.Format(CultureInfo.InvariantCulture,
                        "{0}.dotduration={1}\n",
                        varName, dynamicTextMarkingCommand.DotDurationInMicroseconds));
                scriptBuilder.Append(String.Format(CultureInfo.InvariantCulture,
                        "{0}.markingorder = {1}\n",
                        varName, GetMarkingOrder(dynamicTextMarkingCommand.MarkingOrder)));
                AppendTextHatchPattern(dynamicTextMarkingCommand.HatchPattern, varName);
            }
        }

        /// <summary>
        /// Writes hatchstyle and its parameters for one of five pattern kinds, casting the pattern
        /// to the class that matches its type. Line hatches combine Vertical and Serpentine into
        /// four styles; for example, vertical plus serpentine gives hatchstyle.verticalserpentine.
        /// A pattern type not in the switch writes nothing.
        /// </summary>
        private void AppendBarcodeHatchPattern(SciBarcodeHatchPattern barcodeHatchPattern, string variableName)
        {
            switch (barcodeHatchPattern.BarcodeHatchPatternType)
            {
                case SciBarcodeHatchPatternType.HelixHatch:
                    scriptBuilder.Append(String.Format(CultureInfo.InvariantCulture,
                        "{0}.hatchstyle = hatchstyle.helix\n", variableName));
                    scriptBuilder.Append(String.Format(CultureInfo.InvariantCulture,
                        "{0}.linespace = {1}\n", variableName,
                        (barcodeHatchPattern as SciHelixBarcodeHatchPattern).LineSpace));
                    break;
                case SciBarcodeHatchPatternType.LineHatch:
                    var lineHatch = barcodeHatchPattern as SciLineBarcodeHatchPattern;
                    if (lineHatch.Vertical)
                    {
                        if (lineHatch.Serpentine)
                        {
                            scriptBuilder.Append(String.Format(CultureInfo.InvariantCulture,
                                "{0}.hatchstyle = hatchstyle.verticalserpentine\n", variableName));
                        }

                        else
                        {
                            scriptBuilder.Append(String.Format(CultureInfo.InvariantCulture,
                                "{0}.hatchstyle = hatchstyle.vertical\n", variableName));
                        }
                    }

                    else
                    {
                        if (lineHatch.Serpentine)
                        {
                            scriptBuilder.Append(String.Format(CultureInfo.InvariantCulture,
                                "{0}.hatchstyle = hatchstyle.horizontalserpentine\n", variableName));
                        }

                        else
                        {
                            scriptBuilder.Append(String.Format(CultureInfo.InvariantCulture,
                                "{0}.hatchstyle = hatchstyle.horizontal\n", variableName));
                        }
                    }
                    scriptBuilder.Append(String.Format(CultureInfo.InvariantCulture,
                        "{0}.linespace = {1}\n", variableName, lineHatch.LineSpace));
                    break;
                case SciBarcodeHatchPatternType.CircleHatch:
                    scriptBuilder.Append(String.Format(CultureInfo.InvariantCulture,
                        "{0}.hatchstyle = hatchstyle.circle\n", variableName));
                    scriptBuilder.Append(String.Format(CultureInfo.InvariantCulture,
                        "{0}.circleradius = {1}\n", variableName,
                        (barcodeHatchPattern as SciCircleBarcodeHatchPattern).CircleRadius));
                    break;
                case SciBarcodeHatchPatternType.Dotcircle:
                    var circleHatch = barcodeHatchPattern as SciDotCircleBarcodeHatchPattern;
                    // The dot-circle style writes dot duration, circle radius, and the number of
                    // dots per circle under the field name dotcountpercell.
                    scriptBuilder.Append(String.Format(CultureInfo.InvariantCulture,
                        "{0}.hatchstyle = hatchstyle.circlewithdot\n", variableName));
                    scriptBuilder.Append(String.Format(CultureInfo.InvariantCulture,
                        "{0}.dotduration = {1}\n", variableName, circleHatch.DotDuration));
                    scriptBuilder.Append(String.Format(CultureInfo.InvariantCulture,
                        "{0}.circleradius = {1}\n", variableName, circleHatch.CircleRadius));
                    scriptBuilder.Append(String.Format(CultureInfo.InvariantCulture,
                        "{0}.dotcountpercell = {1}\n", variableName, circleHatch.DotsPerCircle));
                    break;
                case SciBarcodeHatchPatternType.Dot:
                    scriptBuilder.Append(String.Format(CultureInfo.InvariantCulture,
                        "{0}.hatchstyle = hatchstyle.dot\n", variableName));
                    scriptBuilder.Append(String.Format(CultureInfo.InvariantCulture,
                        "{0}.dotduration = {1}\n", variableName,
                        (barcodeHatchPattern as SciDotBarcodeHatchPattern).DotDuration));
                    break;
            }
        }

        /// <summary>
        /// Writes the text hatch as style, line space and angle. The style is the C# enum member
        /// name placed after LineHatchStyle., and the angle is written unconverted.
        /// </summary>
        private void AppendTextHatchPattern(LineHatchPattern hatchPattern, string varName)
        {
            scriptBuilder.Append(
                String.Format(CultureInfo.InvariantCulture,
                    "{0}.Hatch.Style = LineHatchStyle.{1}\n", 
                    varName, 
                    hatchPattern.Style.ToString()));
            scriptBuilder.Append(String.Format(CultureInfo.InvariantCulture,
                "{0}.Hatch.LineSpace = {1}\n", varName, hatchPattern.LineSpace));
            scriptBuilder.Append(String.Format(CultureInfo.InvariantCulture,
                "{0}.Hatch.Angle = {1}\n", varName, hatchPattern.Angle));
        }      

        /// <summary>
        /// Replaces any existing font table on the job with a new one whose memory is built from
        /// the embedded fonts.
        /// </summary>
        private static void CreateFontTables(JobData jobData, IEnumerable<EmbeddedFont> embeddedFonts)
        {
            jobData.FontTable = new FontTable();
            jobData.FontTable.CreateFontMemory(embeddedFonts);
        }

        /// <summary>
        /// For each dynamic text command in the set, writes a scan of the set's vector image
        /// followed by Image.Text with the command's variable, wrapped in a for loop when the set
        /// repeats. Example with repeat 2, vector id 3 and variable T1, one statement per line: for
        /// index=1,2 do, scanvectorimage(3), Image.Text(T1), end. A set with several dynamic texts
        /// scans the same vector image once per text.
        /// </summary>
        private static void AddDynamicTextToScript(
            ScanCommandSet scanCommandSet, 
            StringBuilder scriptBuilder,
            BinaryVectorImage vectorImage,
            IEnumerable<LaserVariable> laserVariables)
        {
            foreach (var scanningShape in scanCommandSet.ScanCommands)
            {
                if (scanningShape.ScanCommandType == ScanCommandType.DynamicText)
                {
                    var text = scanningShape as DynamicTextScanCommand;
                    if (HasRepeatCountGreaterThanOne(scanCommandSet, laserVariables))
                    {
                        scriptBuilder.Append(String.Format(CultureInfo.InvariantCulture,
                            "for index=1,{0} do\n",
                            GetRepeatCountString(scanCommandSet, laserVariables)));
                    }

                    scriptBuilder.Append("scanvectorimage(");
                    scriptBuilder.Append(vectorImage.Id);
                    scriptBuilder.Append(")\n");
                    scriptBuilder.Append(String.Format(CultureInfo.InvariantCulture,
                        "Image.Text({0})\n", text.VariableName));

                    // HasRepeatCountGreaterThanOne is asked again with the same arguments for the
                    // closing end, so an opened loop always gets its end.
                    if (HasRepeatCountGreaterThanOne(scanCommandSet, laserVariables))
                    {
                        scriptBuilder.Append("end\n");
                    }
                }
            }
        }

        /// <summary>
        /// Produces the same output as AddDynamicTextToScript, but for DynamicArcText commands;
        /// both emit Image.Text with the command's variable.
        /// </summary>
        private static void AddDynamicArcTextToScript(
            ScanCommandSet scanCommandSet,
            StringBuilder scriptBuilder,
            BinaryVectorImage vectorImage,
            IEnumerable<LaserVariable> laserVariables)
        {
            foreach (var scanningShape in scanCommandSet.ScanCommands)
            {
                if (scanningShape.ScanCommandType == ScanCommandType.DynamicArcText)
                {
                    var text = scanningShape as DynamicArcTextScanCommand;                    
                    if (HasRepeatCountGreaterThanOne(scanCommandSet, laserVariables))
                    {
                        scriptBuilder.Append(String.Format(CultureInfo.InvariantCulture,
                            "for index=1,{0} do\n",
                            GetRepeatCountString(scanCommandSet, laserVariables)));
                    }
                    scriptBuilder.Append("scanvectorimage(");
                    scriptBuilder.Append(vectorImage.Id);
                    scriptBuilder.Append(")\n");
                    scriptBuilder.Append(String.Format(CultureInfo.InvariantCulture,
                        "Image.Text({0})\n", text.VariableName));
                    if (HasRepeatCountGreaterThanOne(scanCommandSet, laserVariables))
                    {
                        scriptBuilder.Append("end\n");
                    }
                }
            }
        }

        private static void AddDynamicBarcodeToScript(
            ScanCommandSet scanCommandSet, 
            StringBuilder scriptBuilder, 
            BinaryVectorImage vectorImage,
            IEnumerable<LaserVariable> laserVariables)
        {
            // Picks up the variable name of any of the six barcode command types; other commands
            // leave it empty and are skipped. Each barcode found writes a scan of the set's vector
            // image followed by image.barcode with its variable, inside the repeat loop when the
            // set repeats.
            foreach (var scanningShape in scanCommandSet.ScanCommands)
            {
                string varName = string.Empty;
                switch (scanningShape.ScanCommandType)
                {
                    case ScanCommandType.LinearBarcode:
                        varName = (scanningShape as LinearBarcodeScanCommand).VariableName;
                        break;
                    case ScanCommandType.DataMatrixBarcode:
                        varName = (scanningShape as DataMatrixBarcodeScanCommand).VariableName;
                        break;
                    case ScanCommandType.QRCodeBarcode:
                        varName = (scanningShape as QRCodeBarcodeScanCommand).VariableName;
                        break;
                    case ScanCommandType.MicroQRCodeBarcode:
                        varName = (scanningShape as MicroQRCodeBarcodeScanCommand).VariableName;
                        break;
                    case ScanCommandType.PDF417Barcode:
                        varName = (scanningShape as Pdf417BarcodeScanCommand).VariableName;
                        break;
                    case ScanCommandType.MacroPDF417Barcode:
                        varName = (scanningShape as MacroPdf417BarcodeScanCommand).VariableName;
                        break;
                }

                if (!String.IsNullOrEmpty(varName))
                {
                    if (HasRepeatCountGreaterThanOne(scanCommandSet, laserVariables))
                    {
                        scriptBuilder.Append(String.Format(CultureInfo.InvariantCulture,
                            "for index=1,{0} do\n",
                            GetRepeatCountString(scanCommandSet, laserVariables)));
                    }

                    scriptBuilder.Append("scanvectorimage(");
                    scriptBuilder.Append(vectorImage.Id);
                    scriptBuilder.Append(")\n");
                    scriptBuilder.Append(String.Format(CultureInfo.InvariantCulture,
                        "image.barcode({0})\n", varName));

                    if (HasRepeatCountGreaterThanOne(scanCommandSet, laserVariables))
                    {
                        scriptBuilder.Append("end\n");
                    }
                }
            }
        }

        private void CreateAndAddRasterImageToScript(
            ScanCommandSet scanCommandSet, 
            StringBuilder scriptBuilder,
            BinaryVectorImage vectorImage,
            JobData jobData,
            IEnumerable<LaserVariable> laserVariables)
        {
            // For each static raster command, the set's vector image is scanned once, and then the
            // optional repeat loop wraps only the scanrasterimage call. With repeat 3, the vector
            // part is scanned once and the raster three times.
            foreach (var scanningShape in scanCommandSet.ScanCommands)
            {
                if (scanningShape.ScanCommandType == ScanCommandType.Raster)
                {
                    var rasterCommand = scanningShape as RasterScanCommand;
                    scriptBuilder.Append("scanvectorimage(");
                    scriptBuilder.Append(vectorImage.Id);
                    scriptBuilder.Append(")\n");

                    if (HasRepeatCountGreaterThanOne(scanCommandSet, laserVariables))
                    {
                        scriptBuilder.Append(String.Format(CultureInfo.InvariantCulture,
                            "for index = 1,{0} do\n",
                            GetRepeatCountString(scanCommandSet, laserVariables)));
                    }

                    // GetId runs after CreateVectorImage already took its id, so with one raster
                    // command the raster id is the vector id plus one: for example, vector 4 and
                    // raster 5.
                    var raster = new RasterImage(rasterCommand, GetId(), scanCommandSet);
                    jobData.RasterImages.Add(raster);

                    scriptBuilder.Append(String.Format(CultureInfo.InvariantCulture,
                        "scanrasterimage({0})\n", raster.Id));

                    if(HasRepeatCountGreaterThanOne(scanCommandSet, laserVariables))
                    {
                        scriptBuilder.Append("end\n");
                    }

                }
            }
        }

        private void CreateAndAddDynamicRasterImageToScript(
            ScanCommandSet scanCommandSet, 
            StringBuilder scriptBuilder,
            BinaryVectorImage vectorImage,
            JobData jobData,
            IEnumerable<LaserVariable> laserVariables)
        {
            foreach (var scanningShape in scanCommandSet.ScanCommands)
            {
                // For each dynamic raster command with a variable name, the optional loop wraps
                // both the vector scan and image.rasterimage. A DynamicRasterImage with the next
                // shared id is added to the job, while the script call refers to the variable set
                // up in InitializeDynamicRasterImage, not to that id.
                if (scanningShape.ScanCommandType == ScanCommandType.DynamicRasterImage)
                {
                    var command = scanningShape as DynamicRasterImageScanCommand;
                    var varName = command.VariableName;
                    if (!String.IsNullOrEmpty(varName))
                    {
                        if (HasRepeatCountGreaterThanOne(scanCommandSet, laserVariables))
                        {
                            scriptBuilder.Append(String.Format(CultureInfo.InvariantCulture,
                                "for index=1,{0} do\n",
                                GetRepeatCountString(scanCommandSet, laserVariables)));
                        }

                        scriptBuilder.Append("scanvectorimage(");
                        scriptBuilder.Append(vectorImage.Id);
                        scriptBuilder.Append(")\n");

                        var raster = new DynamicRasterImage(command, GetId(), scanCommandSet);
                        jobData.DynamicRasterImages.Add(raster);

                        scriptBuilder.Append(String.Format(CultureInfo.InvariantCulture,
                            "image.rasterimage({0})\n", varName));

                        if (HasRepeatCountGreaterThanOne(scanCommandSet, laserVariables))
                        {
                            scriptBuilder.Append("end\n");
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Linear scan that returns true at the first DynamicText command; an empty list yields
        /// false. The other Contain helpers below follow the same pattern for their own types.
        /// </summary>
        private static bool ContainDynamicText(
            IList<ScanCommand> scanCommands)
        {
            foreach (var scanningCommand in scanCommands)
            {
                if (scanningCommand.ScanCommandType == ScanCommandType.DynamicText)
                {
                    return true;
                }
            }

            return false;
        }

        private static bool ContainDynamicArcText(
            IList<ScanCommand> scanCommands)
        {
            foreach (var scanningCommand in scanCommands)
            {
                if (scanningCommand.ScanCommandType == ScanCommandType.DynamicArcText)
                {
                    return true;
                }
            }

            return false;
        }

        private static bool ContainRasterImage(
            IList<ScanCommand> scanCommands)
        {
            foreach (var scanningCommand in scanCommands)
            {
                if (scanningCommand.ScanCommandType == ScanCommandType.Raster)
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// True when the list holds any of the six barcode types that AddDynamicBarcodeToScript and
        /// InitializeDynamicShapes handle.
        /// </summary>
        private static bool ContainDynamicBarcode(
            IList<ScanCommand> scanCommands)
        {
            foreach (var scanningCommand in scanCommands)
            {
                if (scanningCommand.ScanCommandType == ScanCommandType.LinearBarcode ||
                    scanningCommand.ScanCommandType == ScanCommandType.DataMatrixBarcode ||
                    scanningCommand.ScanCommandType == ScanCommandType.QRCodeBarcode ||
                    scanningCommand.ScanCommandType == ScanCommandType.MicroQRCodeBarcode ||
                    scanningCommand.ScanCommandType == ScanCommandType.PDF417Barcode ||
                    scanningCommand.ScanCommandType == ScanCommandType.MacroPDF417Barcode)
                {
                    return true;
                }
            }

            return false;
        }

        private static bool ContainDynamicRasterImage(
            IList<ScanCommand> scanCommands)
        {
            foreach (var scanningCommand in scanCommands)
            {
                if (scanningCommand.ScanCommandType == ScanCommandType.DynamicRasterImage)
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Maps a barcode type to the script constructor name, grouping variants under one family:
        /// for example, Code128_A through Code128_C all give code128, and EAN2 gives ean. Types
        /// outside the switch default to codabar.
        /// </summary>
        private static string GetMainBarcodeTypeFromSubtypeEnum(
            BarcodeType type)
        {
            switch (type)
            {
                case BarcodeType.Codabar:
                    return "codabar";

                case BarcodeType.Code11:
                    return "code11";

                case BarcodeType.Code128:
                case BarcodeType.Code128_A:
                case BarcodeType.Code128_B:
                case BarcodeType.Code128_C:
                    return "code128";

                case BarcodeType.Code2OfFive:
                    return "code2of5";

                case BarcodeType.Code39:
                    return "code39";

                case BarcodeType.Code93:
                case BarcodeType.Code93_2:
                    return "code93";

                case BarcodeType.EAN13:
                case BarcodeType.EAN8:
                case BarcodeType.EAN2:
                case BarcodeType.EAN5:
                case BarcodeType.EAN13_2:
                case BarcodeType.EAN8_2:
                    return "ean";

                case BarcodeType.UPCA:
                case BarcodeType.UPCA_2:
                case BarcodeType.UPCA5:
                    return "upca";

                case BarcodeType.UPCE:
                case BarcodeType.UPCE2:
                case BarcodeType.UPCE5:
                    return "upce";

                case BarcodeType.MSI:
                    return "msi";

                default:
                    return "codabar";
            }
        }

        /// <summary>
        /// Returns the invariant-lowercased enum member name for types whose family takes a subtype
        /// argument, such as ean13 or upca_2. All other types, including Codabar, Code39 and MSI,
        /// return an empty string. Code128 and Code93 name themselves, giving arguments such as
        /// code93.code93.
        /// </summary>
        private static string GetSubBarcodeTypeFromSubtypeEnum(
            BarcodeType type)
        {
            switch (type)
            {
                case BarcodeType.Code93:
                case BarcodeType.EAN13:
                case BarcodeType.Code128:
                case BarcodeType.Code128_A:
                case BarcodeType.Code128_B:
                case BarcodeType.Code128_C:
                case BarcodeType.UPCA:
                case BarcodeType.UPCE:
                case BarcodeType.EAN8:
                case BarcodeType.UPCA_2:
                case BarcodeType.UPCA5:
                case BarcodeType.EAN2:
                case BarcodeType.EAN5:
                case BarcodeType.EAN13_2:
                case BarcodeType.EAN8_2:
                case BarcodeType.UPCE2:
                case BarcodeType.UPCE5:
                case BarcodeType.Code93_2:
                    return type.ToString().ToLower(CultureInfo.InvariantCulture);
                default:
                    return string.Empty;
            }
        }

        private static string GetBarcodeArgs(string mainType, string subType)
        {
            // Builds the constructor argument family.subtype, or an empty string when there is no
            // subtype, so the call becomes, for example, barcodes.code39().
            return string.IsNullOrEmpty(subType) ? string.Empty : mainType + "." + subType;
        }

        private static string GetMarkingOrder(MarkingOrder markingOrder)
        {
            return "markingorder." +
                markingOrder.ToString().ToLower(CultureInfo.InvariantCulture);
        }

        private static string ToString(bool val)
        {
            // Writes C# booleans as lowercase script literals, because bool.ToString would give
            // True or False.
            return (val == false) ? "false" : "true";
        }

        private static string GetPowerPort(PowerPort powerPort)
        {
            // Same pattern as GetMarkingOrder, under the powerport. prefix.
            return "powerport." +
                   powerPort.ToString().ToLower(CultureInfo.InvariantCulture);
        }

        private static void SetEnergyProfile(StringBuilder scriptBuilder, DynamicRasterImageScanCommand rasterImageScanCommand)
        {
            // Allocates a float array of the profile's length on the variable, then assigns each
            // value at positions 1 through n. Example for values 0.5 and 0.8: energyprofile =
            // Array.FloatArray(2), then energyprofile[1] = 0.5 and energyprofile[2] = 0.8. An
            // empty profile writes only an allocation of size 0.
            var energyProfiles = rasterImageScanCommand.GetEnergyProfile();
            scriptBuilder.Append(String.Format(CultureInfo.InvariantCulture,
                "{0}.energyprofile = Array.FloatArray({1})\n",
                rasterImageScanCommand.VariableName, energyProfiles.Length));
            for (int i = 0; i < energyProfiles.Length; ++i)
            {
                scriptBuilder.Append(String.Format(CultureInfo.InvariantCulture,
                    "{0}.energyprofile[{1}] = {2}\n",
                    rasterImageScanCommand.VariableName, i + 1, energyProfiles[i]));
            }
        }

        private static void SetSkippingColorRanges(StringBuilder scriptBuilder, DynamicRasterImageScanCommand rasterImageScanCommand)
        {
            foreach (var skippingColorRange in rasterImageScanCommand.SkippingColorRanges)
            {
                // Each range is written with its smaller bound first, so a range entered as 200 to
                // 50 is emitted as addSkippingColorRange(50, 200). A command with no ranges writes
                // no lines.
                var lowValue = System.Math.Min(skippingColorRange.LowValue, skippingColorRange.HighValue);
                var highValue = System.Math.Max(skippingColorRange.LowValue, skippingColorRange.HighValue);
                scriptBuilder.Append(String.Format(CultureInfo.InvariantCulture,
                    "{0}.addSkippingColorRange({1}, {2})\n",
                    rasterImageScanCommand.VariableName, lowValue, highValue));
            }
        }

        private static void SetRasterScaningDirection(StringBuilder scriptBuilder, DynamicRasterImageScanCommand rasterImageScanCommand)
        {
            // Combines the lowercased scanning direction with a pixel direction whose wording
            // depends on it. Downwards and Upwards use righttoleft or lefttoright, Leftwards and
            // Rightwards use bottomtotop or toptobottom, and serpentine is shared by both groups.
            // Example: Downwards with Backward gives
            // Raster.ScanDirection.downwards.Pixelization.righttoleft. When no case matches, the
            // pixel part stays empty.
            var scanDirection = rasterImageScanCommand.RasterScanningDirection.ToString().ToLower(CultureInfo.InvariantCulture);
            var pixelizationDirection = string.Empty;

            switch (rasterImageScanCommand.RasterScanningDirection)
            {
                case RasterScanningDirection.Downwards:
                case RasterScanningDirection.Upwards:
                    switch (rasterImageScanCommand.PixelScanningDirection)
                    {
                        case PixelScanningDirection.Backward:
                            pixelizationDirection = "righttoleft";
                            break;
                        case PixelScanningDirection.Forward:
                            pixelizationDirection = "lefttoright";
                            break;
                        case PixelScanningDirection.Serpentine:
                            pixelizationDirection = "serpentine";
                            break;
                    }
                    break;
                case RasterScanningDirection.Leftwards:
                case RasterScanningDirection.Rightwards:
                    switch (rasterImageScanCommand.PixelScanningDirection)
                    {
                        case PixelScanningDirection.Backward:
                            pixelizationDirection = "bottomtotop";
                            break;
                        case PixelScanningDirection.Forward:
                            pixelizationDirection = "toptobottom";
                            break;
                        case PixelScanningDirection.Serpentine:
                            pixelizationDirection = "serpentine";
                            break;
                    }
                    break;
            }

            var mode = String.Format(
                CultureInfo.InvariantCulture, 
                "Raster.ScanDirection.{0}.Pixelization.{1}",
                scanDirection,
                pixelizationDirection);
            scriptBuilder.Append(String.Format(CultureInfo.InvariantCulture,
                "{0}.SetScanDirection({1})\n", rasterImageScanCommand.VariableName, mode));
        }


        private static void SetPixelModulation(
            StringBuilder scriptBuilder, 
            DynamicRasterImageScanCommand rasterImageScanCommand)
        {
            // Builds the modulation mode text for one of four modes. Example: LaserOnTime with 10
            // gives SetPixelModulation(Raster.PixelModulationModes.LaserOnTime(10)). JumpAndFire
            // passes the power port, pulse period, lead in, lead out, settling time and laser on
            // time, in that order; Power passes only the port. An unmatched mode leaves the part
            // after PixelModulationModes. empty.
            var pixelModulation = string.Empty;
            switch (rasterImageScanCommand.PixelModulation)
            {
                case PixelModulation.JumpAndFire:
                    pixelModulation = String.Format(CultureInfo.InvariantCulture,
                        "JumpAndFire({0}, {1}, {2}, {3}, {4}, {5})",
                        GetPowerPort(rasterImageScanCommand.Port),
                        rasterImageScanCommand.PulsePeriod,
                        rasterImageScanCommand.LeadIn,
                        rasterImageScanCommand.LeadOut,
                        rasterImageScanCommand.SettlingTime,
                        rasterImageScanCommand.LaserOnTime);
                    break;
                case PixelModulation.LaserOnTime:
                    pixelModulation = String.Format(CultureInfo.InvariantCulture,
                        "LaserOnTime({0})", rasterImageScanCommand.LaserOnTime);
                    break;
                case PixelModulation.Power:
                    pixelModulation = String.Format(CultureInfo.InvariantCulture,
                        "Power({0})", GetPowerPort(rasterImageScanCommand.Port));
                    break;
                case PixelModulation.PulseWidth:
                    pixelModulation = "PulseWidth()";
                    break;
            }

            var mode = String.Format(
                CultureInfo.InvariantCulture, 
                "Raster.PixelModulationModes.{0}",
                pixelModulation);
            scriptBuilder.Append(String.Format(CultureInfo.InvariantCulture,
                "{0}.SetPixelModulation({1})\n", rasterImageScanCommand.VariableName, mode));
        }

        private static void SetNonProgressiveMarkingMode(
            StringBuilder scriptBuilder,
            DynamicRasterImageScanCommand rasterImageScanCommand)
        {
            // When the mode is enabled, this passes the line count and the function name. The name
            // is inserted without quotes, so the script receives it as an identifier rather than a
            // string. Otherwise the disable call is written.
            if (rasterImageScanCommand.EnableNonProgressiveMode)
            {
                scriptBuilder.Append(String.Format(CultureInfo.InvariantCulture,
                    "{0}.EnableNonProgressiveMarkingMode({1}, {2})\n",
                    rasterImageScanCommand.VariableName,
                    rasterImageScanCommand.LineCount,
                    rasterImageScanCommand.FunctionName));
            }

            else
            {
                scriptBuilder.Append(String.Format(CultureInfo.InvariantCulture,
                    "{0}.DisableNonProgressiveMarkingMode()\n",
                    rasterImageScanCommand.VariableName));
            }
        }

        /// <summary>
        /// Appends the hatching and hatch line directions of a line hatched barcode to the script.
        /// </summary>
        private void AppendBarcodeScanDirection(
            SciBarcodeHatchPattern hatchPattern, 
            BarcodeScanDirection hatchingDirection,
            BarcodeScanDirection hatchLineDirection, 
            string varName)
        {
            // Only line hatch patterns get a direction call; any other pattern returns without
            // writing. Both values are reassigned in every branch below, so their initial values
            // never reach the output.
            var lineHatchPattern = hatchPattern as SciLineBarcodeHatchPattern;
            if (lineHatchPattern != null)
            {
                string hatchDirectionValue = "VerticalHatchDirection.LeftToRight";
                string hatchLineDirectionValue = "VerticalHatchDirection.LeftToRight";
                // Vertical hatches read hatchingDirection as left or right and hatchLineDirection
                // as top or bottom; horizontal hatches swap the two axes. Any value other than the
                // one tested takes the else branch. Example: vertical with RightToLeft and
                // TopToBottom gives SetHatchingDirection(VerticalHatchDirection.RightToLeft,
                // VerticalHatchLineScanDirection.TopToBottom).
                if (lineHatchPattern.Vertical)
                {
                    if (hatchingDirection == BarcodeScanDirection.LeftToRight)
                    {
                        hatchDirectionValue = "VerticalHatchDirection.LeftToRight";
                    }

                    else
                    {
                        hatchDirectionValue = "VerticalHatchDirection.RightToLeft";
                    }

                    if (hatchLineDirection == BarcodeScanDirection.TopToBottom)
                    {
                        hatchLineDirectionValue = "VerticalHatchLineScanDirection.TopToBottom";
                    }

                    else
                    {
                        hatchLineDirectionValue = "VerticalHatchLineScanDirection.BottomToTop";
                    }
                }

                else
                {
                    if (hatchingDirection == BarcodeScanDirection.TopToBottom)
                    {
                        hatchDirectionValue = "HorizontalHatchDirection.TopToBottom";
                    }

                    else
                    {
                        hatchDirectionValue = "HorizontalHatchDirection.BottomToTop";
                    }

                    if (hatchLineDirection == BarcodeScanDirection.LeftToRight)
                    {
                        hatchLineDirectionValue = "HorizontalHatchLineScanDirection.LeftToRight";
                    }

                    else
                    {
                        hatchLineDirectionValue = "HorizontalHatchLineScanDirection.RightToLeft";
                    }
                }
                scriptBuilder.Append(String.Format(CultureInfo.InvariantCulture,
                    "{0}.SetHatchingDirection({1}, {2})\n", varName,
                    hatchDirectionValue, hatchLineDirectionValue));
            }
        }
    }
}
