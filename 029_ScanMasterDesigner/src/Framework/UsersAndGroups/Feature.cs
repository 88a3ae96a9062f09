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
            this.mFeatureText             = featureText;
            this.mCurrentFeatureName    = featureName;
            this.mParentFeatureNamespace = parentNamespace;
            this.mErrorMessage          = Properties.Resources.ErrorMsg_Feature_UserRightsNotAllowToDoAction;
        }
        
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
