// Stand-in for the CAD host's API (its COM interfaces, Autodesk.AutoCAD.Interop): only the types
// the plug-ins name. Nothing here is ever given a running instance: on these machines the COM
// lookup that would find one fails first.
namespace Autodesk.AutoCAD.Interop
{
    public interface IAcadApplication
    {
        Common.IAcadDocument ActiveDocument { get; }
    }
}

namespace Autodesk.AutoCAD.Interop.Common
{
    public interface IAcadDocument
    {
        void SendCommand(string command);
    }
}
