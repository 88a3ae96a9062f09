using System;
using System.Globalization;

namespace ScanMasterDesigner.Framework.UsersAndGroups
{
    /// <summary>
    /// Class is to define a feature for applying user management.
    /// </summary>
    public class Feature
    {
        private string mCurrentFeatureName;
        private string mFeatureText;
        private string mParentFeatureNamespace;
        private string mErrorMessage;
        
        /// <summary>
        /// constructor
        /// </summary>
        /// <param name="featureText">feature text</param>
        /// <param name="featureName">feature name</param>
        /// <param name="parentNamespace">namespace of the parent feature</param>
        public Feature(string featureText, string featureName, string parentNamespace)
        {
            // The arguments are stored as given, and none is checked for null.
            this.mFeatureText             = featureText;
            this.mCurrentFeatureName    = featureName;
            this.mParentFeatureNamespace = parentNamespace;
            // The message comes from the resources and is the same for every feature.
            this.mErrorMessage          = Properties.Resources.ErrorMsg_Feature_UserRightsNotAllowToDoAction;
        }
        
        /// <summary>
        /// The feature text, as the permission editor shows it.
        /// </summary>
        public string DisplayName => this.TextProperty;

        /// <summary>
        /// Gets the feature text.
        /// </summary>
        internal string TextProperty
        {
            get
            {
                try
                {
                    return this.mFeatureText;
                }
                catch (Exception objException)
                {
                    new ExceptionHandler.ExceptionHandler().LogSystemException(objException, this);
                    throw;
                }
            }
        }

        /// <summary>
        /// Gets the Complete feature name
        /// </summary>
        internal string CompleteFeatureNamespaceProperty
        {
            get
            {
                try
                {
                    // Example: parent namespace "Designer" and feature name "Print" give
                    // "Designer.Feature.Print". This value also serves as RuleKey, ParentRule and
                    // ElementNamespace. Changing the pattern therefore changes the rule keys and
                    // the namespaces that sub features are created under. A null part formats as
                    // empty, giving for example ".Feature.Print".
                    return string.Format(CultureInfo.InvariantCulture, "{0}.Feature.{1}", this.mParentFeatureNamespace, this.mCurrentFeatureName);
                }
                catch (Exception objException)
                {
                    new ExceptionHandler.ExceptionHandler().LogSystemException(objException, this);
                    throw;
                }
            }
        }

        /// <summary>
        /// Gets the Complete feature command.
        /// </summary>
        internal string FeatureCommandProperty
        {
            get 
            {
                try
                {
                    // This uses the same parts in a different pattern, without the "Feature"
                    // segment. For example, "Designer" and "Print" give "Button.Designer.Print".
                    return string.Format(CultureInfo.InvariantCulture, "Button.{0}.{1}", this.mParentFeatureNamespace, this.mCurrentFeatureName);
                }
                catch (Exception objException)
                {
                    new ExceptionHandler.ExceptionHandler().LogSystemException(objException, this);
                    throw;
                }
            }
        }

        /// <summary>
        /// The key of the feature in a role's rules (its complete namespace).
        /// </summary>
        internal string RuleKey => this.CompleteFeatureNamespaceProperty;

        /// <summary>
        /// The namespace of this feature, under which its sub features are created.
        /// </summary>
        internal string ElementNamespace => this.CompleteFeatureNamespaceProperty;

        /// <summary>
        /// The namespace this feature was created under; its siblings share it.
        /// </summary>
        internal string ParentNamespace => this.mParentFeatureNamespace;

        /// <summary>
        /// The key the feature's rule is kept under in a role's rules (compared upper-cased), as
        /// the rule matrix sets it.
        /// </summary>
        internal string ParentRule => this.RuleKey;

        /// <summary>
        /// The feature's display text.
        /// </summary>
        internal string Name => this.TextProperty;

        /// <summary>
        /// Gets the error message
        /// </summary>
        public string ErrorMessage
        {
            get 
            {
                try
                {
                    return this.mErrorMessage;
                }
				catch (Exception objException)
				{
					new ExceptionHandler.ExceptionHandler().LogSystemException(objException, this);
					throw;
				}
            }
        }
    }//End of Class
}
