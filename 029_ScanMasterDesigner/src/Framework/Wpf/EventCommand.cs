/*
 * Trigger action that passes whatever argument its trigger supplies to a bound ICommand. It
 * executes the command only when CanExecute accepts that same argument.
 */
using System.Windows;
using System.Windows.Input;
using System.Windows.Interactivity;

namespace ScanMasterDesigner.Framework.Wpf {
    public class EventCommand : TriggerAction<DependencyObject> {
        /// <summary>
        /// Registered as an attached property but read and written through the instance wrapper
        /// below.
        /// </summary>
        public static readonly DependencyProperty CommandProperty =
        DependencyProperty.RegisterAttached("Command",
            typeof(ICommand),
            typeof(EventCommand),
            new FrameworkPropertyMetadata(null));

        public ICommand Command {
            get {
                return (ICommand)GetValue(CommandProperty);
            }
            set {
                SetValue(CommandProperty, value);
            }
        }

        protected override void Invoke(object parameter) {
            if (Command != null) {
                if (Command.CanExecute(parameter)) {
                    Command.Execute(parameter);
                }
            }
        }
    }
}
