// Stand-in for the crimp tool itself (a device, not rebuilt). It keeps a text register per
// command and a set of recorded crimp files, and answers each request from what it holds, as
// shared/DESIGN.md ("Device protocol") says. The WinUSBNet, LibUsbDotNet and 32feet.NET
// stand-ins of this folder all reach this one device; tests and examples plug it, fill its
// files and read and set its registers through the members below.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;

namespace Devices
{
    public static class CrimpTool
    {
        public const string Product = "Crimp tool stand-in";

        // Operation codes of a request, in the order of AlriRen.EnumStat.
        const byte WRITE = 1, READ = 2, DELETE = 3;
        const int MaxReplyData = 61;

        static readonly object sync = new object();
        static readonly Dictionary<byte, string> registers = new Dictionary<byte, string>();
        static readonly List<Tuple<string, DateTime, string>> files = new List<Tuple<string, DateTime, string>>();
        static readonly List<TcpClient> btLinks = new List<TcpClient>();
        static TcpListener btListener;

        public static bool Plugged { get; private set; }
        public static int Vid { get; private set; }
        public static int Pid { get; private set; }
        public static string BluetoothName { get; private set; }
        internal static int BluetoothPort { get; private set; }
        internal static int Generation { get; private set; }

        /// <summary>Raised with true on arrival and false on removal.</summary>
        internal static event Action<bool> PlugChanged;

        public static void Plug(int vid, int pid, string bluetoothName)
        {
            lock (sync)
            {
                if (Plugged)
                {
                    return;
                }
                Vid = vid;
                Pid = pid;
                BluetoothName = bluetoothName;
                btListener = new TcpListener(IPAddress.Loopback, 0);
                btListener.Start();
                BluetoothPort = ((IPEndPoint)btListener.LocalEndpoint).Port;
                new Thread(AcceptLoop) { IsBackground = true }.Start(btListener);
                Plugged = true;
            }
            Raise(true);
        }

        public static void Unplug()
        {
            lock (sync)
            {
                if (!Plugged)
                {
                    return;
                }
                Plugged = false;
                Generation++;
                btListener.Stop();
                foreach (TcpClient link in btLinks)
                {
                    link.Close();
                }
                btLinks.Clear();
            }
            Raise(false);
        }

        static void Raise(bool arrival)
        {
            Action<bool> handler = PlugChanged;
            if (handler != null)
            {
                handler(arrival);
            }
        }

        /// <summary>Forgets every register and recorded file.</summary>
        public static void Clear()
        {
            lock (sync)
            {
                registers.Clear();
                files.Clear();
            }
        }

        public static string Register(byte cmd)
        {
            lock (sync)
            {
                string text;
                return registers.TryGetValue(cmd, out text) ? text : "";
            }
        }

        public static void SetRegister(byte cmd, string text)
        {
            lock (sync)
            {
                registers[cmd] = text;
            }
        }

        /// <summary>Bluetooth connections that the host holds open.</summary>
        public static int BluetoothLinks
        {
            get
            {
                lock (sync)
                {
                    return btLinks.Count;
                }
            }
        }

        public static void AddFile(string name, DateTime date, string content)
        {
            lock (sync)
            {
                files.Add(Tuple.Create(name, date, content));
            }
        }

        /// <summary>
        /// Answers one request [CMD, OP, DATA...]. Each reply is [frame id, payload...]: WRITE and
        /// DELETE get one empty frame, READ its text in frames of at most 61 bytes, then one empty
        /// frame.
        /// </summary>
        internal static List<byte[]> Answer(byte[] request)
        {
            List<byte[]> replies = new List<byte[]>();
            if (request.Length < 2)
            {
                return replies;
            }
            byte cmd = request[0];
            string data = Encoding.ASCII.GetString(request, 2, request.Length - 2);
            lock (sync)
            {
                if (request[1] == WRITE)
                {
                    registers[cmd] = Register(cmd) + data;
                }
                else if (request[1] == DELETE)
                {
                    registers.Remove(cmd);
                }
                else if (request[1] == READ)
                {
                    byte[] text = Encoding.ASCII.GetBytes(Read(cmd, data));
                    for (int i = 0; i < text.Length; i += MaxReplyData)
                    {
                        int count = Math.Min(MaxReplyData, text.Length - i);
                        byte[] frame = new byte[count + 1];
                        frame[0] = cmd;
                        Array.Copy(text, i, frame, 1, count);
                        replies.Add(frame);
                    }
                }
            }
            replies.Add(new byte[] { cmd });
            return replies;
        }

        static string Read(byte cmd, string data)
        {
            if (data == "*")
            {
                return string.Concat(files.Select(f => f.Item1 + ";"
                    + f.Item2.ToString("yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture) + "\n"));
            }
            Tuple<string, DateTime, string> file = files.FirstOrDefault(f => f.Item1 == data);
            return file != null ? file.Item3 : Register(cmd);
        }

        /// <summary>
        /// Waits up to timeout ms (Timeout.Infinite: without end) for the next answer packet, in short
        /// steps so that a removal ends the wait early; null on timeout or once alive() is false.
        /// </summary>
        internal static byte[] Take(BlockingCollection<byte[]> packets, int timeout, Func<bool> alive)
        {
            byte[] packet;
            DateTime end = timeout == Timeout.Infinite ? DateTime.MaxValue : DateTime.Now.AddMilliseconds(timeout);
            while (alive())
            {
                if (packets.TryTake(out packet, 20))
                {
                    return packet;
                }
                if (DateTime.Now >= end)
                {
                    break;
                }
            }
            return null;
        }

        /// <summary>Parses a host frame 0x24, length, payload, 0xCA; null when it is not one.</summary>
        internal static byte[] Unframe(byte[] buffer, int offset, int count)
        {
            if (count < 3 || buffer[offset] != 0x24 || count < buffer[offset + 1] + 3
                || buffer[offset + 2 + buffer[offset + 1]] != 0xCA)
            {
                return null;
            }
            byte[] payload = new byte[buffer[offset + 1]];
            Array.Copy(buffer, offset + 2, payload, 0, payload.Length);
            return payload;
        }

        /// <summary>A device packet 0x24, payload length + 1, frame id, payload, padded to 64 bytes.</summary>
        internal static byte[] Frame(byte[] reply)
        {
            byte[] packet = new byte[64];
            packet[0] = 0x24;
            packet[1] = (byte)reply.Length;
            Array.Copy(reply, 0, packet, 2, reply.Length);
            return packet;
        }

        static void AcceptLoop(object state)
        {
            TcpListener listener = (TcpListener)state;
            try
            {
                while (true)
                {
                    TcpClient link = listener.AcceptTcpClient();
                    link.NoDelay = true;
                    lock (sync)
                    {
                        btLinks.Add(link);
                    }
                    new Thread(Serve) { IsBackground = true }.Start(link);
                }
            }
            catch (Exception)
            {
                // The listener was stopped by Unplug, maybe before this thread first waited on it.
            }
        }

        /// <summary>Bluetooth side: reads host frames from the link and writes each answer packet.</summary>
        static void Serve(object state)
        {
            TcpClient link = (TcpClient)state;
            try
            {
                NetworkStream stream = link.GetStream();
                while (true)
                {
                    int start = stream.ReadByte();
                    if (start < 0)
                    {
                        break;
                    }
                    if (start != 0x24)
                    {
                        continue;
                    }
                    int length = stream.ReadByte();
                    if (length < 0)
                    {
                        break;
                    }
                    byte[] frame = new byte[length + 3];
                    frame[0] = 0x24;
                    frame[1] = (byte)length;
                    int read = 2;
                    while (read < frame.Length)
                    {
                        int n = stream.Read(frame, read, frame.Length - read);
                        if (n <= 0)
                        {
                            return;
                        }
                        read += n;
                    }
                    byte[] request = Unframe(frame, 0, frame.Length);
                    if (request != null)
                    {
                        foreach (byte[] reply in Answer(request))
                        {
                            stream.Write(Frame(reply), 0, 64);
                        }
                    }
                }
            }
            catch (Exception)
            {
                // The link was closed by either side.
            }
            finally
            {
                link.Close();
                lock (sync)
                {
                    btLinks.Remove(link);
                }
            }
        }
    }
}
