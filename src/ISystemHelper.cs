/*
 * Puts work on the .NET thread pool behind an interface, so the model and presenter receive their
 * background runner as a parameter.
 */
using System.Threading;

namespace Nokia.CareSuite.PlugIns.Troubleshooting
{
    internal interface ISystemHelper
    {
        void QueueUserWorkItem(WaitCallback waitCallback);
    }

    internal sealed class SystemHelper : ISystemHelper
    {
        public void QueueUserWorkItem(WaitCallback waitCallback)
        {
            ThreadPool.QueueUserWorkItem(waitCallback);
        }
    }
}
