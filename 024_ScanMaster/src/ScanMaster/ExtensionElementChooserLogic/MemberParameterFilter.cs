/*
 * Pairs a DotNetDataType with a reference string and tests whether a MemberParameterInfo matches
 * both.
 */
using A;
namespace ScanMaster.ExtensionElementChooserLogic
{
    using System;
    using DLLReader;
    using ScanMaster.Data.Automation.DllAutomation;

    internal class MemberParameterFilter
    {
        private DotNetDataType dataType;
        private string reference;

        /// <summary>
        /// Stores both values as given, with no checks on either.
        /// </summary>
        public MemberParameterFilter(DotNetDataType dotNetDataType, string reference)
        {
            this.dataType = dotNetDataType;
            this.reference = reference;
        }

        /// <summary>
        /// Leaves DataType at its type's default value and Reference null until the setters run.
        /// </summary>
        public MemberParameterFilter()
        {
        }

        public DotNetDataType DataType
        {
            get
            {
                try
                {
                    return this.dataType;
                }
                catch (Exception e)
                {
                    QPK.A(e, this);
                    throw;
                }
            }

            set
            {
                try
                {
                    this.dataType = value;
                }
                catch (Exception e)
                {
                    QPK.D(e, this, value);
                    throw;
                }
            }
        }

        public string Reference
        {
            get
            {
                try
                {
                    return this.reference;
                }
                catch (Exception e)
                {
                    QPK.A(e, this);
                    throw;
                }
            }

            set
            {
                try
                {
                    this.reference = value;
                }
                catch (Exception e)
                {
                    QPK.D(e, this, value);
                    throw;
                }
            }
        }

        /// <summary>
        /// Returns true only when the parameter's DataType equals the filter's and its Parameter
        /// string equals Reference. A DataType mismatch returns false without comparing the
        /// strings. For example, a filter of (T, "x") accepts a parameter (T, "x") but rejects (T,
        /// "y"). A null Reference matches only a null Parameter, and parameterInfo must be
        /// non-null.
        /// </summary>
        public bool IsValidParameter(MemberParameterInfo parameterInfo)
        {
            try
            {
                return parameterInfo.DataType == this.DataType ? parameterInfo.Parameter == this.Reference : 0 != 0;
            }
            catch (Exception e)
            {
                QPK.D(e, this, parameterInfo);
                throw;
            }
        }
    }
}
