// Stand-in for the CAD host's API (Autodesk.AutoCAD.Runtime): written from the plug-ins' calls only.
using System;
using System.Collections.Generic;

namespace Autodesk.AutoCAD.Runtime
{
    public interface IExtensionApplication
    {
        void Initialize();
        void Terminate();
    }

    [Flags]
    public enum CommandFlags { Modal = 0, Transparent = 1, UsePickSet = 2, Redraw = 4, Session = 0x200000 }

    [AttributeUsage(AttributeTargets.Method, AllowMultiple = true)]
    public class CommandMethodAttribute : Attribute
    {
        public CommandMethodAttribute(string globalName) { GlobalName = globalName; }
        public CommandMethodAttribute(string globalName, CommandFlags flags) { GlobalName = globalName; Flags = flags; }
        public string GlobalName { get; }
        public CommandFlags Flags { get; }
    }

    /// <summary>The host's own error, as the plug-ins catch it.</summary>
    public class Exception : System.Exception
    {
        public Exception(string message) : base(message) { }
    }

    /// <summary>The runtime class of a drawing object: one instance a class, so == compares classes.</summary>
    public class RXClass
    {
        static readonly Dictionary<Type, RXClass> classes = new Dictionary<Type, RXClass>();
        RXClass(Type type)
        {
            Type = type;
            Name = (type.Namespace.StartsWith("Autodesk.Civil") ? "AeccDb" : "AcDb") + type.Name;
        }
        public Type Type { get; }
        public string Name { get; }
        public static RXClass GetClass(Type type)
        {
            lock (classes)
            {
                if (!classes.TryGetValue(type, out RXClass c)) classes[type] = c = new RXClass(type);
                return c;
            }
        }
    }

    public class RXObject
    {
        public static RXClass GetClass(Type type) => RXClass.GetClass(type);
    }

    /// <summary>Shows nothing: the host's progress bar.</summary>
    public class ProgressMeter
    {
        public void Start(string displayString) { }
        public void SetLimit(int max) { }
        public void MeterProgress() { }
        public void Stop() { }
    }
}
