// Stand-in for the log-collection library's EnvironmentInfo, which cannot be had: it packs, lists
// and deletes the real files of the log folder that the TROUBLESHOOTING_LOG_FOLDER environment
// variable names.
using System;
using System.Collections;
using System.IO;
using System.IO.Compression;

namespace EnviraCL
{
    public class EnvironmentInfo
    {
        public enum AppName
        {
            APPLICATION
        }

        public enum TimeSelection
        {
            BY_HOURS
        }

        public string CreateZipFile(AppName appName, TimeSelection timeSelection, int interval)
        {
            DateTime since = DateTime.Now.AddHours(-interval);
            string[] logFiles = Array.FindAll(GetLogFiles(appName), file => File.GetLastWriteTime(file) >= since);
            string zipFileName = Path.Combine(Path.GetTempPath(), "logs_" + DateTime.Now.ToString("yyyyMMdd_HHmmss_fff") + ".zip");
            using (ZipArchive zipArchive = ZipFile.Open(zipFileName, ZipArchiveMode.Create))
            {
                foreach (string logFile in logFiles)
                {
                    zipArchive.CreateEntryFromFile(logFile, Path.GetFileName(logFile));
                }
            }

            return zipFileName;
        }

        public ArrayList GetZipFileList(string zipFileName)
        {
            ArrayList names = new ArrayList();
            using (ZipArchive zipArchive = ZipFile.OpenRead(zipFileName))
            {
                foreach (ZipArchiveEntry entry in zipArchive.Entries)
                {
                    names.Add(entry.FullName);
                }
            }

            return names;
        }

        public ArrayList DeleteLogFiles(AppName appName)
        {
            ArrayList deletedFiles = new ArrayList();
            foreach (string logFile in GetLogFiles(appName))
            {
                File.Delete(logFile);
                deletedFiles.Add(Path.GetFileName(logFile));
            }

            return deletedFiles;
        }

        private static string[] GetLogFiles(AppName appName)
        {
            return Directory.GetFiles(Environment.GetEnvironmentVariable("TROUBLESHOOTING_LOG_FOLDER"));
        }
    }
}
