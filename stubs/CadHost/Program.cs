// Stand-in for the CAD host: opens a drawing file, loads the plug-ins built beside this program
// and reads commands from standard input (see README.md).
using System;
using System.IO;
using System.Reflection;

namespace CadHost
{
    static class Program
    {
        static readonly string[] PlugIns = { "DORROVAN", "SectionViewLabel_Table", "TrumphetInterchange", "C3D_PipeReport" };

        [STAThread]
        static void Main(string[] args)
        {
            CadApi.Drawing.Open(args[0]);
            string folder = Path.GetDirectoryName(typeof(Program).Assembly.Location);
            foreach (string plugIn in PlugIns)
                CadApi.Host.Load(Assembly.LoadFrom(Path.Combine(folder, plugIn + ".dll")));
            CadApi.Host.Loop();
        }
    }
}
