// Stand-in for the CAD host's API (Autodesk.Civil.DatabaseServices.Styles): the drawing's style
// collections. Each style is an object of the drawing; a collection lists the objects of its
// class and, when the drawing has none, makes one named "Standard" (as a new drawing has).
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Autodesk.AutoCAD.DatabaseServices;

namespace Autodesk.Civil.DatabaseServices.Styles
{
    public class StyleBase : DBObject
    {
        public string Name { get; set; }
    }

    public class AlignmentStyle : StyleBase { }
    public class AlignmentLabelSetStyle : StyleBase { }
    public class ProfileStyle : StyleBase { }
    public class ProfileLabelSetStyle : StyleBase { }
    public class ProfileViewStyle : StyleBase { }
    public class ProfileViewBandSetStyle : StyleBase { }
    public class LabelStyle : StyleBase { }
    public class MarkerStyle : StyleBase { }

    /// <summary>The styles of one class, in the order they were made.</summary>
    public class StyleCollection<T> : IEnumerable<ObjectId> where T : StyleBase, new()
    {
        readonly Database database;
        internal StyleCollection(Database database) { this.database = database; }

        List<ObjectId> Ids()
        {
            if (!database.ObjectsOf<T>().Any(s => s.GetType() == typeof(T))) database.Add(new T { Name = "Standard" });
            return database.ObjectsOf<T>().Where(s => s.GetType() == typeof(T)).Select(s => s.ObjectId).ToList();
        }

        public ObjectId this[int index] => Ids()[index];
        public int Count => Ids().Count;
        /// <summary>The style of that name, or ObjectId.Null.</summary>
        internal ObjectId Named(string name) => Ids().FirstOrDefault(id => ((T)id.GetObject(OpenMode.ForRead)).Name == name);
        public IEnumerator<ObjectId> GetEnumerator() => Ids().GetEnumerator();
        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }

    public class LabelStyleCollection : StyleCollection<LabelStyle>
    {
        internal LabelStyleCollection(Database database) : base(database) { }
    }

    public class MarkerStyleCollection : StyleCollection<MarkerStyle>
    {
        internal MarkerStyleCollection(Database database) : base(database) { }
    }

    public class ProfileViewStyleCollection : StyleCollection<ProfileViewStyle>
    {
        internal ProfileViewStyleCollection(Database database) : base(database) { }
    }

    public class ProfileViewBandSetStyleCollection : StyleCollection<ProfileViewBandSetStyle>
    {
        internal ProfileViewBandSetStyleCollection(Database database) : base(database) { }
    }

    /// <summary>CivilDocument.Styles.</summary>
    public class StylesRoot
    {
        readonly Database database;
        internal StylesRoot(Database database) { this.database = database; }
        public StyleCollection<AlignmentStyle> AlignmentStyles => new StyleCollection<AlignmentStyle>(database);
        public StyleCollection<ProfileStyle> ProfileStyles => new StyleCollection<ProfileStyle>(database);
        public ProfileViewStyleCollection ProfileViewStyles => new ProfileViewStyleCollection(database);
        public ProfileViewBandSetStyleCollection ProfileViewBandSetStyles => new ProfileViewBandSetStyleCollection(database);
        public MarkerStyleCollection MarkerStyles => new MarkerStyleCollection(database);
        public LabelSetStylesRoot LabelSetStyles => new LabelSetStylesRoot(database);
        public LabelStylesRoot LabelStyles => new LabelStylesRoot(database);
    }

    public class LabelSetStylesRoot
    {
        readonly Database database;
        internal LabelSetStylesRoot(Database database) { this.database = database; }
        public StyleCollection<AlignmentLabelSetStyle> AlignmentLabelSetStyles => new StyleCollection<AlignmentLabelSetStyle>(database);
        public StyleCollection<ProfileLabelSetStyle> ProfileLabelSetStyles => new StyleCollection<ProfileLabelSetStyle>(database);
    }

    public class LabelStylesRoot
    {
        readonly Database database;
        internal LabelStylesRoot(Database database) { this.database = database; }
        public LabelStylesProfileViewRoot ProfileViewLabelStyles => new LabelStylesProfileViewRoot(database);
    }

    public class LabelStylesProfileViewRoot
    {
        readonly Database database;
        internal LabelStylesProfileViewRoot(Database database) { this.database = database; }
        public LabelStyleCollection StationElevationLabelStyles => new LabelStyleCollection(database);
    }
}
