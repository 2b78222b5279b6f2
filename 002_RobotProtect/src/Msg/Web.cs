using System;
using FluorineFx;
using FluorineFx.AMF3;
namespace Msg
{
    [Serializable]
    public class Web
    {
        public string Act = "";
        public Int16 Result = 0;
        public ByteArray Data = new ByteArray();
    }
}
