// Stand-in for the CAD host's API (Autodesk.AutoCAD.DatabaseServices and friends): block
// references, multiline text, extents and the event and drawable types the plug-ins name.
using System.Collections.Generic;
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.Geometry;

namespace Autodesk.AutoCAD.DatabaseServices
{
    public class DBObjectCollection : List<DBObject> { }

    /// <summary>A block reference holding the text pieces of what was exploded into it.</summary>
    public class BlockReference : Entity
    {
        public List<string> Texts { get; set; } = new List<string>();

        /// <summary>Adds the block's contents, one MText a text, to the collection.</summary>
        public void Explode(DBObjectCollection entitySet)
        {
            foreach (string text in Texts) entitySet.Add(new MText { Text = text });
        }
    }

    public class MText : Entity
    {
        public string Text { get; set; }
    }

    public struct Extents3d
    {
        public Extents3d(Point3d min, Point3d max) { MinPoint = min; MaxPoint = max; }
        public Point3d MinPoint { get; }
        public Point3d MaxPoint { get; }
    }

    public class DataTable : DBObject { }

    public class ObjectEventArgs : System.EventArgs { }
}

namespace Autodesk.AutoCAD.EditorInput
{
    public class DraggingEventArgs : System.EventArgs { }
}

namespace Autodesk.AutoCAD.GraphicsInterface
{
    /// <summary>What can be drawn; the plug-ins read its Id.</summary>
    public interface Drawable
    {
        ObjectId Id { get; }
    }
}

namespace Autodesk.AutoCAD.Internal
{
    public static class Utils
    {
        /// <summary>Redraws one object: nothing to do here.</summary>
        public static void RegenEntity(ObjectId id) { }
    }
}
