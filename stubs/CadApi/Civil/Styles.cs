// Stand-in for the CAD host's API (Autodesk.Civil.DatabaseServices.Styles): the drawing's style
// collections. Each style is an object of the drawing; a collection lists the objects of its
// class and, when the drawing has none, makes one named "Standard" (as a new drawing has).
namespace Autodesk.Civil.DatabaseServices.Styles
{
    public class StyleBase : Autodesk.AutoCAD.DatabaseServices.DBObject
    {
        public string Name { get; set; }
    }
}

namespace Autodesk.Civil
{
    /// <summary>A setting or style value.</summary>
    public class Property<T>
    {
        public T Value { get; set; }
    }

    public enum TableSegmentDataType { aecTableSegmentDataString, aecTableSegmentDataCurveOrSpiral, aecTableSegmentDataSpiralCurveSpiral }
    public enum TableSortingOrderType { Ascending, Descending }
    public enum AnchorPointType { TopLeft, TopCenter, TopRight, MiddleLeft, MiddleCenter, MiddleRight, BottomLeft, BottomCenter, BottomRight }
    public enum LabelTextAttachmentType { TopLeft, TopCenter, TopRight, CenterLeft, CenterCenter, CenterRight, BottomLeft, BottomCenter, BottomRight }
    public enum LabelStyleComponentType { Text, Line, Block, Tick }
    public enum BandTitleBoxPosition { TopLeft, BottomLeft, TopRight, BottomRight }
    public enum StructureDisplayStyleProfileType { Structure, FramePlan }
}

namespace Autodesk.Civil.DatabaseServices.Styles
{
    using System.Collections;
    using System.Collections.Generic;
    using System.Linq;
    using Autodesk.AutoCAD.DatabaseServices;

    /// <summary>The styles of one kind: the drawing's objects of class T. A drawing without any
    /// gets one named "Standard" on first use, as a drawing from the standard template has.</summary>
    public class StyleCollection<T> : IEnumerable<ObjectId> where T : StyleBase, new()
    {
        protected readonly Database database;
        internal StyleCollection(Database database) { this.database = database; }

        IEnumerable<T> Styles
        {
            get
            {
                // Any read of the collection (Count, the indexers, Contains, Named or enumeration)
                // first adds a "Standard" style when the drawing holds none of class T, so Count
                // is at least 1 here, whereas Civil 3D's style collections list only the styles
                // stored in the drawing and can be empty.
                if (!database.ObjectsOf<T>().Any()) database.Add(new T { Name = "Standard" });
                return database.ObjectsOf<T>();
            }
        }

        public int Count => Styles.Count();
        public ObjectId this[int index] => Styles.ElementAt(index).ObjectId;
        public ObjectId this[string name] => Styles.First(s => s.Name == name).ObjectId;
        /// <summary>The style of that name, or ObjectId.Null.</summary>
        internal ObjectId Named(string name) => Styles.FirstOrDefault(s => s.Name == name)?.ObjectId ?? ObjectId.Null;
        public bool Contains(string name) => Styles.Any(s => s.Name == name);

        /// <summary>
        /// There is no check for an existing name here, so adding the same name twice gives two
        /// styles, whereas Civil 3D's Add throws an ArgumentException for a name already in the
        /// collection.
        /// </summary>
        public virtual ObjectId Add(string name)
        {
            T style = new T { Name = name };
            return database.Add(style);
        }

        public IEnumerator<ObjectId> GetEnumerator() => Styles.Select(s => s.ObjectId).ToList().GetEnumerator();
        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }

    /// <summary>The style collections of the drawing.</summary>
    public class StylesRoot
    {
        readonly Database database;
        internal StylesRoot(Database database) { this.database = database; }
        public StyleCollection<AlignmentStyle> AlignmentStyles => new StyleCollection<AlignmentStyle>(database);
        public ProfileViewStyleCollection ProfileViewStyles => new ProfileViewStyleCollection(database);
        public ProfileViewBandSetStyleCollection ProfileViewBandSetStyles => new ProfileViewBandSetStyleCollection(database);
        public MarkerStyleCollection MarkerStyles => new MarkerStyleCollection(database);
        public TableStylesRoot TableStyles => new TableStylesRoot(database);
        public BandStylesRoot BandStyles => new BandStylesRoot(database);
        public StructureStyleCollection StructureStyles => new StructureStyleCollection(database);
        public StyleCollection<ProfileStyle> ProfileStyles => new StyleCollection<ProfileStyle>(database);
        public LabelSetStylesRoot LabelSetStyles => new LabelSetStylesRoot(database);
        public LabelStylesRoot LabelStyles => new LabelStylesRoot(database);
    }

    // Table styles: a title, columns with a header and one content a segment kind, a sorting column.

    public class TableStylesRoot
    {
        readonly Database database;
        internal TableStylesRoot(Database database) { this.database = database; }
        public TableStyleCollection AlignmentSegmentTableStyles => new TableStyleCollection(database);
    }

    public class TableStyleCollection : StyleCollection<TableStyle>
    {
        internal TableStyleCollection(Database database) : base(database) { }
    }

    /// <summary>A new table style has one column.</summary>
    public class TableStyle : StyleBase
    {
        public TableStyle() { ColumnStyles.Add(); }
        public string Title { get; set; }
        public ColumnStyleCollection ColumnStyles { get; } = new ColumnStyleCollection();
        public int SortingColumn { get; set; }
        public TableSortingOrderType SortingOrder { get; set; }
    }

    public class ColumnStyleCollection : List<ColumnStyle>
    {
        /// <summary>Adds a column at the end.</summary>
        public void Add() => Add(new SegmentColumnStyle());
    }

    public class ColumnStyle
    {
        public string HeaderStringFormatted { get; set; }
    }

    public class SegmentColumnStyle : ColumnStyle
    {
        public Dictionary<TableSegmentDataType, string> Contents { get; } = new Dictionary<TableSegmentDataType, string>();
        public void SetContentStringFormatted(TableSegmentDataType type, string content) => Contents[type] = content;
    }

    // Band styles and the label styles they use.

    public class BandStylesRoot
    {
        readonly Database database;
        internal BandStylesRoot(Database database) { this.database = database; }
        public BandStyleCollection ProfileViewProfileDataBandStyles => new BandStyleCollection(database);
    }

    public class BandStyleCollection : StyleCollection<ProfileDataBandStyle>
    {
        internal BandStyleCollection(Database database) : base(database) { }

        /// <summary>A new band style gets its own label styles, each with one text component.</summary>
        public override ObjectId Add(string name)
        {
            ObjectId id = base.Add(name);
            ProfileDataBandStyle style = (ProfileDataBandStyle)id.GetObject(OpenMode.ForWrite);
            style.TitleTextLabelStyleId = NewLabelStyle(name + " Title");
            style.MajorIncrementLabelStyleId = NewLabelStyle(name + " Major Station");
            style.MinorIncrementLabelStyleId = NewLabelStyle(name + " Minor Station");
            style.StationEquationLabelStyleId = NewLabelStyle(name + " Station Equation");
            style.IncrementalDistanceLabelStyleId = NewLabelStyle(name + " Incremental Distance");
            style.HGPLabelStyleId = NewLabelStyle(name + " HGP");
            style.VGPLabelStyleId = NewLabelStyle(name + " VGP");
            return id;
        }

        ObjectId NewLabelStyle(string name)
        {
            LabelStyle label = new LabelStyle { Name = name };
            database.Add(label);
            label.AddComponent("Label Text", LabelStyleComponentType.Text);
            return label.ObjectId;
        }
    }

    public class BandStyle : StyleBase { }

    public class ProfileDataBandStyle : BandStyle
    {
        public double BandHeight { get; set; }
        public double TextBoxWidth { get; set; }
        public double OffsetFromBand { get; set; }
        public BandTitleBoxPosition TextBoxPosition { get; set; }
        public ObjectId TitleTextLabelStyleId { get; set; }
        public ObjectId MajorIncrementLabelStyleId { get; set; }
        public ObjectId MinorIncrementLabelStyleId { get; set; }
        public ObjectId StationEquationLabelStyleId { get; set; }
        public ObjectId IncrementalDistanceLabelStyleId { get; set; }
        public ObjectId HGPLabelStyleId { get; set; }
        public ObjectId VGPLabelStyleId { get; set; }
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

    public class LabelStyleCollection : StyleCollection<LabelStyle>
    {
        internal LabelStyleCollection(Database database) : base(database) { }
    }

    /// <summary>A label style; its components are the drawing's components that name it.</summary>
    public class LabelStyle : StyleBase
    {
        IEnumerable<LabelStyleComponent> Components =>
            Database.ObjectsOf<LabelStyleComponent>().Where(c => c.LabelStyleId == ObjectId);

        public ObjectIdCollection GetComponents(LabelStyleComponentType type) =>
            new ObjectIdCollection(Components.Where(c => c.Type == type).Select(c => c.ObjectId));

        public ObjectId AddComponent(string name, LabelStyleComponentType type)
        {
            // Only Text gets its own class in this stub; Line, Block and Tick components get the
            // plain LabelStyleComponent with no settings, unlike Civil 3D, which has
            // LabelStyleLineComponent, LabelStyleBlockComponent and LabelStyleTickComponent.
            LabelStyleComponent component = type == LabelStyleComponentType.Text ? new LabelStyleTextComponent() : new LabelStyleComponent();
            component.Name = name;
            component.Type = type;
            component.LabelStyleId = ObjectId;
            return Database.Add(component);
        }

        public void RemoveComponent(string name) => Components.First(c => c.Name == name).Erase(true);
    }

    public class LabelStyleComponent : DBObject
    {
        string name;
        /// <summary>Renaming renames it in the drawing too, so that LIST shows the new name.</summary>
        public string Name { get => name; set { name = value; if (Database != null) DrawingName = value; } }
        public LabelStyleComponentType Type { get; set; }
        public ObjectId LabelStyleId { get; set; }
    }

    public class LabelStyleTextComponent : LabelStyleComponent
    {
        public LabelStyleTextComponent() { Type = LabelStyleComponentType.Text; }
        public LabelStyleGeneral General { get; } = new LabelStyleGeneral();
        public LabelStyleText Text { get; } = new LabelStyleText();
    }

    public class LabelStyleGeneral
    {
        public Property<AnchorPointType> AnchorLocation { get; } = new Property<AnchorPointType>();
    }

    public class LabelStyleText
    {
        public Property<string> Contents { get; } = new Property<string>();
        public Property<double> Height { get; } = new Property<double>();
        public Property<LabelTextAttachmentType> Attachment { get; } = new Property<LabelTextAttachmentType>();
        public Property<double> XOffset { get; } = new Property<double>();
        public Property<double> Angle { get; } = new Property<double>();
    }

    // Structure, profile, profile view and label set styles.

    public class StructureStyleCollection : StyleCollection<StructureStyle>
    {
        internal StructureStyleCollection(Database database) : base(database) { }
    }

    public class StructureStyle : StyleBase
    {
        public Dictionary<StructureDisplayStyleProfileType, DisplayStyle> DisplayStylesProfile { get; } =
            new Dictionary<StructureDisplayStyleProfileType, DisplayStyle>();

        public DisplayStyle GetDisplayStyleProfile(StructureDisplayStyleProfileType type)
        {
            if (!DisplayStylesProfile.TryGetValue(type, out DisplayStyle display)) DisplayStylesProfile[type] = display = new DisplayStyle();
            return display;
        }
    }

    public class DisplayStyle
    {
        public bool Visible { get; set; }
    }

    public class ProfileStyle : StyleBase { }

    public class ProfileViewStyle : StyleBase
    {
        public GraphStyle GraphStyle { get; } = new GraphStyle();
        /// <summary>For the drawing file: the graph's vertical exaggeration.</summary>
        public double VerticalExaggeration { get => GraphStyle.VerticalExaggeration; set => GraphStyle.VerticalExaggeration = value; }
    }

    public class GraphStyle
    {
        public double VerticalExaggeration { get; set; } = 1;
    }

    public class LabelSetStylesRoot
    {
        readonly Database database;
        internal LabelSetStylesRoot(Database database) { this.database = database; }
        public StyleCollection<AlignmentLabelSetStyle> AlignmentLabelSetStyles => new StyleCollection<AlignmentLabelSetStyle>(database);
        public StyleCollection<ProfileLabelSetStyle> ProfileLabelSetStyles => new StyleCollection<ProfileLabelSetStyle>(database);
    }

    public class ProfileLabelSetStyle : StyleBase { }
    public class AlignmentStyle : StyleBase { }
    public class AlignmentLabelSetStyle : StyleBase { }
    public class ProfileViewBandSetStyle : StyleBase { }
    public class MarkerStyle : StyleBase { }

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
}
