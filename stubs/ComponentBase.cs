// Stand-in for the host program's API: a component loaded from one XML file, whose root's
// child elements are its properties.
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.Xml;
using Galmevan.BeeKit.Validation;

namespace Galmevan.BeeKit.CodeBaseAdaptation
{
    public class ComponentBase
    {
        private readonly List<ComponentPropertyBase> allProperties = new List<ComponentPropertyBase>();

        public ComponentBase(string path)
        {
            Document = new XmlDocument();
            Document.Load(path);
            CodeBase = new CodeBase(Path.GetDirectoryName(Path.GetFullPath(path)));
            foreach (XmlNode node in Document.DocumentElement.ChildNodes)
            {
                XmlElement element = node as XmlElement;
                if (element == null)
                {
                    continue;
                }
                if (element.SelectSingleNode("*") != null)
                {
                    allProperties.Add(new ComplexValueProperty(this, element));
                }
                else
                {
                    allProperties.Add(new ValueProperty(this, element));
                }
            }
        }

        public XmlDocument Document { get; private set; }

        public CodeBase CodeBase { get; private set; }

        /// <summary>The value properties, in document order.</summary>
        public ReadOnlyCollection<ValueProperty> Properties
        {
            get { return allProperties.OfType<ValueProperty>().ToList().AsReadOnly(); }
        }

        /// <summary>The property whose element has this qualified name, or null.</summary>
        public ComponentPropertyBase GetProperty(string name)
        {
            return allProperties.Find(p => p.PropertyElement.Name == name);
        }
    }

    public class CodeBase
    {
        public CodeBase(string directoryPath)
        {
            DirectoryPath = directoryPath;
            Validator = new Validator(directoryPath);
        }

        /// <summary>The folder of the component file.</summary>
        public string DirectoryPath { get; private set; }

        public Validator Validator { get; private set; }
    }

    public class PropertyInvalidValueException : System.Exception
    {
        public PropertyInvalidValueException(ReadOnlyCollection<ValidationErrorBaseType> errors)
            : base(errors.Count == 0 ? "Invalid value" : errors[0].Message)
        {
        }
    }
}
