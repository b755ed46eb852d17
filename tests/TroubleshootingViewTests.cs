/*
 * xUnit tests that drive TroubleshootingView only through its named controls, with the stub
 * EnvironmentInfo working on a real temporary folder. xUnit builds a new instance for each test,
 * so each test gets its own folder and its own shown dialog from the constructor, and Dispose
 * removes both. A test writes log files with chosen ages, clicks a control, pumps the message loop
 * until a condition holds, and then checks the text boxes, the zip, the clipboard or the folder.
 */
using Nokia.CareSuite.PlugIns.Troubleshooting;
using Nokia.CareSuite.PlugIns.Troubleshooting.Properties;
using Nokia.CareSuite.Preferences;
using System;
using System.Diagnostics;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using Xunit;

namespace Tests
{
    // One class, so that the tests, which set the log folder variable and PATH, never run in parallel.
    public sealed class TroubleshootingViewTests : IDisposable
    {
        /// <summary>
        /// A random name per instance keeps files left by one test out of the next one.
        /// </summary>
        private readonly string logFolder = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
        private readonly TroubleshootingView view = new TroubleshootingView();

        public TroubleshootingViewTests()
        {
            Directory.CreateDirectory(logFolder);
            // The stub reads this variable on every call, so a test can point it elsewhere halfway
            // through, as the error tests do.
            Environment.SetEnvironmentVariable("TROUBLESHOOTING_LOG_FOLDER", logFolder);
            view.Initialize(new HostPreferences());
            view.Show();
            Application.DoEvents();
        }

        public void Dispose()
        {
            view.Dispose();
            // The recursive delete also removes the bin subfolder and its recording script.
            Directory.Delete(logFolder, true);
        }

        [Fact]
        public void OpenShowsEmptyLocationAndDisabledOpenLocation()
        {
            Assert.Equal(string.Empty, Find("locationTextBox").Text);
            Assert.False(Find("openLocationButton").Enabled);
        }

        [Fact]
        public void GeneratePacksOnlyTheFilesOfThePeriod()
        {
            // From the expected result, a.log at 0 hours and b.log at 1 hour fall inside the
            // view's period and old.log at 72 hours falls outside it.
            WriteLogFile("a.log", 0);
            WriteLogFile("b.log", 1);
            WriteLogFile("old.log", 72);

            Generate();

            // The location box holds the path of the zip that CreateZipFile wrote to the temp
            // folder.
            using (ZipArchive zipArchive = ZipFile.OpenRead(Find("locationTextBox").Text))
            {
                Assert.Equal(new[] { "a.log", "b.log" }, zipArchive.Entries.Select(entry => entry.FullName).OrderBy(name => name));
            }

            // The names are sorted before comparing, because Directory.GetFiles gives no fixed
            // order.
            Assert.Equal(new[] { "a.log", "b.log" }, Find("filesTextBox").Text.Split('\n').OrderBy(name => name));
        }

        [Fact]
        public void GenerateShowsTheErrorThenSucceedsOnTheNextRun()
        {
            WriteLogFile("a.log", 0);
            // Directory.GetFiles throws DirectoryNotFoundException for this folder, so the run
            // fails and the location is left empty.
            Environment.SetEnvironmentVariable("TROUBLESHOOTING_LOG_FOLDER", Path.Combine(logFolder, "missing"));
            Generate();
            Assert.Contains(typeof(DirectoryNotFoundException).FullName, Find("filesTextBox").Text);
            Assert.Equal(string.Empty, Find("locationTextBox").Text);

            Environment.SetEnvironmentVariable("TROUBLESHOOTING_LOG_FOLDER", logFolder);
            Generate();
            Assert.True(File.Exists(Find("locationTextBox").Text));
        }

        [Fact]
        public void OpenLocationAsksTheFileManagerToSelectTheZip()
        {
            // The recording file manager stands in a subfolder, which Generate does not pack.
            string bin = Directory.CreateDirectory(Path.Combine(logFolder, "bin")).FullName;
            string selection = Path.Combine(bin, "selection");
            // A shell script named explorer.exe writes the arguments it gets into the selection
            // file.
            File.WriteAllText(Path.Combine(bin, "explorer.exe"), "#!/bin/sh\necho \"$*\" > " + selection + "\n");
            Process.Start("chmod", "+x " + Path.Combine(bin, "explorer.exe")).WaitForExit();
            WriteLogFile("a.log", 0);
            string path = Environment.GetEnvironmentVariable("PATH");
            // Putting bin first on PATH makes the process start find the script before anything
            // else with that name.
            Environment.SetEnvironmentVariable("PATH", bin + Path.PathSeparator + path);
            try
            {
                Generate();
                // The wait needs a non-empty file, because the redirect creates the file before
                // echo writes to it.
                Click("openLocationButton", () => File.Exists(selection) && new FileInfo(selection).Length > 0);
                // TrimEnd removes the newline that echo adds after the arguments.
                Assert.Equal("/select, " + Find("locationTextBox").Text, File.ReadAllText(selection).TrimEnd('\n'));
            }
            finally
            {
                // PATH is process-wide, so it is restored even when the test fails.
                Environment.SetEnvironmentVariable("PATH", path);
            }
        }

        [Fact]
        public void CopyListPutsTheFileNamesOnTheClipboard()
        {
            // A generation that gathers no files fills the location alone, and its empty list empties the clipboard.
            Clipboard.SetText("earlier");
            // Generate's condition cannot be used here, because the file box may stay empty when
            // nothing is gathered.
            Click("generateButton", () => Find("locationTextBox").Text.Length > 0);
            CopyList();
            Assert.Equal(string.Empty, Clipboard.GetText());

            WriteLogFile("a.log", 0);
            WriteLogFile("b.log", 0);
            Generate();
            CopyList();
            Assert.Equal(new[] { "a.log", "b.log" }, Clipboard.GetText().Split('\n').OrderBy(name => name));
        }

        [Fact]
        public void DeleteListsTheDeletedFilesThenTheNoneDeletedText()
        {
            WriteLogFile("a.log", 0);
            WriteLogFile("old.log", 72);

            // Waiting for Enabled as well lets the test go on only once the button takes clicks
            // again.
            Click("btnDeleteLogFiles", () => Find("filesTextBox").Text.Length > 0 && Find("btnDeleteLogFiles").Enabled);
            string[] lines = Find("filesTextBox").Text.Split('\n');
            // Split drops the line break after the heading, so it is added back to compare with
            // the resource.
            Assert.Equal(Resources.DeletedFilesText, lines[0] + "\n");
            // Both files go whatever their age, because deletion takes no period; the empty entry
            // comes from an extra line break in the text.
            Assert.Equal(new[] { "", "a.log", "old.log" }, lines.Skip(1).OrderBy(name => name));
            Assert.Empty(Directory.GetFiles(logFolder));

            // With the folder already empty, the box shows exactly the none-deleted text.
            Click("btnDeleteLogFiles", () => Find("filesTextBox").Text == Resources.NoFilesDeletedText && Find("btnDeleteLogFiles").Enabled);

            // A deletion that fails shows the error, and the dialog takes clicks again.
            Environment.SetEnvironmentVariable("TROUBLESHOOTING_LOG_FOLDER", Path.Combine(logFolder, "missing"));
            Click("btnDeleteLogFiles", () => Find("filesTextBox").Text.Contains(typeof(DirectoryNotFoundException).FullName) && Find("btnDeleteLogFiles").Enabled);
        }

        [Fact]
        public void CloseButtonClosesTheDialog()
        {
            // The dialog was opened with Show, so closing it disposes it, and IsDisposed marks the
            // click as done.
            Click("closeButton", () => view.IsDisposed);
        }

        // Mono's LinkLabel does nothing on PerformClick, so the click's event is raised as a mouse click raises it.
        private void CopyList()
        {
            LinkLabel copyToClipboardLinkLabel = (LinkLabel)Find("copyToClipboardLinkLabel");
            // The first link is passed so the event arguments match those of a real click on the
            // label.
            typeof(LinkLabel).GetMethod("OnLinkClicked", BindingFlags.NonPublic | BindingFlags.Instance)
                .Invoke(copyToClipboardLinkLabel, new object[] { new LinkLabelLinkClickedEventArgs(copyToClipboardLinkLabel.Links[0]) });
        }

        private Control Find(string name)
        {
            // Single fails when no control or more than one control has the name, so a renamed
            // control makes the test fail at once.
            return view.Controls.Find(name, true).Single();
        }

        private void WriteLogFile(string name, int hoursAgo)
        {
            string logFile = Path.Combine(logFolder, name);
            File.WriteAllText(logFile, name);
            // Only the write time counts for the stub's age filter; the file's content is just its
            // name.
            File.SetLastWriteTime(logFile, DateTime.Now.AddHours(-hoursAgo));
        }

        // The click empties the file box, and the worker's result, the file names or the error, fills it last.
        private void Generate()
        {
            Click("generateButton", () => Find("filesTextBox").Text.Length > 0);
        }

        // Clicks, then pumps the message loop until done holds, so that the worker's calls back to the
        // view are served; fails when it never holds.
        private void Click(string name, Func<bool> done)
        {
            ((Button)Find(name)).PerformClick();
            Stopwatch stopwatch = Stopwatch.StartNew();
            // The 20-second limit keeps a worker that hangs from blocking the run forever.
            while (!done() && stopwatch.Elapsed < TimeSpan.FromSeconds(20))
            {
                Application.DoEvents();
                Thread.Sleep(10);
            }

            // done is checked again after the loop, so a timeout fails with the control's name.
            Assert.True(done(), name + " did not finish");
        }
    }
}
