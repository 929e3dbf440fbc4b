// Stand-in for the CAD host: reads a drawing file into a Database and writes its objects back
// in the same format (LIST). Format: one object a line, "Type Name Property=Value ...".
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using Autodesk.AutoCAD.ApplicationServices;
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.Geometry;

namespace CadApi
{
    /// <summary>
    /// Reads line-based drawing text into a Database and writes its objects out again. Parse treats
    /// each non-blank line, with # starting a comment and double quotes keeping blanks inside one
    /// word, as a concrete DBObject type found by reflection in this assembly, then an optional
    /// name, then Property=Value words. Each value is converted by the type of the property it
    /// sets: a reference is looked up by name among objects already added, so the object it names
    /// must appear on an earlier line; points are comma lists and collections are semicolon lists.
    /// Any failure is rethrown as a FormatException carrying the line number. Open parses a file
    /// and makes the result the active document, while List writes each non-erased object on one
    /// line, nesting at most four levels deep.
    /// </summary>
    public static class Drawing
    {
        static readonly CultureInfo Invariant = CultureInfo.InvariantCulture;

        /// <summary>Opens a drawing file as the active document.</summary>
        public static Document Open(string path)
        {
            Database db = Parse(File.ReadAllText(path));
            db.OriginalFileName = Path.GetFullPath(path);
            return Application.DocumentManager.MdiActiveDocument = new Document(db);
        }

        /// <summary>Reads drawing text into a new Database.</summary>
        public static Database Parse(string text)
        {
            Database db = new Database();
            string[] lines = text.Split('\n');
            for (int i = 0; i < lines.Length; i++)
            {
                List<string> words = Split(lines[i]);
                if (words.Count == 0) continue;
                try
                {
                    Type type = typeof(Drawing).Assembly.GetTypes().FirstOrDefault(t =>
                        t.Name == words[0] && !t.IsAbstract && typeof(DBObject).IsAssignableFrom(t))
                        ?? throw new FormatException("no class " + words[0]);
                    DBObject obj = (DBObject)Activator.CreateInstance(type, true);
                    string name = words.Count > 1 ? words[1] : null;
                    type.GetProperty("Name")?.SetValue(obj, name);
                    db.Add(obj, name);
                    foreach (string word in words.Skip(2))
                    {
                        int eq = word.IndexOf('=');
                        if (eq < 0) throw new FormatException("no value in " + word);
                        string property = word.Substring(0, eq);
                        PropertyInfo info = Settable(type, property) ?? Settable(type, property + "Id")
                            ?? throw new FormatException(words[0] + " has no property " + property);
                        info.SetValue(obj, Convert(word.Substring(eq + 1), info.PropertyType, db));
                    }
                }
                catch (Exception ex)
                {
                    throw new FormatException("line " + (i + 1) + ": " + (ex.InnerException ?? ex).Message);
                }
            }
            return db;
        }

        static PropertyInfo Settable(Type type, string name)
        {
            PropertyInfo info = type.GetProperty(name, BindingFlags.Public | BindingFlags.Instance | BindingFlags.IgnoreCase);
            return info?.GetSetMethod() != null ? info : null;
        }

        /// <summary>Words separated by blanks, a double-quoted part kept whole; # starts a comment.</summary>
        static List<string> Split(string line)
        {
            List<string> words = new List<string>();
            StringBuilder word = new StringBuilder();
            bool quoted = false, any = false;
            foreach (char c in line.TrimEnd('\r'))
            {
                if (c == '"') { quoted = !quoted; any = true; }
                else if (!quoted && c == '#') break;
                else if (!quoted && char.IsWhiteSpace(c))
                {
                    if (any) words.Add(word.ToString());
                    word.Clear();
                    any = false;
                }
                else { word.Append(c); any = true; }
            }
            if (any) words.Add(word.ToString());
            return words;
        }

        static object Convert(string text, Type type, Database db)
        {
            if (type == typeof(string)) return text;
            if (type == typeof(ObjectId))
                return (db.Find(text) ?? throw new FormatException("no object named " + text)).ObjectId;
            if (typeof(DBObject).IsAssignableFrom(type))
                return db.Find(text) ?? throw new FormatException("no object named " + text);
            if (type.IsEnum) return Enum.Parse(type, text, true);
            if (type == typeof(bool)) return bool.Parse(text);
            if (type == typeof(Point2d) || type == typeof(Point3d))
            {
                double[] v = text.Split(',').Select(s => double.Parse(s, Invariant)).ToArray();
                if (type == typeof(Point2d)) return new Point2d(v[0], v[1]);
                return new Point3d(v[0], v[1], v.Length > 2 ? v[2] : 0);
            }
            Type item = type.IsArray ? type.GetElementType() : type.GetInterfaces()
                .FirstOrDefault(i => i.IsGenericType && i.GetGenericTypeDefinition() == typeof(IEnumerable<>))?.GetGenericArguments()[0];
            if (item != null)
            {
                IList list = (IList)Activator.CreateInstance(type.IsArray ? typeof(List<>).MakeGenericType(item) : type);
                foreach (string part in text.Split(new[] { ';' }, StringSplitOptions.RemoveEmptyEntries))
                    list.Add(Convert(part, item, db));
                if (!type.IsArray) return list;
                Array array = Array.CreateInstance(item, list.Count);
                list.CopyTo(array, 0);
                return array;
            }
            // A value made from one other value, such as a vertex from its location.
            ConstructorInfo make = type.GetConstructors().FirstOrDefault(c => c.GetParameters().Length == 1);
            if (make != null) return make.Invoke(new[] { Convert(text, make.GetParameters()[0].ParameterType, db) });
            return System.Convert.ChangeType(text, type, Invariant);
        }

        /// <summary>Writes every object of the drawing, one a line, with its collections written out.</summary>
        public static void List(Database db, TextWriter output)
        {
            foreach (DBObject obj in db.Objects.Where(o => !o.IsErased))
            {
                StringBuilder line = new StringBuilder(obj.GetType().Name + " " + Quote(obj.DrawingName));
                foreach (var pair in Properties(obj)) line.Append(" " + pair.Key + "=" + pair.Value);
                output.WriteLine(line);
            }
        }

        static readonly HashSet<string> Hidden = new HashSet<string> { "ObjectId", "Id", "Database", "IsErased", "Name" };

        static IEnumerable<KeyValuePair<string, string>> Properties(object obj)
        {
            foreach (PropertyInfo info in obj.GetType().GetProperties(BindingFlags.Public | BindingFlags.Instance))
            {
                if (info.GetIndexParameters().Length > 0 || (obj is DBObject && Hidden.Contains(info.Name))) continue;
                string value;
                try { value = Format(info.GetValue(obj), 0); }
                catch (Exception) { continue; }
                if (value != null) yield return new KeyValuePair<string, string>(info.Name, value);
            }
        }

        static string Format(object value, int depth)
        {
            switch (value)
            {
                case null: return null;
                case string s: return Quote(s);
                case IFormattable f when value.GetType().IsPrimitive: return f.ToString(null, Invariant);
                case bool b: return b ? "true" : "false";
                case Enum e: return e.ToString();
                case ObjectId id: return id.IsNull ? "Null" : Quote(id.Target.DrawingName);
                case DBObject o: return Quote(o.DrawingName);
                case Point2d p: return string.Format(Invariant, "{0},{1}", p.X, p.Y);
                case Point3d p: return string.Format(Invariant, "{0},{1},{2}", p.X, p.Y, p.Z);
                case IEnumerable items:
                    return depth > 3 ? "..." : "[" + string.Join(";", items.Cast<object>().Select(i => Format(i, depth + 1))) + "]";
                default:
                    if (depth > 3) return "...";
                    return "{" + string.Join(" ", Properties(value).Select(p => p.Key + "=" + p.Value)) + "}";
            }
        }

        static string Quote(string s) => s.Length == 0 || s.Any(char.IsWhiteSpace) ? "\"" + s + "\"" : s;
    }
}
