// Stand-in for the CAD host's API (Autodesk.Civil.DatabaseServices.Styles): styles.
namespace Autodesk.Civil.DatabaseServices.Styles
{
    public class StyleBase : Autodesk.AutoCAD.DatabaseServices.DBObject
    {
        public string Name { get; set; }
    }
}
