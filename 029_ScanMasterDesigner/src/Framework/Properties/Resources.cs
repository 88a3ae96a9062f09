namespace ScanMasterDesigner.Framework.Properties
{
    /// <summary>
    /// The display texts of the users and groups screens: the names of the permissions in the rule
    /// matrix and the message shown when a user's rights do not allow an action.
    /// </summary>
    internal partial class Resources
    {
        private static global::System.Resources.ResourceManager resourceMan;

        internal static global::System.Resources.ResourceManager ResourceManager
        {
            get
            {
                if (object.ReferenceEquals(resourceMan, null))
                {
                    resourceMan = new global::System.Resources.ResourceManager("ScanMasterDesigner.Framework.Properties.Resources", typeof(Resources).Assembly);
                }

                return resourceMan;
            }
        }

        internal static global::System.Globalization.CultureInfo Culture { get; set; }

        internal static string DynamicUiData_ChangePasswordDialog_ConfirmThePasswordYouHaveEntered => ResourceManager.GetString("DynamicUiData_ChangePasswordDialog_ConfirmThePasswordYouHaveEntered", Culture);

        internal static string DynamicUiData_ChangePasswordDialog_EnterANewPassword => ResourceManager.GetString("DynamicUiData_ChangePasswordDialog_EnterANewPassword", Culture);

        internal static string DynamicUiData_ChangePasswordDialog_LoggedInAsB0B => ResourceManager.GetString("DynamicUiData_ChangePasswordDialog_LoggedInAsB0B", Culture);

        internal static string DynamicUiData_ChangePasswordDialog_PasswordsDoesNotMatch => ResourceManager.GetString("DynamicUiData_ChangePasswordDialog_PasswordsDoesNotMatch", Culture);

        internal static string DynamicUiData_ChangePasswordDialog_ProvideOldPassword => ResourceManager.GetString("DynamicUiData_ChangePasswordDialog_ProvideOldPassword", Culture);

        internal static string DynamicUiData_ChangePasswordDialog_TheProvidedPasswordIsInvalid => ResourceManager.GetString("DynamicUiData_ChangePasswordDialog_TheProvidedPasswordIsInvalid", Culture);

        internal static string DynamicUiData_RuleMatrix_AddRemove => ResourceManager.GetString("DynamicUiData_RuleMatrix_AddRemove", Culture);

        internal static string DynamicUiData_RuleMatrix_AdministrativePrivilages => ResourceManager.GetString("DynamicUiData_RuleMatrix_AdministrativePrivilages", Culture);

        internal static string DynamicUiData_RuleMatrix_AllowChangeMarking => ResourceManager.GetString("DynamicUiData_RuleMatrix_AllowChangeMarking", Culture);

        internal static string DynamicUiData_RuleMatrix_AllowMarking => ResourceManager.GetString("DynamicUiData_RuleMatrix_AllowMarking", Culture);

        internal static string DynamicUiData_RuleMatrix_AllowStreaming => ResourceManager.GetString("DynamicUiData_RuleMatrix_AllowStreaming", Culture);

        internal static string DynamicUiData_RuleMatrix_AllowUploadLicense => ResourceManager.GetString("DynamicUiData_RuleMatrix_AllowUploadLicense", Culture);

        internal static string DynamicUiData_RuleMatrix_Application => ResourceManager.GetString("DynamicUiData_RuleMatrix_Application", Culture);

        internal static string DynamicUiData_RuleMatrix_ApplicationFolderPath => ResourceManager.GetString("DynamicUiData_RuleMatrix_ApplicationFolderPath", Culture);

        internal static string DynamicUiData_RuleMatrix_BarcodeShapeTextProperty => ResourceManager.GetString("DynamicUiData_RuleMatrix_BarcodeShapeTextProperty", Culture);

        internal static string DynamicUiData_RuleMatrix_CameraSettings => ResourceManager.GetString("DynamicUiData_RuleMatrix_CameraSettings", Culture);

        internal static string DynamicUiData_RuleMatrix_ChangeCanvasView => ResourceManager.GetString("DynamicUiData_RuleMatrix_ChangeCanvasView", Culture);

        internal static string DynamicUiData_RuleMatrix_ChangeMarkingOrderChange => ResourceManager.GetString("DynamicUiData_RuleMatrix_ChangeMarkingOrderChange", Culture);

        internal static string DynamicUiData_RuleMatrix_ChangeVisibility => ResourceManager.GetString("DynamicUiData_RuleMatrix_ChangeVisibility", Culture);

        internal static string DynamicUiData_RuleMatrix_CloseProject => ResourceManager.GetString("DynamicUiData_RuleMatrix_CloseProject", Culture);

        internal static string DynamicUiData_RuleMatrix_ConfigureJobList => ResourceManager.GetString("DynamicUiData_RuleMatrix_ConfigureJobList", Culture);

        internal static string DynamicUiData_RuleMatrix_ConnectionChange => ResourceManager.GetString("DynamicUiData_RuleMatrix_ConnectionChange", Culture);

        internal static string DynamicUiData_RuleMatrix_ContentOfShapes => ResourceManager.GetString("DynamicUiData_RuleMatrix_ContentOfShapes", Culture);

        internal static string DynamicUiData_RuleMatrix_Controlers => ResourceManager.GetString("DynamicUiData_RuleMatrix_Controlers", Culture);

        internal static string DynamicUiData_RuleMatrix_CreateProject => ResourceManager.GetString("DynamicUiData_RuleMatrix_CreateProject", Culture);

        internal static string DynamicUiData_RuleMatrix_Database => ResourceManager.GetString("DynamicUiData_RuleMatrix_Database", Culture);

        internal static string DynamicUiData_RuleMatrix_DefaultscriptFilePath => ResourceManager.GetString("DynamicUiData_RuleMatrix_DefaultscriptFilePath", Culture);

        internal static string DynamicUiData_RuleMatrix_DesignCanvas => ResourceManager.GetString("DynamicUiData_RuleMatrix_DesignCanvas", Culture);

        internal static string DynamicUiData_RuleMatrix_DeviceConfiguration => ResourceManager.GetString("DynamicUiData_RuleMatrix_DeviceConfiguration", Culture);

        internal static string DynamicUiData_RuleMatrix_DeviceManagement => ResourceManager.GetString("DynamicUiData_RuleMatrix_DeviceManagement", Culture);

        internal static string DynamicUiData_RuleMatrix_DisableApplicationExit => ResourceManager.GetString("DynamicUiData_RuleMatrix_DisableApplicationExit", Culture);

        internal static string DynamicUiData_RuleMatrix_DllViewer => ResourceManager.GetString("DynamicUiData_RuleMatrix_DllViewer", Culture);

        internal static string DynamicUiData_RuleMatrix_DownloadProject => ResourceManager.GetString("DynamicUiData_RuleMatrix_DownloadProject", Culture);

        internal static string DynamicUiData_RuleMatrix_ElementMarkingEnableDisable => ResourceManager.GetString("DynamicUiData_RuleMatrix_ElementMarkingEnableDisable", Culture);

        internal static string DynamicUiData_RuleMatrix_ElementOrderChange => ResourceManager.GetString("DynamicUiData_RuleMatrix_ElementOrderChange", Culture);

        internal static string DynamicUiData_RuleMatrix_ElementRename => ResourceManager.GetString("DynamicUiData_RuleMatrix_ElementRename", Culture);

        internal static string DynamicUiData_RuleMatrix_ElementVisibilityChange => ResourceManager.GetString("DynamicUiData_RuleMatrix_ElementVisibilityChange", Culture);

        internal static string DynamicUiData_RuleMatrix_EmbedFont => ResourceManager.GetString("DynamicUiData_RuleMatrix_EmbedFont", Culture);

        internal static string DynamicUiData_RuleMatrix_Engraving => ResourceManager.GetString("DynamicUiData_RuleMatrix_Engraving", Culture);

        internal static string DynamicUiData_RuleMatrix_Export => ResourceManager.GetString("DynamicUiData_RuleMatrix_Export", Culture);

        internal static string DynamicUiData_RuleMatrix_ExportProject => ResourceManager.GetString("DynamicUiData_RuleMatrix_ExportProject", Culture);

        internal static string DynamicUiData_RuleMatrix_ExternalHardware => ResourceManager.GetString("DynamicUiData_RuleMatrix_ExternalHardware", Culture);

        internal static string DynamicUiData_RuleMatrix_GemetricProperty => ResourceManager.GetString("DynamicUiData_RuleMatrix_GemetricProperty", Culture);

        internal static string DynamicUiData_RuleMatrix_GeneralSettings => ResourceManager.GetString("DynamicUiData_RuleMatrix_GeneralSettings", Culture);

        internal static string DynamicUiData_RuleMatrix_HandleAssociasion => ResourceManager.GetString("DynamicUiData_RuleMatrix_HandleAssociasion", Culture);

        internal static string DynamicUiData_RuleMatrix_HandleUserLevels => ResourceManager.GetString("DynamicUiData_RuleMatrix_HandleUserLevels", Culture);

        internal static string DynamicUiData_RuleMatrix_Hardware => ResourceManager.GetString("DynamicUiData_RuleMatrix_Hardware", Culture);

        internal static string DynamicUiData_RuleMatrix_IOPinStatus => ResourceManager.GetString("DynamicUiData_RuleMatrix_IOPinStatus", Culture);

        internal static string DynamicUiData_RuleMatrix_JobExecutionMode => ResourceManager.GetString("DynamicUiData_RuleMatrix_JobExecutionMode", Culture);

        internal static string DynamicUiData_RuleMatrix_KeyBoardShortcut => ResourceManager.GetString("DynamicUiData_RuleMatrix_KeyBoardShortcut", Culture);

        internal static string DynamicUiData_RuleMatrix_LaserDiagnostic => ResourceManager.GetString("DynamicUiData_RuleMatrix_LaserDiagnostic", Culture);

        internal static string DynamicUiData_RuleMatrix_LaserProfile => ResourceManager.GetString("DynamicUiData_RuleMatrix_LaserProfile", Culture);

        internal static string DynamicUiData_RuleMatrix_LaserProperty => ResourceManager.GetString("DynamicUiData_RuleMatrix_LaserProperty", Culture);

        internal static string DynamicUiData_RuleMatrix_LaserSettings => ResourceManager.GetString("DynamicUiData_RuleMatrix_LaserSettings", Culture);

        internal static string DynamicUiData_RuleMatrix_LaunchScanScriptAssistant => ResourceManager.GetString("DynamicUiData_RuleMatrix_LaunchScanScriptAssistant", Culture);

        internal static string DynamicUiData_RuleMatrix_Layer => ResourceManager.GetString("DynamicUiData_RuleMatrix_Layer", Culture);

        internal static string DynamicUiData_RuleMatrix_LayerProperty => ResourceManager.GetString("DynamicUiData_RuleMatrix_LayerProperty", Culture);

        internal static string DynamicUiData_RuleMatrix_ManageJobs => ResourceManager.GetString("DynamicUiData_RuleMatrix_ManageJobs", Culture);

        internal static string DynamicUiData_RuleMatrix_MarkingArea => ResourceManager.GetString("DynamicUiData_RuleMatrix_MarkingArea", Culture);

        internal static string DynamicUiData_RuleMatrix_MarkingOptionSelction => ResourceManager.GetString("DynamicUiData_RuleMatrix_MarkingOptionSelction", Culture);

        internal static string DynamicUiData_RuleMatrix_MarkingProcess => ResourceManager.GetString("DynamicUiData_RuleMatrix_MarkingProcess", Culture);

        internal static string DynamicUiData_RuleMatrix_Modify => ResourceManager.GetString("DynamicUiData_RuleMatrix_Modify", Culture);

        internal static string DynamicUiData_RuleMatrix_ModifyApplicationPreference => ResourceManager.GetString("DynamicUiData_RuleMatrix_ModifyApplicationPreference", Culture);

        internal static string DynamicUiData_RuleMatrix_ModifyProjectElements => ResourceManager.GetString("DynamicUiData_RuleMatrix_ModifyProjectElements", Culture);

        internal static string DynamicUiData_RuleMatrix_ModifyProjectProperties => ResourceManager.GetString("DynamicUiData_RuleMatrix_ModifyProjectProperties", Culture);

        internal static string DynamicUiData_RuleMatrix_ModifyProperties => ResourceManager.GetString("DynamicUiData_RuleMatrix_ModifyProperties", Culture);

        internal static string DynamicUiData_RuleMatrix_ModifyShapesOnCanvas => ResourceManager.GetString("DynamicUiData_RuleMatrix_ModifyShapesOnCanvas", Culture);

        internal static string DynamicUiData_RuleMatrix_OpenJobListFilesOnly => ResourceManager.GetString("DynamicUiData_RuleMatrix_OpenJobListFilesOnly", Culture);

        internal static string DynamicUiData_RuleMatrix_OpenProjectbyBrowsing => ResourceManager.GetString("DynamicUiData_RuleMatrix_OpenProjectbyBrowsing", Culture);

        internal static string DynamicUiData_RuleMatrix_PostscriptEnableForAll => ResourceManager.GetString("DynamicUiData_RuleMatrix_PostscriptEnableForAll", Culture);

        internal static string DynamicUiData_RuleMatrix_PostscriptFilePath => ResourceManager.GetString("DynamicUiData_RuleMatrix_PostscriptFilePath", Culture);

        internal static string DynamicUiData_RuleMatrix_PrescriptEnableForAll => ResourceManager.GetString("DynamicUiData_RuleMatrix_PrescriptEnableForAll", Culture);

        internal static string DynamicUiData_RuleMatrix_PrescriptFilePath => ResourceManager.GetString("DynamicUiData_RuleMatrix_PrescriptFilePath", Culture);

        internal static string DynamicUiData_RuleMatrix_Profile => ResourceManager.GetString("DynamicUiData_RuleMatrix_Profile", Culture);

        internal static string DynamicUiData_RuleMatrix_ProjectContent => ResourceManager.GetString("DynamicUiData_RuleMatrix_ProjectContent", Culture);

        internal static string DynamicUiData_RuleMatrix_ProjectManagement => ResourceManager.GetString("DynamicUiData_RuleMatrix_ProjectManagement", Culture);

        internal static string DynamicUiData_RuleMatrix_ProjectProperties => ResourceManager.GetString("DynamicUiData_RuleMatrix_ProjectProperties", Culture);

        internal static string DynamicUiData_RuleMatrix_Rename => ResourceManager.GetString("DynamicUiData_RuleMatrix_Rename", Culture);

        internal static string DynamicUiData_RuleMatrix_SaveOptions => ResourceManager.GetString("DynamicUiData_RuleMatrix_SaveOptions", Culture);

        internal static string DynamicUiData_RuleMatrix_SaveProject => ResourceManager.GetString("DynamicUiData_RuleMatrix_SaveProject", Culture);

        internal static string DynamicUiData_RuleMatrix_ScanScript => ResourceManager.GetString("DynamicUiData_RuleMatrix_ScanScript", Culture);

        internal static string DynamicUiData_RuleMatrix_ScriptEdit => ResourceManager.GetString("DynamicUiData_RuleMatrix_ScriptEdit", Culture);

        internal static string DynamicUiData_RuleMatrix_SurfaceMarking => ResourceManager.GetString("DynamicUiData_RuleMatrix_SurfaceMarking", Culture);

        internal static string DynamicUiData_RuleMatrix_SyncConfigurationData => ResourceManager.GetString("DynamicUiData_RuleMatrix_SyncConfigurationData", Culture);

        internal static string DynamicUiData_RuleMatrix_TextShapeTextProperty => ResourceManager.GetString("DynamicUiData_RuleMatrix_TextShapeTextProperty", Culture);

        internal static string DynamicUiData_RuleMatrix_ThreeDCanvasSettings => ResourceManager.GetString("DynamicUiData_RuleMatrix_ThreeDCanvasSettings", Culture);

        internal static string DynamicUiData_RuleMatrix_ThreeDImage => ResourceManager.GetString("DynamicUiData_RuleMatrix_ThreeDImage", Culture);

        internal static string DynamicUiData_RuleMatrix_ThreeDShapes => ResourceManager.GetString("DynamicUiData_RuleMatrix_ThreeDShapes", Culture);

        internal static string DynamicUiData_RuleMatrix_Tiling => ResourceManager.GetString("DynamicUiData_RuleMatrix_Tiling", Culture);

        internal static string DynamicUiData_RuleMatrix_ToolPath => ResourceManager.GetString("DynamicUiData_RuleMatrix_ToolPath", Culture);

        internal static string DynamicUiData_RuleMatrix_Transformation => ResourceManager.GetString("DynamicUiData_RuleMatrix_Transformation", Culture);

        internal static string DynamicUiData_RuleMatrix_Tray => ResourceManager.GetString("DynamicUiData_RuleMatrix_Tray", Culture);

        internal static string DynamicUiData_RuleMatrix_TwoDCanvasSettings => ResourceManager.GetString("DynamicUiData_RuleMatrix_TwoDCanvasSettings", Culture);

        internal static string DynamicUiData_RuleMatrix_TwoDImage => ResourceManager.GetString("DynamicUiData_RuleMatrix_TwoDImage", Culture);

        internal static string DynamicUiData_RuleMatrix_TwoDShapes => ResourceManager.GetString("DynamicUiData_RuleMatrix_TwoDShapes", Culture);

        internal static string DynamicUiData_RuleMatrix_View => ResourceManager.GetString("DynamicUiData_RuleMatrix_View", Culture);

        internal static string DynamicUiData_RuleMatrix_ViewApplicationPreference => ResourceManager.GetString("DynamicUiData_RuleMatrix_ViewApplicationPreference", Culture);

        internal static string DynamicUiData_RuleMatrix_ViewConfiguration => ResourceManager.GetString("DynamicUiData_RuleMatrix_ViewConfiguration", Culture);

        internal static string DynamicUiData_RuleMatrix_ViewIOSatus => ResourceManager.GetString("DynamicUiData_RuleMatrix_ViewIOSatus", Culture);

        internal static string DynamicUiData_RuleMatrix_ViewProjectProperties => ResourceManager.GetString("DynamicUiData_RuleMatrix_ViewProjectProperties", Culture);

        internal static string DynamicUiData_UserManagerHelper_Role => ResourceManager.GetString("DynamicUiData_UserManagerHelper_Role", Culture);

        internal static string DynamicUiData_UserManagerHelper_User => ResourceManager.GetString("DynamicUiData_UserManagerHelper_User", Culture);

        internal static string ErrorMsg_Feature_UserRightsNotAllowToDoAction => ResourceManager.GetString("ErrorMsg_Feature_UserRightsNotAllowToDoAction", Culture);

        internal static string ErrorMsg_ScanProjectEditor_FileIsReadOnly => ResourceManager.GetString("ErrorMsg_ScanProjectEditor_FileIsReadOnly", Culture);

        internal static string ErrorMsg_ScanProjectEditor_FileNotFound => ResourceManager.GetString("ErrorMsg_ScanProjectEditor_FileNotFound", Culture);

        internal static string ErrorMsg_UserAndRoleData_LoginDataCouldNotLoadCorruptedOrDeleted => ResourceManager.GetString("ErrorMsg_UserAndRoleData_LoginDataCouldNotLoadCorruptedOrDeleted", Culture);

        internal static string ErrorMsg_UserAndRoleData_LoginDataCouldNotLoadCorupted => ResourceManager.GetString("ErrorMsg_UserAndRoleData_LoginDataCouldNotLoadCorupted", Culture);

        internal static string ErrorMsg_UserAndRoleData_LoginDataCouldNotLoadReadOnlyOrNoPermission => ResourceManager.GetString("ErrorMsg_UserAndRoleData_LoginDataCouldNotLoadReadOnlyOrNoPermission", Culture);

        internal static string ErrorMsg_UserAndRoleData_LoginDataLoadingFailed => ResourceManager.GetString("ErrorMsg_UserAndRoleData_LoginDataLoadingFailed", Culture);

        internal static string ScanProjectEditor_Msg_FileMayBeCorrupted => ResourceManager.GetString("ScanProjectEditor_Msg_FileMayBeCorrupted", Culture);

        internal static string ScanMasterApiCommand_ErrorMsg_ErrorInRegEx => ResourceManager.GetString("ScanMasterApiCommand_ErrorMsg_ErrorInRegEx", Culture);

        internal static string ScanMasterApiCommand_ErrorMsg_InvalidFormat => ResourceManager.GetString("ScanMasterApiCommand_ErrorMsg_InvalidFormat", Culture);

        internal static string ScanMasterApiCommand_ErrorMsg_ValueShouldBeANumber => ResourceManager.GetString("ScanMasterApiCommand_ErrorMsg_ValueShouldBeANumber", Culture);

        internal static string ScanMasterApiCommand_ErrorMsg_ValueShouldBeANumberWithoutDecimals => ResourceManager.GetString("ScanMasterApiCommand_ErrorMsg_ValueShouldBeANumberWithoutDecimals", Culture);

        internal static string ScanMasterApiCommand_ErrorMsg_ValueShouldBeWithinTheRange => ResourceManager.GetString("ScanMasterApiCommand_ErrorMsg_ValueShouldBeWithinTheRange", Culture);

        internal static string ErrorMsg_RecentItems_FileDoesNotExist => ResourceManager.GetString("ErrorMsg_RecentItems_FileDoesNotExist", Culture);

        internal static string ToolTip_RecentItems_ScanMasterProject => ResourceManager.GetString("ToolTip_RecentItems_ScanMasterProject", Culture);

        internal static string ToolTip_RecentItems_ClickToOpen => ResourceManager.GetString("ToolTip_RecentItems_ClickToOpen", Culture);

        internal static string ErrorMsg_LogOnControl_EmptyPassword => ResourceManager.GetString("ErrorMsg_LogOnControl_EmptyPassword", Culture);

        internal static string ErrorMsg_LogOnControl_EmptyUserName => ResourceManager.GetString("ErrorMsg_LogOnControl_EmptyUserName", Culture);

        internal static string ErrorMsg_LogOnControl_InvalidUserNameOrPassword => ResourceManager.GetString("ErrorMsg_LogOnControl_InvalidUserNameOrPassword", Culture);

        internal static string ErrorMsg_UserRoleEditorLogOnPage_InvalidUsernameOrPassword => ResourceManager.GetString("ErrorMsg_UserRoleEditorLogOnPage_InvalidUsernameOrPassword", Culture);

        internal static string ErrorMsg_UserRoleEditorLogOnPage_PasswordFieldIsEmpty => ResourceManager.GetString("ErrorMsg_UserRoleEditorLogOnPage_PasswordFieldIsEmpty", Culture);

        internal static string ErrorMsg_UserRoleEditorLogOnPage_UsernameFieldIsEmpty => ResourceManager.GetString("ErrorMsg_UserRoleEditorLogOnPage_UsernameFieldIsEmpty", Culture);

        internal static string Framework_UserRoleEditorLogOnPage_Password => ResourceManager.GetString("Framework_UserRoleEditorLogOnPage_Password", Culture);

        internal static string Framework_UserRoleEditorLogOnPage_Username => ResourceManager.GetString("Framework_UserRoleEditorLogOnPage_Username", Culture);

        internal static string ErrorMsg_UserRoleEditorLogOnPage_YouCannotEditPermissions => ResourceManager.GetString("ErrorMsg_UserRoleEditorLogOnPage_YouCannotEditPermissions", Culture);

        internal static string ErrorMessage_UserRoleEditor_DontRemovePermissionEditingCapability => ResourceManager.GetString("ErrorMessage_UserRoleEditor_DontRemovePermissionEditingCapability", Culture);

        internal static string ErrorMsg_UserRoleEditor_CannotRemoveOwnAccount => ResourceManager.GetString("ErrorMsg_UserRoleEditor_CannotRemoveOwnAccount", Culture);

        internal static string ErrorMsg_UserRoleEditor_CannotRemoveRoleCannotLosePremissionEditCapability => ResourceManager.GetString("ErrorMsg_UserRoleEditor_CannotRemoveRoleCannotLosePremissionEditCapability", Culture);

        internal static string ErrorMsg_UserRoleEditor_RoleRemoveConfirmation => ResourceManager.GetString("ErrorMsg_UserRoleEditor_RoleRemoveConfirmation", Culture);

        internal static string ErrorMsg_UserRoleEditor_UserRemoveConfirmation => ResourceManager.GetString("ErrorMsg_UserRoleEditor_UserRemoveConfirmation", Culture);

        internal static string ErrorMsg_AddNewUser_NameWithSpaceCharacter => ResourceManager.GetString("ErrorMsg_AddNewUser_NameWithSpaceCharacter", Culture);

        internal static string ErrorMsg_EntityRenameDlg_EnterNew0Name => ResourceManager.GetString("ErrorMsg_EntityRenameDlg_EnterNew0Name", Culture);

        internal static string ErrorMsg_EntityRenameDlg_NameAlreadyExists => ResourceManager.GetString("ErrorMsg_EntityRenameDlg_NameAlreadyExists", Culture);

        internal static string ErrorMsg_EntityRenameDlg_ProvideAValid0Name => ResourceManager.GetString("ErrorMsg_EntityRenameDlg_ProvideAValid0Name", Culture);

        internal static string DynamicUiData_PremissionEditor_Root => ResourceManager.GetString("DynamicUiData_PremissionEditor_Root", Culture);

        internal static string FileName_ApplicationPreferences => ResourceManager.GetString("FileName_ApplicationPreferences", Culture);

        internal static string FileName_UserPreferences => ResourceManager.GetString("FileName_UserPreferences", Culture);

        internal static string FileName_OperatorUserPreferences => ResourceManager.GetString("FileName_OperatorUserPreferences", Culture);

        internal static string ErrorMsg_ApplicationPreference_CouldNotBeSaved => ResourceManager.GetString("ErrorMsg_ApplicationPreference_CouldNotBeSaved", Culture);

        internal static string ErrorMsg_OperatorUserPreference_CouldNotBeSaved => ResourceManager.GetString("ErrorMsg_OperatorUserPreference_CouldNotBeSaved", Culture);

        internal static string Filter_AllKnownFormats => ResourceManager.GetString("Filter_AllKnownFormats", Culture);

        internal static string LaserMapping_Name => ResourceManager.GetString("LaserMapping_Name", Culture);

        internal static string LaserMapping_Color => ResourceManager.GetString("LaserMapping_Color", Culture);

        internal static string ErrorMsg_LaserMappingDataVM_RemoveExistingLayers => ResourceManager.GetString("ErrorMsg_LaserMappingDataVM_RemoveExistingLayers", Culture);

        internal static string DynamicUiData_AddNewUserRoleDialog_AddNewRole => ResourceManager.GetString("DynamicUiData_AddNewUserRoleDialog_AddNewRole", Culture);

        internal static string DynamicUiData_AddNewUserRoleDialog_AddNewUser => ResourceManager.GetString("DynamicUiData_AddNewUserRoleDialog_AddNewUser", Culture);

        internal static string DynamicUiData_AddNewUserRoleDialog_AssignedRoles => ResourceManager.GetString("DynamicUiData_AddNewUserRoleDialog_AssignedRoles", Culture);

        internal static string DynamicUiData_AddNewUserRoleDialog_PasswordAndPasswordConfirmationDoesNotMatch => ResourceManager.GetString("DynamicUiData_AddNewUserRoleDialog_PasswordAndPasswordConfirmationDoesNotMatch", Culture);

        internal static string DynamicUiData_AddNewUserRoleDialog_PleaseConfirmThePasswordEnteredAbove => ResourceManager.GetString("DynamicUiData_AddNewUserRoleDialog_PleaseConfirmThePasswordEnteredAbove", Culture);

        internal static string DynamicUiData_AddNewUserRoleDialog_PleaseProvideAValidPassword => ResourceManager.GetString("DynamicUiData_AddNewUserRoleDialog_PleaseProvideAValidPassword", Culture);

        internal static string DynamicUiData_AddNewUserRoleDialog_ProvidedGroupNameAlreadyExisting => ResourceManager.GetString("DynamicUiData_AddNewUserRoleDialog_ProvidedGroupNameAlreadyExisting", Culture);

        internal static string DynamicUiData_AddNewUserRoleDialog_ProvidedUsernameAlreadyExisting => ResourceManager.GetString("DynamicUiData_AddNewUserRoleDialog_ProvidedUsernameAlreadyExisting", Culture);

        internal static string DynamicUiData_AddNewUserRoleDialog_RoleAssignedUsers => ResourceManager.GetString("DynamicUiData_AddNewUserRoleDialog_RoleAssignedUsers", Culture);

        internal static string DynamicUiData_AddNewUserRoleDialog_RoleName => ResourceManager.GetString("DynamicUiData_AddNewUserRoleDialog_RoleName", Culture);

        internal static string DynamicUiData_AddNewUserRoleDialog_RoleNameCannotBeEmptyOrContainWhiteSpacesOnly => ResourceManager.GetString("DynamicUiData_AddNewUserRoleDialog_RoleNameCannotBeEmptyOrContainWhiteSpacesOnly", Culture);

        internal static string DynamicUiData_AddNewUserRoleDialog_UserName => ResourceManager.GetString("DynamicUiData_AddNewUserRoleDialog_UserName", Culture);

        internal static string DynamicUiData_AddNewUserRoleDialog_UsernameCannotBeEmptyOrContainWhiteSpacesOnly => ResourceManager.GetString("DynamicUiData_AddNewUserRoleDialog_UsernameCannotBeEmptyOrContainWhiteSpacesOnly", Culture);

        internal static string DynamicUiData_RuleMatrix_RootPermission => ResourceManager.GetString("DynamicUiData_RuleMatrix_RootPermission", Culture);

        internal static string XmlElementName_CameraName => ResourceManager.GetString("XmlElementName_CameraName", Culture);

        internal static string XmlElementName_VideoRefreshRate => ResourceManager.GetString("XmlElementName_VideoRefreshRate", Culture);

        internal static string XmlElementName_CameraCapabilityIndex => ResourceManager.GetString("XmlElementName_CameraCapabilityIndex", Culture);

        internal static string XmlElementName_VideoBoundaryRectangleLowerLeftX => ResourceManager.GetString("XmlElementName_VideoBoundaryRectangleLowerLeftX", Culture);

        internal static string XmlElementName_VideoBoundaryRectangleLowerLeftY => ResourceManager.GetString("XmlElementName_VideoBoundaryRectangleLowerLeftY", Culture);

        internal static string XmlElementName_VideoBoundaryRectangleUpperRightX => ResourceManager.GetString("XmlElementName_VideoBoundaryRectangleUpperRightX", Culture);

        internal static string XmlElementName_VideoBoundaryRectangleUpperRightY => ResourceManager.GetString("XmlElementName_VideoBoundaryRectangleUpperRightY", Culture);

        internal static string XmlElementName_ShowVideo => ResourceManager.GetString("XmlElementName_ShowVideo", Culture);

        // Frames per second the camera preview starts with.
        internal static int DefaultVideoRefreshRate => int.Parse(ResourceManager.GetString("DefaultVideoRefreshRate", Culture), global::System.Globalization.CultureInfo.InvariantCulture);

        internal static string ErrorMsg_UserFileBrowser_LoggedInAsName => ResourceManager.GetString("ErrorMsg_UserFileBrowser_LoggedInAsName", Culture);

        internal static string DynamicUiData_UserFIleBrowser_FileNameString => ResourceManager.GetString("DynamicUiData_UserFIleBrowser_FileNameString", Culture);

        internal static string DynamicUiData_UserFIleBrowser_FileSizeString => ResourceManager.GetString("DynamicUiData_UserFIleBrowser_FileSizeString", Culture);

        internal static string ErrorMsg_FileBrowser_FileNotFound => ResourceManager.GetString("ErrorMsg_FileBrowser_FileNotFound", Culture);
    }
}
