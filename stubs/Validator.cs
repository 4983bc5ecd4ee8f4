// Stand-in for the host program's API: validates a node against the .xsd files of the
// component's folder with System.Xml.
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Xml;
using System.Xml.Schema;

namespace Galmevan.BeeKit.Validation
{
    public class ValidationErrorBaseType
    {
        public ValidationErrorBaseType(string message)
        {
            Message = message;
        }

        public string Message { get; private set; }
    }

    public class Validator
    {
        private readonly string directoryPath;

        public Validator(string directoryPath)
        {
            this.directoryPath = directoryPath;
        }

        /// <summary>
        /// Validates the node (an attribute through its element) as a document of its own, so
        /// its element must be declared globally. No schema in the folder gives no errors.
        /// </summary>
        public ReadOnlyCollection<ValidationErrorBaseType> Validate(XmlDocument document, XmlNode node, bool reportWarnings)
        {
            List<ValidationErrorBaseType> errors = new List<ValidationErrorBaseType>();
            string[] schemaFiles = Directory.GetFiles(directoryPath, "*.xsd");
            if (schemaFiles.Length > 0)
            {
                XmlReaderSettings settings = new XmlReaderSettings();
                settings.ValidationType = ValidationType.Schema;
                foreach (string schemaFile in schemaFiles)
                {
                    settings.Schemas.Add(null, schemaFile);
                }
                if (reportWarnings)
                {
                    settings.ValidationFlags |= XmlSchemaValidationFlags.ReportValidationWarnings;
                }
                settings.ValidationEventHandler += (sender, e) => errors.Add(new ValidationErrorBaseType(e.Message));
                XmlNode element = node is XmlAttribute ? ((XmlAttribute)node).OwnerElement : node;
                using (XmlReader reader = XmlReader.Create(new XmlNodeReader(element), settings))
                {
                    while (reader.Read())
                    {
                    }
                }
            }
            return errors.AsReadOnly();
        }
    }
}
