// Stand-in for 32feet.NET 3.x (not served): only the members that WinBluetooth calls. Discovery
// finds the crimp tool stand-in of CrimpTool.cs by its Bluetooth name, and a connection to it is
// a loopback TCP link, so that GetStream() is a real NetworkStream.
using System;
using System.Net;
using System.Net.Sockets;
using Devices;
using InTheHand.Net;

namespace InTheHand.Net
{
    public class BluetoothAddress
    {
        readonly long value;

        public BluetoothAddress(long value)
        {
            this.value = value;
        }

        public override bool Equals(object obj)
        {
            BluetoothAddress other = obj as BluetoothAddress;
            return other != null && other.value == value;
        }

        public override int GetHashCode()
        {
            return value.GetHashCode();
        }

        public override string ToString()
        {
            return value.ToString("X12");
        }
    }
}

namespace InTheHand.Net.Bluetooth
{
    /// <summary>This machine's radio: always there.</summary>
    public static class BluetoothRadio
    {
        public static bool IsSupported
        {
            get { return true; }
        }
    }

    public static class BluetoothService
    {
        /// <summary>The Serial Port Profile's service class UUID.</summary>
        public static readonly Guid SerialPort = new Guid("00001101-0000-1000-8000-00805F9B34FB");
    }

    /// <summary>Pairing is not modelled: every device is paired on connection, and removing one always succeeds.</summary>
    public static class BluetoothSecurity
    {
        public static bool RemoveDevice(BluetoothAddress device)
        {
            return true;
        }
    }
}

namespace InTheHand.Net.Sockets
{
    public class BluetoothDeviceInfo
    {
        internal BluetoothDeviceInfo(BluetoothAddress address, string name)
        {
            DeviceAddress = address;
            DeviceName = name;
        }

        public BluetoothAddress DeviceAddress { get; private set; }
        public string DeviceName { get; private set; }
    }

    public class BluetoothClient : IDisposable
    {
        /// <summary>The stand-in's one address; the name tells it apart.</summary>
        static readonly BluetoothAddress StandInAddress = new BluetoothAddress(0x0012F3000001);

        readonly TcpClient link = new TcpClient();

        public bool Connected
        {
            get { return link.Connected; }
        }

        /// <summary>The devices in range, at most maxDevices: the stand-in while it is plugged with a Bluetooth name.</summary>
        public BluetoothDeviceInfo[] DiscoverDevices(int maxDevices)
        {
            if (CrimpTool.Plugged && CrimpTool.BluetoothName != null && maxDevices > 0)
            {
                return new[] { new BluetoothDeviceInfo(StandInAddress, CrimpTool.BluetoothName) };
            }
            return new BluetoothDeviceInfo[0];
        }

        public void SetPin(string pin)
        {
        }

        public void Connect(BluetoothAddress address, Guid service)
        {
            if (!CrimpTool.Plugged || !StandInAddress.Equals(address) || service != Bluetooth.BluetoothService.SerialPort)
            {
                throw new SocketException((int)SocketError.HostUnreachable);
            }
            link.NoDelay = true;
            link.Connect(IPAddress.Loopback, CrimpTool.BluetoothPort);
        }

        public NetworkStream GetStream()
        {
            return link.GetStream();
        }

        public void Close()
        {
            link.Close();
        }

        public void Dispose()
        {
            link.Close();
        }
    }
}
