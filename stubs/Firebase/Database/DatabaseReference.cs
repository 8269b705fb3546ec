// Stand-in for the Firebase Realtime Database plug-in: one path of the tree, read and written off the calling thread.
using System.Threading.Tasks;
using UnityEngine;

namespace Firebase.Database
{
    public sealed class DatabaseReference
    {
        private readonly string m_Path;

        internal DatabaseReference(FirebaseDatabase database, string path)
        {
            Database = database;
            m_Path = path;
        }

        public FirebaseDatabase Database { get; private set; }

        public DatabaseReference Child(string pathString)
        {
            return new DatabaseReference(Database, m_Path + "/" + pathString);
        }

        public Task SetRawJsonValueAsync(string jsonValue)
        {
            string folder = Application.persistentDataPath;
            return Task.Run(() => Database.Write(folder, m_Path, jsonValue));
        }

        public Task SetRawJsonValueAsync(string jsonValue, object priority)
        {
            return SetRawJsonValueAsync(jsonValue);
        }

        public Task<DataSnapshot> GetValueAsync()
        {
            string folder = Application.persistentDataPath;
            return Task.Run(() => new DataSnapshot(Database.Read(folder, m_Path)));
        }

        public Task RemoveValueAsync()
        {
            string folder = Application.persistentDataPath;
            return Task.Run(() => Database.Write(folder, m_Path, null));
        }
    }
}
