using System;
using System.ComponentModel;
using System.Linq.Expressions;

namespace ScanMasterDesigner.Framework.Wpf
{
    /// <summary>
    /// Base class for view models: raises PropertyChanged by property name or by an expression
    /// naming the property.
    /// </summary>
    public class ViewModelBase : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        protected void RaisePropertyChanged(string propertyName)
        {
            this.OnPropertyChanged(propertyName);
        }

        /// <summary>
        /// Every change passes here; a subclass that overrides it sees each one before the event.
        /// </summary>
        protected virtual void OnPropertyChanged(string propertyName)
        {
            this.PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        protected void RaisePropertyChanged<T>(Expression<Func<T>> propertyExpression)
        {
            this.RaisePropertyChanged(GetPropertyName(propertyExpression));
        }

        /// <summary>
        /// The name of the member the expression reads, as in () => Name.
        /// </summary>
        public static string GetPropertyName<T>(Expression<Func<T>> propertyExpression)
        {
            Expression body = propertyExpression.Body;
            if (body is UnaryExpression unary)
            {
                body = unary.Operand;
            }
            return ((MemberExpression)body).Member.Name;
        }
    }
}
