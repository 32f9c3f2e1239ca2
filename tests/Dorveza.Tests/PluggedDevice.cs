using System;
using System.Threading;
using Devices;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Dorveza.Tests
{
    /// <summary>Each test starts with the crimp tool stand-in unplugged and empty, and leaves it unplugged.</summary>
    public abstract class PluggedDevice : IDisposable
    {
        public const string Guid = "{0D6F7C29-6E7A-4B3B-9F1C-2E64A1B5C3D8}";
        public const int Vid = 0x1209;
        public const int Pid = 0xC71D;
        public const byte WRITE = 1, READ = 2, DELETE = 3;

        protected PluggedDevice()
        {
            CrimpTool.Unplug();
            CrimpTool.Clear();
        }

        public void Dispose()
        {
            CrimpTool.Unplug();
        }

        protected static void WaitFor(Func<bool> condition)
        {
            DateTime end = DateTime.Now.AddSeconds(10);
            while (!condition())
            {
                Assert.True(DateTime.Now < end, "timed out");
                Thread.Sleep(10);
            }
        }
    }
}
