/*
 * Keeps the port register text boxes of the editor in step with the pins and ports chosen for each
 * signal in combo boxes. Each signal has a port combo box, whose selected item ends in a
 * one-character port suffix used to find that port's group box. It also has one or more pin combo
 * boxes, whose selection getSelectedPin turns into a decimal bit mask. The compute…Ports methods
 * set or clear that mask in the chosen port's data, pull-up and data-direction text boxes, and the
 * release… methods clear it again. Both SelectedIndexChanged handlers first release the old
 * assignment recorded in each combo box's Tag, then call computePorts, and only then record the
 * new selection in Tag.
 */
using System;
using System.Windows.Forms;
using Galmevan.BeeKit.CodeBaseAdaptation;

namespace PlatformEditor
{
    public partial class PlatformEditorForm : Form
    {
        #region /* Automatic Port Management (like MC9S08QG8) */

        /// <summary>
        /// Clears the reset pin's bit in the data text box and sets it in the data-direction text
        /// box of the port picked by the reset port selection. Each register text is read through
        /// getRegister, parsed as a decimal byte, changed, then written back as decimal text
        /// through chooseSelectedRegister. Example: mask 4 with data 15 gives 15 &amp; ~4 = 11, and
        /// direction 0 gives 0 | 4 = 4. Byte.Parse throws if a text is not a decimal value from 0
        /// to 255.
        /// </summary>
        private void computeResetPorts()
        {
            byte val = 0;
            byte dir = 0;

            byte pin = 0;
            GroupBox portBox = null;
            
            // The pin combo box's selection must parse as a single byte mask; a value above 255
            // makes Byte.Parse throw.
            pin = Byte.Parse(getSelectedPin(comboBoxResetPin));
            // Only the last character of the selected item picks the group box. A null
            // SelectedItem throws at ToString, and an empty item string makes Substring throw.
            portBox = findPortGroupBox(comboBoxResetPort.SelectedItem.ToString().Substring(comboBoxResetPort.SelectedItem.ToString().Length - 1, 1));

            val = Byte.Parse(getRegister(findPortReg(portBox)));
            // The (byte) cast is needed because ~ on a byte yields an int. For example, ~4 is -5,
            // and -5 cast to byte is 251, which keeps every bit except the pin's.
            val &= (byte)~pin;
            findPortReg(portBox).Text = chooseSelectedRegister(val.ToString());
            
            dir = Byte.Parse(getRegister(findPortDataDirection(portBox)));
            // OR only adds the bit, so calling this again with the same pin leaves the direction
            // text unchanged.
            dir |= pin;
            findPortDataDirection(portBox).Text = chooseSelectedRegister(dir.ToString());
        }

        /// <summary>
        /// Same sequence as the reset case, except the pin's bit is set in both the data and the
        /// data-direction text boxes. Example: mask 2 with data 8 and direction 0 gives data 10 and
        /// direction 2.
        /// </summary>
        private void computeRXTXPorts()
        {
            byte val = 0;
            byte dir = 0;

            byte pin = 0;
            GroupBox portBox = null;

            pin = Byte.Parse(getSelectedPin(comboBoxRXTXPin));
            portBox = findPortGroupBox(comboBoxRXTXPort.SelectedItem.ToString().Substring(comboBoxRXTXPort.SelectedItem.ToString().Length - 1, 1));

            val = Byte.Parse(getRegister(findPortReg(portBox)));
            val |= pin;
            findPortReg(portBox).Text = chooseSelectedRegister(val.ToString());

            dir = Byte.Parse(getRegister(findPortDataDirection(portBox)));
            dir |= pin;
            findPortDataDirection(portBox).Text = chooseSelectedRegister(dir.ToString());
        }

        /// <summary>
        /// Works on the pull-up text box instead of the data one. It clears the GPIO 1 pin's bit in
        /// both the pull-up and the data-direction text boxes and leaves the data text box as it
        /// is. Example: mask 16 with pull-up 48 gives 48 &amp; ~16 = 32.
        /// </summary>
        private void computeGpio1Ports()
        {
            byte pull = 0;
            byte dir = 0;

            byte pin = 0;
            GroupBox portBox = null;

            pin = Byte.Parse(getSelectedPin(comboBoxGPIOPin1));
            portBox = findPortGroupBox(comboBoxGPIOPort1.SelectedItem.ToString().Substring(comboBoxGPIOPort1.SelectedItem.ToString().Length - 1, 1));

            pull = Byte.Parse(getRegister(findPortPullUp(portBox)));
            pull &= (byte)~pin;
            findPortPullUp(portBox).Text = chooseSelectedRegister(pull.ToString());

            dir = Byte.Parse(getRegister(findPortDataDirection(portBox)));
            dir &= (byte)~pin;
            findPortDataDirection(portBox).Text = chooseSelectedRegister(dir.ToString());
        }

        /// <summary>
        /// Second-GPIO counterpart of computeGpio1Ports, driven by its own port and pin combo
        /// boxes. If both GPIO signals pick the same port, each call clears only its own mask.
        /// </summary>
        private void computeGpio2Ports()
        {
            byte pull = 0;
            byte dir = 0;

            byte pin = 0;
            GroupBox portBox = null;

            pin = Byte.Parse(getSelectedPin(comboBoxGPIOPin2));
            portBox = findPortGroupBox(comboBoxGPIOPort2.SelectedItem.ToString().Substring(comboBoxGPIOPort2.SelectedItem.ToString().Length - 1, 1));

            pull = Byte.Parse(getRegister(findPortPullUp(portBox)));
            pull &= (byte)~pin;
            findPortPullUp(portBox).Text = chooseSelectedRegister(pull.ToString());

            dir = Byte.Parse(getRegister(findPortDataDirection(portBox)));
            dir &= (byte)~pin;
            findPortDataDirection(portBox).Text = chooseSelectedRegister(dir.ToString());
        }

        /// <summary>
        /// Uses the same bit pattern as reset: the data bit is cleared and the direction bit is set
        /// for the antenna pin on the antenna port.
        /// </summary>
        private void computeAntennaPorts()
        {
            byte val = 0;
            byte dir = 0;

            byte pin = 0;
            GroupBox portBox = null;

            pin = Byte.Parse(getSelectedPin(comboBoxAntennaPin));
            portBox = findPortGroupBox(comboBoxAntennaPort.SelectedItem.ToString().Substring(comboBoxAntennaPort.SelectedItem.ToString().Length - 1, 1));

            val = Byte.Parse(getRegister(findPortReg(portBox)));
            val &= (byte)~pin;
            findPortReg(portBox).Text = chooseSelectedRegister(val.ToString());

            dir = Byte.Parse(getRegister(findPortDataDirection(portBox)));
            dir |= pin;
            findPortDataDirection(portBox).Text = chooseSelectedRegister(dir.ToString());
        }

        /// <summary>
        /// Touches only the data-direction text box and sets the RTS pin's bit there. The data and
        /// pull-up text boxes of the port keep their values.
        /// </summary>
        private void computeSci1RtsPorts()
        {
            byte dir = 0;

            byte pin = 0;
            GroupBox portBox = null;

            pin = Byte.Parse(getSelectedPin(comboBoxSCI1RTSPin));
            portBox = findPortGroupBox(comboBoxSCI1RTSPort.SelectedItem.ToString().Substring(comboBoxSCI1RTSPort.SelectedItem.ToString().Length - 1, 1));

            dir = Byte.Parse(getRegister(findPortDataDirection(portBox)));
            dir |= pin;
            findPortDataDirection(portBox).Text = chooseSelectedRegister(dir.ToString());
        }

        /// <summary>
        /// Second-SCI counterpart of the RTS update, with the same single-register effect on its
        /// own port and pin.
        /// </summary>
        private void computeSci2RtsPorts()
        {
            byte dir = 0;

            byte pin = 0;
            GroupBox portBox = null;

            pin = Byte.Parse(getSelectedPin(comboBoxSCI2RTSPin));
            portBox = findPortGroupBox(comboBoxSCI2RTSPort.SelectedItem.ToString().Substring(comboBoxSCI2RTSPort.SelectedItem.ToString().Length - 1, 1));

            dir = Byte.Parse(getRegister(findPortDataDirection(portBox)));
            dir |= pin;
            findPortDataDirection(portBox).Text = chooseSelectedRegister(dir.ToString());
        }

        /// <summary>
        /// Clears the CTS pin's bit in the data-direction text box, the opposite of the RTS update.
        /// No other register text of the port changes.
        /// </summary>
        private void computeSci1CtsPorts()
        {
            byte dir = 0;

            byte pin = 0;
            GroupBox portBox = null;

            pin = Byte.Parse(getSelectedPin(comboBoxSCI1CTSPin));
            portBox = findPortGroupBox(comboBoxSCI1CTSPort.SelectedItem.ToString().Substring(comboBoxSCI1CTSPort.SelectedItem.ToString().Length - 1, 1));


            dir = Byte.Parse(getRegister(findPortDataDirection(portBox)));
            dir &= (byte)~pin;
            findPortDataDirection(portBox).Text = chooseSelectedRegister(dir.ToString());
        }

        /// <summary>
        /// Second-SCI counterpart of the CTS update, clearing only the direction bit of its own
        /// pin.
        /// </summary>
        private void computeSci2CtsPorts()
        {
            byte dir = 0;

            byte pin = 0;
            GroupBox portBox = null;

            pin = Byte.Parse(getSelectedPin(comboBoxSCI2CTSPin));
            portBox = findPortGroupBox(comboBoxSCI2CTSPort.SelectedItem.ToString().Substring(comboBoxSCI2CTSPort.SelectedItem.ToString().Length - 1, 1));

            dir = Byte.Parse(getRegister(findPortDataDirection(portBox)));
            dir &= (byte)~pin;
            findPortDataDirection(portBox).Text = chooseSelectedRegister(dir.ToString());
        }

        /// <summary>
        /// Shared handler for all port combo boxes, which it tells apart by control Name. The
        /// release and recompute steps run only while the box has focus, so a selection set from
        /// code skips them but still records its new value in Tag below. A focused box whose Name
        /// matches no branch releases nothing but still triggers computePorts.
        /// </summary>
        private void comboBoxPort_SelectedIndexChanged(object sender, EventArgs e)
        {
            // For a sender that is not a ComboBox, as yields null, and the Focused read below then
            // throws.
            ComboBox comboBox = sender as ComboBox;

            #region Port related code
            if (comboBox.Focused)
            {
                if (comboBox.Name == "comboBoxLedPort")
                    releaseLedPreviousPort();
                else if (comboBox.Name == "comboBoxLed5Port")
                    releaseLed5PreviousPort();
                else if (comboBox.Name == "comboBoxSwitchPort")
                    releaseSwitchPreviousPort();
                else if (comboBox.Name == "comboBoxATTNPort")
                    releaseAttnPreviousPort();
                else if (comboBox.Name == "comboBoxResetPort")
                    releaseResetPreviousPort();
                else if (comboBox.Name == "comboBoxRXTXPort")
                    releaseRXTXPreviousPort();
                else if (comboBox.Name == "comboBoxGPIOPort1")
                    releaseGpio1PreviousPort();
                else if (comboBox.Name == "comboBoxGPIOPort2")
                    releaseGpio2PreviousPort();
                else if (comboBox.Name == "comboBoxSCI1RTSPort")
                    releaseSci1RtsPreviousPort();
                else if (comboBox.Name == "comboBoxSCI1CTSPort")
                    releaseSci1CtsPreviousPort();
                else if (comboBox.Name == "comboBoxSCI2RTSPort")
                    releaseSci2RtsPreviousPort();
                else if (comboBox.Name == "comboBoxSCI2CTSPort")
                    releaseSci2CtsPreviousPort();
                else if (comboBox.Name == "comboBoxAntennaPort")
                    releaseAntennaPreviousPort();
                
                // Runs after the release step, so computePorts works on register texts from which
                // the old port's assignment has already been cleared.
                computePorts();
            }

            // The previous selection is recorded only after the release…PreviousPort methods have
            // run. Until then, Tag still names the port that was selected before this change, and
            // those methods read it to release that port's bits. Moving this line above the
            // dispatch would make them clear bits on the newly chosen port instead.
            comboBox.Tag = comboBox.SelectedItem;
            #endregion
        }

        /// <summary>
        /// Records the selection held when the combo box is entered in lastComboBoxItem. If
        /// SelectedItem is not a string, as yields null and null is stored.
        /// </summary>
        private void comboBoxEnter(object sender, EventArgs e)
        {
            ComboBox comboBox = sender as ComboBox;
            lastComboBoxItem = comboBox.SelectedItem as string;
        }

        /// <summary>
        /// Returns an empty string when Tag was never set. Otherwise it returns Tag as a string,
        /// which is null when Tag holds a non-string object such as a boxed byte.
        /// </summary>
        private string getComboBoxPreviousValue(ComboBox comboBox)
        {
            if (comboBox.Tag == null)
                return "";

            return comboBox.Tag as string;
        }

        /// <summary>
        /// Clears the combined mask of all four LED pins from the data and data-direction text
        /// boxes of the previous LED port, named by Tag. Example: pins 1, 2, 4 and 8 give mask 15,
        /// so data 255 becomes 240 and direction 15 becomes 0.
        /// </summary>
        private void releaseLedPreviousPort()
        {
            byte val = 0;
            byte dir = 0;

            byte pin = 0;
            GroupBox portBox = null;

            // OR of byte values never exceeds 255, so Convert.ToByte cannot overflow here. A pin
            // chosen twice adds nothing to the mask.
            pin = Convert.ToByte(Byte.Parse(getSelectedPin(comboBoxLedPin1)) | Byte.Parse(getSelectedPin(comboBoxLedPin2)) | Byte.Parse(getSelectedPin(comboBoxLedPin3)) | Byte.Parse(getSelectedPin(comboBoxLedPin4)));
            // Tag must already hold the previous selection. A null Tag throws at ToString, so each
            // port combo box needs a Tag before its first focused change.
            portBox = findPortGroupBox(comboBoxLedPort.Tag.ToString().Substring(comboBoxLedPort.Tag.ToString().Length - 1, 1));
            
            val = Byte.Parse(getRegister(findPortReg(portBox)));
            val &= (byte)~pin;
            findPortReg(portBox).Text = chooseSelectedRegister(val.ToString());
            
            dir = Byte.Parse(getRegister(findPortDataDirection(portBox)));
            dir &= (byte)~pin;
            findPortDataDirection(portBox).Text = chooseSelectedRegister(dir.ToString());
        }

        /// <summary>
        /// Removes the four switch pins' combined mask from the previous switch port. It works like
        /// the LED release but clears the pull-up text box instead of the data one.
        /// </summary>
        private void releaseSwitchPreviousPort()
        {
            byte pull = 0;
            byte dir = 0;

            byte pin = 0;
            GroupBox portBox = null;

            // Example: switch pins 1, 1, 2 and 4 combine to 7, because the repeated pin adds
            // nothing.
            pin = Convert.ToByte(Byte.Parse(getSelectedPin(comboBoxSwitchPin1)) | Byte.Parse(getSelectedPin(comboBoxSwitchPin2)) | Byte.Parse(getSelectedPin(comboBoxSwitchPin3)) | Byte.Parse(getSelectedPin(comboBoxSwitchPin4)));
            portBox = findPortGroupBox(comboBoxSwitchPort.Tag.ToString().Substring(comboBoxSwitchPort.Tag.ToString().Length - 1, 1));

            pull = Byte.Parse(getRegister(findPortPullUp(portBox)));
            pull &= (byte)~pin;
            findPortPullUp(portBox).Text = chooseSelectedRegister(pull.ToString());

            dir = Byte.Parse(getRegister(findPortDataDirection(portBox)));
            dir &= (byte)~pin;
            findPortDataDirection(portBox).Text = chooseSelectedRegister(dir.ToString());
        }

        /// <summary>
        /// Releases only the fifth LED pin. That pin has its own port combo box, so it can sit on a
        /// different port from LEDs 1–4.
        /// </summary>
        private void releaseLed5PreviousPort()
        {
            byte val = 0;
            byte dir = 0;

            byte pin = 0;
            GroupBox portBox = null;

            pin = Byte.Parse(getSelectedPin(comboBoxLedPin5));
            portBox = findPortGroupBox(comboBoxLed5Port.Tag.ToString().Substring(comboBoxLed5Port.Tag.ToString().Length - 1, 1));

            val = Byte.Parse(getRegister(findPortReg(portBox)));
            val &= (byte)~pin;
            findPortReg(portBox).Text = chooseSelectedRegister(val.ToString());

            dir = Byte.Parse(getRegister(findPortDataDirection(portBox)));
            dir &= (byte)~pin;
            findPortDataDirection(portBox).Text = chooseSelectedRegister(dir.ToString());
        }

        /// <summary>
        /// Clears the ATTN pin from the data and data-direction text boxes of the previous ATTN
        /// port.
        /// </summary>
        private void releaseAttnPreviousPort()
        {
            byte val = 0;
            byte dir = 0;

            byte pin = 0;
            GroupBox portBox = null;

            pin = Byte.Parse(getSelectedPin(comboBoxATTNPin));
            portBox = findPortGroupBox(comboBoxATTNPort.Tag.ToString().Substring(comboBoxATTNPort.Tag.ToString().Length - 1, 1));

            val = Byte.Parse(getRegister(findPortReg(portBox)));
            val &= (byte)~pin;
            findPortReg(portBox).Text = chooseSelectedRegister(val.ToString());

            dir = Byte.Parse(getRegister(findPortDataDirection(portBox)));
            dir &= (byte)~pin;
            findPortDataDirection(portBox).Text = chooseSelectedRegister(dir.ToString());
        }

        /// <summary>
        /// Every release…PreviousPort method only clears bits on the old port, even for signals
        /// whose assignment sets them, such as reset, RX/TX and RTS.
        /// </summary>
        private void releaseResetPreviousPort()
        {
            byte val = 0;
            byte dir = 0;

            byte pin = 0;
            GroupBox portBox = null;

            pin = Byte.Parse(getSelectedPin(comboBoxResetPin));
            portBox = findPortGroupBox(comboBoxResetPort.Tag.ToString().Substring(comboBoxResetPort.Tag.ToString().Length - 1, 1));

            val = Byte.Parse(getRegister(findPortReg(portBox)));
            val &= (byte)~pin;
            findPortReg(portBox).Text = chooseSelectedRegister(val.ToString());

            dir = Byte.Parse(getRegister(findPortDataDirection(portBox)));
            // Example: with reset mask 8, a direction of 8 left by computeResetPorts becomes 0 on
            // the old port, and the data bit it had cleared stays cleared.
            dir &= (byte)~pin;
            findPortDataDirection(portBox).Text = chooseSelectedRegister(dir.ToString());
        }

        /// <summary>
        /// Clears the RX/TX pin from both the data and the direction text boxes of the previous
        /// port, the two registers that computeRXTXPorts sets.
        /// </summary>
        private void releaseRXTXPreviousPort()
        {
            byte val = 0;
            byte dir = 0;

            byte pin = 0;
            GroupBox portBox = null;

            pin = Byte.Parse(getSelectedPin(comboBoxRXTXPin));
            portBox = findPortGroupBox(comboBoxRXTXPort.Tag.ToString().Substring(comboBoxRXTXPort.Tag.ToString().Length - 1, 1));

            val = Byte.Parse(getRegister(findPortReg(portBox)));
            val &= (byte)~pin;
            findPortReg(portBox).Text = chooseSelectedRegister(val.ToString());

            dir = Byte.Parse(getRegister(findPortDataDirection(portBox)));
            dir &= (byte)~pin;
            findPortDataDirection(portBox).Text = chooseSelectedRegister(dir.ToString());
        }

        /// <summary>
        /// Clears the GPIO 1 pin in the pull-up and direction text boxes of the previous port. In
        /// this method the local val holds the pull-up value, not the data value.
        /// </summary>
        private void releaseGpio1PreviousPort()
        {
            byte val = 0;
            byte dir = 0;

            byte pin = 0;
            GroupBox portBox = null;

            pin = Byte.Parse(getSelectedPin(comboBoxGPIOPin1));
            portBox = findPortGroupBox(comboBoxGPIOPort1.Tag.ToString().Substring(comboBoxGPIOPort1.Tag.ToString().Length - 1, 1));

            val = Byte.Parse(getRegister(findPortPullUp(portBox)));
            val &= (byte)~pin;
            findPortPullUp(portBox).Text = chooseSelectedRegister(val.ToString());

            dir = Byte.Parse(getRegister(findPortDataDirection(portBox)));
            dir &= (byte)~pin;
            findPortDataDirection(portBox).Text = chooseSelectedRegister(dir.ToString());
        }

        /// <summary>
        /// Second-GPIO counterpart of releaseGpio1PreviousPort, clearing pull-up and direction bits
        /// on the old GPIO 2 port.
        /// </summary>
        private void releaseGpio2PreviousPort()
        {
            byte val = 0;
            byte dir = 0;

            byte pin = 0;
            GroupBox portBox = null;

            pin = Byte.Parse(getSelectedPin(comboBoxGPIOPin2));
            portBox = findPortGroupBox(comboBoxGPIOPort2.Tag.ToString().Substring(comboBoxGPIOPort2.Tag.ToString().Length - 1, 1));

            val = Byte.Parse(getRegister(findPortPullUp(portBox)));
            val &= (byte)~pin;
            findPortPullUp(portBox).Text = chooseSelectedRegister(val.ToString());

            dir = Byte.Parse(getRegister(findPortDataDirection(portBox)));
            dir &= (byte)~pin;
            findPortDataDirection(portBox).Text = chooseSelectedRegister(dir.ToString());
        }

        /// <summary>
        /// Clears the antenna pin from the previous port's data and direction text boxes. This
        /// undoes the direction bit set by computeAntennaPorts.
        /// </summary>
        private void releaseAntennaPreviousPort()
        {
            byte val = 0;
            byte dir = 0;

            byte pin = 0;
            GroupBox portBox = null;

            pin = Byte.Parse(getSelectedPin(comboBoxAntennaPin));
            portBox = findPortGroupBox(comboBoxAntennaPort.Tag.ToString().Substring(comboBoxAntennaPort.Tag.ToString().Length - 1, 1));

            val = Byte.Parse(getRegister(findPortReg(portBox)));
            val &= (byte)~pin;
            findPortReg(portBox).Text = chooseSelectedRegister(val.ToString());

            dir = Byte.Parse(getRegister(findPortDataDirection(portBox)));
            dir &= (byte)~pin;
            findPortDataDirection(portBox).Text = chooseSelectedRegister(dir.ToString());
        }

        /// <summary>
        /// Clears only the direction bit, the one register text that the RTS update touches.
        /// </summary>
        private void releaseSci1RtsPreviousPort()
        {
            byte dir = 0;

            byte pin = 0;
            GroupBox portBox = null;

            pin = Byte.Parse(getSelectedPin(comboBoxSCI1RTSPin));
            portBox = findPortGroupBox(comboBoxSCI1RTSPort.Tag.ToString().Substring(comboBoxSCI1RTSPort.Tag.ToString().Length - 1, 1));

            dir = Byte.Parse(getRegister(findPortDataDirection(portBox)));
            dir &= (byte)~pin;
            findPortDataDirection(portBox).Text = chooseSelectedRegister(dir.ToString());
        }

        /// <summary>
        /// Second-SCI counterpart of releaseSci1RtsPreviousPort, for the old SCI2 RTS port.
        /// </summary>
        private void releaseSci2RtsPreviousPort()
        {
            byte dir = 0;

            byte pin = 0;
            GroupBox portBox = null;

            pin = Byte.Parse(getSelectedPin(comboBoxSCI2RTSPin));
            portBox = findPortGroupBox(comboBoxSCI2RTSPort.Tag.ToString().Substring(comboBoxSCI2RTSPort.Tag.ToString().Length - 1, 1));

            dir = Byte.Parse(getRegister(findPortDataDirection(portBox)));
            dir &= (byte)~pin;
            findPortDataDirection(portBox).Text = chooseSelectedRegister(dir.ToString());
        }

        /// <summary>
        /// The CTS update already clears this direction bit, so on the old port this release
        /// repeats a clear of the same bit.
        /// </summary>
        private void releaseSci1CtsPreviousPort()
        {
            byte dir = 0;

            byte pin = 0;
            GroupBox portBox = null;

            pin = Byte.Parse(getSelectedPin(comboBoxSCI1CTSPin));
            portBox = findPortGroupBox(comboBoxSCI1CTSPort.Tag.ToString().Substring(comboBoxSCI1CTSPort.Tag.ToString().Length - 1, 1));

            dir = Byte.Parse(getRegister(findPortDataDirection(portBox)));
            dir &= (byte)~pin;
            findPortDataDirection(portBox).Text = chooseSelectedRegister(dir.ToString());
        }

        /// <summary>
        /// Second-SCI counterpart of releaseSci1CtsPreviousPort, clearing the direction bit on the
        /// old SCI2 CTS port.
        /// </summary>
        private void releaseSci2CtsPreviousPort()
        {
            byte dir = 0;

            byte pin = 0;
            GroupBox portBox = null;

            pin = Byte.Parse(getSelectedPin(comboBoxSCI2CTSPin));
            portBox = findPortGroupBox(comboBoxSCI2CTSPort.Tag.ToString().Substring(comboBoxSCI2CTSPort.Tag.ToString().Length - 1, 1));

            dir = Byte.Parse(getRegister(findPortDataDirection(portBox)));
            dir &= (byte)~pin;
            findPortDataDirection(portBox).Text = chooseSelectedRegister(dir.ToString());
        }

        /// <summary>
        /// Shared handler for all pin combo boxes. Unlike the port handler, it has no focus check,
        /// so changes made from code also release and recompute. It clears the pins recorded in Tag
        /// from the currently selected port, calls computePorts, then stores the new mask in Tag
        /// for the next change.
        /// </summary>
        private void comboBoxPin_SelectedIndexChanged(object sender, EventArgs e)
        {
            // For a sender that is not a ComboBox, comboBox is null and the Name read below
            // throws.
            ComboBox comboBox = sender as ComboBox;

            #region Port related code
            // The order of tests matters. Contains("LedPin") also matches comboBoxLedPin5, hence
            // the exclusion, and the broad Contains tests for Switch, ATTN, Reset, RXTX and
            // Antenna catch any pin box whose name includes those words.
            if (comboBox.Name.Contains("LedPin") && !comboBox.Name.Contains("LedPin5"))
                releaseLedPreviousPins();
            else if (comboBox.Name.Contains("LedPin5"))
                releaseLed5PreviousPins();
            else if (comboBox.Name.Contains("Switch"))
                releaseSwitchPreviousPins();
            else if (comboBox.Name.Contains("ATTN"))
                releaseAttnPreviousPins();
            else if (comboBox.Name.Contains("Reset"))
                releaseResetPreviousPins();
            else if (comboBox.Name.Contains("RXTX"))
                releaseRXTXPreviousPins();
            else if (comboBox.Name.Contains("comboBoxGPIOPin1"))
                releaseGpio1PreviousPins();
            else if (comboBox.Name.Contains("comboBoxGPIOPin2"))
                releaseGpio2PreviousPins();
            else if (comboBox.Name == "comboBoxSCI1RTSPin")
                releaseSci1RtsPreviousPins();
            else if (comboBox.Name == "comboBoxSCI1CTSPin")
                releaseSci1CtsPreviousPins();
            else if (comboBox.Name == "comboBoxSCI2RTSPin")
                releaseSci2RtsPreviousPins();
            else if (comboBox.Name == "comboBoxSCI2CTSPin")
                releaseSci2CtsPreviousPins();
            else if (comboBox.Name.Contains("Antenna"))
                releaseAntennaPreviousPins();

            // A pin box whose name matches none of the tests skips the release but still triggers
            // computePorts.
            computePorts();
            #endregion

            #region Pin related code (if pins are shared => TAG)
            // Tags are written only after the release and computePorts, so during this change the
            // release step still sees the previous mask. Afterwards, Tag holds the mask that the
            // next change must release.
            if (comboBox.Name.Contains("LedPin") && !comboBox.Name.Contains("LedPin5"))
            {
                // All four LED boxes get the same combined mask because releaseLedPreviousPins
                // reads it only from comboBoxLedPin1, so changing any one LED pin clears the whole
                // old set. Example: masks 1, 2, 4 and 8 give 15; if LED 4 changes to 16, then 15
                // is cleared and 1 | 2 | 4 | 16 = 23 is stored.
                byte pin = Convert.ToByte(Byte.Parse(getSelectedPin(comboBoxLedPin1)) | Byte.Parse(getSelectedPin(comboBoxLedPin2)) | Byte.Parse(getSelectedPin(comboBoxLedPin3)) | Byte.Parse(getSelectedPin(comboBoxLedPin4)));
                comboBoxLedPin1.Tag = pin;
                comboBoxLedPin2.Tag = pin;
                comboBoxLedPin3.Tag = pin;
                comboBoxLedPin4.Tag = pin;
            }
            else if (comboBox.Name.Contains("LedPin5"))
                comboBoxLedPin5.Tag = Byte.Parse(getSelectedPin(comboBoxLedPin5));
            else if (comboBox.Name.Contains("Switch"))
            {
                // The switch pins share one combined mask in the same way as the LEDs, and
                // releaseSwitchPreviousPins reads it from comboBoxSwitchPin1.
                byte pin = Convert.ToByte(Byte.Parse(getSelectedPin(comboBoxSwitchPin1)) | Byte.Parse(getSelectedPin(comboBoxSwitchPin2)) | Byte.Parse(getSelectedPin(comboBoxSwitchPin3)) | Byte.Parse(getSelectedPin(comboBoxSwitchPin4)));
                comboBoxSwitchPin1.Tag = pin;
                comboBoxSwitchPin2.Tag = pin;
                comboBoxSwitchPin3.Tag = pin;
                comboBoxSwitchPin4.Tag = pin;
            }
            else if (comboBox.Name.Contains("ATTN"))
                comboBoxATTNPin.Tag = Byte.Parse(getSelectedPin(comboBoxATTNPin));
            else if (comboBox.Name.Contains("Reset"))
                comboBoxResetPin.Tag = Byte.Parse(getSelectedPin(comboBoxResetPin));
            else if (comboBox.Name.Contains("RXTX"))
                comboBoxRXTXPin.Tag = Byte.Parse(getSelectedPin(comboBoxRXTXPin));
            else if (comboBox.Name.Contains("comboBoxGPIOPin1"))
                comboBoxGPIOPin1.Tag = Byte.Parse(getSelectedPin(comboBoxGPIOPin1));
            else if (comboBox.Name.Contains("comboBoxGPIOPin2"))
                comboBoxGPIOPin2.Tag = Byte.Parse(getSelectedPin(comboBoxGPIOPin2));
            else if (comboBox.Name == "comboBoxSCI1RTSPin")
                comboBoxSCI1RTSPin.Tag = Byte.Parse(getSelectedPin(comboBoxSCI1RTSPin));
            else if (comboBox.Name == "comboBoxSCI1CTSPin")
                comboBoxSCI1CTSPin.Tag = Byte.Parse(getSelectedPin(comboBoxSCI1CTSPin));
            else if (comboBox.Name == "comboBoxSCI2RTSPin")
                comboBoxSCI2RTSPin.Tag = Byte.Parse(getSelectedPin(comboBoxSCI2RTSPin));
            else if (comboBox.Name == "comboBoxSCI2CTSPin")
                comboBoxSCI2CTSPin.Tag = Byte.Parse(getSelectedPin(comboBoxSCI2CTSPin));
            else if (comboBox.Name.Contains("Antenna"))
                comboBoxAntennaPin.Tag = Byte.Parse(getSelectedPin(comboBoxAntennaPin));
            #endregion
        }

        /// <summary>
        /// Unlike releaseLedPreviousPort, the port stays the same and only the old pins are
        /// cleared. The mask comes from Tag and the port comes from SelectedItem.
        /// </summary>
        private void releaseLedPreviousPins()
        {
            byte val = 0;
            byte dir = 0;

            byte pin = 0;
            GroupBox portBox = null;

            // Tag holds the pin mask from before this change, because the pin handler refreshes
            // Tags only after the release…PreviousPins call. This clears the old pins' bits on the
            // currently selected port. The cast needs Tag to already hold a boxed byte. An unset
            // (null) Tag or a value of any other type throws here.
            pin = (byte)comboBoxLedPin1.Tag;
            // SelectedItem is correct here because a pin change leaves the port selection as it
            // is.
            portBox = findPortGroupBox(comboBoxLedPort.SelectedItem.ToString().Substring(comboBoxLedPort.SelectedItem.ToString().Length - 1, 1));
            
            val = Byte.Parse(getRegister(findPortReg(portBox)));
            // Example: old mask 15 and data 31 give 31 & ~15 = 16.
            val &= (byte)~pin;
            findPortReg(portBox).Text = chooseSelectedRegister(val.ToString());

            dir = Byte.Parse(getRegister(findPortDataDirection(portBox)));
            dir &= (byte)~pin;
            findPortDataDirection(portBox).Text = chooseSelectedRegister(dir.ToString());
        }

        /// <summary>
        /// Clears the switch pins recorded in comboBoxSwitchPin1.Tag from the current switch port's
        /// pull-up and direction text boxes. A null or non-byte Tag throws at the cast, as in the
        /// LED case.
        /// </summary>
        private void releaseSwitchPreviousPins()
        {
            byte pull = 0;
            byte dir = 0;

            byte pin = 0;
            GroupBox portBox = null;

            pin = (byte)comboBoxSwitchPin1.Tag;
            portBox = findPortGroupBox(comboBoxSwitchPort.SelectedItem.ToString().Substring(comboBoxSwitchPort.SelectedItem.ToString().Length - 1, 1));

            pull = Byte.Parse(getRegister(findPortPullUp(portBox)));
            pull &= (byte)~pin;
            findPortPullUp(portBox).Text = chooseSelectedRegister(pull.ToString());

            dir = Byte.Parse(getRegister(findPortDataDirection(portBox)));
            dir &= (byte)~pin;
            findPortDataDirection(portBox).Text = chooseSelectedRegister(dir.ToString());
        }

        /// <summary>
        /// Clears the old fifth-LED pin, read from its own Tag, from the data and direction text
        /// boxes of the current LED 5 port.
        /// </summary>
        private void releaseLed5PreviousPins()
        {
            byte val = 0;
            byte dir = 0;

            byte pin = 0;
            GroupBox portBox = null;

            pin = (byte)comboBoxLedPin5.Tag;
            portBox = findPortGroupBox(comboBoxLed5Port.SelectedItem.ToString().Substring(comboBoxLed5Port.SelectedItem.ToString().Length - 1, 1));

            val = Byte.Parse(getRegister(findPortReg(portBox)));
            val &= (byte)~pin;
            findPortReg(portBox).Text = chooseSelectedRegister(val.ToString());

            dir = Byte.Parse(getRegister(findPortDataDirection(portBox)));
            dir &= (byte)~pin;
            findPortDataDirection(portBox).Text = chooseSelectedRegister(dir.ToString());
        }

        /// <summary>
        /// Clears the previously recorded ATTN pin on the current ATTN port before computePorts
        /// runs.
        /// </summary>
        private void releaseAttnPreviousPins()
        {
            byte val = 0;
            byte dir = 0;

            byte pin = 0;
            GroupBox portBox = null;

            pin = (byte)comboBoxATTNPin.Tag;
            portBox = findPortGroupBox(comboBoxATTNPort.SelectedItem.ToString().Substring(comboBoxATTNPort.SelectedItem.ToString().Length - 1, 1));

            val = Byte.Parse(getRegister(findPortReg(portBox)));
            val &= (byte)~pin;
            findPortReg(portBox).Text = chooseSelectedRegister(val.ToString());

            dir = Byte.Parse(getRegister(findPortDataDirection(portBox)));
            dir &= (byte)~pin;
            findPortDataDirection(portBox).Text = chooseSelectedRegister(dir.ToString());
        }

        /// <summary>
        /// Clears both the data and direction bits of the old reset pin, even though
        /// computeResetPorts had set only the direction bit.
        /// </summary>
        private void releaseResetPreviousPins()
        {
            byte val = 0;
            byte dir = 0;

            byte pin = 0;
            GroupBox portBox = null;

            pin = (byte)comboBoxResetPin.Tag;
            portBox = findPortGroupBox(comboBoxResetPort.SelectedItem.ToString().Substring(comboBoxResetPort.SelectedItem.ToString().Length - 1, 1));

            val = Byte.Parse(getRegister(findPortReg(portBox)));
            val &= (byte)~pin;
            findPortReg(portBox).Text = chooseSelectedRegister(val.ToString());

            dir = Byte.Parse(getRegister(findPortDataDirection(portBox)));
            dir &= (byte)~pin;
            findPortDataDirection(portBox).Text = chooseSelectedRegister(dir.ToString());
        }

        /// <summary>
        /// Clears the old RX/TX pin's data and direction bits on the current port. Both bits had
        /// been set by computeRXTXPorts.
        /// </summary>
        private void releaseRXTXPreviousPins()
        {
            byte val = 0;
            byte dir = 0;

            byte pin = 0;
            GroupBox portBox = null;

            pin = (byte)comboBoxRXTXPin.Tag;
            portBox = findPortGroupBox(comboBoxRXTXPort.SelectedItem.ToString().Substring(comboBoxRXTXPort.SelectedItem.ToString().Length - 1, 1));

            val = Byte.Parse(getRegister(findPortReg(portBox)));
            val &= (byte)~pin;
            findPortReg(portBox).Text = chooseSelectedRegister(val.ToString());

            dir = Byte.Parse(getRegister(findPortDataDirection(portBox)));
            dir &= (byte)~pin;
            findPortDataDirection(portBox).Text = chooseSelectedRegister(dir.ToString());
        }

        /// <summary>
        /// Clears the old GPIO 1 pin in the pull-up and direction text boxes; as in the port
        /// release, val holds the pull-up value.
        /// </summary>
        private void releaseGpio1PreviousPins()
        {
            byte val = 0;
            byte dir = 0;

            byte pin = 0;
            GroupBox portBox = null;

            pin = (byte)comboBoxGPIOPin1.Tag;
            portBox = findPortGroupBox(comboBoxGPIOPort1.SelectedItem.ToString().Substring(comboBoxGPIOPort1.SelectedItem.ToString().Length - 1, 1));

            val = Byte.Parse(getRegister(findPortPullUp(portBox)));
            val &= (byte)~pin;
            findPortPullUp(portBox).Text = chooseSelectedRegister(val.ToString());

            dir = Byte.Parse(getRegister(findPortDataDirection(portBox)));
            dir &= (byte)~pin;
            findPortDataDirection(portBox).Text = chooseSelectedRegister(dir.ToString());
        }

        /// <summary>
        /// Second-GPIO counterpart of releaseGpio1PreviousPins, using comboBoxGPIOPin2.Tag and the
        /// current GPIO 2 port.
        /// </summary>
        private void releaseGpio2PreviousPins()
        {
            byte val = 0;
            byte dir = 0;

            byte pin = 0;
            GroupBox portBox = null;

            pin = (byte)comboBoxGPIOPin2.Tag;
            portBox = findPortGroupBox(comboBoxGPIOPort2.SelectedItem.ToString().Substring(comboBoxGPIOPort2.SelectedItem.ToString().Length - 1, 1));

            val = Byte.Parse(getRegister(findPortPullUp(portBox)));
            val &= (byte)~pin;
            findPortPullUp(portBox).Text = chooseSelectedRegister(val.ToString());

            dir = Byte.Parse(getRegister(findPortDataDirection(portBox)));
            dir &= (byte)~pin;
            findPortDataDirection(portBox).Text = chooseSelectedRegister(dir.ToString());
        }

        /// <summary>
        /// Clears the old antenna pin's data and direction bits on the current antenna port.
        /// </summary>
        private void releaseAntennaPreviousPins()
        {
            byte val = 0;
            byte dir = 0;

            byte pin = 0;
            GroupBox portBox = null;

            pin = (byte)comboBoxAntennaPin.Tag;
            portBox = findPortGroupBox(comboBoxAntennaPort.SelectedItem.ToString().Substring(comboBoxAntennaPort.SelectedItem.ToString().Length - 1, 1));

            val = Byte.Parse(getRegister(findPortReg(portBox)));
            val &= (byte)~pin;
            findPortReg(portBox).Text = chooseSelectedRegister(val.ToString());

            dir = Byte.Parse(getRegister(findPortDataDirection(portBox)));
            dir &= (byte)~pin;
            findPortDataDirection(portBox).Text = chooseSelectedRegister(dir.ToString());
        }

        /// <summary>
        /// Clears only the old RTS pin's direction bit, matching the single register that the RTS
        /// update sets.
        /// </summary>
        private void releaseSci1RtsPreviousPins()
        {
            byte dir = 0;

            byte pin = 0;
            GroupBox portBox = null;

            pin = (byte)comboBoxSCI1RTSPin.Tag;
            portBox = findPortGroupBox(comboBoxSCI1RTSPort.SelectedItem.ToString().Substring(comboBoxSCI1RTSPort.SelectedItem.ToString().Length - 1, 1));

            dir = Byte.Parse(getRegister(findPortDataDirection(portBox)));
            dir &= (byte)~pin;
            findPortDataDirection(portBox).Text = chooseSelectedRegister(dir.ToString());
        }

        /// <summary>
        /// Second-SCI counterpart of the RTS pin release, reading comboBoxSCI2RTSPin.Tag.
        /// </summary>
        private void releaseSci2RtsPreviousPins()
        {
            byte dir = 0;

            byte pin = 0;
            GroupBox portBox = null;

            pin = (byte)comboBoxSCI2RTSPin.Tag;
            portBox = findPortGroupBox(comboBoxSCI2RTSPort.SelectedItem.ToString().Substring(comboBoxSCI2RTSPort.SelectedItem.ToString().Length - 1, 1));

            dir = Byte.Parse(getRegister(findPortDataDirection(portBox)));
            dir &= (byte)~pin;
            findPortDataDirection(portBox).Text = chooseSelectedRegister(dir.ToString());
        }

        /// <summary>
        /// Clears the old CTS pin's direction bit, a bit the CTS update had already cleared.
        /// </summary>
        private void releaseSci1CtsPreviousPins()
        {
            byte dir = 0;

            byte pin = 0;
            GroupBox portBox = null;

            pin = (byte)comboBoxSCI1CTSPin.Tag;
            portBox = findPortGroupBox(comboBoxSCI1CTSPort.SelectedItem.ToString().Substring(comboBoxSCI1CTSPort.SelectedItem.ToString().Length - 1, 1));

            dir = Byte.Parse(getRegister(findPortDataDirection(portBox)));
            dir &= (byte)~pin;
            findPortDataDirection(portBox).Text = chooseSelectedRegister(dir.ToString());
        }

        /// <summary>
        /// Second-SCI counterpart of the CTS pin release. A null or non-byte Tag throws at the
        /// cast, as in every release…PreviousPins method.
        /// </summary>
        private void releaseSci2CtsPreviousPins()
        {
            byte dir = 0;

            byte pin = 0;
            GroupBox portBox = null;

            pin = (byte)comboBoxSCI2CTSPin.Tag;
            portBox = findPortGroupBox(comboBoxSCI2CTSPort.SelectedItem.ToString().Substring(comboBoxSCI2CTSPort.SelectedItem.ToString().Length - 1, 1));

            dir = Byte.Parse(getRegister(findPortDataDirection(portBox)));
            dir &= (byte)~pin;
            findPortDataDirection(portBox).Text = chooseSelectedRegister(dir.ToString());
        }
        #endregion
    }
}
