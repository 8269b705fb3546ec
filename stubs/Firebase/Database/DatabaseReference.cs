// Stand-in for the Firebase Realtime Database plug-in: one path of the tree, read or written off the calling thread, its task handed back finished.
using System;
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
            return Finished(Task.Run(() => Database.Write(Application.persistentDataPath, m_Path, jsonValue)));
        }

        /// <summary>
        /// Ignores priority in this stub, whereas the real call also stores it as the node's
        /// priority.
        /// </summary>
        public Task SetRawJsonValueAsync(string jsonValue, object priority)
        {
            return SetRawJsonValueAsync(jsonValue);
        }

        public Task<DataSnapshot> GetValueAsync()
        {
            return Finished(Task.Run(() => new DataSnapshot(Database.Read(Application.persistentDataPath, m_Path))));
        }

        public Task RemoveValueAsync()
        {
            return Finished(Task.Run(() => Database.Write(Application.persistentDataPath, m_Path, null)));
        }

        private static T Finished<T>(T task) where T : Task
        {
            ((IAsyncResult)task).AsyncWaitHandle.WaitOne();
            return task;
        }
    }
}
