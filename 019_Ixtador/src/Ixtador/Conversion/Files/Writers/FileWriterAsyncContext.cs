namespace Ixtador.Conversion.Files.Writers
{
    using System;

    /// <summary>
    /// Per-write state shared with the caller of WriteAsync: the cancel request, the busy flag, the
    /// error, the result and the completion event.
    /// </summary>
    public sealed class FileWriterAsyncContext
    {
        private bool isCanceled;
        private bool isBusy;
        private bool fileWritingSuccess;
        private Exception exception;
        private EventHandler<EventArgs> eventHandler;

        public FileWriterAsyncContext()
        {
        }

        public bool IsCanceled
        {
            get { return this.isCanceled; }
            private set { this.isCanceled = value; }
        }

        public bool IsBusy
        {
            get { return this.isBusy; }
            internal set { this.isBusy = value; }
        }

        public bool FileWritingSuccess
        {
            get { return this.fileWritingSuccess; }
            internal set { this.fileWritingSuccess = value; }
        }

        public Exception Error
        {
            get { return this.exception; }
            internal set { this.exception = value; }
        }

        public event EventHandler<EventArgs> DoWorkingFinished
        {
            add { this.eventHandler += value; }
            remove { this.eventHandler -= value; }
        }

        public void Cancel()
        {
            this.IsCanceled = true;
        }

        internal void OnDoWorkingFinished(EventArgs args)
        {
            EventHandler<EventArgs> eh = this.eventHandler;
            // Busy is cleared before handlers run, so a handler sees the write as finished.
            this.IsBusy = false;
            if (eh != null)
            {
                eh(this, args);
            }
        }
    }
}
