// Stand-in for LibUsbDotNet (not served): only the members that DA_USB.USB calls. The device it
// opens is the crimp tool stand-in of CrimpTool.cs. The host writes the payload raw; each answer
// packet is payload length, frame id, payload.
using System;
using System.Collections.Concurrent;
using System.Threading;
using Devices;
using LibUsbDotNet.Descriptors;
using LibUsbDotNet.DeviceNotify;
using LibUsbDotNet.Main;

namespace LibUsbDotNet
{
    public enum ErrorCode
    {
        None = 0,
        IoTimedOut,
        DeviceNotFound
    }

    public interface IUsbDevice
    {
        bool SetConfiguration(byte config);
        bool ClaimInterface(int interfaceID);
        bool ReleaseInterface(int interfaceID);
    }

    public class UsbDevice
    {
        readonly BlockingCollection<byte[]> inPackets = new BlockingCollection<byte[]>();
        readonly int generation;
        bool closed;

        UsbDevice()
        {
            generation = CrimpTool.Generation;
            Info = new UsbDeviceInfo { ProductString = CrimpTool.Product };
        }

        /// <summary>Null when no plugged device has the finder's VID and PID.</summary>
        public static UsbDevice OpenUsbDevice(UsbDeviceFinder finder)
        {
            if (CrimpTool.Plugged && CrimpTool.Vid == finder.Vid && CrimpTool.Pid == finder.Pid)
            {
                return new UsbDevice();
            }
            return null;
        }

        /// <summary>Releases the library; the stand-in holds nothing beyond the open devices.</summary>
        public static void Exit()
        {
        }

        public UsbDeviceInfo Info { get; private set; }

        public bool IsOpen
        {
            get { return !closed && CrimpTool.Plugged && generation == CrimpTool.Generation; }
        }

        /// <summary>
        /// Close here only sets the flag that IsOpen reads, whereas LibUsbDotNet's Close also
        /// releases the device handle.
        /// </summary>
        public void Close()
        {
            closed = true;
        }

        /// <summary>
        /// The endpoint argument is ignored in this stub, and every reader of one device takes from
        /// the same packet queue; LibUsbDotNet opens the endpoint it is given.
        /// </summary>
        public UsbEndpointReader OpenEndpointReader(ReadEndpointID endpoint)
        {
            return new UsbEndpointReader(this);
        }

        public UsbEndpointWriter OpenEndpointWriter(WriteEndpointID endpoint)
        {
            return new UsbEndpointWriter(this);
        }

        internal ErrorCode Write(byte[] request)
        {
            if (!IsOpen)
            {
                return ErrorCode.DeviceNotFound;
            }
            foreach (byte[] reply in CrimpTool.Answer(request))
            {
                byte[] packet = new byte[reply.Length + 1];
                packet[0] = (byte)(reply.Length - 1);
                Array.Copy(reply, 0, packet, 1, reply.Length);
                inPackets.Add(packet);
            }
            return ErrorCode.None;
        }

        /// <summary>Waits up to timeout ms for the next packet; null when none came.</summary>
        internal byte[] Take(int timeout)
        {
            return CrimpTool.Take(inPackets, timeout, () => IsOpen);
        }
    }

    public class EndpointDataEventArgs : EventArgs
    {
        internal EndpointDataEventArgs(byte[] buffer, int count)
        {
            Buffer = buffer;
            Count = count;
        }

        public byte[] Buffer { get; private set; }
        public int Count { get; private set; }
    }

    public class UsbEndpointWriter
    {
        readonly UsbDevice device;

        internal UsbEndpointWriter(UsbDevice device)
        {
            this.device = device;
        }

        /// <summary>
        /// The timeout is ignored in this stub: the request is answered at once and its replies are
        /// queued. LibUsbDotNet's Write waits up to timeout ms for the transfer.
        /// </summary>
        public ErrorCode Write(byte[] buffer, int timeout, out int transferLength)
        {
            ErrorCode ec = device.Write(buffer);
            transferLength = ec == ErrorCode.None ? buffer.Length : 0;
            return ec;
        }
    }

    /// <summary>
    /// Reads packets on request, or, while DataReceivedEnabled, on a thread of its own that raises
    /// DataReceived for each packet.
    /// </summary>
    public class UsbEndpointReader
    {
        readonly UsbDevice device;
        Thread eventThread;
        volatile bool dataReceivedEnabled;

        internal UsbEndpointReader(UsbDevice device)
        {
            this.device = device;
        }

        public event EventHandler<EndpointDataEventArgs> DataReceived;

        public int ReadBufferSize { get; set; }
        public ThreadPriority ReadThreadPriority { get; set; }

        public bool DataReceivedEnabled
        {
            get { return dataReceivedEnabled; }
            set
            {
                dataReceivedEnabled = value;
                if (value && eventThread == null)
                {
                    eventThread = new Thread(RaiseDataReceived) { IsBackground = true, Priority = ReadThreadPriority };
                    eventThread.Start();
                }
                else if (!value && eventThread != null)
                {
                    eventThread.Join();
                    eventThread = null;
                }
            }
        }

        void RaiseDataReceived()
        {
            while (dataReceivedEnabled)
            {
                byte[] packet = device.Take(50);
                EventHandler<EndpointDataEventArgs> handler = DataReceived;
                if (packet != null && handler != null)
                {
                    handler(this, new EndpointDataEventArgs(packet, packet.Length));
                }
            }
        }

        /// <summary>Host-side buffers only; nothing that waits in the device is dropped.</summary>
        public void Flush()
        {
        }

        public void ReadFlush()
        {
        }

        /// <summary>No transfer is ever left pending, so there is nothing to cancel.</summary>
        public void Abort()
        {
        }

        public ErrorCode Read(byte[] buffer, int offset, int count, int timeout, out int transferLength)
        {
            transferLength = 0;
            if (!device.IsOpen)
            {
                return ErrorCode.DeviceNotFound;
            }
            byte[] packet = device.Take(timeout);
            if (packet == null)
            {
                return ErrorCode.IoTimedOut;
            }
            transferLength = Math.Min(count, packet.Length);
            Array.Copy(packet, 0, buffer, offset, transferLength);
            return ErrorCode.None;
        }
    }
}

namespace LibUsbDotNet.Descriptors
{
    public class UsbDeviceInfo
    {
        public string ProductString { get; internal set; }
    }
}

namespace LibUsbDotNet.Main
{
    public class UsbDeviceFinder
    {
        public UsbDeviceFinder(int vid, int pid)
        {
            Vid = vid;
            Pid = pid;
        }

        public int Vid { get; private set; }
        public int Pid { get; private set; }
    }

    public enum ReadEndpointID
    {
        Ep01 = 0x81
    }

    public enum WriteEndpointID
    {
        Ep01 = 0x01
    }
}

namespace LibUsbDotNet.DeviceNotify
{
    public enum EventType
    {
        DeviceArrival,
        DeviceRemoveComplete
    }

    public class UsbDeviceNotifyInfo
    {
        public int IdVendor { get; internal set; }
        public int IdProduct { get; internal set; }
    }

    public class DeviceNotifyEventArgs : EventArgs
    {
        public UsbDeviceNotifyInfo Device { get; internal set; }
        public EventType EventType { get; internal set; }
    }

    public interface IDeviceNotifier
    {
        event EventHandler<DeviceNotifyEventArgs> OnDeviceNotify;
        bool Enabled { get; set; }
    }

    public static class DeviceNotifier
    {
        public static IDeviceNotifier OpenDeviceNotifier()
        {
            return new StandInNotifier();
        }

        /// <summary>Reports the crimp tool stand-in's arrival and removal while Enabled.</summary>
        class StandInNotifier : IDeviceNotifier
        {
            public StandInNotifier()
            {
                CrimpTool.PlugChanged += OnPlugChanged;
            }

            public event EventHandler<DeviceNotifyEventArgs> OnDeviceNotify;

            public bool Enabled { get; set; }

            void OnPlugChanged(bool arrival)
            {
                EventHandler<DeviceNotifyEventArgs> handler = OnDeviceNotify;
                if (Enabled && handler != null)
                {
                    handler(this, new DeviceNotifyEventArgs
                    {
                        Device = new UsbDeviceNotifyInfo { IdVendor = CrimpTool.Vid, IdProduct = CrimpTool.Pid },
                        EventType = arrival ? EventType.DeviceArrival : EventType.DeviceRemoveComplete
                    });
                }
            }
        }
    }
}
