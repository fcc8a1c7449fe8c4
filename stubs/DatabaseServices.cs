// A stand-in for the ZaldeLix host API (namespace EvnoTec.ZaldeLix.DatabaseServices): not the
// host, only the members that the plug-in and its example call. Objects live in memory and are
// changed in place, so a transaction has nothing to commit or roll back.
namespace EvnoTec.ZaldeLix.DatabaseServices
{
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using EvnoTec.ZaldeLix.ApplicationServices.Core;

    public enum OpenMode
    {
        ForRead,
        ForWrite
    }

    public struct Handle
    {
        public Handle(long value)
        {
            Value = value;
        }

        public long Value { get; private set; }
    }

    public struct ObjectId
    {
        private readonly DBObject mObject;

        internal ObjectId(DBObject dbObject)
        {
            mObject = dbObject;
        }

        public static ObjectId Null
        {
            get { return new ObjectId(); }
        }

        public bool IsNull
        {
            get { return mObject == null; }
        }

        public bool IsErased
        {
            get { return mObject != null && mObject.IsErased; }
        }

        public DBObject GetObject(OpenMode mode)
        {
            return mObject;
        }
    }

    public class DBObject
    {
        private static long mLastHandle;

        public DBObject()
        {
            // Handles grow as objects are made.
            Handle = new Handle(++mLastHandle);
        }

        public Handle Handle { get; private set; }

        public ObjectId ExtensionDictionary { get; private set; }

        public bool IsErased { get; private set; }

        public void CreateExtensionDictionary()
        {
            if (ExtensionDictionary.IsNull)
            {
                ExtensionDictionary = new ObjectId(new DBDictionary());
            }
        }
    }

    public struct DBDictionaryEntry
    {
        public DBDictionaryEntry(string key, ObjectId value)
        {
            Key = key;
            Value = value;
        }

        public string Key { get; private set; }

        public ObjectId Value { get; private set; }
    }

    /// <summary>
    /// Entries keyed by name, enumerated in the order they were first set.
    /// </summary>
    public class DBDictionary : DBObject, IEnumerable
    {
        private readonly List<DBDictionaryEntry> mEntries = new List<DBDictionaryEntry>();

        /// <summary>
        /// Returns ObjectId.Null when no entry has the key.
        /// </summary>
        public ObjectId GetAt(string key)
        {
            int index = mEntries.FindIndex(entry => entry.Key == key);
            return index < 0 ? ObjectId.Null : mEntries[index].Value;
        }

        public ObjectId SetAt(string key, DBObject value)
        {
            var added = new DBDictionaryEntry(key, new ObjectId(value));
            int index = mEntries.FindIndex(entry => entry.Key == key);
            if (index < 0)
            {
                mEntries.Add(added);
            }
            else
            {
                mEntries[index] = added;
            }
            return added.Value;
        }

        public IEnumerator GetEnumerator()
        {
            return mEntries.GetEnumerator();
        }
    }

    public struct TypedValue
    {
        public TypedValue(object value)
        {
            Value = value;
        }

        public object Value { get; private set; }
    }

    public class ResultBuffer
    {
        private readonly TypedValue[] mValues;

        public ResultBuffer(params TypedValue[] values)
        {
            mValues = values;
        }

        public TypedValue[] AsArray()
        {
            return (TypedValue[])mValues.Clone();
        }
    }

    public class Xrecord : DBObject
    {
        public ResultBuffer Data { get; set; }
    }

    public class Transaction : IDisposable
    {
        public DBObject GetObject(ObjectId id, OpenMode mode)
        {
            return id.GetObject(mode);
        }

        public void Commit()
        {
        }

        public void Dispose()
        {
        }
    }

    public class TransactionManager
    {
        public Transaction StartTransaction()
        {
            return new Transaction();
        }
    }

    public class Database
    {
        public Database()
        {
            TransactionManager = new TransactionManager();
            NamedObjectsDictionaryId = new ObjectId(new DBDictionary());
        }

        public TransactionManager TransactionManager { get; private set; }

        public ObjectId NamedObjectsDictionaryId { get; private set; }
    }

    public static class HostApplicationServices
    {
        /// <summary>
        /// The active document's database, or null without a document.
        /// </summary>
        public static Database WorkingDatabase
        {
            get { return Application.DocumentManager.MdiActiveDocument?.Database; }
        }
    }
}
