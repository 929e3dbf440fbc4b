// Stand-in for the CAD host's API (Autodesk.Civil.ApplicationServices): the civil side of the
// active drawing.
using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.Civil.DatabaseServices;
using Autodesk.Civil.Settings;

namespace Autodesk.Civil.ApplicationServices
{
    public static class CivilApplication
    {
        public static CivilDocument ActiveDocument =>
            new CivilDocument(Autodesk.AutoCAD.ApplicationServices.Core.Application.DocumentManager.MdiActiveDocument.Database);
    }

    public class CivilDocument
    {
        readonly Database database;
        internal CivilDocument(Database database) { this.database = database; }
        public SettingsRoot Settings => new SettingsRoot(database);
        public ObjectIdCollection GetPipeNetworkIds() => new ObjectIdCollection(database.ObjectsOf<Network>().Select(n => n.ObjectId));
        public Autodesk.Civil.DatabaseServices.Styles.StylesRoot Styles => new Autodesk.Civil.DatabaseServices.Styles.StylesRoot(database);
    }
}

namespace Autodesk.Civil.Settings
{
    public class SettingsRoot
    {
        readonly Database database;
        internal SettingsRoot(Database database) { this.database = database; }

        /// <summary>The drawing's settings object of that kind, made on first use.</summary>
        public T GetSettings<T>() where T : DBObject, new()
        {
            T settings = database.ObjectsOf<T>().FirstOrDefault();
            if (settings == null) database.Add(settings = new T());
            return settings;
        }
    }

    public class SettingsPipeNetwork : DBObject { }
}
