using System.Windows.Forms;
using Galmevan.BeeKit.CodeBaseAdaptation;
using Galmevan.BeeKit.Windows.Forms.Editors;

namespace HexEditors
{
    /// <summary>
    /// Editor entry point for a value whose first byte is the least significant one.
    /// </summary>
    public class HexEditorLittleEndian : IPropertyEditor
    {
        public virtual string Name
        {
            get { return "Hex Editor Little Endian"; }
        }

        public bool Execute(ComponentPropertyBase property)
        {
            using (Form editorForm = new HexEditorsForm(property, true))
            {
                // Only OK counts as a change. Cancel or closing the window returns false.
                return editorForm.ShowDialog() == DialogResult.OK;
            }
        }
    }

    /// <summary>
    /// Editor entry point for a value whose first byte is the most significant one.
    /// </summary>
    public class HexEditorBigEndian : IPropertyEditor
    {
        public virtual string Name
        {
            get { return "Hex Editor Big Endian"; }
        }

        public bool Execute(ComponentPropertyBase property)
        {
            using (Form editorForm = new HexEditorsForm(property, false))
            {
                // Only OK counts as a change. Cancel or closing the window returns false.
                return editorForm.ShowDialog() == DialogResult.OK;
            }
        }
    }
}
