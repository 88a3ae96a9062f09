/*
 * Wraps delegates as WPF ICommand objects, in a parameterless form and a typed form. Each form
 * gates its action with an optional predicate, and no predicate means always executable.
 * CanExecuteChanged subscribers are handed straight to CommandManager.RequerySuggested, so WPF
 * asks CanExecute again on its own requery cycles. RaiseCanExecuteChanged forces such a cycle.
 */
using System;
using System.Windows.Input;

namespace ScanMasterDesigner.Framework.Wpf {
    public class DelegateCommand : ICommand {
        private readonly Action _action;
        private readonly Func<bool> _canExecutePredicate;

        public DelegateCommand(Action action) : this(action, null) {
        }

        public DelegateCommand(Action action, Func<bool> canExecutePredicate) {
            if (action == null) {
                throw new ArgumentNullException(nameof(action));
            }
            _action = action;
            _canExecutePredicate = canExecutePredicate;
        }

        public bool CanExecute(object parameter) {
            if (_canExecutePredicate != null) {
                return _canExecutePredicate();
            }
            return true;
        }

        /// <summary>
        /// Handlers are not kept here; CommandManager holds them, so they fire on any requery and
        /// not only for this command.
        /// </summary>
        public event EventHandler CanExecuteChanged {
            add {
                CommandManager.RequerySuggested += value;
            }
            remove {
                CommandManager.RequerySuggested -= value;
            }
        }

        /// <summary>
        /// Unlike the typed form, this does not check the predicate before running the action.
        /// </summary>
        public void Execute(object parameter) {
            _action();
        }

        /// <summary>
        /// Invalidates the CanExecute state of every command, not only this one.
        /// </summary>
        public void RaiseCanExecuteChanged() {
            CommandManager.InvalidateRequerySuggested();
        }
    }

    public class DelegateCommand<T> : ICommand {
        private readonly Action<T> _action;
        private readonly Predicate<T> _canExecutePredicate;

        public DelegateCommand(Action<T> action) : this(action, null) {
        }

        public DelegateCommand(Action<T> action, Predicate<T> canExecutePredicate) {
            if (action == null) {
                throw new ArgumentNullException(nameof(action));
            }
            _action = action;
            _canExecutePredicate = canExecutePredicate;
        }

        public bool CanExecute(object parameter) {
            if (_canExecutePredicate != null) {
                // A null parameter for a value-type T becomes default(T), so for T = int a null
                // passes 0 instead of failing the unboxing cast. Any other parameter of a type
                // that does not match makes the cast throw.
                return _canExecutePredicate(parameter == null && typeof(T).IsValueType ? default(T) : (T)parameter);
            }
            return true;
        }

        public event EventHandler CanExecuteChanged {
            add {
                CommandManager.RequerySuggested += value;
            }
            remove {
                CommandManager.RequerySuggested -= value;
            }
        }

        public void Execute(object parameter) {
            object convertedParameter = parameter;
            // Converts IConvertible values whose runtime type differs from T. For example, the
            // string "3" becomes int 3 when T is int, parsed with the current culture because the
            // provider is null.
            if (parameter != null && parameter.GetType() != typeof(T) && parameter is IConvertible) {
                convertedParameter = Convert.ChangeType(parameter, typeof(T), null);
            }

            // The predicate is checked again here, and the action is skipped without notice when
            // it returns false.
            if (CanExecute(convertedParameter)) {
                if (convertedParameter == null && typeof(T).IsValueType) {
                    _action(default(T));
                }
                else {
                    _action((T)convertedParameter);
                }
            }
        }

        public void RaiseCanExecuteChanged() {
            CommandManager.InvalidateRequerySuggested();
        }
    }
}
