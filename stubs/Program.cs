// Stand-in for the CAD host program, not the host: it opens a design file in the plain text format of
// sample.design, loads an add-in and hands it one key-in through the add-in's key-in table.
// Usage: HostStandIn.exe ADD-IN.dll DESIGN-FILE KEY-IN...
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Xml.Linq;
using Bentley.DgnPlatformNET;
using Bentley.DgnPlatformNET.Elements;
using Bentley.GeometryNET;
using Bentley.MstnPlatformNET;

namespace HostStandIn
{
    public static class Host
    {
        private static readonly List<AddIn> loaded_ = new List<AddIn>();

        [STAThread]
        public static int Main(string[] args)
        {
            Open(args[1]);
            Load(Assembly.LoadFrom(args[0]));
            return KeyIn(string.Join(" ", args.Skip(2)));
        }

        /// <summary>Opens a design file as the session's active file and model.</summary>
        public static void Open(string path)
        {
            DgnModel root = new DgnModel(new DgnFile()), model = root;
            ViewGroup views = new ViewGroup(root, false, "Views", false);
            foreach (string line in File.ReadLines(path))
            {
                string[] words = line.Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
                if (words.Length == 0 || words[0].StartsWith("#"))
                    continue;
                double[] numbers = words.Skip(1).Select(word => double.Parse(word, CultureInfo.InvariantCulture)).ToArray();
                switch (words[0])
                {
                    case "uors":
                        root.GetModelInfo().UorPerMaster = numbers[0];
                        break;
                    case "view":
                        views.Views[(int)numbers[0]].IsOpen = true;
                        break;
                    case "element":
                        long id = long.Parse(words[1], CultureInfo.InvariantCulture);
                        model.Elements.Add(numbers.Length == 1 ? new Element(id) : new DisplayableElement(id, new DRange3d
                        {
                            Low = new DPoint3d(numbers[1], numbers[2], numbers[3]),
                            High = new DPoint3d(numbers[4], numbers[5], numbers[6])
                        }));
                        break;
                    case "attachment":
                        DgnModel attached = new DgnModel(root.GetDgnFile());
                        model.Attachments.Add(new DgnAttachment(attached));
                        model = attached;
                        break;
                    case "missing":
                        model.Attachments.Add(new DgnAttachment(null));
                        break;
                }
            }
            root.GetDgnFile().GetViewGroups().MakeActive(views, false);
            Session.Instance.ActiveModel = root;
        }

        /// <summary>Loads the add-in of an assembly: creates its AddIn class and keeps it loaded when Run returns 0.</summary>
        public static void Load(Assembly assembly)
        {
            Type type = assembly.GetTypes().First(t => t.IsDefined(typeof(AddInAttribute), false));
            AddIn addIn = (AddIn)Activator.CreateInstance(type, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public,
                                                          null, new object[] { IntPtr.Zero }, null);
            if (0 == addIn.CallRun(new string[0]))
                loaded_.Add(addIn);
        }

        /// <summary>Hands a key-in to the loaded add-in whose key-in table holds it, with the rest of the line unparsed.</summary>
        public static int KeyIn(string keyin)
        {
            foreach (Assembly assembly in loaded_.Select(addIn => addIn.GetType().Assembly))
            {
                foreach (XElement entry in XDocument.Load(assembly.GetManifestResourceStream("commands.xml")).Root.Elements("Keyin"))
                {
                    string name = (string)entry.Attribute("Name"), handler = (string)entry.Attribute("Handler");
                    if ((keyin + " ").StartsWith(name + " ", StringComparison.OrdinalIgnoreCase))
                    {
                        int dot = handler.LastIndexOf('.');
                        assembly.GetType(handler.Substring(0, dot)).GetMethod(handler.Substring(dot + 1))
                                .Invoke(null, new object[] { keyin.Substring(name.Length).Trim() });
                        return 0;
                    }
                }
            }
            Console.WriteLine("Unknown command: " + keyin);
            return 1;
        }
    }
}
