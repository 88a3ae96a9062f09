namespace WelveVex.ScanDevice.EC1000
{
    /// <summary>
    /// The names the user configuration file is written and read with: the controller's user
    /// configuration (001's UserConfigReader: a Data element of type UserConfigData, revision
    /// 3.0, with XOff, YOff, ZOff, XGain, YGain, Rotation and UserVar1 to UserVar6), and the
    /// reader's messages.
    /// </summary>
    internal static class AnsiStrings
    {
        public const string tmBrmpat_xmlVersion = "1.0";
        public const string tmBrmpat_xmlEnc = "utf-8";
        public const string tmBrmpat = "Data";
        public const string tmBrmpat_Ns = "type";
        public const string tmBrmpat_NsURL = "UserConfigData";
        public const string tmBrmpat_Edit = "rev";
        public const string tmBrmpat_EditDate = "3.0";
        public const string tmBrmpat_XOffset = "XOff";
        public const string tmBrmpat_YOffset = "YOff";
        public const string tmBrmpat_ZOffset = "ZOff";
        public const string tmBrmpat_XGain = "XGain";
        public const string tmBrmpat_YGain = "YGain";
        public const string tmBrmpat_Rotation = "Rotation";
        public const string tmBrmpat_UserVar1 = "UserVar1";
        public const string tmBrmpat_UserVar2 = "UserVar2";
        public const string tmBrmpat_UserVar3 = "UserVar3";
        public const string tmBrmpat_UserVar4 = "UserVar4";
        public const string tmBrmpat_UserVar5 = "UserVar5";
        public const string tmBrmpat_UserVar6 = "UserVar6";
        public const string ExceptionMessage_Exception = "Format error ({0})";
        public const string ExceptionMessage_InvalidValue = "Invalid value in {0}: {1}";
    }
}
