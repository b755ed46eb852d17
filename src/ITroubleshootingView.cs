/*
 * View contract the presenter drives; the presenter calls some of these from worker threads, so
 * the shown implementation marshals to the UI thread.
 */
namespace Nokia.CareSuite.PlugIns.Troubleshooting
{
    internal interface ITroubleshootingView
    {
        void SetBusyState(bool busyState, bool includeCopyToClipBoard);

        void SetLocation(string location);

        void SetFileList(string fileList);

        void ShowLocation(string location);

        void CopyToClipboard(string text);

        void Close();
    }
}
