/*
 * Stand-in for FluorineFx, which no package registry here serves: only the ByteArray members that
 * RobotProtect calls, written from its callers and Flash's ByteArray/AMF3 format (big-endian).
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Text;

namespace FluorineFx.AMF3
{
    public class ByteArray
    {
        private class Traits
        {
            public string Name;
            public bool Dynamic;
            public string[] Members;
        }

        private readonly MemoryStream stream;
        private List<string> strings;
        private List<object> objects;
        private List<Traits> traits;

        public ByteArray()
        {
            stream = new MemoryStream();
        }

        public ByteArray(MemoryStream ms)
        {
            stream = new MemoryStream();
            stream.Write(ms.ToArray(), 0, (int)ms.Length);
            stream.Position = 0;
        }

        public uint Length
        {
            get { return (uint)stream.Length; }
        }

        public uint Position
        {
            get { return (uint)stream.Position; }
            set { stream.Position = value; }
        }

        public void WriteInt(int value)
        {
            stream.Write(new byte[] { (byte)(value >> 24), (byte)(value >> 16), (byte)(value >> 8), (byte)value }, 0, 4);
        }

        public int ReadInt()
        {
            byte[] b = Read(4);
            return (b[0] << 24) | (b[1] << 16) | (b[2] << 8) | b[3];
        }

        public string ReadUTF()
        {
            byte[] b = Read(2);
            return Encoding.UTF8.GetString(Read((b[0] << 8) | b[1]));
        }

        public void ReadBytes(byte[] bytes, uint offset, uint length)
        {
            Array.Copy(Read((int)length), 0, bytes, offset, length);
        }

        public void WriteObject(object value)
        {
            ResetTables();
            WriteValue(value);
        }

        public object ReadObject()
        {
            ResetTables();
            return ReadValue();
        }

        private void ResetTables()
        {
            strings = new List<string>();
            objects = new List<object>();
            traits = new List<Traits>();
        }

        private byte[] Read(int count)
        {
            byte[] b = new byte[count];
            if (stream.Read(b, 0, count) < count)
                throw new EndOfStreamException();
            return b;
        }

        private int ReadByte()
        {
            return Read(1)[0];
        }

        private int ReadU29()
        {
            int value = 0;
            for (int i = 0; i < 3; i++)
            {
                int b = ReadByte();
                if (b < 0x80)
                    return (value << 7) | b;
                value = (value << 7) | (b & 0x7F);
            }
            return (value << 8) | ReadByte();
        }

        private void WriteU29(int value)
        {
            value &= 0x1FFFFFFF;
            if (value >= 0x200000)
                stream.Write(new byte[] { (byte)(value >> 22 | 0x80), (byte)(value >> 15 | 0x80), (byte)(value >> 8 | 0x80), (byte)value }, 0, 4);
            else if (value >= 0x4000)
                stream.Write(new byte[] { (byte)(value >> 14 | 0x80), (byte)(value >> 7 | 0x80), (byte)(value & 0x7F) }, 0, 3);
            else if (value >= 0x80)
                stream.Write(new byte[] { (byte)(value >> 7 | 0x80), (byte)(value & 0x7F) }, 0, 2);
            else
                stream.WriteByte((byte)value);
        }

        private object ReadValue()
        {
            int marker = ReadByte();
            switch (marker)
            {
                case 0x00:
                case 0x01:
                    return null;
                case 0x02:
                    return false;
                case 0x03:
                    return true;
                case 0x04:
                    int value = ReadU29();
                    return (value & 0x10000000) != 0 ? value - 0x20000000 : value;
                case 0x05:
                    byte[] b = Read(8);
                    Array.Reverse(b);
                    return BitConverter.ToDouble(b, 0);
                case 0x06:
                    return ReadString();
                case 0x0A:
                    return ReadTypedObject();
                case 0x0C:
                    int header = ReadU29();
                    if ((header & 1) == 0)
                        return objects[header >> 1];
                    ByteArray bytes = new ByteArray(new MemoryStream(Read(header >> 1)));
                    objects.Add(bytes);
                    return bytes;
                default:
                    throw new NotSupportedException("AMF3 marker " + marker);
            }
        }

        private string ReadString()
        {
            int header = ReadU29();
            if ((header & 1) == 0)
                return strings[header >> 1];
            if (header == 1)
                return "";
            string s = Encoding.UTF8.GetString(Read(header >> 1));
            strings.Add(s);
            return s;
        }

        private object ReadTypedObject()
        {
            int header = ReadU29();
            if ((header & 1) == 0)
                return objects[header >> 1];
            Traits t;
            if ((header & 2) == 0)
                t = traits[header >> 2];
            else
            {
                if ((header & 4) != 0)
                    throw new NotSupportedException("externalizable AMF3 object");
                t = new Traits();
                t.Dynamic = (header & 8) != 0;
                t.Name = ReadString();
                t.Members = new string[header >> 4];
                for (int i = 0; i < t.Members.Length; i++)
                    t.Members[i] = ReadString();
                traits.Add(t);
            }
            Type type = null;
            foreach (Assembly assembly in AppDomain.CurrentDomain.GetAssemblies())
                type = type ?? assembly.GetType(t.Name);
            object obj = type != null ? Activator.CreateInstance(type) : new Dictionary<string, object>();
            objects.Add(obj);
            foreach (string member in t.Members)
                SetMember(obj, member, ReadValue());
            for (string name = t.Dynamic ? ReadString() : ""; name != ""; name = ReadString())
                SetMember(obj, name, ReadValue());
            return obj;
        }

        private static void SetMember(object obj, string name, object value)
        {
            Dictionary<string, object> dict = obj as Dictionary<string, object>;
            FieldInfo field = obj.GetType().GetField(name);
            if (dict != null)
                dict[name] = value;
            else if (field != null)
                field.SetValue(obj, value == null || field.FieldType.IsInstanceOfType(value) ? value : Convert.ChangeType(value, field.FieldType));
        }

        private void WriteValue(object value)
        {
            if (value == null)
                stream.WriteByte(0x01);
            else if (value is bool)
                stream.WriteByte((bool)value ? (byte)0x03 : (byte)0x02);
            else if (value is short || value is int || value is double)
            {
                double number = Convert.ToDouble(value);
                if (!(value is double) && number >= -0x10000000 && number < 0x10000000)
                {
                    stream.WriteByte(0x04);
                    WriteU29((int)number);
                    return;
                }
                byte[] b = BitConverter.GetBytes(number);
                Array.Reverse(b);
                stream.WriteByte(0x05);
                stream.Write(b, 0, 8);
            }
            else if (value is string)
            {
                stream.WriteByte(0x06);
                WriteString((string)value);
            }
            else
            {
                stream.WriteByte(value is ByteArray ? (byte)0x0C : (byte)0x0A);
                int index = objects.FindIndex(o => ReferenceEquals(o, value));
                if (index >= 0)
                    WriteU29(index << 1);
                else if (value is ByteArray)
                {
                    objects.Add(value);
                    byte[] bytes = ((ByteArray)value).stream.ToArray();
                    WriteU29(bytes.Length << 1 | 1);
                    stream.Write(bytes, 0, bytes.Length);
                }
                else
                    WriteTypedObject(value);
            }
        }

        private void WriteString(string s)
        {
            int index = strings.IndexOf(s);
            if (s == "")
                stream.WriteByte(0x01);
            else if (index >= 0)
                WriteU29(index << 1);
            else
            {
                strings.Add(s);
                byte[] bytes = Encoding.UTF8.GetBytes(s);
                WriteU29(bytes.Length << 1 | 1);
                stream.Write(bytes, 0, bytes.Length);
            }
        }

        private void WriteTypedObject(object value)
        {
            objects.Add(value);
            FieldInfo[] fields = value.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance);
            int index = traits.FindIndex(t => t.Name == value.GetType().FullName);
            if (index >= 0)
                WriteU29(index << 2 | 1);
            else
            {
                Traits t = new Traits();
                t.Name = value.GetType().FullName;
                traits.Add(t);
                WriteU29(fields.Length << 4 | 3);
                WriteString(t.Name);
                foreach (FieldInfo field in fields)
                    WriteString(field.Name);
            }
            foreach (FieldInfo field in fields)
                WriteValue(field.GetValue(value));
        }
    }
}
