using System;
using System.Threading;
using System.Windows.Forms;
using AlriRen;
using Devices;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Dorveza.Tests
{
    /// <summary>Each test starts with the crimp tool stand-in unplugged and empty, and leaves it unplugged.</summary>
    public abstract class PluggedDevice : IDisposable
    {
        public const string Guid = Job.USB_GUID;
        public const int Vid = Job.USB_VID;
        public const int Pid = Job.USB_PID;
        public const byte WRITE = 1, READ = 2, DELETE = 3;

        protected PluggedDevice()
        {
            // Like the page's UI thread, so that the Bluetooth worker reports back to this thread.
            SynchronizationContext.SetSynchronizationContext(new WindowsFormsSynchronizationContext());
            CrimpTool.Unplug();
            CrimpTool.Clear();
        }

        public void Dispose()
        {
            CrimpTool.Unplug();
        }

        /// <summary>Waits as a UI thread does, pumping messages.</summary>
        protected static void WaitFor(Func<bool> condition)
        {
            DateTime end = DateTime.Now.AddSeconds(10);
            while (!condition())
            {
                Assert.True(DateTime.Now < end, "timed out");
                Application.DoEvents();
                Thread.Sleep(10);
            }
        }
    }
}
