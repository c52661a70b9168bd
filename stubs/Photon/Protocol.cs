// Stand-in for Photon's wire protocol (Photon is not on this machine): the frames between the Photon client stand-in and the game server stand-in.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace ExitGames.Client.Photon.Wire
{
	public class WireMessage
	{
		public byte Kind;
		public byte Code;
		public short ReturnCode;
		public string DebugMessage;
		public Dictionary<byte, object> Parameters = new Dictionary<byte, object>();
	}

	// Frame: int32 length + body. Body: kind, code, return code, debug message, parameters.
	// A value is a type tag and its data; an array carries its element type, so int[][] and object[][] come back as sent.
	public static class WireCodec
	{
		public const byte Request = 0, Response = 1, SystemOp = 2;
		public const byte JoinLobby = 229, JoinRoom = 226;
		public const byte RoomName = 255, PlayerCount = 254;

		const byte ArrayTag = 9, DictionaryTag = 10;
		static readonly Type[] types = { typeof(object), typeof(byte), typeof(bool), typeof(short), typeof(int), typeof(long), typeof(float), typeof(double), typeof(string) };

		public static void Write(Stream s, WireMessage m)
		{
			MemoryStream body = new MemoryStream();
			BinaryWriter w = new BinaryWriter(body, Encoding.UTF8);
			w.Write(0);
			w.Write(m.Kind);
			w.Write(m.Code);
			w.Write(m.ReturnCode);
			WriteValue(w, m.DebugMessage);
			WriteDictionary(w, m.Parameters ?? new Dictionary<byte, object>());
			w.Seek(0, SeekOrigin.Begin);
			w.Write((int)body.Length - 4);
			w.Flush();
			s.Write(body.GetBuffer(), 0, (int)body.Length);
			s.Flush();
		}

		public static WireMessage Read(Stream s)
		{
			byte[] head = ReadExactly(s, 4, true);
			if (head == null) return null;
			BinaryReader r = new BinaryReader(new MemoryStream(ReadExactly(s, BitConverter.ToInt32(head, 0), false)), Encoding.UTF8);
			WireMessage m = new WireMessage();
			m.Kind = r.ReadByte();
			m.Code = r.ReadByte();
			m.ReturnCode = r.ReadInt16();
			m.DebugMessage = (string)ReadValue(r);
			m.Parameters = ReadDictionary(r);
			return m;
		}

		static byte[] ReadExactly(Stream s, int count, bool endAllowed)
		{
			byte[] buffer = new byte[count];
			int read = 0;
			while (read < count) {
				int n = s.Read(buffer, read, count - read);
				if (n == 0) {
					if (read == 0 && endAllowed) return null;
					throw new EndOfStreamException("Connection closed inside a frame");
				}
				read += n;
			}
			return buffer;
		}

		static void WriteDictionary(BinaryWriter w, Dictionary<byte, object> d)
		{
			w.Write(d.Count);
			foreach (KeyValuePair<byte, object> entry in d) {
				w.Write(entry.Key);
				WriteValue(w, entry.Value);
			}
		}

		static Dictionary<byte, object> ReadDictionary(BinaryReader r)
		{
			int count = r.ReadInt32();
			Dictionary<byte, object> d = new Dictionary<byte, object>(count);
			for (int i = 0; i < count; i++) {
				byte key = r.ReadByte();
				d[key] = ReadValue(r);
			}
			return d;
		}

		static void WriteType(BinaryWriter w, Type t)
		{
			if (t.IsEnum) t = typeof(int);
			int index = Array.IndexOf(types, t);
			if (index >= 0) {
				w.Write((byte)index);
			} else if (t.IsArray) {
				w.Write(ArrayTag);
				WriteType(w, t.GetElementType());
			} else if (t == typeof(Dictionary<byte, object>)) {
				w.Write(DictionaryTag);
			} else {
				// Any type outside this list, Photon's Hashtable among them, throws here, whereas
				// Photon's own serializer can carry a Hashtable.
				throw new NotSupportedException("Cannot send a value of type " + t);
			}
		}

		static Type ReadType(BinaryReader r)
		{
			byte tag = r.ReadByte();
			if (tag == ArrayTag) return ReadType(r).MakeArrayType();
			if (tag == DictionaryTag) return typeof(Dictionary<byte, object>);
			return types[tag];
		}

		static void WriteValue(BinaryWriter w, object v)
		{
			if (v == null) {
				w.Write((byte)0);
				return;
			}
			WriteType(w, v.GetType());
			if (v is Enum) w.Write(Convert.ToInt32(v));
			else if (v is byte b) w.Write(b);
			else if (v is bool z) w.Write(z);
			else if (v is short h) w.Write(h);
			else if (v is int i) w.Write(i);
			else if (v is long l) w.Write(l);
			else if (v is float f) w.Write(f);
			else if (v is double d) w.Write(d);
			else if (v is string s) w.Write(s);
			else if (v is Array a) {
				w.Write(a.Length);
				foreach (object item in a) WriteValue(w, item);
			} else WriteDictionary(w, (Dictionary<byte, object>)v);
		}

		static object ReadValue(BinaryReader r)
		{
			Type t = ReadType(r);
			if (t == typeof(object)) return null;
			if (t == typeof(byte)) return r.ReadByte();
			if (t == typeof(bool)) return r.ReadBoolean();
			if (t == typeof(short)) return r.ReadInt16();
			if (t == typeof(int)) return r.ReadInt32();
			if (t == typeof(long)) return r.ReadInt64();
			if (t == typeof(float)) return r.ReadSingle();
			if (t == typeof(double)) return r.ReadDouble();
			if (t == typeof(string)) return r.ReadString();
			if (t.IsArray) {
				Array a = Array.CreateInstance(t.GetElementType(), r.ReadInt32());
				for (int i = 0; i < a.Length; i++) a.SetValue(ReadValue(r), i);
				return a;
			}
			return ReadDictionary(r);
		}
	}
}
