/*
 * Builds a fixed group of four permission rules under one parent Feature. The constructor creates
 * one child rule per application-level action from three inputs: a display text read from Lans, a
 * dotted rule name, and this rule's ParentNamespace. It stores each child through a private
 * setter, and callers then reach it only through its read-only public property. Every accessor
 * hands an exception to HEL, with this instance and, in setters, the new value, then rethrows it
 * unchanged. The small classes at the end only forward their three strings to Feature.
 */
using A;
using ScanMasterDesigner.Framework.UsersAndGroups;
using System;

namespace ScanMasterDesigner.Framework.UsersAndGroups
{
    /// <summary>
    /// Parent rule whose children are created once, in the constructor; with private setters, no
    /// code outside this class can swap a child afterwards.
    /// </summary>
    public class ApplicationRule : Feature
    {
        #region Field Hiding

        /// <summary>
        /// Backing fields for the four child rules, each written only by the constructor through
        /// its property's private setter.
        /// </summary>
        private ViewApplicationPreferenceRule _viewApplicationPreference;
        private ModifyApplicationPreferenceRule _modifyApplicationPreference;
        private AllowUploadingLicenseRule _allowUploadingLicense;
        private DisableApplicationExitRule _disableApplicationExit;

        #endregion
        #region Constructor

        /// <summary>
        /// The base constructor runs first, so ParentNamespace read in the body already holds
        /// whatever Feature stored from parentNamespace; each child gets that value and a name
        /// prefixed Project., e.g. Project.ViewApplicationPreference.
        /// </summary>
        public ApplicationRule(string ruleText, string ruleName, string parentNamespace)
            : base(ruleText, ruleName, parentNamespace)
        {
            this.ViewApplicationPreference = new ViewApplicationPreferenceRule(Lans.DynamicUiData_RuleMatrix_ViewApplicationPreference, "Project.ViewApplicationPreference",ParentNamespace);
            this.ModifyApplicationPreference = new ModifyApplicationPreferenceRule(Lans.DynamicUiData_RuleMatrix_ModifyApplicationPreference, "Project.ModifyApplicationPreference",ParentNamespace);
            // The property is AllowLicenseUploadRule, while the class and the rule name string
            // both say AllowUploadingLicenseRule.
            this.AllowLicenseUploadRule = new AllowUploadingLicenseRule(Lans.DynamicUiData_RuleMatrix_AllowUploadLicense,"Project.AllowUploadingLicenseRule",ParentNamespace);
            this.DisableApplicationExitRule = new DisableApplicationExitRule(Lans.DynamicUiData_RuleMatrix_DisableApplicationExit, "Project.DisableApplicationExitRule",ParentNamespace);
            
        }

        #endregion
        #region Properties

        public ViewApplicationPreferenceRule ViewApplicationPreference
        {
            // Any exception goes to HEL.A with this instance; the bare throw rethrows it with its
            // original stack trace.
            get
            {
                try
                {
                    return this._viewApplicationPreference;
                }
                catch (Exception ex)
                {
                    HEL.A(ex, this);
                    throw;
                }
            }
            // Private, so only this class's constructor assigns it; on failure HEL.D receives the
            // exception, this instance and the incoming value before the rethrow.
            private set
            {
                try
                {
                    this._viewApplicationPreference = value;
                }
                catch (Exception ex)
                {
                    HEL.D(ex, this, value);
                    throw;
                }
            }
        }
        public ModifyApplicationPreferenceRule ModifyApplicationPreference
        {
            get
            {
                try
                {
                    return this._modifyApplicationPreference;
                }
                catch (Exception ex)
                {
                    HEL.A(ex, this);
                    throw;
                }
            }
            private set
            {
                try
                {
                    this._modifyApplicationPreference = value;
                }
                catch (Exception ex)
                {
                    HEL.D(ex, this, value);
                    throw;
                }
            }
        }
        public AllowUploadingLicenseRule AllowLicenseUploadRule
        {
            get
            {
                try
                {
                    return this._allowUploadingLicense;
                }
                catch (Exception ex)
                {
                    HEL.A(ex, this);
                    throw;
                }
            }
            private set
            {
                try
                {
                    this._allowUploadingLicense = value;
                }
                catch (Exception ex)
                {
                    HEL.D(ex, this, value);
                    throw;
                }
            }
        }
        /// <summary>
        /// Property and class share the name DisableApplicationExitRule; in the constructor, this.
        /// selects the property and new selects the class.
        /// </summary>
        public DisableApplicationExitRule DisableApplicationExitRule
        {
            get
            {
                try
                {
                    return this._disableApplicationExit;
                }
                catch (Exception ex)
                {
                    HEL.A(ex, this);
                    throw;
                }
            }
            private set
            {
                try
                {
                    this._disableApplicationExit = value;
                }
                catch (Exception ex)
                {
                    HEL.D(ex, this, value);
                    throw;
                }
            }
        }


        #endregion

    }

    #region Exclusive security rules


    /// <summary>
    /// Leaf rules with no children; each constructor only forwards text, name and namespace to
    /// Feature.
    /// </summary>
    public class AllowUploadingLicenseRule : Feature
    {
        #region Constructor

        public AllowUploadingLicenseRule(string ruleText, string ruleName, string parentNamespace)
            : base(ruleText, ruleName, parentNamespace)
        { }

        #endregion
    }

    public class DisableApplicationExitRule : Feature
    {
        #region Constructor

        public DisableApplicationExitRule(string ruleText, string ruleName, string parentNamespace)
            : base(ruleText, ruleName, parentNamespace)
        { }

        #endregion
    }

    public class ViewApplicationPreferenceRule : Feature
    {
        #region Constructor

        public ViewApplicationPreferenceRule(string ruleText, string ruleName, string parentNamespace)
            : base(ruleText, ruleName, parentNamespace)
        { }

        #endregion
    }

    #endregion


}
