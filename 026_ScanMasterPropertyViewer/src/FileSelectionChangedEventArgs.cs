/*
 * Carries the outcome of a file selection to event handlers: a map of string keys to string values
 * and any exception raised, both exposed read-only through properties.
 */
using System;
using System.Collections.Generic;

namespace ScanMaster.PropertyViewer {
	internal class FileSelectionChangedEventArgs : EventArgs {
		internal Dictionary<string, string> files;

		internal Exception error;

		internal FileSelectionChangedEventArgs(Dictionary<string, string> files, Exception error) {
			this.files = files;
			this.error = error;
		}

		public Dictionary<string, string> Files {

			get {
				return files;
			}
		}

		public Exception Error {

			get {
				return error;
			}
		}
	}
}
