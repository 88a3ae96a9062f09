/*
 * Carries the outcome of a collection step as event data: a dictionary of string values and an
 * exception. The internal constructor sets both, and the read-only properties return those same
 * references.
 */
using System;
using System.Collections.Generic;
using Microsoft.Win32;
using ScanMasterDesigner.License;
using System.Windows.Threading;
using System.Windows;
using System.Security.Cryptography;
using Newtonsoft.Json;
namespace A
{
	internal class SystemInfoCollectedEventArgs : EventArgs
	{
		internal SystemInfoCollectedEventArgs(Dictionary<string, string> values, Exception error)
		{
			this.values = values;
			this.error = error;
		}

		public Dictionary<string, string> Values
		{
			get
			{
				return this.values;
			}
		}

		public Exception Error
		{
			get
			{
				return this.error;
			}
		}

		internal Dictionary<string, string> values;

		internal Exception error;
	}
}
