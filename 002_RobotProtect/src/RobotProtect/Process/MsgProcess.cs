using System;
namespace RobotProtect.Process
{
    public class MsgProcess
    {
        /// <summary>
        /// 鲁秤潞贸赂賂獢
        /// </summary>
        /// <param name="obj"></param>
        public static void GetMsgProcess(com.Server server, object obj, com.Client client)
        {
            string objname = obj.GetType().ToString();
            try
            {
                switch (objname)
                {
                    
                    case "Msg.Web":
                        Process.WebProcess.Process((Msg.Web)obj,client);
                        break;
                }
            }
            catch (System.Exception)
            {
            }
        }
    }
}
