/*
 * Converts the shapes of a scan image into commands on the marking device's vector document, and
 * fills the device scan document with project-wide data. The public UpdateScanImageVectorDocument
 * overloads walk the shapes and skip any flagged NotMarkable. For each remaining shape they
 * resolve its laser properties and apply them to the document first. They then prepare lead-in/out
 * data, look up the shape's serialization variable and pass the shape to ProcessMarkingAShape.
 * That method switches on shape type and recurses through groups, arrays, paths and exploded text,
 * adding Z offsets on the way down; drill shapes go through DrillShape2D and its pattern-list
 * builders. The remaining public helpers push laser variables, serial numbers, embedded fonts,
 * user name and document name into a ScanDocument.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using WelveVex.ScanDevice;
using WelveVex.ScanDevice.Base;
using Ixtador.Framework;
using Ixtador.Framework.Algorithms;
using Ixtador.Framework.Barcode;
using Ixtador.Framework.Shapes;
using Ixtador.Framework.Util;
using ScanMaster.Data.Drill;
using ScanMaster.Data.Image2D;
using ScanMaster.Data.Laser;
using ScanMaster.Data.LILO;
using ScanMaster.Data.Project;
using ScanMaster.Data.SerialNumber;
using ScanMaster.Data.Shapes;
using ScanMaster.Data.Util;
using ScanMaster.PropertyViewer;
using ScanMasterDesigner.Framework;
using ScanMasterDesigner.Framework.Extensions;
using ScanMasterDesigner.Framework.UsersAndGroups;
using DrillShape = ScanMaster.Data.Shapes.DrillShape;
using DrillPattern = ScanMaster.Data.Drill.DrillPattern;
using DrillPatternType = ScanMaster.Data.Drill.DrillPatternType;
using A;

namespace ScanMaster.AppObject {
	/// <summary>
	/// this class is used to provide file-wide utilties for this app object module.
	/// </summary>
	internal static class VectorDocumentUtil {
		#region Helper functions for 2D marking

		/// <summary>
		/// Central dispatcher, called recursively. drawingZ is the Z offset gathered from all
		/// parent shapes and is added to every point Z. Only the Barcode case sets the return
		/// value, from the converter's AddShape; every other case, and every recursive call's
		/// result, leaves it false. Shape types that no case matches fall to the default case and
		/// add nothing. Only the Group case checks vectorDocument for null; every other case calls
		/// the document directly.
		/// </summary>
		public static bool ProcessMarkingAShape(IxtadorShape shape, LaserSettings laserSettings, LaserProperties laserProperties,
												SerialNumberVariableSettings serialNumberVariableSettings, float drawingZ, VectorImage vectorDocument,
												ProjectSettings projectSettings, Unit stageViewUnit, bool isDryRun) {
			try {
				bool ret = false;
				IxtadorShapeType shapeType = shape.ShapeType;
				switch (shapeType) {
					case DrillShape.DrillShapeType:
						VectorDocumentUtil.DrillShape2D(shape as DrillShape, laserProperties, drawingZ, vectorDocument, projectSettings, stageViewUnit, isDryRun);
						break;
					case IxtadorShapeType.Dot:
						IxtadorDot dot = shape as IxtadorDot;
						// The dot duration comes from the shape extender as an int under
						// DotDurationName, and the parent Z offset is added to the dot's own Z.
						vectorDocument.AddDot(dot.X, dot.Y, dot.Z + drawingZ, ((IxtadorShape)dot).Extender.GetProperty<int>(ExtendedPropertyNames.DotDurationName));
						break;
					case IxtadorShapeType.Delay:
						IxtadorDelay delay = shape as IxtadorDelay;
						// The cast to int drops any fractional part of the sleep value, so 12.9 is
						// sent as 12.
						vectorDocument.AddDelay((int)delay.SleepParameterValue);
						break;
					case IxtadorShapeType.WaitForIO:
						IxtadorWaitForIO waitForIO = shape as IxtadorWaitForIO;
						// The pin index and trigger value are cast straight to the device enums,
						// so their numeric order must match the device's WaitForIOPort and
						// WaitForIOTriggerPolarity numbering.
						WaitForIOPort waitForIOPort = (WaitForIOPort)waitForIO.SelectedPin.PinIndex;
						WaitForIOTriggerPolarity triggerPolarity = (WaitForIOTriggerPolarity)waitForIO.SelectedTrigger.TriggerValue;
						vectorDocument.AddWaitForIO(waitForIOPort, triggerPolarity, (int)waitForIO.WaitTime, (int)waitForIO.DebounceTime);
						break;
					case IxtadorShapeType.WritePort:
						IxtadorWritePort writePort = shape as IxtadorWritePort;
						IList<WritePinStatus> statusList = writePort.StausList;
						if (writePort.WritePortStyle == WritePortStyle.Extended || writePort.WritePortStyle == WritePortStyle.System) {
							/// every changed pin is written on its own
							int portOffset = (int)WritePort.Ext_DOut0;
							if (writePort.WritePortStyle == WritePortStyle.System) {
								portOffset = (int)WritePort.Aux_JobActive;
							}
							for (int ii = 0; ii < statusList.Count; ii++) {
								WritePinStatus pinStatus = statusList[ii];
								// NoChange pins produce no command. Set writes 1 and any other
								// status writes 0.
								if (pinStatus != WritePinStatus.NoChange) {
									int pinValue = 0;
									if (pinStatus == WritePinStatus.Set) {
										pinValue = 1;
									}
									vectorDocument.AddWritePort((WritePort)(ii + portOffset), pinValue);
								}
							}
						} else {
							/// the whole port is written as one value, first pin is the lowest bit
							int portValue = 0;
							// The loop runs from the last pin down and shifts left before adding,
							// so the first list entry ends in bit 0. For [Set, Clear, Set, Set]
							// the value goes 1, 3, 6, 13, giving binary 1101.
							for (int ii = statusList.Count - 1; ii >= 0; ii--) {
								portValue = portValue << 1;
								if (statusList[ii] == WritePinStatus.Set) {
									portValue += 1;
								}
							}
							// Any port style other than the two analog ports writes to the
							// digital power port.
							WritePort port = WritePort.DigitalPower;
							if (writePort.WritePortStyle == WritePortStyle.AnalogPower) {
								port = WritePort.AnalogPower;
							} else if (writePort.WritePortStyle == WritePortStyle.AuxiliaryAnalogOutput) {
								port = WritePort.AuxiliaryAnalogOutput;
							}
							vectorDocument.AddWritePort(port, portValue);
						}
						break;
					case IxtadorShapeType.Line:
						IxtadorLine line = shape as IxtadorLine;
						StrokePatternType patternType = line.PatternType;
						// Only Solid and Dash patterns are emitted. Any other StrokePatternType
						// adds nothing for the line.
						switch (patternType) {
							case StrokePatternType.Solid:
								vectorDocument.AddLine(line.StartPoint.X, line.StartPoint.Y, line.StartPoint.Z + drawingZ, line.EndPoint.X, line.EndPoint.Y, line.EndPoint.Z + drawingZ);
								break;
							case StrokePatternType.Dash:
								DashStrokeSettings dashStrokeSettings = line.LineStrokeSettings as DashStrokeSettings;

								// When the line's stroke settings are not DashStrokeSettings, the
								// cast gives null and the dashed line is dropped rather than drawn
								// solid.
								if (dashStrokeSettings != null) {
									vectorDocument.AddDashLine(line.StartPoint.X, line.StartPoint.Y, line.StartPoint.Z + drawingZ, line.EndPoint.X, line.EndPoint.Y,
															   line.EndPoint.Z + drawingZ,
															   dashStrokeSettings.DashDistance, dashStrokeSettings.SpaceDistance);
								}
								break;
						}

						break;
					case IxtadorShapeType.EllipticalArc:
						IxtadorEllipticalArc eA = shape as IxtadorEllipticalArc;
						// The maximum segmentation error from the arc's extender is passed so the
						// converter can split the arc to that tolerance. The polyline and hatch
						// overloads below take no tolerance.
						ScanDeviceShapeConverter.AddShape(vectorDocument, eA, drawingZ, ShapeExtenderExtensions.GetMaximumSegmentationError((IxtadorShape)eA));
						break;
					case IxtadorShapeType.Polyline:
						ScanDeviceShapeConverter.AddShape(vectorDocument, shape as IxtadorPolyline, drawingZ);
						break;
					case IxtadorShapeType.Hatch:
						ScanDeviceShapeConverter.AddShape(vectorDocument, shape as IxtadorHatch, drawingZ);
						break;
					case IxtadorShapeType.Text:
						IxtadorText ixtadorText = shape as IxtadorText;
						TextProperties textProperties = ixtadorText.Extender.GetProperty<TextProperties>(TextProperties.PropertyName);

						// Dynamic text is sent as a dynamic text shape so its content can change
						// at mark time. Static text is instead exploded into plain geometry by
						// ProcessMarkingAnExplodedShape.
						if (textProperties.IsDynamic) {
							SerialNumberEx sNumber = null;
							if (serialNumberVariableSettings != null) {
								// A SerialNumberEx is built only when the shape has a
								// serialization variable; otherwise null goes to AddDynamicText.
								// The ignore-newline flag is copied from the text properties onto
								// the new object.
								sNumber = ScanDeviceShapeConverter.ConvertSerialNumberVariable(serialNumberVariableSettings);
								sNumber.IgnoreNewLineCharacter = textProperties.IsIgnoreNewLineInSerailizationText;
							}

							vectorDocument.AddDynamicText(DynamicTextConverter.ToDynamicTextShape(ixtadorText, drawingZ), sNumber);
						}
						else
							ProcessMarkingAnExplodedShape(shape, laserSettings, laserProperties, serialNumberVariableSettings, drawingZ, vectorDocument,
														  projectSettings, stageViewUnit, isDryRun);
						break;
					case IxtadorShapeType.PathText:
						IxtadorPathText gpt = shape as IxtadorPathText;
						TextProperties properties = gpt.Extender.GetProperty<TextProperties>(TextProperties.PropertyName);

						// Same split as plain text: a dynamic path text becomes a dynamic arc-text
						// shape, and a static one is exploded.
						if (properties.IsDynamic) {
							SerialNumberEx sNumber = null;
							if (serialNumberVariableSettings != null) {
								sNumber = ScanDeviceShapeConverter.ConvertSerialNumberVariable(serialNumberVariableSettings);
								sNumber.IgnoreNewLineCharacter = properties.IsIgnoreNewLineInSerailizationText;
							}

							vectorDocument.AddDynamicArcText(DynamicArcTextConverter.ToDynamicArcTextShape(gpt, drawingZ), sNumber);
						} else
							ProcessMarkingAnExplodedShape(shape, laserSettings, laserProperties, serialNumberVariableSettings, drawingZ, vectorDocument,
														  projectSettings, stageViewUnit, isDryRun);
						break;
					case IxtadorShapeType.Barcode:
						// Only this case records a result, so the method returns true only when
						// the barcode converter reports true.
						ret = ScanDeviceShapeConverter.AddShape(vectorDocument, shape as IxtadorBarcode, serialNumberVariableSettings, drawingZ);
						break;
					case IxtadorShapeType.BezierPath:
						ScanDeviceShapeConverter.AddShape(vectorDocument, shape as IxtadorBezierPath, drawingZ, ShapeExtenderExtensions.GetMaximumSegmentationError((IxtadorShape)shape));
						break;
					case IxtadorShapeType.Path:
						IxtadorPath ixtadorPath = shape as IxtadorPath;

						// Lead-in/out takes priority: when LILO properties exist, cutter
						// compensation is not applied at this point. Cutter compensation is used
						// only with a width above zero.
						CutterCompensationProperties cutterCompensationProperties = ShapeExtenderExtensions.GetCutterCompensation(ixtadorPath);
						LILOProperties liLoProperties = ShapeExtenderExtensions.GetLILOProperties(ixtadorPath);

						/// LAYER LEADIN/LEADOUT
						if (liLoProperties != null) {
							// Goes to the IxtadorPath overload, which builds the lead-in/out
							// result shapes and dispatches each one.
							VectorDocumentUtil.ProcessMarkingAShape(ixtadorPath, liLoProperties, laserSettings, laserProperties, serialNumberVariableSettings,
																	drawingZ, vectorDocument, projectSettings, stageViewUnit, isDryRun);
						} else if (cutterCompensationProperties != null && cutterCompensationProperties.Width > 0) {
							/// LAYER CUTTER COMPPENSATION orientation
							float resolution = ShapeExtenderExtensions.GetMaximumSegmentationError((IxtadorShape)ixtadorPath);
							float shapeZ = ShapeExtenderExtensions.GetZ((IxtadorShape)ixtadorPath);
							// The path is exploded into dots, lines, polylines and arcs at its
							// segmentation tolerance. Each piece has its Z reset to 0 and gets the
							// path Z through drawingZ instead, so the offset counts once: path Z 2
							// with drawingZ 1 gives the pieces drawingZ 3.
							IEnumerator<IxtadorShape> enumerator = ShapeExploder.ExplodeShapes(ixtadorPath,
																						   ExplodeOption.DotsLinesPolylinesAndArcs,
																						   false, resolution).ResultShapes.GetEnumerator();
							while (enumerator.MoveNext()) {
								IxtadorShape s = enumerator.Current;
								ShapeExtenderExtensions.SetZ(s, 0f);
								// The path's cutter compensation is attached to each exploded
								// piece before it is dispatched.
								ShapeExtenderExtensions.SetCutterCompensation(s, cutterCompensationProperties);
								ProcessMarkingAShape(s, laserSettings, laserProperties,
													 serialNumberVariableSettings, drawingZ + shapeZ, vectorDocument, projectSettings,
													 stageViewUnit, isDryRun);
							}
						} else {
							// Plain path without lead-in/out or compensation: it is exploded the
							// same way, with Z reset on the pieces and the path Z carried in
							// drawingZ.
							float resolution = ShapeExtenderExtensions.GetMaximumSegmentationError((IxtadorShape)ixtadorPath);
							float shapeZ = ShapeExtenderExtensions.GetZ((IxtadorShape)ixtadorPath);
							IEnumerator<IxtadorShape> enumerator =
								ShapeExploder.ExplodeShapes((IxtadorShape)ixtadorPath, ExplodeOption.DotsLinesPolylinesAndArcs,
															false, resolution).ResultShapes.GetEnumerator();
							while (enumerator.MoveNext()) {
								IxtadorShape s = enumerator.Current;
								ShapeExtenderExtensions.SetZ(s, 0f);
								ProcessMarkingAShape(s, laserSettings, laserProperties,
													 serialNumberVariableSettings, drawingZ + shapeZ, vectorDocument, projectSettings,
													 stageViewUnit, isDryRun);
							}
						}
						break;
					case IxtadorShapeType.Group:
						IxtadorGroup ixtadorGroup = shape as IxtadorGroup;
						// With a document, ProcessMarkingAGroupShape handles per-child laser
						// properties and repeat counting. Without one, the children are simply
						// recursed with the group Z added and a null document passed on.
						if (vectorDocument != null) {
							VectorDocumentUtil.ProcessMarkingAGroupShape(ixtadorGroup, laserSettings, laserProperties,
																		 serialNumberVariableSettings, drawingZ, vectorDocument, projectSettings, stageViewUnit,
																		 isDryRun);
						} else {
							float z = ShapeExtenderExtensions.GetZ((IxtadorShape)ixtadorGroup);
							IEnumerator<IxtadorShape> enumerator = ixtadorGroup.ShapeList.GetEnumerator();
							while(enumerator.MoveNext()) {
								ProcessMarkingAShape(enumerator.Current, laserSettings, laserProperties,
													 serialNumberVariableSettings, z + drawingZ, null, projectSettings, stageViewUnit, isDryRun);
							}
						}
						break;
					case IxtadorShapeType.Spiral:
						IxtadorSpiral spiral = shape as IxtadorSpiral;
						// Spirals go through ProcessMarkingAShape2D_IxtadorSpiral with the
						// spiral's own segmentation tolerance.
						VectorDocumentUtil.ProcessMarkingAShape2D_IxtadorSpiral(shape, drawingZ, vectorDocument, ShapeExtenderExtensions.GetMaximumSegmentationError((IxtadorShape)spiral));
						break;
					case IxtadorShapeType.RectangularArray: 
						IxtadorRectangularArray rectangularArrayShape = shape as IxtadorRectangularArray;
						// The array's Z is added once for all elements. Each element from
						// ExplodedArrayShapes is then dispatched like any other shape, so arrays
						// of groups or text recurse further.
						float rectangularShapeLocationZ = ShapeExtenderExtensions.GetZ((IxtadorShape)(shape as IxtadorRectangularArray));
						IEnumerator<IxtadorShape> rectangularArrayShapeEnumerator = rectangularArrayShape.ExplodedArrayShapes.GetEnumerator();
						while(rectangularArrayShapeEnumerator.MoveNext()) {
							ProcessMarkingAShape(rectangularArrayShapeEnumerator.Current, laserSettings, laserProperties,
												 serialNumberVariableSettings, rectangularShapeLocationZ + drawingZ, vectorDocument,
												 projectSettings, stageViewUnit, isDryRun);
						}
						break;
					case IxtadorShapeType.PolarArray: 
						IxtadorPolarArray polarArrayShape = shape as IxtadorPolarArray;
						// Same handling as the rectangular array: the polar array's Z is added and
						// each exploded element is dispatched.
						float polarShapeLocationZ = ShapeExtenderExtensions.GetZ((IxtadorShape)(shape as IxtadorPolarArray));
						IEnumerator<IxtadorShape> polarArrayShapeEnumerator = polarArrayShape.ExplodedArrayShapes.GetEnumerator();
						while (polarArrayShapeEnumerator.MoveNext()) {
							ProcessMarkingAShape(polarArrayShapeEnumerator.Current, laserSettings, laserProperties,
												 serialNumberVariableSettings, polarShapeLocationZ + drawingZ, vectorDocument,
												 projectSettings, stageViewUnit, isDryRun);
						}
						break;
					case IxtadorShapeType.Image:
						IxtadorImage ixtadorImage = shape as IxtadorImage;
						IxtadorRectangle ixtadorImageRect = new IxtadorRectangle();
						bool res = ixtadorImage.Boundary(ixtadorImageRect);
						// The raster shape is built from the image with the given laser
						// properties, Z offset, stage unit and dry-run flag.
						RasterImageShape rasterImageShape = ShapeImageUtil.GetRasterImageShape(ixtadorImage, laserProperties, drawingZ, stageViewUnit, isDryRun);
						// An image counts as dynamic only when its extender has ImageProperties
						// registered and that property's IsDynamic is set; otherwise it is added
						// as a static raster.
						if (ShapeExtenderExtensions.HasExtenderProperty((IxtadorShape)ixtadorImage, ImageProperties.ImagePropertiesPropertyName) &&
							ixtadorImage.Extender.GetProperty<ImageProperties>(ImageProperties.ImagePropertiesPropertyName).IsDynamic) {
							vectorDocument.AddDynamicRasterImage(rasterImageShape);
						}
						else {
							vectorDocument.AddRasterImage(rasterImageShape);
						}
						break;
					case CutterCompensatedShape.CutterCompensatedShapeType:
						CutterCompensatedShape cutterCompensationPathShape = shape as CutterCompensatedShape;

						// Each resulting compensated shape is dispatched with the same drawingZ;
						// no extra Z offset is added for this wrapper.
						IEnumerator<IxtadorShape> cutterShapeEnumerator = cutterCompensationPathShape.ResultedCutterShapeList.GetEnumerator();
						while(cutterShapeEnumerator.MoveNext()) {
							ProcessMarkingAShape(cutterShapeEnumerator.Current, laserSettings, laserProperties,
												 serialNumberVariableSettings, drawingZ, vectorDocument, projectSettings, stageViewUnit, isDryRun);
						}
						break;
					case LeadInLeadOutShape.LeadInLeadOutShapeType:
						LeadInLeadOutShape leadInOutShape = shape as LeadInLeadOutShape;

						/// LAYER LEADIN/LEADOUT
						if (leadInOutShape.OriginalShape != null) {
							LILOProperties leadInOutProperties = leadInOutShape.LeadInOutProperties;

							if (leadInOutShape.OriginalShape.ShapeType == IxtadorShapeType.Polyline) {
								ScanDeviceShapeConverter.AddShape(vectorDocument, leadInOutShape.OriginalShape as IxtadorPolyline,
																					  leadInOutProperties, drawingZ);
							} else if (leadInOutShape.OriginalShape.ShapeType == IxtadorShapeType.Path) {
								VectorDocumentUtil.ProcessMarkingAShape(leadInOutShape.OriginalShape as IxtadorPath, leadInOutProperties, laserSettings, 
																		laserProperties, serialNumberVariableSettings, drawingZ, vectorDocument,
																		projectSettings, stageViewUnit, isDryRun);
							}
						}
						break;
					default: { }
						break;
				}

				return ret;
			}
			catch(Exception ex) {
				throw;
			}
		}

		/// <summary>
		/// It explodes a shape and marks each of the resulting shapes.
		/// </summary>
		private static void ProcessMarkingAnExplodedShape(IxtadorShape shape, LaserSettings laserSettings, LaserProperties laserProperties,
														  SerialNumberVariableSettings serialNumberVariableSettings, float drawingZ, VectorImage vectorDocument,
														  ProjectSettings projectSettings, Unit stageViewUnit, bool isDryRun) {
			// The shape's Z is read once and added to drawingZ, while every piece's own Z is reset
			// to 0 so the offset is not counted twice. Text at Z 1.5 under drawingZ 2 sends its
			// pieces down with drawingZ 3.5.
			float shapeZ = ShapeExtenderExtensions.GetZ((IxtadorShape)shape);
			IEnumerator<IxtadorShape> enumerator = ShapeExploder.ExplodeShapes(shape, ExplodeOption.DotsLinesPolylinesAndArcs,
																		   false, ShapeExtenderExtensions.GetMaximumSegmentationError((IxtadorShape)shape)).ResultShapes.GetEnumerator();
			while (enumerator.MoveNext()) {
				IxtadorShape s = enumerator.Current;
				ShapeExtenderExtensions.SetZ(s, 0f);
				ProcessMarkingAShape(s, laserSettings, laserProperties, serialNumberVariableSettings, shapeZ + drawingZ, vectorDocument,
									 projectSettings, stageViewUnit, isDryRun);
			}
		}

		/// <summary>
		/// It process a drill 2D shape to translate marking device drill 2D shape.
		/// </summary>
		private static void DrillShape2D(DrillShape drillShape, LaserProperties laserProperties, float drawingZ, WelveVex.ScanDevice.VectorBase vectorDocument,
										ProjectSettings projectSettings, Unit stageViewUnit, bool isDryRun) {
			// Builds a device drill shape in one of four ways: jump-and-drill, point-and-shoot,
			// circle or spiral. Each drill point is mapped from the drill shape's local box into
			// drawing coordinates. When the recipe yields no pattern or no pass recipes, an error
			// dialog is shown unless this is a dry run.
			try {
				IList<ControlledDrillPattern> drillPatternList = new List<ControlledDrillPattern>();
				IList<WelveVex.ScanDevice.Base.JumpAndDrillShapePattern> jumpAndDrillPatternList =
					new List<WelveVex.ScanDevice.Base.JumpAndDrillShapePattern>();
				IList<DrillPassRecipe> drillPassRecipeList = new List<DrillPassRecipe>();
				// UpdatePassRecipeAndDrillPatternWithLoadingDrillRecipe fills drillPassRecipeList
				// and sets drillPattern through ref, using the stage unit type.
				DrillPattern drillPattern = null;
				/// Updating Drill shape drilling pattern with used recipe 
				PropertyViewer.DrillShapePropertyUtil.UpdatePassRecipeAndDrillPatternWithLoadingDrillRecipe(drillShape, drillPassRecipeList,
																											 ref drillPattern, stageViewUnit.UnitType);

				// A pattern and at least one pass recipe are both required; otherwise control goes
				// to the error message below.
				if(drillPattern != null && drillPassRecipeList != null && drillPassRecipeList.Count > 0) {
					/// Returning a matrix containing the affine transformation necessary to align the drill shape to
					/// the given rectangle
					Matrix transformMatrix = new Matrix();
					// All steps use Append, so they apply in this order: move the box's lower-left
					// corner to the origin, scale to Width and Height, flip, shear, rotate, then
					// move to Location. A box from (2,3) to (12,8) with Width 20 and Height 10
					// scales by (2,2), so point (7,5) becomes (5,2) and then (10,4).
					transformMatrix.Translate(-drillShape.CbnLowerLeftCorner.X, -drillShape.CbnLowerLeftCorner.Y, MatrixOrder.Append);
					// When both sizes are zero no scaling is applied. A zero width or height keeps
					// that axis at scale 1 instead of collapsing it.
					if (drillShape.Width != 0 || drillShape.Height != 0) {
						if (drillShape.Width == 0) {
							transformMatrix.Scale(1, (drillShape.Height / (drillShape.CbnUpperRightCorner.Y - drillShape.CbnLowerLeftCorner.Y)), MatrixOrder.Append);
						} else if (drillShape.Height == 0) {
							transformMatrix.Scale((drillShape.Width / (drillShape.CbnUpperRightCorner.X - drillShape.CbnLowerLeftCorner.X)), 1, MatrixOrder.Append);
						} else { 
							transformMatrix.Scale((drillShape.Width / (drillShape.CbnUpperRightCorner.X - drillShape.CbnLowerLeftCorner.X)),
												  (drillShape.Height / (drillShape.CbnUpperRightCorner.Y - drillShape.CbnLowerLeftCorner.Y)), MatrixOrder.Append);
						}
					}

					// Mirroring x flips the range 0..Width to -Width..0, so the shift by Width
					// moves it back into 0..Width.
					if (drillShape.FlippedHorizontally) {
						transformMatrix.Scale(-1, 1, MatrixOrder.Append);
						transformMatrix.Translate(drillShape.Width, 0, MatrixOrder.Append);
					}

					// ItalicAngle is in radians. The x shear factor is its tangent, so an angle of
					// 0 adds no shear.
					transformMatrix.Shear((float)Math.Tan(drillShape.ItalicAngle), 0, MatrixOrder.Append);
					// Matrix.Rotate takes degrees, so the radian angle is converted: π/2 becomes
					// 90.
					transformMatrix.Rotate(drillShape.DrillShapeAngle * 180 / (float)Math.PI, MatrixOrder.Append);
					transformMatrix.Translate(drillShape.Location.X, drillShape.Location.Y, MatrixOrder.Append);

					// GDI+ stores Elements as [M11, M12, M21, M22, dx, dy] and maps x' = x·M11 +
					// y·M21 + dx, y' = x·M12 + y·M22 + dy. The locals take Elements[2] as m12 and
					// Elements[1] as m21, so the formulas below give the same result as the
					// matrix's own point transform.
					float m11 = transformMatrix.Elements[0];
					float m12 = transformMatrix.Elements[2];
					float m21 = transformMatrix.Elements[1];
					float m22 = transformMatrix.Elements[3];
					float offsetX = transformMatrix.OffsetX;
					float offsetY = transformMatrix.OffsetY;

					// Jump-and-drill is tried first. Once its builder returns true the method
					// returns, even when the list stayed empty and no drill was added.
					if(VectorDocumentUtil.UpdateJumpAndDrillPatternList(drillShape, drillPattern, drillPassRecipeList,
																		jumpAndDrillPatternList, laserProperties, projectSettings)) {
						if (jumpAndDrillPatternList.Count > 0) {
							WelveVex.ScanDevice.DrillShape ixtadorDrillShape = new WelveVex.ScanDevice.DrillShape(jumpAndDrillPatternList);
							// Every drill point is transformed into drawing space, and the parent
							// Z offset is added to its own Z.
							foreach(DrillPoint dp in drillShape.DrillPointList) {
								float drawingPointX = m11 * dp.X + m12 * dp.Y + offsetX;
								float drawingPointY = m21 * dp.X + m22 * dp.Y + offsetY;
								ixtadorDrillShape.AddJumpAndDrillPoint(drawingPointX, drawingPointY, dp.Z + drawingZ);
							}

							vectorDocument.AddDrill(ixtadorDrillShape);
						}
						return;
					}

					// Reached for other pattern types, or for jump-and-drill when some pass recipe
					// was of another type. In that second case UpdateDrillPatternList returns true
					// without adding anything, so the empty-list check stops here.
					if(UpdateDrillPatternList(drillShape, drillPattern, drillPassRecipeList, drillPatternList,
											  laserProperties) && drillPatternList.Count > 0) {
						/// creating a vector drill pattern to send drilling data to the marking device.
						if(drillPattern.DrillingType == DrillPatternType.PointAndShoot) {
							// The app's execute mode maps to the device enum: WholeShape stays
							// WholeShape and any other value becomes PointByPoint.
							PointAndShootDrillPattern spd = (PointAndShootDrillPattern)drillPattern;
							WelveVex.ScanDevice.Base.DrillPatternExecuteMode mode =
								(spd.DrillPatternExecutionMode == ScanMaster.Data.Drill.DrillPatternExecuteMode.WholeShape) ? WelveVex.ScanDevice.Base.DrillPatternExecuteMode.WholeShape :
									WelveVex.ScanDevice.Base.DrillPatternExecuteMode.PointByPoint;
							WelveVex.ScanDevice.DrillShape ixtadorDrillShape = new WelveVex.ScanDevice.DrillShape(drillPatternList, mode);
							foreach(DrillPoint dp in drillShape.DrillPointList) {
								float drawingPointX = m11 * dp.X + m12 * dp.Y + offsetX;
								float drawingPointY = m21 * dp.X + m22 * dp.Y + offsetY;
								ixtadorDrillShape.AddPointAndShootPoint(drawingPointX, drawingPointY, dp.Z + drawingZ);
							}

							vectorDocument.AddDrill(ixtadorDrillShape);
						} else if(drillPattern.DrillingType == DrillPatternType.Circle) {
							CircleDrillPattern drillCirclePattern = (CircleDrillPattern)drillPattern;
							WelveVex.ScanDevice.Base.DrillPatternExecuteMode mode =
								(drillCirclePattern.DrillPatternExecutionMode == ScanMaster.Data.Drill.DrillPatternExecuteMode.WholeShape) ? WelveVex.ScanDevice.Base.DrillPatternExecuteMode.WholeShape :
									WelveVex.ScanDevice.Base.DrillPatternExecuteMode.PointByPoint;

							WelveVex.ScanDevice.DrillShape ixtadorDrillShape = new WelveVex.ScanDevice.DrillShape(drillPatternList, mode);
							// With UsePointRadiusAsMaxRadius, each point keeps its own Radius;
							// otherwise every point gets the pattern's MaxRadius.
							if(drillCirclePattern.UsePointRadiusAsMaxRadius) {
								foreach(DrillPoint dp in drillShape.DrillPointList) {
									float drawingPointX = m11 * dp.X + m12 * dp.Y + offsetX;
									float drawingPointY = m21 * dp.X + m22 * dp.Y + offsetY;
									ixtadorDrillShape.AddCirclePoint(drawingPointX, drawingPointY, dp.Z + drawingZ, dp.Radius);
								}
							}
							else {
								foreach(DrillPoint dp in drillShape.DrillPointList) {
									float drawingPointX = m11 * dp.X + m12 * dp.Y + offsetX;
									float drawingPointY = m21 * dp.X + m22 * dp.Y + offsetY;
									ixtadorDrillShape.AddCirclePoint(drawingPointX, drawingPointY, dp.Z + drawingZ, drillCirclePattern.MaxRadius);
								}
							}
							vectorDocument.AddDrill(ixtadorDrillShape);
						} else if(drillPattern.DrillingType == DrillPatternType.Spiral) {
							SpiralDrillPattern spiral = (SpiralDrillPattern)drillPattern;
							WelveVex.ScanDevice.Base.DrillPatternExecuteMode mode =
								(spiral.DrillPatternExecutionMode == ScanMaster.Data.Drill.DrillPatternExecuteMode.WholeShape) ? WelveVex.ScanDevice.Base.DrillPatternExecuteMode.WholeShape :
									WelveVex.ScanDevice.Base.DrillPatternExecuteMode.PointByPoint;
							WelveVex.ScanDevice.DrillShape ixtadorDrillShape = new WelveVex.ScanDevice.DrillShape(drillPatternList, mode);
							foreach(DrillPoint dp in drillShape.DrillPointList) {
								float drawingPointX = m11 * dp.X + m12 * dp.Y + offsetX;
								float drawingPointY = m21 * dp.X + m22 * dp.Y + offsetY;
								ixtadorDrillShape.AddSpiralPoint(drawingPointX, drawingPointY, dp.Z + drawingZ);
							}

							vectorDocument.AddDrill(ixtadorDrillShape);
						}
					}
					// Once a pattern and recipes were found, the method returns here whether or
					// not a drill was added, so the error dialog is skipped.
					return;
				}

				// when dry run, drilling shape display only
				if(!isDryRun) {
					// The message has three lines, with EYJ.A(3837) as the fallback when the shape
					// has no name. Recipe-based shapes also name the drilling recipe in the first
					// line. In a dry run the shape is only displayed, so no dialog is shown and no
					// drill is added.
					string errstr = string.Empty;
					string name = drillShape.GetName();

					if(string.IsNullOrEmpty(name))
						name = EYJ.A(3837);

					if(drillShape.UseDrillingRecipe) {
						string str1 = string.Format(EYJ.A(3860),
													drillShape.DrillRecipeOfUseRecipeMode.DrillingName, name);
						string str2 = EYJ.A(3979);
						errstr = str1 + Environment.NewLine + str2;
						string str3 = string.Format(EYJ.A(4114), name);
						errstr = errstr + Environment.NewLine + str3;
					} else {
						string str1 = string.Format(EYJ.A(4225),
													name);
						string str2 = EYJ.A(4280);
						errstr = str1 + Environment.NewLine + str2;
						string str3 = string.Format(EYJ.A(4114), name);
						errstr = errstr + Environment.NewLine + str3;
					}

					// The dialog's result is not used. The method then returns normally with
					// nothing added for this drill shape.
					DialogResult dialogResult = MessageBoxUtil.ShowError(errstr);
				}
			} catch(Exception ex) {
				throw;
			}
        }

		private static void ProcessMarkingAShape2D_IxtadorSpiral(IxtadorShape shape, float drawingZ, VectorBase vectorDocument, float resolution)
		{
			// Copies every spiral parameter to the device SpiralShape, adding drawingZ only to the
			// center point's Z. The tolerance is passed to AddSpiral with the shape.
			IxtadorSpiral spiral = (IxtadorSpiral)shape;

			SpiralShape sp = new SpiralShape();
			sp.Angle = spiral.Angle;
			sp.CenterPoint = new WelveVex.ScanDevice.Base.Point3D(spiral.CenterPoint.X, spiral.CenterPoint.Y, spiral.CenterPoint.Z + drawingZ);
			sp.Clockwise = spiral.Clockwise;
			sp.InnerRadius = spiral.InnerRadius;
			sp.InnerRotations = spiral.InnerRotations;
			sp.OuterRadius = spiral.OuterRadius;
			sp.OuterRotations = spiral.OuterRotations;
			sp.Outwards = spiral.Outwards;
			sp.Pitch = spiral.Pitch;
			sp.ReturnToStart = spiral.ReturnToStart;
			vectorDocument.AddSpiral(sp, resolution);
		}

        /// <summary>
        /// It creates laser parameters from a laser property and laser settings.
        /// </summary>
        /// <param name="laserSettings"></param>
        /// <param name="variableProperties"></param>
        /// <returns></returns>
        private static LaserParameters CreateLaserParameters(LaserSettings laserSettings, LaserVariableProperties variableProperties, Unit sourceUnit) {
            // Fills device parameters for one project laser variable. Distances use the project
            // unit through ConvertSourceUnitType, angles use radians and times use microseconds.
            LaserParameters laserParameters = new LaserParameters();

			laserParameters.Name = variableProperties.VariableName;

			laserParameters.SetDistanceUnit(ConvertSourceUnitType(sourceUnit.UnitType));
            laserParameters.SetAngleUnit(AngleUnit.Radians);
            laserParameters.SetTimeUnit(TimeUnit.Microseconds);
			laserParameters.MarkingPowerPercentage = variableProperties.Power;
			laserParameters.MarkingSpeed = variableProperties.MarkingSpeed;
			laserParameters.JumpSpeed = variableProperties.JumpSpeed;
			laserParameters.JumpDelay = variableProperties.JumpDelay;
			laserParameters.LaserOnDelay = variableProperties.LaserOnDelay;
			laserParameters.LaserOffDelay = variableProperties.LaserOffDelay;
			laserParameters.MarkDelay = variableProperties.MarkDelay;
			laserParameters.PolyDelay = variableProperties.PolyDelay;
			laserParameters.PipelineDelay = variableProperties.PipelineDelay;
			laserParameters.WobbleOverlapPercentage = variableProperties.WobbleOverlapPercentage;
			laserParameters.WobbleThickness = variableProperties.WobbleThickness;
			laserParameters.ModulationFrequency = variableProperties.ModulationFrequency;
			laserParameters.ChannelOneDutyCycle = variableProperties.DutyCycleOne;
			laserParameters.ChannelTwoDutyCycle = variableProperties.DutyCycleTwo;
			// The pulse waveform is sent only when the laser config displays it; otherwise it is
			// sent as 0.
			if (laserSettings.Config.Display.PulseWaveformVisibility) {
				laserParameters.PulseWaveform = variableProperties.PulseWaveform;
			} else {
				laserParameters.PulseWaveform = 0;
			}

			// When power depends on duty cycle, both channels take the Power value, so Power 40
			// sends 40 on each. This replaces the duty cycles assigned a few lines above.
			if (laserSettings.Config.PowerDependsOnDutyCycle) {
				laserParameters.ChannelOneDutyCycle = variableProperties.Power;
				laserParameters.ChannelTwoDutyCycle = variableProperties.Power;
			} else {
				laserParameters.ChannelOneDutyCycle = variableProperties.DutyCycleOne;
				laserParameters.ChannelTwoDutyCycle = variableProperties.DutyCycleTwo;
            }

            laserParameters.RepeatCount = variableProperties.RepeatCount;
			laserParameters.VelocityCompensationMode = variableProperties.VelocityCompensationMode;
			laserParameters.VelocityCompensationLimit = variableProperties.VelocityCompensationLimit;
			laserParameters.VelocityCompensationAggressiveness = variableProperties.VelocityCompensationAggressiveness;
			laserParameters.MaxRadialError = variableProperties.MaxRadialError;
			laserParameters.BreakAngle = variableProperties.BreakAngle;

			// A wobble pattern is set only when wobble is enabled and a pattern exists. Otherwise
			// WobblePattern keeps whatever a new LaserParameters holds.
			if(variableProperties.EnableWobble) {
				if((variableProperties.WobblePattern != null)) {
					laserParameters.WobblePattern = variableProperties.WobblePattern;
				}
			}
			
            return laserParameters;
        }


		/// <summary>
		/// It returns shape laser properties.
		/// </summary>
		/// <param name="shape"></param>
		/// <returns></returns>
		private static LaserProperties GetShapeLaserProperties(IxtadorShape shape) {
			// A group whose EYJ.A(3757) flag is set returns null. ProcessMarkingAGroupShape reads
			// the same flag as "children have their own laser property" and treats null as "use
			// the group's properties".
			if(shape is IxtadorGroup) {
				IxtadorGroup gsigroup = shape as IxtadorGroup;

				if ((gsigroup.Extender != null) && gsigroup.Extender.IsPropertyRegistered(EYJ.A(3757)) &&
					gsigroup.Extender.GetProperty<bool>(EYJ.A(3757))) {
					return null;
				}
			}

			return LaserPropertiesUtilityFunctions.GetShapeLaserProperties(shape);
		}

		/// <summary>
		/// It returns shape laser properties.
		/// </summary>
		/// <param name="shape"></param>
		private static LaserProperties GetShapeLaserProperties(IxtadorShape shape, IxtadorLayer layer, ScanImage scanImage, ProjectSettings projectSettings) {
			// A group with the EYJ.A(3757) flag set falls back to its layer's laser properties.
			// Any other shape gets the properties resolved for it within its layer and scan image.
			if (shape is IxtadorGroup) {
				IxtadorGroup gsigroup = shape as IxtadorGroup;

				if ((gsigroup.Extender != null) && gsigroup.Extender.IsPropertyRegistered(EYJ.A(3757)) &&
					gsigroup.Extender.GetProperty<bool>(EYJ.A(3757))) {
					return LaserPropertiesUtilityFunctions.GetLayerLaserProperties(layer, scanImage);
				}
			}

			LaserProperties laserProperties = LaserPropertiesUtilityFunctions.GetShapeLaserProperties(shape, layer, scanImage);

			if(laserProperties != null) {
				// Image shapes get a clone so the shared properties are not changed. With polygon
				// scanning enabled, the speed comes from the polygon head and the modulation
				// frequency is recalculated. Otherwise a raster marking speed is calculated, and
				// null properties are returned unchanged.
				if(shape.ShapeType == IxtadorShapeType.Image) {
					IxtadorImage ixtadorImage = (IxtadorImage)shape;
					LaserProperties newLaserProperty = laserProperties.Clone();
					if (projectSettings.PolygonScanningHeadSupportData != null) {
						if (projectSettings.PolygonScanningHeadSupportData.PolygonScanningEnabled) {
							/// Modifying laser property's marking speed with polygon scanner's speed
							newLaserProperty.MarkingSpeed = projectSettings.PolygonScanningHeadSupportData.MarkingSpeed;
							newLaserProperty.ModulationFrequency = RasterShapeSupportiveUtil.CalculatePolygonScanningHeadModulationFrequency(ixtadorImage, newLaserProperty,
																																			projectSettings.PolygonScanningHeadSupportData,
																																			projectSettings.DefaultUnit);
							laserProperties = newLaserProperty;
							return laserProperties;
						}
					}
					newLaserProperty.MarkingSpeed = RasterShapeSupportiveUtil.CalculateRasterMarkingSpeed(ixtadorImage, newLaserProperty,
																										  projectSettings.PolygonScanningHeadSupportData,
																										  projectSettings.DefaultUnit); 
					laserProperties = newLaserProperty;
				}
			}

			return laserProperties;
		}

		/// <summary>
		/// It sets current lase settings with current laser properties.
		/// </summary>
		/// <param name="currentLaserSettings"></param>
		/// <param name="laserProperties"></param>
		/// <param name="vectorDocument"></param>
		private static void SetCurrentLaserSettings(LaserSettings currentLaserSettings, LaserProperties laserProperties, VectorImage vectorDocument) {
			// Called before a shape's geometry is added, so the device parameters in the document
			// are in effect for that shape.
			ScanMaster.Utils.LaserPropertyHelper.ApplyLaserProperties(currentLaserSettings, laserProperties, vectorDocument);
		}

		/// <summary>
		/// It adds the device license keys required by the scan image to the marking device document.
		/// </summary>
		/// <param name="scanImage"></param>
		/// <param name="vectorDocument"></param>
		private static void SetScanImageData(ScanImage scanImage, VectorImage vectorDocument) {
			// For each license key required by the scan image, a public instance method is found
			// by name on the document's runtime type and invoked with two strings. The second
			// string is the key's integer value in invariant culture, so key value 5 is sent as
			// "5". With no required keys nothing is invoked.
			foreach(DeviceLicenseKey licenseKey in scanImage.RequiredDeviceLicenseKeys) {
				MethodInfo type = vectorDocument.GetType().GetMethod(EYJ.A(4345), BindingFlags.Instance | BindingFlags.Public);
				object ret = type.Invoke(vectorDocument, new object[] { EYJ.A(4368),
																		((int)licenseKey).ToString(CultureInfo.InvariantCulture) });
			}
		}

		/// <summary>
		/// It updates jump and drill pass recipe list from a drill pattern passrecipe list and laser properties.
		/// </summary>
		/// <param name="drillShape"></param>
		/// <param name="pattern"></param>
		/// <param name="drillPassRecipe"></param>
		/// <param name="drillPatternList"></param>
		/// <param name="laserProperties"></param>
		/// <returns></returns>
		private static bool UpdateDrillPatternList(DrillShape drillShape, DrillPattern drillPattern, IList<DrillPassRecipe> drillPassRecipe,
												   IList<ControlledDrillPattern> drillPatternList, LaserProperties laserProperties) {
			// Returns true for jump-and-drill patterns without adding anything, since
			// UpdateJumpAndDrillPatternList handles those. Otherwise each pass recipe adds one
			// device pattern. An unknown recipe type makes the result false, but the loop goes on
			// and earlier entries stay in the list. The pattern must be the same kind as the
			// recipe, or the cast throws InvalidCastException.
			bool checkList = true;
			if(drillPattern.DrillingType != DrillPatternType.JumpAndDrill) {
				checkList = true;
				foreach(DrillPassRecipe passRecipe in drillPassRecipe) {
					DrillPassRecipeType passRecipeType = passRecipe.PassRecipeType;
					switch(passRecipeType) {
						case DrillPassRecipeType.Circle:
							CirclePassRecipe circlePassRecipe = (CirclePassRecipe)passRecipe;
							CircleDrillPattern circleDrillPattern = (CircleDrillPattern)drillPattern;
							
							WelveVex.ScanDevice.Base.CircleDrillShapePattern circlePattern =
								new WelveVex.ScanDevice.Base.CircleDrillShapePattern(circleDrillPattern.MinRadius,
								circleDrillPattern.DeltaRadius, GetDrillingLaserParameters(circleDrillPattern, circlePassRecipe, laserProperties),
								circleDrillPattern.UsePointRadiusAsMaxRadius, circleDrillPattern.MaxRadius, circleDrillPattern.RevsPerCircle,
								circleDrillPattern.IsClockwise, circleDrillPattern.IsConcentricCirclesEnabled);

							drillPatternList.Add(circlePattern);

							break;
						case DrillPassRecipeType.Spiral:
							SpiralPassRecipe spiralPassRecipe = (SpiralPassRecipe)passRecipe;
							SpiralDrillPattern spiralDrillPattern = (SpiralDrillPattern)drillPattern;

							WelveVex.ScanDevice.Base.SpiralDrillShapePattern spiralPattern =
								new WelveVex.ScanDevice.Base.SpiralDrillShapePattern(
								spiralDrillPattern.InnerRadius, spiralDrillPattern.OuterRadius, spiralDrillPattern.Pitch, spiralDrillPattern.InnerRotations,
								spiralDrillPattern.OuterRotations, spiralDrillPattern.Clockwise, spiralDrillPattern.Outwards, spiralDrillPattern.ReturnToStart,
								spiralDrillPattern.Angle, GetDrillingLaserParameters(spiralDrillPattern, spiralPassRecipe, laserProperties));
							drillPatternList.Add(spiralPattern);

							break;
						case DrillPassRecipeType.PointAndShoot:
							PointAndShootPassRecipe pasPassRecipe = (PointAndShootPassRecipe)passRecipe;
							PointAndShootDrillPattern pasDrillPattern = (PointAndShootDrillPattern)drillPattern;
							// In pulse burst mode the pattern carries only the on/off/iteration
							// pulses from the recipe and no laser parameters. Without burst mode
							// it carries the recipe's laser-on time and the pass's laser
							// parameters.
							if(pasDrillPattern.UsePulseBurstMode) {
								/// it creates drill and does not sets laser parameters as drill uses current laser settings burst mode data pass recipe laser on time
								/// to modify current burst mode laser on time and off time.
								if(pasPassRecipe.PassRecipeType == DrillPassRecipeType.PointAndShoot) {
									List<WelveVex.ScanDevice.Base.DrillPulse> drillPulseList = new List<WelveVex.ScanDevice.Base.DrillPulse>();
									foreach(DrillPulseRecipe recipe in pasPassRecipe.PulseRecipeList) {
										WelveVex.ScanDevice.Base.DrillPulse drillBurst =
											new WelveVex.ScanDevice.Base.DrillPulse(recipe.PulseOnTime, recipe.PulseOffTime,
											recipe.PulseIterations);
										drillPulseList.Add(drillBurst);
									}

									WelveVex.ScanDevice.Base.PointAndShootDrillShapePattern pasPattern =
										new WelveVex.ScanDevice.Base.PointAndShootDrillShapePattern(drillPulseList);

									drillPatternList.Add(pasPattern);
								}
							} else {
								WelveVex.ScanDevice.Base.PointAndShootDrillShapePattern pasPattern =
									new WelveVex.ScanDevice.Base.PointAndShootDrillShapePattern(pasPassRecipe.LaserOnTime,
									GetDrillingLaserParameters(pasDrillPattern, pasPassRecipe, laserProperties));
								drillPatternList.Add(pasPattern);
							}

							break;
						default:
							checkList = false;
							break;
					}
				}
			}

			return checkList;
		}

		/// <summary>
		/// It updates jump and drill pattern list from a drill pattern and drill pass recipe list.
		/// </summary>
		/// <param name="drillShape"></param>
		/// <param name="pattern"></param>
		/// <param name="drillRecipe"></param>
		/// <param name="jumpAndDrillPatternList"></param>
		/// <param name="laserProperties"></param>
		/// <param name="settings"></param>
		/// <returns></returns>
		private static bool UpdateJumpAndDrillPatternList(DrillShape drillShape, DrillPattern pattern, IList<DrillPassRecipe> drillRecipe,
														  IList<WelveVex.ScanDevice.Base.JumpAndDrillShapePattern> jumpAndDrillPatternList,
														  LaserProperties laserProperties, ProjectSettings settings) {
			// Returns false for any non jump-and-drill pattern, and also when any pass recipe is
			// of another type. Patterns already built from earlier recipes stay in the list in
			// that case. Each jump-and-drill recipe adds one device pattern with its two pulse
			// widths, the project's modulation delay, pulse skew and laser-off lag, and the
			// burst-mode flag.
			bool check = false;

			if(pattern.DrillingType == DrillPatternType.JumpAndDrill) {
				check = true;
				foreach(DrillPassRecipe recipe in drillRecipe) {
					if(recipe.PassRecipeType == DrillPassRecipeType.JumpAndDrill) {
						JumpAndDrillPassRecipe jumpAndDrillPassRecipe = (JumpAndDrillPassRecipe)recipe;
						JumpAndDrillPattern jumpAndDrillPattern = (JumpAndDrillPattern)pattern;
						WelveVex.ScanDevice.Base.JumpAndDrillShapePattern dPattern =
							new WelveVex.ScanDevice.Base.JumpAndDrillShapePattern(jumpAndDrillPassRecipe.PulseWidth1,
							jumpAndDrillPassRecipe.PulseWidth2, settings.LaserModulationDelay, settings.LaserPulseSkew, settings.LaserOffLag,
							jumpAndDrillPattern.UsePulseBurstMode);
						jumpAndDrillPatternList.Add(dPattern);

						// The pattern is already in the list, and the list holds that same object,
						// so pulses appended here still reach the device shape.
						foreach(DrillPulseRecipe pulseRecipe in jumpAndDrillPassRecipe.PulseRecipeList) {
							WelveVex.ScanDevice.Base.DrillPulse pulse = new WelveVex.ScanDevice.Base.DrillPulse(
								pulseRecipe.PulseOnTime, pulseRecipe.PulseOffTime, pulseRecipe.PulseIterations);

							dPattern.AddDrillPulse(pulse);
						}
					} else {
						check = false;
					}
				}
			}
			return check;
		}

		/// <summary>
		/// It returns the laser properties used by a drill pass, either the recipe's own or the shape's.
		/// </summary>
		/// <param name="drillPattern"></param>
		/// <param name="passRecipe"></param>
		/// <param name="shapeLaserProperties"></param>
		/// <returns></returns>
		private static LaserProperties GetDrillingLaserProperties(DrillPattern drillPattern, DrillPassRecipe passRecipe, LaserProperties shapeLaserProperties) {
			// Jump-and-drill passes always use the shape's properties. Point-and-shoot, circle and
			// spiral passes switch to the recipe's own properties only when
			// UseShapeLaserProperties is off.
			LaserProperties laserProperties = shapeLaserProperties;

			if (passRecipe.PassRecipeType != DrillPassRecipeType.JumpAndDrill) {
				PointAndShootPassRecipe pasPassRecipe = passRecipe as PointAndShootPassRecipe;
				CirclePassRecipe circlePassRecipe = passRecipe as CirclePassRecipe;
				SpiralPassRecipe spiralPassRecipe = passRecipe as SpiralPassRecipe;

				if (pasPassRecipe != null) {
					if (!pasPassRecipe.UseShapeLaserProperties) {
						laserProperties = pasPassRecipe.LaserProperties;
					}
				} else if (circlePassRecipe != null) {
					if (!circlePassRecipe.UseShapeLaserProperties) {
						laserProperties = circlePassRecipe.LaserProperties;
					}
				} else if (spiralPassRecipe != null && !spiralPassRecipe.UseShapeLaserProperties) {
					laserProperties = spiralPassRecipe.LaserProperties;
				}
			}

			return laserProperties;
		}

		/// <summary>
		/// It creates marking device laser parameters for a drill pass.
		/// </summary>
		/// <param name="drillPattern"></param>
		/// <param name="passRecipe"></param>
		/// <param name="shapeLaserProperties"></param>
		/// <returns></returns>
		private static LaserParameters GetDrillingLaserParameters(DrillPattern drillPattern, DrillPassRecipe passRecipe, LaserProperties shapeLaserProperties) {
			LaserProperties laserProperties = GetDrillingLaserProperties(drillPattern, passRecipe, shapeLaserProperties);

			// Copies the resolved properties field by field. No distance, angle or time unit,
			// pulse waveform, wobble pattern or duty-cycle override is set here, unlike in
			// CreateLaserParameters.
			return new LaserParameters {
				MarkingPowerPercentage = laserProperties.Power,
				MarkingSpeed = laserProperties.MarkingSpeed,
				JumpSpeed = laserProperties.JumpSpeed,
				JumpDelay = laserProperties.JumpDelay,
				LaserOnDelay = laserProperties.LaserOnDelay,
				LaserOffDelay = laserProperties.LaserOffDelay,
				MarkDelay = laserProperties.MarkDelay,
				PolyDelay = laserProperties.PolyDelay,
				PipelineDelay = laserProperties.PipelineDelay,
				WobbleOverlapPercentage = laserProperties.WobbleOverlapPercentage,
				WobbleThickness = laserProperties.WobbleThickness,
				ModulationFrequency = laserProperties.ModulationFrequency,
				ChannelOneDutyCycle = laserProperties.DutyCycleOne,
				ChannelTwoDutyCycle = laserProperties.DutyCycleTwo,
				VelocityCompensationMode = laserProperties.VelocityCompensationMode,
				VelocityCompensationLimit = laserProperties.VelocityCompensationLimit,
				VelocityCompensationAggressiveness = laserProperties.VelocityCompensationAggressiveness,
				MaxRadialError = laserProperties.MaxRadialError,
				BreakAngle = laserProperties.BreakAngle,
				RepeatCount = laserProperties.RepeatCount,
				Name = laserProperties.VariableName
			};
		}
					
        /// <summary>
        /// Handles one group in one of three modes: children with their own laser properties,
        /// repeat counting for the whole group, or a plain pass with the given properties.
        /// </summary>
        private static void ProcessMarkingAGroupShape(IxtadorGroup group, LaserSettings laserSettings, LaserProperties laserProperties, 
													  SerialNumberVariableSettings serializationVariableSettings, float drawingZ,
													  VectorImage vectorDocument, ProjectSettings projectSettings, Unit stageViewUnit, bool isDryRun) {
            try {
                /// true means each shape has its own laser property, so ignore group laser property
                bool individualShapesHaveOwnLaserProperty = false;
                /// enable this flag if shape/group should be marked multiple times
                bool enablesRepeatCountingIfApplicable = false;

                // Without an extender, or with a key not registered, both flags stay false and the
                // plain pass runs.
                if(group.Extender != null) {
                    if(group.Extender.IsPropertyRegistered(EYJ.A(3757))) {
                        individualShapesHaveOwnLaserProperty = group.Extender.GetProperty<bool>(EYJ.A(3757));
                    }

                    if(group.Extender.IsPropertyRegistered(EYJ.A(3780))) {
                        enablesRepeatCountingIfApplicable = group.Extender.GetProperty<bool>(EYJ.A(3780));
                    }
                }

                /// laserProperties is the group/layer level laser property if there is a group level.
                /// create a copy of laserProperties as there's code that may modify the properties
                LaserProperties tempGroupProperties = laserProperties.Clone();

                // Each child's own properties, or the group clone when it has none, are applied to
                // the document before that child is dispatched. Children here get drawingZ without
                // the group's Z. The return skips the other modes.
                if (individualShapesHaveOwnLaserProperty) {
                    foreach (IxtadorShape shape in group.ShapeList) {
                        LaserProperties tempProperties = GetShapeLaserProperties(shape);
                        if (tempProperties == null)
                            tempProperties = tempGroupProperties;
                        VectorDocumentUtil.SetCurrentLaserSettings(laserSettings, tempProperties, vectorDocument);
                        bool ret = ProcessMarkingAShape(shape, laserSettings, tempProperties, serializationVariableSettings, drawingZ, vectorDocument,
                                                        projectSettings, stageViewUnit, isDryRun);
                    }
                    return;
                }

                // The group's Z is added for the repeat and plain modes only.
                float groupLocationZ = ShapeExtenderExtensions.GetZ((IxtadorShape)group);

                // The group's repeat count is taken, and the clone's count is set to 0 so the
                // child list itself is what repeats. RepeatCount 3 with children A and B emits A,
                // B, A, B, A, B. A count of 0 or less emits nothing.
                if (enablesRepeatCountingIfApplicable) {
                    int repeatCount = tempGroupProperties.RepeatCount;

                    // temporarily set repeat count to 0, the repeat counting is done for the whole group below
                    tempGroupProperties.RepeatCount = 0;
                    for (int iii = 0; iii < repeatCount; ++iii) {
                        foreach (IxtadorShape shape in group.ShapeList) {
                            LaserProperties tempProperties = GetShapeLaserProperties(shape);
                            if (tempProperties == null)
                                tempProperties = tempGroupProperties;

                            // The repeat count of each child's own properties, or the clone's 0,
                            // is written to the document before the child.
                            vectorDocument.SetRepeatCount(tempProperties.RepeatCount);

                            bool ret = ProcessMarkingAShape(shape, laserSettings, tempGroupProperties, serializationVariableSettings, groupLocationZ + drawingZ,
                                                            vectorDocument, projectSettings, stageViewUnit, isDryRun);
                        }
                    }
                } else {
                    // The plain pass dispatches each child with the given properties and the group
                    // Z added. Nothing is applied to the document in this mode, so settings
                    // applied earlier stay in effect.
                    foreach (IxtadorShape shape in group.ShapeList) {
                        bool ret = ProcessMarkingAShape(shape, laserSettings, laserProperties, serializationVariableSettings, groupLocationZ + drawingZ, vectorDocument,
                                                        projectSettings, stageViewUnit, isDryRun);
                    }
                }

            } catch(Exception ex) {
                throw;
            }
        }

		#endregion

		#region static methods

        private static void PopulateLILOShapeOffsetHolderWithShape(IxtadorShape shape, List<ShapeOffsetHolder> shapeOffsetHolderList) {
            // Prepares lead-in/out for one shape and stores a working copy under the
            // lead-in/out entity key. The key is removed when there is no input data or the shape is
            // not supported, so no earlier lead-in/out data is left behind.
            LILOProperties liloProperty = ShapeExtenderExtensions.GetLILOProperties(shape);
            if (liloProperty == null) {
                return;
            }

            if (liloProperty.UserInputData == null) {
                shape.Extender.UnregisterProperty(EYJ.A(4401));
                return;
            }

            /// supported LILO shapes are a closed polyline or a closed path
            if (((shape.ShapeType == IxtadorShapeType.Polyline) && ((IxtadorPolyline)shape).Closed) ||
                ((shape.ShapeType == IxtadorShapeType.Path) && ((IxtadorPath)shape).Closed))
            {
                // The lead-in/out is built on a clone, so the properties returned by
                // GetLILOProperties stay as they were. CreateLeadInOut runs before SetProperty, so
                // the stored copy is stored after that call has used it.
                LILOProperties copyLILO = (LILOProperties)liloProperty.Clone();

                LeadInOutUtil.CreateLeadInOut(shape, copyLILO, shapeOffsetHolderList);

                shape.Extender.SetProperty(EYJ.A(4401), copyLILO);
            } else {
                shape.Extender.UnregisterProperty(EYJ.A(4401));
            }
        }

        private static List<ShapeOffsetHolder> GetShapeOffsetHolderList(ScanImage scanImage) {
            try {
                // The offset holder list is built once per update call from the whole shape
                // document. The same list is then passed to every per-shape lead-in/out step.
                return LeadInOutUtil.GetScanImageShapeOffsetHolderList(scanImage.ShapeDocument.GetEnumerator());
            } catch(Exception ex) {
                throw;
            }
        }

        private static void ProcessMarkingAShape(IxtadorPath shape, LILOProperties properties, ScanMaster.Data.Laser.LaserSettings laserSettings,
												 LaserProperties laserProperties, ScanMaster.Data.SerialNumber.SerialNumberVariableSettings serialNumberVariableSettings,
												 float drawingZ, VectorImage vectorDocument, ProjectSettings projectSettings,
												 Unit stageViewUnit, bool isDryRun) {
			// The path's Z is added to drawingZ for each result shape, and drawingZ itself is also
			// passed to CreateResultedShapes. Unlike the explode loops, the result shapes' own Z
			// is not reset here.
			float shapeZ = ShapeExtenderExtensions.GetZ((IxtadorShape)shape);
			IEnumerator<IxtadorShape> enumerator = LeadInOutUtil.CreateResultedShapes(shape, properties, drawingZ).GetEnumerator();
			while(enumerator.MoveNext()) {
				IxtadorShape s = enumerator.Current;
				bool ret = ProcessMarkingAShape(s, laserSettings, laserProperties, serialNumberVariableSettings, shapeZ + drawingZ, vectorDocument,
												projectSettings, stageViewUnit, isDryRun);
			}
		}

		/// <summary>
		/// Only dynamic barcodes, text and path text with serialization support give a variable ID.
		/// An ID of 0 or less, including every other shape type, returns null. The extender must
		/// hold the matching property, since it is read without a check.
		/// </summary>
		internal static SerialNumberVariableSettings GetSerialNumberVariableSettings(IxtadorShape shape, ScanProject project) {
			SerialNumberVariableSettings ret = null;
			int variableId = 0;
			if(shape.ShapeType == IxtadorShapeType.Barcode) {
				BarcodeProperties barcodeProperties = shape.Extender.GetProperty<BarcodeProperties>(BarcodeProperties.PropertyName);

				if (barcodeProperties.IsDynamic) {
					if (barcodeProperties.IsSerializationSupport) {
						variableId = barcodeProperties.SerializationVariableId;
					}
				}
            } else if(shape.ShapeType == IxtadorShapeType.Text) {
                TextProperties iprop = shape.Extender.GetProperty<TextProperties>(TextProperties.PropertyName);

                if (iprop.IsDynamic && iprop.IsSerializationSupport) {
                    variableId = iprop.SerializationVariableId;
                }
            } else if(shape.ShapeType == IxtadorShapeType.PathText) {
				TextProperties iprop = shape.Extender.GetProperty<TextProperties>(TextProperties.PropertyName);

				if (iprop.IsDynamic) {
					if (iprop.IsSerializationSupport) {
						variableId = iprop.SerializationVariableId;
					}
				}
            }

			if (variableId > 0) {
				ret = PropertyViewer.ViewModel.SerialNumber.SerializationUtil.GetSerializationVariable(variableId, project);
			}


			return ret;
		}

		/// <summary>
		/// Only hour, minute and second of ResetTime are used, so 14:30:05 on any date becomes (14,
		/// 30, 5). The instance passed in is replaced, not modified, and the enabled flag is
		/// copied.
		/// </summary>
		private static ResetNumberAt ResetNumberAt(ResetNumberAt resetNumberAt, ResetNumberInfo resetNumberInfo) {
			try {
				DateTime time = resetNumberInfo.ResetTime;
				resetNumberAt = new ResetNumberAt(resetNumberInfo.ResetTime.Hour, resetNumberInfo.ResetTime.Minute,
												  resetNumberInfo.ResetTime.Second);
				resetNumberAt.IsEnabled = resetNumberInfo.IsEnabled;
				return resetNumberAt;
			} catch(Exception ex) {
                throw;
			}
        }

        #endregion

		#region Vector Document

		/// <summary>
		/// It adds marking shapes to the VectorDocument from ScanImage
		/// </summary>
		/// <param name="manager"></param>
		/// <param name="project"></param>
		/// <param name="scanImage"></param>
		/// <param name="document"></param>
		/// <param name="isDryRun"></param>
		public static void UpdateScanImageVectorDocument(A.ITwoDScanProjectService manager, ScanProject project, ScanImage scanImage,
														 VectorImage document, bool isDryRun) {
			// Layers and shapes are visited in list order, so the device gets them in that order.
			// For each shape, in this order: resolve laser properties, apply them to the document,
			// prepare lead-in/out, find the serialization variable, then dispatch at Z 0 in the
			// shape document's units.
			try {
				LaserProperties laserProperties = null;
				LaserSettings laserSettings = manager.ApplicationService.GetLaserSettingOfLaserType(project.ProjectSettings.LaserType);
				List<ShapeOffsetHolder> shapeOffsetHolderList = GetShapeOffsetHolderList(scanImage);
				for(int ii1 = 0; ii1 < scanImage.ShapeDocument.LayerList.Count; ii1++) {
					IxtadorLayer layer = scanImage.ShapeDocument.LayerList[ii1];

					for(int ii2 = 0; ii2 < layer.ShapeList.Count; ii2++) {
						IxtadorShape shape = layer.ShapeList[ii2];

						// Shapes flagged NotMarkable are never added to the document.
						if ((shape.ShapeFlag & IxtadorShapeFlags.NotMarkable) == 0) {
							laserProperties = GetShapeLaserProperties(shape, layer, scanImage, project.ProjectSettings);
							SetCurrentLaserSettings(laserSettings, laserProperties, document);

							// Update lead-in/lead-out for path shape
							PopulateLILOShapeOffsetHolderWithShape(shape, shapeOffsetHolderList);
							SerialNumberVariableSettings serVariableSettings = GetSerialNumberVariableSettings(shape, project);

							bool ret = ProcessMarkingAShape(shape, laserSettings, laserProperties, serVariableSettings, 0f, document,
															project.ProjectSettings, scanImage.ShapeDocument.Units, isDryRun);
						}

					}

				}

				// License keys are added once, after all shapes.
				SetScanImageData(scanImage, document);
			} catch(Exception ex) {
				throw;
			}
		}


		/// <summary>
		/// It adds marking shapes to the VectorDocument from IxtadorShape
		/// </summary>
		/// <param name="manager"></param>
		/// <param name="project"></param>
		/// <param name="scanImage"></param>
		/// <param name="shapes"></param>
		/// <param name="document"></param>
		/// <param name="isDryRun"></param>
		public static void UpdateScanImageVectorDocument(A.ITwoDScanProjectService manager, ScanProject project, ScanImage scanImage,
														 IEnumerable<IxtadorShape> shapes, VectorImage document, bool isDryRun) {
			try {
				// The searcher finds each given shape's layer index, so properties resolve against
				// the right layer. Shapes are emitted in the order given, not in document order.
				ShapeCompositeIndexSearcher searcher = new ShapeCompositeIndexSearcher(scanImage.ShapeDocument);
				LaserProperties laserProperties = null;
				LaserSettings laserSettings = manager.ApplicationService.GetLaserSettingOfLaserType(project.ProjectSettings.LaserType);
				List<ShapeOffsetHolder> shapeOffsetHolderList = GetShapeOffsetHolderList(scanImage);
				foreach(IxtadorShape shape in shapes) {
					// Same rule as the whole-image overload: shapes flagged NotMarkable are
					// skipped.
					if ((shape.ShapeFlag & IxtadorShapeFlags.NotMarkable) != IxtadorShapeFlags.NotMarkable) {
						// A shape that is not in the scan image's document cannot give a valid
						// layer index, so all given shapes must belong to it.
						int layerIndex = searcher.FindShapeIndex(shape).LayerIndex;
						IxtadorLayer layer = scanImage.ShapeDocument.LayerList[layerIndex];
						laserProperties = GetShapeLaserProperties(shape, layer, scanImage, project.ProjectSettings);
						SetCurrentLaserSettings(laserSettings, laserProperties, document);
						
						// Update lead-in/lead-out for path shape
						PopulateLILOShapeOffsetHolderWithShape(shape, shapeOffsetHolderList);
						SerialNumberVariableSettings serVariableSettings = GetSerialNumberVariableSettings(shape, project);

						bool ret = ProcessMarkingAShape(shape, laserSettings, laserProperties, serVariableSettings, 0f, document,
														project.ProjectSettings, scanImage.ShapeDocument.Units, isDryRun);
					}

				}

				SetScanImageData(scanImage, document);
			} catch(Exception ex) {
				throw;
			}
		}

		/// <summary>
		/// It adds a shape to document with given laser properties. It is mostly used for RTC because sometimes we may not want to update 
		/// the postion of the shape also should not do any updating with the marking device but adding the data from the drawn shape
		/// to target laser setting and vector document to mark all.
		/// </summary>
		/// <param name="laserSettings"></param>
		/// <param name="shape"></param>
		/// <param name="laserProperties"></param>
		/// <param name="project"></param>
		/// <param name="vectorDocument"></param>
		/// <param name="stageViewUnit"></param>
		/// <param name="isDryRun"></param>
		public static void UpdateScanImageVectorDocument(LaserSettings laserSettings, IxtadorShape shape, LaserProperties laserProperties,
														 ScanProject project, VectorImage vectorDocument, Unit stageViewUnit, bool isDryRun) {
			// No layer lookup, lead-in/out preparation or license-key step is done here. With null
			// properties nothing is applied to the document, and null is passed on to the
			// dispatcher.
			try {
				if (laserProperties != null) {
					LaserProperties currentLaserProperties = laserProperties;
					SetCurrentLaserSettings(laserSettings, currentLaserProperties, vectorDocument);
				}

				SerialNumberVariableSettings serializationVariableSettings = GetSerialNumberVariableSettings(shape, project);
				bool ret = ProcessMarkingAShape(shape, laserSettings, laserProperties, serializationVariableSettings, 0f, vectorDocument,
												project.ProjectSettings, stageViewUnit, isDryRun);
			} catch(Exception ex) {
				throw;
			}
		}

		/// <summary>
		/// It converts unit type in marking device units.
		/// </summary>
		/// <param name="unitType"></param>
		/// <returns></returns>
		public static WelveVex.ScanDevice.Base.DistanceUnit ConvertSourceUnitType(Ixtador.Framework.UnitType unitType) {
			// Units other than inch, centimeter included, map to millimeter.
			WelveVex.ScanDevice.Base.DistanceUnit sourceUnit = WelveVex.ScanDevice.Base.DistanceUnit.Millimeters;
			switch(unitType) {
				case Ixtador.Framework.UnitType.Inch:
                    sourceUnit = DistanceUnit.Inches;
                    break;
				default:
					break;
			}

			return sourceUnit;
		}

		/// <summary>
		/// It returns polygon head speed as mm/sec
		/// </summary>
		/// <param name="sourcePreference"></param>
		/// <param name="sourceProject"></param>
		/// <returns></returns>
		public static float GetPolygonHeadSpeed(ApplicationPreference sourcePreference, ScanProject sourceProject) {
			// DryRunSpeed is converted from the application unit to the project unit. It is then
			// multiplied by 10 when the application unit is centimeter and divided by 10 when the
			// project unit is centimeter. With both in centimeters the two factors cancel.
			ApplicationPreference preference = sourcePreference;
			float polygonHeadSpeed = Ixtador.Framework.Unit.ConvertToUnits(sourcePreference.ApplicationDefaultUnit, sourceProject.ProjectSettings.DefaultUnit,
																	   preference.DryRunSpeed);
			Unit sourceUnit = preference.ApplicationDefaultUnit;
			if (sourceUnit.UnitType == UnitType.Centimeter) {
				polygonHeadSpeed = polygonHeadSpeed * 10;
			}
			sourceUnit = sourceProject.ProjectSettings.DefaultUnit;
			if (sourceUnit.UnitType == UnitType.Centimeter) {
				polygonHeadSpeed = polygonHeadSpeed / 10;
			}

			return polygonHeadSpeed;
		}

		public static void ScaleIxtadorRectangle(IxtadorRectangle sourceRectangle, Unit preferenceUnit, Unit projectUnit) {
			// The factor is one preference unit expressed in project units. Both corners are
			// scaled in place by it, so the rectangle is scaled about the origin.
			float scaleFactor = Ixtador.Framework.Unit.ConvertToUnits(preferenceUnit, projectUnit, 1);
			sourceRectangle.LowerLeftPoint.Scale(scaleFactor);
			sourceRectangle.UpperRightPoint.Scale(scaleFactor);
		}

		/// <summary>
		/// It sets the project's laser variables as laser parameters to the scan document.
		/// </summary>
		/// <param name="manager"></param>
		/// <param name="document"></param>
		/// <param name="project"></param>
		public static void UpdateVectorDocumentLaserVariables(A.ITwoDScanProjectService manager, ScanDocument document, ScanProject project) {
			// Builds one LaserParameters per project laser variable, in the order of the Values
			// collection, and sets the whole list on the document in one call.
			LaserSettings laserSettings = manager.ApplicationService.GetLaserSettingOfLaserType(project.ProjectSettings.LaserType);
			Collection<LaserParameters> laserParametersList = new Collection<LaserParameters>();

			foreach (LaserVariable laserVariable in project.LaserVariables.Values) {
				LaserParameters laserParameters = CreateLaserParameters(laserSettings, laserVariable.LaserProperties, project.ProjectSettings.DefaultUnit);
				laserParametersList.Add(laserParameters);
			}

			document.SetLaserPropertyVariableList(laserParametersList);
		}

		/// <summary>
		/// It embeds the fonts used by the project into the scan document.
		/// </summary>
		/// <param name="document"></param>
		/// <param name="project"></param>
		/// <returns></returns>
		public static bool EmbedProjectFonts(ScanDocument document, ScanProject project) {
			// Collects the fonts first, then embeds them one by one. At the first failure a
			// message is shown and false is returned, and fonts embedded before it stay in the
			// document. An empty font list returns true.
			List<EmbeddingFont> embeddingFonts = new List<EmbeddingFont>();
			/// Searching and adding dynamic text & bar code fonts to the list
			UpdateEmbeddingFontsViaDynamicTextAndBarcode(project, embeddingFonts);

			foreach (EmbeddingFont embeddingFont in embeddingFonts) {
				string fontFileName = embeddingFont.FontName;
				// Checks whether this is a collection of fonts or simply one font face.
				if (Path.GetExtension(embeddingFont.FontName).Equals(EYJ.A(4434),
																			  StringComparison.OrdinalIgnoreCase)) {
					// Names with either of the two extensions EYJ.A(4434) or EYJ.A(4443) are
					// resolved under ApplicationFolders.Fonts; any other name is used as given.
					fontFileName = Path.Combine(ApplicationFolders.Fonts, embeddingFont.FontName);
				} else if (Path.GetExtension(embeddingFont.FontName).Equals(EYJ.A(4443),
																			StringComparison.OrdinalIgnoreCase)) {
					fontFileName = Path.Combine(ApplicationFolders.Fonts, embeddingFont.FontName);
				}

				// Right-to-left UI cultures get right-aligned, RTL-reading message boxes.
				MessageBoxOptions option = CultureInfo.CurrentUICulture.TextInfo.IsRightToLeft ? MessageBoxOptions.RtlReading | MessageBoxOptions.RightAlign :
										 0;
				try {
					// A font without character selections stops marking with an error.
					// File-not-found and argument errors show a warning and return false; other
					// exceptions propagate.
					if (embeddingFont.FontEmbedData.EmbedIndexCollection != null) {
						document.EmbedFont(fontFileName, FontStyle.Regular, embeddingFont.FontEmbedData.EmbedIndexCollection);
					} else {
						DialogResult dialogResult = MessageBox.Show(MJJ.ErrorMsg_MarkingNotProceed_EmptyCharacterSetEmbedFonts,
																	ApplicationInformation.ApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Error,
																	MessageBoxDefaultButton.Button1, option); 
						return false;
					}
				} catch (FileNotFoundException ex) {
					MessageBox.Show(ex.Message, ApplicationInformation.ApplicationName,
									MessageBoxButtons.OK, MessageBoxIcon.Warning,
									MessageBoxDefaultButton.Button1, option);
					return false;
				} catch (ArgumentException ex) {
					DialogResult dialogResult = MessageBox.Show(ex.Message, ApplicationInformation.ApplicationName,
																MessageBoxButtons.OK, MessageBoxIcon.Warning,
																MessageBoxDefaultButton.Button1, option);
					return false;
				}

			}

			return true;
		}

		/// <summary>
		/// It updates serialnumber array with current project serial number variables settings.
		/// </summary>
		/// <param name="document"></param>
		/// <param name="project"></param>
		public static void UpdateVectorDocumentSerialNumbers(ScanDocument document, ScanProject project) {
			// Only variables that are SerialNumberVariableSettings are converted, in list order,
			// and the list replaces the document's list in one call. The project's
			// serialization-state save flag and expiration time are copied as well.
			Collection<WelveVex.ScanDevice.Base.SerialNumber> serialNumberList = new Collection<WelveVex.ScanDevice.Base.SerialNumber>();
			foreach(Variable variable in project.VariableList) {
				SerialNumberVariableSettings variableSetting = variable as SerialNumberVariableSettings;
				if (variableSetting != null) {
					WelveVex.ScanDevice.Base.SerialNumber serialNumber = CreateSerialNumber(variableSetting);
					serialNumberList.Add(serialNumber);
				}
			}

			document.SetSerialNumberVariableList(serialNumberList);
			document.IsSaveAndUseSerailizationState = project.ProjectSettings.IsSaveAndUseSerailizationState;
			document.SerailizationStateSaveDataExpirationTime = project.ProjectSettings.SerailizationStateSaveDataExpirationTime;
		}

		/// <summary>
		/// It updates current user name at device
		/// </summary>
		/// <param name="document"></param>
		public static void UpdateVectorDocumentUserName(ScanDocument document) {
			// With no current user, or an empty user name, the document's user name is left
			// unchanged.
			if (UserManager.CurrentUser != null) {
				string userName = UserManager.CurrentUser.UserName;
				if (!string.IsNullOrEmpty(userName)) {
					document.SetUserName(userName);
				}
			}
		}

		/// <summary>
		/// It updates current document name at device
		/// </summary>
		/// <param name="manager"></param>
		/// <param name="document"></param>
		/// <param name="project"></param>
		public static void UpdateVectorDocumentName(A.ITwoDScanProjectService manager, ScanDocument document, ScanProject project) {
			// The name sent is the project ID, the separator EYJ.A(4452), then the active
			// project's name. An empty project name sends nothing.
			string name = manager.Workspace2DVM.ActiveScanProjectVM.ProjectName;
			string projectID = project.ProjectId.ToString();

			if (!string.IsNullOrEmpty(name)) {
				if (!string.IsNullOrEmpty(projectID)) {
					string projectName = projectID + EYJ.A(4452) + name;
					if (!string.IsNullOrEmpty(projectName)) {
						document.SetScanDocumentName(projectName);
					}
				}

			}
		}

		/// <summary>
		/// It returns embedding fonts for current scanning project.
		/// </summary>
		/// <param name="project"></param>
		/// <param name="embeddingFonts"></param>
		public static void UpdateEmbeddingFontsViaDynamicTextAndBarcode(ScanProject project, List<EmbeddingFont> embeddingFonts) {
			// The project's embedded fonts are cloned so later selection changes do not alter the
			// project. Each shape of every scan image with a shape document is then scanned for
			// dynamic fonts.
			foreach(EmbeddingFont embedFont in project.EmbeddedFonts) {
				embeddingFonts.Add(embedFont.Clone());
			}

			if(project != null) {
				foreach(ScanImage scanImage in project.ScanImageList) {
					if(scanImage.ShapeDocument != null) {
                        for (int ii = 0; ii < scanImage.ShapeDocument.LayerList.Count; ii++) {
                            IxtadorLayer layer = scanImage.ShapeDocument.LayerList[ii];
                            for (int jj = 0; jj < layer.ShapeList.Count; ++jj) {
                                IxtadorShape shape = layer.ShapeList[jj];
                                GetEmbeddingFontInformationFromShapeRecursively(embeddingFonts, shape);
                            }
                        }
                    }
				}
			}
		}

		/// <summary>
		/// It updates embedding fonts with dynamic text and barcode searching in a shape recursively.
		/// </summary>
		/// <param name="fontCollection"></param>
		/// <param name="shape"></param>
		public static void GetEmbeddingFontInformationFromShapeRecursively(List<EmbeddingFont> fontCollection, IxtadorShape shape) {
			// Text, path text and barcodes are inspected. Groups are descended into at any depth,
			// but other container types such as arrays are not.
			if ((shape.ShapeType == IxtadorShapeType.Text) || (shape.ShapeType == IxtadorShapeType.PathText) ||
					(shape.ShapeType == IxtadorShapeType.Barcode)) {
				UpdateEmbeddingTargetFromShape(fontCollection, shape);
			}

			if(shape.ShapeType == IxtadorShapeType.Group) {
				IEnumerator<IxtadorShape> enumerator = ((IxtadorGroup)shape).ShapeList.GetEnumerator();
				while (enumerator.MoveNext()) {
					IxtadorShape nestedShape = enumerator.Current;
					GetEmbeddingFontInformationFromShapeRecursively(fontCollection, nestedShape);
				}
			}
		}

		/// <summary>
		/// It updates embedding fonts target with dynamic text and barcode if the shape is a text or barcode shape.
		/// </summary>
		/// <param name="fontCollection"></param>
		/// <param name="shape"></param>
		public static void UpdateEmbeddingTargetFromShape(List<EmbeddingFont> fontCollection, IxtadorShape shape) {
			// New default TextProperties and BarcodeProperties stand in when the shape is not that
			// kind, so the Embed checks below read their defaults.
			bool isDynamicFontData = false;
			TextProperties textProperty = new TextProperties();
			BarcodeProperties barcodeProperty = new BarcodeProperties();
			IxtadorBarcode barcode = null;
			LinearBarcodeSettings barcodeSetting = null;
			if(shape.ShapeType == IxtadorShapeType.Text) {
				IxtadorText textShape = (IxtadorText)shape;
				if(textShape.Extender != null) {
					if (textShape.Extender.GetProperty<TextProperties>(TextProperties.PropertyName).IsDynamic) {
						textProperty = textShape.Extender.GetProperty<TextProperties>(TextProperties.PropertyName);
						isDynamicFontData = true;
					}
				}
            } else if(shape.ShapeType == IxtadorShapeType.PathText) {
                IxtadorPathText pathShape = (IxtadorPathText)shape;
				if(pathShape.Extender != null) {
					if (pathShape.Extender.GetProperty<TextProperties>(TextProperties.PropertyName).IsDynamic) {
						textProperty = pathShape.Extender.GetProperty<TextProperties>(TextProperties.PropertyName);
						isDynamicFontData = true;
					}
				}
            }else if(shape.ShapeType == IxtadorShapeType.Barcode) {
				barcode = (IxtadorBarcode)shape;
				barcodeSetting = barcode.BarcodeSettings as LinearBarcodeSettings;
				if(barcode.Extender != null) {
					if (barcode.Extender.GetProperty<BarcodeProperties>(BarcodeProperties.PropertyName).IsDynamic && barcodeSetting != null) {
						if (barcodeSetting.HumanReadableTextData != null) {
							barcodeProperty = barcode.Extender.GetProperty<BarcodeProperties>(BarcodeProperties.PropertyName);
							isDynamicFontData = true;
						}
					}
				}
            }

			/// adding embed fonts data for dynamic text and barcode, getting data via property
			int[] selections = null; 
			string embedTargetFontName = string.Empty;
			bool isSelectionFill = false;
            // Text counts only when embedding is on, the shape is dynamic and the first entry of
            // its embed list is non-zero.
            if (textProperty.Embed && isDynamicFontData && textProperty.GetEmbedList()[0] != 0) {
				isSelectionFill = true;
				selections = textProperty.GetEmbedList();
				embedTargetFontName = textProperty.FontName;
			}
            // Barcodes count only when dynamic, linear and carrying human-readable text; the font
            // is the human-readable text font.
            if(barcodeProperty.Embed && isDynamicFontData ){
				if(barcodeProperty.GetEmbedList()[0] != 0){
					isSelectionFill = true;
					selections = barcodeProperty.GetEmbedList();
					embedTargetFontName = barcodeSetting.HumanReadableTextData.HumanReadableFontName;
				}
			}
			bool isFoundMatch = false;
			if(isSelectionFill) {
				// Fonts match by exact, case-sensitive name. The first match has its selections
				// replaced; with no match a new font entry is added, so each font name appears at
				// most once from this step.
				for(int ii = 0; ii < fontCollection.Count; ii++) {
					if(fontCollection[ii].FontName == embedTargetFontName) {
						fontCollection[ii].FontEmbedData.SetSelections(selections, false);
						isFoundMatch = true;
						break;
					}
				}

				if(isFoundMatch == false) {
					EmbeddingFont newItem = new EmbeddingFont();
					newItem.FontName = embedTargetFontName;
					EmbeddingFontRangeData rangeData = new EmbeddingFontRangeData();
					rangeData.SetSelections(selections, false);
					newItem.FontEmbedData = rangeData;
					fontCollection.Add(newItem);
				}
			}
		}

		/// <summary>
		/// It validates a markable text shape.
		/// </summary>
		/// <param name="shape"></param>
		/// <returns></returns>
		public static bool ValidateTextShape(IxtadorShape shape) {
			bool ret = false;
			// Only shapes without NotMarkable that are plain text are validated. Everything
			// else returns false.
			if ((shape.ShapeFlag & IxtadorShapeFlags.NotMarkable) == 0) {
				if (shape.ShapeType == IxtadorShapeType.Text) {
					TextShapeValidator validator = new TextShapeValidator();
					IxtadorText ixtadorText = shape as IxtadorText;
					ret = validator.Check(ixtadorText);
				}
			}

			return ret;
		}

		/// <summary>
		/// Builds one device serial item per data item, in order. A style with no case leaves the
		/// item null, and it is skipped.
		/// </summary>
		public static WelveVex.ScanDevice.Base.SerialNumber CreateSerialNumber(SerialNumberVariableSettings variable) {
			WelveVex.ScanDevice.Base.SerialNumber serialNumber = new WelveVex.ScanDevice.Base.SerialNumber(variable.VariableName);
			for(int ii = 0; ii < variable.SerializationItemList.Count; ii++) {
				SerialItemData item = variable.SerializationItemList[ii];
				SerialItem serialItem = null;

				switch(item.SerialItemType) {
					case SerialItemDataStyle.FixedText:
						TextSerialItemData textItem = (TextSerialItemData)item;
						serialItem = new TextSerialItem { Text = textItem.Text };
						break;
					case SerialItemDataStyle.UserName:
						UserSerialItemData userItem = (UserSerialItemData)item;
						serialItem = new UserSerialItem();
						break;
					case SerialItemDataStyle.NewLine:
						NewLineSerialItemData newLineItem = (NewLineSerialItemData)item;
						serialItem = new NewLineSerialItem();
						break;
					case SerialItemDataStyle.SerialNumeber:
						NumberSerialItemData numberItem = (NumberSerialItemData)item;
						NumberSerialItem numSerialItem = new NumberSerialItem();
						numSerialItem.StartNumber = numberItem.StartNumber;
						numSerialItem.CurrentNumber = numberItem.CurrentNumber;
						numSerialItem.EndNumber = numberItem.EndNumber;
						numSerialItem.FilterText = numberItem.FilterText;
						numSerialItem.FixedLength = numberItem.FixedLength;
						numSerialItem.Increment = numberItem.Increment;
						numSerialItem.IsCurrentNumberEnabled = numberItem.IsCurrentNumberEnabled;
						numSerialItem.IsEndNumberEnabled = numberItem.IsEndNumberEnabled;
						numSerialItem.IsRemoveLeadingZero = numberItem.IsRemoveLeadingZero;
						// The numeral representation is cast straight to the device enum, so both
						// enums must use the same numbering.
						numSerialItem.NumarelRepresentation = (WelveVex.ScanDevice.Base.NumberSystemStyle)numberItem.NumarelRepresentation;
						numSerialItem.RepeatCount = numberItem.RepeatCount;
						numSerialItem.ResetTime1 = new WelveVex.ScanDevice.Base.ResetNumberAt();
						// Each reset time is rebuilt from the data's hour, minute, second and
						// enabled flag. The fresh ResetNumberAt created just before is replaced by
						// the helper's result.
						numSerialItem.ResetTime1 = ResetNumberAt(numSerialItem.ResetTime1, numberItem.ResetTime1);
						numSerialItem.ResetTime2 = new WelveVex.ScanDevice.Base.ResetNumberAt();
						numSerialItem.ResetTime2 = ResetNumberAt(numSerialItem.ResetTime2, numberItem.ResetTime2);
						numSerialItem.ResetTime3 = new WelveVex.ScanDevice.Base.ResetNumberAt();
						numSerialItem.ResetTime3 = ResetNumberAt(numSerialItem.ResetTime3, numberItem.ResetTime3);
						serialItem = numSerialItem;

						break;
					case SerialItemDataStyle.DateCode:
						DateSerialItemData dateItem = (DateSerialItemData)item;
						DateSerialItem dateSerialItem = new DateSerialItem();
						dateSerialItem.CodeFormat = dateItem.CodeFormat;
						int increment = dateItem.Increment;
                        // The date is adjusted only when adjustment is on and the increment is
                        // above 0. An increment of 2 with Week calls AdjustWeek(2); a style with
                        // no case adds no adjustment.
                        if (dateItem.IsAdjustDateUsed) {
                            if (increment > 0) {
                                DateCodeModifyStyle adjustMode = dateItem.ModifyStyle;
                                switch (adjustMode) {
                                    case DateCodeModifyStyle.Day:
                                        dateSerialItem.AdjustDay(increment);
                                        break;
                                    case DateCodeModifyStyle.Week:
                                        dateSerialItem.AdjustWeek(increment);
                                        break;
                                    case DateCodeModifyStyle.Month:
                                        dateSerialItem.AdjustMonth(increment);
                                        break;
                                    case DateCodeModifyStyle.Year:
                                        dateSerialItem.AdjustYear(increment);
                                        break;
                                }
                            }
                        }
                        serialItem = dateSerialItem;
						break;
					case SerialItemDataStyle.TimeCode:
						TimeSerialItemData timeItem = (TimeSerialItemData)item;
						TimeSerialItem timeSerialItem = new TimeSerialItem();
						// Time codes carry only their format string.
						timeSerialItem.CodeFormat = timeItem.CodeFormat;
						serialItem = timeSerialItem;
						break;
				}

				if (serialItem != null) {
					serialNumber.SerialItemList.Add(serialItem);
				}
			}

			return serialNumber;
		}

		#endregion
	}
}
