/*
 * Builds database-access script text for a scan document and resolves connection strings for
 * file-based databases. A static constructor fills lookup tables, one mapping a file extension to
 * an ordered list of candidate provider names. GetConnectionString either keeps the object's
 * stored connection string or, for the default database type, derives one from the file name
 * through GetFileConnectionString, which asks TryGetInstalledProvider for the first candidate that
 * the OLE DB root enumerator reports as installed. GenerateScript escapes that string, expands a
 * query template for each query object and fills an outer script template, and AddScript appends
 * the result to the document's scripts. Each method passes its locals to a QPK call on failure and
 * rethrows.
 */
using System;
using System.Collections.Generic;
using System.Data.OleDb;
using System.Globalization;
using System.IO;
using WelveVex.ScanDevice;
using WelveVex.ScanDevice.Base;
using ScanMaster.Data.Automation.Database;

namespace A
{
    internal static class DatabaseConnectivityHelper
    {
        /// <summary>
        /// Keyed by file extension, and each list is in preference order, because
        /// TryGetInstalledProvider returns the first installed entry. The default string comparer
        /// makes key lookup ordinal and case-sensitive, so a caller's extension must match the
        /// stored key exactly.
        /// </summary>
        private static Dictionary<string, List<string>> providersByExtension;
        private static Dictionary<string, string> providerNames;

        /// <summary>
        /// Runs once before the first use of the class. Dictionary.Add throws on a duplicate key,
        /// so each extension and each name key may be added only once here.
        /// </summary>
        static DatabaseConnectivityHelper()
        {
            providersByExtension = new Dictionary<string, List<string>>();
            providerNames = new Dictionary<string, string>();
            // The first and third extensions get two candidates that are tried in this order. The
            // second and fourth extensions get only the shared one.
            List<string> firstProviders = new List<string>() { QOK.A(258247), QOK.A(258294) };
            providersByExtension.Add(QOK.A(257866), firstProviders);
            List<string> secondProviders = new List<string>() { QOK.A(258294) };
            providersByExtension.Add(QOK.A(258015), secondProviders);
            List<string> thirdProviders = new List<string>() { QOK.A(258247), QOK.A(258294) };
            providersByExtension.Add(QOK.A(258168), thirdProviders);
            List<string> fourthProviders = new List<string>() { QOK.A(258294) };
            providersByExtension.Add(QOK.A(258234), fourthProviders);
            providerNames.Add(QOK.A(257432), QOK.A(258343));
            providerNames.Add(QOK.A(257342), QOK.A(258374));
            providerNames.Add(QOK.A(258403), QOK.A(258448));
            providerNames.Add(QOK.A(258479), QOK.A(258522));
        }

        /// <summary>
        /// Each call appends one new script chunk. Existing chunks are never replaced.
        /// </summary>
        internal static void AddScript(DatabaseConnectionAutomationObject databaseConnection, ScanDocument document)
        {
            string scriptName = null;
            try
            {
                // scriptName is assigned before the chunk is built, so a failure inside
                // GenerateScript still reports the name in the catch block.
                scriptName = string.Concat(QOK.A(257548), ScriptTemplateHelper.RandomNameSuffix(ROK.A(159994)));
                document.Scripts.Add(new ScanningScriptChunk(scriptName, GenerateScript(databaseConnection)));
            }
            catch (Exception ex)
            {
                QPK.B(ex, databaseConnection, document, scriptName);
                throw;
            }
        }

        /// <summary>
        /// Produces the full script text in two template passes. Each query is formatted into a
        /// fragment, and the fragments are joined and placed into the outer template together with
        /// the connection details.
        /// </summary>
        internal static string GenerateScript(DatabaseConnectionAutomationObject databaseConnection)
        {
            string variableName = null, connectionVariableName = null, commandVariableName = null;
            string error = null, connectionString = null, queries = null, parameterPrefix = null;
            IEnumerator<QueryObject> enumerator = null;
            QueryObject query = null;
            string arguments = null, parameters = null;
            int index = 0;
            string argument = null, parameter = null;
            try
            {
                variableName = databaseConnection.VariableName;
                connectionVariableName = databaseConnection.VariableName;
                commandVariableName = databaseConnection.VariableName;
                error = string.Empty;
                // A missing provider does not stop generation. GetFileConnectionString then
                // returns an empty string and sets error, but error is only kept here for the
                // failure report, so the script is built with an empty connection string.
                connectionString = EscapeConnectionString(GetConnectionString(databaseConnection, out error));
                queries = string.Empty;
                parameterPrefix = QOK.A(257603);
                enumerator = databaseConnection.Queries.GetEnumerator();
                try
                {
                    while (enumerator.MoveNext())
                    {
                        query = enumerator.Current;
                        arguments = string.Empty;
                        parameters = string.Empty;
                        // Each argument name adds one entry to arguments and one prefix-plus-name
                        // line to parameters. The separator is added only while index is below
                        // Count minus a ROK.A offset. A query with no argument names leaves both
                        // strings empty.
                        for (index = ROK.A(159998); index < query.ArgumentNames.Count; index += ROK.A(160006))
                        {
                            argument = query.ArgumentNames[index];
                            arguments += argument;
                            if (index < query.ArgumentNames.Count - ROK.A(160002))
                            {
                                arguments += QOK.A(161436);
                            }
                            parameter = string.Format(CultureInfo.InvariantCulture, QOK.A(257626), parameterPrefix, argument);
                            parameters = string.Concat(parameters, parameter, QOK.A(84111));
                        }
                        // The query template is read again on every pass of the loop.
                        string queryFormat = ScriptTemplateHelper.ReadTemplate(QOK.A(257709), QOK.A(257750));
                        object[] queryValues = new object[ROK.A(160010)];
                        queryValues[ROK.A(160014)] = variableName;
                        queryValues[ROK.A(160018)] = query.QueryName;
                        queryValues[ROK.A(160022)] = query.QueryStringForMarking;
                        queryValues[ROK.A(160026)] = arguments;
                        queryValues[ROK.A(160030)] = parameterPrefix;
                        queryValues[ROK.A(160034)] = parameters;
                        // Each expanded query is followed by the same terminator that ends every
                        // parameter line.
                        queries += string.Format(CultureInfo.InvariantCulture, queryFormat, queryValues);
                        queries += QOK.A(84111);
                    }
                }
                finally
                {
                    // Disposes the enumerator even when formatting a query throws partway through
                    // the list.
                    if (enumerator != null)
                    {
                        enumerator.Dispose();
                    }
                }
                // The outer template receives the three name values, the escaped connection
                // string, all query fragments joined together, and the provider name taken
                // unchanged from the object.
                string scriptFormat = ScriptTemplateHelper.ReadTemplate(QOK.A(257709), QOK.A(257799));
                object[] scriptValues = new object[ROK.A(160038)];
                scriptValues[ROK.A(160042)] = variableName;
                scriptValues[ROK.A(160046)] = connectionVariableName;
                scriptValues[ROK.A(160050)] = commandVariableName;
                scriptValues[ROK.A(160054)] = connectionString;
                scriptValues[ROK.A(160058)] = queries;
                scriptValues[ROK.A(160062)] = databaseConnection.InvariantProviderName;
                // InvariantCulture keeps the generated script the same on every machine locale.
                return string.Format(CultureInfo.InvariantCulture, scriptFormat, scriptValues);
            }
            catch (Exception ex)
            {
                // Captures every local, including partial query text and the loop index, so the
                // report shows how far generation got before the failure.
                object[] state = new object[ROK.A(160066)];
                state[ROK.A(160070)] = databaseConnection;
                state[ROK.A(160074)] = variableName;
                state[ROK.A(160078)] = connectionVariableName;
                state[ROK.A(160082)] = commandVariableName;
                state[ROK.A(160086)] = error;
                state[ROK.A(160090)] = connectionString;
                state[ROK.A(160094)] = queries;
                state[ROK.A(160098)] = parameterPrefix;
                state[ROK.A(160102)] = enumerator;
                state[ROK.A(160106)] = query;
                state[ROK.A(160110)] = arguments;
                state[ROK.A(160114)] = parameters;
                state[ROK.A(160118)] = index;
                state[ROK.A(160122)] = argument;
                state[ROK.A(160126)] = parameter;
                QPK.A(ex, state);
                throw;
            }
        }

        /// <summary>
        /// An unknown extension returns at once, with provider left as the empty string set on
        /// entry. Otherwise the candidates are checked in list order. The first one found installed
        /// is written to provider and the method returns, so later candidates are never checked.
        /// </summary>
        internal static bool TryGetInstalledProvider(string extension, out string provider)
        {
            List<string> candidates = null;
            List<string>.Enumerator enumerator = default(List<string>.Enumerator);
            string candidate = null;
            bool found = false;
            provider = string.Empty;
            try
            {
                candidates = new List<string>();
                if (!providersByExtension.TryGetValue(extension, out candidates))
                {
                    return ROK.A(160138) != 0;
                }
                enumerator = candidates.GetEnumerator();
                try
                {
                    while (enumerator.MoveNext())
                    {
                        candidate = enumerator.Current;
                        // GetInstalledProviders runs a fresh OLE DB enumeration for each
                        // candidate. List.Contains compares ordinally and is case-sensitive, so
                        // the provider name must match the enumerated value exactly.
                        if (GetInstalledProviders().Contains(candidate))
                        {
                            provider = candidate;
                            found = ROK.A(160130) != 0;
                            return found;
                        }
                    }
                }
                finally
                {
                    // List<string>.Enumerator is a struct, so Dispose is safe here even though the
                    // default value was assigned first.
                    enumerator.Dispose();
                }
                return ROK.A(160134) != 0;
            }
            catch (Exception ex)
            {
                QPK.F(ex, extension, provider, candidates, enumerator, candidate, found);
                throw;
            }
        }

        /// <summary>
        /// Null or empty input is returned unchanged. The two replacements run one after the other,
        /// so the second one sees text the first one may already have changed.
        /// </summary>
        private static string EscapeConnectionString(string value)
        {
            try
            {
                if (!string.IsNullOrEmpty(value))
                {
                    value = value.Replace(QOK.A(255548), QOK.A(255551));
                    value = value.Replace(QOK.A(185299), QOK.A(257836));
                }
                return value;
            }
            catch (Exception ex)
            {
                QPK.A(ex, (object)value);
                throw;
            }
        }

        /// <summary>
        /// Reads every row of the OLE DB root enumerator and keeps the value of each column whose
        /// name matches, using the comparison mode given by ROK.A. A provider that appears in
        /// several rows is added more than once. Membership tests are unaffected by this.
        /// </summary>
        private static List<string> GetInstalledProviders()
        {
            List<string> providers = null;
            OleDbDataReader reader = null;
            int column = 0;
            try
            {
                providers = new List<string>();
                reader = OleDbEnumerator.GetRootEnumerator();
                while (reader.Read())
                {
                    for (column = ROK.A(160142); column < reader.FieldCount; column += ROK.A(160150))
                    {
                        if (string.Compare(reader.GetName(column), QOK.A(257841), (StringComparison)ROK.A(160146)) == 0)
                        {
                            providers.Add(reader.GetValue(column).ToString());
                        }
                    }
                }
                return providers;
            }
            catch (Exception ex)
            {
                QPK.B(ex, providers, reader, column);
                throw;
            }
        }

        /// <summary>
        /// Path.GetExtension includes the leading dot, so the keys compared here must include it
        /// too. When an extension matches but none of its providers is installed, the branch falls
        /// through to the error path instead of trying another extension.
        /// </summary>
        internal static string GetFileConnectionString(string fileName, out string error)
        {
            string extension = null, firstProvider = null, secondProvider = null, thirdProvider = null, fourthProvider = null;
            error = string.Empty;
            try
            {
                extension = Path.GetExtension(fileName);
                if (string.Compare(extension, QOK.A(257866), (StringComparison)ROK.A(160154)) == 0)
                {
                    firstProvider = string.Empty;
                    if (TryGetInstalledProvider(QOK.A(257866), out firstProvider))
                    {
                        // CurrentCulture is used here, while GenerateScript uses InvariantCulture.
                        // Any culture-sensitive placeholder could therefore differ between
                        // machines.
                        return string.Format(CultureInfo.CurrentCulture, QOK.A(257875), firstProvider, fileName);
                    }
                }
                else if (string.Compare(extension, QOK.A(258015), (StringComparison)ROK.A(160158)) == 0)
                {
                    secondProvider = string.Empty;
                    if (TryGetInstalledProvider(QOK.A(258015), out secondProvider))
                    {
                        return string.Format(CultureInfo.CurrentCulture, QOK.A(258026), secondProvider, fileName);
                    }
                }
                else if (string.Compare(extension, QOK.A(258168), (StringComparison)ROK.A(160162)) == 0)
                {
                    thirdProvider = string.Empty;
                    if (TryGetInstalledProvider(QOK.A(258168), out thirdProvider))
                    {
                        return string.Format(CultureInfo.CurrentCulture, QOK.A(258177), thirdProvider, fileName);
                    }
                }
                else if (string.Compare(extension, QOK.A(258234), (StringComparison)ROK.A(160166)) == 0)
                {
                    fourthProvider = string.Empty;
                    if (TryGetInstalledProvider(QOK.A(258234), out fourthProvider))
                    {
                        // The fourth extension reuses the third branch's connection-string
                        // template, with its own provider name and the file name.
                        return string.Format(CultureInfo.CurrentCulture, QOK.A(258177), fourthProvider, fileName);
                    }
                }
                // Reached both for an unrecognized extension and for a recognized one with no
                // installed provider. The message names the extension in both cases.
                error = string.Format(CultureInfo.CurrentCulture, MJJ.ErrMsg_DatabaseConnectivityHelper_NoDbProvidors, extension);
                return string.Empty;
            }
            catch (Exception ex)
            {
                QPK.D(ex, fileName, error, extension, firstProvider, secondProvider, thirdProvider, fourthProvider);
                throw;
            }
        }

        /// <summary>
        /// The stored connection string wins unless SelectedDatabaseType equals the enum's default
        /// value. In that case the file name alone decides the result, and error is set only along
        /// that path.
        /// </summary>
        internal static string GetConnectionString(DatabaseConnectionAutomationObject databaseConnection, out string error)
        {
            string connectionString = null;
            error = string.Empty;
            try
            {
                connectionString = databaseConnection.ConnectionString;
                if (databaseConnection.SelectedDatabaseType == default(DatabaseType))
                {
                    connectionString = GetFileConnectionString(databaseConnection.FileName, out error);
                }
                return connectionString;
            }
            catch (Exception ex)
            {
                QPK.B(ex, databaseConnection, error, connectionString);
                throw;
            }
        }
    }
}
