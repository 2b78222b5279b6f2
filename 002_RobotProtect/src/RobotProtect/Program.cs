using System;

namespace RobotProtect
{
    public class Program
    {
        public static void Main(string[] args)
        {
            com.Server.Instance.Start();
            string line;
            while ((line = Console.ReadLine()) != null)
            {
                try
                {
                    Process.WebProcess.Process(line);
                }
                catch (Exception)
                {
                }
            }
        }
    }
}
