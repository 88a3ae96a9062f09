/*
 * Wraps one hardware Parameter for editing. Name and Description are read from the wrapped
 * Parameter on every get. Value is copied into the property store once, at construction, and from
 * then on it is read and written only there. The owning profile view model later reads all three
 * back to build new Parameter objects.
 */
using ScanMasterDesigner.Framework.Hardware;
using ScanMasterDesigner.Framework.Wpf;

using System;
using System.Diagnostics;
using System.Linq.Expressions;

namespace A
{
    internal class HardwareParameterViewModel : PropertyStoreViewModelBase
    {
        #region 背景字段
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private Parameter parameter;
        #endregion

        /// <summary>
        /// source must not be null, because source.Value is read right after it is stored.
        /// </summary>
        public HardwareParameterViewModel(Parameter source)
        {
            Parameter = source;
            Value = source.Value;
        }

        /// <summary>
        /// Only the constructor assigns this, so the wrapper stays tied to the one Parameter it was
        /// built from.
        /// </summary>
        private Parameter Parameter
        {
            get
            {
                try
                {
                    return parameter;
                }
                catch (Exception ex)
                {
                    OKK.A(ex, this);
                    throw;
                }
            }
            set
            {
                try
                {
                    parameter = value;
                }
                catch (Exception ex)
                {
                    OKK.D(ex, this, value);
                    throw;
                }
            }
        }

        public string Name
        {
            get
            {
                string result = null;
                try
                {
                    result = Parameter.Name;
                    return result;
                }
                catch (Exception ex)
                {
                    OKK.D(ex, this, result);
                    throw;
                }
            }
        }

        public string Description
        {
            get
            {
                string result = null;
                try
                {
                    result = Parameter.Description;
                    return result;
                }
                catch (Exception ex)
                {
                    OKK.D(ex, this, result);
                    throw;
                }
            }
        }

        /// <summary>
        /// Value is the only editable property. Its getter and setter both go to the property
        /// store, keyed by the Value expression. After an edit, this string differs from the
        /// wrapped Parameter.Value until the owning profile builds new Parameters from it.
        /// </summary>
        public string Value
        {
            get
            {
                string result = null;
                try
                {
                    result = GetFromStore(() => Value);
                    return result;
                }
                catch (Exception ex)
                {
                    OKK.D(ex, this, result);
                    throw;
                }
            }
            set
            {
                try
                {
                    bool flag = SetToStore(() => Value, value);
                }
                catch (Exception ex)
                {
                    OKK.D(ex, this, value);
                    throw;
                }
            }
        }
    }

}
