using System.Windows.Forms;
using ScanMasterDesigner.Framework;

namespace A
{
	internal partial class ErrorReportForm
	{
		/// <summary>
		/// Points the send callbacks at this form before it is shown: the worker's result is
		/// passed to OnSendCompleted, which shows it through UpdateStatus on the UI thread.
		/// </summary>
		private void InitializeSendCallbacks()
		{
			this.reportCallback = new ReportSentEventHandler(this.OnSendCompleted);
			this.updateCallback = new ReportSentEventHandler(this.UpdateStatus);
		}

		/// <summary>
		/// A send still running when the form closes is aborted, as the close button does.
		/// </summary>
		private void AbortSendOnClosing(object sender, FormClosingEventArgs e)
		{
			if (this.sendThread != null && this.sendThread.IsAlive)
			{
				this.sendThread.Abort();
			}
		}
	}
}
