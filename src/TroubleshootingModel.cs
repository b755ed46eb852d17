/*
 * Builds a zip of the application's log files covering a chosen number of hours, works out which
 * files it holds, and reports the zip path, those names or the error. GenerateLogs queues the work
 * through the given helper. Inside a lock, the EnvironmentInfo library creates the zip and lists
 * its contents, and the results go into the public properties. GenerateLogsCompleted is then
 * raised on that same worker thread while the lock is still held.
 */
using EnviraCL;
using Nokia.CareSuite.Preferences;
using System;
using System.Collections.Generic;

namespace Nokia.CareSuite.PlugIns.Troubleshooting
{
    internal sealed class TroubleshootingModel : ITroubleshootingModel
    {
        private readonly IPreferencesAccessor applicationPreferencesAccessor;

        public TroubleshootingModel(IPreferences preferences)
        {
            applicationPreferencesAccessor = preferences.GetApplicationPreferenceAccessor();
            FileList = new List<string>();
        }

        public event EventHandler<GenerateLogsCompletedEventArgs> GenerateLogsCompleted;

        public string ZipFileName { get; private set; }

        public List<string> FileList { get; private set; }

        public Exception Error { get; private set; }

        public void GenerateLogs(int interval, ISystemHelper systemHelper)
        {
            systemHelper.QueueUserWorkItem(state =>
            {
                // Overlapping runs are serialized here, so a second queued run waits until the
                // first has filled the properties and raised its event.
                lock (applicationPreferencesAccessor)
                {
                    var environmentInfo = new EnvironmentInfo();
                    try
                    {
                        Error = null;
                        ZipFileName = environmentInfo.CreateZipFile(EnvironmentInfo.AppName.APPLICATION, EnvironmentInfo.TimeSelection.BY_HOURS, interval);
                        var zipFileGatheredFiles = environmentInfo.GetZipFileList(ZipFileName);
                        FileList.Clear();
                        foreach (var item in zipFileGatheredFiles)
                        {
                            // Items come back untyped; the 'as' cast stores null for any item that
                            // is not a string.
                            FileList.Add(item as string);
                        }
                    }
                    catch (Exception exception)
                    {
                        // On failure the path is empty rather than null and the list is empty, so
                        // readers of the properties get no stale data from an earlier run.
                        ZipFileName = string.Empty;
                        FileList.Clear();
                        Error = exception;
                    }

                    // The args share the model's own FileList instance, so a later run that clears
                    // or refills it also changes the list an earlier handler was given.
                    OnGenerateLogsCompleted(new GenerateLogsCompletedEventArgs { ZipFileName = ZipFileName, FileList = FileList, Error = Error });
                }
            });
        }

        private void OnGenerateLogsCompleted(GenerateLogsCompletedEventArgs e)
        {
            var handler = GenerateLogsCompleted;
            if (handler != null)
            {
                handler(this, e);
            }
        }
    }
}
