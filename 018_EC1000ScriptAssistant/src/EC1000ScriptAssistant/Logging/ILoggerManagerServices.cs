/*
 * Lists what the logger window needs from its manager: the filters, the entries, the filtered
 * selection and saving.
 */
using System.Collections.Generic;

namespace EC1000ScriptAssistant.Logging
{
    interface ILoggerManagerServices
    {
        List<Filter> MessageFilters { get; }

        List<Log> LogList { get; }

        IEnumerable<Log> GetSelectedLogs();

        void SaveLog();
    }
}
