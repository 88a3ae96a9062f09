/*
 * Carries a profile selection's boolean result and any exception raised to event handlers, exposed
 * read-only through Result and Error.
 */
using System;

namespace ScanMaster.PropertyViewer {
	internal class ProfileSelectionChangedEventArgs : EventArgs {
		internal bool result;

		internal Exception error;

		public ProfileSelectionChangedEventArgs(bool result, Exception error) {
			this.result = result;
			this.error = error;
		}

		public bool Result {

			get {
				return result;
			}
		}

		public Exception Error {

			get {
				return error;
			}
		}
	}
}
