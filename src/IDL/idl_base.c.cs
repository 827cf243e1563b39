/*
 * Serializable value types that write themselves to a Packet, and read themselves back, through
 * Protocol's static Write and Read helpers. They are a growable list of doubles, a record of eight
 * 16-bit date and time fields, a list of those records, and a fixed 65536-byte buffer. Each type
 * offers Init to reset, CopyFrom to copy values in, and Compare for element-by-element equality.
 * Each Read consumes values in exactly the order its Write emits them, so the two must change
 * together. SystemDateTime also joins the Protocol framework through a nested factory that
 * Factory.Init registers with ProtocolBroker.
 */
using System;
using System.Collections.Generic;
using ReaL;
namespace IDL{
	// sequence= double
	[Serializable]
	public class DoubleList{
		public List<double> elementVector = new List<double>();
		public DoubleList(){
			Init();
		}

		public void Init(){
			elementVector.Clear();
		}

		/// <summary>
		/// Clears first, so the result has exactly arg's elements and none of the old ones.
		/// </summary>
		public void CopyFrom(DoubleList arg){
			Init();
			foreach( double e in arg.elementVector ){
				double t = 0;
				t = e;
				elementVector.Add(t);
			}
		}

		/// <summary>
		/// Equality is exact ==, so a list holding NaN never compares equal to anything, even
		/// itself; lists of different lengths are unequal without looking at elements.
		/// </summary>
		public bool Compare( DoubleList arg ){
	        if ( elementVector.Count != arg.elementVector.Count ){
				return false;
	        }
			bool allEqual = true;
	        for ( int i = 0; i < elementVector.Count; i += 1 ){
				double l = elementVector[i];
				double r = arg.elementVector[i];
				allEqual &= (l == r);
			}
			return allEqual;
		}

		static public void Write( Packet packet, DoubleList arg){
			// Layout is an int count followed by that many doubles; Read relies on this prefix to
			// know how many to consume.
			Protocol.Write( packet, arg.elementVector.Count);
			for ( int i = 0; i < arg.elementVector.Count; i += 1 ){
				double e = arg.elementVector[i];
				Protocol.Write( packet, e);
			}
		}

		static public void Read( Packet packet, ref DoubleList arg){
			// Previous contents are dropped, so reading into a reused list replaces rather than
			// appends.
			arg.elementVector.Clear();
			int seqNumberMax = 0;
			Protocol.Read(packet, ref seqNumberMax);
			for ( int i = 0; i < seqNumberMax; i += 1){
				double t = 0;
				Protocol.Read(packet, ref t);
				arg.elementVector.Add(t);
			}
		}
	}
	/* 共用 */
	[Serializable]
	public class SystemDateTime : Protocol
	{
		public Int16 wYear;

		public Int16 wMonth;

		public Int16 wDayOfWeek;

		public Int16 wDay;

		public Int16 wHour;

		public Int16 wMinute;

		public Int16 wSecond;

		public Int16 wMilliseconds;

		public SystemDateTime(){
		}

		static public new SystemDateTime CreateInstance()
		{ 
			// Returns whatever object the registered factory's getProtocol gives; Factory.Init
			// must have run first, or Instance() returns null.
			return(SystemDateTime)SystemDateTime.Factory.Instance().getProtocol(); 
		}

		public override Protocol Create ()
		{
			// This Create writes "ProtocolCreate" to the console on each call, while
			// Factory.Create builds the same object silently.
			Console.Write("ProtocolCreate");
			return new SystemDateTime();
		}

		override public string repository_id(){
			// The same string is returned by Factory.repository_id, so the object and its factory
			// report one identity.
			return "IDL.SystemDateTime";
		}

		/// <summary>
		/// 只初始化本身的
		/// </summary>
		public override void Init(){
			Init(this);
		}

		/// <summary>
		/// 只初始化本身的
		/// </summary>
		static public void Init( SystemDateTime self ){
			// All eight fields are reset to zero, including wDayOfWeek, so a fresh or reset value
			// is not a calendar date.
			self.wYear = 0;
			self.wMonth = 0;
			self.wDayOfWeek = 0;
			self.wDay = 0;
			self.wHour = 0;
			self.wMinute = 0;
			self.wSecond = 0;
			self.wMilliseconds = 0;
		}

		public override ProtocolFactory factoryObject()
		{
			return SystemDateTime.Factory.Instance();
		}
		public void CopyFrom( SystemDateTime arg){
			wYear = arg.wYear;
			wMonth = arg.wMonth;
			wDayOfWeek = arg.wDayOfWeek;
			wDay = arg.wDay;
			wHour = arg.wHour;
			wMinute = arg.wMinute;
			wSecond = arg.wSecond;
			wMilliseconds = arg.wMilliseconds;
		}

		public bool Compare( SystemDateTime arg){
			bool allEqual = true;
			// Every field is checked even after a mismatch; the &= chain gives true only when all
			// eight match.
			allEqual &= (wYear == arg.wYear);
			allEqual &= (wMonth == arg.wMonth);
			allEqual &= (wDayOfWeek == arg.wDayOfWeek);
			allEqual &= (wDay == arg.wDay);
			allEqual &= (wHour == arg.wHour);
			allEqual &= (wMinute == arg.wMinute);
			allEqual &= (wSecond == arg.wSecond);
			allEqual &= (wMilliseconds == arg.wMilliseconds);
			return allEqual;
		}

		public override void WritePacket( Packet packet ){
			// The whole object goes to Protocol.Write before the eight fields follow, whereas
			// ReadPacket reads only the eight fields.
			Protocol.Write( packet, this);
			SystemDateTime.Write( packet, this);
		}
		public override void ReadPacket( Packet packet ){
			SystemDateTime self = this;
			SystemDateTime.Read( packet, ref self);
		}

		static public void Write( Packet packet, SystemDateTime arg){
			// Field order here is the wire order: year, month, day of week, day, hour, minute,
			// second, milliseconds; Read below must follow it.
			Protocol.Write( packet, arg.wYear);
			Protocol.Write( packet, arg.wMonth);
			Protocol.Write( packet, arg.wDayOfWeek);
			Protocol.Write( packet, arg.wDay);
			Protocol.Write( packet, arg.wHour);
			Protocol.Write( packet, arg.wMinute);
			Protocol.Write( packet, arg.wSecond);
			Protocol.Write( packet, arg.wMilliseconds);
		}

		static public void Read( Packet packet, ref SystemDateTime arg){
			Protocol.Read( packet, ref arg.wYear);
			Protocol.Read( packet, ref arg.wMonth);
			Protocol.Read( packet, ref arg.wDayOfWeek);
			Protocol.Read( packet, ref arg.wDay);
			Protocol.Read( packet, ref arg.wHour);
			Protocol.Read( packet, ref arg.wMinute);
			Protocol.Read( packet, ref arg.wSecond);
			Protocol.Read( packet, ref arg.wMilliseconds);
		}

		public new class Factory : ProtocolFactory
		{
			static public long count = 0;
			static public Factory selfInstance = null;

			public Factory(){
			}

			static public void Init()
			{ 
				// Registers one factory with ProtocolBroker under "idlbase" and 1 and keeps the
				// returned object; Instance() stays null until this runs.
				selfInstance = (SystemDateTime.Factory)ProtocolBroker.registProtocolFactory("idlbase", 1, new SystemDateTime.Factory()); 
			}

			static public Factory Instance()
			{ 
				return selfInstance;
			}

			override public string repository_id(){
				return "IDL.SystemDateTime";
			}

			override public Protocol Create (){
				return new SystemDateTime();
			}
		}
	}

	// nonseqeunce = SystemDateTime
	[Serializable]
	public class SystemDateTimeList{
		public List<SystemDateTime> elementVector = new List<SystemDateTime>();
		public SystemDateTimeList(){
			Init();
		}

		public void Init(){
			elementVector.Clear();
		}

		public void CopyFrom(SystemDateTimeList arg){
			Init();
			foreach( SystemDateTime e in arg.elementVector ){
				SystemDateTime t = new SystemDateTime();
				// Each element is a new SystemDateTime filled by CopyFrom, so the two lists never
				// share element objects.
				t.CopyFrom(e);
				elementVector.Add(t);
			}
		}

		public bool Compare( SystemDateTimeList arg ){
	        if ( elementVector.Count != arg.elementVector.Count ){
				return false;
	        }
			bool allEqual = true;
	        for ( int i = 0; i < elementVector.Count; i += 1 ){
				SystemDateTime l = elementVector[i];
				SystemDateTime r = arg.elementVector[i];
				// Compares fields through SystemDateTime.Compare, not by reference, so equal
				// copies count as equal.
				allEqual &= l.Compare(r);
			}
			return allEqual;
		}

		static public void Write( Packet packet, SystemDateTimeList arg){
			Protocol.Write( packet, arg.elementVector.Count);
			for ( int i = 0; i < arg.elementVector.Count; i += 1 ){
				SystemDateTime e = arg.elementVector[i];
				// Elements are written with the static field-only Write, not WritePacket, so each
				// one takes exactly eight Int16 values after the count.
				SystemDateTime.Write(packet, e);
			}
		}

		static public void Read( Packet packet, ref SystemDateTimeList arg){
			arg.elementVector.Clear();
			int seqNumberMax = 0;
			Protocol.Read(packet, ref seqNumberMax);
			for ( int i = 0; i < seqNumberMax; i += 1){
				// A fresh object is made per entry, so entries read earlier are never overwritten
				// by later ones.
				SystemDateTime t = new SystemDateTime();
				SystemDateTime.Read(packet, ref t);
				arg.elementVector.Add(t);
			}
		}
	}
	/* 共用 */
	/* 共用 */
	[Serializable]
	public class VarBinary{
		[NonSerialized]
		public const int size = 65536;

		/// <summary>
		/// The array is always exactly VarBinary.size bytes; there is no separate length, so every
		/// byte counts as content.
		/// </summary>
		public byte[] elementVector = new byte[VarBinary.size];

		public VarBinary(){
			for ( int i = 0; i < VarBinary.size; i += 1){
				byte t = 0;
				elementVector[i] = t;
			}
			Init();
		}

		public void Init(){
			for ( int i = 0; i < VarBinary.size; i += 1){
				elementVector[i] = 0;
			}
		}

		/// <summary>
		/// Copies all 65536 bytes by index; arg's array must be at least that long.
		/// </summary>
		public void CopyFrom( VarBinary arg){
			for ( int i = 0; i < VarBinary.size; i += 1){
				elementVector[i] = arg.elementVector[i];
			}
		}

		public bool Compare( VarBinary arg){
			bool allEqual = true;
			for ( int i = 0; i < VarBinary.size; i += 1){
				byte l = elementVector[i];
				byte r = arg.elementVector[i];
				allEqual &= (l == r);
			}
			return allEqual;
		}

		static public void Write( Packet packet, VarBinary arg){
			// Writes every byte, so each VarBinary takes 65536 bytes in the packet whatever
			// portion is meaningful; no length prefix is written.
			for ( int i = 0; i < VarBinary.size; i += 1){
				byte e = arg.elementVector[i];
				Protocol.Write( packet, e);
			}
		}

		static public void Read( Packet packet, ref VarBinary arg){
			// Reads exactly VarBinary.size bytes into the existing array, matching Write byte for
			// byte.
			for ( int i = 0; i < VarBinary.size; i += 1){
				byte t = 0;
				Protocol.Read(packet, ref t);
				arg.elementVector[i] = t;
			}
		}
	}
}
