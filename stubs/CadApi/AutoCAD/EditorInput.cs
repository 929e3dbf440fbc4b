// Stand-in for the CAD host's API (Autodesk.AutoCAD.EditorInput): each prompt prints its message
// and reads one line of standard input; an empty line or the end of input cancels.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Autodesk.AutoCAD.ApplicationServices;
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.Geometry;

namespace Autodesk.AutoCAD.EditorInput
{
    public enum PromptStatus { OK = 5100, None = 5000, Keyword = -5005, Cancel = -5002, Error = -5001 }

    public class KeywordCollection : List<string>
    {
        public string Default { get; set; }
    }

    public class PromptOptions
    {
        public PromptOptions(string message) { Message = message; }
        public string Message { get; set; }
        public KeywordCollection Keywords { get; } = new KeywordCollection();
        public bool AppendKeywordsToMessage { get; set; }
        internal string Text => AppendKeywordsToMessage && Keywords.Count > 0 ? Message + " [" + string.Join("/", Keywords) + "]: " : Message;
    }

    public class PromptEntityOptions : PromptOptions
    {
        readonly List<KeyValuePair<Type, bool>> allowed = new List<KeyValuePair<Type, bool>>();
        public PromptEntityOptions(string message) : base(message) { }
        internal string RejectMessage { get; private set; }
        public void SetRejectMessage(string message) { RejectMessage = message; }
        public void AddAllowedClass(Type type, bool exactMatch) { allowed.Add(new KeyValuePair<Type, bool>(type, exactMatch)); }
        internal bool Allows(DBObject obj) =>
            allowed.Count == 0 || allowed.Any(a => a.Value ? obj.GetType() == a.Key : a.Key.IsInstanceOfType(obj));
    }

    public class PromptPointOptions : PromptOptions
    {
        public PromptPointOptions(string message) : base(message) { }
    }

    public class PromptDoubleOptions : PromptOptions
    {
        public PromptDoubleOptions(string message) : base(message) { }
        public bool AllowZero { get; set; } = true;
        public bool AllowNegative { get; set; } = true;
    }

    public class PromptResult
    {
        public PromptStatus Status { get; internal set; }
        public string StringResult { get; internal set; }
    }

    public class PromptEntityResult : PromptResult
    {
        public ObjectId ObjectId { get; internal set; }
        public Point3d PickedPoint { get; internal set; }
    }

    public class PromptPointResult : PromptResult
    {
        public Point3d Value { get; internal set; }
    }

    public class PromptDoubleResult : PromptResult
    {
        public double Value { get; internal set; }
    }

    public class SelectedObject
    {
        internal SelectedObject(ObjectId id) { ObjectId = id; }
        public ObjectId ObjectId { get; }
    }

    public class SelectionSet
    {
        readonly List<SelectedObject> objects;
        internal SelectionSet(IEnumerable<ObjectId> ids) { objects = ids.Select(id => new SelectedObject(id)).ToList(); }
        public int Count => objects.Count;
        public SelectedObject this[int index] => objects[index];
        public ObjectId[] GetObjectIds() => objects.Select(o => o.ObjectId).ToArray();
    }

    public class PromptSelectionResult : PromptResult
    {
        public SelectionSet Value { get; internal set; }
    }

    public class Editor
    {
        readonly Document document;
        internal Editor(Document document) { this.document = document; }

        public void WriteMessage(string message, params object[] args) =>
            Console.Write(args.Length == 0 ? message : string.Format(message, args));

        /// <summary>Prints the prompt and reads a line; null at the end of input.</summary>
        internal static string Ask(string message)
        {
            Console.Write(message);
            string line = Console.In.ReadLine();
            if (line != null) Console.WriteLine(line);
            return line?.Trim();
        }

        public PromptEntityResult GetEntity(string message) => GetEntity(new PromptEntityOptions(message));

        public PromptEntityResult GetEntity(PromptEntityOptions options)
        {
            while (true)
            {
                // The user types an object name here, unlike AutoCAD, where GetEntity asks for an
                // object picked on screen.
                string name = Ask(options.Text);
                if (string.IsNullOrEmpty(name)) return new PromptEntityResult { Status = PromptStatus.Cancel };
                DBObject obj = document.Database.Find(name);
                if (obj == null) WriteMessage("\nNo object named " + name + ".");
                else if (!options.Allows(obj)) WriteMessage(options.RejectMessage ?? "\nNot allowed.");
                else return new PromptEntityResult { Status = PromptStatus.OK, ObjectId = obj.ObjectId };
            }
        }

        public PromptPointResult GetPoint(PromptPointOptions options)
        {
            while (true)
            {
                string text = Ask(options.Text);
                if (string.IsNullOrEmpty(text))
                {
                    if (text != null && options.Keywords.Default != null)
                        return new PromptPointResult { Status = PromptStatus.Keyword, StringResult = options.Keywords.Default };
                    return new PromptPointResult { Status = PromptStatus.Cancel };
                }
                string keyword = options.Keywords.FirstOrDefault(k => k.Equals(text, StringComparison.OrdinalIgnoreCase));
                if (keyword != null) return new PromptPointResult { Status = PromptStatus.Keyword, StringResult = keyword };
                double[] xyz = ParseNumbers(text);
                if (xyz != null && xyz.Length >= 2)
                    return new PromptPointResult { Status = PromptStatus.OK, Value = new Point3d(xyz[0], xyz[1], xyz.Length > 2 ? xyz[2] : 0) };
                WriteMessage("\nPoint or keyword required.");
            }
        }

        public PromptDoubleResult GetDouble(PromptDoubleOptions options)
        {
            while (true)
            {
                string text = Ask(options.Text);
                if (string.IsNullOrEmpty(text)) return new PromptDoubleResult { Status = PromptStatus.Cancel };
                if (!double.TryParse(text, NumberStyles.Float, CultureInfo.InvariantCulture, out double value))
                    WriteMessage("\nRequires numeric value.");
                else if ((value == 0 && !options.AllowZero) || (value < 0 && !options.AllowNegative))
                    WriteMessage("\nValue must be positive and nonzero.");
                else return new PromptDoubleResult { Status = PromptStatus.OK, Value = value };
            }
        }

        /// <summary>The last entity of the drawing.</summary>
        public PromptSelectionResult SelectLast()
        {
            Entity last = document.Database.ObjectsOf<Entity>().LastOrDefault();
            if (last == null) return new PromptSelectionResult { Status = PromptStatus.Error };
            return new PromptSelectionResult { Status = PromptStatus.OK, Value = new SelectionSet(new[] { last.ObjectId }) };
        }

        /// <summary>Runs a host command; the plug-ins start only PLINE.</summary>
        public void Command(params object[] parameters)
        {
            // AutoCAD's Editor.Command runs any command with its arguments; this stub runs only
            // PLINE and throws NotSupportedException for anything else.
            if (!"pline".Equals(parameters[0] as string, StringComparison.OrdinalIgnoreCase))
                throw new NotSupportedException("The host runs only PLINE for a plug-in.");
            CadApi.Host.Pline(document);
        }

        /// <summary>
        /// Does nothing in this stub, unlike AutoCAD, where Regen regenerates the drawing's
        /// display.
        /// </summary>
        public void Regen() { }

        /// <summary>"x,y[,z...]" as numbers, or null.</summary>
        internal static double[] ParseNumbers(string text)
        {
            string[] parts = text.Split(',');
            double[] values = new double[parts.Length];
            for (int i = 0; i < parts.Length; i++)
                if (!double.TryParse(parts[i], NumberStyles.Float, CultureInfo.InvariantCulture, out values[i])) return null;
            return values;
        }
    }
}
