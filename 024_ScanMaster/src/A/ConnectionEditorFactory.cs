/*
 * Maps a provider name to a connection string editor: a name equal to one specific provider value
 * gets an ODBC editor, and any other name gets null.
 */
using System;
using Ixtador.Framework;

namespace A;

internal static class ConnectionEditorFactory
{
    public static IConnectionStringEditor Create(string providerName)
    {
        try
        {
            if (providerName == QOK.A(257342))
            {
                return new OdbcConnectionEditor();
            }
            return null;
        }
        catch (Exception ex)
        {
            QPK.A(ex, (object)providerName);
            throw;
        }
    }
}
