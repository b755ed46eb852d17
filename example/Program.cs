using Nokia.CareSuite.PlugIns.Troubleshooting;
using Nokia.CareSuite.Preferences;
using System;

// Does the host program's part: creates the dialog, hands it the preferences and shows it.
internal static class Program
{
    [STAThread]
    private static void Main()
    {
        using (TroubleshootingView view = new TroubleshootingView())
        {
            view.Initialize(new HostPreferences());
            view.ShowDialog();
        }
    }
}
