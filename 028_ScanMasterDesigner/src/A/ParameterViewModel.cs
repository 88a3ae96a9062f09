/*
 * Wraps a hardware Parameter so it can be bound in the UI. Name and Description are read live from
 * the wrapped Parameter. Value is copied into the PropertyStoreViewModelBase store once, at
 * construction, and after that it is read and written only there, so edits made through this class
 * never reach the source Parameter. Every accessor runs its body in try/catch, passes the
 * exception and this instance (plus the incoming value, for setters) to a CBL method, then
 * rethrows.
 */
using ScanMasterDesigner.Framework.Hardware;
using ScanMasterDesigner.Framework.Wpf;
using System;

namespace A
{
    class ParameterViewModel : PropertyStoreViewModelBase
    {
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
                    CBL.A(ex, (object)this);
                    // A bare throw rethrows the same exception with its original stack trace, so
                    // callers see the real failure point.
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
                    CBL.D(ex, (object)this, (object)value);
                    throw;
                }
            }
        }

        public string Name
        {
            get
            {
                try
                {
                    // Throws if no Parameter has been assigned, but the constructor assigns one
                    // before anything can read it.
                    return Parameter.Name;
                }
                catch (Exception ex)
                {
                    CBL.A(ex, (object)this);
                    throw;
                }
            }
        }

        public string Description
        {
            get
            {
                try
                {
                    return Parameter.Description;
                }
                catch (Exception ex)
                {
                    CBL.A(ex, (object)this);
                    throw;
                }
            }
        }

        public string Value
        {
            get
            {
                try
                {
                    // The value comes from the base class store, not from Parameter.Value.
                    return GetFromStore(() => Value);
                }
                catch (Exception ex)
                {
                    CBL.A(ex, (object)this);
                    throw;
                }
            }
            set
            {
                try
                {
                    // Only the store is updated; the wrapped Parameter keeps whatever value it
                    // had.
                    SetToStore(() => Value, value);
                }
                catch (Exception ex)
                {
                    CBL.D(ex, (object)this, (object)value);
                    throw;
                }
            }
        }

        private Parameter parameter;

        public ParameterViewModel(ScanMasterDesigner.Framework.Hardware.Parameter source)
        {
            // Parameter must be assigned before Name or Description is read. A null source is not
            // rejected here; it fails on the next line when source.Value is dereferenced.
            Parameter = source;
            // Seeds the store with the source's value at this moment; later changes to
            // source.Value are not picked up.
            Value = source.Value;
        }
    }
}
