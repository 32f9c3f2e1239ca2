/*
 * Runs three transports (WinUSB, DA_USB's USB and WinBluetoothMelvanix) against the CrimpTool
 * device that PluggedDevice resets before each test. Each request is a command byte, an op byte
 * and an ASCII payload. WRITE stores the payload under that command number and gets an empty
 * reply, and READ returns the stored payload; CrimpTool.Register confirms the device side. The
 * tests also check plug and unplug notifications, interrupt-mode reading, two instances sharing
 * one device, and behaviour with no device.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using DA_USB;
using Devices;
using LannoLix;
using WinBluetooth;
using Xunit;

namespace Dorveza.Tests
{
    public class TransportTests : PluggedDevice
    {
        /// <summary>
        /// The layout is [cmd, op, ASCII bytes], so Request(5, WRITE, "42") gives {5, 1, 0x34,
        /// 0x32}; empty data gives only the two header bytes.
        /// </summary>
        static byte[] Request(byte cmd, byte op, string data)
        {
            byte[] request = new byte[data.Length + 2];
            request[0] = cmd;
            request[1] = op;
            Encoding.ASCII.GetBytes(data, 0, data.Length, request, 2);
            return request;
        }

        [Fact]
        public void WinUsb_ConnectsThroughItsNotifier_WritesAndReadsARegister()
        {
            using (TextBox notifier = new TextBox())
            {
                WinUSB usb = new WinUSB(Guid, Vid, Pid);
                List<WinUSB.DeviceState> states = new List<WinUSB.DeviceState>();
                // The callback is set before Initialize and Plug, so the single Connected state
                // raised on arrival is recorded.
                usb.status_notif = states.Add;
                usb.USB_Initialize(notifier);
                CrimpTool.Plug(Vid, Pid, null);

                // Assert.Single needs exactly one notification to have arrived by the time Plug
                // returns.
                Assert.Equal(WinUSB.DeviceState.Connected, Assert.Single(states));
                Assert.Equal(CrimpTool.Product, usb.GetProductString());
                int count, id;
                Assert.True(usb.USB_SendData(Request(5, WRITE, "42"), 500));
                // A WRITE reply carries no payload, but the out id still echoes command 5.
                Assert.Empty(usb.USB_ReceiveData(500, out count, out id));
                Assert.Equal(5, id);
                Assert.True(usb.USB_SendData(Request(5, READ, ""), 500));
                Assert.Equal("42", Encoding.ASCII.GetString(usb.USB_ReceiveData(500, out count, out id)));
                Assert.Equal("42", CrimpTool.Register(5));

                // After Unplug the second recorded state is Disconnected, and sends fail rather
                // than throw.
                CrimpTool.Unplug();
                Assert.Equal(WinUSB.DeviceState.Disconnected, states[1]);
                Assert.False(usb.USB_SendData(Request(5, READ, ""), 500));
            }
        }

        [Fact]
        public void WinUsb_InterruptMode_QueuesEveryPacketOfALongReply()
        {
            // 150 characters, which the device returns as exactly four packets.
            string content = new string('x', 100) + new string('y', 50);
            CrimpTool.AddFile("f1", DateTime.Now, content);
            using (TextBox notifier = new TextBox())
            {
                WinUSB usb = new WinUSB(Guid, Vid, Pid);
                usb.status_notif = state => { };
                // Here the device is plugged before Initialize, unlike the first test, so the
                // instance must find a device that is already present.
                CrimpTool.Plug(Vid, Pid, null);
                usb.USB_Initialize(notifier);

                usb.USB_Set_Interrupt(0);
                Assert.True(usb.USB_SendData(Request(7, READ, "f1"), 500));
                StringBuilder received = new StringBuilder();
                int packets = 0;
                // A timeout of 0 makes each receive a non-blocking poll; null means nothing is
                // queued yet, and WaitFor retries while pumping messages.
                WaitFor(() =>
                {
                    int count, id;
                    byte[] packet = usb.USB_ReceiveData_Interrupt(0, out count, out id);
                    if (packet == null)
                    {
                        return false;
                    }
                    // Each packet starts with 0x24, then a length byte that counts the id byte
                    // plus the payload, then id 7. That is why the payload is packet[1] - 1 bytes
                    // read from offset 3.
                    Assert.Equal(new byte[] { 0x24, 7 }, new[] { packet[0], packet[2] });
                    received.Append(Encoding.ASCII.GetString(packet, 3, packet[1] - 1));
                    // The check stops at the fourth packet, so a reply split into more packets
                    // would leave the text short and fail the content check.
                    return ++packets == 4;
                });
                usb.USB_Set_Polling();
                Assert.Equal(content, received.ToString());
            }
        }

        [Fact]
        public void WinUsb_TwoInstancesRunTheirOwnReaders_AndDisposeReleasesDeviceAndNotifier()
        {
            using (TextBox notifier = new TextBox())
            {
                CrimpTool.Plug(Vid, Pid, null);
                WinUSB first = new WinUSB(Guid, Vid, Pid);
                WinUSB second = new WinUSB(Guid, Vid, Pid);
                List<WinUSB.DeviceState> states = new List<WinUSB.DeviceState>();
                first.status_notif = states.Add;
                second.status_notif = state => { };
                first.USB_Initialize(notifier);
                second.USB_Initialize(notifier);

                first.USB_Set_Interrupt(0);
                // The second instance starts its reader on another thread while the first reader
                // runs. Join(3000) tells whether that start is held up by the first instance.
                Thread start = new Thread(() => second.USB_Set_Interrupt(0));
                start.Start();
                bool started = start.Join(3000);
                // The first reader is stopped before the unbounded Join, so a start that was
                // blocked can still finish. The started assert comes after both readers are back
                // in polling mode, so a failure leaves no reader running.
                first.USB_Set_Polling();
                start.Join();
                second.USB_Set_Polling();
                Assert.True(started);

                // Only notifications after dispose are counted from here.
                states.Clear();
                first.USB_dispose();
                Assert.Null(first.USB_Device);
                // Replugging after dispose must reach neither the disposed instance's callback nor
                // its device handle.
                CrimpTool.Unplug();
                CrimpTool.Plug(Vid, Pid, null);
                Assert.Empty(states);
                Assert.Null(first.USB_Device);
            }
        }

        [Fact]
        public void WinUsb_WithNoDevice_GivesNoDataAndDoesNotThrow()
        {
            // No Initialize and no plugged device; every call must report failure or null instead
            // of throwing, and count is set to 0.
            WinUSB usb = new WinUSB(Guid, Vid, Pid);
            int count, id;
            Assert.False(usb.USB_SendData(Request(5, READ, ""), 100));
            Assert.Null(usb.USB_ReceiveData(100, out count, out id));
            Assert.Null(usb.USB_ReceiveData_Interrupt(100, out count, out id));
            Assert.Equal(0, count);
        }

        [Fact]
        public void DaUsb_OpensOnArrival_SendsRawAndReceives()
        {
            // This USB class takes no notifier, yet its Status becomes Connected once the device
            // is plugged after construction.
            USB usb = new USB(Vid, Pid);
            CrimpTool.Plug(Vid, Pid, null);

            Assert.Equal(USB.DeviceState.Connected, usb.Status);
            Assert.Equal(CrimpTool.Product, usb.GetProductString());
            int count, id;
            Assert.True(usb.USB_SendData(Request(9, WRITE, "abc"), 500));
            Assert.Empty(usb.USB_ReceiveData(500, out count, out id));
            Assert.True(usb.USB_SendData(Request(9, READ, ""), 500));
            Assert.Equal("abc", Encoding.ASCII.GetString(usb.USB_ReceiveData(500, out count, out id)));
            Assert.Equal(9, id);

            CrimpTool.Unplug();
            Assert.Equal(USB.DeviceState.Disconnected, usb.Status);
            Assert.False(usb.USB_SendData(Request(9, READ, ""), 500));
        }

        [Fact]
        public void Bluetooth_FindsTheDeviceByName_ConnectsSendsAndReceives()
        {
            // The name given to Plug is the one Bluetooth discovery reports.
            CrimpTool.Plug(Vid, Pid, "Dual_SPP");
            WinBluetoothMelvanix bt = new WinBluetoothMelvanix("Dual_SPP");
            List<string> found = null;
            // Thread_Busy marks "no status yet". It is reset before each connect so WaitFor sees
            // only the outcome of that attempt.
            WinBluetoothMelvanix.DeviceState state = WinBluetoothMelvanix.DeviceState.Thread_Busy;
            // Callbacks reach this thread through the WindowsFormsSynchronizationContext set by
            // PluggedDevice, so they run during WaitFor's DoEvents.
            bt.discovery_notif = (devices, sts, msg) => { if (sts == WinBluetoothMelvanix.CmdBgState.Discovery_OK) found = devices; };
            bt.status_notif = s => state = s;

            Assert.True(bt.SearchDevices());
            // Connect is refused while discovery is still running.
            Assert.False(bt.ConnectDevice("Dual_SPP"));
            WaitFor(() => found != null);
            Assert.Equal(new[] { "Dual_SPP" }, found);
            // ConnectDevice is retried until accepted; an unknown name ends as Disconnected
            // instead of Connected.
            WaitFor(() => bt.ConnectDevice("Other_SPP"));
            WaitFor(() => state != WinBluetoothMelvanix.DeviceState.Thread_Busy);
            Assert.Equal(WinBluetoothMelvanix.DeviceState.Disconnected, state);
            state = WinBluetoothMelvanix.DeviceState.Thread_Busy;
            WaitFor(() => bt.ConnectDevice("Dual_SPP"));
            WaitFor(() => state != WinBluetoothMelvanix.DeviceState.Thread_Busy);
            Assert.Equal(WinBluetoothMelvanix.DeviceState.Connected, state);

            int count, id;
            Assert.True(bt.BT_SendData(Request(11, WRITE, "bt"), 500));
            Assert.Empty(bt.BT_ReceiveData(1000, out count, out id));
            Assert.True(bt.BT_SendData(Request(11, READ, ""), 500));
            Assert.Equal("bt", Encoding.ASCII.GetString(bt.BT_ReceiveData(1000, out count, out id)));
            // Sends use 500 ms, but receives use 1000 ms.
            Assert.Equal("bt", CrimpTool.Register(11));

            // After disconnect and reconnect, the register written earlier is still read back.
            bt.BT_Disconnect();
            state = WinBluetoothMelvanix.DeviceState.Thread_Busy;
            WaitFor(() => bt.ConnectDevice("Dual_SPP"));
            WaitFor(() => state != WinBluetoothMelvanix.DeviceState.Thread_Busy);
            Assert.Equal(WinBluetoothMelvanix.DeviceState.Connected, state);
            Assert.True(bt.BT_SendData(Request(11, READ, ""), 500));
            Assert.Equal("bt", Encoding.ASCII.GetString(bt.BT_ReceiveData(1000, out count, out id)));

            bt.BT_Disconnect();
            // With the device unplugged, a connect that is accepted must not report Connected.
            CrimpTool.Unplug();
            state = WinBluetoothMelvanix.DeviceState.Thread_Busy;
            WaitFor(() => bt.ConnectDevice("Dual_SPP"));
            WaitFor(() => state != WinBluetoothMelvanix.DeviceState.Thread_Busy);
            Assert.NotEqual(WinBluetoothMelvanix.DeviceState.Connected, state);
        }

        /// <summary>
        /// Needs the device plugged as "Dual_SPP" and a synchronization context on the calling
        /// thread. found uses |= so later discovery notifications cannot clear it, while connected
        /// follows only the latest status.
        /// </summary>
        static WinBluetoothMelvanix ConnectedBluetooth()
        {
            WinBluetoothMelvanix bt = new WinBluetoothMelvanix("Dual_SPP");
            bool found = false, connected = false;
            bt.discovery_notif = (devices, sts, msg) => found |= sts == WinBluetoothMelvanix.CmdBgState.Discovery_OK;
            bt.status_notif = s => connected = s == WinBluetoothMelvanix.DeviceState.Connected;
            bt.SearchDevices();
            WaitFor(() => found);
            WaitFor(() => bt.ConnectDevice("Dual_SPP"));
            WaitFor(() => connected);
            return bt;
        }

        [Fact]
        public void Bluetooth_TwoInstancesRunTheirOwnReaders()
        {
            CrimpTool.Plug(Vid, Pid, "Dual_SPP");
            WinBluetoothMelvanix first = ConnectedBluetooth();
            WinBluetoothMelvanix second = ConnectedBluetooth();

            first.BT_Set_Interrupt(0);
            Thread start = new Thread(() => second.BT_Set_Interrupt(0));
            start.Start();
            bool started = start.Join(3000);
            // Stopping the first reader runs on its own thread while this thread waits for the
            // second start and stops the second reader. The joins make sure both have finished
            // before the assert and before disconnecting.
            Thread stopFirst = new Thread(first.BT_Set_Polling);
            stopFirst.Start();
            start.Join();
            second.BT_Set_Polling();
            stopFirst.Join();
            Assert.True(started);
            first.BT_Disconnect();
            second.BT_Disconnect();
        }
    }
}
