// Stand-in for the CAD host's API (Autodesk.AutoCAD.ApplicationServices): the active document only.
using System;
using System.Collections.Generic;
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.EditorInput;

namespace Autodesk.AutoCAD.ApplicationServices
{
    public class Document
    {
        public Document(Database database)
        {
            Database = database;
            Editor = new Editor(this);
        }
        public Database Database { get; }
        public Editor Editor { get; }
        public string Name => Database.OriginalFileName;
        /// <summary>Instances of the plug-in classes whose commands ran on this document.</summary>
        internal Dictionary<Type, object> CommandObjects { get; } = new Dictionary<Type, object>();
        /// <summary>
        /// The lock here blocks nothing, unlike AutoCAD, where it keeps the document locked until
        /// disposed.
        /// </summary>
        public DocumentLock LockDocument() => new DocumentLock();
    }

    public class DocumentLock : IDisposable
    {
        public void Dispose() { }
    }

    public class DocumentCollection
    {
        public Document MdiActiveDocument { get; set; }
    }

    public static class Application
    {
        public static DocumentCollection DocumentManager => Core.Application.DocumentManager;
    }
}

namespace Autodesk.AutoCAD.ApplicationServices.Core
{
    public static class Application
    {
        public static DocumentCollection DocumentManager { get; } = new DocumentCollection();
    }
}
