// Stand-in for the host program's API: the editor interface that the host calls.
using Galmevan.BeeKit.CodeBaseAdaptation;

namespace Galmevan.BeeKit.Windows.Forms.Editors
{
    public interface IPropertyEditor
    {
        string Name { get; }

        bool Execute(ComponentPropertyBase property);
    }
}
