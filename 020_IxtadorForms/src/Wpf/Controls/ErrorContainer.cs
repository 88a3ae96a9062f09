using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows;

namespace Ixtador.Forms.Wpf.Controls
{
    /// <summary>
    /// Class to hold all the errors
    /// </summary>
    public class ErrorContainer : INotifyPropertyChanged
    {
        #region Private members

        /// <summary>
        /// Holds one message per registered control; an entry with a null or empty message stays
        /// present but is not counted as an error.
        /// </summary>
        Dictionary<DependencyObject, string> mErrorDictionary;

        #endregion Private members

        /// <summary>
        /// Initialize the error container class
        /// </summary>
        public ErrorContainer()
        {
            mErrorDictionary = new Dictionary<DependencyObject, string>();
        }

        /// <summary>
        /// Check if the Container has any errors
        /// </summary>
        public bool HasError
        {
            // Any present entry with a non-empty message makes HasError true, so an empty
            // container reports false.
            get { return mErrorDictionary.Values.Any(error => !string.IsNullOrEmpty(error)); }
        }

        /// <summary>
        /// Event notifies any changes has been made to any of the Custom control wrapped in this container.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Set the Error Message of the control which is registered using Error wrapper control.
        /// </summary>
        /// <param name="dependencyObject">DependencyObject which should be unique</param>
        /// <param name="error">Error message of the control.</param>
        public void SetError(DependencyObject dependencyObject, string error)
        {
            // Setting the same control twice replaces its message instead of adding a duplicate.
            if (mErrorDictionary.ContainsKey(dependencyObject))
            {
                mErrorDictionary[dependencyObject] = error;
            }
            else
            {
                mErrorDictionary.Add(dependencyObject, error);
            }
            // Raised on every call, even when the message is the same, so listeners should read
            // HasError again rather than assume it changed.
            OnOnPropertyChanged();
        }

        /// <summary>
        /// Raises the notify event if there are any subscribers
        /// </summary>
        private void OnOnPropertyChanged()
        {
            if (PropertyChanged != null)
            {
                // Only "HasError" is announced, because it is the only public state here.
                PropertyChanged(this, new PropertyChangedEventArgs(@"HasError"));
            }
        }

        /// <summary>
        /// Clears the error for the registered instance.
        /// </summary>
        /// <param name="dependencyObject"></param>
        public void ClearError(DependencyObject dependencyObject)
        {
            // Clearing a control that was never registered does nothing, but listeners are still
            // notified.
            if (mErrorDictionary.ContainsKey(dependencyObject))
            {
                mErrorDictionary.Remove(dependencyObject);
            }
            OnOnPropertyChanged();
        }
    }
}
