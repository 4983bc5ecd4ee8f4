/*
 * Loads a component file, runs a named plug-in editor on one of its properties and prints the
 * resulting XML. Main checks the three arguments, builds the ComponentBase and looks up the
 * property by its element's qualified name. It then calls FindEditor, which loads each DLL in the
 * program's own folder and creates candidate editor types until one reports the wanted Name.
 */
using System;
using System.IO;
using System.Reflection;
using Galmevan.BeeKit.CodeBaseAdaptation;
using Galmevan.BeeKit.Windows.Forms.Editors;

namespace Example
{
    /// <summary>
    /// Example.exe COMPONENT.xml PROPERTY "EDITOR NAME": does what the host does when the user
    /// edits one property of a component with one of the plug-ins' editors.
    /// </summary>
    public static class Program
    {
        /// <summary>
        /// The Windows Forms dialogs that editors show need the main thread in a single-threaded
        /// apartment.
        /// </summary>
        [STAThread]
        public static int Main(string[] args)
        {
            // Exit code 2 means a usage or lookup error, and 0 means an editor ran, whatever
            // Execute returned.
            if (args.Length != 3)
            {
                Console.Error.WriteLine("usage: Example.exe COMPONENT.xml PROPERTY \"EDITOR NAME\"");
                return 2;
            }
            ComponentBase component = new ComponentBase(args[0]);
            ComponentPropertyBase property = component.GetProperty(args[1]);
            IPropertyEditor editor = FindEditor(args[2]);
            if (property == null || editor == null)
            {
                Console.Error.WriteLine(property == null ? "No property " + args[1] : "No editor named " + args[2]);
                return 2;
            }
            Console.WriteLine("Execute returned " + editor.Execute(property));
            // The whole document is printed whether Execute returned true or false, so it shows
            // whatever the editor left in the XML.
            component.Document.Save(Console.Out);
            Console.WriteLine();
            return 0;
        }

        /// <summary>Looks through the plug-in assemblies beside this program for the editor with this Name.</summary>
        public static IPropertyEditor FindEditor(string name)
        {
            string folder = Path.GetDirectoryName(typeof(Program).Assembly.Location);
            foreach (string file in Directory.GetFiles(folder, "*.dll"))
            {
                Type[] types;
                try
                {
                    // An assembly that cannot be loaded, or whose types cannot all be resolved so
                    // that GetTypes throws, is skipped without a message.
                    types = Assembly.LoadFrom(file).GetTypes();
                }
                catch (Exception)
                {
                    continue;
                }
                foreach (Type type in types)
                {
                    // Only concrete types with a public parameterless constructor are created, and
                    // IsAbstract excludes the interface itself. Each one is instantiated just to
                    // read its Name.
                    if (typeof(IPropertyEditor).IsAssignableFrom(type) && !type.IsAbstract && type.GetConstructor(Type.EmptyTypes) != null)
                    {
                        IPropertyEditor editor = (IPropertyEditor)Activator.CreateInstance(type);
                        // The comparison is exact and case-sensitive: "Hex Editor Little Endian"
                        // finds HexEditorLittleEndian, but "hex editor little endian" finds
                        // nothing. The first match in file and type order wins.
                        if (editor.Name == name)
                        {
                            return editor;
                        }
                    }
                }
            }
            return null;
        }
    }
}
