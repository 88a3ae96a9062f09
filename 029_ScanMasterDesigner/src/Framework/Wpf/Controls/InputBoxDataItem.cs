/*
 * View-model items for the input box. The base class keeps an Error text, and the generic subclass
 * adds a label, a typed Value and an optional validator that fills Error on every assignment. The
 * string, bool and float subclasses only fix the type.
 */
using System;
using System.Linq.Expressions;

namespace ScanMasterDesigner.Framework.Wpf.Controls
{
    public class InputBoxDataItem: PropertyStoreViewModelBase
    {
        public string Error
        {
            get
            {
                return GetFromStore<string>(() => Error);
            }
            set
            {
                SetToStore(() => Error, value);
            }
        }
    }

    public class
    InputBoxDataItem<T>: InputBoxDataItem
    {
        private string _LabelName;
        public string LabelName
        {
            get
            {
                return _LabelName;
            }
            set
            {
                _LabelName = value;
            }
        }

        public T Value
        {
            get
            {
                return GetFromStore<T>(() => Value);
            }
            set
            {
                // Validation runs before the value is stored, and a missing handler clears any
                // earlier error. For example, a handler that returns "Required" for an empty
                // string leaves Error set to that text.
                Error = ValidationHandler == null ? null : ValidationHandler(value);
                SetToStore(() => Value, value);
                RaisePropertyChanged("Value");
            }
        }

        private Func<T, string> _ValidationHandler;
        public Func<T, string> ValidationHandler
        {
            get
            {
                return _ValidationHandler;
            }
            set
            {
                _ValidationHandler = value;
            }
        }
    }

    public class InputBoxStringDataItem: InputBoxDataItem<string>
    {
    }

    public class InputBoxBoolDataItem: InputBoxDataItem<bool>
    {
    }

    public class InputBoxFloatDataItem: InputBoxDataItem<float>
    {
    }
}
