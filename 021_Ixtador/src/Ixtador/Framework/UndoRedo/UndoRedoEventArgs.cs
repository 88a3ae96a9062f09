using System;

namespace Ixtador.Framework.UndoRedo {
	/// <summary>
	/// This class holds the data that will flow through the UndoRedoStackChanged event.
	/// </summary>
	public class UndoRedoEventArgs : EventArgs {

        /// <summary>
        /// It is used to mark whether the UndoRedo Service has executed this operation. This is a specific
        /// way of sharing data between a UndoRedo operation and the UndoRedo Service. If this flag is true,
        /// the UndoRedo Service will not add this operation to its UndoRedo stack. 
        /// </summary>
        private UndoRedoResponsibilityFlag responsibilityFlag;
         /// <summary>
      /// Constructor
      /// </summary>
		public UndoRedoEventArgs() { }
		public UndoRedoEventArgs(UndoRedoResponsibilityFlag responsibilityFlag) { this.responsibilityFlag = responsibilityFlag; }
		
		/// <summary>
		/// The flag the handler sets to tell the service whether it has already taken care of this
		/// operation.
		/// </summary>
		public UndoRedoResponsibilityFlag UndoRedoResponsibility {
			get { return responsibilityFlag; }
			set { responsibilityFlag = value; }
		}
	}

}
