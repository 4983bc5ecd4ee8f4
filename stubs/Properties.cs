// Stand-in for the host program's API: the properties of a loaded component.
using System.Xml;
using Galmevan.BeeKit.CodeBaseAdaptation.Interfaces;

namespace Galmevan.BeeKit.CodeBaseAdaptation.Interfaces
{
    public interface IValueProperty
    {
        XmlElement PropertyElement { get; }

        string Value { get; set; }
    }
}

namespace Galmevan.BeeKit.CodeBaseAdaptation
{
    public abstract class ComponentPropertyBase
    {
        protected ComponentPropertyBase(ComponentBase component, XmlElement propertyElement)
        {
            Component = component;
            PropertyElement = propertyElement;
        }

        public ComponentBase Component { get; private set; }

        /// <summary>The property's element; its Name is the qualified name, such as "plm:LED_PORT".</summary>
        public XmlElement PropertyElement { get; private set; }
    }

    /// <summary>A property whose element holds only text.</summary>
    public class ValueProperty : ComponentPropertyBase, IValueProperty
    {
        public ValueProperty(ComponentBase component, XmlElement propertyElement) : base(component, propertyElement)
        {
        }

        public string Value
        {
            get { return PropertyElement.InnerText; }
            set { PropertyElement.InnerText = value; }
        }

        public string ValueDefault
        {
            get { return PropertyElement.GetAttribute("default"); }
        }

        public string DisplayName
        {
            get { return PropertyElement.HasAttribute("displayName") ? PropertyElement.GetAttribute("displayName") : PropertyElement.Name; }
        }
    }

    /// <summary>A property whose element holds child elements.</summary>
    public class ComplexValueProperty : ComponentPropertyBase
    {
        public ComplexValueProperty(ComponentBase component, XmlElement propertyElement) : base(component, propertyElement)
        {
        }
    }
}
