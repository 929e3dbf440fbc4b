// Stand-in for the CAD host's API (Autodesk.AutoCAD.DatabaseServices): the drawing's objects,
// their ids and transactions. Plain: a transaction hands out the objects themselves; one that
// ends without Commit erases the objects added while it was open, and undoes nothing else.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Autodesk.AutoCAD.Runtime;

namespace Autodesk.AutoCAD.DatabaseServices
{
    public enum OpenMode { ForRead = 0, ForWrite = 1, ForNotify = 2 }

    public struct ObjectId : IEquatable<ObjectId>
    {
        internal ObjectId(DBObject target) { Target = target; }
        internal DBObject Target { get; }
        public static ObjectId Null => default(ObjectId);
        public bool IsNull => Target == null;
        public bool IsValid => Target != null;
        public bool IsErased => Target != null && Target.IsErased;
        public Database Database => Target?.Database;
        public RXClass ObjectClass => Target == null ? null : RXClass.GetClass(Target.GetType());
        public DBObject GetObject(OpenMode mode) => Target;
        public bool Equals(ObjectId other) => ReferenceEquals(Target, other.Target);
        public override bool Equals(object obj) => obj is ObjectId other && Equals(other);
        public override int GetHashCode() => Target == null ? 0 : Target.GetHashCode();
        public static bool operator ==(ObjectId a, ObjectId b) => a.Equals(b);
        public static bool operator !=(ObjectId a, ObjectId b) => !a.Equals(b);
        public override string ToString() => Target == null ? "(null)" : Target.DrawingName;
    }

    public class ObjectIdCollection : List<ObjectId>
    {
        public ObjectIdCollection() { }
        public ObjectIdCollection(IEnumerable<ObjectId> ids) : base(ids) { }
    }

    public class DBObject : IDisposable
    {
        public ObjectId ObjectId => new ObjectId(this);
        public ObjectId Id => ObjectId;
        public Database Database { get; internal set; }
        public bool IsErased { get; private set; }
        /// <summary>The name that the drawing file, LIST and the prompts know this object by.</summary>
        internal string DrawingName { get; set; }
        public void UpgradeOpen() { }
        public void DowngradeOpen() { }
        public RXClass GetRXClass() => RXClass.GetClass(GetType());
        public void Dispose() { }
        public void Erase(bool erasing) { IsErased = erasing; }
    }

    public class Entity : DBObject
    {
        /// <summary>Layers are not modelled: Null unless a command sets it.</summary>
        public ObjectId LayerId;
        public void SetDatabaseDefaults() { }
    }

    public class Database
    {
        public Database()
        {
            BlockTableId = new BlockTable { Database = this }.ObjectId;
            TransactionManager = new TransactionManager { Database = this };
        }
        internal List<DBObject> Objects { get; } = new List<DBObject>();
        /// <summary>The block table, kept apart from the drawing's objects: model space is the whole drawing.</summary>
        public ObjectId BlockTableId { get; }
        public string OriginalFileName { get; set; } = "";
        public TransactionManager TransactionManager { get; }

        /// <summary>Adds an object to the drawing; it keeps the name given or gets its class name and a number.</summary>
        public ObjectId Add(DBObject obj, string name = null)
        {
            if (obj.Database == this) return obj.ObjectId;
            obj.Database = this;
            obj.DrawingName = name ?? (obj.GetType().GetProperty("Name")?.GetValue(obj) as string) ?? obj.GetType().Name + (Objects.Count + 1);
            Objects.Add(obj);
            return obj.ObjectId;
        }

        /// <summary>Model space, the only space.</summary>
        public ObjectId CurrentSpaceId => ((BlockTable)BlockTableId.GetObject(OpenMode.ForRead))[BlockTableRecord.ModelSpace];

        /// <summary>The objects of the drawing of a class, in the order they were made.</summary>
        public IEnumerable<T> ObjectsOf<T>() => Objects.Where(o => !o.IsErased).OfType<T>();

        public DBObject Find(string name) =>
            Objects.LastOrDefault(o => !o.IsErased && string.Equals(o.DrawingName, name, StringComparison.OrdinalIgnoreCase));
    }

    public class BlockTable : DBObject
    {
        readonly BlockTableRecord modelSpace = new BlockTableRecord();
        public ObjectId this[string name]
        {
            get
            {
                modelSpace.Database = Database;
                return modelSpace.ObjectId;
            }
        }
    }

    public class BlockTableRecord : DBObject
    {
        public const string ModelSpace = "*Model_Space";
        public ObjectId AppendEntity(Entity entity) => Database.Add(entity);
    }

    public class TransactionManager
    {
        internal Database Database;
        public Transaction StartTransaction() => new Transaction { database = Database, firstAdded = Database.Objects.Count };
    }

    public class Transaction : IDisposable
    {
        internal Database database;
        internal int firstAdded;
        bool ended;
        public DBObject GetObject(ObjectId id, OpenMode mode) => id.Target;
        public DBObject GetObject(ObjectId id, OpenMode mode, bool openErased) => id.Target;
        public DBObject GetObject(ObjectId id, OpenMode mode, bool openErased, bool forceOpenOnLockedLayer) => id.Target;
        public void AddNewlyCreatedDBObject(DBObject obj, bool add)
        {
            if (add) Autodesk.AutoCAD.ApplicationServices.Core.Application.DocumentManager.MdiActiveDocument.Database.Add(obj);
        }
        public void Commit() { ended = true; }
        public void Abort() { Dispose(); }
        public void Dispose()
        {
            if (ended) return;
            ended = true;
            foreach (DBObject obj in database.Objects.Skip(firstAdded)) obj.Erase(true);
        }
    }
}
