/*
 * Wraps one USB device, picked by vendor and product id, with LibUsbDotNet. It opens the device,
 * selects configuration 1 and claims interface 0, then exchanges data over endpoint 1 in each
 * direction. A process-wide device notifier disconnects or reconnects when a matching device is
 * removed or arrives, and status_notif is raised on each change. Reads run in one of two modes:
 * polling, where USB_ReceiveData decodes one 64-byte transfer, or event mode, where transfers are
 * queued for USB_ReceiveData_Interrupt. Only the parameterless USB_Connect opens the reader and
 * writer, so it must succeed before data calls or mode switches.
 */
using System;
using System.Collections.Concurrent;
using System.Linq;
using LibUsbDotNet;
using LibUsbDotNet.Main;
using LibUsbDotNet.Descriptors;
using LibUsbDotNet.DeviceNotify;


namespace DA_USB
{
    public class USB 
    {
        private UsbEndpointReader reader;
        private UsbEndpointWriter writer;

        public delegate void Connection_notif();
        public Connection_notif status_notif;


        /// <summary>
        /// Static queue shared by every instance; each constructor call replaces it with an empty
        /// queue, dropping any frames still held.
        /// </summary>
        private static ConcurrentQueue<byte[]> RecFramesQueue;
        /// <summary>
        /// Opened once per process when the class is first used; each constructor adds one more
        /// handler to it.
        /// </summary>
        public static IDeviceNotifier UsbDeviceNotifier =DeviceNotifier.OpenDeviceNotifier();

        /// <summary>
        /// Size of one transfer; the event-mode read buffer is this times u16MinFrameToRec, for
        /// example 64 * 25 = 1600 bytes.
        /// </summary>
        private static ushort u16BufMaxLen = 64;
        private static ushort u16MinFrameToRec = 25; //Un "frame" = 64 octets!


        public enum DeviceState
        {
            Disconnected = 0,
            Connected = 1
        }

        private DeviceState _Status;
        public DeviceState Status
        {
            get { return _Status; }
            set { _Status = value; }
        }

        private UsbDevice _USB_Device;
        public UsbDevice USB_Device
        {
            get { return _USB_Device; }
            set { _USB_Device = value; }
        }

        /// <summary>
        /// Static, so the ids from the latest constructor or USB_Connect(VID, PID) call drive
        /// notifier filtering and reconnects for all instances.
        /// </summary>
        private static int _PID;
        private static int _VID;

        public USB(int VID, int PID)
        {
            UsbDeviceNotifier.OnDeviceNotify += OnDeviceNotifyEvent;
            UsbDeviceNotifier.Enabled = true;
            _Status = DeviceState.Disconnected;
            _PID = PID;
            _VID = VID;
            RecFramesQueue = new ConcurrentQueue<byte[]>();
        }

        /// <summary>
        /// Stores the ids for later reconnects, then opens and claims the device without opening
        /// the endpoint reader or writer. Any exception is swallowed and the result stays false.
        /// </summary>
        public bool USB_Connect(int VID, int PID)
        {
            bool b_connect = false;
            UsbDeviceFinder usbFinder = new UsbDeviceFinder(VID, PID);
            _PID = PID;
            _VID = VID;
            // Find and open the usb device.
            try
            {
                _USB_Device = UsbDevice.OpenUsbDevice(usbFinder);
                if (_USB_Device != null)
                {

                    IUsbDevice wholeUsbDevice = _USB_Device as IUsbDevice;
                    if (!ReferenceEquals(wholeUsbDevice, null))
                    {
                        // This is a "whole" USB device. Before it can be used,
                        // the desired configuration and interface must be selected.

                        // Select config #1
                        wholeUsbDevice.SetConfiguration(1);

                        // Claim interface #0.
                        wholeUsbDevice.ClaimInterface(0);
                    }

                    _Status = DeviceState.Connected;

                    if (status_notif != null)
                    {
                        status_notif();
                    }

                    b_connect = true;
                }

            }
            catch { }


            return b_connect;
        }


        /// <summary>
        /// Reconnects with the stored ids, which is the path the notifier takes on arrival.
        /// </summary>
        public bool USB_Connect()
        {
            bool b_connect = false;
            UsbDeviceFinder usbFinder = new UsbDeviceFinder(_VID, _PID);
            // Find and open the usb device.
            
            try
            {
                _USB_Device = UsbDevice.OpenUsbDevice(usbFinder);
                if (_USB_Device != null)
                {

                    IUsbDevice wholeUsbDevice = _USB_Device as IUsbDevice;
                    if (!ReferenceEquals(wholeUsbDevice, null))
                    {
                        // This is a "whole" USB device. Before it can be used,
                        // the desired configuration and interface must be selected.

                        // Select config #1
                        wholeUsbDevice.SetConfiguration(1);

                        // Claim interface #0.
                        wholeUsbDevice.ClaimInterface(0);
                    }

                    reader = _USB_Device.OpenEndpointReader(ReadEndpointID.Ep01);
                    writer = _USB_Device.OpenEndpointWriter(WriteEndpointID.Ep01);
                    // Buffer sized for u16MinFrameToRec transfers of 64 bytes each.
                    reader.ReadBufferSize = u16BufMaxLen * u16MinFrameToRec;

                    // Both flushes drop data left over from before the connection so the first
                    // read is fresh.
                    reader.Flush();
                    reader.ReadFlush();
                    reader.ReadThreadPriority = System.Threading.ThreadPriority.Highest;

                    // Leaves the reader in polling mode until USB_Set_Interrupt turns events on.
                    reader.DataReceivedEnabled = false;  //We don't want interrupts...

                    // Connected only once the reader and writer are open.
                    _Status = DeviceState.Connected;
                    if (status_notif != null)
                    {
                        status_notif();
                    }

                    b_connect = true;
                }

            }
            catch { }


            return b_connect;
        }

        /// <summary>
        /// Returns false only when no device is held. Status is set and status_notif raised before
        /// the device reference is cleared. UsbDevice.Exit then releases the library's resources.
        /// </summary>
        public bool USB_Disconnect()
        {
            bool b_result = false;

            // Close the device...
            if (_USB_Device != null)
            {
                if (_USB_Device.IsOpen)
                {
                    IUsbDevice wholeUsbDevice = _USB_Device as IUsbDevice;
                    if (!ReferenceEquals(wholeUsbDevice, null))
                    {
                        wholeUsbDevice.ReleaseInterface(0);
                    }
                    _USB_Device.Close();
                }
                _Status = DeviceState.Disconnected;

                if (status_notif != null)
                {
                    status_notif();
                }

                _USB_Device = null;
                UsbDevice.Exit();
                b_result = true;
            }

            return b_result;
        }

        /// <summary>
        /// Copies exactly e.Count bytes into a new array, so the queued frame does not depend on
        /// e.Buffer.
        /// </summary>
        private static void reader_DataReceived(object sender, EndpointDataEventArgs e)
        {
            byte[] data_rcvd = new byte[e.Count];

            Array.Copy(e.Buffer, 0, data_rcvd, 0, e.Count);

            RecFramesQueue.Enqueue(data_rcvd);
        }

        /// <summary>
        /// Zero is ignored. A new value takes effect at the next USB_Set_Interrupt or parameterless
        /// connect, when the buffer size is recomputed.
        /// </summary>
        public void USB_Set_MinFrame(ushort MinFrameRec)
        {
            if (MinFrameRec != 0)
                u16MinFrameToRec = MinFrameRec;
        }

        public ushort USB_Get_MinFrame()
        {
            return u16MinFrameToRec;
        }

        public string GetProductString()
        {
            return USB_Device.Info.ProductString;
        }

        /// <summary>
        /// Steps run in this order: size the buffer, subscribe, flush the endpoint, empty the
        /// queue, then enable events. This way the first queued transfer arrives after the switch.
        /// </summary>
        public void USB_Set_Interrupt(ushort MinFrameRec)
        {
            if (MinFrameRec != 0)
                u16MinFrameToRec = MinFrameRec;

            reader.ReadBufferSize = u16BufMaxLen * u16MinFrameToRec;

            reader.DataReceived += reader_DataReceived;

            reader.Flush();
            reader.ReadFlush();

            while (RecFramesQueue.Count > 0)
            {
                byte[] bytes;
                RecFramesQueue.TryDequeue(out bytes);
            }

            reader.ReadThreadPriority = System.Threading.ThreadPriority.Highest;
            reader.DataReceivedEnabled = true;
        }

        /// <summary>
        /// Events are disabled before unsubscribing and flushing, so no transfer is queued while
        /// the reader is reconfigured.
        /// </summary>
        public void USB_Set_Polling()
        {
            reader.DataReceivedEnabled = false;

            reader.ReadBufferSize = 0;

            reader.DataReceived -= reader_DataReceived;
            reader.Flush();
            reader.ReadFlush();

            reader.ReadThreadPriority = System.Threading.ThreadPriority.Normal;
        }

        /// <summary>
        /// Does not block. It returns null with nb_data_read 0 when the queue is empty. Otherwise
        /// it returns one raw transfer, header bytes included, and Frame_Id stays 0.
        /// </summary>
        public byte[] USB_ReceiveData_Interrupt(int timeout, out int nb_data_read, out int Frame_Id)
        {
            nb_data_read = 0;
            Frame_Id = 0;
            byte[] packet = null;
            lock (RecFramesQueue)
            {
                if (RecFramesQueue.Count > 0)
                {
                    if (RecFramesQueue.TryDequeue(out packet))
                    {
                        nb_data_read = packet.Length;
                    }
                }
            }
            return packet;
        }

        /// <summary>
        /// Returns false when there is no device, the state is not Connected, or the write returns
        /// any error code.
        /// </summary>
        public bool USB_SendData(byte[] Data, int timeout)
        {

            ErrorCode ec = ErrorCode.None;
            bool b_result = true;

            if (_USB_Device != null && this.Status == DeviceState.Connected)
            {
                int bytesWrite;
                ec = writer.Write(Data, timeout, out bytesWrite);
                if (ec != ErrorCode.None)
                    b_result = false;
            }
            else
            {
                b_result = false;
            }

            return b_result;
        }

        /// <summary>
        /// The transfer layout is byte 0 = payload length, byte 1 = frame id, and the payload
        /// starts at byte 2. For example, a transfer starting 5, 7, a, b, c, d, e returns {a, b, c,
        /// d, e} with Frame_Id 7.
        /// </summary>
        public byte[] USB_ReceiveData(int timeout, out int nb_data_read, out int Frame_Id)
        {
            if (_USB_Device != null && this.Status == DeviceState.Connected)
            {

                byte[] readBuffer = new byte[u16BufMaxLen];
                byte[] RecBuffer;
                int NB_octets_total_read = 0;
                int BytesReadCurrentTransfer = 0;
                ErrorCode ec = ErrorCode.None;

                // Cancels any pending transfer on the reader before the synchronous read starts.
                reader.Abort();

                // A failed or timed-out read gives no frame.
                ec = reader.Read(readBuffer, 0, u16BufMaxLen, timeout, out BytesReadCurrentTransfer);
                if (ec != ErrorCode.None)
                {
                    nb_data_read = 0;
                    Frame_Id = 0;
                    return null;
                }

                // The length comes from the header rather than from BytesReadCurrentTransfer, so
                // nb_data_read reports the declared payload size.
                NB_octets_total_read = readBuffer[0];

                nb_data_read = NB_octets_total_read;

                RecBuffer = new byte[NB_octets_total_read];
                Frame_Id = readBuffer[1];


                // Copying stops at 62 bytes, the room left after the header. A declared length
                // above 62 leaves the rest of RecBuffer as zeros.
                for (int i = 0; i < NB_octets_total_read && i < (readBuffer.Length - 2); i++)
                {
                    RecBuffer[i] = readBuffer[i + 2];
                }

                return RecBuffer;

            }
            else
            {
                nb_data_read = 0;
                Frame_Id = 0;
                return null;
            }

        }

        private void OnDeviceNotifyEvent(object sender, DeviceNotifyEventArgs e)
        {
            // Events for other devices, and volume or port events that carry no device, are
            // ignored; removal closes the handle and arrival reopens it with the stored ids.
            if (e.Device != null && e.Device.IdVendor == _VID && e.Device.IdProduct == _PID)
            {

                switch (e.EventType)
                {

                    case EventType.DeviceRemoveComplete:
                        USB_Disconnect();
                        break;
                    case EventType.DeviceArrival:
                        USB_Connect();
                        break;
                }
            }
        }

    }
}
