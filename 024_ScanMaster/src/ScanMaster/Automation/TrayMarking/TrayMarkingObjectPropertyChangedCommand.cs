/*
 * Records a tray-marking object's state before and after an edit so the edit can be undone and
 * redone. The constructor keeps the target id, the before state as passed and a clone of the after
 * state. Undo and Redo resolve the target by id each time and copy the matching snapshot into its
 * tray-marking object through CopyState, so the target keeps its identity and only its contents
 * change. For serialization, the id is stored under one key and both snapshots are written one
 * after the other into a single byte array under another key, which the protected constructor
 * reads back in the same order.
 */
using System;
using System.IO;
using System.Runtime.Serialization;
using System.Security.Permissions;
using A;
using Ixtador.Framework;
using Ixtador.Framework.UndoRedo;
using ScanMaster.Data.Automation;
using ScanMaster.Data.Automation.TrayMarking;

namespace ScanMaster.Automation.TrayMarking
{
	[Serializable]
	internal class TrayMarkingObjectPropertyChangedCommand : ICommand, ISerializable
	{
		/// <summary>
		/// Kept by reference, not cloned, so later changes to the object passed in also change what
		/// Undo restores.
		/// </summary>
		private TrayMarkingAutomationObject trayMarkingBeforeState;

		/// <summary>
		/// Cloned in the constructor, so later edits to the live object do not alter what Redo
		/// applies.
		/// </summary>
		private TrayMarkingAutomationObject trayMarkingAfterState;

		/// <summary>
		/// Resolved through GetTargetById on every Undo and Redo.
		/// </summary>
		private int undoRedoTargetId;

		public TrayMarkingObjectPropertyChangedCommand(int undoRedoTargetId, TrayMarkingAutomationObject afterState, TrayMarkingAutomationObject beforeState)
		{
			this.undoRedoTargetId = undoRedoTargetId;
			trayMarkingBeforeState = beforeState;
			// A null afterState throws NullReferenceException here, while beforeState is stored
			// without any check.
			trayMarkingAfterState = (TrayMarkingAutomationObject)afterState.Clone();
		}

		/// <summary>
		/// Uses the same two keys as GetObjectData. It must deserialize the before state before the
		/// after state, because both were written in that order into one stream.
		/// </summary>
		protected TrayMarkingObjectPropertyChangedCommand(SerializationInfo info, StreamingContext context)
		{
			undoRedoTargetId = info.GetInt32(QOK.A(129));
			// The preallocated array only supplies the type for GetValue and is then replaced by
			// the stored array.
			byte[] value = new byte[ROK.A(126858)];
			value = (byte[])info.GetValue(QOK.A(230), value.GetType());
			BinaryReader input = new BinaryReader(new MemoryStream(value));
			trayMarkingBeforeState = new TrayMarkingAutomationObject();
			trayMarkingBeforeState.Deserialize(input, IxtadorVersion.LatestVersion);
			trayMarkingAfterState = new TrayMarkingAutomationObject();
			trayMarkingAfterState.Deserialize(input, IxtadorVersion.LatestVersion);
		}

		/// <summary>
		/// Does nothing; the tray object is changed only by Undo and Redo.
		/// </summary>
		public void Execute(IUndoRedoInfoProvider undoRedoInfoProvider)
		{
			try
			{
			}
			catch (Exception ex)
			{
				QPK.D(ex, this, undoRedoInfoProvider);
				throw;
			}
		}

		public void Redo(IUndoRedoInfoProvider undoRedoInfoProvider)
		{
			TrayMarkingAutomationObject trayMarkingAutomationObject = default(TrayMarkingAutomationObject);
			try
			{
				// The target is looked up on each call instead of being held, so undo and redo act
				// on whatever object currently has this id. The cast throws if the target is not a
				// ITrayMarkingEditorServices.
				trayMarkingAutomationObject = ((ITrayMarkingEditorServices)undoRedoInfoProvider.GetTargetById(undoRedoTargetId)).TrayMarkingObject;
				// The snapshot is only read, so Redo can run any number of times and gives the
				// same result each time.
				CopyState(trayMarkingAfterState, trayMarkingAutomationObject);
			}
			catch (Exception ex)
			{
				QPK.B(ex, this, undoRedoInfoProvider, trayMarkingAutomationObject);
				throw;
			}
		}

		public void Undo(IUndoRedoInfoProvider undoRedoInfoProvider)
		{
			TrayMarkingAutomationObject trayMarkingAutomationObject = default(TrayMarkingAutomationObject);
			try
			{
				// Same lookup as in Redo, done again so Undo acts on whichever object currently
				// has this id.
				trayMarkingAutomationObject = ((ITrayMarkingEditorServices)undoRedoInfoProvider.GetTargetById(undoRedoTargetId)).TrayMarkingObject;
				// Restores the before snapshot in place, so code that holds a reference to the
				// target sees the restored values.
				CopyState(trayMarkingBeforeState, trayMarkingAutomationObject);
			}
			catch (Exception ex)
			{
				QPK.B(ex, this, undoRedoInfoProvider, trayMarkingAutomationObject);
				throw;
			}
		}

		/// <summary>
		/// Writes the id, then both snapshots to one writer with the latest format version, before
		/// first and after second, matching the read order in the deserializing constructor.
		/// </summary>
		[SecurityPermission(SecurityAction.LinkDemand, Flags = SecurityPermissionFlag.SerializationFormatter)]
		public void GetObjectData(SerializationInfo info, StreamingContext context)
		{
			BinaryWriter binaryWriter = default(BinaryWriter);
			byte[] array = default(byte[]);
			try
			{
				info.AddValue(QOK.A(129), undoRedoTargetId);
				MemoryStream memoryStream = new MemoryStream();
				binaryWriter = new BinaryWriter(memoryStream);
				trayMarkingBeforeState.Serialize(binaryWriter, IxtadorVersion.LatestVersion);
				trayMarkingAfterState.Serialize(binaryWriter, IxtadorVersion.LatestVersion);
				// Flushes the writer so that all bytes written so far reach the MemoryStream
				// before ToArray copies its contents.
				binaryWriter.Flush();
				array = memoryStream.ToArray();
				info.AddValue(QOK.A(230), array, array.GetType());
				binaryWriter.Close();
				memoryStream.Dispose();
			}
			catch (Exception ex)
			{
				QPK.C(ex, this, info, context, binaryWriter, array);
				throw;
			}
		}

		/// <summary>
		/// Copies the scalar settings first, then the tray geometry, then rebuilds the image-id,
		/// cell, column and row collections. Each collection is cleared and refilled rather than
		/// reassigned, so references to the destination's collections stay valid. Cells, columns
		/// and rows are added as clones, so the destination shares no entries with the snapshot and
		/// later edits cannot reach back into the stored state.
		/// </summary>
		private static void CopyState(TrayMarkingAutomationObject sourceTrayMarkingObject, TrayMarkingAutomationObject destinationTrayMarkingObject)
		{
			System.Collections.Generic.IEnumerator<Guid> enumerator = default(System.Collections.Generic.IEnumerator<Guid>);
			Guid item = default(Guid);
			System.Collections.Generic.IEnumerator<CellBase> enumerator2 = default(System.Collections.Generic.IEnumerator<CellBase>);
			CellBase current = default(CellBase);
			System.Collections.Generic.IEnumerator<TrayColumn> enumerator3 = default(System.Collections.Generic.IEnumerator<TrayColumn>);
			TrayColumn current2 = default(TrayColumn);
			System.Collections.Generic.IEnumerator<TrayRow> enumerator4 = default(System.Collections.Generic.IEnumerator<TrayRow>);
			TrayRow current3 = default(TrayRow);
			try
			{
				destinationTrayMarkingObject.AfterCellFunctionName = sourceTrayMarkingObject.AfterCellFunctionName;
				destinationTrayMarkingObject.BeforeCellFunctionName = sourceTrayMarkingObject.BeforeCellFunctionName;
				destinationTrayMarkingObject.ImageSelectMode = sourceTrayMarkingObject.ImageSelectMode;
				destinationTrayMarkingObject.VariableName = sourceTrayMarkingObject.VariableName;
				// Clearing first makes the destination hold exactly the source's ids rather than a
				// union of both sets.
				destinationTrayMarkingObject.ScanImageIds.Clear();
				using (enumerator = sourceTrayMarkingObject.ScanImageIds.GetEnumerator())
				{
					while (enumerator.MoveNext())
					{
						item = enumerator.Current;
						destinationTrayMarkingObject.ScanImageIds.Add(item);
					}
				}
				destinationTrayMarkingObject.MarkingTray.Angle = sourceTrayMarkingObject.MarkingTray.Angle;
				destinationTrayMarkingObject.MarkingTray.RowCount = sourceTrayMarkingObject.MarkingTray.RowCount;
				destinationTrayMarkingObject.MarkingTray.ColumnCount = sourceTrayMarkingObject.MarkingTray.ColumnCount;
				destinationTrayMarkingObject.MarkingTray.RowGap = sourceTrayMarkingObject.MarkingTray.RowGap;
				destinationTrayMarkingObject.MarkingTray.ColumnGap = sourceTrayMarkingObject.MarkingTray.ColumnGap;
				destinationTrayMarkingObject.MarkingTray.ScanDirection = sourceTrayMarkingObject.MarkingTray.ScanDirection;
				destinationTrayMarkingObject.MarkingTray.StartingCell = sourceTrayMarkingObject.MarkingTray.StartingCell;
				destinationTrayMarkingObject.MarkingTray.Location = new Ixtador.Framework.Shapes.IxtadorPoint(sourceTrayMarkingObject.MarkingTray.Location.X, sourceTrayMarkingObject.MarkingTray.Location.Y);
				destinationTrayMarkingObject.MarkingTray.MarginX = sourceTrayMarkingObject.MarkingTray.MarginX;
				destinationTrayMarkingObject.MarkingTray.MarginY = sourceTrayMarkingObject.MarkingTray.MarginY;
				destinationTrayMarkingObject.MarkingTray.MarkingCellType = sourceTrayMarkingObject.MarkingTray.MarkingCellType;
				destinationTrayMarkingObject.MarkingTray.RowsPerGroup = sourceTrayMarkingObject.MarkingTray.RowsPerGroup;
				destinationTrayMarkingObject.MarkingTray.ColumnsPerGroup = sourceTrayMarkingObject.MarkingTray.ColumnsPerGroup;
				destinationTrayMarkingObject.MarkingTray.GroupRowGap = sourceTrayMarkingObject.MarkingTray.GroupRowGap;
				destinationTrayMarkingObject.MarkingTray.GroupColumnGap = sourceTrayMarkingObject.MarkingTray.GroupColumnGap;
				// Because the list is cleared first, a destination with 12 cells and a source with
				// 6 ends up with exactly 6 cloned cells and no leftover entries.
				destinationTrayMarkingObject.MarkingTray.CellList.Clear();
				using (enumerator2 = sourceTrayMarkingObject.MarkingTray.CellList.GetEnumerator())
				{
					while (enumerator2.MoveNext())
					{
						current = enumerator2.Current;
						destinationTrayMarkingObject.MarkingTray.CellList.Add(current.Clone());
					}
				}
				// Column data is rebuilt in the same clear-and-clone way as the cells.
				destinationTrayMarkingObject.MarkingTray.ColumnData.Clear();
				using (enumerator3 = sourceTrayMarkingObject.MarkingTray.ColumnData.GetEnumerator())
				{
					while (enumerator3.MoveNext())
					{
						current2 = enumerator3.Current;
						destinationTrayMarkingObject.MarkingTray.ColumnData.Add(current2.Clone());
					}
				}
				// Row data is rebuilt last, in the same way.
				destinationTrayMarkingObject.MarkingTray.RowData.Clear();
				using (enumerator4 = sourceTrayMarkingObject.MarkingTray.RowData.GetEnumerator())
				{
					while (enumerator4.MoveNext())
					{
						current3 = enumerator4.Current;
						destinationTrayMarkingObject.MarkingTray.RowData.Add(current3.Clone());
					}
				}
			}
			catch (Exception ex)
			{
				// If a step fails partway, the steps already done are not rolled back, so the
				// destination can be left with new cells but old column or row data.
				QPK.H(ex, sourceTrayMarkingObject, destinationTrayMarkingObject, enumerator, item, enumerator2, current, enumerator3, current2, enumerator4, current3);
				throw;
			}
		}
	}
}
