// Stand-in for the Firebase Realtime Database plug-in: the whole tree is the JSON file database.json in the app's data folder.
using System;
using System.IO;
using System.Linq;
using System.Text.Encodings.Web;
using System.Text.Json;
using System.Text.Json.Nodes;

namespace Firebase.Database
{
    public sealed class FirebaseDatabase
    {
        private const string FileName = "database.json";

        private static readonly FirebaseDatabase m_DefaultInstance = new FirebaseDatabase();
        private static readonly object m_FileLock = new object();
        private static readonly JsonSerializerOptions m_ValueOptions = new JsonSerializerOptions
        {
            Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping
        };
        private static readonly JsonSerializerOptions m_FileOptions = new JsonSerializerOptions
        {
            Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping,
            WriteIndented = true
        };

        private FirebaseDatabase()
        {
        }

        public static FirebaseDatabase DefaultInstance
        {
            get { return m_DefaultInstance; }
        }

        public DatabaseReference GetReference(string path)
        {
            return new DatabaseReference(this, path);
        }

        /// <summary>
        /// Does nothing in this stub, whereas Firebase reconnects the client to its server.
        /// </summary>
        public void GoOnline()
        {
        }

        /// <summary>
        /// Does nothing here, whereas Firebase closes its connection to the server.
        /// </summary>
        public void GoOffline()
        {
        }

        internal string Read(string folder, string path)
        {
            lock (m_FileLock)
            {
                JsonNode node = Load(folder);
                foreach (string key in Keys(path))
                {
                    JsonObject parent = node as JsonObject;
                    node = parent == null ? null : parent[key];
                }
                return node == null ? null : node.ToJsonString(m_ValueOptions);
            }
        }

        internal void Write(string folder, string path, string json)
        {
            JsonNode value = json == null ? null : JsonNode.Parse(json);
            string[] keys = Keys(path);
            lock (m_FileLock)
            {
                JsonObject root = Load(folder);
                if (keys.Length == 0)
                {
                    root = value as JsonObject ?? new JsonObject();
                }
                else
                {
                    JsonObject parent = root;
                    for (int i = 0; i < keys.Length - 1; i++)
                    {
                        JsonObject child = parent[keys[i]] as JsonObject;
                        if (child == null)
                        {
                            child = new JsonObject();
                            parent[keys[i]] = child;
                        }
                        parent = child;
                    }
                    parent[keys[keys.Length - 1]] = value;
                }
                Prune(root);
                Directory.CreateDirectory(folder);
                File.WriteAllText(Path.Combine(folder, FileName), root.ToJsonString(m_FileOptions));
            }
        }

        private static string[] Keys(string path)
        {
            return path.Split('/', StringSplitOptions.RemoveEmptyEntries);
        }

        private static JsonObject Load(string folder)
        {
            string file = Path.Combine(folder, FileName);
            if (!File.Exists(file))
            {
                return new JsonObject();
            }
            string text = File.ReadAllText(file);
            JsonNode root = string.IsNullOrWhiteSpace(text) ? null : JsonNode.Parse(text);
            return root == null ? new JsonObject() : root.AsObject();
        }

        private static void Prune(JsonObject node)
        {
            foreach (string key in node.Select(property => property.Key).ToList())
            {
                JsonObject child = node[key] as JsonObject;
                if (child != null)
                {
                    Prune(child);
                }
                if (node[key] == null || (child != null && child.Count == 0))
                {
                    node.Remove(key);
                }
            }
        }
    }
}
