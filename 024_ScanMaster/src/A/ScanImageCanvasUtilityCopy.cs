/*
 * Builds undo/redo commands for property changes to shapes, hatches, path texts, images, drill
 * shapes and layers in the canvas document. It also carries out unit changes, hatch rotation and
 * hatch scaling, and records the resulting commands in an ActionToken. Most command factories look
 * up the changed shape through shapeIndexSearcher to get its shape and layer index, and throw
 * ArgumentException when it is not in the document. ChangeUnits is the main flow: it issues one
 * token, switches the document unit, scales layers, shapes and the viewport, gathers association
 * commands and returns the token. Each method's catch passes the exception and its current locals
 * to EZJ, then rethrows with a bare throw so the original stack trace is kept.
 */
namespace A
{
	internal sealed partial class ScanImageCanvasUtilityCopy : ScanMasterDesigner.Framework.Wpf.PropertyStoreViewModelBase, System.IDisposable, ScanMaster.PropertyViewer.ViewModel.IShape2DPropertyPageService, ScanMaster.PropertyViewer.ShapeTree.IMultiSelectShapeTreeService, ScanMaster.PropertyViewer.ShapeTree.IMultiSelectShapeTreeSupportive
	{
		/// <summary>
		/// Looks up the changed hatch, not the original, so changedHatch must be the instance
		/// stored in the document and originalHatch only a snapshot of its earlier state.
		/// ScaleHatch calls this with its pre-scale clone as the original.
		/// </summary>
		public Ixtador.Framework.UndoRedo.ICommand CreateHatchShapePropertyChangeCommand(Ixtador.Framework.Shapes.IxtadorHatch originalHatch, Ixtador.Framework.Shapes.IxtadorHatch changedHatch)
		{
			Ixtador.Framework.Shapes.CompositeIndex compositeIndex = default(Ixtador.Framework.Shapes.CompositeIndex);
			try
			{
				compositeIndex = shapeIndexSearcher.FindShapeIndex(changedHatch);
				if (compositeIndex == null)
				{
					// A hatch that is not in any layer makes the lookup return null, and this
					// turns that into an ArgumentException before any command exists.
					throw new System.ArgumentException(AXI.ErrorMsg_ScanImageEditor_ChangedShapeDoesNotExist, AXI.ExceptionParam_ScanImageEditor_InternalExpChangedShape);
				}
				return new ScanMaster.UndoRedo.HatchShapePropertyChangeCmd(documentTargetId, changedHatch, originalHatch, compositeIndex.ShapeIndex, compositeIndex.LayerIndex);
			}
			catch (System.Exception ex)
			{
				EZJ.E(ex, this, originalHatch, changedHatch, compositeIndex);
				throw;
			}
		}

		/// <summary>
		/// Picks the command class from the original shape's ShapeType. PageBarcode, Text and
		/// PathText get commands that also carry projectTargetId, and every other type, for example
		/// Line or Drill, gets the generic ShapePropertyChangeCmd.
		/// </summary>
		public Ixtador.Framework.UndoRedo.ICommand CreateShapePropertyChangeCommand(Ixtador.Framework.Shapes.IxtadorShape originalShape, Ixtador.Framework.Shapes.IxtadorShape changedShape)
		{
			Ixtador.Framework.Shapes.CompositeIndex compositeIndex = default(Ixtador.Framework.Shapes.CompositeIndex);
			Ixtador.Framework.UndoRedo.ICommand command = default(Ixtador.Framework.UndoRedo.ICommand);
			try
			{
				// The index comes from the changed shape, so the resulting command points at the
				// slot the live shape holds now.
				compositeIndex = shapeIndexSearcher.FindShapeIndex(changedShape);
				if (compositeIndex == null)
				{
					throw new System.ArgumentException(AXI.ErrorMsg_ScanImageEditor_ChangedShapeDoesNotExist, AXI.ExceptionParam_ScanImageEditor_InternalExpChangedShape);
				}
				// The command stays null until a branch assigns it, so a failure while
				// constructing one logs a null command in the catch below.
				command = null;
				if (originalShape.ShapeType == Ixtador.Framework.Shapes.IxtadorShapeType.PageBarcode)
				{
					command = new ScanMaster.UndoRedo.BarcodeShapePropertyChangeCmd(projectTargetId, documentTargetId, changedShape, originalShape, compositeIndex.ShapeIndex, compositeIndex.LayerIndex);
				}
				else if (originalShape.ShapeType == Ixtador.Framework.Shapes.IxtadorShapeType.Text)
				{
					command = new ScanMaster.UndoRedo.TextShapePropertyChangeCmd(projectTargetId, documentTargetId, changedShape, originalShape, compositeIndex.ShapeIndex, compositeIndex.LayerIndex);
				}
				else if (originalShape.ShapeType == Ixtador.Framework.Shapes.IxtadorShapeType.PathText)
				{
					// Path text casts assume both shapes are IxtadorPathText, because the type was
					// taken from the original shape.
					command = new Ixtador.Framework.UndoRedo.CustomPathTextPropertyChangeCmd(projectTargetId, documentTargetId, (Ixtador.Framework.Shapes.IxtadorPathText)changedShape, (Ixtador.Framework.Shapes.IxtadorPathText)originalShape, compositeIndex.ShapeIndex, compositeIndex.LayerIndex);
				}
				else
				{
					command = new Ixtador.Framework.UndoRedo.ShapePropertyChangeCmd(documentTargetId, changedShape, originalShape, compositeIndex.ShapeIndex, compositeIndex.LayerIndex);
				}
				// Exactly one branch runs, so the return value is never null once the lookup has
				// succeeded.
				return command;
			}
			catch (System.Exception ex)
			{
				EZJ.C(ex, this, originalShape, changedShape, compositeIndex, command);
				throw;
			}
		}

		/// <summary>
		/// Builds the raster variant of the image command from the image's current shape and layer
		/// index. UpdateImageWithRasterCommand accepts only commands of this type.
		/// </summary>
		private Ixtador.Framework.UndoRedo.ICommand CreateImageWithRasterChangeCommand(Ixtador.Framework.Shapes.IxtadorImage imageShape)
		{
			Ixtador.Framework.Shapes.CompositeIndex compositeIndex = default(Ixtador.Framework.Shapes.CompositeIndex);
			try
			{
				compositeIndex = shapeIndexSearcher.FindShapeIndex(imageShape);
				if (compositeIndex == null)
				{
					throw new System.ArgumentException(AXI.ErrorMsg_CanvasHelper_CreateImageWithRasterImageChanged, "imgShape");
				}
				return new Ixtador.Framework.UndoRedo.ImageWithRasterPropertyChangeCmd(documentTargetId, imageShape, compositeIndex.ShapeIndex, compositeIndex.LayerIndex);
			}
			catch (System.Exception ex)
			{
				EZJ.B(ex, this, imageShape, compositeIndex);
				throw;
			}
		}

		/// <summary>
		/// Same lookup and failure rule as the raster variant, but it builds
		/// ImageWithoutRasterPropertyChangeCmd, which is the type UpdateImageWithoutRasterCommand
		/// accepts.
		/// </summary>
		private Ixtador.Framework.UndoRedo.ICommand CreateImageWithoutRasterChangeCommand(Ixtador.Framework.Shapes.IxtadorImage imageShape)
		{
			Ixtador.Framework.Shapes.CompositeIndex compositeIndex = default(Ixtador.Framework.Shapes.CompositeIndex);
			try
			{
				compositeIndex = shapeIndexSearcher.FindShapeIndex(imageShape);
				if (compositeIndex == null)
				{
					throw new System.ArgumentException(AXI.ErrorMsg_CanvasHelper_CreateImageWithRasterImageChanged, "imgShape");
				}
				return new Ixtador.Framework.UndoRedo.ImageWithoutRasterPropertyChangeCmd(documentTargetId, imageShape, compositeIndex.ShapeIndex, compositeIndex.LayerIndex);
			}
			catch (System.Exception ex)
			{
				EZJ.B(ex, this, imageShape, compositeIndex);
				throw;
			}
		}

		/// <summary>
		/// Builds a DrillShapeWithoutDrillPointsChangeCmd at the drill shape's current index. It
		/// uses the same not-found rule as the image factories.
		/// </summary>
		private Ixtador.Framework.UndoRedo.ICommand CreateDrillShapeChangeCommand(ScanMaster.Data.Shapes.DrillShape drillShape)
		{
			Ixtador.Framework.Shapes.CompositeIndex compositeIndex = default(Ixtador.Framework.Shapes.CompositeIndex);
			try
			{
				compositeIndex = shapeIndexSearcher.FindShapeIndex(drillShape);
				if (compositeIndex == null)
				{
					throw new System.ArgumentException(AXI.ErrorMsg_CanvasHelper_CreateImageWithRasterImageChanged, "drillShape");
				}
				return new ScanMaster.UndoRedo.DrillShapeWithoutDrillPointsChangeCmd(documentTargetId, drillShape, compositeIndex.ShapeIndex, compositeIndex.LayerIndex);
			}
			catch (System.Exception ex)
			{
				EZJ.B(ex, this, drillShape, compositeIndex);
				throw;
			}
		}

		/// <summary>
		/// Static, because it touches only its arguments. A command of any other type, or null,
		/// makes the as cast yield null, and the method then returns without doing anything or
		/// throwing.
		/// </summary>
		private static void UpdateImageWithRasterCommand(Ixtador.Framework.Shapes.IxtadorImage imageShape, Ixtador.Framework.UndoRedo.ICommand command)
		{
			Ixtador.Framework.UndoRedo.ImageWithRasterPropertyChangeCmd imageWithRasterPropertyChangeCmd = default(Ixtador.Framework.UndoRedo.ImageWithRasterPropertyChangeCmd);
			try
			{
				imageWithRasterPropertyChangeCmd = command as Ixtador.Framework.UndoRedo.ImageWithRasterPropertyChangeCmd;
				if (imageWithRasterPropertyChangeCmd != null)
				{
					imageWithRasterPropertyChangeCmd.UpdateCommandAfterImageChanged(imageShape);
				}
			}
			catch (System.Exception ex)
			{
				EZJ.B(ex, imageShape, command, imageWithRasterPropertyChangeCmd);
				throw;
			}
		}

		/// <summary>
		/// Mirrors UpdateImageWithRasterCommand for the without-raster command type. A mismatched
		/// command is silently ignored.
		/// </summary>
		private static void UpdateImageWithoutRasterCommand(Ixtador.Framework.Shapes.IxtadorImage imageShape, Ixtador.Framework.UndoRedo.ICommand command)
		{
			Ixtador.Framework.UndoRedo.ImageWithoutRasterPropertyChangeCmd imageWithoutRasterPropertyChangeCmd = default(Ixtador.Framework.UndoRedo.ImageWithoutRasterPropertyChangeCmd);
			try
			{
				imageWithoutRasterPropertyChangeCmd = command as Ixtador.Framework.UndoRedo.ImageWithoutRasterPropertyChangeCmd;
				if (imageWithoutRasterPropertyChangeCmd != null)
				{
					imageWithoutRasterPropertyChangeCmd.UpdateCommandAfterImageChanged(imageShape);
				}
			}
			catch (System.Exception ex)
			{
				EZJ.B(ex, imageShape, command, imageWithoutRasterPropertyChangeCmd);
				throw;
			}
		}

		/// <summary>
		/// Acts only when the command is a DrillShapeWithoutDrillPointsChangeCmd. For any other
		/// command it does nothing.
		/// </summary>
		private static void UpdateDrillShapeCommand(ScanMaster.Data.Shapes.DrillShape drillShape, Ixtador.Framework.UndoRedo.ICommand command)
		{
			ScanMaster.UndoRedo.DrillShapeWithoutDrillPointsChangeCmd drillShapeWithoutDrillPointsChangeCmd = default(ScanMaster.UndoRedo.DrillShapeWithoutDrillPointsChangeCmd);
			try
			{
				drillShapeWithoutDrillPointsChangeCmd = command as ScanMaster.UndoRedo.DrillShapeWithoutDrillPointsChangeCmd;
				if (drillShapeWithoutDrillPointsChangeCmd != null)
				{
					drillShapeWithoutDrillPointsChangeCmd.A(drillShape);
				}
			}
			catch (System.Exception ex)
			{
				EZJ.B(ex, drillShape, command, drillShapeWithoutDrillPointsChangeCmd);
				throw;
			}
		}

		/// <summary>
		/// Returns either the commands that break a hatch's association or a single property change
		/// command, never both.
		/// </summary>
		private System.Collections.Generic.IList<Ixtador.Framework.UndoRedo.ICommand> CreateHatchPropertyChangeCommands(Ixtador.Framework.Shapes.IxtadorHatch originalHatch, Ixtador.Framework.Shapes.IxtadorHatch changedHatch)
		{
			System.Collections.Generic.List<Ixtador.Framework.UndoRedo.ICommand> list = default(System.Collections.Generic.List<Ixtador.Framework.UndoRedo.ICommand>);
			Ixtador.Framework.Shapes.CompositeIndex compositeIndex = default(Ixtador.Framework.Shapes.CompositeIndex);
			System.Collections.Generic.IList<Ixtador.Framework.UndoRedo.ICommand> list2 = default(System.Collections.Generic.IList<Ixtador.Framework.UndoRedo.ICommand>);
			Ixtador.Framework.UndoRedo.ICommand command = default(Ixtador.Framework.UndoRedo.ICommand);
			Ixtador.Framework.UndoRedo.HatchPropertyChangeCmd hatchPropertyChangeCmd = default(Ixtador.Framework.UndoRedo.HatchPropertyChangeCmd);
			try
			{
				list = new System.Collections.Generic.List<Ixtador.Framework.UndoRedo.ICommand>();
				// The lookup runs before the association check, so a hatch that is not in the
				// document throws even when only an association removal is requested.
				compositeIndex = shapeIndexSearcher.FindShapeIndex(changedHatch);
				if (compositeIndex == null)
				{
					throw new System.ArgumentException(AXI.ErrorMsg_ScanImageEditor_ChangedShapeDoesNotExist, AXI.ExceptionParam_ScanImageEditor_InternalExpChangedShape);
				}
				// Case by case: original associative and changed not gives the removal path. Both
				// associative, neither associative, or only the changed one associative all fall
				// through to HatchPropertyChangeCmd.
				if (originalHatch.Associativity)
				{
					if (!changedHatch.Associativity)
					{
						// Unregistering happens immediately, and the commands it returns go first
						// in the list, ahead of the removal command.
						list2 = Canvas.Document.ShapeAssociations.UnregisterAssociatedShape(changedHatch, documentTargetId);
						// The removal command records the hatchBoundaryShapes field as the earlier
						// boundary and the hatch's current BoundaryShapeList as the new one.
						command = new Ixtador.Framework.UndoRedo.HatchAssociationRemoveCmd(documentTargetId, Canvas.Document, changedHatch, hatchBoundaryShapes, changedHatch.BoundaryShapeList);
						list.AddRange(list2);
						list.Add(command);
						return list;
					}
				}
				hatchPropertyChangeCmd = new Ixtador.Framework.UndoRedo.HatchPropertyChangeCmd(documentTargetId, changedHatch, originalHatch, compositeIndex.ShapeIndex, compositeIndex.LayerIndex);
				list.Add(hatchPropertyChangeCmd);
				return list;
			}
			catch (System.Exception ex)
			{
				EZJ.G(ex, this, originalHatch, changedHatch, list, compositeIndex, list2, command, hatchPropertyChangeCmd);
				throw;
			}
		}

		/// <summary>
		/// Path text counterpart of CreateHatchPropertyChangeCommands, with the same case table on
		/// Associativity. Its property change command also carries projectTargetId.
		/// </summary>
		public System.Collections.Generic.IEnumerable<Ixtador.Framework.UndoRedo.ICommand> CreatePathTextPropertyChangeCommands(Ixtador.Framework.Shapes.IxtadorPathText originalPathText, Ixtador.Framework.Shapes.IxtadorPathText changedPathText)
		{
			Ixtador.Framework.Shapes.CompositeIndex compositeIndex = default(Ixtador.Framework.Shapes.CompositeIndex);
			System.Collections.Generic.List<Ixtador.Framework.UndoRedo.ICommand> list = default(System.Collections.Generic.List<Ixtador.Framework.UndoRedo.ICommand>);
			System.Collections.Generic.IList<Ixtador.Framework.UndoRedo.ICommand> list2 = default(System.Collections.Generic.IList<Ixtador.Framework.UndoRedo.ICommand>);
			Ixtador.Framework.UndoRedo.ICommand command = default(Ixtador.Framework.UndoRedo.ICommand);
			Ixtador.Framework.UndoRedo.CustomPathTextPropertyChangeCmd customPathTextPropertyChangeCmd = default(Ixtador.Framework.UndoRedo.CustomPathTextPropertyChangeCmd);
			try
			{
				compositeIndex = shapeIndexSearcher.FindShapeIndex(changedPathText);
				// The list is created before the null check, but a failed lookup still throws, so
				// no partial list is ever returned.
				list = new System.Collections.Generic.List<Ixtador.Framework.UndoRedo.ICommand>();
				if (compositeIndex == null)
				{
					throw new System.ArgumentException(AXI.ErrorMsg_ScanImageEditor_ChangedShapeDoesNotExist, AXI.ExceptionParam_ScanImageEditor_InternalExpChangedShape);
				}
				if (originalPathText.Associativity)
				{
					if (!changedPathText.Associativity)
					{
						list2 = Canvas.Document.ShapeAssociations.UnregisterAssociatedShape(changedPathText, documentTargetId);
						// The pathTextPath field supplies the earlier path for the removal
						// command, so it has to be read before it is cleared below.
						command = new Ixtador.Framework.UndoRedo.PathTextAssociationRemoveCmd(documentTargetId, Canvas.Document, changedPathText, pathTextPath, changedPathText.Path);
						list.AddRange(list2);
						list.Add(command);
						// Cleared only on the removal path. When a property change command is
						// built, pathTextPath keeps its value.
						pathTextPath = null;
						return list;
					}
				}
				customPathTextPropertyChangeCmd = new Ixtador.Framework.UndoRedo.CustomPathTextPropertyChangeCmd(projectTargetId, documentTargetId, changedPathText, originalPathText, compositeIndex.ShapeIndex, compositeIndex.LayerIndex);
				list.Add(customPathTextPropertyChangeCmd);
				return list;
			}
			catch (System.Exception ex)
			{
				EZJ.G(ex, this, originalPathText, changedPathText, compositeIndex, list, list2, command, customPathTextPropertyChangeCmd);
				throw;
			}
		}

		/// <summary>
		/// Asks the document's shape associations for the commands that follow from a change to the
		/// given shapes, and returns them without adding them to any token.
		/// </summary>
		private System.Collections.Generic.IList<Ixtador.Framework.UndoRedo.ICommand> NotifyShapePropertiesChanged(System.Collections.Generic.IEnumerable<Ixtador.Framework.Shapes.IxtadorShape> shapes)
		{
			try
			{
				return Canvas.Document.ShapeAssociations.ShapePropertyChanged(shapes, documentTargetId);
			}
			catch (System.Exception ex)
			{
				EZJ.D(ex, this, shapes);
				throw;
			}
		}

		/// <summary>
		/// Needs no index lookup, because the caller supplies layerIndex directly. The command is
		/// built from the changed layer and the original layer.
		/// </summary>
		public Ixtador.Framework.UndoRedo.ICommand CreateLayerPropertyChangeCommand(Ixtador.Framework.Shapes.IxtadorLayer originalLayer, Ixtador.Framework.Shapes.IxtadorLayer changedLayer, int layerIndex)
		{
			try
			{
				return new Ixtador.Framework.UndoRedo.LayerPropertyChangeCmd(documentTargetId, changedLayer, originalLayer, layerIndex);
			}
			catch (System.Exception ex)
			{
				EZJ.E(ex, this, originalLayer, changedLayer, layerIndex);
				throw;
			}
		}

		/// <summary>
		/// Rotates the hatch's Line and Rectilinear patterns in place by angle around center.
		/// Patterns of any other style are left unchanged.
		/// </summary>
		public void RotateHatchPatterns(Ixtador.Framework.Shapes.IxtadorHatch hatch, Ixtador.Framework.UndoRedo.ActionToken token, float angle, Ixtador.Framework.Shapes.IxtadorPoint center)
		{
			Ixtador.Framework.Shapes.IxtadorShape ixtadorShape = default(Ixtador.Framework.Shapes.IxtadorShape);
			bool flag = default(bool);
			System.Collections.Generic.IEnumerator<Ixtador.Framework.Hatch.HatchPattern> enumerator = default(System.Collections.Generic.IEnumerator<Ixtador.Framework.Hatch.HatchPattern>);
			Ixtador.Framework.Hatch.HatchPattern hatchPattern = default(Ixtador.Framework.Hatch.HatchPattern);
			Ixtador.Framework.Hatch.HatchPatternLine hatchPatternLine = default(Ixtador.Framework.Hatch.HatchPatternLine);
			Ixtador.Framework.Shapes.IxtadorPoint ixtadorPoint = default(Ixtador.Framework.Shapes.IxtadorPoint);
			float num = default(float);
			Ixtador.Framework.Hatch.HatchPatternRectLine hatchPatternRectLine = default(Ixtador.Framework.Hatch.HatchPatternRectLine);
			Ixtador.Framework.Shapes.IxtadorPoint ixtadorPoint2 = default(Ixtador.Framework.Shapes.IxtadorPoint);
			float num2 = default(float);
			Ixtador.Framework.Hatch.HatchingStyle hatchingStyle = default(Ixtador.Framework.Hatch.HatchingStyle);
			Ixtador.Framework.Shapes.CompositeIndex compositeIndex = default(Ixtador.Framework.Shapes.CompositeIndex);
			Ixtador.Framework.UndoRedo.HatchPropertyChangeCmd hatchPropertyChangeCmd = default(Ixtador.Framework.UndoRedo.HatchPropertyChangeCmd);
			try
			{
				// Snapshot taken before any pattern is touched, so the command built after the
				// loop can hold the pre-rotation state.
				ixtadorShape = ((Ixtador.Framework.Shapes.IxtadorShape)hatch).Clone();
				// Stays false unless at least one pattern is rotated. When it stays false, no
				// invalidation happens and nothing is added to the token.
				flag = false;
				enumerator = hatch.PatternList.GetEnumerator();
				try
				{
					while (enumerator.MoveNext())
					{
						hatchPattern = enumerator.Current;
						hatchingStyle = hatchPattern.Style;
						if (hatchingStyle == Ixtador.Framework.Hatch.HatchingStyle.Line)
						{
							hatchPatternLine = hatchPattern as Ixtador.Framework.Hatch.HatchPatternLine;
							ixtadorPoint = new Ixtador.Framework.Shapes.IxtadorPoint(hatchPatternLine.BaseX, hatchPatternLine.BaseY);
							// The new angle is a plain float sum with no wrapping done here, so a
							// stored 350 plus an added 20 is set as 370.
							num = hatchPatternLine.Angle + angle;
							// The base point is rotated only by the added angle, not by the summed
							// angle. With a stored angle of 30 and an added angle of 15, the point
							// turns by 15.
							ixtadorPoint.Rotate(angle, center);
							hatchPatternLine.Angle = num;
							hatchPatternLine.BaseX = ixtadorPoint.X;
							hatchPatternLine.BaseY = ixtadorPoint.Y;
							flag = true;
						}
						else if (hatchingStyle == Ixtador.Framework.Hatch.HatchingStyle.Rectilinear)
						{
							hatchPatternRectLine = hatchPattern as Ixtador.Framework.Hatch.HatchPatternRectLine;
							// The rectilinear pattern is read and written through its
							// HatchPatternLine members, so it gets exactly the same angle sum and
							// base point rotation as the Line branch.
							ixtadorPoint2 = new Ixtador.Framework.Shapes.IxtadorPoint(((Ixtador.Framework.Hatch.HatchPatternLine)hatchPatternRectLine).BaseX, ((Ixtador.Framework.Hatch.HatchPatternLine)hatchPatternRectLine).BaseY);
							num2 = ((Ixtador.Framework.Hatch.HatchPatternLine)hatchPatternRectLine).Angle + angle;
							ixtadorPoint2.Rotate(angle, center);
							((Ixtador.Framework.Hatch.HatchPatternLine)hatchPatternRectLine).Angle = num2;
							((Ixtador.Framework.Hatch.HatchPatternLine)hatchPatternRectLine).BaseX = ixtadorPoint2.X;
							((Ixtador.Framework.Hatch.HatchPatternLine)hatchPatternRectLine).BaseY = ixtadorPoint2.Y;
							flag = true;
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
				if (flag)
				{
					// Called once, after every pattern has been edited, rather than once for each
					// pattern.
					hatch.InvalidateLoadedData();
					// Uses a new ShapeCompositeIndexSearcher over Canvas.Document here instead of
					// the shapeIndexSearcher field.
					compositeIndex = new Ixtador.Framework.Shapes.ShapeCompositeIndexSearcher(Canvas.Document).FindShapeIndex(hatch);
					hatchPropertyChangeCmd = new Ixtador.Framework.UndoRedo.HatchPropertyChangeCmd(documentTargetId, hatch, (Ixtador.Framework.Shapes.IxtadorHatch)ixtadorShape, compositeIndex.ShapeIndex, compositeIndex.LayerIndex);
					// The hatch's own property command goes into the token before the association
					// commands that follow from it.
					token.AddCommand(hatchPropertyChangeCmd);
					token.AddCommand(Canvas.Document.ShapeAssociations.ShapePropertyChanged(hatch, documentTargetId));
					ixtadorShape = ((Ixtador.Framework.Shapes.IxtadorShape)hatch).Clone();
				}
			}
			catch (System.Exception ex)
			{
				object[] array = new object[31];
				array[0] = this;
				array[1] = hatch;
				array[2] = token;
				array[3] = angle;
				array[4] = center;
				array[5] = ixtadorShape;
				array[6] = flag;
				array[7] = enumerator;
				array[8] = hatchPattern;
				array[9] = hatchPatternLine;
				array[10] = ixtadorPoint;
				array[11] = num;
				array[12] = hatchPatternRectLine;
				array[13] = ixtadorPoint2;
				array[14] = num2;
				array[15] = hatchingStyle;
				array[16] = compositeIndex;
				array[17] = hatchPropertyChangeCmd;
				EZJ.A(ex, array);
				throw;
			}
		}

		/// <summary>
		/// Scales the hatch in place and can optionally record the change in the token. The
		/// pre-scale clone is taken first so it can act as the original in the command.
		/// </summary>
		public void ScaleHatch(float scale, Ixtador.Framework.Shapes.IxtadorHatch hatch, Ixtador.Framework.UndoRedo.ActionToken token, bool addCommand)
		{
			Ixtador.Framework.UndoRedo.ICommand command = default(Ixtador.Framework.UndoRedo.ICommand);
			Ixtador.Framework.Shapes.IxtadorHatch ixtadorHatch = default(Ixtador.Framework.Shapes.IxtadorHatch);
			try
			{
				ixtadorHatch = (Ixtador.Framework.Shapes.IxtadorHatch)((Ixtador.Framework.Shapes.IxtadorShape)hatch).Clone();
				((Ixtador.Framework.Shapes.IxtadorShape)hatch).Extender.SetProperty("B", ((Ixtador.Framework.Shapes.IxtadorShape)hatch).Extender.GetProperty<float>("B") * scale);
				YIJ.A(hatch, scale);
				// ChangeUnits passes false, so hatches scaled during a unit change get no
				// HatchShapePropertyChangeCmd from this method.
				if (addCommand)
				{
					command = CreateHatchShapePropertyChangeCommand(ixtadorHatch, hatch);
					token.AddCommand(command);
				}
			}
			catch (System.Exception ex)
			{
				EZJ.D(ex, this, scale, hatch, token, addCommand, command, ixtadorHatch);
				throw;
			}
		}

		internal void DetachViewportChangedHandler()
		{
			try
			{
				// Removes only OnCanvasViewportChanged from the canvas's ViewportChanged event.
				Canvas.ViewportChanged -= OnCanvasViewportChanged;
			}
			catch (System.Exception ex)
			{
				EZJ.A(ex, this);
				throw;
			}
		}

		/// <summary>
		/// Converts the whole canvas to newUnit by multiplying geometry by scale. Most shapes also
		/// get the calls that take secondaryScale, and every recorded change goes into one undo
		/// token.
		/// </summary>
		public void ChangeUnits(float scale, float secondaryScale, Ixtador.Framework.Unit newUnit)
		{
			Ixtador.Framework.Unit units = default(Ixtador.Framework.Unit);
			Ixtador.Framework.UndoRedo.ActionToken actionToken = default(Ixtador.Framework.UndoRedo.ActionToken);
			Ixtador.Framework.Shapes.IxtadorShape ixtadorShape = default(Ixtador.Framework.Shapes.IxtadorShape);
			System.Collections.Generic.IList<Ixtador.Framework.UndoRedo.ICommand> list = default(System.Collections.Generic.IList<Ixtador.Framework.UndoRedo.ICommand>);
			int num = default(int);
			float viewOriginX = default(float);
			float viewOriginY = default(float);
			Ixtador.Framework.UndoRedo.ICommand command = default(Ixtador.Framework.UndoRedo.ICommand);
			System.Collections.Generic.IEnumerator<Ixtador.Framework.Shapes.IxtadorLayer> enumerator = default(System.Collections.Generic.IEnumerator<Ixtador.Framework.Shapes.IxtadorLayer>);
			Ixtador.Framework.Shapes.IxtadorLayer ixtadorLayer = default(Ixtador.Framework.Shapes.IxtadorLayer);
			System.Collections.Generic.IList<Ixtador.Framework.Shapes.IxtadorShape> list2 = default(System.Collections.Generic.IList<Ixtador.Framework.Shapes.IxtadorShape>);
			System.Collections.Generic.IEnumerator<Ixtador.Framework.Shapes.IxtadorShape> enumerator2 = default(System.Collections.Generic.IEnumerator<Ixtador.Framework.Shapes.IxtadorShape>);
			Ixtador.Framework.Shapes.IxtadorShape ixtadorShape2 = default(Ixtador.Framework.Shapes.IxtadorShape);
			Ixtador.Framework.Shapes.IxtadorShapeType shapeType = default(Ixtador.Framework.Shapes.IxtadorShapeType);
			Ixtador.Framework.Shapes.IxtadorShape ixtadorShape3 = default(Ixtador.Framework.Shapes.IxtadorShape);
			Ixtador.Framework.Shapes.IxtadorPathText ixtadorPathText = default(Ixtador.Framework.Shapes.IxtadorPathText);
			Ixtador.Framework.Shapes.IxtadorPathText ixtadorPathText2 = default(Ixtador.Framework.Shapes.IxtadorPathText);
			System.Collections.Generic.IEnumerable<Ixtador.Framework.UndoRedo.ICommand> enumerable = default(System.Collections.Generic.IEnumerable<Ixtador.Framework.UndoRedo.ICommand>);
			Ixtador.Framework.UndoRedo.ICommand command2 = default(Ixtador.Framework.UndoRedo.ICommand);
			Ixtador.Framework.UndoRedo.ICommand command3 = default(Ixtador.Framework.UndoRedo.ICommand);
			try
			{
				// Without a document the method returns before terminating actions or issuing a
				// token, so nothing changes.
				if (Canvas.Document == null)
				{
					return;
				}
				Canvas.TerminateCurrentActions();
				// The old unit is kept so ScaleImageLaserProperties receives both the old and new
				// unit after the document has already switched.
				units = Canvas.Document.Units;
				// Every command built below goes into this token, and the token is handed back at
				// the end through ReturnToken.
				actionToken = Canvas.UndoRedoStack.IssueNewToken(Canvas.CanvasId, QXI.UndoRedoToken_ScanImageEditor_UnitChange);
				ixtadorShape = null;
				list = new System.Collections.Generic.List<Ixtador.Framework.UndoRedo.ICommand>();
				// Starts at 1000 and grows by 1000 after each layer entry, null entries included,
				// because the increment sits outside the null check. The third entry therefore
				// gets 3000.
				num = 1000;
				// The unit is set before ApplyGridStyleAndSpacing and the scaling calls, so each
				// of them runs with the new unit in place.
				Canvas.Document.Units = newUnit;
				ApplyGridStyleAndSpacing();
				ScaleImageLaserProperties(scale, units, newUnit, actionToken);
				ScaleShapes(scale, actionToken);
				enumerator = Canvas.Document.LayerList.GetEnumerator();
				try
				{
					while (enumerator.MoveNext())
					{
						ixtadorLayer = enumerator.Current;
						if (ixtadorLayer != null)
						{
							ScaleLayerLaserProperties(ixtadorLayer, scale, actionToken, num);
							// First pass: collects every shape of the layer, and scales lines and
							// hatches right away.
							list2 = new System.Collections.Generic.List<Ixtador.Framework.Shapes.IxtadorShape>();
							enumerator2 = ixtadorLayer.ShapeList.GetEnumerator();
							try
							{
								while (enumerator2.MoveNext())
								{
									ixtadorShape2 = enumerator2.Current;
									list2.Add(ixtadorShape2);
									shapeType = ixtadorShape2.ShapeType;
									if (shapeType == Ixtador.Framework.Shapes.IxtadorShapeType.Line)
									{
										ScaleLine((Ixtador.Framework.Shapes.IxtadorLine)ixtadorShape2, scale, actionToken);
									}
									else if (shapeType == Ixtador.Framework.Shapes.IxtadorShapeType.Hatch)
									{
										ScaleHatch(scale, (Ixtador.Framework.Shapes.IxtadorHatch)ixtadorShape2, actionToken, false);
									}
								}
							}
							finally
							{
								if (enumerator2 != null)
								{
									enumerator2.Dispose();
								}
							}
							// The second pass runs over the list returned by
							// FilterAssociatedHatch, not over the full layer list collected above.
							list2 = Ixtador.Forms.Cad.CanvasUtil.FilterAssociatedHatch(list2);
							enumerator2 = list2.GetEnumerator();
							try
							{
								while (enumerator2.MoveNext())
								{
									ixtadorShape3 = enumerator2.Current;
									// Shapes for which YIJ.A returns true are handed to
									// ScaleCompositeShape and skip the clone and command steps
									// below.
									if (YIJ.A(ixtadorShape3))
									{
										ScaleCompositeShape(ixtadorShape3, scale, actionToken);
										continue;
									}
									// The clone is taken before Scale so it holds the pre-scale
									// state that the property command compares against.
									ixtadorShape = ixtadorShape3.Clone();
									if (ixtadorShape3.ShapeType == Ixtador.Framework.Shapes.IxtadorShapeType.PathText)
									{
										ixtadorPathText = ixtadorShape as Ixtador.Framework.Shapes.IxtadorPathText;
										ixtadorPathText2 = ixtadorShape3 as Ixtador.Framework.Shapes.IxtadorPathText;
										// The clone is given the live shape's Associativity and,
										// when associative, its Path. Because both sides then have
										// equal Associativity,
										// CreatePathTextPropertyChangeCommands never takes its
										// removal path here and always builds a property change
										// command.
										ixtadorPathText.Associativity = ixtadorPathText2.Associativity;
										if (ixtadorPathText2.Associativity)
										{
											ixtadorPathText.Path = ixtadorPathText2.Path;
										}
										ixtadorShape3.Scale(scale);
										YIJ.B(ixtadorShape3, scale);
										// Among these three calls, only the YIJ.A call receives
										// secondaryScale. The YIJ.B and YIJ.C calls use scale.
										YIJ.A(ixtadorShape3, secondaryScale);
										YIJ.C(ixtadorShape3, scale);
										// The clone is passed as the original and the live shape
										// as the changed one.
										enumerable = CreatePathTextPropertyChangeCommands(ixtadorPathText, ixtadorPathText2);
										actionToken.AddCommand(enumerable);
									}
									else if (ixtadorShape3.ShapeType == Ixtador.Framework.Shapes.IxtadorShapeType.Drill)
									{
										ixtadorShape3.Scale(scale);
										// Drill shapes get their pattern and point radii scaled as
										// well. Their command then comes from the generic branch
										// of CreateShapePropertyChangeCommand, because Drill is
										// not one of its special types.
										ScaleDrillPattern(ixtadorShape3 as ScanMaster.Data.Shapes.DrillShape, scale);
										ScaleDrillPointRadii(ixtadorShape3 as ScanMaster.Data.Shapes.DrillShape, scale);
										YIJ.B(ixtadorShape3, scale);
										YIJ.A(ixtadorShape3, secondaryScale);
										YIJ.C(ixtadorShape3, scale);
										command2 = CreateShapePropertyChangeCommand(ixtadorShape, ixtadorShape3);
										actionToken.AddCommand(command2);
									}
									else
									{
										ixtadorShape3.Scale(scale);
										YIJ.B(ixtadorShape3, scale);
										YIJ.A(ixtadorShape3, secondaryScale);
										YIJ.C(ixtadorShape3, scale);
										command3 = CreateShapePropertyChangeCommand(ixtadorShape, ixtadorShape3);
										actionToken.AddCommand(command3);
									}
								}
							}
							finally
							{
								if (enumerator2 != null)
								{
									enumerator2.Dispose();
								}
							}
							// Association commands are gathered once per layer for the filtered
							// list. The list variable is overwritten on the next layer, but only
							// after this result has been added to the token.
							list = Canvas.Document.ShapeAssociations.ShapePropertyChanged(list2, documentTargetId);
							actionToken.AddCommand(list);
						}
						num += 1000;
					}
				}
				finally
				{
					if (enumerator != null)
					{
						enumerator.Dispose();
					}
				}
				// The view origin is scaled by the same factor as the shapes. For example, an
				// origin of (10, 20) with a scale of 25.4 becomes (254, 508).
				viewOriginX = Canvas.ViewOriginX * scale;
				viewOriginY = Canvas.ViewOriginY * scale;
				ScanMasterDesigner.Framework.CanvasConfigurationUtility.UpdateCanvasGridSpacingAndNudgeDistance(Canvas, newUnit);
				// The grid box corners are scaled in place, after grid spacing and nudge distance
				// have been set for the new unit.
				Canvas.Environment.GridInfo.GridBox.LowerLeftPoint.Scale(scale);
				Canvas.Environment.GridInfo.GridBox.UpperRightPoint.Scale(scale);
				Canvas.UpdateViewport(viewOriginX, viewOriginY, Canvas.ZoomFactor);
				RefreshProperties();
				Canvas.UpdateDrawing();
				// The viewport command is the last one added, and it carries the scale so the view
				// change is recorded in the same token.
				command = new ScanMaster.UndoRedo.ViewPortChangedCmd(canvasTargetId, scale);
				actionToken.AddCommand(command);
				// Work after this line, such as updating the on-screen maximum, raising the cursor
				// event and the final call, is not recorded in the token.
				Canvas.UndoRedoStack.ReturnToken(actionToken);
				// Canvas.Document.Units already holds newUnit at this point.
				ScanMasterDesigner.Framework.CanvasConfigurationUtility.UpdateCanvasOnscreenMaximumValue(Canvas, projectServices.ScanProject.ProjectSettings.XFactor, projectServices.ScanProject.ProjectSettings.YFactor, Canvas.Document.Units);
				RaiseCursorPositionChanged();
				A.LaserPropertiesVM.BF();
			}
			catch (System.Exception ex)
			{
				object[] array = new object[29];
				array[0] = this;
				array[1] = scale;
				array[2] = secondaryScale;
				array[3] = newUnit;
				array[4] = units;
				array[5] = actionToken;
				array[6] = ixtadorShape;
				array[7] = list;
				array[8] = num;
				array[9] = viewOriginX;
				array[10] = viewOriginY;
				array[11] = command;
				array[12] = enumerator;
				array[13] = ixtadorLayer;
				array[14] = list2;
				array[15] = enumerator2;
				array[16] = ixtadorShape2;
				array[17] = shapeType;
				array[18] = ixtadorShape3;
				array[19] = ixtadorPathText;
				array[20] = ixtadorPathText2;
				array[21] = enumerable;
				array[22] = command2;
				array[23] = command3;
				EZJ.A(ex, array);
				throw;
			}
		}

		public void ClearUndoRedoStack()
		{
			try
			{
				// Clears the canvas's undo/redo stack by delegating to it.
				Canvas.UndoRedoStack.ClearUndoRedoStack();
			}
			catch (System.Exception ex)
			{
				EZJ.A(ex, this);
				throw;
			}
		}

		public void StartSearch()
		{
			try
			{
				// With no selection the method does nothing, and running actions are not
				// terminated either.
				if (Canvas.SelectedShapes.Count > 0)
				{
					Canvas.TerminateCurrentActions();
					Canvas.StartOperation(Ixtador.Forms.Cad.CanvasOperation.SearchStart);
				}
			}
			catch (System.Exception ex)
			{
				EZJ.A(ex, this);
				throw;
			}
		}

		public void ApplyLaserPropertiesToSelectedShapes()
		{
			try
			{
				// Applies the current scan image's laser properties and the project's laser
				// variables. It runs only when at least one shape is selected.
				if (Canvas.SelectedShapes.Count > 0)
				{
					MVI.A(Canvas.SelectedShapes, Canvas.Document, A.ScanImageVM.ScanImage.LaserProperties, projectServices.ScanProject.LaserVariables);
				}
			}
			catch (System.Exception ex)
			{
				EZJ.A(ex, this);
				throw;
			}
		}

		public void StartAutoProfile()
		{
			try
			{
				// Unlike StartSearch, this starts the operation without checking the selection and
				// without terminating current actions first.
				Canvas.StartOperation(Ixtador.Forms.Cad.CanvasOperation.AutoProfile);
			}
			catch (System.Exception ex)
			{
				EZJ.A(ex, this);
				throw;
			}
		}
	}
}
