// Stand-in for the game's server, which can't be had here. It keeps one account in memory and answers
// each lobby request from it, on loopback, with the framing of AsyncSocketBase. A result above 0 is
// success.
// Buying an item maps its product id to the inventory: kind = (id - 1) % 4 is hp, power, shield or
// coin, and tier = (id - 1) / 4 gives 1 more of that kind (ids 1-4), 10 more (5-8), 60 more
// minutes (9-12), or the special pack (13-16).
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using FG_ProtocolAuth;
using FG_Struct;
using ReaL;

namespace GameServer
{
    public class LobbyServer
    {
        readonly TcpListener listener;
        int lastKey;

        public readonly UserInfo User = new UserInfo { m_Level = 1, m_Coin = 3000, m_Medal = 200 };
        public readonly CharacterInfoList Characters = new CharacterInfoList();
        public readonly InventoryInfo Inventory = new InventoryInfo { m_HpCount = 2, m_ShieldRemainTime = 30 };

        /// <summary>Port 0 takes a free one.</summary>
        public LobbyServer(int port)
        {
            listener = new TcpListener(IPAddress.Loopback, port);
            AddCharacter(0);
            CharacterInfo veteran = AddCharacter(1);
            veteran.m_nUpgradeFuel = 3;
            veteran.m_nUpgradePower = 10;
            veteran.m_nUpgradeReload = 2;
        }

        public int Port { get { return ((IPEndPoint)listener.LocalEndpoint).Port; } }

        public void Start()
        {
            Module.Init();
            listener.Start();
            new Thread(Accept) { IsBackground = true }.Start();
        }

        public void Stop()
        {
            listener.Stop();
        }

        void Accept()
        {
            try
            {
                while (true)
                {
                    TcpClient client = listener.AcceptTcpClient();
                    new Thread(() => Serve(client)) { IsBackground = true }.Start();
                }
            }
            catch (SocketException)
            {
            }
        }

        void Serve(TcpClient client)
        {
            using (client)
            {
                try
                {
                    while (true)
                    {
                        Protocol request = AsyncSocketBase.ReadFrame(client.GetStream());
                        Packet packet = new Packet();
                        lock (this)
                            Answer(request).WritePacket(packet);
                        AsyncSocketBase.WriteFrame(client.GetStream(), packet);
                    }
                }
                catch (IOException)
                {
                }
            }
        }

        CharacterInfo AddCharacter(int type)
        {
            CharacterInfo character = new CharacterInfo { m_nCharacter_key = ++lastKey, m_nCharacter_type = type };
            Characters.elementVector.Add(character);
            return character;
        }

        Protocol Answer(Protocol request)
        {
            if (request is CLS_BUY_CHARACTER_REQ buy)
            {
                LSC_BUY_CHARACTER_ACK answer = LSC_BUY_CHARACTER_ACK.CreateInstance();
                answer.m_buyCharacter = AddCharacter(buy.m_nType);
                answer.m_nResult = 1;
                return answer;
            }
            if (request is CLS_UPGRADE_CHARACTER_REQ upgrade)
            {
                LSC_UPGRADE_CHARACTER_ACK answer = LSC_UPGRADE_CHARACTER_ACK.CreateInstance();
                CharacterInfo character = Characters.elementVector.Find(c => c.m_nCharacter_key == upgrade.m_charSeq);
                if (character == null)
                    return answer;
                if (upgrade.m_nType == 0) character.m_nUpgradeFuel++;
                if (upgrade.m_nType == 1) character.m_nUpgradePower++;
                if (upgrade.m_nType == 2) character.m_nUpgradeSpeed++;
                if (upgrade.m_nType == 3) character.m_nUpgradeReload++;
                if (upgrade.m_nType == 4) character.m_nUpgradeRange++;
                answer.m_buyCharacter = character;
                answer.m_nResult = 1;
                return answer;
            }
            if (request is CLS_BUY_ITEM_REQ item)
            {
                LSC_BUY_ITEM_ACK answer = LSC_BUY_ITEM_ACK.CreateInstance();
                int kind = (item.m_nProductID - 1) % 4, tier = (item.m_nProductID - 1) / 4;
                if (tier == 3)
                    Inventory.m_SpecailPack++;
                else if (tier == 2)
                    AddTo(kind, ref Inventory.m_HpRemainTime, ref Inventory.m_PowerRemainTime, ref Inventory.m_ShieldRemainTime, ref Inventory.m_CoinRemainTime, 60);
                else
                    AddTo(kind, ref Inventory.m_HpCount, ref Inventory.m_PowerCount, ref Inventory.m_ShieldCount, ref Inventory.m_CoinCount, tier == 0 ? 1 : 10);
                answer.m_InventoryInfo = Inventory;
                answer.m_nResult = 1;
                return answer;
            }
            LSC_USER_INFO_ACK info = LSC_USER_INFO_ACK.CreateInstance();
            info.m_UserInfo = User;
            info.m_CharacterList = Characters;
            info.m_InventoryInfo = Inventory;
            return info;
        }

        static void AddTo(int kind, ref int hp, ref int power, ref int shield, ref int coin, int amount)
        {
            if (kind == 0) hp += amount;
            if (kind == 1) power += amount;
            if (kind == 2) shield += amount;
            if (kind == 3) coin += amount;
        }
    }
}
