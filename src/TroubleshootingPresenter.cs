/*
 * Mediates between the view and the model. Button handlers put the view in a busy state, start
 * background work, and fill the location and file-list boxes with the results or with exception
 * text. Log generation goes through the model and its completion event. Log deletion bypasses the
 * model and calls EnvironmentInfo directly through the given helper. The presenter calls view
 * methods from worker threads, so those methods must marshal to the UI thread themselves.
 */
using EnviraCL;
using Nokia.CareSuite.PlugIns.Troubleshooting.Properties;
using System;
using System.Collections;
using System.Text;
using NetEnvironment = System.Environment;

namespace Nokia.CareSuite.PlugIns.Troubleshooting
{
    internal sealed class TroubleshootingPresenter
    {
        private readonly ITroubleshootingView view;
        private readonly ITroubleshootingModel model;

        public TroubleshootingPresenter(ITroubleshootingView view, ITroubleshootingModel model)
        {
            this.view = view;
            this.model = model;
        }

        public void DeleteLogFiles(ISystemHelper systemHelper)
        {
            systemHelper.QueueUserWorkItem(o =>
            {
                // Runs on the worker thread; passing false leaves the clipboard link's enabled
                // state unchanged, since deletion does not touch the model's file list.
                view.SetBusyState(true, false);
                view.SetFileList(string.Empty);
                try
                {
                    EnvironmentInfo environmentInfo = new EnvironmentInfo();
                    ArrayList deletedFiles = environmentInfo.DeleteLogFiles(EnvironmentInfo.AppName.APPLICATION);
                    view.SetFileList(GetDeletedFiles(deletedFiles));
                }
                catch (Exception exception)
                {
                    // On failure the full exception text is shown in the file list, as after a
                    // failed generation.
                    view.SetFileList(exception.ToString());
                }

                view.SetBusyState(false, false);
            });
        }

        public void OnViewLoaded()
        {
            view.SetLocation(string.Empty);
        }

        public void OnCloseButtonClicked()
        {
            view.Close();
        }

        public void OnGenerateButtonClick(int interval)
        {
            view.SetBusyState(true, true);
            view.SetLocation(string.Empty);
            view.SetFileList(string.Empty);

            // Subscribed on each click and removed again in HandleGenerateLogsCompleted, so each
            // run's completion is handled exactly once.
            model.GenerateLogsCompleted += HandleGenerateLogsCompleted;
            model.GenerateLogs(interval, new SystemHelper());
        }

        public void OnOpenLocationButtonClick()
        {
            view.ShowLocation(model.ZipFileName);
        }

        public void OnCopyFileListClick()
        {
            // Joins the model's last list with one name per line; the list is empty before any run
            // and after a failed one.
            view.CopyToClipboard(string.Join(NetEnvironment.NewLine, model.FileList.ToArray()));
        }

        private static string GetDeletedFiles(ICollection deletedFiles)
        {
            // Example: an empty collection yields only the no-files header, while two paths yield
            // the deleted-files header followed by both paths, each ending in a newline.
            string listHeader = deletedFiles.Count < 1 ? Resources.NoFilesDeletedText : Resources.DeletedFilesText;
            StringBuilder resultBuilder = new StringBuilder(listHeader);
            foreach (var deletedFile in deletedFiles)
            {
                resultBuilder.AppendLine(deletedFile.ToString());
            }

            return resultBuilder.ToString();
        }

        private void HandleGenerateLogsCompleted(object sender, GenerateLogsCompletedEventArgs e)
        {
            // Runs on the model's worker thread, inside the model's lock.
            model.GenerateLogsCompleted -= HandleGenerateLogsCompleted;

            // Passing true re-enables the clipboard link even after a failure, when the model's
            // list is empty.
            view.SetBusyState(false, true);

            if (e.Error == null)
            {
                view.SetLocation(e.ZipFileName);
                view.SetFileList(string.Join(NetEnvironment.NewLine, e.FileList.ToArray()));
            }
            else
            {
                // The location box keeps the empty value set at the click, and the full exception
                // text replaces the file list.
                view.SetFileList(e.Error.ToString());
            }
        }
    }
}
