/*
 * Carries one log-generation result: the zip path and the names gathered into it, or the exception
 * that stopped the run.
 */
using System;
using System.Collections.Generic;

namespace Nokia.CareSuite.PlugIns.Troubleshooting
{
    public class GenerateLogsCompletedEventArgs : EventArgs
    {
        public string ZipFileName { get; set; }

        public List<string> FileList { get; set; }

        public Exception Error { get; set; }
    }
}
