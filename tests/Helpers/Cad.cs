using System;
using System.IO;
using System.Reflection;
using Autodesk.AutoCAD.DatabaseServices;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Tests.Helpers
{
    /// <summary>Opens a drawing and runs commands through the same host code as CadHost.</summary>
    public static class Cad
    {
        static Cad()
        {
            foreach (string plugIn in new[] { "DORROVAN", "SectionViewLabel_Table", "TrumphetInterchange", "C3D_PipeReport" })
                CadApi.Host.Load(Assembly.Load(plugIn));
        }

        /// <summary>Opens the drawing text as the active document.</summary>
        public static Database Open(string drawing)
        {
            string path = TempFile("drawing.txt");
            File.WriteAllText(path, drawing);
            return CadApi.Drawing.Open(path).Database;
        }

        /// <summary>Runs a command with the given lines as its input; returns what it printed.</summary>
        public static string Run(string command, params string[] input)
        {
            TextReader oldIn = Console.In;
            TextWriter oldOut = Console.Out;
            StringWriter output = new StringWriter();
            Console.SetIn(new StringReader(string.Join("\n", input) + "\n"));
            Console.SetOut(output);
            try { CadApi.Host.Run(command); }
            finally { Console.SetIn(oldIn); Console.SetOut(oldOut); }
            return output.ToString();
        }

        /// <summary>A path in a new empty folder.</summary>
        public static string TempFile(string name)
        {
            string folder = Path.Combine(Path.GetTempPath(), "cadtests", Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(folder);
            return Path.Combine(folder, name);
        }
    }
}
