// Stand-in for the game's server, which can't be had here. It keeps one account in memory and answers
// each lobby request from it, on loopback, with the framing of AsyncSocketBase. Prices come from the
// game's tables; a result above 0 is success, 0 means too few coins or medals, or a level at its
// maximum of 10.
// Product ids from 101 are the exchange shop's and give its Coin column. Below that, a product id
// maps to the inventory: kind = (id - 1) % 4 is hp, power, shield or coin, and tier = (id - 1) / 4
// gives 1 more of that kind (ids 1-4), 10 more (5-8), 60 more minutes (9-12), or the special pack
// (13-16).
using System;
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
            catch (Exception)
            {
                // Stopped.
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
                catch (Exception)
                {
                    // The client left, or sent what this server doesn't answer.
                }
            }
        }

        CharacterInfo AddCharacter(int type)
        {
            CharacterInfo character = new CharacterInfo { m_nCharacter_key = ++lastKey, m_nCharacter_type = type };
            Characters.elementVector.Add(character);
            return character;
        }

        /// <summary>Takes the price from the account, or leaves it as it is when it can't pay.</summary>
        bool Pay(int coin, int medal)
        {
            if (coin > User.m_Coin || medal > User.m_Medal)
                return false;
            User.m_Coin -= coin;
            User.m_Medal -= medal;
            return true;
        }

        static ref int Level(CharacterInfo character, int type)
        {
            if (type == 0) return ref character.m_nUpgradeFuel;
            if (type == 1) return ref character.m_nUpgradePower;
            if (type == 2) return ref character.m_nUpgradeSpeed;
            if (type == 3) return ref character.m_nUpgradeReload;
            return ref character.m_nUpgradeRange;
        }

        Protocol Answer(Protocol request)
        {
            if (request is CLS_BUY_CHARACTER_REQ buy)
            {
                LSC_BUY_CHARACTER_ACK answer = LSC_BUY_CHARACTER_ACK.CreateInstance();
                if (!Pay(0, TableManager.GetUnitBase(buy.m_nType).Price))
                    return answer;
                answer.m_buyCharacter = AddCharacter(buy.m_nType);
                answer.m_nResult = 1;
                return answer;
            }
            if (request is CLS_UPGRADE_CHARACTER_REQ upgrade)
            {
                LSC_UPGRADE_CHARACTER_ACK answer = LSC_UPGRADE_CHARACTER_ACK.CreateInstance();
                CharacterInfo character = Characters.elementVector.Find(c => c.m_nCharacter_key == upgrade.m_charSeq);
                if (character == null || upgrade.m_nType > 4)
                    return answer;
                ref int level = ref Level(character, upgrade.m_nType);
                if (level >= 10)
                    return answer;
                TBL.Upgrade.Sheet1.Values price = TableManager.GetUpgrade(character.m_nCharacter_type * 100 + level);
                if (!Pay(new[] { price.Fuel, price.Power, price.Speed, price.Reload, price.Range }[upgrade.m_nType], 0))
                    return answer;
                level++;
                answer.m_buyCharacter = character;
                answer.m_nResult = 1;
                return answer;
            }
            if (request is CLS_BUY_ITEM_REQ item)
            {
                LSC_BUY_ITEM_ACK answer = LSC_BUY_ITEM_ACK.CreateInstance();
                answer.m_InventoryInfo = Inventory;
                int kind = (item.m_nProductID - 1) % 4, tier = (item.m_nProductID - 1) / 4;
                if (item.m_nProductID > 100)
                {
                    TBL.ItemShop.ExchangeShop.Values exchange = TableManager.GetExchangeShopBaseProduct(item.m_nProductID);
                    if (!Pay(exchange.PriceCoin, exchange.PriceMedal))
                        return answer;
                    User.m_Coin += exchange.Coin;
                }
                else
                {
                    TBL.ItemShop.ProductList.Values product = TableManager.GetItemProduct(item.m_nProductID);
                    if (!Pay(product.PriceCoin, product.PriceMedal))
                        return answer;
                    if (tier == 3)
                        Inventory.m_SpecailPack++;
                    else if (tier == 2)
                        AddTo(kind, ref Inventory.m_HpRemainTime, ref Inventory.m_PowerRemainTime, ref Inventory.m_ShieldRemainTime, ref Inventory.m_CoinRemainTime, 60);
                    else
                        AddTo(kind, ref Inventory.m_HpCount, ref Inventory.m_PowerCount, ref Inventory.m_ShieldCount, ref Inventory.m_CoinCount, tier == 0 ? 1 : 10);
                }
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
