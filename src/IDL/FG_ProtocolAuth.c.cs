/*
 * Defines the eight messages of the FG_ProtocolAuth module: four request and answer pairs for
 * buying a character, upgrading a character, buying an item and reading user info. Module.Init
 * registers a factory for each with ProtocolBroker under numbers 1 to 8, and AsyncSocket.Awake
 * calls it before any message is sent or read. Every message class has the same shape:
 * CreateInstance and Create make instances, Init resets fields, WritePacket writes the Protocol
 * part and then the fields, and ReadPacket reads the fields back in that same order. Answers nest
 * the FG_Struct types, which they serialize through those types' own Write and Read.
 */
using System;
using ReaL;
namespace FG_ProtocolAuth{
	/// <summary>
	/// Registers every message of this module with the ProtocolBroker.
	/// </summary>
	static public class Module{
		/// <summary>
		/// Registers all eight factories. Until this runs every selfInstance is null, so
		/// CreateInstance or factoryObject on any message gives null or throws
		/// NullReferenceException.
		/// </summary>
		static public void Init(){
			CLS_BUY_CHARACTER_REQ.Factory.Init();
			LSC_BUY_CHARACTER_ACK.Factory.Init();
			CLS_UPGRADE_CHARACTER_REQ.Factory.Init();
			LSC_UPGRADE_CHARACTER_ACK.Factory.Init();
			CLS_BUY_ITEM_REQ.Factory.Init();
			LSC_BUY_ITEM_ACK.Factory.Init();
			CLS_USER_INFO_REQ.Factory.Init();
			LSC_USER_INFO_ACK.Factory.Init();
		}
	}
	/// <summary>
	/// Request with one byte field, registered as message 1.
	/// </summary>
	[Serializable]
	public class CLS_BUY_CHARACTER_REQ : Protocol
	{
		public byte m_nType;

		static public CLS_BUY_CHARACTER_REQ CreateInstance()
		{ 
			// Takes an instance from the registered factory's getProtocol, not from new; the cast
			// assumes that factory yields this class.
			return(CLS_BUY_CHARACTER_REQ)CLS_BUY_CHARACTER_REQ.Factory.Instance().getProtocol(); 
		}

		/// <summary>
		/// Unlike CreateInstance, this always returns a fresh object and does not go through the
		/// factory.
		/// </summary>
		public override Protocol Create ()
		{
			return new CLS_BUY_CHARACTER_REQ();
		}

		override public string repository_id(){
			return "FG_ProtocolAuth.CLS_BUY_CHARACTER_REQ";
		}

		/// <summary>
		/// Resets the field to 0 so a reused instance carries no old value.
		/// </summary>
		public override void Init(){
			m_nType = 0;
		}

		public override ProtocolFactory factoryObject()
		{
			return CLS_BUY_CHARACTER_REQ.Factory.Instance();
		}

		/// <summary>
		/// Writes the base Protocol part first and then the fields, so a reader must take them in
		/// that order.
		/// </summary>
		public override void WritePacket( Packet packet ){
			Protocol.Write( packet, this);
			CLS_BUY_CHARACTER_REQ.Write( packet, this);
		}
		/// <summary>
		/// this cannot be passed by ref in a class, so the local self carries it; Read only assigns
		/// fields of self, so the values land on this object.
		/// </summary>
		public override void ReadPacket( Packet packet ){
			CLS_BUY_CHARACTER_REQ self = this;
			CLS_BUY_CHARACTER_REQ.Read( packet, ref self);
		}

		/// <summary>
		/// Writes the body only: one byte.
		/// </summary>
		static public void Write( Packet packet, CLS_BUY_CHARACTER_REQ arg){
			Protocol.Write( packet, arg.m_nType);
		}

		/// <summary>
		/// Must read fields in the same order and with the same types as Write, or every later
		/// value shifts.
		/// </summary>
		static public void Read( Packet packet, ref CLS_BUY_CHARACTER_REQ arg){
			Protocol.Read( packet, ref arg.m_nType);
		}

		public class Factory : ProtocolFactory
		{
			/// <summary>
			/// Stays null until Init registers the factory; Instance returns whatever is here.
			/// </summary>
			static public Factory selfInstance = null;

			static public void Init()
			{ 
				// Registers as number 1 of the module; the cast throws InvalidCastException if
				// registProtocolFactory returns an object of another type.
				selfInstance = (CLS_BUY_CHARACTER_REQ.Factory)ProtocolBroker.registProtocolFactory("FG_ProtocolAuth", 1, new CLS_BUY_CHARACTER_REQ.Factory()); 
			}

			static public Factory Instance()
			{ 
				return selfInstance;
			}

			/// <summary>
			/// Same string as the message's own repository_id, so factory and message name one
			/// type.
			/// </summary>
			override public string repository_id(){
				return "FG_ProtocolAuth.CLS_BUY_CHARACTER_REQ";
			}

			override public Protocol Create (){
				return new CLS_BUY_CHARACTER_REQ();
			}
		}
	}
	/// <summary>
	/// Answer registered as message 2: an int result followed by a CharacterInfo.
	/// </summary>
	[Serializable]
	public class LSC_BUY_CHARACTER_ACK : Protocol
	{
		public int m_nResult;

		public FG_Struct.CharacterInfo m_buyCharacter;

		static public LSC_BUY_CHARACTER_ACK CreateInstance()
		{ 
			return(LSC_BUY_CHARACTER_ACK)LSC_BUY_CHARACTER_ACK.Factory.Instance().getProtocol(); 
		}

		public override Protocol Create ()
		{
			return new LSC_BUY_CHARACTER_ACK();
		}

		override public string repository_id(){
			return "FG_ProtocolAuth.LSC_BUY_CHARACTER_ACK";
		}

		public override void Init(){
			m_nResult = 0;
			// CharacterInfo.Read fills the fields of an existing object, so m_buyCharacter must be
			// non-null before ReadPacket; Init supplies one.
			m_buyCharacter = new FG_Struct.CharacterInfo();
		}

		public override ProtocolFactory factoryObject()
		{
			return LSC_BUY_CHARACTER_ACK.Factory.Instance();
		}

		public override void WritePacket( Packet packet ){
			Protocol.Write( packet, this);
			LSC_BUY_CHARACTER_ACK.Write( packet, this);
		}
		public override void ReadPacket( Packet packet ){
			LSC_BUY_CHARACTER_ACK self = this;
			LSC_BUY_CHARACTER_ACK.Read( packet, ref self);
		}

		/// <summary>
		/// Body layout is the result int, then the seven ints of CharacterInfo, eight values in
		/// all.
		/// </summary>
		static public void Write( Packet packet, LSC_BUY_CHARACTER_ACK arg){
			Protocol.Write( packet, arg.m_nResult);
			FG_Struct.CharacterInfo.Write( packet, arg.m_buyCharacter);
		}

		static public void Read( Packet packet, ref LSC_BUY_CHARACTER_ACK arg){
			Protocol.Read( packet, ref arg.m_nResult);
			FG_Struct.CharacterInfo.Read( packet, ref arg.m_buyCharacter);
		}

		public class Factory : ProtocolFactory
		{
			static public Factory selfInstance = null;

			static public void Init()
			{ 
				// Number 2; each number in this module is given to one message only.
				selfInstance = (LSC_BUY_CHARACTER_ACK.Factory)ProtocolBroker.registProtocolFactory("FG_ProtocolAuth", 2, new LSC_BUY_CHARACTER_ACK.Factory()); 
			}

			static public Factory Instance()
			{ 
				return selfInstance;
			}

			override public string repository_id(){
				return "FG_ProtocolAuth.LSC_BUY_CHARACTER_ACK";
			}

			override public Protocol Create (){
				return new LSC_BUY_CHARACTER_ACK();
			}
		}
	}
	/// <summary>
	/// Request registered as message 3: an int followed by a byte.
	/// </summary>
	[Serializable]
	public class CLS_UPGRADE_CHARACTER_REQ : Protocol
	{
		public int m_charSeq;

		public byte m_nType;

		static public CLS_UPGRADE_CHARACTER_REQ CreateInstance()
		{ 
			return(CLS_UPGRADE_CHARACTER_REQ)CLS_UPGRADE_CHARACTER_REQ.Factory.Instance().getProtocol(); 
		}

		public override Protocol Create ()
		{
			return new CLS_UPGRADE_CHARACTER_REQ();
		}

		override public string repository_id(){
			return "FG_ProtocolAuth.CLS_UPGRADE_CHARACTER_REQ";
		}

		public override void Init(){
			m_charSeq = 0;
			m_nType = 0;
		}

		public override ProtocolFactory factoryObject()
		{
			return CLS_UPGRADE_CHARACTER_REQ.Factory.Instance();
		}

		public override void WritePacket( Packet packet ){
			Protocol.Write( packet, this);
			CLS_UPGRADE_CHARACTER_REQ.Write( packet, this);
		}
		public override void ReadPacket( Packet packet ){
			CLS_UPGRADE_CHARACTER_REQ self = this;
			CLS_UPGRADE_CHARACTER_REQ.Read( packet, ref self);
		}

		static public void Write( Packet packet, CLS_UPGRADE_CHARACTER_REQ arg){
			// The int comes before the byte; Read below keeps the same order.
			Protocol.Write( packet, arg.m_charSeq);
			Protocol.Write( packet, arg.m_nType);
		}

		static public void Read( Packet packet, ref CLS_UPGRADE_CHARACTER_REQ arg){
			Protocol.Read( packet, ref arg.m_charSeq);
			Protocol.Read( packet, ref arg.m_nType);
		}

		public class Factory : ProtocolFactory
		{
			static public Factory selfInstance = null;

			static public void Init()
			{ 
				// Number 3 of the module.
				selfInstance = (CLS_UPGRADE_CHARACTER_REQ.Factory)ProtocolBroker.registProtocolFactory("FG_ProtocolAuth", 3, new CLS_UPGRADE_CHARACTER_REQ.Factory()); 
			}

			static public Factory Instance()
			{ 
				return selfInstance;
			}

			override public string repository_id(){
				return "FG_ProtocolAuth.CLS_UPGRADE_CHARACTER_REQ";
			}

			override public Protocol Create (){
				return new CLS_UPGRADE_CHARACTER_REQ();
			}
		}
	}
	/// <summary>
	/// Same layout as LSC_BUY_CHARACTER_ACK, an int result then a CharacterInfo, but registered as
	/// message 4; the field keeps the name m_buyCharacter.
	/// </summary>
	[Serializable]
	public class LSC_UPGRADE_CHARACTER_ACK : Protocol
	{
		public int m_nResult;

		public FG_Struct.CharacterInfo m_buyCharacter;

		static public LSC_UPGRADE_CHARACTER_ACK CreateInstance()
		{ 
			return(LSC_UPGRADE_CHARACTER_ACK)LSC_UPGRADE_CHARACTER_ACK.Factory.Instance().getProtocol(); 
		}

		public override Protocol Create ()
		{
			return new LSC_UPGRADE_CHARACTER_ACK();
		}

		override public string repository_id(){
			return "FG_ProtocolAuth.LSC_UPGRADE_CHARACTER_ACK";
		}

		public override void Init(){
			m_nResult = 0;
			// Allocated here for the same reason as in the buy answer: Read fills it in place.
			m_buyCharacter = new FG_Struct.CharacterInfo();
		}

		public override ProtocolFactory factoryObject()
		{
			return LSC_UPGRADE_CHARACTER_ACK.Factory.Instance();
		}

		public override void WritePacket( Packet packet ){
			Protocol.Write( packet, this);
			LSC_UPGRADE_CHARACTER_ACK.Write( packet, this);
		}
		public override void ReadPacket( Packet packet ){
			LSC_UPGRADE_CHARACTER_ACK self = this;
			LSC_UPGRADE_CHARACTER_ACK.Read( packet, ref self);
		}

		static public void Write( Packet packet, LSC_UPGRADE_CHARACTER_ACK arg){
			Protocol.Write( packet, arg.m_nResult);
			FG_Struct.CharacterInfo.Write( packet, arg.m_buyCharacter);
		}

		static public void Read( Packet packet, ref LSC_UPGRADE_CHARACTER_ACK arg){
			Protocol.Read( packet, ref arg.m_nResult);
			FG_Struct.CharacterInfo.Read( packet, ref arg.m_buyCharacter);
		}

		public class Factory : ProtocolFactory
		{
			static public Factory selfInstance = null;

			static public void Init()
			{ 
				// Number 4 of the module.
				selfInstance = (LSC_UPGRADE_CHARACTER_ACK.Factory)ProtocolBroker.registProtocolFactory("FG_ProtocolAuth", 4, new LSC_UPGRADE_CHARACTER_ACK.Factory()); 
			}

			static public Factory Instance()
			{ 
				return selfInstance;
			}

			override public string repository_id(){
				return "FG_ProtocolAuth.LSC_UPGRADE_CHARACTER_ACK";
			}

			override public Protocol Create (){
				return new LSC_UPGRADE_CHARACTER_ACK();
			}
		}
	}
	/// <summary>
	/// Request registered as message 5 with one int, m_nProductID.
	/// </summary>
	[Serializable]
	public class CLS_BUY_ITEM_REQ : Protocol
	{
		public int m_nProductID;

		static public CLS_BUY_ITEM_REQ CreateInstance()
		{ 
			return(CLS_BUY_ITEM_REQ)CLS_BUY_ITEM_REQ.Factory.Instance().getProtocol(); 
		}

		public override Protocol Create ()
		{
			return new CLS_BUY_ITEM_REQ();
		}

		override public string repository_id(){
			return "FG_ProtocolAuth.CLS_BUY_ITEM_REQ";
		}

		public override void Init(){
			m_nProductID = 0;
		}

		public override ProtocolFactory factoryObject()
		{
			return CLS_BUY_ITEM_REQ.Factory.Instance();
		}

		public override void WritePacket( Packet packet ){
			Protocol.Write( packet, this);
			CLS_BUY_ITEM_REQ.Write( packet, this);
		}
		public override void ReadPacket( Packet packet ){
			CLS_BUY_ITEM_REQ self = this;
			CLS_BUY_ITEM_REQ.Read( packet, ref self);
		}

		static public void Write( Packet packet, CLS_BUY_ITEM_REQ arg){
			// The body is a single int.
			Protocol.Write( packet, arg.m_nProductID);
		}

		static public void Read( Packet packet, ref CLS_BUY_ITEM_REQ arg){
			Protocol.Read( packet, ref arg.m_nProductID);
		}

		public class Factory : ProtocolFactory
		{
			static public Factory selfInstance = null;

			static public void Init()
			{ 
				// Number 5 of the module.
				selfInstance = (CLS_BUY_ITEM_REQ.Factory)ProtocolBroker.registProtocolFactory("FG_ProtocolAuth", 5, new CLS_BUY_ITEM_REQ.Factory()); 
			}

			static public Factory Instance()
			{ 
				return selfInstance;
			}

			override public string repository_id(){
				return "FG_ProtocolAuth.CLS_BUY_ITEM_REQ";
			}

			override public Protocol Create (){
				return new CLS_BUY_ITEM_REQ();
			}
		}
	}
	/// <summary>
	/// Answer registered as message 6: an int result followed by an InventoryInfo.
	/// </summary>
	[Serializable]
	public class LSC_BUY_ITEM_ACK : Protocol
	{
		public int m_nResult;

		public FG_Struct.InventoryInfo m_InventoryInfo;

		static public LSC_BUY_ITEM_ACK CreateInstance()
		{ 
			return(LSC_BUY_ITEM_ACK)LSC_BUY_ITEM_ACK.Factory.Instance().getProtocol(); 
		}

		public override Protocol Create ()
		{
			return new LSC_BUY_ITEM_ACK();
		}

		override public string repository_id(){
			return "FG_ProtocolAuth.LSC_BUY_ITEM_ACK";
		}

		public override void Init(){
			m_nResult = 0;
			// InventoryInfo.Read assigns into this object, so it must exist before ReadPacket.
			m_InventoryInfo = new FG_Struct.InventoryInfo();
		}

		public override ProtocolFactory factoryObject()
		{
			return LSC_BUY_ITEM_ACK.Factory.Instance();
		}

		public override void WritePacket( Packet packet ){
			Protocol.Write( packet, this);
			LSC_BUY_ITEM_ACK.Write( packet, this);
		}
		public override void ReadPacket( Packet packet ){
			LSC_BUY_ITEM_ACK self = this;
			LSC_BUY_ITEM_ACK.Read( packet, ref self);
		}

		/// <summary>
		/// Body layout is the result, then the nine ints of InventoryInfo, ten values in all.
		/// </summary>
		static public void Write( Packet packet, LSC_BUY_ITEM_ACK arg){
			Protocol.Write( packet, arg.m_nResult);
			FG_Struct.InventoryInfo.Write( packet, arg.m_InventoryInfo);
		}

		static public void Read( Packet packet, ref LSC_BUY_ITEM_ACK arg){
			Protocol.Read( packet, ref arg.m_nResult);
			FG_Struct.InventoryInfo.Read( packet, ref arg.m_InventoryInfo);
		}

		public class Factory : ProtocolFactory
		{
			static public Factory selfInstance = null;

			static public void Init()
			{ 
				// Number 6 of the module.
				selfInstance = (LSC_BUY_ITEM_ACK.Factory)ProtocolBroker.registProtocolFactory("FG_ProtocolAuth", 6, new LSC_BUY_ITEM_ACK.Factory()); 
			}

			static public Factory Instance()
			{ 
				return selfInstance;
			}

			override public string repository_id(){
				return "FG_ProtocolAuth.LSC_BUY_ITEM_ACK";
			}

			override public Protocol Create (){
				return new LSC_BUY_ITEM_ACK();
			}
		}
	}
	/// <summary>
	/// Request with no fields, registered as message 7.
	/// </summary>
	[Serializable]
	public class CLS_USER_INFO_REQ : Protocol
	{
		static public CLS_USER_INFO_REQ CreateInstance()
		{ 
			return(CLS_USER_INFO_REQ)CLS_USER_INFO_REQ.Factory.Instance().getProtocol(); 
		}

		public override Protocol Create ()
		{
			return new CLS_USER_INFO_REQ();
		}

		override public string repository_id(){
			return "FG_ProtocolAuth.CLS_USER_INFO_REQ";
		}

		/// <summary>
		/// Nothing to reset, since the class has no fields.
		/// </summary>
		public override void Init(){
		}

		public override ProtocolFactory factoryObject()
		{
			return CLS_USER_INFO_REQ.Factory.Instance();
		}

		public override void WritePacket( Packet packet ){
			Protocol.Write( packet, this);
			CLS_USER_INFO_REQ.Write( packet, this);
		}
		public override void ReadPacket( Packet packet ){
			CLS_USER_INFO_REQ self = this;
			CLS_USER_INFO_REQ.Read( packet, ref self);
		}

		/// <summary>
		/// Writes nothing, so the packet holds only what Protocol.Write(packet, this) put in
		/// WritePacket.
		/// </summary>
		static public void Write( Packet packet, CLS_USER_INFO_REQ arg){
		}

		static public void Read( Packet packet, ref CLS_USER_INFO_REQ arg){
		}

		public class Factory : ProtocolFactory
		{
			static public Factory selfInstance = null;

			static public void Init()
			{ 
				// Number 7 of the module.
				selfInstance = (CLS_USER_INFO_REQ.Factory)ProtocolBroker.registProtocolFactory("FG_ProtocolAuth", 7, new CLS_USER_INFO_REQ.Factory()); 
			}

			static public Factory Instance()
			{ 
				return selfInstance;
			}

			override public string repository_id(){
				return "FG_ProtocolAuth.CLS_USER_INFO_REQ";
			}

			override public Protocol Create (){
				return new CLS_USER_INFO_REQ();
			}
		}
	}
	/// <summary>
	/// Answer registered as message 8; unlike the other answers it has no result field.
	/// </summary>
	[Serializable]
	public class LSC_USER_INFO_ACK : Protocol
	{
		public FG_Struct.UserInfo m_UserInfo;

		public FG_Struct.CharacterInfoList m_CharacterList;

		public FG_Struct.InventoryInfo m_InventoryInfo;

		static public LSC_USER_INFO_ACK CreateInstance()
		{ 
			return(LSC_USER_INFO_ACK)LSC_USER_INFO_ACK.Factory.Instance().getProtocol(); 
		}

		public override Protocol Create ()
		{
			return new LSC_USER_INFO_ACK();
		}

		override public string repository_id(){
			return "FG_ProtocolAuth.LSC_USER_INFO_ACK";
		}

		/// <summary>
		/// All three parts are allocated because each struct's Read fills an existing object.
		/// </summary>
		public override void Init(){
			m_UserInfo = new FG_Struct.UserInfo();
			m_CharacterList = new FG_Struct.CharacterInfoList();
			m_InventoryInfo = new FG_Struct.InventoryInfo();
		}

		public override ProtocolFactory factoryObject()
		{
			return LSC_USER_INFO_ACK.Factory.Instance();
		}

		public override void WritePacket( Packet packet ){
			Protocol.Write( packet, this);
			LSC_USER_INFO_ACK.Write( packet, this);
		}
		public override void ReadPacket( Packet packet ){
			LSC_USER_INFO_ACK self = this;
			LSC_USER_INFO_ACK.Read( packet, ref self);
		}

		/// <summary>
		/// Order on the packet: UserInfo (3 ints), then the list's count and its characters, then
		/// InventoryInfo (9 ints); Read must follow it.
		/// </summary>
		static public void Write( Packet packet, LSC_USER_INFO_ACK arg){
			FG_Struct.UserInfo.Write( packet, arg.m_UserInfo);
			FG_Struct.CharacterInfoList.Write( packet, arg.m_CharacterList);
			FG_Struct.InventoryInfo.Write( packet, arg.m_InventoryInfo);
		}

		static public void Read( Packet packet, ref LSC_USER_INFO_ACK arg){
			FG_Struct.UserInfo.Read( packet, ref arg.m_UserInfo);
			// CharacterInfoList.Read clears the list first, so reading into a reused message
			// replaces old characters.
			FG_Struct.CharacterInfoList.Read( packet, ref arg.m_CharacterList);
			FG_Struct.InventoryInfo.Read( packet, ref arg.m_InventoryInfo);
		}

		public class Factory : ProtocolFactory
		{
			static public Factory selfInstance = null;

			static public void Init()
			{ 
				// Number 8, the last of the module.
				selfInstance = (LSC_USER_INFO_ACK.Factory)ProtocolBroker.registProtocolFactory("FG_ProtocolAuth", 8, new LSC_USER_INFO_ACK.Factory()); 
			}

			static public Factory Instance()
			{ 
				return selfInstance;
			}

			override public string repository_id(){
				return "FG_ProtocolAuth.LSC_USER_INFO_ACK";
			}

			override public Protocol Create (){
				return new LSC_USER_INFO_ACK();
			}
		}
	}
}
