using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq.Expressions;

namespace ScanMasterDesigner.Framework.Wpf
{
    /// <summary>
    /// Defines a base class for viewmodels using a Dictionary to store
    /// key-value pairs of properties. It is not needed to define
    /// basic properties anymore.
    /// </summary>
    public class PropertyStoreViewModelBase : ViewModelBase
    {
        /// <summary>
        /// Holds every stored property value by name. A key exists only after a value has been set.
        /// </summary>
        private Dictionary<string, object> _store;

        /// <summary>
        /// Initializes a new instance of the <see cref="PropertyStoreViewModelBase"/> class.
        /// </summary>
        public PropertyStoreViewModelBase()
        {
            _store = new Dictionary<string, object>();
        }

        /// <summary>
        /// Gets a property from the store by its name.
        /// </summary>
        /// <typeparam name="T">The type of the property to get.</typeparam>
        /// <param name="propertyName">The name of the property to get.</param>
        /// <returns>The found value or default if none found with the matching key.</returns>
        [DebuggerStepThrough]
        protected T GetFromStore<T>(string propertyName)
        {
            // A missing key yields default(T), such as 0 for int or null for a reference type. A
            // stored value must be of type T or the cast throws.
            if (_store.ContainsKey(propertyName))
                return (T)_store[propertyName];
            else
                return default(T);
        }

        /// <summary>
        /// Gets a property from the store by a lambda expression.
        /// </summary>
        /// <typeparam name="T">The type of the property to get.</typeparam>
        /// <param name="propertyExpression">An expression that states the identifier of the property.</param>
        /// <returns>The found value or default if none found with the matching key.</returns>
        [DebuggerStepThrough]
        protected T GetFromStore<T>(Expression<Func<T>> propertyExpression)
        {
            // The key is the name taken from the expression, so this overload reads the same entry
            // as the string overload given that name.
            var propertyName = GetPropertyName(propertyExpression);
            return GetFromStore<T>(propertyName);
        }

        /// <summary>
        /// Sets a property in the store by its name. If the new value is different than the old value,
        /// change notification is also fired.
        /// </summary>
        /// <typeparam name="T">The type of the property to set.</typeparam>
        /// <param name="propertyName">The name of the property to set.</param>
        /// <param name="value">The new value to set for the property.</param>
        /// <returns>True if value changed and notification has been signaled.</returns>
        [DebuggerStepThrough]
        protected bool SetToStore<T>(string propertyName, T value)
        {
            // An unset property reads as default(T), so setting default(T) on it returns false and
            // stores nothing.
            var oldValue = GetFromStore<T>(propertyName);

            if (EqualityComparer<T>.Default.Equals(oldValue, value))
                return false;

            // The store is written before notifying, so handlers that read the property already
            // see the new value.
            _store[propertyName] = value;

            // Notification fires only when the value actually changed under the default equality
            // comparer.
            RaisePropertyChanged(propertyName);

            return true;
        }


        /// <summary>
        /// Sets a property in the store by its name without change notification.
        /// </summary>
        /// <typeparam name="T">The type of the property to set.</typeparam>
        /// <param name="propertyName">The name of the property to set.</param>
        /// <param name="value">The new value to set for the property.</param>
        [DebuggerStepThrough]
        protected void SetToStoreDirect<T>(string propertyName, T value)
        {
            // No comparison and no notification here, so bindings to this property do not refresh.
            _store[propertyName] = value;
        }


        /// <summary>
        /// Sets a property in the store by a lambda expression. If the new value is different than
        /// the old value, change notification is also fired.
        /// </summary>
        /// <typeparam name="T">The type of the property to set.</typeparam>
        /// <param name="propertyExpression">An expression that states the identifier of the property.</param>
        /// <param name="value">The new value to set for the property.</param>
        /// <returns>True if value changed and notification has been signaled.</returns>
        [DebuggerStepThrough]
        protected bool SetToStore<T>(Expression<Func<T>> propertyExpression, T value)
        {
            // Resolves the name and then follows the same compare, store and notify rules as the
            // string overload.
            var propertyName = GetPropertyName(propertyExpression);
            return SetToStore<T>(propertyName, value);
        }
    }
}
