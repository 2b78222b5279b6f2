using System;
using System.Collections.Generic;
using System.Text;
using System.Net;
using System.Net.Sockets;
using System.IO;
using FluorineFx;
using FluorineFx.AMF3;
using RobotProtect.Process;

namespace com
{
    public class Client
    {
        private Socket sock;
        public string UserEP = "";
        public byte[] buffer = new byte[1024];
        private bool isClose = false;
        public MemoryStream RecMsg = new MemoryStream();
        public int RecLen = 0;
        public Int16 RecStatus = 0;
        public bool IsIssue = false;
        public Client()
        {
            
        }
        public Client(Socket _sock)
        {
            sock = _sock;
            UserEP = _sock.RemoteEndPoint.ToString();
        }
        public Socket Sock
        {
            get { return sock; }
            set { sock = value; }
        }
        public bool IsClose
        {
            get { return isClose; }
            set { isClose = value; }
        }
    }

    public class Server
    {
        private Socket _svrSock;
        private static Server _instance;
        public static Server Instance
        {
            get
            {
                if (_instance == null)
                {
                    _instance = new Server();
                    return _instance;
                }
                return _instance;
            }
        }
        public string HomeServerIP = "127.0.0.1";
        public int Port = 5289;
        public Dictionary<string, Client> clients = new Dictionary<string, Client>();
        public bool IsConnect = false;
        private string policyStr = "";
        public Server()
        {
            
            #region 脡猫脰脙陆脦虏脽脳录脦脛录镁
            policyStr = "<?xml version=\"1.0\" encoding=\"utf-8\" ?><cross-domain-policy>";
            policyStr += "<site-control permitted-cross-domain-policies=\"all\"/>";
            policyStr += "<allow-access-from domain=\"*\" to-ports=\"*\" />";
            policyStr += "</cross-domain-policy>";
            policyStr += "\0";
            #endregion
            IPHostEntry serverIpHostEntry = Dns.Resolve(HomeServerIP);
            _svrSock = new Socket(AddressFamily.InterNetwork, SocketType.Stream, ProtocolType.Tcp);
            IPEndPoint serverIpEndPoint = new IPEndPoint(serverIpHostEntry.AddressList[0], Port);
            _svrSock.Bind(serverIpEndPoint);
            _svrSock.Listen(10000);
        }

        #region ------------赂枚禄脨脰脨麓娄脌铆脡猫卤赂碌脛陆脫脰陆专路芒赂-------------
        public void Start()
        {
            _svrSock.BeginAccept(new AsyncCallback(AcceptConn), /* state param -*/_svrSock);
        }

        /// <summary>
        /// 脕卢陆脫戮卯禄搂露脣
        /// </summary>
        /// <param name="iar"></param>
        protected virtual void AcceptConn(IAsyncResult iar)
        {
            try
            {
                Socket oldserver = (Socket)iar.AsyncState;
                Socket client = oldserver.EndAccept(iar);
                EndPoint userEP = client.RemoteEndPoint;
                string userEPSTR = userEP.ToString();
                Client myclient = new Client(client);
                if (clients.ContainsKey(userEPSTR))
                {
                    removeCl(userEPSTR);
                }
                clients.Add(userEPSTR, myclient);
                myclient.Sock.BeginReceive(myclient.buffer, 0, myclient.buffer.Length, SocketFlags.None
                    , new AsyncCallback(ReceiveData), myclient.Sock);
            }
            catch
            {
            }
            try
            {
                _svrSock.BeginAccept(new AsyncCallback(AcceptConn), _svrSock);
            }
            catch
            {
            }
        }

        /// <summary>
        /// 脤谩脠隆脫脙禄搂露脣陆脫驴脷
        /// </summary>
        private void removeCl(string userEP)
        {
            if (clients.ContainsKey(userEP))
            {
                try
                {
                    clients[userEP].Sock.Shutdown(System.Net.Sockets.SocketShutdown.Both);
                    clients[userEP].Sock.Close();
                    clients[userEP].IsClose = true;
                    clients.Remove(userEP);
                }
                catch
                {
                }
            }
        }
        #endregion
        #region 路垄脣脥隆筐陆脫脢脮脧没脧垄

        /// <summary>
        /// 路垄脣脥脧没脧垄禄陆脽漏鹿媒
        /// </summary>
        /// <param name="obj"></param>
        public void SendMsg(Client myClient, object obj)
        {
            if (myClient == null)
            {
                return;
            }
            try
            {
                ByteArray ba = new ByteArray();
                ba.WriteObject(obj);
                int objLen = (int)ba.Length;
                ba = new ByteArray();
                ba.WriteInt(objLen);
                ba.WriteObject(obj);
                byte[] buff = new byte[ba.Length];
                ba.Position = 0;
                ba.ReadBytes(buff, 0, (uint)buff.Length);
                myClient.Sock.BeginSend(buff, 0, buff.Length,
                    SocketFlags.None, new AsyncCallback(OnSend), myClient.Sock);
            }
            catch
            {
                myClient.Sock.Shutdown(SocketShutdown.Both);
                myClient.Sock.Close();
                myClient.Sock = null;
            }
           
        }

        /// <summary>
        /// 路垄脣脥脧没脧垄鲁枚鹿脳碌陆脣霉脫脨路镁脦帽脝梅
        /// </summary>
        /// <param name="obj"></param>
        public void SendAllMsg(object obj)
        {
            ByteArray ba = new ByteArray();
            ba.WriteObject(obj);
            int objLen = (int)ba.Length;
            ba = new ByteArray();
            ba.WriteInt(objLen);
            ba.WriteObject(obj);
            byte[] buff = new byte[ba.Length];
            ba.Position = 0;
            ba.ReadBytes(buff, 0, (uint)buff.Length);
            Client myClient;
            foreach (System.Collections.Generic.KeyValuePair<string, Client> varKpair in this.clients)
            {
                myClient = clients[varKpair.Key];
                if (myClient == null) continue;
                if (myClient.IsClose) continue;
                try
                {
                    myClient.Sock.BeginSend(buff, 0, buff.Length, SocketFlags.None
                        , new AsyncCallback(OnSend), myClient.Sock);
                }
                catch
                {
                    myClient.IsClose = true;
                }
            }
        }
        /// <summary>
        /// 路垄脣脥脢脗录镁禄赂碌梅脫脙
        /// </summary>
        /// <param name="ar"></param>
        private void OnSend(IAsyncResult ar)
        {
            Socket client = (Socket)ar.AsyncState;
            try
            {
                client.EndSend(ar);
            }
            catch
            {
            }
        }
        #endregion
        #region 陆脫脢脮脧没脧垄
        /// <summary>
        /// 陆脫脢脮脧没脧垄
        /// </summary>
        /// <param name="iar"></param>
        protected virtual void ReceiveData(IAsyncResult iar)
        {
            Socket sockSend = (Socket)iar.AsyncState;
            int dataLen = 0;
            try
            {
                dataLen = sockSend.EndReceive(iar);
                string userEP = sockSend.RemoteEndPoint.ToString();
                if (dataLen <= 0)
                {
                    removeCl(userEP);
                    return;
                }
                Client serverCL = getClient(userEP);
                if (serverCL == null)
                {
                    return;
                }
                #region 路氓路脧禄脴赂麓Flash脢脣陆脟
                if (dataLen > 5)
                {
                    if (dataLen == 23)
                    {
                        string rcvMsg = System.Text.Encoding.UTF8.GetString(serverCL.buffer, 0, dataLen - 1);
                        if (rcvMsg.Contains("<policy-file-request/>"))
                        {
                            byte[] bytes = Encoding.UTF8.GetBytes(policyStr);
                            serverCL.Sock.Send(bytes, bytes.Length,
                              SocketFlags.None);
                            removeCl(serverCL.UserEP);
                            return;
                        }
                    }
                }
                #endregion

                int pos = 0;
                int whileLen = 0;
                while (true)
                {
                    int length = 0;
                    #region 潞脧卤脵脡脧麓脦脢媒戮脻虏驴路脰脢媒戮脻
                    if (serverCL.RecLen > 0 && serverCL.RecStatus == 1)//虏脨虏谩拢禄
                    {
                        serverCL.RecMsg.Write(serverCL.buffer, pos, serverCL.RecLen);
                        ByteArray tempba2 = new ByteArray(serverCL.RecMsg);
                        object obj2 = tempba2.ReadObject();
                        MsgProcess.GetMsgProcess(Instance,obj2, serverCL);
                        #region 脟氓禄禄脌脿虏
                        serverCL.RecMsg = new MemoryStream();
                        pos = pos + serverCL.RecLen;
                        serverCL.RecLen = 0;
                        serverCL.RecStatus = 0;
                        #endregion
                    }
                    else if (serverCL.RecLen > 0 && serverCL.RecStatus == 2)
                    {
                        serverCL.RecMsg.Write(serverCL.buffer, pos, 4 - serverCL.RecLen);
                        ByteArray tempba2 = new ByteArray(serverCL.RecMsg);
                        length = tempba2.ReadInt();
                        #region 脟氓禄禄脌脿虏
                        serverCL.RecMsg = new MemoryStream();
                        pos = pos + 4 - serverCL.RecLen;
                        serverCL.RecLen = 0;
                        serverCL.RecStatus = 0;
                        #endregion
                    }
                    #endregion
                    if (length == 0 && (dataLen - pos)>=4)
                    {
                        MemoryStream ms2 = new MemoryStream(serverCL.buffer, pos,  4);
                        ByteArray tempba2 = new ByteArray(ms2);
                        length = tempba2.ReadInt();
                        pos += 4;
                        tempba2 = null;
                        ms2.Close();
                        ms2 = null;
                    }
                    else if (length == 0 &&  dataLen - pos < 4)
                    {
                        serverCL.RecMsg.Write(serverCL.buffer, pos, dataLen - pos);
                        serverCL.RecLen = dataLen - pos;
                        serverCL.RecStatus = 2;
                        break;
                    }
                    int leftlen = dataLen - pos;
                    if (leftlen <= 0 && length == 0)
                    {
                        break;
                    }
                    if (leftlen < length)
                    {
                        serverCL.RecMsg.Write(serverCL.buffer, pos, leftlen);
                        serverCL.RecLen = length - leftlen;
                        serverCL.RecStatus = 1;
                        break;
                    }
                    MemoryStream ms = new MemoryStream(serverCL.buffer, pos, length);
                    ByteArray tempba = new ByteArray(ms);
                    object obj = tempba.ReadObject();
                    string classfullname = obj.GetType().ToString();//禄帽碌脙脌脿拢卢虏禄掳眉潞--魔禄脟FULLNAME
                    MsgProcess.GetMsgProcess(Instance,obj, serverCL);
                    pos = pos + length;
                    if (pos >= dataLen)
                    {
                        break;
                    }
                    whileLen++;
                    if (whileLen >= 100)
                    {
                        break;
                    }
                }
                serverCL.buffer = new byte[1024];
                serverCL.Sock.BeginReceive(serverCL.buffer, 0, serverCL.buffer.Length, SocketFlags.None, new AsyncCallback(ReceiveData), serverCL.Sock);
            }
            catch (System.Exception)
            {
            }
        }
        #endregion
        #region 禄帽碌脙脫脙禄搂露脣
        public Client getClient(string userEP)
        {
            if (clients.ContainsKey(userEP))
            {
                return clients[userEP];
            }
            return null;
        }
        #endregion



    }

    public class StateObject
    {
        public Socket workSocket = null;
        public const int BufferSize = 256;
        public byte[] buffer = new byte[BufferSize];
        public StringBuilder sb = new StringBuilder();
    }

    public class Data
    {
        private static Data _instance;
        public static Data Instance
        {
            get
            {
                if (_instance == null)
                {
                    _instance = new Data();
                    return _instance;
                }
                return _instance;
            }
        }
        public Client RobotClient = new Client();
        public int CompanyID = 0;
        public string Validate = "";
        public string Host = "";
        public Client FlashClient = null;
        public bool IsProtect = false;
        public DateTime HandTime = DateTime.Now;
    }
}
