/*
 * Model contract: GenerateLogs takes a work runner and reports by raising GenerateLogsCompleted,
 * and the three properties hold the last run's outcome.
 */
using System;
using System.Collections.Generic;

namespace Nokia.CareSuite.PlugIns.Troubleshooting
{
    internal interface ITroubleshootingModel
    {
        event EventHandler<GenerateLogsCompletedEventArgs> GenerateLogsCompleted;

        string ZipFileName { get; }

        List<string> FileList { get; }

        Exception Error { get; }

        void GenerateLogs(int interval, ISystemHelper systemHelper);
    }
}
