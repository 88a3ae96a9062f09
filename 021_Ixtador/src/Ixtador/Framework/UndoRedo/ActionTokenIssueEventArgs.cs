/*
 * Carries one ActionToken as event data: the constructor stores it, and the property only returns
 * it, so handlers cannot swap it for another token.
 */
using System;

namespace Ixtador.Framework.UndoRedo {

	/// <summary>
	/// This class holds information for event DocumentActionTokenIssueEvent.
	/// </summary>

	public class ActionTokenIssueEventArgs : EventArgs {

        private ActionToken actionToken;

        public ActionTokenIssueEventArgs(ActionToken token)
        {
            this.actionToken = token;
        }

        public ActionToken ActionToken
        {
            get
            {
                return this.actionToken;
            }
        }


	}
}
