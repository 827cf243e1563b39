// Small working replacement of the ReaL protocol runtime that src/IDL is generated against, which
// can't be had here: a packet buffer, the Protocol base with its field writers and readers, and the
// factory broker that turns a received packet back into a message. A message starts with its header,
// the repository_id() string; numbers are little-endian.
using System;
using System.Collections.Generic;
using System.Text;

namespace ReaL
{
	/// <summary>
	/// A growable byte buffer with a read position.
	/// </summary>
	public class Packet
	{
		byte[] buffer;
		int length;
		int readPosition;

		public Packet(){
			buffer = new byte[256];
		}

		public Packet( byte[] data ){
			buffer = data;
			length = data.Length;
		}

		public byte[] ToArray(){
			byte[] data = new byte[length];
			Array.Copy(buffer, data, length);
			return data;
		}

		public void Write( byte[] data ){
			if (length + data.Length > buffer.Length)
				Array.Resize(ref buffer, Math.Max(buffer.Length * 2, length + data.Length));
			Array.Copy(data, 0, buffer, length, data.Length);
			length += data.Length;
		}

		public byte[] Read( int count ){
			if (readPosition + count > length)
				throw new InvalidOperationException("read past the end of the packet");
			byte[] data = new byte[count];
			Array.Copy(buffer, readPosition, data, 0, count);
			readPosition += count;
			return data;
		}
	}

	public abstract class Protocol
	{
		public abstract Protocol Create();
		public abstract string repository_id();
		public abstract void Init();
		public abstract ProtocolFactory factoryObject();
		public abstract void WritePacket( Packet packet );
		public abstract void ReadPacket( Packet packet );

		/// <summary>
		/// The message's header.
		/// </summary>
		static public void Write( Packet packet, Protocol arg ){ Write(packet, arg.repository_id()); }

		static public void Write( Packet packet, byte arg ){ packet.Write(new byte[] { arg }); }
		static public void Write( Packet packet, short arg ){ packet.Write(BitConverter.GetBytes(arg)); }
		static public void Write( Packet packet, int arg ){ packet.Write(BitConverter.GetBytes(arg)); }
		static public void Write( Packet packet, double arg ){ packet.Write(BitConverter.GetBytes(arg)); }
		static public void Write( Packet packet, string arg ){
			byte[] data = Encoding.UTF8.GetBytes(arg);
			Write(packet, data.Length);
			packet.Write(data);
		}

		static public void Read( Packet packet, ref byte arg ){ arg = packet.Read(1)[0]; }
		static public void Read( Packet packet, ref short arg ){ arg = BitConverter.ToInt16(packet.Read(2), 0); }
		static public void Read( Packet packet, ref int arg ){ arg = BitConverter.ToInt32(packet.Read(4), 0); }
		static public void Read( Packet packet, ref double arg ){ arg = BitConverter.ToDouble(packet.Read(8), 0); }
		static public void Read( Packet packet, ref string arg ){
			int count = 0;
			Read(packet, ref count);
			arg = Encoding.UTF8.GetString(packet.Read(count));
		}
	}

	public abstract class ProtocolFactory
	{
		public abstract Protocol Create();
		public abstract string repository_id();

		/// <summary>
		/// A new, initialised message of this factory.
		/// </summary>
		public Protocol getProtocol(){
			Protocol protocol = Create();
			protocol.Init();
			return protocol;
		}
	}

	public static class ProtocolBroker
	{
		static readonly Dictionary<string, ProtocolFactory> factories = new Dictionary<string, ProtocolFactory>();

		static public ProtocolFactory registProtocolFactory( string module, int id, ProtocolFactory factory ){
			lock (factories)
				factories[factory.repository_id()] = factory;
			return factory;
		}

		/// <summary>
		/// Reads a packet's header and returns a new message of the factory registered for it, its
		/// body read from the rest of the packet.
		/// </summary>
		static public Protocol Read( Packet packet ){
			string id = null;
			Protocol.Read(packet, ref id);
			ProtocolFactory factory;
			lock (factories)
				factory = factories[id];
			Protocol protocol = factory.getProtocol();
			protocol.ReadPacket(packet);
			return protocol;
		}
	}
}
