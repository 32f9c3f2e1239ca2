// Stand-in for MadWizard.WinUSBNet (not served): only the members that LannoLix.WinUSB calls.
// Every device it finds is the crimp tool stand-in of CrimpTool.cs, whatever the interface GUID.
// The host writes 0x24, length, payload, 0xCA; each answer packet is 64 bytes (CrimpTool.Frame).
using System;
using System.Collections.Concurrent;
using System.Threading;
using System.Windows.Forms;
using Devices;

namespace MadWizard.WinUSBNet
{
    public class USBException : Exception
    {
        public USBException(string message) : base(message)
        {
        }
    }

    public class USBDeviceInfo
    {
        public int VID { get; internal set; }
        public int PID { get; internal set; }
        public string DevicePath { get; internal set; }
    }

    public class USBDeviceDescriptor
    {
        public string Product { get; internal set; }
    }

    public class USBDevice : IDisposable
    {
        readonly BlockingCollection<byte[]> inPackets = new BlockingCollection<byte[]>();
        readonly int generation;
        bool disposed;

        static string PathOf(int vid, int pid)
        {
            return string.Format("usb#vid_{0:x4}&pid_{1:x4}", vid, pid);
        }

        public static USBDeviceInfo[] GetDevices(string guid)
        {
            if (!CrimpTool.Plugged)
            {
                return new USBDeviceInfo[0];
            }
            return new[] { new USBDeviceInfo { VID = CrimpTool.Vid, PID = CrimpTool.Pid, DevicePath = PathOf(CrimpTool.Vid, CrimpTool.Pid) } };
        }

        public USBDevice(string devicePath)
        {
            if (!CrimpTool.Plugged || devicePath != PathOf(CrimpTool.Vid, CrimpTool.Pid))
            {
                throw new USBException("Device not found: " + devicePath);
            }
            generation = CrimpTool.Generation;
            Descriptor = new USBDeviceDescriptor { Product = CrimpTool.Product };
            Interfaces = new[] { new USBInterface(new USBPipe(this), new USBPipe(this)) };
        }

        public USBDeviceDescriptor Descriptor { get; private set; }
        public USBInterface[] Interfaces { get; private set; }

        internal bool Alive
        {
            get { return !disposed && CrimpTool.Plugged && generation == CrimpTool.Generation; }
        }

        internal void Write(byte[] buffer, int offset, int length)
        {
            if (!Alive)
            {
                throw new USBException("Device is not connected.");
            }
            byte[] request = CrimpTool.Unframe(buffer, offset, length);
            if (request != null)
            {
                foreach (byte[] reply in CrimpTool.Answer(request))
                {
                    inPackets.Add(CrimpTool.Frame(reply));
                }
            }
        }

        internal int Read(byte[] buffer, int offset, int length, int timeout)
        {
            byte[] packet = CrimpTool.Take(inPackets, timeout > 0 ? timeout : Timeout.Infinite, () => Alive);
            if (packet == null)
            {
                throw new USBException(Alive ? "Pipe transfer timed out." : "Device is not connected.");
            }
            int count = Math.Min(length, packet.Length);
            Array.Copy(packet, 0, buffer, offset, count);
            return count;
        }

        /// <summary>
        /// Dispose here only sets the flag that Alive reads, whereas WinUSBNet's Dispose also
        /// closes the device handle.
        /// </summary>
        public void Dispose()
        {
            disposed = true;
        }
    }

    public class USBInterface
    {
        internal USBInterface(USBPipe inPipe, USBPipe outPipe)
        {
            InPipe = inPipe;
            OutPipe = outPipe;
        }

        public USBPipe InPipe { get; private set; }
        public USBPipe OutPipe { get; private set; }
    }

    public class USBPipePolicy
    {
        /// <summary>Milliseconds; 0 waits without end.</summary>
        public int PipeTransferTimeout { get; set; }
    }

    public class USBPipe
    {
        readonly USBDevice device;

        internal USBPipe(USBDevice device)
        {
            this.device = device;
            Policy = new USBPipePolicy();
        }

        public USBPipePolicy Policy { get; private set; }

        /// <summary>Nothing is held on the host side, so nothing that waits in the device is dropped.</summary>
        public void Flush()
        {
        }

        public int Read(byte[] buffer, int offset, int length)
        {
            return device.Read(buffer, offset, length, Policy.PipeTransferTimeout);
        }

        /// <summary>
        /// In this stub, writes ignore Policy.PipeTransferTimeout and never time out, and only Read
        /// uses it; in WinUSBNet the pipe's transfer timeout applies to writes as well.
        /// </summary>
        public void Write(byte[] buffer, int offset, int length)
        {
            device.Write(buffer, offset, length);
        }
    }

    public class USBEvent : EventArgs
    {
    }

    public delegate void USBEventHandler(object sender, USBEvent e);

    /// <summary>Raises Arrival and Removal when the crimp tool stand-in is plugged or unplugged, until it or its control is disposed.</summary>
    public class USBNotifier : IDisposable
    {
        public event USBEventHandler Arrival;
        public event USBEventHandler Removal;

        public USBNotifier(Control control, string guid)
        {
            CrimpTool.PlugChanged += OnPlugChanged;
            control.Disposed += (sender, e) => Dispose();
        }

        public void Dispose()
        {
            CrimpTool.PlugChanged -= OnPlugChanged;
        }

        void OnPlugChanged(bool arrival)
        {
            USBEventHandler handler = arrival ? Arrival : Removal;
            if (handler != null)
            {
                handler(this, new USBEvent());
            }
        }
    }
}
