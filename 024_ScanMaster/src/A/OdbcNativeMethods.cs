/*
 * Declares the ODBC driver manager entry points in odbc32.dll and the constants needed to allocate
 * an environment and a connection, run a driver connect, and release the handles. Handles flow
 * from SQLAllocEnv to SQLAllocConnect to SQLDriverConnect, and are released in reverse order
 * through SQLDisconnect, SQLFreeConnect and SQLFreeEnv. The private constructor prevents
 * instances.
 */
using System;
using System.Runtime.InteropServices;
using System.Text;

namespace A;

internal sealed class OdbcNativeMethods
{
    /// <summary>
    /// ODBC's SQL_DRIVER_PROMPT value for the driverCompletion argument of SQLDriverConnect, which
    /// has the driver show its dialog.
    /// </summary>
    internal const ushort DriverPrompt = 2;

    /// <summary>
    /// ODBC's SQL_NO_DATA return code.
    /// </summary>
    internal const short NoData = 100;

    internal static Guid ProviderGuid = new Guid(QOK.A(261819));

    private OdbcNativeMethods()
    {
    }

    internal static bool Succeeded(short returnCode)
    {
        try
        {
            return (returnCode & ROK.A(164893)) == ROK.A(164897);
        }
        catch (Exception ex)
        {
            QPK.A(ex, returnCode);
            throw;
        }
    }

    [DllImport("odbc32.dll", EntryPoint = "SQLAllocEnv")]
    internal static extern short SQLAllocEnv(out nint environmentHandle);

    [DllImport("odbc32.dll", EntryPoint = "SQLAllocConnect")]
    internal static extern short SQLAllocConnect(nint environmentHandle, out nint connectionHandle);

    /// <summary>
    /// Unicode entry point; the completed string is written into the caller-sized StringBuilder,
    /// and its real length is returned in outConnectionStringLength.
    /// </summary>
    [DllImport("odbc32.dll", EntryPoint = "SQLDriverConnectW", CharSet = CharSet.Unicode)]
    internal static extern short SQLDriverConnect(nint connectionHandle, nint windowHandle, string inConnectionString, short inConnectionStringLength, StringBuilder outConnectionString, short outConnectionStringBufferLength, out short outConnectionStringLength, ushort driverCompletion);

    [DllImport("odbc32.dll", EntryPoint = "SQLDisconnect")]
    internal static extern short SQLDisconnect(nint connectionHandle);

    [DllImport("odbc32.dll", EntryPoint = "SQLFreeConnect")]
    internal static extern short SQLFreeConnect(nint connectionHandle);

    [DllImport("odbc32.dll", EntryPoint = "SQLFreeEnv")]
    internal static extern short SQLFreeEnv(nint environmentHandle);
}
