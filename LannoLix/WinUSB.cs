/*
 * Wraps one WinUSB device, picked by interface GUID plus vendor and product ids, and exchanges
 * framed packets over the pipes of its first interface. USB_Initialize registers arrival and
 * removal notifications on a Windows Forms control and tries a first connection; later arrivals
 * reopen the device and removals dispose it, and the new state is passed to status_notif. Data is
 * read either directly with blocking reads in USB_ReceiveData, or by a background thread started
 * by USB_Set_Interrupt that fills a queue drained by USB_ReceiveData_Interrupt. USB_Set_Polling
 * and USB_dispose stop that thread by clearing a flag it checks between reads.
 */
using System;
using System.Collections.Concurrent;
using System.Windows.Forms;
using System.Threading;
using MadWizard.WinUSBNet;

namespace LannoLix
{
    public class WinUSB
    {
        /// <summary>
        /// Holds each packet read by the background thread, oldest first, until
        /// USB_ReceiveData_Interrupt takes it or USB_Set_Polling empties the queue.
        /// </summary>
        private ConcurrentQueue<Byte[]> RecFramesQueue;
        public enum DeviceState { Disconnected, Connected };
        public delegate void Connection_notif(DeviceState status);
        /// <summary>
        /// First interface of the open device; USB_Disconnect sets it back to null together with
        /// _USB_Device.
        /// </summary>
        USBInterface _iface;
        /// <summary>
        /// Size of every receive buffer, so no read asks for more than 64 bytes.
        /// </summary>
        private ushort u16BufMaxLen = 64;
        /// <summary>
        /// Set through USB_Set_MinFrame or USB_Set_Interrupt and read back by USB_Get_MinFrame; a
        /// zero argument leaves the stored value unchanged.
        /// </summary>
        private UInt16 u16MinFrameToRec = 25;
        private int _PID;
        private int _VID;
        private string _stringGUID;
        private USBNotifier _USB_Notifier;
        private USBDevice _USB_Device;
        private DeviceState _Status;
        
        public USBDevice USB_Device
        {
            get { return _USB_Device; }
            set { _USB_Device = value; }
        }

        public DeviceState Status
        {
            get { return _Status; }
            set { _Status = value; }
        }

        public WinUSB(string guidString, int VID, int PID)
        {
            _Status = DeviceState.Disconnected;
            _PID = PID;
            _VID = VID;
            _stringGUID = guidString;
            RecFramesQueue = new ConcurrentQueue<byte[]>();

        }
        /// <summary>
        /// Receives the state after each change made in USB_initConnect, Notifier_Arrival and
        /// Notifier_Removal; a null value means no notification is made.
        /// </summary>
        public Connection_notif status_notif;
        private void Notifier_Removal(object sender, USBEvent e)
        {
            _Status = DeviceState.Disconnected;

            if (status_notif != null)
            {
                // Subscribers hear about the disconnect before the device is disposed.
                status_notif(_Status);
            }
            USB_Disconnect();
        }

        /// <summary>
        /// The state becomes Connected before any reopen is tried, and the reopen through
        /// USB_Connect runs inside the subscriber check.
        /// </summary>
        private void Notifier_Arrival(object sender, USBEvent e)
        {
            _Status = DeviceState.Connected;

            if (status_notif != null)
            {
                USB_Connect();
                status_notif(_Status);
            }
        }


        /// <summary>
        /// Opens the first enumerated device under the GUID whose PID and VID both match, flushes
        /// its pipes and notifies subscribers; it returns false when nothing matches or any step
        /// throws, since the empty catch turns exceptions into that result.
        /// </summary>
        private bool USB_initConnect()
        {
            bool ret = false;
            try
            {
                USBDeviceInfo[] list = USBDevice.GetDevices(_stringGUID);
                int deviceIndex = -1;

                int i = 0;

                if (list.Length > 0)
                {
                    for (i = 0; i < list.Length; i++)
                    {
                        if (list[i].PID == _PID && list[i].VID == _VID)
                        {
                            deviceIndex = i;
                            break;
                        }
                    }
                }

                if (deviceIndex >= 0)
                {
                    // The loop breaks on the match, so i equals deviceIndex here.
                    _USB_Device = new USBDevice(list[i].DevicePath);

                    if (_USB_Device != null)
                    {

                        _Status = DeviceState.Connected;

                        _iface = _USB_Device.Interfaces[0];
                        // Flushing both pipes drops any data left from before this connection.
                        _iface.InPipe.Flush();
                        _iface.OutPipe.Flush();
                        if (status_notif != null)
                        {
                            status_notif(_Status);
                        }
                        ret = true;
                    }
                }
            }
            catch { }
            return ret;
        }
        /// <summary>
        /// Same search and open as USB_initConnect, but an already open device is disposed first
        /// and no notification is made, because Notifier_Arrival sends it after this returns.
        /// </summary>
        private bool USB_Connect()
        {
            bool ret = false;
            try
            {
                USBDeviceInfo[] list = USBDevice.GetDevices(_stringGUID);
                int deviceIndex = -1;

                int i = 0;

                if (list.Length > 0)
                {
                    for (i = 0; i < list.Length; i++)
                    {
                        if (list[i].PID == _PID && list[i].VID == _VID)
                        {
                            deviceIndex = i;
                            break;
                        }
                    }
                }

                if (deviceIndex >= 0)
                {
                    if (_USB_Device != null)
                    {
                        // Releases the old handle before a new one is opened.
                        USB_Disconnect();
                    }
                    _USB_Device = new USBDevice(list[i].DevicePath);

                    if (_USB_Device != null)
                    {

                        _Status = DeviceState.Connected;
                       
                        _iface = _USB_Device.Interfaces[0];
                        _iface.InPipe.Flush();
                        _iface.OutPipe.Flush();
                        ret = true;
                    }
                }
            }
            catch { }
            return ret;
        }

        /// <summary>
        /// Returns true only when a device was open and has now been disposed.
        /// </summary>
        private bool USB_Disconnect()
        {
            bool ret = false;
            if (_USB_Device != null)
            {

                _USB_Device.Dispose();
                _USB_Device = null;
                _iface = null;
                ret = true;
            }
            return ret;
        }

        /// <summary>
        /// Each instance has its own reader thread, stopped through its own flag.
        /// </summary>
        private Thread _threadInterrupt;
        private bool _enableInterrupt;

        /// <summary>
        /// Runs on the thread started by USB_Set_Interrupt, receiving its WinUSB instance as the
        /// argument, and loops until _enableInterrupt is cleared.
        /// </summary>
        private static void threadCallback(object Obj)
        {
            WinUSB winUsb =(WinUSB) Obj;

            if (winUsb != null)
            {
                // The 1500 ms timeout bounds each blocking read, so a cleared _enableInterrupt is
                // noticed within about that time and the thread can end.
                winUsb._iface.InPipe.Policy.PipeTransferTimeout = 1500;
                while (winUsb._enableInterrupt)
                {
                    Byte[] Rxbuffer = new Byte[winUsb.u16BufMaxLen];
                    if (winUsb._USB_Device != null || winUsb._iface != null || winUsb.Status != DeviceState.Disconnected)
                    {
                        int dataRead = 0;
                        try
                        {
                            // A read that times out or fails throws into the empty catch, and the
                            // loop simply starts another read.
                            dataRead = winUsb._iface.InPipe.Read(Rxbuffer, 0, winUsb.u16BufMaxLen);
                            if (dataRead != 0)
                            {
                                // Only the dataRead bytes are queued, so a short packet keeps
                                // its own length.
                                byte[] packet = new byte[dataRead];
                                Array.Copy(Rxbuffer, packet, dataRead);

                                winUsb.RecFramesQueue.Enqueue(packet);
                            }
                        }
                        catch (Exception ex)
                        {
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Stops any running reader, then starts a new background thread; without an open device
        /// and interface only the MinFrame value changes. IsBackground keeps the thread from
        /// holding the process open.
        /// </summary>
        public void USB_Set_Interrupt(UInt16 MinFrameRec)
        {
            if (MinFrameRec != 0)
            {
                u16MinFrameToRec = MinFrameRec;
            }
            if (_USB_Device != null && _iface != null )
            {
                try
                {
                    if (_threadInterrupt != null)
                    {
                        // Spins until the reader sees the cleared flag, which can take up to one
                        // 1500 ms read timeout.
                        while (_threadInterrupt.IsAlive)
                        {
                            _enableInterrupt = false;
                        }
                    }
                    _threadInterrupt = null;
                    _enableInterrupt = true;
                    _threadInterrupt = new Thread(new ParameterizedThreadStart(threadCallback)) { IsBackground = true };
                    _threadInterrupt.Start(this);
                }
                catch (Exception e)
                {

                }
            }
        }

        public static int cntrinterrupte=0;
        /// <summary>
        /// Does not block: it dequeues the oldest packet and reports its length, or returns null
        /// with nb_data_read 0 when the queue is empty.
        /// </summary>
        public Byte[] USB_ReceiveData_Interrupt(int timeout, out int nb_data_read,  out int Frame_Id)
        {
            nb_data_read = 0;
            Frame_Id = 0;
            Byte[] ret = null;

            lock (RecFramesQueue)
            {
                if (RecFramesQueue.Count > 0)
                {
                    if (RecFramesQueue.TryDequeue(out ret))
                    {
                        nb_data_read = ret.Length;
                    }                    
                }
            }
            return ret;
        }

        /// <summary>
        /// Switches back to direct reads: stops the reader thread, discards queued packets, then
        /// drains data still waiting on the device through clearBufferRead.
        /// </summary>
        public void USB_Set_Polling( )
        {
            if (_USB_Device != null && _iface != null)
            {
                try
                {
                    if (_threadInterrupt != null)
                    {
                        while (_threadInterrupt.IsAlive)
                        {
                            _enableInterrupt = false;
                        }
                    }
                    _threadInterrupt = null;
                    while (!RecFramesQueue.IsEmpty)
                    {
                        Byte[] obj;
                        RecFramesQueue.TryDequeue(out obj);
                    }
                    clearBufferRead();
                }
                catch (Exception e)
                {

                }
            }
        }

        /// <summary>
        /// Frames Data as one start byte 0x24, a length byte, the payload and an end byte 0xCA; for
        /// 5 data bytes it writes 8 bytes [0x24, 5, d0..d4, 0xCA]. Returns false when not connected
        /// or when the write throws.
        /// </summary>
        public bool USB_SendData(Byte[] Data, int timeout)
        {
            bool ret = true;
            Byte[] bufferEnvoie = new byte[Data.Length + 3];
            int i = 0;
            if (_USB_Device == null || _iface == null || Status != DeviceState.Connected)
            {
                ret = false;
            }
            else
            {
                bufferEnvoie[0] = 0x24;
                // The byte cast keeps only the low 8 bits, so a 300-byte payload is announced as
                // 44.
                bufferEnvoie[1] = (byte)Data.Length;
                for (i = 0; i < Data.Length; i++)
                {
                    bufferEnvoie[2 + i] = Data[i];
                }
                bufferEnvoie[2 + Data.Length] = 0xCA;

                if (_USB_Device != null && _iface != null && Status == DeviceState.Connected)
                {
                    try
                    {
                        // The timeout is in milliseconds and is set again on every call.
                        _iface.OutPipe.Policy.PipeTransferTimeout = timeout;
                        _iface.OutPipe.Write(bufferEnvoie, 0, bufferEnvoie.Length);
                    }
                    catch (Exception ex)
                    {
                        ret = false;
                    }
                }
                else
                {
                    ret = false;
                }
            }
            return ret;
        }

        /// <summary>
        /// Performs one blocking read of up to 64 bytes and decodes a frame whose first byte is
        /// 0x24, with a length byte, a frame id and then the payload.
        /// </summary>
        public Byte[] USB_ReceiveData(int timeout, out int nb_data_read,  out int Frame_Id)
        {
            byte cmd = 0;
            Byte[] Rxbuffer = new byte[u16BufMaxLen];

            if (_USB_Device == null || _iface == null || Status != DeviceState.Connected)
            {
                nb_data_read = 0;
                Frame_Id = 0;
                return null;
            }
            else
            {
                int offset = 0;
                Byte[] ret;
                // Flushing first discards older pending input, so the read only returns data that
                // arrives after this call.
                _iface.InPipe.Flush();

                _iface.InPipe.Policy.PipeTransferTimeout = timeout;
                try
                {
                    _iface.InPipe.Read(Rxbuffer, 0, u16BufMaxLen);

                    cmd = Rxbuffer[0];

                    if (cmd == 0x24)
                    {
                        // The length byte includes the frame id, so a length byte of 6 gives 5
                        // payload bytes copied from Rxbuffer[3] to Rxbuffer[7]. A length byte of 0
                        // gives a negative array size, which throws and ends in the catch below
                        // with a null result.
                        offset = Rxbuffer[1] - 1;
                        nb_data_read = offset;
                        ret = new byte[offset];

                        Frame_Id = Rxbuffer[2];

                        // Copying stops after 61 bytes, the room left after the three header bytes
                        // in a 64-byte buffer; any later entries of ret stay zero.
                        for (int i = 0; i < nb_data_read && i < Rxbuffer.Length-3; i++)
                        {
                            ret[i] = Rxbuffer[3 + i];
                        }
                    }
                    else
                    {
                        // Any first byte other than 0x24 is treated as no frame.
                        ret = null; 
                        nb_data_read = 0;
                        Frame_Id = 0;
                    }
                }
                catch
                {
                    ret = null; 
                    nb_data_read = 0;
                    Frame_Id = 0;
                }
                return ret;
            }
        }

        /// <summary>
        /// Stops the reader thread if one exists, closes the device, then disposes the notifier, so
        /// USB_Initialize can register again afterwards.
        /// </summary>
        public void USB_dispose()
        {
            if (_USB_Device != null && _iface != null)
            {
                try
                {
                    if (_threadInterrupt != null)
                    {
                        while (_threadInterrupt.IsAlive)
                        {
                            _enableInterrupt = false;
                        }
                    }
                    _threadInterrupt = null;
                }
                catch (Exception e)
                {

                }
            }
            USB_Disconnect();
            if (_USB_Notifier != null)
            {
                _USB_Notifier.Dispose();
                _USB_Notifier = null;
            }
        }

        /// <summary>
        /// Only the first call has an effect, because later calls find _USB_Notifier already set;
        /// the control is passed to USBNotifier so it can deliver the arrival and removal events.
        /// </summary>
        public void USB_Initialize(System.Windows.Forms.Control NotifierControl)
        {
            if (_USB_Notifier == null)
            {
                _USB_Notifier = new USBNotifier(NotifierControl, _stringGUID);
                _USB_Notifier.Arrival += new USBEventHandler(Notifier_Arrival);
                _USB_Notifier.Removal += new USBEventHandler(Notifier_Removal);
                if (Status == DeviceState.Disconnected)
                {
                    USB_initConnect();
                }
            }
        }

        public void USB_Set_MinFrame(UInt16 MinFrameRec)
        {
            if (MinFrameRec != 0)
            {
                u16MinFrameToRec = MinFrameRec;
            }
        }
        
        public UInt16 USB_Get_MinFrame()
        {
            return u16MinFrameToRec;
        }

        /// <summary>
        /// Throws if no device is open, since USB_Device is then null.
        /// </summary>
        public string GetProductString()
        {
            return USB_Device.Descriptor.Product;
        }

        /// <summary>
        /// Repeats 10 ms reads until one reports zero bytes, which happens on a timeout, a non-0x24
        /// first byte, no open device, or a frame whose length byte is 1.
        /// </summary>
        public void clearBufferRead()
        {
            int nbread = 0;
            int nbframeid = 0;

            do
            {
                USB_ReceiveData(10, out nbread, out nbframeid);
            }
            while (nbread != 0);
        }
    }
}
