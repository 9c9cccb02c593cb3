// Server stand-in: a plain stand-in for the game's servers on this machine (not the game's server code).
// Start: dotnet run --project stubs/Server [-- --settings path/to/settings.json]
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading;
using FullSerializer;

namespace ServerStandIn
{
    /// <summary>The stand-in's own settings (settings.json beside the program).</summary>
    public class Settings
    {
        public string host = "127.0.0.1";
        public int httpPort = 18080;
        public int gamePort = 18081;
        public int chatPort = 18082;
        /// <summary>Server user ids that get the Admin flag; none by default.</summary>
        public List<long> adminUserIds = new List<long>();
        /// <summary>When set, checkServer and auth ask a client sending another version to upgrade.</summary>
        public string clientVersion;
        public string upgradeUrl;
        /// <summary>Seconds a lone player waits in Match before the free slots are given to bots.</summary>
        public int botFillSeconds = 10;
        /// <summary>Start time of a match: this many ms after every player has loaded.</summary>
        public int startDelayMs = 3000;
        public bool logCalls = true;
    }

    /// <summary>FullSerializer JSON, the way the client writes and reads it.</summary>
    public static class Json
    {
        public static string Write<T>(T value)
        {
            new fsSerializer().TrySerialize(value, out fsData data);
            return fsJsonPrinter.CompressedJson(data);
        }

        public static string Write(object value, Type type)
        {
            new fsSerializer().TrySerialize(type, value, out fsData data);
            return fsJsonPrinter.CompressedJson(data);
        }

        public static fsData Parse(string text)
        {
            if (string.IsNullOrWhiteSpace(text)) return fsData.Null;
            try { return fsJsonParser.Parse(text); } catch (Exception) { return fsData.Null; }
        }

        /// <summary>Reads an object of T from data, whatever "$type" the sender put on it.</summary>
        public static T Read<T>(fsData data) where T : class
        {
            if (data == null || data.IsNull) return null;
            if (data.IsDictionary) data.AsDictionary.Remove(fsSerializer.Key_InstanceType);
            T result = null;
            new fsSerializer().TryDeserialize(data, ref result);
            return result;
        }

        public static T Read<T>(string text) where T : class => Read<T>(Parse(text));
    }

    public static class Program
    {
        public static Settings settings;
        public static Data data;

        public static void Log(string line)
        {
            lock (typeof(Program)) Console.WriteLine(DateTime.Now.ToString("HH:mm:ss.fff") + " " + line);
        }

        static string FindFile(string name, string given)
        {
            if (given != null) return given;
            var beside = Path.Combine(AppContext.BaseDirectory, name);
            return File.Exists(beside) ? beside : Path.Combine(Directory.GetCurrentDirectory(), name);
        }

        public static int Main(string[] args)
        {
            string settingsPath = null, dataPath = null;
            for (int i = 0; i + 1 < args.Length; i++)
            {
                if (args[i] == "--settings") settingsPath = args[i + 1];
                if (args[i] == "--data") dataPath = args[i + 1];
            }
            settings = Json.Read<Settings>(File.ReadAllText(FindFile("settings.json", settingsPath)));
            data = Json.Read<Data>(File.ReadAllText(FindFile("data.json", dataPath)));
            if (settings == null || data == null)
            {
                Console.Error.WriteLine("settings.json or data.json could not be read");
                return 1;
            }

            try
            {
                new HttpApi().Start();
                new GameServer().Start();
                new ChatServer().Start();
            }
            catch (Exception e) when (e is System.Net.HttpListenerException || e is System.Net.Sockets.SocketException)
            {
                // A port taken by another program: say so and stop (the caller may try other ports).
                Console.Error.WriteLine("server stand-in: cannot listen on its ports: " + e.Message);
                return 2;
            }
            Log(string.Format("server stand-in: http://{0}:{1}/ game {0}:{2} chat {0}:{3}", settings.host, settings.httpPort, settings.gamePort, settings.chatPort));
            Thread.Sleep(Timeout.Infinite);
            return 0;
        }
    }
}
