// The start: hosts the game server stand-in on 127.0.0.1:4001 (unless one already listens there), boots the game
// and runs frames, reading one command a line from standard input (README lists them).
using System;
using System.Globalization;
using System.Net.Sockets;
using UnityEngine;

public static class Example
{
    private static GameServer sServer;
    private static OtherPlayer sOther;

    public static void Main(string[] args)
    {
        GameServer server = null;
        try
        {
            server = new GameServer();
            server.Start(4001);
            sServer = server;
        }
        catch (SocketException)
        {
            server = null;
            Console.WriteLine("a game server already listens on 4001");
        }
        GameBoot.Start(args.Length > 1 && args[0] == "--streaming-assets" ? args[1] : null);
        EngineLoop.Run(50);

        string line;
        while (!EngineLoop.QuitRequested && (line = Console.ReadLine()) != null)
        {
            string[] words = line.Trim().Split(' ', 4, StringSplitOptions.RemoveEmptyEntries);
            if (words.Length == 0)
                continue;
            try
            {
                Run(words);
            }
            catch (Exception e)
            {
                Console.WriteLine("? " + line + ": " + e.Message);
            }
        }
        if (server != null)
            server.Stop();
    }

    private static void Run(string[] words)
    {
        switch (words[0])
        {
            case "frames":
                // a millisecond a frame lets the servers' answers in, as frames in real time would
                for (int i = int.Parse(words[1]); i > 0 && !EngineLoop.QuitRequested; i--)
                {
                    EngineLoop.Frame();
                    System.Threading.Thread.Sleep(1);
                }
                break;
            case "wait":
                GameBoot.Wait(words[1]);
                break;
            case "type":
            case "submit":
                GameBoot.Type(words[1], words[2], words.Length > 3 ? words[3] : string.Empty, words[0] == "submit");
                break;
            case "click":
                GameBoot.Click(words[1], words[2], words.Length > 3 ? words[3] : null);
                break;
            case "press":
            case "drag":
            case "release":
                string[] point = words.Length > 3 ? words[3].Split(',') : new string[] { "0", "0" };
                GameBoot.Touch(words[1], words[2], words[0], float.Parse(point[0], CultureInfo.InvariantCulture), float.Parse(point[1], CultureInfo.InvariantCulture));
                break;
            case "key":
                Input.SetKey((KeyCode)Enum.Parse(typeof(KeyCode), words[1]), words.Length < 3 || words[2] == "down");
                break;
            case "join":
                // another client joins the current TNet channel as a player named words[1]
                sOther = new OtherPlayer(words.Length > 1 ? words[1] : "Other") { Log = Console.WriteLine };
                break;
            case "other":
                // what the other client does (OtherPlayer.Run)
                sOther.Run(string.Join(" ", words, 1, words.Length - 1).Split(' '));
                break;
            case "pause":
                // the player sends OnApplicationPause to the scripts when the app goes to the background
                MainScript.Instance.gameObject.SendMessage("OnApplicationPause", true, SendMessageOptions.DontRequireReceiver);
                break;
            case "notice":
                // the game server stand-in pushes a notice that scrolls words[1] times
                if (sServer == null)
                    Console.WriteLine("? notice: the game server runs in another program");
                else
                    sServer.Notice(string.Join(" ", words, 2, words.Length - 2), int.Parse(words[1]));
                break;
            case "show":
                Console.Write(GameBoot.Show());
                break;
            case "quit":
                Application.Quit();
                break;
            default:
                Console.WriteLine("? " + words[0]);
                break;
        }
    }
}
