/*
 * Mirrors the Windows registry predefined root-key handle values and the registry key access-right
 * flags as enums.
 */
namespace LorneLor.CommonInteropLib.PInvoke
{
    internal enum RootKeys : uint
    {
        ClassesRoot = 0x80000000,
        CurrentUser = 0x80000001,
        LocalMachine = 0x80000002,
        Users = 0x80000003,
    }

    internal enum RegMode
    {
        READ_CONTROL = 0x00020000,
        SYNCHRONIZE = 0x00100000,
        STANDARD_RIGHTS_READ = 0x00020000,
        KEY_QUERY_VALUE = 0x0001,
        KEY_SET_VALUE = 0x0002,
        KEY_CREATE_SUB_KEY = 0x0004,
        KEY_ENUMERATE_SUB_KEYS = 0x0008,
        KEY_NOTIFY = 0x0010,
        KEY_CREATE_LINK = 0x0020,
        KEY_WOW64_32KEY = 0x0200,
        KEY_WOW64_64KEY = 0x0100,
        KEY_WOW64_RES = 0x0300,
        /// <summary>
        /// Works out to 0x20000 | 0x1 | 0x8 | 0x10 = 0x20019. Masking off SYNCHRONIZE changes
        /// nothing, since none of these parts sets that bit.
        /// </summary>
        KEY_READ = (STANDARD_RIGHTS_READ | KEY_QUERY_VALUE | KEY_ENUMERATE_SUB_KEYS | KEY_NOTIFY) & (~SYNCHRONIZE),
    }
}
