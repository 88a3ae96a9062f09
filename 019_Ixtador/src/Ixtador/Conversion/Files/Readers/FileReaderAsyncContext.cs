/*
 * Carries the state of an asynchronous file read: the target document, a cancel flag, a busy flag,
 * any error and a completion event. Cancel only raises the flag and stops nothing by itself.
 * OnReadFileCompleted clears IsBusy and then raises ReadFileCompleted.
 */
namespace Ixtador.Conversion.Files.Readers
{
    using System;
    using Ixtador.Framework.Shapes;

    public sealed class FileReaderAsyncContext
    {
        private ShapeDocument shapeDocument;
        private bool isCanceled;
        private bool isBusy;
        private Exception exception;
        private EventHandler<EventArgs> eventHandler;

        public FileReaderAsyncContext()
        {
        }
        
        public ShapeDocument ShapeDocument
        {
            get { return this.shapeDocument; }
            set { this.shapeDocument = value; }
        }

        public bool IsCanceled
        {
            get { return this.isCanceled; }

            // The setter is private and only Cancel uses it, so once set, the flag stays true for
            // the life of this object.
            private set
            {
                this.isCanceled = value;
            }
        }

        public bool IsBusy
        {
            get { return this.isBusy; }
            internal set { this.isBusy = value; }
        }

        public Exception Error
        {
            get { return this.exception; }
            internal set { this.exception = value; }
        }

        public event EventHandler<EventArgs> ReadFileCompleted
        {
            add
            {
                EventHandler<EventArgs> eh;
                EventHandler<EventArgs> prev;
                EventHandler<EventArgs> combined;
                eh = this.eventHandler;
                // Lock-free add: the combined delegate is stored only if the field still holds the
                // value read; otherwise the loop retries with the newer value, so concurrent
                // subscriptions are not lost.
                do
                {
                    prev = eh;
                    combined = prev + value;
                    eh = System.Threading.Interlocked.CompareExchange(ref this.eventHandler, combined, prev);
                }
                while (eh != prev);
            }

            remove
            {
                EventHandler<EventArgs> eh;
                EventHandler<EventArgs> next;
                EventHandler<EventArgs> reduced;
                eh = this.eventHandler;
                // Same compare-and-swap retry as add, but removing the handler instead.
                do
                {
                    next = eh;
                    reduced = next - value;
                    eh = System.Threading.Interlocked.CompareExchange(ref this.eventHandler, reduced, next);
                }
                while (eh != next);
            }
        }

        public void Cancel()
        {
            this.IsCanceled = true;
        }

        internal void OnReadFileCompleted(EventArgs args)
        {
            // The handler is copied to a local so a concurrent unsubscribe can't null it between
            // the check and the call. IsBusy is cleared before the handlers run, so they see the
            // read as finished.
            EventHandler<EventArgs> eh = this.eventHandler;
            this.IsBusy = false;

            if (eh != null)
            {
                eh(this, args);
            }
        }
    }
}
