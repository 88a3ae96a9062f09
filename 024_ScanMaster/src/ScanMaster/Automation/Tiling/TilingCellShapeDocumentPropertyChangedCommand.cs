/*
 * Undo/redo command for a tiling cell's ShapeDocument that keeps a before snapshot and an after
 * snapshot. On undo or redo it applies one of them to the live document, which it looks up by id
 * from the provider. The after snapshot is cloned when the command is built and Execute does
 * nothing, so the command must be built once the change is already in the document. For
 * serialization both snapshots go into one byte array, before first and then after, and the
 * deserializing constructor reads them back in that order.
 */
#pragma warning disable
using System;
using System.Linq;
using System.IO;
using System.Windows;

using Ixtador.Framework;
using Ixtador.Framework.Shapes;
using Ixtador.Framework.Algorithms;
using Ixtador.Framework.UndoRedo;
using Ixtador.Forms;
using Ixtador.Forms.Cad;
using Ixtador.Forms.Cad.CustomShape;
using Ixtador.Sectioning;

using ScanMaster;
using ScanMaster.Data;
using ScanMaster.Data.Util;

using ScanMasterDesigner.Framework;
using DevComponents.DotNetBar;
using System.Windows.Controls;
using RALVELIO;

using System.Data.SqlTypes;
using System.Data.SqlClient;
using System.Xml.Schema;
using System.Data;

using ScanMaster.Properties;
using System.Windows.Controls.Primitives;
using ThreeDCore;
using System.Xml.Serialization;
using System.Data.SQLite;
using System.Data.OleDb;
using ScanMaster.Data.Shapes;
using ScanMaster.Data.Automation;
using System.Runtime.Serialization;
using System.Security.Permissions;
using System.Reflection.Emit;
using System.Windows.Media.TextFormatting;
using System.Windows.Threading;
using System.Windows.Input;
using ScanMaster.Data.Automation.Tiling;
using System.Resources;
using Microsoft.Win32;
using Microsoft.VisualBasic;
using System.Dynamic;
using ScanMasterDesigner.Framework.Wpf;
using ScanMaster.PropertyViewer;
using A;

#pragma warning restore
namespace ScanMaster.Automation.Tiling
{
  [Serializable]
  internal class TilingCellShapeDocumentPropertyChangedCommand : Ixtador.Framework.UndoRedo.ICommand, ISerializable
  {
    /// <summary>
    /// The backup is held as passed in and not cloned here, so the caller must not keep editing it.
    /// The target is cloned at this point, so later edits to the live document leave the redo state
    /// unchanged.
    /// </summary>
    public TilingCellShapeDocumentPropertyChangedCommand(int targetId, ShapeDocument targetShapeDocument, ShapeDocument shapeDocumentBackup)
    {
      undoRedoTargetId = targetId;
      tilingBeforeState = shapeDocumentBackup;
      tilingAfterState = TilingSupportiveFunctions.CloneShapeDocument(targetShapeDocument);
    }

    protected TilingCellShapeDocumentPropertyChangedCommand(SerializationInfo info, StreamingContext context)
    {
      // These keys must match the ones written in GetObjectData.
      undoRedoTargetId = info.GetInt32(QOK.A(129));
      byte[] array = new byte[0];
      array = (byte[])info.GetValue(QOK.A(250979), array.GetType());
      // One reader consumes both snapshots in sequence. Each Deserialize call must stop exactly
      // where its Serialize call ended, or the second snapshot is read from the wrong offset.
      BinaryReader reader = new BinaryReader(new MemoryStream(array));
      tilingBeforeState = new ShapeDocument();
      tilingBeforeState.Deserialize(reader);
      tilingAfterState = new ShapeDocument();
      tilingAfterState.Deserialize(reader);
    }

    public void Undo(IUndoRedoInfoProvider undoRedoInfoProvider)
    {
      try
      {
        // The id is resolved at undo time instead of holding a reference. The result is cast to
        // ShapeDocument, which throws InvalidCastException if the provider returns another type.
        ApplyState((ShapeDocument)undoRedoInfoProvider.GetTargetById(undoRedoTargetId), tilingBeforeState);
      }
      catch (Exception ex)
      {
        QPK.D(ex, new object[]
        {
                    this,
                    undoRedoInfoProvider
        });
        throw;
      }
    }

    public void Redo(IUndoRedoInfoProvider undoRedoInfoProvider)
    {
      try
      {
        ApplyState((ShapeDocument)undoRedoInfoProvider.GetTargetById(undoRedoTargetId), tilingAfterState);
      }
      catch (Exception ex)
      {
        QPK.D(ex, new object[]
        {
                    this,
                    undoRedoInfoProvider
        });
        throw;
      }
    }

    public void Execute(IUndoRedoInfoProvider undoRedoInfoProvider)
    {
      try
      {
      }
      catch (Exception ex)
      {
        QPK.D(ex, new object[]
        {
                    this,
                    undoRedoInfoProvider
        });
        throw;
      }
    }

    [SecurityPermission(SecurityAction.LinkDemand, Flags = SecurityPermissionFlag.SerializationFormatter)]
    public virtual void GetObjectData(SerializationInfo info, StreamingContext context)
    {
      BinaryWriter binaryWriter = null;
      byte[] array = null;
      try
      {
        info.AddValue(QOK.A(129), undoRedoTargetId);
        MemoryStream memoryStream = new MemoryStream();
        binaryWriter = new BinaryWriter(memoryStream);
        tilingBeforeState.Serialize(binaryWriter);
        tilingAfterState.Serialize(binaryWriter);
        // Flushed before ToArray so every written byte is in the array.
        binaryWriter.Flush();
        array = memoryStream.ToArray();
        info.AddValue(QOK.A(250979), array, array.GetType());
        binaryWriter.Close();
        memoryStream.Dispose();
      }
      catch (Exception ex)
      {
        QPK.C(ex, new object[]
        {
                    this,
                    info,
                    context,
                    binaryWriter,
                    array
        });
        throw;
      }
    }

    /// <summary>
    /// Undo and Redo both go through this one helper, passing the live document first and the
    /// snapshot second.
    /// </summary>
    private static void ApplyState(ShapeDocument target, ShapeDocument state)
    {
      try
      {
        TilingSupportiveFunctions.CopyShapeDocument(target, state);
      }
      catch (Exception ex)
      {
        QPK.D(ex, new object[]
        {
                    target,
                    state
        });
        throw;
      }
    }

    private ShapeDocument tilingBeforeState;

    private ShapeDocument tilingAfterState;

    /// <summary>
    /// Id by which the provider finds the live document; it is stored and serialized instead of a
    /// reference.
    /// </summary>
    private int undoRedoTargetId;
  }
}
