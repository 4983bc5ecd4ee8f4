/*
 * Shows the SimpleDescriptor_2_0 editor form as a modal dialog for a component property, and
 * reports whether the user closed it with OK.
 */
using System.Windows.Forms;
using Galmevan.BeeKit.CodeBaseAdaptation;
using Galmevan.BeeKit.Editors.SimpleDescriptorEditors.Properties;
using Galmevan.BeeKit.Windows.Forms.Editors;

namespace Galmevan.BeeKit.Editors.SimpleDescriptorEditors
{
    public class SimpleDescriptor_2_0_Editor : IPropertyEditor
    {
        public virtual string Name
        {
            get { return "SimpleDescriptor_2_0"; }
        }

        public bool Execute(ComponentPropertyBase property)
        {
            using (Form editorForm = new SimpleDescriptor_2_0_EditorForm(property))
            {
                // Any result other than OK, such as Cancel, returns false; the using block
                // disposes the form after the dialog closes.
                return editorForm.ShowDialog() == DialogResult.OK;
            }
        }
    }
}
