// Stand-in for the host program's preferences interfaces, which cannot be had, with the one
// implementation that the example and the tests hand to the dialog.
namespace Nokia.CareSuite.Preferences
{
    public interface IPreferences
    {
        IPreferencesAccessor GetApplicationPreferenceAccessor();
    }

    public interface IPreferencesAccessor
    {
    }

    public sealed class HostPreferences : IPreferences, IPreferencesAccessor
    {
        public IPreferencesAccessor GetApplicationPreferenceAccessor()
        {
            return this;
        }
    }
}
