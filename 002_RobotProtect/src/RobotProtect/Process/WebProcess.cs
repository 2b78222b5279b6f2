using System;
using System.IO;

namespace RobotProtect.Process
{
    public class WebProcess
    {
        public static void Process(Msg.Web obj,com.Client myClient)
        {
            string act = obj.Act.ToLower();
            if (act == "userinfo")
            {
                int companyID = obj.Data.ReadInt();
                string validate = obj.Data.ReadUTF();
                string host = obj.Data.ReadUTF();
                host = host.Replace("http://", "");
                com.Data.Instance.CompanyID = companyID;
                com.Data.Instance.Validate = validate;
                com.Data.Instance.Host = host;
            }
            else if (act == "protect")//卤拢禄陇鹿陇艗脷
            {
                if (!com.Data.Instance.IsProtect)
                {
                    com.Data.Instance.HandTime = DateTime.Now;
                    com.Data.Instance.IsProtect = true;
                }
            }
            else if (act == "hand")//禄禄脢卤录盲
            {
                com.Data.Instance.HandTime = DateTime.Now;
            }
            else if (act == "noprotect")//潞脧卤脵卤拢禄陇鹿陇艗脷
            {
                com.Data.Instance.IsProtect = false;
            }
            else if (act == "renew")//脕垄录麓露脩脗芒鹿陇脪戮录鹿潞脧禄禄脢卤录盲
            {
                if (com.Data.Instance.FlashClient != null)
                {
                    Msg.Web web = new Msg.Web();
                    web.Act = "refresh";
                    com.Server.Instance.SendMsg(com.Data.Instance.FlashClient, web);
                }
            }
            else if (act == "protect_login")//掳艗禄颅麓芦赂酶录贸录壤鹿露碌陆碌脛驴莽麓芦赂酶
            {
                com.Data.Instance.FlashClient = myClient;
            }
        }

        public static void Process(string msg)
        {
            string value = msg.Trim();
            string[] arrList = value.Split('|');
            string act = arrList[0].ToLower();
            if (act == "userinfo")
            {
                int companyID = int.Parse(arrList[1]);
                string validate = arrList[2];
                string host = arrList[3];
                host = host.Replace("http://", "");
                com.Data.Instance.CompanyID = companyID;
                com.Data.Instance.Validate = validate;
                com.Data.Instance.Host = host;
            }
            else if (act == "protect")//卤拢禄陇鹿陇艗脷
            {
                if (!com.Data.Instance.IsProtect)
                {
                    com.Data.Instance.HandTime = DateTime.Now;
                    com.Data.Instance.IsProtect = true;
                }
            }
            else if (act == "hand")//禄禄脢卤录盲
            {
                com.Data.Instance.HandTime = DateTime.Now;
            }
            else if (act == "noprotect")//潞脧卤脵卤拢禄陇鹿陇艗脷
            {
                com.Data.Instance.IsProtect = false;
            }
            else if (act == "renew")//脕垄录麓露脩脗芒鹿陇脪戮录鹿潞脧禄禄脢卤录盲
            {
                if (com.Data.Instance.FlashClient != null)
                {
                    Msg.Web web = new Msg.Web();
                    web.Act = "refresh";
                    com.Server.Instance.SendMsg(com.Data.Instance.FlashClient, web);
                }
            }
            else if (act == "protect_login")//掳艗禄颅麓芦赂酶录贸录壤鹿露碌陆碌脛驴莽麓芦赂酶
            {
                
            }
        }
        /// <summary>
        /// 脰麓脨脨脠脮脰戮
        /// </summary>
        /// <param name="msg"></param>
        public static void SaveLog(string msg)
        {
            string file = "protect_" + DateTime.Now.ToString("yyyyMMdd")+".txt";
            StreamWriter sw = File.AppendText(file);
            sw.Write(msg+"\r\n");
            sw.Flush();
            sw.Close();
        }
    }
}
