// Stand-in for the Talnelio exporter host's SDK (Talnelio.Common.ExecutionReport): the report of a run that the host shows the user.
using System.Collections.Generic;

namespace Talnelio.Common.ExecutionReport
{
    public enum ExecutionReportEntryType { INFO, SUCCESS, Warning, ERROR }

    public class ExecutionReportEntry
    {
        public ExecutionReportEntry(ExecutionReportEntryType type, string message)
        {
            Type = type;
            Message = message;
        }

        public ExecutionReportEntryType Type { get; private set; }
        public string Message { get; private set; }
    }

    public interface IExecutionReport
    {
        List<ExecutionReportEntry> Entries { get; }
        /// <summary>Adds the message, formatted with the args.</summary>
        void AddEntry(ExecutionReportEntryType type, string message, params object[] args);
    }
}
