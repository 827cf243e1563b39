// The lobby scene as its scene file would build it, with the host's (Unity's) part around it:
// frames, typed clicks and what the screen shows. The stand-in game server runs on a free loopback
// port, and AsyncSocket's address points at it.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Threading;
using GameServer;
using UnityEngine;
using UnityEngine.UI;

namespace Lobby
{
    /// <summary>
    /// Builds the lobby's canvas hierarchy in code and fills each component's private serialized
    /// fields by reflection. It also runs host frames until the server's answers have been handled,
    /// and reads back what is visible.
    /// </summary>
    public class LobbyScene
    {
        /// <summary>
        /// Start is called first in the constructor, so Server.Port has been read after it when it
        /// is copied into the socket's field.
        /// </summary>
        public readonly LobbyServer Server = new LobbyServer(0);
        public readonly LobbyPanel Lobby;
        public readonly GaragePanel Garage;
        public readonly ItemShopPanel ItemShop;
        public readonly InAppShopPanel InAppShop;
        public readonly AdmobManager Admob;

        /// <summary>
        /// Root of every node built here; Find, Click and Screen search only under it. Nodes made
        /// with new GameObject and never parented, such as the tanks, GarageBox and GarageProp, are
        /// outside their reach.
        /// </summary>
        readonly GameObject canvas = new GameObject("Canvas");
        /// <summary>
        /// Created inactive. It is the socket's _waitingOverlay, and Settle keeps running frames
        /// while it is active.
        /// </summary>
        readonly GameObject waiting;

        public LobbyScene()
        {
            Server.Start();
            Transform root = canvas.transform;

            waiting = Node("Waiting", root, false);
            Label("WaitingText", waiting.transform, "Waiting...");
            // Its fields are filled only after AddComponent, through Set.
            AsyncSocket socket = Add<AsyncSocket>("AsyncSocket", root);
            Set(socket, "_serverAddress", "127.0.0.1");
            Set(socket, "_serverPort", Server.Port);
            Set(socket, "_waitingOverlay", waiting);

            // Inactive popup; its Text label is given to MainLobby as _messageText.
            GameObject popup = Node("MessagePopup", root, false);
            MainLobby mainLobby = Add<MainLobby>("MainLobby", root);
            Set(mainLobby, "_messagePopup", popup);
            Set(mainLobby, "_messageText", Label("Message", popup.transform));
            Admob = Add<AdmobManager>("AdmobManager", root);
            SoundManager sound = Add<SoundManager>("SoundManager", root);
            Set(sound, "_audioSource", sound.gameObject.AddComponent<AudioSource>());
            // A single clip named "button".
            Set(sound, "_clips", new[] { new AudioClip { name = "button" } });

            Lobby = Add<LobbyPanel>("LobbyPanel", root);
            // Sprites stage1 to stage5 (i = 0 gives "stage1"); the image starts with stage1.
            Sprite[] stages = Many(5, i => new Sprite { name = "stage" + (i + 1) });
            Image stage = Add<Image>("StageImage", Lobby.transform);
            stage.sprite = stages[0];
            Set(Lobby, "_stageTexture", stages);
            Set(Lobby, "_currentStageTexture", stage);

            Garage = Add<GaragePanel>("GaragePanel", root);
            Transform garage = Garage.transform;
            // Set returns the value it stores, so the new node can serve at once as a parent for
            // its label.
            GameObject tankName = Set(Garage, "_TankName", Node("TankNameGroup", garage));
            Set(Garage, "_tankName", Label("TankName", tankName.transform));
            GameObject stat = Set(Garage, "_StatImage", Node("StatImage", garage));
            // Five images Stat0 to Stat4 under StatImage.
            Set(Garage, "_UpgradeImageList", Many(5, i => Add<Image>("Stat" + i, stat.transform)));
            GameObject select = Set(Garage, "_SelectButton", Node("SelectButton", garage));
            Set(Garage, "_SelectText", Label("SelectText", select.transform));
            GameObject selected = Set(Garage, "_SelectImage", Node("SelectImage", garage));
            selected.AddComponent<Image>().sprite = new Sprite { name = "selected" };
            GameObject upgrade = Set(Garage, "_UpgradeUi", Node("UpgradeUi", garage));
            Set(Garage, "_UpgradeLevelTextList", Many(5, i => Label("UpgradeLevel" + i, upgrade.transform)));
            Set(Garage, "_UpgradePriceTextList", Many(5, i => Label("UpgradePrice" + i, upgrade.transform)));
            GameObject buy = Set(Garage, "_BuyUi", Node("BuyUi", garage));
            Set(Garage, "_tankPriceText", Label("TankPrice", buy.transform));
            GameObject free = Set(Garage, "_FreeBuyUi", Node("FreeBuyUi", garage));
            Label("FreeBuy", free.transform, "Free");
            // Parented to the canvas root, not the garage panel, and inactive at the start.
            Set(Garage, "_GarageBack", Node("GarageBack", root, false));
            Scroll scroll = Set(Garage, "_scroll", Add<Scroll>("GarageRoot", garage));
            Set(Garage, "_GarageRoot", scroll.transform);
            // Thirteen buttons Garage0 to Garage12 under the scroll, one for each of the 13 tanks
            // registered below.
            Many(13, i => Add<Button>("Garage" + i, scroll.transform));
            Set(Garage, "_garageBox", new GameObject("GarageBox"));
            Set(Garage, "_garageProp", new GameObject("GarageProp"));
            // The loop registers tanks 1 to 13 under keys Prefab/RenderTank/LobbyTank_1 to
            // LobbyTank_13 in Host.Assets; the array itself starts with 13 null slots.
            Garage.renderTankList = new RenderTank[13];
            for (int i = 1; i <= 13; ++i)
            {
                GameObject tank = new GameObject("LobbyTank_" + i);
                tank.AddComponent<RenderTank>();
                Host.Assets["Prefab/RenderTank/LobbyTank_" + i] = tank;
            }

            ItemShop = Add<ItemShopPanel>("ItemShopPanel", root);
            Transform itemShop = ItemShop.transform;
            Set(ItemShop, "_toggleObject", Tabs(ItemShop, "Item"));
            Set(ItemShop, "_shopTitle", new Text[0]);
            // Sixteen price labels ItemPrice0 to ItemPrice15, directly under the shop panel.
            Set(ItemShop, "_buttonText", Many(16, i => Label("ItemPrice" + i, itemShop)));
            GameObject[] counts = Set(ItemShop, "_countObject", Many(5, i => Node("ItemCount" + i, itemShop, false)));
            // Each info label sits under an inactive count node, so Screen leaves it out until
            // that node is activated.
            Set(ItemShop, "_disableInfo", Many(5, i => Label("ItemInfo" + i, counts[i].transform)));

            InAppShop = Add<InAppShopPanel>("InAppShopPanel", root);
            Set(InAppShop, "_toggleObject", Tabs(InAppShop, "InApp"));
            // Gives each of the six text arrays an empty Text array.
            foreach (string texts in new[] { "_medalItemText", "_coinItemText", "_exchangeItemText", "_medalPriceText", "_coinPriceText", "_exchangePriceText" })
                Set(InAppShop, texts, new Text[0]);

            MainMenuUI menu = Add<MainMenuUI>("MainMenuUI", root);
            Set(menu, "_lobbyPanel", Lobby);
            Set(menu, "_otherPanels", new MenuPanel[] { Garage, ItemShop, InAppShop });
            // Runs frames so that start-up requests are answered before the first Screen.
            Settle();
        }

        /// <summary>Three tab toggles, the first on, each with its group of items.</summary>
        static Toggle[] Tabs(MenuPanel panel, string prefix)
        {
            // Only group 0 starts active; with prefix "Item" that is ItemGroup0, and ItemGroup1
            // and ItemGroup2 start hidden.
            Set(panel, "_itemBackGroup", Many(3, i => Node(prefix + "Group" + i, panel.transform, i == 0)));
            Toggle[] tabs = Many(3, i => Add<Toggle>(prefix + "Tab" + i, panel.transform));
            tabs[0].isOn = true;
            return tabs;
        }

        static GameObject Node(string name, Transform parent, bool active = true)
        {
            GameObject node = new GameObject(name);
            node.transform.SetParent(parent);
            node.SetActive(active);
            return node;
        }

        /// <summary>
        /// The node is always active, because Node is called with the default.
        /// </summary>
        static T Add<T>(string name, Transform parent) where T : Component, new()
        {
            return Node(name, parent).AddComponent<T>();
        }

        static Text Label(string name, Transform parent, string text = "")
        {
            Text label = Add<Text>(name, parent);
            label.text = text;
            return label;
        }

        static T[] Many<T>(int count, Func<int, T> make)
        {
            // Calls make with 0 to count-1; Many(3, f) gives f(0), f(1), f(2).
            return Enumerable.Range(0, count).Select(make).ToArray();
        }

        /// <summary>Sets a serialized field, as the scene file does.</summary>
        public static T Set<T>(object component, string field, T value)
        {
            // Searches public and non-public instance fields of the runtime type. If no field has
            // that name GetField returns null and SetValue throws NullReferenceException. A
            // private field declared on a base class is not found.
            component.GetType().GetField(field, BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance).SetValue(component, value);
            return value;
        }

        public GameObject Find(string name)
        {
            // Includes inactive nodes; First throws InvalidOperationException when no name
            // matches, and when names repeat it returns the first in hierarchy order.
            return canvas.GetComponentsInChildren<Transform>(true).First(t => t.gameObject.name == name).gameObject;
        }

        /// <summary>
        /// A typed click, as a Button's persistent call names it: "GaragePanel.BuyTank",
        /// "ItemShopPanel.BuyItem 3", or a field: "Scroll.currentIndex 9". Then runs frames.
        /// </summary>
        public void Click(string line)
        {
            // "ItemShopPanel.BuyItem 3" gives target ["ItemShopPanel", "BuyItem"] and args [3].
            string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
            string[] target = words[0].Split('.');
            // Takes the first component whose short type name matches, inactive objects included.
            Component component = canvas.GetComponentsInChildren<Component>(true).First(c => c.GetType().Name == target[0]);
            // Every word after the first must parse as an int; otherwise int.Parse throws
            // FormatException.
            object[] args = words.Skip(1).Select(word => (object)int.Parse(word)).ToArray();
            // Only public methods are found, and a name with several overloads throws
            // AmbiguousMatchException.
            MethodInfo method = component.GetType().GetMethod(target[1]);
            if (method != null)
                method.Invoke(component, args);
            else
                component.GetType().GetField(target[1]).SetValue(component, args[0]);
            Settle();
        }

        /// <summary>
        /// Runs frames for at least 0.2 s, until the waiting overlay is hidden and done holds, or 5 s.
        /// </summary>
        public void Settle(Func<bool> done = null)
        {
            Stopwatch watch = Stopwatch.StartNew();
            // Before 200 ms the loop always continues; after that it goes on while the overlay is
            // shown or done returns false, and it stops at 5000 ms in any case.
            while (watch.ElapsedMilliseconds < 5000 && (watch.ElapsedMilliseconds < 200 || waiting.activeSelf || done != null && !done()))
            {
                // Each pass sleeps at least 2 ms and advances the host by 0.02 s, so the first 200
                // ms give at most 100 frames, which is 2 s of frame time.
                Thread.Sleep(2);
                Host.Frame(0.02f);
            }
        }

        /// <summary>The active Texts and Images by name: the text, else the sprite, else the fill.</summary>
        public Dictionary<string, string> Screen()
        {
            // Later entries overwrite earlier ones of the same name, and Images come after Texts,
            // so a node with both shows its image.
            Dictionary<string, string> shown = new Dictionary<string, string>();
            foreach (Text text in canvas.GetComponentsInChildren<Text>(false))
                shown[text.gameObject.name] = text.text;
            foreach (Image image in canvas.GetComponentsInChildren<Image>(false))
                shown[image.gameObject.name] = image.sprite != null ? image.sprite.name : image.fillAmount.ToString("0.###", CultureInfo.InvariantCulture);
            return shown;
        }
    }
}
