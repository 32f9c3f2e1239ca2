using System;
using System.Text;
using Devices;

namespace DA_USB.Example
{
    /// <summary>
    /// Plugs the crimp tool stand-in, opens it by VID/PID with DA_USB.USB, stores the text given on
    /// the command line in one of its registers, reads that register back and prints the reply.
    /// </summary>
    static class Program
    {
        const int Vid = 0x1209;
        const int Pid = 0xC71D;
        const byte Register = 1, WRITE = 1, READ = 2;

        static int Main(string[] args)
        {
            string text = args.Length > 0 ? string.Join(" ", args) : "hello";
            CrimpTool.Plug(Vid, Pid, null);
            USB usb = new USB(Vid, Pid);
            if (!usb.USB_Connect())
            {
                Console.WriteLine("No device " + Vid.ToString("X4") + ":" + Pid.ToString("X4"));
                return 1;
            }
            Console.WriteLine("Opened " + usb.GetProductString());

            int count, frameId;
            byte[] write = new byte[text.Length + 2];
            write[0] = Register;
            write[1] = WRITE;
            Encoding.ASCII.GetBytes(text, 0, text.Length, write, 2);
            usb.USB_SendData(write, 500);
            usb.USB_ReceiveData(500, out count, out frameId);

            usb.USB_SendData(new byte[] { Register, READ }, 500);
            StringBuilder reply = new StringBuilder();
            byte[] data;
            while ((data = usb.USB_ReceiveData(500, out count, out frameId)) != null && count > 0)
            {
                reply.Append(Encoding.ASCII.GetString(data, 0, count));
            }
            Console.WriteLine("Reply (frame " + frameId + "): " + reply);
            usb.USB_Disconnect();
            CrimpTool.Unplug();
            return 0;
        }
    }
}
