namespace A;

[global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "16.0.0.0")]
[global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
internal class Resources
{

    private static global::System.Resources.ResourceManager resourceMan;


    private static global::System.Globalization.CultureInfo resourceCulture;


    internal Resources()
    {
    }

    /// <summary>
    ///   Returns the cached ResourceManager instance used by this class.
    /// </summary>
    [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
    internal static global::System.Resources.ResourceManager ResourceManager
    {
        get
        {
            try
            {

                if (object.ReferenceEquals(resourceMan, null))
                {

                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager(HDL.A(29782), typeof(Resources).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
            catch (global::System.Exception e)
            {
                HEL.C(e);
                throw;
            }
        }
    }

    /// <summary>
    ///   Overrides the current thread's CurrentUICulture property for all
    ///   resource lookups using this strongly typed resource class.
    /// </summary>
    [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
    internal static global::System.Globalization.CultureInfo Culture
    {
        get
        {
            try
            {
                return resourceCulture;
            }
            catch (global::System.Exception e)
            {
                HEL.C(e);
                throw;
            }
        }
        set
        {
            try
            {
                resourceCulture = value;
            }
            catch (global::System.Exception e)
            {
                HEL.A(e, value);
                throw;
            }
        }
    }

    internal static string DrillShape_MappingFileExtension
    {
        get
        {
            try
            {
                return ResourceManager.GetString(HDL.A(29793), resourceCulture);
            }
            catch (global::System.Exception e)
            {
                HEL.C(e);
                throw;
            }
        }
    }

    internal static string DrillShape_RecipeFileExtension
    {
        get
        {
            try
            {
                return ResourceManager.GetString(HDL.A(29856), resourceCulture);
            }
            catch (global::System.Exception e)
            {
                HEL.C(e);
                throw;
            }
        }
    }

    internal static string DynamicUIData_UserAndRoleData_Administrator
    {
        get
        {
            try
            {
                return ResourceManager.GetString(HDL.A(29917), resourceCulture);
            }
            catch (global::System.Exception e)
            {
                HEL.C(e);
                throw;
            }
        }
    }

    internal static string DynamicUIData_UserAndRoleData_AdministratorRole
    {
        get
        {
            try
            {
                return ResourceManager.GetString(HDL.A(30004), resourceCulture);
            }
            catch (global::System.Exception e)
            {
                HEL.C(e);
                throw;
            }
        }
    }

    internal static string DynamicUIData_UserAndRoleData_Engineer
    {
        get
        {
            try
            {
                return ResourceManager.GetString(HDL.A(30099), resourceCulture);
            }
            catch (global::System.Exception e)
            {
                HEL.C(e);
                throw;
            }
        }
    }

    internal static string DynamicUIData_UserAndRoleData_EngineerRole
    {
        get
        {
            try
            {
                return ResourceManager.GetString(HDL.A(30176), resourceCulture);
            }
            catch (global::System.Exception e)
            {
                HEL.C(e);
                throw;
            }
        }
    }

    internal static string DynamicUIData_UserAndRoleData_Operator
    {
        get
        {
            try
            {
                return ResourceManager.GetString(HDL.A(30261), resourceCulture);
            }
            catch (global::System.Exception e)
            {
                HEL.C(e);
                throw;
            }
        }
    }

    internal static string DynamicUIData_UserAndRoleData_OperatorRole
    {
        get
        {
            try
            {
                return ResourceManager.GetString(HDL.A(30338), resourceCulture);
            }
            catch (global::System.Exception e)
            {
                HEL.C(e);
                throw;
            }
        }
    }

    internal static string DynamicUIData_UserAndRoleData_PasswordText_Admin
    {
        get
        {
            try
            {
                return ResourceManager.GetString(HDL.A(30423), resourceCulture);
            }
            catch (global::System.Exception e)
            {
                HEL.C(e);
                throw;
            }
        }
    }

    internal static string DynamicUIData_UserAndRoleData_PasswordText_Engin
    {
        get
        {
            try
            {
                return ResourceManager.GetString(HDL.A(30520), resourceCulture);
            }
            catch (global::System.Exception e)
            {
                HEL.C(e);
                throw;
            }
        }
    }

    internal static string DynamicUIData_UserAndRoleData_PasswordText_Operator
    {
        get
        {
            try
            {
                return ResourceManager.GetString(HDL.A(30617), resourceCulture);
            }
            catch (global::System.Exception e)
            {
                HEL.C(e);
                throw;
            }
        }
    }

    internal static string ErrorMsg_FeatureMatrix_DuplicateFeatureIdFound
    {
        get
        {
            try
            {
                return ResourceManager.GetString(HDL.A(30720), resourceCulture);
            }
            catch (global::System.Exception e)
            {
                HEL.C(e);
                throw;
            }
        }
    }

    internal static string ErrorMsg_FeatureMatrix_FeatureNameNotMatching
    {
        get
        {
            try
            {
                return ResourceManager.GetString(HDL.A(30813), resourceCulture);
            }
            catch (global::System.Exception e)
            {
                HEL.C(e);
                throw;
            }
        }
    }

    internal static string Hatch_RecipeFileExtension
    {
        get
        {
            try
            {
                return ResourceManager.GetString(HDL.A(30904), resourceCulture);
            }
            catch (global::System.Exception e)
            {
                HEL.C(e);
                throw;
            }
        }
    }

    internal static string HershyFontExtension
    {
        get
        {
            try
            {
                return ResourceManager.GetString(HDL.A(30955), resourceCulture);
            }
            catch (global::System.Exception e)
            {
                HEL.C(e);
                throw;
            }
        }
    }

    internal static string Laser_MappingFileExtension
    {
        get
        {
            try
            {
                return ResourceManager.GetString(HDL.A(30994), resourceCulture);
            }
            catch (global::System.Exception e)
            {
                HEL.C(e);
                throw;
            }
        }
    }

    internal static string Laser_RecipeFileExtension
    {
        get
        {
            try
            {
                return ResourceManager.GetString(HDL.A(31047), resourceCulture);
            }
            catch (global::System.Exception e)
            {
                HEL.C(e);
                throw;
            }
        }
    }

    internal static string OvfFontExtension
    {
        get
        {
            try
            {
                return ResourceManager.GetString(HDL.A(31098), resourceCulture);
            }
            catch (global::System.Exception e)
            {
                HEL.C(e);
                throw;
            }
        }
    }

    internal static string Unit_Inches
    {
        get
        {
            try
            {
                return ResourceManager.GetString(HDL.A(31131), resourceCulture);
            }
            catch (global::System.Exception e)
            {
                HEL.C(e);
                throw;
            }
        }
    }
}
