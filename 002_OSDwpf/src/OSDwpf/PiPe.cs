/*
 * Client side of a named-pipe link. Init connects in message read mode and wraps the stream in a
 * UTF-8 line reader and writer. Read takes one line and splits it into header and body fields, and
 * write sends one line. Split_Text does the parsing, and PiPe copies its results into public
 * properties that the caller reads and then clears after each Read.
 */
using System;
using System.IO;
using System.IO.Pipes;
using System.Security.Principal;
using System.Text;

namespace OSDwpf
{
    public class PiPe
    {
        public string Message { get; set; }

        public string Get_Magic { get; set; }

        public string Get_Version { get; set; }

        public string Get_Body { get; set; }

        public string Get_Status { get; set; }


        private NamedPipeClientStream clientPipe = null;
        private StreamReader clientReader = null;
        private StreamWriter clientWriter = null;
        Split_Text split_Text = new Split_Text();

        public PiPe()
        {

        }
        public bool Init(string name)
        {
            try
            {
                // Any earlier pipe is disposed first, so repeated calls from a reconnect loop do
                // not keep old handles open.
                if (clientPipe != null)
                {
                    clientPipe.Dispose();
                    clientPipe = null;
                }
                clientPipe = new NamedPipeClientStream(".", name, PipeDirection.InOut, PipeOptions.Asynchronous | PipeOptions.WriteThrough, TokenImpersonationLevel.None);
                // Connect throws when the one-second timeout runs out, and the catch turns that
                // into a false return. ReadMode can only be set once the pipe is connected.
                clientPipe.Connect(1000);
                clientPipe.ReadMode = PipeTransmissionMode.Message;
                clientReader = new StreamReader(clientPipe, Encoding.UTF8);
                clientWriter = new StreamWriter(clientPipe, Encoding.UTF8);
                // AutoFlush sends each WriteLine at once instead of leaving it in the writer's
                // buffer.
                clientWriter.AutoFlush = true;
                return true;
            }
            catch (Exception ex)
            {
                clientPipe.Dispose();
                clientPipe = null;
            }
            return false;
        }

        public bool Connect()
        {
            try
            {
                clientPipe.Connect(1000);
                clientPipe.ReadMode = PipeTransmissionMode.Message;
                return true;
            }
            catch (Exception ex)
            {
            }
            return false;
        }

        public bool isConnect()
        {
            return clientPipe != null && clientPipe.IsConnected;
        }

        public bool Read()
        {
            if (!clientPipe.IsConnected)
                return false;
            try
            {
                // A null line leaves the properties as they were and still returns true. An
                // exception from reading or from TextSplit returns false.
                string strRcv = clientReader.ReadLine();
                if (strRcv != null)
                {
                    Message = strRcv;
                    Msg_Split(strRcv);
                }
                return true;
            }
            catch (Exception ex)
            {
                return false;
            }
        }
        public bool write(string msg)
        {
            if (!clientPipe.IsConnected)
                return false;
            try
            {
                clientWriter.WriteLine(msg);
                return true;
            }
            catch (Exception ex)
            {
            }
            return false;
        }


        public void Msg_Split(string message)
        {

            split_Text.TextSplit(message);
            Get_Magic = split_Text.Magic;
            Get_Version = split_Text.Version;
            Get_Body = split_Text.Body;
        }

    }

    public class Split_Text
    {

        public string Magic { get; set; }

        public string Version { get; set; }

        public string Body { get; set; }

        public string Status { get; set; }


        /// <summary>
        /// Expects a line such as "{A:89ABCDEF,B:_01_00,C:7}". Braces are trimmed from both ends,
        /// and the first three comma fields become Magic, Version and Body in that order. Each
        /// value is the text between the field's first and second colon, giving Magic "89ABCDEF",
        /// Version "_01_00" and Body "7". Fewer than three fields, or a field without a colon,
        /// throws IndexOutOfRangeException.
        /// </summary>
        public void TextSplit(string jsonText)
        {
            //去除头尾符号
            jsonText = jsonText.Trim('{');
            jsonText = jsonText.Trim('}');

            //以，分割
            string[] strArr = jsonText.Split(',');
            //取第一段

            string[] subStrArr1 = strArr[0].Split(':');
            Magic = subStrArr1[1];

            string[] subStrArr2 = strArr[1].Split(':');
            Version = subStrArr2[1];

            string[] subStrArr3 = strArr[2].Split(':');
            Body = subStrArr3[1];
        }

    }

}
