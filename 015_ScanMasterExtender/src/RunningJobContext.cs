/*
 * Bridges a running scan job to extensions by wrapping a ScanDocument and turning its events into
 * this object's events and replies. The constructor subscribes to the document's status and
 * script-command events, so the document must be non-null. A GetCurrentHostTime command is
 * answered with the host's local time, sent back through the same document. A status change to
 * NotScanning raises JobFinished. Callers can also raise CommandReceived and JobFinished directly
 * through the On methods.
 */
using System;
using WelveVex.ScanDevice;
using WelveVex.ScanDevice.Base;

namespace ScanMaster.Extender
{
    public class RunningJobContext
    {
        const string _getCurrentTime = "GetCurrentHostTime";
        ScanDocument scanDocument;
        public event EventHandler<ScriptCommandReceivedEventArgs> CommandReceived;
        public event EventHandler JobFinished;
        public void SendCommand(string command, string[] args)
        {
            scanDocument.SendCommand(command, args);
        }
        public RunningJobContext(ScanDocument scanDocument)
        {
            this.scanDocument = scanDocument;
            scanDocument.DocumentScanningStatusChanged +=
                new EventHandler<DocumentScanningStatusEventArgs>(scanDocument_DocumentScanningStatusChanged);
            scanDocument.ScriptCommandReceived +=
                new EventHandler<ScriptCommandEventArgs>(scanDocument_ScriptCommandReceived);
        }

        void scanDocument_ScriptCommandReceived(object sender, ScriptCommandEventArgs e)
        {
            DateTime currentDateTime = DateTime.Now;
            string[] args = new string[1];
            // Any other command is ignored here. The fields are not zero-padded, so a minute of 5
            // is sent as "5", not "05".
            if (e.Command == _getCurrentTime)
            {
                // currentDateTime to comma separated string ( "YYYY,MM,DD,HH,MM,SS")
                args[0] = string.Format("{0},{1},{2},{3},{4},{5}", currentDateTime.Year, 
                    currentDateTime.Month, currentDateTime.Day, currentDateTime.Hour, currentDateTime.Minute, currentDateTime.Second);
                // if not sleep, still sometime the arg value will receive nothing,
                // otherwise in whole process time have repeat three time to change
                System.Threading.Thread.Sleep(50);
                SendCommand(_getCurrentTime, args);
            }

        }
        void scanDocument_DocumentScanningStatusChanged(object sender, DocumentScanningStatusEventArgs e)
        {
            // Only the change to NotScanning counts as the end of a job. The null check skips
            // raising the event when nobody has subscribed.
            if (e.ScanningStatus == DocumentScanningStatus.NotScanning &&
                JobFinished != null)
            {
                JobFinished(this, EventArgs.Empty);
            }
        }
        public void OnCommandReceived(ScriptCommandReceivedEventArgs scriptCommandReceivedEventArgs)
        {
            if (CommandReceived != null)
            {
                CommandReceived(this, scriptCommandReceivedEventArgs);
            }
        }
        public void OnJobFinished()
        {
            if (JobFinished != null)
            {
                JobFinished(this, EventArgs.Empty);
            }
        }
    }
}
