/*
 * Tests the platform editor's Execute on platform.xml, with queued steps driving the modal dialog
 * that it shows. One test checks that Cancel leaves the document untouched and that OK writes the
 * edited pin, amplifier and antenna values. The other checks that OK with an invalid register
 * shows one message, keeps the dialog open and stores the value once it is corrected.
 */
using System;
using System.Windows.Forms;
using Galmevan.BeeKit.CodeBaseAdaptation;
using PlatformEditor;
using Xunit;

namespace EditorTests
{
    public class PlatformEditorTests
    {
        private static string Value(ComponentBase component, string name)
        {
            return ((ValueProperty)component.GetProperty(name)).Value;
        }

        /// <summary>A step that changes a pin, an amplifier and the antenna switch, then clicks the button.</summary>
        private static Func<bool> EditAndClose(string button)
        {
            // The step returns false until the dialog is visible, so the timer keeps retrying it.
            return () =>
            {
                PlatformEditorForm form = Ui.Shown<PlatformEditorForm>();
                if (form == null) return false;
                Ui.Get<ComboBox>(form, "comboBoxLedPin3").SelectedItem = "Pin 5";
                Ui.Get<TextBox>(form, "textBoxEnablePowerAmplifier").Text = "PA_ON()";
                Ui.Get<CheckBox>(form, "checkBoxExternalAntenna").Checked = false;
                Ui.Get<Button>(form, button).PerformClick();
                return true;
            };
        }

        [Fact]
        public void ExecuteWithOkSavesTheDialogValuesAndCancelChangesNothing()
        {
            ComponentBase component = Ui.Load("platform.xml");
            Galmevan.BeeKit.Windows.Forms.Editors.IPropertyEditor editor = new PlatformEditorClass.PlatformEditor();
            // The whole document text is captured so that Cancel can be checked for no change at
            // all.
            string before = component.Document.OuterXml;

            Ui.Answer(EditAndClose("Cancel"));
            Assert.False(editor.Execute(component.GetProperty("plm:LED_PORT")));
            Assert.Equal(before, component.Document.OuterXml);

            Ui.Answer(EditAndClose("OK"));
            Ui.Messages.Clear();
            bool ok = editor.Execute(component.GetProperty("plm:LED_PORT"));
            // The OK path must show no message box.
            Assert.Equal(new string[0], Ui.Messages);
            Assert.True(ok);
            // Pin 5 is stored as the mask 32, that is, bit 5, and the unchecked antenna switch as
            // "false"; LED_PORT was not edited and stays in its register-name form.
            Assert.Equal("32", Value(component, "plm:LED3_PIN"));
            Assert.Equal("PA_ON()", Value(component, "plm:EnablePA"));
            Assert.Equal("false", Value(component, "plm:UseExternalAntennaSwitch"));
            Assert.Equal("PTDD", Value(component, "plm:LED_PORT"));
        }

        [Fact]
        public void OkWithABadRegisterKeepsTheDialogOpenUntilItIsCorrected()
        {
            ComponentBase component = Ui.Load("platform.xml");
            PlatformEditorForm form = null;
            bool open = false;
            Ui.Messages.Clear();
            // The steps run in order: wait for the dialog, click OK with a bad register, close the
            // error, then check that the form is still visible and click OK with the corrected
            // text.
            Ui.Answer(
                () => (form = Ui.Shown<PlatformEditorForm>()) != null,
                () =>
                {
                    Ui.Get<TextBox>(form, "textBoxARegister").Text = "0x1Z";
                    Ui.Get<Button>(form, "OK").PerformClick();
                    return true;
                },
                Ui.DismissMessage(),
                () =>
                {
                    open = form.Visible;
                    Ui.Get<TextBox>(form, "textBoxARegister").Text = "0x1F";
                    Ui.Get<Button>(form, "OK").PerformClick();
                    return true;
                });
            Assert.True(new PlatformEditorClass.PlatformEditor().Execute(component.GetProperty("plm:LED_PORT")));
            Assert.Single(Ui.Messages);
            Assert.True(open);
            // 0x1F is stored in decimal as 31.
            Assert.Equal("31", Value(component, "plm:gPTADValue_c"));
        }
    }
}
