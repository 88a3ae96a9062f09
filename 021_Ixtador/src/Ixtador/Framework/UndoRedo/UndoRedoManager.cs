/*
 * Keeps a registry of undo/redo stacks under generated integer ids, along with per-id lists of
 * undo buttons, redo buttons and history viewers. Undo and redo requests go to the one stack
 * marked current, and after each request, or when a stack raises ActionTokenIssued, the buttons
 * and viewers registered for that stack are refreshed from its CanUndo, CanRedo and history
 * arrays. Registering a stack assigns its id, subscribes to its event and hands it the id and this
 * manager; buttons and viewers may be registered under any id, even before a matching stack
 * exists.
 */
using System;
using System.Collections;
using System.Collections.Generic;

namespace Ixtador.Framework.UndoRedo
{
    // class to centrally manage the backing stores for undo operations, historyViewers and undo buttons
    // the concept behind this is that undo,redo,commands may need to access the underlying stores and
    // buttons/viewers to update their state
    // the backing stores are directly managed by this component
    // this component also takes care of routing external user requests for undo/redo etc. to the appropriate
    // underlying backing store
    public class UndoRedoManager
    {
        #region MEMBERS

        /// <summary>
        /// Maps each stack id, stored as a boxed int, to its UndoRedoStack; the four tables below
        /// use the same ids as keys, each holding a List of wrappers or viewers.
        /// </summary>
        private Hashtable undoRedoStacks;
        /// <summary>
        /// Until SetCurrentUndoRedoStack names a registered id, the ContainsKey checks in Undo,
        /// Redo and RefreshViews fail and those calls do nothing.
        /// </summary>
        private int currentUndoRedoStackId;
        //fields for event binding
        private Hashtable undoButtons;
        private Hashtable redoButtons;
        private Hashtable undoHistoryViewers;
        private Hashtable redoHistoryViewers;
        /// <summary>
        /// Static, so ids are shared by every manager in the process; starting at 0, the first
        /// generated id is 1.
        /// </summary>
        private static int lastId;

        #endregion

        #region CONSTRUCTORS

        public UndoRedoManager()
        {
            this.undoRedoStacks = new Hashtable();
            currentUndoRedoStackId = UndoRedoStack.InvalidInstanceId;
            this.undoButtons = new Hashtable();
            this.redoButtons = new Hashtable();
            this.undoHistoryViewers = new Hashtable();
            this.redoHistoryViewers = new Hashtable();
        }
        #endregion

        #region EVENT HANDLER

        /// <summary>
        /// Finds the sender's id by scanning the registered stacks and comparing references,
        /// stopping at the first match; an event from a stack that is no longer registered
        /// refreshes nothing.
        /// </summary>
        private void OnActionTokenIssue(object sender, ActionTokenIssueEventArgs e)
        {
            IDictionaryEnumerator actionStackAssociationEnumerator = undoRedoStacks.GetEnumerator();
            while (actionStackAssociationEnumerator.MoveNext())
            {
                if (actionStackAssociationEnumerator.Value == sender)
                {
                    UpdateUndoRedoButtons((int)actionStackAssociationEnumerator.Key);
                    UpdateUndoRedoHistory((int)actionStackAssociationEnumerator.Key);
                    break;
                }
            }
        }
        #endregion

        #region PRIVATE METHODS

        /// <summary>
        /// Undo buttons are disabled when CanUndo is false and enabled otherwise, and redo buttons
        /// follow CanRedo the same way. The stack is read only when buttons exist for the id.
        /// </summary>
        private void UpdateUndoRedoButtons(int undoRedoStackId)
        {
            if (undoButtons.ContainsKey(undoRedoStackId))
            {
                // invert the enablement status for the undo buttons
                bool invertEnable = !((UndoRedoStack)undoRedoStacks[undoRedoStackId]).CanUndo;
                foreach (IUndoRedoButtonWrapper wrapper in (List<IUndoRedoButtonWrapper>)undoButtons[undoRedoStackId])
                    if (invertEnable)
                        wrapper.DisableButton();
                    else
                        wrapper.EnableButton();
            }
            if (redoButtons.ContainsKey(undoRedoStackId))
            {
                // set the enablement status for the redo buttons
                bool doEnable = !((UndoRedoStack)undoRedoStacks[undoRedoStackId]).CanRedo;
                foreach (IUndoRedoButtonWrapper wrapper in (List<IUndoRedoButtonWrapper>)redoButtons[undoRedoStackId])
                    if (doEnable)
                        wrapper.DisableButton();
                    else
                        wrapper.EnableButton();
            }
        }
        /// <summary>
        /// Passes the stack's UndoHistory and RedoHistory arrays to the viewers for that id; every
        /// viewer in a list receives the same array read once before the loop.
        /// </summary>
        private void UpdateUndoRedoHistory(int undoRedoStackId)
        {
            if (undoHistoryViewers.ContainsKey(undoRedoStackId))
            {
                string[] history = ((UndoRedoStack)undoRedoStacks[undoRedoStackId]).UndoHistory;
                foreach (IUndoRedoHistoryViewer viewer in (List<IUndoRedoHistoryViewer>)undoHistoryViewers[undoRedoStackId])
                    viewer.UpdatedUndoHistory(history);
            }
            if (redoHistoryViewers.ContainsKey(undoRedoStackId))
            {
                string[] history = ((UndoRedoStack)undoRedoStacks[undoRedoStackId]).RedoHistory;
                foreach (IUndoRedoHistoryViewer viewer in (List<IUndoRedoHistoryViewer>)redoHistoryViewers[undoRedoStackId])
                    viewer.UpdatedRedoHistory(history);
            }
        }
        #endregion

        #region INTERFACE

        /// <summary>
        /// Ids of stacks and targets, unique in the process; never UndoRedoStack.InvalidInstanceId.
        /// </summary>
        public static int GenerateId()
        {
            // Interlocked.Increment makes the increment atomic, so two threads calling at once get
            // different ids.
            return System.Threading.Interlocked.Increment(ref lastId);
        }

        /// <summary>
        /// Redo, Undo and the multiple-level variants share one pattern: act on the current stack,
        /// then refresh its buttons and history directly.
        /// </summary>
        public void Redo()
        {
            if (undoRedoStacks.ContainsKey(currentUndoRedoStackId))
            {
                ((UndoRedoStack)undoRedoStacks[currentUndoRedoStackId]).Redo();
                UpdateUndoRedoButtons(currentUndoRedoStackId);
                UpdateUndoRedoHistory(currentUndoRedoStackId);
            }
        }
        public void Undo()
        {
            if (undoRedoStacks.ContainsKey(currentUndoRedoStackId))
            {
                ((UndoRedoStack)undoRedoStacks[currentUndoRedoStackId]).Undo();
                UpdateUndoRedoButtons(currentUndoRedoStackId);
                UpdateUndoRedoHistory(currentUndoRedoStackId);
            }
        }
        /// <summary>
        /// numberOfLevels is passed to the stack unchecked.
        /// </summary>
        public void UndoMultiple(int numberOfLevels)
        {
            if (undoRedoStacks.ContainsKey(currentUndoRedoStackId))
            {
                ((UndoRedoStack)undoRedoStacks[currentUndoRedoStackId]).UndoMultiple(numberOfLevels);
                UpdateUndoRedoButtons(currentUndoRedoStackId);
                UpdateUndoRedoHistory(currentUndoRedoStackId);
            }
        }
        public void RedoMultiple(int numberOfLevels)
        {
            if (undoRedoStacks.ContainsKey(currentUndoRedoStackId))
            {
                ((UndoRedoStack)undoRedoStacks[currentUndoRedoStackId]).RedoMultiple(numberOfLevels);
                UpdateUndoRedoButtons(currentUndoRedoStackId);
                UpdateUndoRedoHistory(currentUndoRedoStackId);
            }
        }

        /// <summary>
        /// The stack is stored and subscribed under a fresh id, then told that id and this manager;
        /// the returned id is the key for SetCurrentUndoRedoStack and all the button and viewer
        /// registration methods.
        /// </summary>
        public int RegisterUndoRedoStack(UndoRedoStack undoRedoStack)
        {
            int newId = GenerateId();
            undoRedoStacks.Add(newId, undoRedoStack);
            undoRedoStack.ActionTokenIssued += new EventHandler<ActionTokenIssueEventArgs>(OnActionTokenIssue);
            undoRedoStack.SetUID(newId);
            undoRedoStack.SetUndoRedoManager(this);
            return newId;
        }
        /// <summary>
        /// Removes only the stack: its ActionTokenIssued subscription and any buttons or viewers
        /// under the id stay in place, and if it was current, Undo and Redo find no stack and do
        /// nothing.
        /// </summary>
        public void UnregisterUndoRedoStack(int undoRedoStackId)
        {
            undoRedoStacks.Remove(undoRedoStackId);
        }
        /// <summary>
        /// Unlike Undo and Redo, this refreshes without checking that the id is registered; the
        /// button refresh reads the stack's CanUndo whenever buttons exist under the id, so callers
        /// pass an id from RegisterUndoRedoStack.
        /// </summary>
        public void SetCurrentUndoRedoStack(int currentUndoRedoStackId)
        {
            this.currentUndoRedoStackId = currentUndoRedoStackId;
            UpdateUndoRedoButtons(currentUndoRedoStackId);
            UpdateUndoRedoHistory(currentUndoRedoStackId);
        }

        /// <summary>
        /// Creates the list for the id on first use; the same wrapper added twice is kept twice and
        /// updated twice.
        /// </summary>
        public void RegisterUndoButtons(int undoRedoStackId, IUndoRedoButtonWrapper buttonWrapper)
        {
            if (!undoButtons.ContainsKey(undoRedoStackId))
                undoButtons.Add(undoRedoStackId, new List<IUndoRedoButtonWrapper>());
            ((List<IUndoRedoButtonWrapper>)undoButtons[undoRedoStackId]).Add(buttonWrapper);
        }
        /// <summary>
        /// An unknown id or wrapper is ignored; List.Remove takes out only the first occurrence,
        /// and an emptied list stays in the table.
        /// </summary>
        public void UnregisterUndoButtons(int undoRedoStackId, IUndoRedoButtonWrapper buttonWrapper)
        {
            if (undoButtons.ContainsKey(undoRedoStackId))
            {
                List<IUndoRedoButtonWrapper> undoButtonWrapperList = (List<IUndoRedoButtonWrapper>)undoButtons[undoRedoStackId];
                if (undoButtonWrapperList.Contains(buttonWrapper))
                {
                    bool success = undoButtonWrapperList.Remove(buttonWrapper);
                }
            }
        }
        public void RegisterRedoButtons(int undoRedoStackId, IUndoRedoButtonWrapper buttonWrapper)
        {
            if (!redoButtons.ContainsKey(undoRedoStackId))
                redoButtons.Add(undoRedoStackId, new List<IUndoRedoButtonWrapper>());
            ((List<IUndoRedoButtonWrapper>)redoButtons[undoRedoStackId]).Add(buttonWrapper);
        }
        /// <summary>
        /// Same rules as UnregisterUndoButtons, applied to the redo list.
        /// </summary>
        public void UnregisterRedoButtons(int undoRedoStackId, IUndoRedoButtonWrapper buttonWrapper)
        {
            if (redoButtons.ContainsKey(undoRedoStackId))
            {
                List<IUndoRedoButtonWrapper> redoButtonWrapperList = (List<IUndoRedoButtonWrapper>)redoButtons[undoRedoStackId];
                if (redoButtonWrapperList.Contains(buttonWrapper))
                    redoButtonWrapperList.Remove(buttonWrapper);
            }
        }

        /// <summary>
        /// Viewers follow the same list rules as buttons; a newly added viewer gets no history
        /// until the next refresh of its stack.
        /// </summary>
        public void RegisterUndoHistoryViewers(int undoRedoStackId, IUndoRedoHistoryViewer historyViewer)
        {
            if (!undoHistoryViewers.ContainsKey(undoRedoStackId))
                undoHistoryViewers.Add(undoRedoStackId, new List<IUndoRedoHistoryViewer>());
            ((List<IUndoRedoHistoryViewer>)undoHistoryViewers[undoRedoStackId]).Add(historyViewer);
        }
        public void UnregisterUndoHistoryViewers(int undoRedoStackId, IUndoRedoHistoryViewer historyViewer)
        {
            if (undoHistoryViewers.ContainsKey(undoRedoStackId))
            {
                List<IUndoRedoHistoryViewer> undoHistoryViewerList = (List<IUndoRedoHistoryViewer>)undoHistoryViewers[undoRedoStackId];
                if (undoHistoryViewerList.Contains(historyViewer))
                {
                    bool success = undoHistoryViewerList.Remove(historyViewer);
                }
            }
        }
        public void RegisterRedoHistoryViewers(int undoRedoStackId, IUndoRedoHistoryViewer historyViewer)
        {
            if (!redoHistoryViewers.ContainsKey(undoRedoStackId))
                redoHistoryViewers.Add(undoRedoStackId, new List<IUndoRedoHistoryViewer>());
            ((List<IUndoRedoHistoryViewer>)redoHistoryViewers[undoRedoStackId]).Add(historyViewer);
        }
        public void UnregisterRedoHistoryViewers(int undoRedoStackId, IUndoRedoHistoryViewer historyViewer)
        {
            if (redoHistoryViewers.ContainsKey(undoRedoStackId))
            {
                List<IUndoRedoHistoryViewer> redoHistoryViewerList = (List<IUndoRedoHistoryViewer>)redoHistoryViewers[undoRedoStackId];
                if (redoHistoryViewerList.Contains(historyViewer))
                    redoHistoryViewerList.Remove(historyViewer);
            }
        }
        /// <summary>
        /// Lets callers repaint buttons and history for the current stack, for example after
        /// registering them; nothing happens while no registered stack is current.
        /// </summary>
        public void RefreshViews()
        {
            if (undoRedoStacks.ContainsKey(currentUndoRedoStackId))
            {
                UpdateUndoRedoButtons(currentUndoRedoStackId);
                UpdateUndoRedoHistory(currentUndoRedoStackId);
            }
        }
        #endregion
    }
}
