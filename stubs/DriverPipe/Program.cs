// Stand-in for the hotkey driver: it serves the pipe OsdPipeSend that the daemon's PiPe connects
// to, sends each hotkey id typed on standard input as a driver command, and prints each line that
// the daemon writes back. Message-mode pipes need Windows, so it runs there only.
using System;
using System.IO;
using System.IO.Pipes;
using System.Text;
using System.Threading;

namespace DriverPipe
{
    class Program
    {
        static void Main()
        {
            Encoding utf8 = new UTF8Encoding(false);
            while (true)
            {
                using (NamedPipeServerStream server = new NamedPipeServerStream("OsdPipeSend", PipeDirection.InOut, 1, PipeTransmissionMode.Message, PipeOptions.Asynchronous))
                {
                    Console.WriteLine("Waiting for the daemon on OsdPipeSend...");
                    server.WaitForConnection();
                    Console.WriteLine("Daemon connected: type a hotkey id and press Enter.");
                    StreamReader reader = new StreamReader(server, utf8);
                    StreamWriter writer = new StreamWriter(server, utf8);
                    writer.AutoFlush = true;
                    Thread replies = new Thread(() => PrintReplies(reader));
                    replies.IsBackground = true;
                    replies.Start();
                    try
                    {
                        string id;
                        while ((id = Console.ReadLine()) != null)
                        {
                            writer.WriteLine("{Magic:89ABCDEF,Version:_01_00,Body:" + id.Trim() + "}");
                        }
                        return;
                    }
                    catch (IOException)
                    {
                        Console.WriteLine("The daemon disconnected.");
                    }
                }
            }
        }

        static void PrintReplies(StreamReader reader)
        {
            try
            {
                string line;
                while ((line = reader.ReadLine()) != null)
                {
                    Console.WriteLine("daemon: " + line);
                }
            }
            catch (IOException)
            {
            }
        }
    }
}
