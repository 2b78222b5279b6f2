using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using com;
using RobotProtect.Process;
using Xunit;

namespace Tests
{
    // The server and com.Data are singletons: the tests of this class run one after another.
    public class RobotProtectTests
    {
        static RobotProtectTests()
        {
            Server.Instance.Start();
        }

        private static Socket Connect()
        {
            Socket socket = new Socket(AddressFamily.InterNetwork, SocketType.Stream, ProtocolType.Tcp);
            socket.NoDelay = true;
            socket.ReceiveTimeout = 5000;
            socket.Connect(Server.Instance.HomeServerIP, Server.Instance.Port);
            return socket;
        }

        private static void WaitFor(Func<bool> condition)
        {
            for (int i = 0; i < 250 && !condition(); i++)
                Thread.Sleep(20);
            Assert.True(condition());
        }

        private static byte[] Receive(Socket socket, int count)
        {
            byte[] bytes = new byte[count];
            for (int n = 0; n < count; )
                n += socket.Receive(bytes, n, count - n, SocketFlags.None);
            return bytes;
        }

        // AMF3 string: U29 (byte count << 1 | 1), then UTF-8 (the strings here are short).
        private static IEnumerable<byte> Amf3String(string s)
        {
            byte[] bytes = Encoding.UTF8.GetBytes(s);
            return new byte[] { (byte)(bytes.Length << 1 | 1) }.Concat(bytes);
        }

        // A frame holding one Msg.Web: 4-byte big-endian length, then the AMF3 object with inline
        // traits (3 sealed members), Act as a string, Result as integer 0, Data as a ByteArray.
        private static byte[] WebFrame(string act, params byte[] data)
        {
            List<byte> obj = new List<byte> { 0x0A, 0x33 };
            foreach (string s in new[] { "Msg.Web", "Act", "Result", "Data" })
                obj.AddRange(Amf3String(s));
            obj.Add(0x06);
            obj.AddRange(Amf3String(act));
            obj.AddRange(new byte[] { 0x04, 0x00, 0x0C, (byte)(data.Length << 1 | 1) });
            obj.AddRange(data);
            return new byte[] { 0, 0, 0, (byte)obj.Count }.Concat(obj).ToArray();
        }

        // Data of userinfo: a big-endian int, then two UTF strings (unsigned 16-bit length, UTF-8).
        private static byte[] UserInfo(int companyID, string validate, string host)
        {
            List<byte> data = new List<byte> { (byte)(companyID >> 24), (byte)(companyID >> 16), (byte)(companyID >> 8), (byte)companyID };
            foreach (string s in new[] { validate, host })
            {
                byte[] bytes = Encoding.UTF8.GetBytes(s);
                data.AddRange(new byte[] { (byte)(bytes.Length >> 8), (byte)bytes.Length });
                data.AddRange(bytes);
            }
            return data.ToArray();
        }

        [Fact]
        public void MainAppliesEachTypedLine()
        {
            Data.Instance.IsProtect = false;
            Console.SetIn(new StringReader("userinfo|12|key|http://host.example\nuserinfo|not a number\nprotect\n"));

            RobotProtect.Program.Main(new string[0]);

            Assert.Equal(12, Data.Instance.CompanyID);
            Assert.Equal("key", Data.Instance.Validate);
            Assert.Equal("host.example", Data.Instance.Host);
            Assert.True(Data.Instance.IsProtect);
        }

        [Fact]
        public void PolicyRequestGetsPolicyThenClose()
        {
            using (Socket socket = Connect())
            {
                socket.Send(Encoding.UTF8.GetBytes("<policy-file-request/>\0"));
                byte[] buffer = new byte[1024];
                int n = 0, read;
                while ((read = socket.Receive(buffer, n, buffer.Length - n, SocketFlags.None)) > 0)
                    n += read;
                string policy = Encoding.UTF8.GetString(buffer, 0, n);
                Assert.StartsWith("<?xml", policy);
                Assert.Contains("<allow-access-from domain=\"*\" to-ports=\"*\" />", policy);
                Assert.EndsWith("</cross-domain-policy>\0", policy);
            }
        }

        [Fact]
        public void FramesChangeDataAndRenewRefreshesFlashClient()
        {
            using (Socket flash = Connect())
            using (Socket page = Connect())
            {
                flash.Send(WebFrame("protect_login"));
                WaitFor(() => Data.Instance.FlashClient != null && Data.Instance.FlashClient.UserEP == flash.LocalEndPoint.ToString());

                page.Send(WebFrame("userinfo", UserInfo(21, "key21", "http://host21.example")));
                WaitFor(() => Data.Instance.CompanyID == 21);
                Assert.Equal("key21", Data.Instance.Validate);
                Assert.Equal("host21.example", Data.Instance.Host);

                DateTime old = DateTime.Now.AddHours(-1);
                Data.Instance.IsProtect = false;
                Data.Instance.HandTime = old;
                page.Send(WebFrame("protect"));
                WaitFor(() => Data.Instance.IsProtect);
                Assert.True(Data.Instance.HandTime > old);

                // Already protected: protect leaves HandTime; both frames come in one write.
                Data.Instance.HandTime = old;
                page.Send(WebFrame("protect").Concat(WebFrame("userinfo", UserInfo(22, "k", "h"))).ToArray());
                WaitFor(() => Data.Instance.CompanyID == 22);
                Assert.Equal(old, Data.Instance.HandTime);

                page.Send(WebFrame("hand"));
                WaitFor(() => Data.Instance.HandTime > old);
                page.Send(WebFrame("noprotect"));
                WaitFor(() => !Data.Instance.IsProtect);

                page.Send(WebFrame("renew"));
                byte[] expected = WebFrame("refresh");
                Assert.Equal(expected, Receive(flash, expected.Length));
            }
        }

        [Fact]
        public void FrameSplitOverTwoReceivesIsJoined()
        {
            using (Socket socket = Connect())
            {
                // Inside the length (1+3, 3+1), right after the length, inside the object.
                foreach (int cut in new[] { 1, 3, 4, 10 })
                {
                    byte[] frame = WebFrame("userinfo", UserInfo(100 + cut, "k", "h"));
                    socket.Send(frame, 0, cut, SocketFlags.None);
                    Thread.Sleep(200);
                    socket.Send(frame, cut, frame.Length - cut, SocketFlags.None);
                    WaitFor(() => Data.Instance.CompanyID == 100 + cut);
                }
            }
        }

        [Fact]
        public void SendAllMsgReachesEveryClientAndClosedClientsAreRemoved()
        {
            Socket first = Connect();
            using (Socket second = Connect())
            {
                string firstEP = first.LocalEndPoint.ToString();
                WaitFor(() => Server.Instance.clients.ContainsKey(firstEP) && Server.Instance.clients.ContainsKey(second.LocalEndPoint.ToString()));
                Msg.Web web = new Msg.Web();
                web.Act = "notice";

                Server.Instance.SendAllMsg(web);

                byte[] expected = WebFrame("notice");
                Assert.Equal(expected, Receive(first, expected.Length));
                Assert.Equal(expected, Receive(second, expected.Length));
                first.Close();
                WaitFor(() => !Server.Instance.clients.ContainsKey(firstEP));
            }
        }

        [Fact]
        public void SaveLogAppendsLine()
        {
            string file = "protect_" + DateTime.Now.ToString("yyyyMMdd") + ".txt";
            string before = File.Exists(file) ? File.ReadAllText(file) : "";

            WebProcess.SaveLog("saved line");

            Assert.Equal(before + "saved line\r\n", File.ReadAllText(file));
        }
    }
}
