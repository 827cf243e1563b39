// The start: builds the lobby scene, then reads typed clicks from standard input, one a line, and
// after each prints what the screen shows, what a device did, and the user's coins and medals.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Lobby
{
    static class Program
    {
        static void Main()
        {
            LobbyScene scene = new LobbyScene();
            Print(scene, 0);
            string line;
            while ((line = Console.ReadLine()) != null)
            {
                if (line.Trim().Length == 0)
                    continue;
                Console.WriteLine("> " + line);
                int seen = Host.Device.Count;
                try
                {
                    scene.Click(line);
                }
                catch (Exception e)
                {
                    Console.WriteLine("error: " + (e.InnerException ?? e).Message);
                }
                Print(scene, seen);
            }
            scene.Server.Stop();
        }

        static void Print(LobbyScene scene, int seen)
        {
            for (int i = seen; i < Host.Device.Count; ++i)
                Console.WriteLine("  device: " + Host.Device[i]);
            foreach (KeyValuePair<string, string> shown in scene.Screen())
                Console.WriteLine("  " + shown.Key + ": " + shown.Value);
            FG_Struct.UserInfo user = UserInfoManager.Instance.m_UserInfo;
            Console.WriteLine("  user: level " + user.m_Level + ", coin " + user.m_Coin + ", medal " + user.m_Medal);
        }
    }
}
