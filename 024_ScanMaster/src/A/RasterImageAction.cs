/*
 * Turns the shapes selected on a canvas into a single raster image shape. Initialize does all the
 * work: it measures the selection, checks it against size and resolution limits, and asks for a
 * resolution in RasterResolutionDialog. It then renders the selection through
 * CreateSelectionBitmap and builds and centers the image with image and laser properties. Finally
 * it places the image either in a new document or on the current canvas under an undo token. The
 * owner context supplies project settings, the receiver stored by Initialize supplies the canvas
 * and selection, and scanImage supplies the laser properties to copy. The input and drawing
 * callbacks do nothing, and ActionCompleted is raised at the end of Initialize.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.Threading;
using System.Windows.Forms;
using Ixtador.Framework;
using Ixtador.Framework.Factory;
using Ixtador.Framework.Shapes;
using Ixtador.Framework.UndoRedo;
using Ixtador.Framework.Util;
using Ixtador.Forms.Cad;
using ScanMaster.Data.Image2D;
using ScanMaster.Data.Laser;
using ScanMaster.Data.Project;
using ScanMaster.Data.Shapes;
using ScanMaster.PropertyViewer;
using ScanMasterDesigner.Framework;
using WelveVex.ScanDevice.Base;

namespace A
{
	internal class RasterImageAction : IAction
	{
		/// <summary>
		/// Set only in Initialize; CreateSelectionBitmap reads its selection and document units, so
		/// it must not be called before Initialize has stored the receiver.
		/// </summary>
		private IActionReceiver actionReceiver;

		/// <summary>
		/// Project context used for settings such as the polygon scanning data and the maximum
		/// segmentation error, and for AddImageDocument when the user asks for a new document.
		/// </summary>
		private IScanProjectContext owner;

		/// <summary>
		/// Its LaserProperties are cloned for each image this action creates; the clone is what
		/// gets registered on the image.
		/// </summary>
		private ScanImage scanImage;

		/// <summary>
		/// Backing delegate for ActionCompleted, replaced as a whole by the add and remove
		/// accessors rather than mutated.
		/// </summary>
		private EventHandler<ActionResultEventArgs> actionCompleted;

		/// <summary>
		/// Only stores its arguments; nothing happens until Initialize is called with a receiver.
		/// </summary>
		public RasterImageAction(IScanProjectContext owner, ScanImage scanImage)
		{
			this.owner = owner;
			this.scanImage = scanImage;
		}

		public event EventHandler<ActionResultEventArgs> ActionCompleted
		{
			add
			{
				EventHandler<ActionResultEventArgs> current = null;
				EventHandler<ActionResultEventArgs> previous = null;
				EventHandler<ActionResultEventArgs> combined = null;
				try
				{
					current = this.actionCompleted;
					// Lock-free subscribe: build the combined delegate from the value read, then
					// publish it only if the field still holds that value; if another thread
					// changed it in between, CompareExchange returns the newer delegate and the
					// loop retries with it.
					do
					{
						previous = current;
						combined = (EventHandler<ActionResultEventArgs>)Delegate.Combine(previous, value);
						current = Interlocked.CompareExchange(ref this.actionCompleted, combined, previous);
					}
					while ((object)current != previous);
				}
				catch (Exception ex)
				{
					// The exception is handed to QPK.C with the handler and the loop's delegates,
					// then rethrown unchanged.
					QPK.C(ex, this, value, current, previous, combined);
					throw;
				}
			}
			remove
			{
				EventHandler<ActionResultEventArgs> current = null;
				EventHandler<ActionResultEventArgs> previous = null;
				EventHandler<ActionResultEventArgs> remaining = null;
				try
				{
					current = this.actionCompleted;
					// Same compare-and-retry loop as add, using Delegate.Remove so a concurrent
					// subscription is not lost.
					do
					{
						previous = current;
						remaining = (EventHandler<ActionResultEventArgs>)Delegate.Remove(previous, value);
						current = Interlocked.CompareExchange(ref this.actionCompleted, remaining, previous);
					}
					while ((object)current != previous);
				}
				catch (Exception ex)
				{
					QPK.C(ex, this, value, current, previous, remaining);
					throw;
				}
			}
		}

		/// <summary>
		/// This action has no drawing, menu, keyboard, mouse or termination behaviour; each of
		/// these callbacks only rethrows after passing the exception to QPK.
		/// </summary>
		public void Draw(IShapeDraw graphics)
		{
			try
			{
			}
			catch (Exception ex)
			{
				QPK.D(ex, this, graphics);
				throw;
			}
		}

		public void AppendToContextMenu(IList<ContextMenuItemInfo> menus)
		{
			try
			{
			}
			catch (Exception ex)
			{
				QPK.D(ex, this, menus);
				throw;
			}
		}

		public void Initialize(IActionReceiver actReceiver)
		{
			// All locals are declared before the try so the catch block can still see them and
			// report their values at the point of failure.
			IxtadorRectangle selectionBounds = default(IxtadorRectangle);
			MessageBoxOptions emptySizeOptions = default(MessageBoxOptions);
			bool askForResolution = default(bool);
			float minimumDpi = default(float);
			float maximumDpi = default(float);
			float margin = default(float);
			float pixelsPerUnit = default(float);
			float tolerance = default(float);
			IxtadorRectangle originalBounds = default(IxtadorRectangle);
			Unit documentUnits = default(Unit);
			float smallestSide = default(float);
			MessageBoxOptions tooSmallOptions = default(MessageBoxOptions);
			MessageBoxOptions tooLargeOptions = default(MessageBoxOptions);
			RasterResolutionDialog resolutionDialog = default(RasterResolutionDialog);
			IxtadorImage image = default(IxtadorImage);
			Bitmap bitmap = default(Bitmap);
			float widthInInches = default(float);
			float heightInInches = default(float);
			float unitsPerInch = default(float);
			ImageProperties imageProperties = default(ImageProperties);
			LaserProperties laserProperties = default(LaserProperties);
			IxtadorRectangle imageBounds = default(IxtadorRectangle);
			float offsetX = default(float);
			float offsetY = default(float);
			ShapeDocument document = default(ShapeDocument);
			ActionToken deleteToken = default(ActionToken);
			ActionToken convertToken = default(ActionToken);
			try
			{
				actionReceiver = actReceiver;
				selectionBounds = new IxtadorRectangle();
				// Work only happens when a boundary for the selection is found; otherwise the
				// method goes straight to raising ActionCompleted.
				if (ShapeUtil.Boundary((IEnumerable<IxtadorShape>)actionReceiver.SelectedShapes, selectionBounds))
				{
					// A selection whose width and height are both at or under their limits cannot
					// be rasterized, so only a message is shown.
					if (selectionBounds.Width <= ROK.esw(7072) && selectionBounds.Height <= ROK.esw(7076))
					{
						// The message box options depend on whether the UI culture reads right to
						// left.
						emptySizeOptions = (MessageBoxOptions)(CultureInfo.CurrentUICulture.TextInfo.IsRightToLeft ? ROK.A(7084) : ROK.A(7080));
						MessageBox.Show(MJJ.RasterImageAction_NonZeroHightAndWidth, ApplicationInformation.ApplicationName, (MessageBoxButtons)ROK.A(7088), (MessageBoxIcon)ROK.A(7092), (MessageBoxDefaultButton)ROK.A(7096), emptySizeOptions);
					}
					else
					{
						askForResolution = ROK.A(7100) != 0;
						minimumDpi = ROK.esw(7104);
						maximumDpi = ROK.esw(7108);
						// Margin starts as the larger of the scaled width and height, but it is
						// overwritten before use once the user accepts the dialog.
						margin = Math.Max(selectionBounds.Width * ROK.esw(7112), selectionBounds.Height * ROK.esw(7116));
						float dotsPerInch = ROK.esw(7120);
						documentUnits = actionReceiver.Document.Units;
						// Converts the dot density into pixels per document unit, so document
						// lengths can be measured in pixels.
						pixelsPerUnit = dotsPerInch / documentUnits.CustomUnitsPerInch;
						// Tolerance is computed from maximumDpi before the later clamp, so the
						// clamp does not change it.
						tolerance = ROK.esw(7124) / maximumDpi;
						// Width and height are tested first; a match on either sets
						// askForResolution from its own constant and skips the smallest-side
						// check.
						if (MathUtil.FloatEq(selectionBounds.Width, ROK.esw(7128), tolerance))
						{
							askForResolution = ROK.A(7132) != 0;
						}
						else if (MathUtil.FloatEq(selectionBounds.Height, ROK.esw(7136), tolerance))
						{
							askForResolution = ROK.A(7140) != 0;
						}
						else
						{
							askForResolution = ROK.A(7144) != 0;
							// For example, a 10 by 4 unit selection at 5 pixels per unit gives
							// smallestSide 20.
							smallestSide = Math.Min(selectionBounds.Width, selectionBounds.Height) * pixelsPerUnit;
							if (smallestSide < ROK.esw(7148))
							{
								// Smaller selections raise the lowest allowed resolution, since
								// the constant is divided by the smaller pixel side and the result
								// is rounded up.
								minimumDpi = (float)Math.Ceiling(ROK.esw(7152) / smallestSide);
							}
							// If the required minimum exceeds the maximum, no resolution can
							// satisfy both, so the shape is reported as too small.
							if (minimumDpi > maximumDpi)
							{
								askForResolution = ROK.A(7156) != 0;
								tooSmallOptions = (MessageBoxOptions)(CultureInfo.CurrentUICulture.TextInfo.IsRightToLeft ? ROK.A(7164) : ROK.A(7160));
								MessageBox.Show(MJJ.RasterImageAction_ShapeIsTooSmall, ApplicationInformation.ApplicationName, (MessageBoxButtons)ROK.A(7168), (MessageBoxIcon)ROK.A(7172), (MessageBoxDefaultButton)ROK.A(7176), tooSmallOptions);
							}
							else if (maximumDpi < ROK.esw(7180))
							{
								askForResolution = ROK.A(7184) != 0;
								tooLargeOptions = (MessageBoxOptions)(CultureInfo.CurrentUICulture.TextInfo.IsRightToLeft ? ROK.A(7192) : ROK.A(7188));
								MessageBox.Show(MJJ.RasterImageAction_ShapeIsTooLarge, ApplicationInformation.ApplicationName, (MessageBoxButtons)ROK.A(7196), (MessageBoxIcon)ROK.A(7200), (MessageBoxDefaultButton)ROK.A(7204), tooLargeOptions);
							}
						}
						// The bounds are copied before the margin is added, so the finished image
						// can later be centered on the unpadded selection.
						originalBounds = selectionBounds.Clone();
						if (askForResolution)
						{
							// The range passed to the dialog is clamped by fixed bounds, so it can
							// be narrower than the values computed above.
							minimumDpi = Math.Max(ROK.esw(7208), minimumDpi);
							maximumDpi = Math.Min(ROK.esw(7212), maximumDpi);
							resolutionDialog = new RasterResolutionDialog(minimumDpi, maximumDpi);
							// Rasterizing continues only when the dialog result equals the
							// expected value; any other result skips straight to ActionCompleted.
							if ((int)resolutionDialog.ShowDialog() == ROK.A(7216))
							{
								// The dialog resolution cancels out, so margin is 1 /
								// pixelsPerUnit; at 5 pixels per unit the bounds grow by 0.2 units
								// on each side.
								margin = resolutionDialog.Resolution / (resolutionDialog.Resolution * pixelsPerUnit);
								selectionBounds.LowerLeftPoint.Y -= margin;
								selectionBounds.UpperRightPoint.Y += margin;
								selectionBounds.LowerLeftPoint.X -= margin;
								selectionBounds.UpperRightPoint.X += margin;
								image = (IxtadorImage)ShapeFactory.CreateShape((IxtadorShapeType)ROK.A(7220));
								bitmap = CreateSelectionBitmap(selectionBounds, resolutionDialog.Resolution, resolutionDialog.FillClosedShapes, resolutionDialog.LineWidth);
								bitmap = ShapeRasterRenderer.ToGrayLevels(bitmap);
								if (bitmap != null)
								{
									// Pixels divided by dots per inch give inches; for example,
									// 300 pixels at 150 dpi is 2 inches, which is then scaled by
									// unitsPerInch into document units.
									widthInInches = bitmap.Width / resolutionDialog.Resolution;
									heightInInches = bitmap.Height / resolutionDialog.Resolution;
									unitsPerInch = Unit.ConvertToUnits(Unit.Inches, actionReceiver.Document.Units, ROK.esw(7224));
									image.ImageMagickImageData = ImageUtil.GetMagickImage(bitmap);
									image.ImageHeight = heightInInches * unitsPerInch;
									image.ImageWidth = widthInInches * unitsPerInch;
									image.Location = selectionBounds.LowerLeftPoint;
									imageProperties = (ImageProperties)PropertyFactory.CreateProperty(ROK.A(7228));
									imageProperties.DpiHorizontal = resolutionDialog.Resolution;
									imageProperties.DpiVertical = resolutionDialog.Resolution;
									// The output color depth is changed only when polygon scanning
									// data exists and is enabled; otherwise the default from
									// PropertyFactory stays.
									if (owner.ScanProject.ProjectSettings.PolygonScanningHeadSupportData != null)
									{
										if (owner.ScanProject.ProjectSettings.PolygonScanningHeadSupportData.PolygonScanningEnabled)
										{
											imageProperties.OutputImageColorDepth = (OutputImageColorDepthStyle)ROK.A(7232);
										}
									}
									image.Extender.SetProperty(QOK.A(81792), imageProperties);
									// The image gets its own clone of the template's laser
									// properties, which are then adjusted for modulation frequency
									// against this project and these units.
									laserProperties = scanImage.LaserProperties.Clone();
									ShapePropertyUtil.UpdateModulationFrequencyRelatedLaserPoperties(image, laserProperties, owner.ScanProject.ProjectSettings.PolygonScanningHeadSupportData, actionReceiver.Document.Units);
									if (ApplicationPreference.Instance.IsDefaultRasterProfileUse)
									{
										if (!string.IsNullOrEmpty(ApplicationPreference.Instance.DefaultRasterProfileName))
										{
											// A default raster profile is applied only if
											// parameters can be created for its name; a null
											// result or any exception leaves the image without a
											// profile.
											try
											{
												if (RasterParameters.CreateRasterParameters(ApplicationPreference.Instance.DefaultRasterProfileName) != null)
												{
													imageProperties.UseRasterProfile = ROK.A(7236) != 0;
													imageProperties.RasterProfileName = ApplicationPreference.Instance.DefaultRasterProfileName;
												}
											}
											catch
											{
											}
										}
									}
									image.Extender.RegisterProperty(LaserProperties.LaserPropertiesPropertyName, laserProperties);
									imageBounds = new IxtadorRectangle();
									// Moving by the difference of the two centers puts the image's
									// center on the original selection's center, whatever size the
									// bitmap came out.
									if (image.Boundary(imageBounds))
									{
										offsetX = originalBounds.Center.X - imageBounds.Center.X;
										offsetY = originalBounds.Center.Y - imageBounds.Center.Y;
										image.Move(offsetX, offsetY);
									}
									// In the new-document branch the image never enters the
									// current canvas; only removal of the source shapes is
									// recorded, under its own undo token.
									if (resolutionDialog.NewDocument)
									{
										document = new ShapeDocument();
										documentUnits = actionReceiver.Document.Units;
										document.Units = new Unit(documentUnits.UnitType);
										document.LayerList[ROK.A(7240)].ShapeList.Add(image);
										owner.AddImageDocument(document, QOK.A(83734), new DeviceLicenseKey[ROK.A(7244)]);
										if (!resolutionDialog.KeepShapes)
										{
											deleteToken = actionReceiver.UndoRedoStack.IssueNewToken(actionReceiver.CanvasId, EMJ.UndoRedoToken_ConvertToRaster);
											// Shapes are deleted before the selection is cleared,
											// because DeleteShapes is given the selected shapes.
											actionReceiver.DeleteShapes((IEnumerable<IxtadorShape>)actionReceiver.SelectedShapes);
											actionReceiver.ClearSelectedShapes();
											actionReceiver.UndoRedoStack.ReturnToken(deleteToken);
											actionReceiver.InvalidateView((InvalidateViewLevels)ROK.A(7248));
										}
									}
									else
									{
										// A single token covers the layer step, the optional
										// deletion, the addition and the selection change, so one
										// undo reverses the whole conversion.
										convertToken = actionReceiver.UndoRedoStack.IssueNewToken(actionReceiver.CanvasId, EMJ.UndoRedoToken_ConvertToRaster);
										CanvasUtil.GetLayerFromUserAndActivateAsRequired(actionReceiver, (IList<IxtadorShape>)actionReceiver.SelectedShapes);
										if (!resolutionDialog.KeepShapes)
										{
											actionReceiver.DeleteShapes((IEnumerable<IxtadorShape>)actionReceiver.SelectedShapes);
										}
										// The image is added only after
										// CanvasUtil.GetLayerFromUserAndActivateAsRequired has
										// run, and is then left as the only selected shape.
										actionReceiver.AddNewShapes(image);
										actionReceiver.ClearSelectedShapes();
										actionReceiver.AddToSelectedShapes(image);
										actionReceiver.UndoRedoStack.ReturnToken(convertToken);
										actionReceiver.InvalidateView((InvalidateViewLevels)ROK.A(7252));
									}
								}
							}
						}
					}
				}
				// Reached on every path that does not throw, including an empty or too small
				// selection, a cancelled dialog and a null bitmap.
				if (actionCompleted != null)
				{
					actionCompleted(this, new ActionResultEventArgs(ROK.A(7256) != 0, ROK.A(7260) != 0));
				}
			}
			catch (Exception ex)
			{
				// The slot indices come from ROK.A; the array holding every local is passed to
				// QPK.A and the original exception is rethrown.
				object[] state = new object[ROK.A(7264)];
				state[ROK.A(7268)] = this;
				state[ROK.A(7272)] = actReceiver;
				state[ROK.A(7276)] = selectionBounds;
				state[ROK.A(7280)] = emptySizeOptions;
				state[ROK.A(7284)] = askForResolution;
				state[ROK.A(7288)] = minimumDpi;
				state[ROK.A(7292)] = maximumDpi;
				state[ROK.A(7296)] = margin;
				state[ROK.A(7300)] = pixelsPerUnit;
				state[ROK.A(7304)] = tolerance;
				state[ROK.A(7308)] = originalBounds;
				state[ROK.A(7312)] = documentUnits;
				state[ROK.A(7316)] = smallestSide;
				state[ROK.A(7320)] = tooSmallOptions;
				state[ROK.A(7324)] = tooLargeOptions;
				state[ROK.A(7328)] = resolutionDialog;
				state[ROK.A(7332)] = image;
				state[ROK.A(7336)] = bitmap;
				state[ROK.A(7340)] = widthInInches;
				state[ROK.A(7344)] = heightInInches;
				state[ROK.A(7348)] = unitsPerInch;
				state[ROK.A(7352)] = imageProperties;
				state[ROK.A(7356)] = laserProperties;
				state[ROK.A(7360)] = imageBounds;
				state[ROK.A(7364)] = offsetX;
				state[ROK.A(7368)] = offsetY;
				state[ROK.A(7372)] = document;
				state[ROK.A(7376)] = deleteToken;
				state[ROK.A(7380)] = convertToken;
				QPK.A(ex, state);
				throw;
			}
		}

		public void KeyDown(CanvasKeyEventArgs keyEventArgs)
		{
			try
			{
			}
			catch (Exception ex)
			{
				QPK.D(ex, this, keyEventArgs);
				throw;
			}
		}

		public void KeyUp(CanvasKeyEventArgs keyEventArgs)
		{
			try
			{
			}
			catch (Exception ex)
			{
				QPK.D(ex, this, keyEventArgs);
				throw;
			}
		}

		public void MouseDown(CanvasMouseEventArgs mouseEventArgs)
		{
			try
			{
			}
			catch (Exception ex)
			{
				QPK.D(ex, this, mouseEventArgs);
				throw;
			}
		}

		public void MouseMove(CanvasMouseEventArgs mouseEventArgs)
		{
			try
			{
			}
			catch (Exception ex)
			{
				QPK.D(ex, this, mouseEventArgs);
				throw;
			}
		}

		public void MouseUp(CanvasMouseEventArgs mouseEventArgs)
		{
			try
			{
			}
			catch (Exception ex)
			{
				QPK.D(ex, this, mouseEventArgs);
				throw;
			}
		}

		public void MouseWheel(CanvasMouseEventArgs mouseEventArgs)
		{
			try
			{
			}
			catch (Exception ex)
			{
				QPK.D(ex, this, mouseEventArgs);
				throw;
			}
		}

		public void Terminate()
		{
			try
			{
			}
			catch (Exception ex)
			{
				QPK.A(ex, this);
				throw;
			}
		}

		/// <summary>
		/// The two flags are passed through unchanged; Initialize passes FillClosedShapes and
		/// LineWidth from the dialog as renderOption and renderMode.
		/// </summary>
		private Bitmap CreateSelectionBitmap(IxtadorRectangle bounds, float resolution, bool renderOption, int renderMode)
		{
			string errorMessage = default(string);
			float maximumError = default(float);
			Bitmap bitmap = default(Bitmap);
			try
			{
				errorMessage = string.Empty;
				// The project's maximum segmentation error is stored in the project default unit
				// and is converted to document units before rendering.
				maximumError = Unit.ConvertToUnits(this.owner.ScanProject.ProjectSettings.DefaultUnit, this.actionReceiver.Document.Units, this.owner.ScanProject.ProjectSettings.MaximumSegmentationError);
				bitmap = ShapeRasterRenderer.Render(this.actionReceiver.SelectedShapes.GetEnumerator(), bounds, this.actionReceiver.Document.Units, maximumError, resolution, renderOption, renderMode, ref errorMessage);
				// Any error text from the renderer discards the bitmap, so callers get null rather
				// than a partial image.
				return string.IsNullOrEmpty(errorMessage) ? bitmap : null;
			}
			catch (Exception ex)
			{
				QPK.G(ex, this, bounds, resolution, renderOption, renderMode, errorMessage, maximumError, bitmap);
				throw;
			}
		}
	}
}
