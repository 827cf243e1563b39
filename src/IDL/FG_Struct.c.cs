/*
 * Plain data classes that the FG_ProtocolAuth messages carry, each with a static Write and Read
 * that put its fields on a ReaL Packet through Protocol.Write and Protocol.Read in declaration
 * order. Read never creates the object it is given; it assigns into it, so the caller passes a
 * non-null instance. CharacterInfoList writes its count and then each CharacterInfo.
 */
using System;
using System.Collections.Generic;
using ReaL;
namespace FG_Struct{
	/// <summary>
	/// Seven ints, written and read in the order declared.
	/// </summary>
	[Serializable]
	public class CharacterInfo{
		public int m_nCharacter_key;

		public int m_nCharacter_type;

		public int m_nUpgradeFuel;

		public int m_nUpgradePower;

		public int m_nUpgradeSpeed;

		public int m_nUpgradeReload;

		public int m_nUpgradeRange;

		static public void Write( Packet packet, CharacterInfo arg){
			Protocol.Write( packet, arg.m_nCharacter_key);
			Protocol.Write( packet, arg.m_nCharacter_type);
			Protocol.Write( packet, arg.m_nUpgradeFuel);
			Protocol.Write( packet, arg.m_nUpgradePower);
			Protocol.Write( packet, arg.m_nUpgradeSpeed);
			Protocol.Write( packet, arg.m_nUpgradeReload);
			Protocol.Write( packet, arg.m_nUpgradeRange);
		}

		/// <summary>
		/// Assigns into arg, which must be non-null; ref lets the caller pass its own field.
		/// </summary>
		static public void Read( Packet packet, ref CharacterInfo arg){
			Protocol.Read( packet, ref arg.m_nCharacter_key);
			Protocol.Read( packet, ref arg.m_nCharacter_type);
			Protocol.Read( packet, ref arg.m_nUpgradeFuel);
			Protocol.Read( packet, ref arg.m_nUpgradePower);
			Protocol.Read( packet, ref arg.m_nUpgradeSpeed);
			Protocol.Read( packet, ref arg.m_nUpgradeReload);
			Protocol.Read( packet, ref arg.m_nUpgradeRange);
		}
	}
	/// <summary>
	/// Nine ints; the field order here is the order on the packet.
	/// </summary>
	[Serializable]
	public class InventoryInfo{
		public int m_HpCount;

		public int m_PowerCount;

		public int m_ShieldCount;

		public int m_CoinCount;

		public int m_HpRemainTime;

		public int m_PowerRemainTime;

		public int m_ShieldRemainTime;

		public int m_CoinRemainTime;

		public int m_SpecailPack;

		static public void Write( Packet packet, InventoryInfo arg){
			Protocol.Write( packet, arg.m_HpCount);
			Protocol.Write( packet, arg.m_PowerCount);
			Protocol.Write( packet, arg.m_ShieldCount);
			Protocol.Write( packet, arg.m_CoinCount);
			Protocol.Write( packet, arg.m_HpRemainTime);
			Protocol.Write( packet, arg.m_PowerRemainTime);
			Protocol.Write( packet, arg.m_ShieldRemainTime);
			Protocol.Write( packet, arg.m_CoinRemainTime);
			Protocol.Write( packet, arg.m_SpecailPack);
		}

		static public void Read( Packet packet, ref InventoryInfo arg){
			Protocol.Read( packet, ref arg.m_HpCount);
			Protocol.Read( packet, ref arg.m_PowerCount);
			Protocol.Read( packet, ref arg.m_ShieldCount);
			Protocol.Read( packet, ref arg.m_CoinCount);
			Protocol.Read( packet, ref arg.m_HpRemainTime);
			Protocol.Read( packet, ref arg.m_PowerRemainTime);
			Protocol.Read( packet, ref arg.m_ShieldRemainTime);
			Protocol.Read( packet, ref arg.m_CoinRemainTime);
			Protocol.Read( packet, ref arg.m_SpecailPack);
		}
	}
	/// <summary>
	/// Three ints; Program prints level, coin and medal from the copy in UserInfoManager.
	/// </summary>
	[Serializable]
	public class UserInfo{
		public int m_Level;

		public int m_Coin;

		public int m_Medal;

		static public void Write( Packet packet, UserInfo arg){
			Protocol.Write( packet, arg.m_Level);
			Protocol.Write( packet, arg.m_Coin);
			Protocol.Write( packet, arg.m_Medal);
		}

		static public void Read( Packet packet, ref UserInfo arg){
			Protocol.Read( packet, ref arg.m_Level);
			Protocol.Read( packet, ref arg.m_Coin);
			Protocol.Read( packet, ref arg.m_Medal);
		}
	}

	// nonseqeunce = CharacterInfo
	[Serializable]
	public class CharacterInfoList{
		/// <summary>
		/// Created with the object, so Write and Read never meet a null list.
		/// </summary>
		public List<CharacterInfo> elementVector = new List<CharacterInfo>();

		static public void Write( Packet packet, CharacterInfoList arg){
			// Count goes first. With two characters the packet holds 2 and then 14 ints.
			Protocol.Write( packet, arg.elementVector.Count);
			for ( int i = 0; i < arg.elementVector.Count; i += 1 ){
				CharacterInfo e = arg.elementVector[i];
				CharacterInfo.Write(packet, e);
			}
		}

		static public void Read( Packet packet, ref CharacterInfoList arg){
			// Cleared so that a second Read replaces the list rather than appending to it.
			arg.elementVector.Clear();
			int seqNumberMax = 0;
			// The loop runs this many times; a count of 0 or below leaves the list empty.
			Protocol.Read(packet, ref seqNumberMax);
			for ( int i = 0; i < seqNumberMax; i += 1){
				// A new object for each element, since CharacterInfo.Read only fills one.
				CharacterInfo t = new CharacterInfo();
				CharacterInfo.Read(packet, ref t);
				arg.elementVector.Add(t);
			}
		}
	}
}
