/*
 * Tests the platform dialog on a form shown without a modal loop, built on plm:LED_PORT from
 * platform.xml. The tests cover four areas: board presets that set ports, pins and register
 * values; port and pin moves that change register bits; leave handling on register and amplifier
 * boxes; and saving and loading settings files, with OK_Click writing to the component. Every test
 * gets its own form and component, and Dispose closes the form after the test. The file dialogs
 * and message boxes that a click opens are answered by steps queued on the Ui timer before the
 * click.
 */
using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Galmevan.BeeKit.CodeBaseAdaptation;
using PlatformEditor;
using Xunit;

namespace EditorTests
{
    /// <summary>The platform dialog's jobs, driven on a shown form as PlatformEditor.Execute builds it.</summary>
    public sealed class PlatformEditorFormTests : IDisposable
    {
        private readonly ComponentBase component = Ui.Load("platform.xml");
        private readonly PlatformEditorForm form;

        public PlatformEditorFormTests()
        {
            // This replaces any timer left by an earlier test, so a dialog opened by mistake still
            // closes at the time limit.
            Ui.Answer();
            form = new PlatformEditorForm(component.GetProperty("plm:LED_PORT"));
            form.Show();
            // DoEvents lets the shown form finish its load handling before a test reads the
            // controls.
            Application.DoEvents();
        }

        public void Dispose()
        {
            // xUnit calls this after each test, so no form from one test is still open in the
            // next.
            form.Dispose();
        }

        private string Text(string name)
        {
            return Ui.Get<TextBox>(form, name).Text;
        }

        private ComboBox Combo(string name)
        {
            return Ui.Get<ComboBox>(form, name);
        }

        private string Stored(string name)
        {
            return ((ValueProperty)component.GetProperty(name)).Value;
        }

        /// <summary>
        /// A box's leave handling runs only when focus really moves to another control, and each
        /// move needs DoEvents to be processed; the transceiver combo serves as the place to move
        /// focus to.
        /// </summary>
        private void Leave(TextBox box, string text)
        {
            box.Focus();
            Application.DoEvents();
            box.Text = text;
            Combo("comboBoxTransceiver").Focus();
            Application.DoEvents();
        }

        [Fact]
        public void TransceiverFillsBoardListAndBoardPresetRecomputesRegisters()
        {
            ComboBox transceiver = Combo("comboBoxTransceiver");
            ComboBox board = Combo("comboBoxUserDefined");
            // Choosing a transceiver rebuilds the board list with "Select board" at its head; a
            // second choice replaces the list rather than adding to it.
            transceiver.SelectedItem = "MC1319x";
            Assert.Equal(new[] { "Select board", "EVB", "SARD", "AXIOM GB60" }, board.Items.Cast<string>());
            transceiver.SelectedItem = "MC1321x";
            Assert.Equal(new[] { "Select board", "SRB", "NCB" }, board.Items.Cast<string>());

            // After the selection the drop-down is opened and closed, with DoEvents, so that any
            // handling tied to it runs before the asserts read the preset's ports, pins and
            // registers.
            board.SelectedItem = "SRB";
            board.DroppedDown = true;
            Application.DoEvents();
            board.DroppedDown = false;
            Application.DoEvents();

            Assert.Equal("Port D", Combo("comboBoxLedPort").SelectedItem);
            Assert.Equal("Pin 7", Combo("comboBoxLedPin4").SelectedItem);
            Assert.Equal("Port C", Combo("comboBoxLed5Port").SelectedItem);
            Assert.Equal("Pin 4", Combo("comboBoxLedPin5").SelectedItem);
            Assert.Equal("N/A", Combo("comboBoxAntennaPin").SelectedItem);
            Assert.Equal("Port E", Combo("comboBoxGPIOPort1").SelectedItem);
            Assert.Equal(new[] { "0x00", "0x3C", "0x42" }, new[] { Text("textBoxARegister"), Text("textBoxAPullUp"), Text("textBoxADataDirection") });
            Assert.Equal(new[] { "0x10", "0x00", "0x10" }, new[] { Text("textBoxCRegister"), Text("textBoxCPullUp"), Text("textBoxCDataDirection") });
            Assert.Equal(new[] { "0xF2", "0x00", "0xFB" }, new[] { Text("textBoxDRegister"), Text("textBoxDPullUp"), Text("textBoxDDataDirection") });
            Assert.Equal(new[] { "0x14", "0x00", "0x1B" }, new[] { Text("textBoxERegister"), Text("textBoxEPullUp"), Text("textBoxEDataDirection") });
        }

        [Fact]
        public void PortAndPinMovesReleaseOldBitsAndOkStoresTheConversions()
        {
            // These are the values as loaded, checked first so that the asserts after each move
            // show a change.
            Assert.Equal("0x3C", Text("textBoxAPullUp"));
            Assert.Equal("0x00", Text("textBoxBPullUp"));
            Assert.Equal("0x1C", Text("textBoxCDataDirection"));

            ComboBox switchPort = Combo("comboBoxSwitchPort");
            // The combo gets focus before the new port is chosen, as it would when a user picks
            // from it.
            switchPort.Focus();
            Application.DoEvents();
            switchPort.SelectedItem = "Port B";
            // Moving the switches from port A to B clears their pull-up bits on A (0x3C to 0x00)
            // and sets them on B (0x00 to 0x0C).
            Assert.Equal("0x00", Text("textBoxAPullUp"));
            Assert.Equal("0x0C", Text("textBoxBPullUp"));

            Combo("comboBoxResetPin").SelectedItem = "Pin 7";
            // C data direction 0x1C (0001 1100) becomes 0x8C (1000 1100): the old bit 4 is cleared
            // and bit 7 is set.
            Assert.Equal("0x8C", Text("textBoxCDataDirection"));

            // OK_Click stores the port as the register name PTBD and the hex boxes in decimal:
            // 0x0C becomes 12, 0x8C becomes 140, and the reset mask for pin 7 becomes 128.
            form.OK_Click(form, EventArgs.Empty);
            Assert.Equal("PTBD", Stored("plm:SWITCH_PORT"));
            Assert.Equal("12", Stored("plm:gPTBPEValue_c"));
            Assert.Equal("140", Stored("plm:gPTCDDValue_c"));
            Assert.Equal("128", Stored("plm:gMC1319xResetMask_c"));
        }

        [Fact]
        public void RegisterBoxesRevertBadTextAndAmplifierBoxesNormaliseNotDefined()
        {
            TextBox register = Ui.Get<TextBox>(form, "textBoxFRegister");
            // "0x1G" has a digit that is not hex and "12" lacks the 0x prefix, so both go back to
            // 0x00 on leave; the valid "0x1f" keeps its lower case.
            Leave(register, "0x1G");
            Assert.Equal("0x00", register.Text);
            Leave(register, "12");
            Assert.Equal("0x00", register.Text);
            Leave(register, "0x1f");
            Assert.Equal("0x1f", register.Text);

            TextBox amplifier = Ui.Get<TextBox>(form, "textBoxEnableLowNoiseAmplifier");
            // Blank text and any casing of NotDefined become exactly NotDefined, while other text
            // is kept as typed.
            Leave(amplifier, " ");
            Assert.Equal("NotDefined", amplifier.Text);
            Leave(amplifier, "notDEFINED");
            Assert.Equal("NotDefined", amplifier.Text);
            Leave(amplifier, "LNA_ON()");
            Assert.Equal("LNA_ON()", amplifier.Text);
        }

        private string[] Snapshot()
        {
            // Gives one name=value string per combo, text box and check box: the selected item for
            // a combo, Checked for a check box and the text for the rest.
            return All(form).Select(c => c.Name + "=" + (c is ComboBox ? ((ComboBox)c).SelectedItem : c is CheckBox ? ((CheckBox)c).Checked.ToString() : c.Text)).ToArray();
        }

        private static Control[] All(Control parent)
        {
            // The walk is depth first and puts each control before its children, so the order is
            // the same in every snapshot and two arrays compare item by item.
            return parent.Controls.Cast<Control>().SelectMany(c => new[] { c }.Concat(All(c)))
                .Where(c => c is ComboBox || c is TextBox || c is CheckBox).ToArray();
        }

        [Fact]
        public void SaveAndLoadSettingsThroughTheFileDialogsRoundTripEveryControl()
        {
            // A new folder for each run keeps files from clashing; it is deleted with its contents
            // at the end.
            string folder = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString());
            Directory.CreateDirectory(folder);
            string file = Path.Combine(folder, "board.bkudp");
            Ui.Get<TextBox>(form, "textBoxGRegister").Text = "0x5A";
            Ui.Get<TextBox>(form, "textBoxDisablePowerAmplifier").Text = "PA_OFF()";
            string[] saved = Snapshot();
            // The file dialog step has to be queued before the click, because the dialog runs
            // modally inside the click handler.
            Ui.Answer(Ui.AnswerFileDialog(file));
            Ui.Get<Button>(form, "buttonSaveSettings").PerformClick();
            Assert.True(File.Exists(file));
            string savedFile = File.ReadAllText(file);

            Combo("comboBoxTransceiver").SelectedItem = "MC1321x";
            Combo("comboBoxLed5Port").SelectedItem = "Port G";
            Combo("comboBoxSCI2CTSPin").SelectedItem = "Pin 3";
            Ui.Get<TextBox>(form, "textBoxGRegister").Text = "0x01";
            Ui.Get<TextBox>(form, "textBoxDisablePowerAmplifier").Text = "NotDefined";
            Ui.Get<CheckBox>(form, "checkBoxExternalAntenna").Checked = false;
            // Each change must alter the snapshot, or the load below would prove nothing.
            Assert.NotEqual(saved, Snapshot());

            Ui.Answer(Ui.AnswerFileDialog(file));
            Ui.Get<Button>(form, "buttonLoadSettings").PerformClick();
            Assert.Equal(saved, Snapshot());

            string notXml = Path.Combine(folder, "broken.bkudp");
            File.WriteAllText(notXml, "not xml");
            Ui.Messages.Clear();
            // Loading a file that is not XML shows "File Load Error: ", which the second step
            // closes, and every control keeps its value.
            Ui.Answer(Ui.AnswerFileDialog(notXml), Ui.DismissMessage());
            Ui.Get<Button>(form, "buttonLoadSettings").PerformClick();
            Assert.StartsWith("File Load Error: ", Ui.Messages.Single());
            Assert.Equal(saved, Snapshot());

            Ui.Get<TextBox>(form, "textBoxGRegister").Text = "0x5Z";
            // With "0x5Z" in a register box the save shows two message boxes: the first is
            // answered with its OK button and the second is closed. Messages was not cleared here,
            // so the save error is read as the last entry, and the file keeps what the first save
            // wrote.
            Ui.Answer(Ui.AnswerFileDialog(file), Ui.DismissMessage("OK"), Ui.DismissMessage());
            Ui.Get<Button>(form, "buttonSaveSettings").PerformClick();
            Assert.StartsWith("File Save Error: ", Ui.Messages.Last());
            Assert.Equal(savedFile, File.ReadAllText(file));
            Ui.Get<TextBox>(form, "textBoxGRegister").Text = "0x5A";
            // Once the register is valid again, OK stores pin 6 as the mask 64, that is, bit 6.
            Combo("comboBoxLedPin1").SelectedItem = "Pin 6";
            form.OK_Click(form, EventArgs.Empty);
            Assert.Equal("64", Stored("plm:LED1_PIN"));
            Directory.Delete(folder, true);
        }
    }
}
