/*
 * Tests the hex editors on the values in hexvalues.xml, through the editors' Execute, through a
 * form shown without a modal loop, and through a form built into a panel. Execute queues a step on
 * the Ui timer that fills box 1 and clicks a button, then calls the editor, which blocks until
 * that step closes the dialog. Each test reads the stored property value back afterwards to see
 * what the dialog wrote.
 */
using System;
using System.Reflection;
using System.Windows.Forms;
using Galmevan.BeeKit.CodeBaseAdaptation;
using Galmevan.BeeKit.Windows.Forms.Editors;
using HexEditors;
using Xunit;

namespace EditorTests
{
    public class HexEditorTests
    {
        /// <summary>
        /// xUnit makes a new instance for each test, so every test loads hexvalues.xml afresh and
        /// starts from the same stored values.
        /// </summary>
        private readonly ComponentBase component = Ui.Load("hexvalues.xml");

        public HexEditorTests()
        {
            // With no steps, Answer replaces any timer left over from an earlier test and only
            // arms the time limit.
            Ui.Answer();
        }

        private ValueProperty Property(string name)
        {
            return (ValueProperty)component.GetProperty(name);
        }

        /// <summary>Runs the editor on the property; the dialog sets box 1 and closes with the button.</summary>
        private bool Execute(IPropertyEditor editor, string name, string box1, string button)
        {
            // The step is queued before editor.Execute because Execute shows the dialog modally
            // and does not return until it closes; the step returns false, and is retried, until
            // the form is visible.
            Ui.Answer(() =>
            {
                HexEditorsForm form = Ui.Shown<HexEditorsForm>();
                if (form == null) return false;
                if (box1 != null) Ui.Get<TextBox>(form, "textBox1").Text = box1;
                Ui.Get<Button>(form, button).PerformClick();
                return true;
            });
            return editor.Execute(Property(name));
        }

        [Fact]
        public void LittleEndianEditsTheFirstStoredByte()
        {
            IPropertyEditor editor = new HexEditorLittleEndian();
            Assert.Equal("Hex Editor Little Endian", editor.Name);
            Assert.False(Execute(editor, "mExtendedAddress", "AB", "Cancel"));
            // Cancel returns false and the stored list is left as it was.
            Assert.Equal("0x00,0x50,0xC2,0x37,0xB0,0x01,0x02,0x03", Property("mExtendedAddress").Value);
            Assert.True(Execute(editor, "mExtendedAddress", "AB", "OK"));
            Assert.Equal("0xAB,0x50,0xC2,0x37,0xB0,0x01,0x02,0x03", Property("mExtendedAddress").Value);
        }

        [Fact]
        public void BigEndianEditsTheLastStoredByte()
        {
            IPropertyEditor editor = new HexEditorBigEndian();
            Assert.Equal("Hex Editor Big Endian", editor.Name);
            Assert.False(Execute(editor, "mShortAddress", "35", "Cancel"));
            // 4660 is 0x1234; big endian shows its last byte 0x34 in box 1, so typing 35 gives
            // 0x1235, which is stored back in decimal as 4661.
            Assert.Equal("4660", Property("mShortAddress").Value);
            Assert.True(Execute(editor, "mShortAddress", "35", "OK"));
            Assert.Equal("4661", Property("mShortAddress").Value);
        }

        [Fact]
        public void OkWithoutAnEditWritesBackEachValueFormUnchanged()
        {
            foreach (string name in new[] { "mExtendedAddress", "mPanId", "mShortAddress" })
            {
                string before = Property(name).Value;
                Assert.True(Execute(new HexEditorLittleEndian(), name, null, "OK"));
                Assert.Equal(before, Property(name).Value);
            }

            // 256 is 0x0100, a value whose low byte is zero, and OK without an edit must write it
            // back as 256.
            Property("mShortAddress").Value = "256";
            Assert.True(Execute(new HexEditorBigEndian(), "mShortAddress", null, "OK"));
            Assert.Equal("256", Property("mShortAddress").Value);
        }

        private static char KeyPress(TextBox box, char key)
        {
            KeyPressEventArgs e = new KeyPressEventArgs(key);
            // OnKeyPress is protected on Control, so reflection is used to run the box's key
            // handler; the KeyChar that the handler leaves behind is returned.
            typeof(Control).GetMethod("OnKeyPress", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(box, new object[] { e });
            return e.KeyChar;
        }

        [Fact]
        public void KeyFilterAndLeavePadding()
        {
            using (HexEditorsForm form = new HexEditorsForm(Property("mPanId"), true))
            {
                form.Show();
                TextBox box1 = Ui.Get<TextBox>(form, "textBox1");
                // Lower-case hex letters are raised to upper case, digits and backspace pass
                // unchanged, and a letter that is not hex becomes '\0' so that it is dropped.
                Assert.Equal('C', KeyPress(box1, 'c'));
                Assert.Equal('7', KeyPress(box1, '7'));
                Assert.Equal('\b', KeyPress(box1, '\b'));
                Assert.Equal('\0', KeyPress(box1, 'g'));

                // Focus has to move away, with DoEvents run each time, before the box's leave
                // handling pads a single digit to two.
                box1.Focus();
                Application.DoEvents();
                box1.Text = "5";
                Ui.Get<TextBox>(form, "textBox2").Focus();
                Application.DoEvents();
                Assert.Equal("05", box1.Text);
            }
        }

        [Fact]
        public void EmbeddedInAPanelResetsToDefaultAndWritesBack()
        {
            using (HexEditorsForm form = new HexEditorsForm(Property("mExtendedAddress"), false))
            using (Panel panel = new Panel())
            {
                panel.Width = 400;
                // With false, box 1 shows the last stored byte, 0x03.
                form.InitializeComponent(Property("mExtendedAddress"), false, panel);
                Assert.Equal("03", Ui.Get<TextBox>(panel, "textBox1").Text);

                // ReInitializeComponent sets box 1 back to 00; OK_Click then writes the reset
                // bytes, so only the last byte becomes 0x7E.
                form.ReInitializeComponent();
                Assert.Equal("00", Ui.Get<TextBox>(panel, "textBox1").Text);
                Ui.Get<TextBox>(panel, "textBox1").Text = "7E";
                form.OK_Click(form, EventArgs.Empty);
                Assert.Equal("0x00,0x00,0x00,0x00,0x00,0x00,0x00,0x7E", Property("mExtendedAddress").Value);
            }
        }
    }
}
