/*
 * Exposes the platform editor as an IPropertyEditor: Execute opens a modal PlatformEditorForm for
 * the given component property and reports whether the user confirmed it.
 */
using System.Windows.Forms;
using Galmevan.BeeKit.CodeBaseAdaptation;
using Galmevan.BeeKit.Windows.Forms.Editors;

namespace PlatformEditor
{
    public class PlatformEditorClass
    {
        public class PlatformEditor : IPropertyEditor
        {
            /// <summary>
            /// Display name of the editor, overridable by subclasses.
            /// </summary>
            public virtual string Name
            {
                get
                {
                    return "Platform Editor";
                }
            }

            #region IPropertyEditor Members

            /// <summary>
            /// Returns true only when the dialog closes with OK; the using block disposes the form
            /// whatever the result.
            /// </summary>
            public bool Execute(ComponentPropertyBase property)
            {
                using (PlatformEditorForm platformEditorForm = new PlatformEditorForm(property))
                {
                    DialogResult result = platformEditorForm.ShowDialog();

                    return result == DialogResult.OK;
                }
            }

            #endregion
        }
    }
}
