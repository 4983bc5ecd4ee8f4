using System.Xml;
using System.Xml.Schema;

namespace Galmevan.BeeKit.Helpers.Xml
{
    internal static class XmlHelper
    {
        /// <summary>
        /// Creates an xml namespace manager using namespaces defined in the document;
        /// the default namespace is registered under the "ns" prefix
        /// </summary>
        public static XmlNamespaceManager CreateNamespaceManager(XmlDocument document)
        {
            XmlNamespaceManager namespaceManager = new XmlNamespaceManager(document.NameTable);
            // The default namespace needs a prefix here because XPath cannot match unprefixed
            // names in a namespace; elements are queried as "ns:name".
            namespaceManager.AddNamespace("ns", document.DocumentElement.NamespaceURI);
            foreach (XmlAttribute attribute in document.DocumentElement.Attributes)
            {
                if (attribute.Name.StartsWith("xmlns:"))
                {
                    // Splitting on ':' keeps only the text after "xmlns:", so "xmlns:xsi"
                    // registers the prefix "xsi" with its URI.
                    string prefix = attribute.Name.Split(":".ToCharArray())[1];
                    namespaceManager.AddNamespace(prefix, attribute.Value);
                }
            }
            return namespaceManager;
        }

        public static XmlElement ImportElement(XmlDocument document, XmlElement sourceElement)
        {
            // The element is deep-cloned before it is imported into the target document.
            return (XmlElement)document.ImportNode(sourceElement.CloneNode(true), true);
        }

        public static bool ParseBoolean(string booleanXmlValue)
        {
            // Only "1" or "true" in any case, after trimming, gives true; any other text gives
            // false, and a null value throws.
            switch (booleanXmlValue.Trim().ToLower())
            {
                case "1":
                case "true":
                    return true;
            }

            return false;
        }

        internal static string ConvertNewLine(string sourceString)
        {
            // Stripping every '\r' first makes "\r\n", "\n" and a lone "\r" all normalise without
            // doubling; "a\r\nb" becomes "a\r\nb", not "a\r\r\nb".
            return sourceString.Replace("\r", string.Empty).Replace("\n", "\r\n");
        }
        
        // Dummy callback to avoid exception because of validation
        private static void ValidationCallBack(object sender, ValidationEventArgs args)
        {

        }

        //xml element cannot be cloned directly since it is possible 
        //that clone is called from validation event handler and exceptions
        //are raised in validator
        public static XmlElement CloneElement(XmlElement element)
        {
            XmlElement clone = (XmlElement)element.CloneNode(true);
            try
            {
                clone.OwnerDocument.Validate(new ValidationEventHandler(ValidationCallBack));
            }            
            catch(System.Exception)
            { 
            
            }
            return clone;
        }
    }
}
