using System;

namespace ScanMaster.UndoRedo
{
    [Serializable]
    internal class ScanImageLaserPropertyChangedCmd : Ixtador.Framework.UndoRedo.ICommand
    {
        int undoRedoTargetId;
        ScanMaster.Data.Laser.LaserProperties oldLaserProperties;
        ScanMaster.Data.Laser.LaserProperties newLaserProperties;

        #region Constructor

        public ScanImageLaserPropertyChangedCmd(
            int undoRedoTargetId,
            ScanMaster.Data.Laser.LaserProperties oldLaserProperties,
            ScanMaster.Data.Laser.LaserProperties newLaserProperties)
        {
            this.undoRedoTargetId = undoRedoTargetId;
            this.oldLaserProperties = oldLaserProperties;
            this.newLaserProperties = newLaserProperties;
        }

        #endregion //Constructor

        #region ICommand Members

        public void Execute(Ixtador.Framework.UndoRedo.IUndoRedoInfoProvider undoRedoInfoProvider)
        {
            try
            {
            }
            catch (Exception ex)
            {
                IXTADOR.IxtadorTrace.LogException(ex, this, undoRedoInfoProvider);
                throw;
            }
        }

        public void Redo(Ixtador.Framework.UndoRedo.IUndoRedoInfoProvider undoRedoInfoProvider)
        {
            try
            {
                ScanMaster.Data.Image2D.ScanImage imageObject = (ScanMaster.Data.Image2D.ScanImage)undoRedoInfoProvider.GetTargetById(undoRedoTargetId);
                // Redo assigns the stored object itself, not a copy. Later edits to that object
                // would show up in both the image and this command.
                imageObject.LaserProperties = newLaserProperties;
            }
            catch (Exception ex)
            {
                IXTADOR.IxtadorTrace.LogException(ex, this, undoRedoInfoProvider);
                throw;
            }
        }

        public void Undo(Ixtador.Framework.UndoRedo.IUndoRedoInfoProvider undoRedoInfoProvider)
        {
            try
            {
                ScanMaster.Data.Image2D.ScanImage imageObject = (ScanMaster.Data.Image2D.ScanImage)undoRedoInfoProvider.GetTargetById(undoRedoTargetId);
                // Undo puts back the exact object captured when the command was created. The
                // command therefore owns both property snapshots for as long as it sits on the
                // undo stack.
                imageObject.LaserProperties = oldLaserProperties;
            }
            catch (Exception ex)
            {
                IXTADOR.IxtadorTrace.LogException(ex, this, undoRedoInfoProvider);
                throw;
            }
        }

        #endregion
    }
}
