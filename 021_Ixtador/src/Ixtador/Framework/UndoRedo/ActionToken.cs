using System;
using System.Collections.Generic;
using Ixtador.Framework.Algorithms;
using Ixtador.Framework.Shapes;


namespace Ixtador.Framework.UndoRedo
{
    /// <summary>
    /// This class defines the token to perform action undo/redo.
    /// </summary>
    /// 
    /// <remarks>
    /// This have an ActionToken object list.
    /// Each ActionToken object have an undo action or an redo action.
    /// </remarks>
    [Serializable()]
    public sealed class ActionToken
    {
        /// <summary>
        /// Constructor for <see cref="ActionToken"/>.
        /// </summary>
        /// <param name="tempComponentId"></param>
        /// <param name="tempActionName"></param>
        internal ActionToken(int tempComponentId, string tempActionName)
        {
            componentId = tempComponentId;
            // Commands are only ever appended; the list is not pruned.
            commandList = new PagedGrowOnlyCollection<ICommand>();
            actionName = tempActionName;
        }

        /// <summary>
        /// Name of the action
        /// </summary>
        public string ActionName
        {
            get
            {
                return actionName;
            }
            set
            {
                actionName = value;
            }
        }

        /// <summary>
        /// ComponentId which this token is acting on
        /// </summary>
        public int ComponentId
        {
            get
            {
                return componentId;
            }
        }

        /// <summary>
        /// Command that this <see cref="ActionToken"/> performs when executed
        /// </summary>
        /// <param name="command"></param>
        public void AddCommand(ICommand command)
        {
            commandList.Add(command);
        }

        /// <summary>
        /// Command that this <see cref="ActionToken"/> performs when executed
        /// </summary>
        /// <param name="commands"></param>
        public void AddCommand(IEnumerable<ICommand> commands)
        {
            // Add each action to the list.
            foreach (ICommand command in commands)
            {
                commandList.Add(command);
            }
        }

        /// <summary>
        /// All actions this ActionToken have.
        /// </summary>
        internal IEnumerable<ICommand> GetCommands()
        {
            return commandList;
        }

        //----------------------------------------------------------//
        /// <summary>
        /// undo the action token.
        /// </summary>
        ///
        /// <remarks>
        /// Each action token can have several undo action. - map add
        /// action of 10 shape number.
        /// </remarks>
        public void Undo(IUndoRedoInfoProvider undoRedoInfoProvider)
        {
            // Undo the command in the reverse list order.
            for (int i = commandList.Count - 1; i >= 0; i--)
            {
                // Reverse order so a later command that depends on an earlier one is undone first.
                commandList[i].Undo(undoRedoInfoProvider);
            }
        }

        //----------------------------------------------------------//
        /// <summary>
        /// redo the action token.
        /// </summary>
        ///
        /// <remarks>
        /// Each action token can have several redo action. - map add
        /// action of 8 shape number.
        /// </remarks>
        public void Redo(IUndoRedoInfoProvider undoRedoInfoProvider)
        {
            // Redo the command in the list order.
            for (int i = 0; i < commandList.Count; i++)
            {
                // Forward order replays the commands as they were first recorded.
                commandList[i].Redo(undoRedoInfoProvider);
            }
        }

        #region DEBUG Code
        /// <summary>
        /// ToString method for debug purpose
        /// </summary>
        public override string ToString()
        {
            return IxtadorString.ToString(this);
        }
        #endregion Debug Code

        /// <summary>
        /// Use this to check for no-operation command
        /// </summary>
        /// <returns></returns>
        public bool IsEmpty()
        {
            return commandList.Count == 0;
        }

        /// <summary>
        /// Combines flags across all commands, so a token with both add and delete commands reports
        /// both responsibilities.
        /// </summary>
        internal UndoRedoResponsibilityFlag GetResponsibilityFlags()
        {
            UndoRedoResponsibilityFlag u = 0;
            if (commandList != null)
            {
                for (int i = 0; i < commandList.Count; i++)
                {
                    ICommand c = commandList[i];
                    if (c is ShapeAddCmd)
                        u |= UndoRedoResponsibilityFlag.ShapeAdd;
                    else if (c is Ixtador.Framework.UndoRedo.ShapeDeleteCmd)
                        u |= UndoRedoResponsibilityFlag.ShapeDelete;
                   
                }
            }
            return u;
           
        }

        #region Fields
        /// <summary>
        /// ComponentId which this token is acting on
        /// </summary>
        private int componentId;

        /// <summary>
        /// Command list of this ActionToken
        /// </summary>
        private PagedGrowOnlyCollection<ICommand> commandList;

        private string actionName;
        #endregion Fields

    }



}
