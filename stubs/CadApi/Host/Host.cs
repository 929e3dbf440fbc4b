// Stand-in for the CAD host: loads plug-in assemblies as NETLOAD does, runs their commands by
// name from standard input, and offers the host's own LIST, PLINE and QUIT.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using Autodesk.AutoCAD.ApplicationServices;
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.EditorInput;
using Autodesk.AutoCAD.Geometry;
using Autodesk.AutoCAD.Runtime;

namespace CadApi
{
    public static class Host
    {
        static readonly Dictionary<string, MethodInfo> commands = new Dictionary<string, MethodInfo>(StringComparer.OrdinalIgnoreCase);

        /// <summary>Creates each IExtensionApplication of the assembly, calls Initialize, and registers its commands.</summary>
        public static void Load(Assembly assembly)
        {
            Type[] types;
            try { types = assembly.GetTypes(); }
            catch (ReflectionTypeLoadException ex) { types = ex.Types.Where(t => t != null).ToArray(); }
            foreach (Type type in types)
            {
                if (typeof(IExtensionApplication).IsAssignableFrom(type) && !type.IsAbstract)
                    ((IExtensionApplication)Activator.CreateInstance(type)).Initialize();
                MethodInfo[] methods;
                try { methods = type.GetMethods(BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.Static); }
                catch (TypeLoadException) { continue; }
                foreach (MethodInfo method in methods)
                    foreach (CommandMethodAttribute attribute in method.GetCustomAttributes<CommandMethodAttribute>())
                        commands[attribute.GlobalName] = method;
            }
        }

        /// <summary>Runs one command on the active document; an exception that leaves it is printed.</summary>
        public static void Run(string name)
        {
            Document document = Application.DocumentManager.MdiActiveDocument;
            if (name.Equals("LIST", StringComparison.OrdinalIgnoreCase)) { Drawing.List(document.Database, Console.Out); return; }
            if (name.Equals("PLINE", StringComparison.OrdinalIgnoreCase)) { Pline(document); return; }
            if (!commands.TryGetValue(name, out MethodInfo method)) { Console.WriteLine("Unknown command \"" + name + "\"."); return; }
            object target = null;
            if (!method.IsStatic && !document.CommandObjects.TryGetValue(method.DeclaringType, out target))
                document.CommandObjects[method.DeclaringType] = target = Activator.CreateInstance(method.DeclaringType);
            try { method.Invoke(target, null); }
            catch (TargetInvocationException ex) { Console.WriteLine("\nException: " + ex.InnerException); }
        }

        /// <summary>The Command: prompt: reads command names until the end of input or QUIT.</summary>
        public static void Loop()
        {
            while (true)
            {
                Console.Write("\nCommand: ");
                string line = Console.In.ReadLine()?.Trim();
                if (line == null || line.Equals("QUIT", StringComparison.OrdinalIgnoreCase)) return;
                Console.WriteLine(line);
                if (line.Length > 0) Run(line);
            }
        }

        /// <summary>The host's PLINE: reads vertices x,y[,bulge] until an empty line and adds the polyline.</summary>
        public static void Pline(Document document)
        {
            Polyline polyline = new Polyline();
            while (true)
            {
                string text = Editor.Ask("\nSpecify point (x,y[,bulge]): ");
                if (string.IsNullOrEmpty(text)) break;
                double[] v = Editor.ParseNumbers(text);
                if (v == null || v.Length < 2) { Console.Write("\nPoint required."); continue; }
                polyline.AddVertexAt(polyline.NumberOfVertices, new Point2d(v[0], v[1]), v.Length > 2 ? v[2] : 0, 0, 0);
            }
            if (polyline.NumberOfVertices > 1) document.Database.Add(polyline);
        }
    }
}
