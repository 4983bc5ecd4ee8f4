/*
 * Moves a board pin configuration between a string property map and the form's controls, and
 * derives port register values from the pin choices. loadSavedXmlValues turns stored port names,
 * single-bit pin masks and register numbers into combo selections and "0x" hex text. saveXmlValues
 * runs that mapping in reverse into properties and then copies the matching entries onto the
 * component's properties. The combos must be filled by populatePinCombos and populatePortCombos
 * before loading, because the choose helpers look up existing items. The compute methods read and
 * rewrite the port text boxes in place, so each one sees the bits written by the ones before it.
 */
using System;
using System.Windows.Forms;
using Galmevan.BeeKit.CodeBaseAdaptation;
using Galmevan.BeeKit.CodeBaseAdaptation.Interfaces;
using System.Globalization;

namespace PlatformEditor
{
    public partial class PlatformEditorForm : Form
    {
        /// <summary>
        /// Every assignment sits inside one try, so the first stored value that cannot be parsed or
        /// matched shows "Load Error" and leaves all later controls as they were. For example, a
        /// port value shorter than three characters makes Substring throw in chooseSelectedPort.
        /// </summary>
        private void loadSavedXmlValues()
        {
            try
            {
                // Port values are stored as strings such as "PTCD". chooseSelectedPort takes their
                // third character to select "Port C".
                comboBoxLedPort.SelectedItem = chooseSelectedPort(comboBoxLedPort, properties["plm:LED_PORT"]);
                comboBoxLed5Port.SelectedItem = chooseSelectedPort(comboBoxLed5Port, properties["plm:LED5_PORT"]);
                comboBoxDebugPort.SelectedItem = chooseSelectedPort(comboBoxDebugPort, properties["plm:PORT_PINS"]);
                comboBoxSwitchPort.SelectedItem = chooseSelectedPort(comboBoxSwitchPort, properties["plm:SWITCH_PORT"]);
                comboBoxATTNPort.SelectedItem = chooseSelectedPort(comboBoxATTNPort, properties["plm:gMC1319xAttnPort"]);
                comboBoxRXTXPort.SelectedItem = chooseSelectedPort(comboBoxRXTXPort, properties["plm:gMC1319xRxTxPort"]);
                comboBoxResetPort.SelectedItem = chooseSelectedPort(comboBoxResetPort, properties["plm:gMC1319xResetPort"]);
                comboBoxAntennaPort.SelectedItem = chooseSelectedPort(comboBoxAntennaPort, properties["plm:gMC1319xAntSwPort"]);
                comboBoxGPIOPort1.SelectedItem = chooseSelectedPort(comboBoxGPIOPort1, properties["plm:gMC1319xGPIO1Port"]);
                comboBoxGPIOPort2.SelectedItem = chooseSelectedPort(comboBoxGPIOPort2, properties["plm:gMC1319xGPIO2Port"]);
                comboBoxSCI1RTSPort.SelectedItem = chooseSelectedPort(comboBoxSCI1RTSPort, properties["plm:gSCI1RTSPort_c"]);
                comboBoxSCI1CTSPort.SelectedItem = chooseSelectedPort(comboBoxSCI1CTSPort, properties["plm:gSCI1CTSPort_c"]);
                comboBoxSCI2RTSPort.SelectedItem = chooseSelectedPort(comboBoxSCI2RTSPort, properties["plm:gSCI2RTSPort_c"]);
                comboBoxSCI2CTSPort.SelectedItem = chooseSelectedPort(comboBoxSCI2CTSPort, properties["plm:gSCI2CTSPort_c"]);

                // Pins are stored as single-bit decimal masks, so "8" selects "Pin 3" and "0"
                // selects "N/A" where that item exists.
                comboBoxLedPin1.SelectedItem = chooseSelectedPin(comboBoxLedPin1, properties["plm:LED1_PIN"]);
                comboBoxLedPin2.SelectedItem = chooseSelectedPin(comboBoxLedPin2, properties["plm:LED2_PIN"]);
                comboBoxLedPin3.SelectedItem = chooseSelectedPin(comboBoxLedPin3, properties["plm:LED3_PIN"]);
                comboBoxLedPin4.SelectedItem = chooseSelectedPin(comboBoxLedPin4, properties["plm:LED4_PIN"]);
                comboBoxLedPin5.SelectedItem = chooseSelectedPin(comboBoxLedPin5, properties["plm:LED5_PIN"]);
                comboBoxDebugPin1.SelectedItem = chooseSelectedPin(comboBoxDebugPin1, properties["plm:PORT1_PIN"]);
                comboBoxDebugPin2.SelectedItem = chooseSelectedPin(comboBoxDebugPin2, properties["plm:PORT2_PIN"]);
                comboBoxDebugPin3.SelectedItem = chooseSelectedPin(comboBoxDebugPin3, properties["plm:PORT3_PIN"]);
                comboBoxDebugPin4.SelectedItem = chooseSelectedPin(comboBoxDebugPin4, properties["plm:PORT4_PIN"]);
                comboBoxSwitchPin1.SelectedItem = chooseSelectedPin(comboBoxSwitchPin1, properties["plm:mSWITCH1_MASK"]);
                comboBoxSwitchPin2.SelectedItem = chooseSelectedPin(comboBoxSwitchPin2, properties["plm:mSWITCH2_MASK"]);
                comboBoxSwitchPin3.SelectedItem = chooseSelectedPin(comboBoxSwitchPin3, properties["plm:mSWITCH3_MASK"]);
                comboBoxSwitchPin4.SelectedItem = chooseSelectedPin(comboBoxSwitchPin4, properties["plm:mSWITCH4_MASK"]);
                comboBoxATTNPin.SelectedItem = chooseSelectedPin(comboBoxATTNPin, properties["plm:gMC1319xAttnMask_c"]);
                comboBoxRXTXPin.SelectedItem = chooseSelectedPin(comboBoxRXTXPin, properties["plm:gMC1319xRxTxMask_c"]);
                comboBoxResetPin.SelectedItem = chooseSelectedPin(comboBoxResetPin, properties["plm:gMC1319xResetMask_c"]);
                comboBoxAntennaPin.SelectedItem = chooseSelectedPin(comboBoxAntennaPin, properties["plm:gMC1319xAntSwMask_c"]);
                comboBoxGPIOPin1.SelectedItem = chooseSelectedPin(comboBoxGPIOPin1, properties["plm:gMC1319xGPIO1Mask_c"]);
                comboBoxGPIOPin2.SelectedItem = chooseSelectedPin(comboBoxGPIOPin2, properties["plm:gMC1319xGPIO2Mask_c"]);
                comboBoxSCI1RTSPin.SelectedItem = chooseSelectedPin(comboBoxSCI1RTSPin, properties["plm:gSCI1RTSPin_c"]);
                comboBoxSCI1CTSPin.SelectedItem = chooseSelectedPin(comboBoxSCI1CTSPin, properties["plm:gSCI1CTSPin_c"]);
                comboBoxSCI2RTSPin.SelectedItem = chooseSelectedPin(comboBoxSCI2RTSPin, properties["plm:gSCI2RTSPin_c"]);
                comboBoxSCI2CTSPin.SelectedItem = chooseSelectedPin(comboBoxSCI2CTSPin, properties["plm:gSCI2CTSPin_c"]);

                // Registers may be stored as decimal or "0x" hex, and they come back as "0x" hex
                // text either way: "20" becomes "0x14".
                textBoxARegister.Text = chooseSelectedRegister(properties["plm:gPTADValue_c"]);
                textBoxAPullUp.Text = chooseSelectedRegister(properties["plm:gPTAPEValue_c"]);
                textBoxADataDirection.Text = chooseSelectedRegister(properties["plm:gPTADDValue_c"]);
                textBoxBRegister.Text = chooseSelectedRegister(properties["plm:gPTBDValue_c"]);
                textBoxBPullUp.Text = chooseSelectedRegister(properties["plm:gPTBPEValue_c"]);
                textBoxBDataDirection.Text = chooseSelectedRegister(properties["plm:gPTBDDValue_c"]);
                textBoxCRegister.Text = chooseSelectedRegister(properties["plm:gPTCDValue_c"]);
                textBoxCPullUp.Text = chooseSelectedRegister(properties["plm:gPTCPEValue_c"]);
                textBoxCDataDirection.Text = chooseSelectedRegister(properties["plm:gPTCDDValue_c"]);
                textBoxDRegister.Text = chooseSelectedRegister(properties["plm:gPTDDValue_c"]);
                textBoxDPullUp.Text = chooseSelectedRegister(properties["plm:gPTDPEValue_c"]);
                textBoxDDataDirection.Text = chooseSelectedRegister(properties["plm:gPTDDDValue_c"]);
                textBoxERegister.Text = chooseSelectedRegister(properties["plm:gPTEDValue_c"]);
                textBoxEPullUp.Text = chooseSelectedRegister(properties["plm:gPTEPEValue_c"]);
                textBoxEDataDirection.Text = chooseSelectedRegister(properties["plm:gPTEDDValue_c"]);
                textBoxFRegister.Text = chooseSelectedRegister(properties["plm:gPTFDValue_c"]);
                textBoxFPullUp.Text = chooseSelectedRegister(properties["plm:gPTFPEValue_c"]);
                textBoxFDataDirection.Text = chooseSelectedRegister(properties["plm:gPTFDDValue_c"]);
                textBoxGRegister.Text = chooseSelectedRegister(properties["plm:gPTGDValue_c"]);
                textBoxGPullUp.Text = chooseSelectedRegister(properties["plm:gPTGPEValue_c"]);
                textBoxGDataDirection.Text = chooseSelectedRegister(properties["plm:gPTGDDValue_c"]);
                textBoxEnableLowNoiseAmplifier.Text = properties["plm:EnableLNA"];
                textBoxEnablePowerAmplifier.Text = properties["plm:EnablePA"];
                textBoxDisableLowNoiseAmplifier.Text = properties["plm:DisableLNA"];
                textBoxDisablePowerAmplifier.Text = properties["plm:DisablePA"];
                // The comparison ignores case, so "True" or "TRUE" also checks the box. Any other
                // text leaves it unchecked.
                if (properties["plm:UseExternalAntennaSwitch"].ToLower().Equals("true"))
                {
                    checkBoxExternalAntenna.Checked = true;
                }
                else
                {
                    checkBoxExternalAntenna.Checked = false;
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show("Load Error "+ex.Message);
            }
        }

        /// <summary>
        /// Stores the box's hex text as a decimal string: "0x1B" or "1B" become "27", which
        /// chooseSelectedRegister turns back into "0x1B" on the next load. Text that is not hex, or
        /// that exceeds UInt32, throws to the caller's handler.
        /// </summary>
        private void saveRegister(TextBox textBox, string propertyName)
        {
            string textBoxValue = textBox.Text;

            if (textBoxValue.Trim().StartsWith("0x"))
            {
                textBoxValue = textBoxValue.Trim().Replace("0x", "");
            }
            else if (textBoxValue.Trim().StartsWith("0X"))
            {
                textBoxValue = textBoxValue.Trim().Replace("0X", "");
            }

            UInt32 reg = UInt32.Parse(textBoxValue, NumberStyles.HexNumber);
            properties[propertyName] = reg.ToString();
        }

        private void saveTextBox(TextBox textBox, string propertyName)
        {
            // Leading and trailing spaces are dropped, so " NotDefined " is saved as "NotDefined".
            properties[propertyName] = textBox.Text.Trim();
        }

        /// <summary>
        /// Converts the last character of the item into a one-bit mask: "Pin 5" gives 1 &lt;&lt; 5
        /// = 32, stored as "32". A null selection throws when Substring is called, and
        /// saveXmlValues reports that.
        /// </summary>
        private void saveSelectedPin(ComboBox comboBox, string propertyName)
        {
            string selectedPin = comboBox.SelectedItem as string;
            if (selectedPin == "N/A")
            {
                properties[propertyName] = "0";
                return;
            }

            // Only the final character is read, which works because the populated items run from
            // "Pin 0" to "Pin 7".
            string strPin = selectedPin.Substring(selectedPin.Length - 1, 1);
            int iPin = Int32.Parse(strPin);
            byte pin = 1;
            // The cast to byte keeps the shift within 0..255, which holds for pins 0 to 7.
            pin = (byte)(pin << iPin);
            properties[propertyName] = pin.ToString();
        }

        private void saveSelectedPort(ComboBox comboBox, string propertyName)
        {
            string comboPort = comboBox.SelectedItem as string;
            // "Port e" and "Port E" both give "E", so the stored name is always upper case, such
            // as "PTED".
            string strPort = comboPort.Substring(comboPort.Length - 1, 1).ToUpper();
            properties[propertyName] = "PT" + strPort + "D";
        }

        /// <summary>
        /// Does the same parse as saveRegister but returns the decimal string instead of storing
        /// it. The compute methods use it to read a box's current value as a number.
        /// </summary>
        private string getRegister(TextBox textBox)
        {
            string textBoxValue = textBox.Text;

            if (textBoxValue.Trim().StartsWith("0x"))
            {
                textBoxValue = textBoxValue.Trim().Replace("0x", "");
            }
            else if (textBoxValue.Trim().StartsWith("0X"))
            {
                textBoxValue = textBoxValue.Trim().Replace("0X", "");
            }

            return UInt32.Parse(textBoxValue, NumberStyles.HexNumber).ToString();
        }

        /// <summary>
        /// All form values are first gathered into properties and only then copied to the
        /// component. A parse failure part way through therefore shows a message, writes nothing
        /// to the component and returns false.
        /// </summary>
        private bool saveXmlValues()
        {
            // Ports are saved first, then pins, registers and amplifier texts. A throw at any
            // point skips the copy loop at the end.
            try
            {
                //For XML Save
                properties["plm:gUserTransceiverType_d"] = comboBoxTransceiver.SelectedItem as string;
                saveSelectedPort(comboBoxLedPort, "plm:LED_PORT");
                saveSelectedPort(comboBoxLed5Port, "plm:LED5_PORT");
                saveSelectedPort(comboBoxDebugPort, "plm:PORT_PINS");
                saveSelectedPort(comboBoxSwitchPort, "plm:SWITCH_PORT");

                saveSelectedPort(comboBoxATTNPort, "plm:gMC1319xAttnPort");
                saveSelectedPort(comboBoxRXTXPort, "plm:gMC1319xRxTxPort");
                saveSelectedPort(comboBoxResetPort, "plm:gMC1319xResetPort");
                saveSelectedPort(comboBoxAntennaPort, "plm:gMC1319xAntSwPort");
                saveSelectedPort(comboBoxGPIOPort1, "plm:gMC1319xGPIO1Port");
                saveSelectedPort(comboBoxGPIOPort2, "plm:gMC1319xGPIO2Port");
                saveSelectedPort(comboBoxSCI1RTSPort, "plm:gSCI1RTSPort_c");
                saveSelectedPort(comboBoxSCI1CTSPort, "plm:gSCI1CTSPort_c");
                saveSelectedPort(comboBoxSCI2RTSPort, "plm:gSCI2RTSPort_c");
                saveSelectedPort(comboBoxSCI2CTSPort, "plm:gSCI2CTSPort_c");

                saveSelectedPin(comboBoxLedPin1, "plm:LED1_PIN");
                saveSelectedPin(comboBoxLedPin2, "plm:LED2_PIN");
                saveSelectedPin(comboBoxLedPin3, "plm:LED3_PIN");
                saveSelectedPin(comboBoxLedPin4, "plm:LED4_PIN");
                saveSelectedPin(comboBoxLedPin5, "plm:LED5_PIN");
                saveSelectedPin(comboBoxDebugPin1, "plm:PORT1_PIN");
                saveSelectedPin(comboBoxDebugPin2, "plm:PORT2_PIN");
                saveSelectedPin(comboBoxDebugPin3, "plm:PORT3_PIN");
                saveSelectedPin(comboBoxDebugPin4, "plm:PORT4_PIN");
                saveSelectedPin(comboBoxSwitchPin1, "plm:mSWITCH1_MASK");
                saveSelectedPin(comboBoxSwitchPin2, "plm:mSWITCH2_MASK");
                saveSelectedPin(comboBoxSwitchPin3, "plm:mSWITCH3_MASK");
                saveSelectedPin(comboBoxSwitchPin4, "plm:mSWITCH4_MASK");
                saveSelectedPin(comboBoxATTNPin, "plm:gMC1319xAttnMask_c");
                saveSelectedPin(comboBoxRXTXPin, "plm:gMC1319xRxTxMask_c");
                saveSelectedPin(comboBoxResetPin, "plm:gMC1319xResetMask_c");
                saveSelectedPin(comboBoxAntennaPin, "plm:gMC1319xAntSwMask_c");
                saveSelectedPin(comboBoxGPIOPin1, "plm:gMC1319xGPIO1Mask_c");
                saveSelectedPin(comboBoxGPIOPin2, "plm:gMC1319xGPIO2Mask_c");
                saveSelectedPin(comboBoxSCI1RTSPin, "plm:gSCI1RTSPin_c");
                saveSelectedPin(comboBoxSCI1CTSPin, "plm:gSCI1CTSPin_c");
                saveSelectedPin(comboBoxSCI2RTSPin, "plm:gSCI2RTSPin_c");
                saveSelectedPin(comboBoxSCI2CTSPin, "plm:gSCI2CTSPin_c");

                saveRegister(textBoxARegister, "plm:gPTADValue_c");
                saveRegister(textBoxAPullUp, "plm:gPTAPEValue_c");
                saveRegister(textBoxADataDirection, "plm:gPTADDValue_c");
                saveRegister(textBoxBRegister, "plm:gPTBDValue_c");
                saveRegister(textBoxBPullUp, "plm:gPTBPEValue_c");
                saveRegister(textBoxBDataDirection, "plm:gPTBDDValue_c");
                saveRegister(textBoxCRegister, "plm:gPTCDValue_c");
                saveRegister(textBoxCPullUp, "plm:gPTCPEValue_c");
                saveRegister(textBoxCDataDirection, "plm:gPTCDDValue_c");
                saveRegister(textBoxDRegister, "plm:gPTDDValue_c");
                saveRegister(textBoxDPullUp, "plm:gPTDPEValue_c");
                saveRegister(textBoxDDataDirection, "plm:gPTDDDValue_c");
                saveRegister(textBoxERegister, "plm:gPTEDValue_c");
                saveRegister(textBoxEPullUp, "plm:gPTEPEValue_c");
                saveRegister(textBoxEDataDirection, "plm:gPTEDDValue_c");
                saveRegister(textBoxFRegister, "plm:gPTFDValue_c");
                saveRegister(textBoxFPullUp, "plm:gPTFPEValue_c");
                saveRegister(textBoxFDataDirection, "plm:gPTFDDValue_c");
                saveRegister(textBoxGRegister, "plm:gPTGDValue_c");
                saveRegister(textBoxGPullUp, "plm:gPTGPEValue_c");
                saveRegister(textBoxGDataDirection, "plm:gPTGDDValue_c");

                saveTextBox(textBoxEnableLowNoiseAmplifier, "plm:EnableLNA");
                saveTextBox(textBoxDisableLowNoiseAmplifier, "plm:DisableLNA");
                saveTextBox(textBoxEnablePowerAmplifier, "plm:EnablePA");
                saveTextBox(textBoxDisablePowerAmplifier, "plm:DisablePA");
                // The flag is written in lower case, which loadSavedXmlValues accepts without
                // regard to case.
                if (checkBoxExternalAntenna.Checked)
                {
                    properties["plm:UseExternalAntennaSwitch"] = "true";
                }
                else
                {
                    properties["plm:UseExternalAntennaSwitch"] = "false";
                }

                // Only component properties whose element name has a key in properties are
                // changed. The rest keep their current values, and keys with no matching component
                // property are not written anywhere.
                foreach (IValueProperty value in component.Properties)
                {
                    if (properties.ContainsKey(value.PropertyElement.Name))
                    {
                        string strValue = "";
                        if (properties.TryGetValue(value.PropertyElement.Name, out strValue))
                        {
                            value.Value = strValue;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message); 
                return false;
            }
            return true;
        }

        /// <summary>
        /// Returns the same mask that saveSelectedPin stores, as a decimal string. The compute
        /// methods parse it with byte.Parse, so "N/A" contributes 0 to an OR of pins.
        /// </summary>
        private string getSelectedPin(ComboBox comboBox)
        {
            string selectedPin = comboBox.SelectedItem as string;
            if (selectedPin == "N/A")
            {
                return "0";
            }
            string strPin = selectedPin.Substring(selectedPin.Length - 1, 1);
            int iPin = Int32.Parse(strPin);
            byte pin = 1;
            pin = (byte)(pin << iPin);
            return pin.ToString();
        }

        /// <summary>
        /// "Port G" gives "PTGD". This is the same mapping saveSelectedPort writes into properties.
        /// </summary>
        private string getSelectedPort(ComboBox comboBox)
        {
            string comboPort = comboBox.SelectedItem as string;
            string strPort = comboPort.Substring(comboPort.Length - 1, 1).ToUpper();
            return "PT" + strPort + "D";
        }

        /// <summary>
        /// Normalises a stored register to "0x" hex text. Hex input keeps its digits as written
        /// ("0x1b" stays "0x1b"). Decimal input is reformatted with at least two upper-case digits,
        /// so "5" becomes "0x05" and "255" becomes "0xFF". Text that is neither hex-prefixed nor a
        /// decimal integer throws.
        /// </summary>
        private string chooseSelectedRegister(string strValue)
        {
            if (strValue.Trim().StartsWith("0x"))
            {
                strValue = strValue.Trim().Replace("0x", "");
            }
            else if (strValue.Trim().StartsWith("0X"))
            {
                strValue = strValue.Trim().Replace("0X", "");
            }
            else
            {
                strValue = (Int32.Parse(strValue.Trim())).ToString("X2");
            }
            strValue = "0x" + strValue;
            return strValue;
        }

        /// <summary>
        /// Turns a stored mask into the matching combo item by finding the highest set bit. For
        /// "12" the value becomes "0C", which parses to 12. The loop shifts 12→6→3→1→0 while pin
        /// counts -1→0→1→2→3, so the result is the first item ending in "3", which is "Pin 3".
        /// </summary>
        private object chooseSelectedPin(ComboBox comboBox, string xmlValue)
        {
            if (xmlValue.Trim().StartsWith("0x"))
            {
                xmlValue = xmlValue.Trim().Replace("0x", "");
            }
            else if (xmlValue.Trim().StartsWith("0X"))
            {
                xmlValue = xmlValue.Trim().Replace("0X", "");
            }
            else
            {
                // Decimal input is first rewritten as hex so that the single HexNumber parse below
                // handles both forms.
                xmlValue = (Int32.Parse(xmlValue.Trim())).ToString("X2");
            }
            UInt32 intValue = UInt32.Parse(xmlValue, NumberStyles.HexNumber);
            // A zero mask picks "N/A" only when the combo offers it. Otherwise pin stays -1 and
            // the search looks for an item ending in "-1".
            if (intValue == 0)
            {
                if (comboBox.Items.Contains("N/A"))
                {
                    return "N/A";
                }
            }

            int pin = -1;
            while (intValue != 0)
            {
                intValue >>= 1;
                pin += 1;
            }
            string strPin = pin.ToString();
            foreach (object item in comboBox.Items)
            {
                if (item is string && (item as string).ToLower().EndsWith(strPin))
                {
                    return item;
                }
            }
            // Returning null means no item matched. Assigning null to SelectedItem then leaves the
            // combo with no selection.
            return null;

        }

        /// <summary>
        /// Reads the letter at index 2 of a value such as "PTBD" and returns the first item that
        /// ends with it, here "Port B". The match ignores case.
        /// </summary>
        private object chooseSelectedPort(ComboBox comboBox, string xmlValue)
        {
            string strValue = xmlValue.Substring(2, 1).ToLower();
            foreach (object item in comboBox.Items)
            {
                if (item is string && (item as string).ToLower().EndsWith(strValue))
                {
                    return item;
                }
            }
            return null;
        }

        /// <summary>
        /// Searches only GroupBoxes placed directly on the form and the ComboBoxes placed directly
        /// in them. A combo qualifies when its name ends in "pin" or in "pin" plus one character,
        /// such as comboBoxLedPin1. Each qualifying combo gets "Pin 0" to "Pin 7" followed by
        /// "N/A". Calling this twice would add the items twice.
        /// </summary>
        private void populatePinCombos()
        {
            foreach (Control groupBox in this.Controls)
            {
                if (groupBox is GroupBox)
                {
                    foreach (Control comboPin in groupBox.Controls)
                    {
                        if (comboPin is ComboBox)
                        {
                            // The Substring drops the last character, so names with a trailing
                            // digit such as comboBoxDebugPin4 also match.
                            if (comboPin.Name.ToLower().EndsWith("pin") || comboPin.Name.ToLower().Substring(0, comboPin.Name.Length - 1).EndsWith("pin"))
                            {
                                for (int i = 0; i < 8; i++)
                                {
                                    (comboPin as ComboBox).Items.Add("Pin " + i);
                                }
                                (comboPin as ComboBox).Items.Add("N/A");
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Uses the same two-level search and name test as populatePinCombos with "port", so
        /// comboBoxGPIOPort1 and comboBoxLedPort both qualify. Each one gets seven entries, "Port
        /// A" to "Port G", whose last letters chooseSelectedPort and saveSelectedPort depend on.
        /// </summary>
        private void populatePortCombos()
        {
            foreach (Control groupBox in this.Controls)
            {
                if (groupBox is GroupBox)
                {
                    foreach (Control comboPort in groupBox.Controls)
                    {
                        if (comboPort is ComboBox)
                        {
                            if (comboPort.Name.ToLower().EndsWith("port") || comboPort.Name.ToLower().Substring(0, comboPort.Name.Length - 1).EndsWith("port"))
                            {
                                ComboBox comboBox = (ComboBox)comboPort;
                                comboBox.Items.Add("Port A");
                                comboBox.Items.Add("Port B");
                                comboBox.Items.Add("Port C");
                                comboBox.Items.Add("Port D");
                                comboBox.Items.Add("Port E");
                                comboBox.Items.Add("Port F");
                                comboBox.Items.Add("Port G");
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Rebuilds the board list each time the transceiver changes and preselects the "Select
        /// board" placeholder. Any transceiver other than the two named ones leaves the list empty.
        /// </summary>
        private void populateBoardCombo()
        {
            comboBoxUserDefined.Items.Clear();
            if (comboBoxTransceiver.SelectedItem as string == "MC1321x")
            {
                comboBoxUserDefined.Items.Add("Select board");
                comboBoxUserDefined.Items.Add("SRB");
                comboBoxUserDefined.Items.Add("NCB");
                comboBoxUserDefined.SelectedItem = "Select board";
            }
            else if (comboBoxTransceiver.SelectedItem as string == "MC1319x")
            {
                comboBoxUserDefined.Items.Add("Select board");
                comboBoxUserDefined.Items.Add("EVB");
                comboBoxUserDefined.Items.Add("SARD");
                comboBoxUserDefined.Items.Add("AXIOM GB60");
                comboBoxUserDefined.SelectedItem = "Select board";
            }
        }

        /// <summary>
        /// For each position i where storedValue has ",0" or "0x", inserts "," or "0x" into result
        /// at the same index. For example, storedValue "0x1" with result "1" gives "0x1". The two
        /// bool parameters are not read here.
        /// </summary>
        private void Format(ref string result, string storedValue, ref bool commaFollows, ref bool prefixFollows)
        {
            for (int i = 0; i < storedValue.Length - 1; i++)
            {
                if (storedValue.Substring(i, 2) == ",0")
                {
                    result = result.Insert(i, ",");
                }
                if (storedValue.Substring(i, 2) == "0x")
                {
                    result = result.Insert(i, "0x");
                }
            }
        }

        /// <summary>
        /// When saving fails, the dialog stays open after the message box, so the value can be
        /// corrected.
        /// </summary>
        public void OK_Click(object sender, EventArgs e)
        {
            if (saveXmlValues())
            {
                this.DialogResult = DialogResult.OK;
                this.Close();
            }
        }

        /// <summary>
        /// Empty text, or any spelling of "notdefined", is rewritten as exactly "NotDefined". An
        /// amplifier box therefore never saves as blank.
        /// </summary>
        private void textBoxChangedAmplifier(object sender, EventArgs e)
        {
            TextBox amplifierTextBox = sender as TextBox;
            if (amplifierTextBox.Text.Trim().Length == 0 || amplifierTextBox.Text.Trim().ToLower().Equals("notdefined"))
            {
                amplifierTextBox.Text = "NotDefined";
            }
        }

        /// <summary>
        /// Rejects an edit by restoring oldTextBoxText. Accepted text starts with '0' and then 'x'
        /// or 'X', has at least three characters, and has a hex digit in third place. At length
        /// four the fourth character must also be a hex digit. So "0x1B" is kept, while "0x", "1x2"
        /// and "0x1G" are reverted.
        /// </summary>
        private void textBoxChanged(object sender, EventArgs e)
        {
            TextBox registerTextBox = sender as TextBox;
            string registerText = registerTextBox.Text;
            // Text under three characters is refused, so deleting back to "0x" also restores the
            // previous text.
            if (registerText.Length < 3 || registerText[0] != '0')
            {
                registerTextBox.Text = oldTextBoxText;
                return;
            }

            if (registerText[1] != 'x' && registerText[1] != 'X')
            {
                registerTextBox.Text = oldTextBoxText;
                return;
            }
            if (registerText.Length >= 3 &&
                registerText[2] != '0' &&
                registerText[2] != '1' &&
                registerText[2] != '2' &&
                registerText[2] != '3' &&
                registerText[2] != '4' &&
                registerText[2] != '5' &&
                registerText[2] != '6' &&
                registerText[2] != '7' &&
                registerText[2] != '8' &&
                registerText[2] != '9' &&
                registerText[2] != '0' &&
                registerText[2] != 'a' &&
                registerText[2] != 'b' &&
                registerText[2] != 'c' &&
                registerText[2] != 'd' &&
                registerText[2] != 'e' &&
                registerText[2] != 'f' &&
                registerText[2] != 'A' &&
                registerText[2] != 'B' &&
                registerText[2] != 'C' &&
                registerText[2] != 'D' &&
                registerText[2] != 'E' &&
                registerText[2] != 'F')
            {
                registerTextBox.Text = oldTextBoxText;
                return;
            }

            if (registerText.Length == 4)
            {
                if (registerText[3] < '0' || registerText[3] > '9')
                {
                    if (registerText[3] < 'a' || registerText[3] > 'f')
                    {
                        if (registerText[3] < 'A' || registerText[3] > 'F')
                        {
                            registerTextBox.Text = oldTextBoxText;
                            return;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Runs each time the board list's drop-down closes, even when the selection did not
        /// change.
        /// </summary>
        private void comboBoxUserDefined_DropDownClosed(object sender, EventArgs e)
        {
            loadValuesFromBoardCombo();
        }

        private void comboBoxTransceiver_SelectedIndexChanged(object sender, EventArgs e)
        {
            populateBoardCombo();
        }

        /// <summary>
        /// Finds the port group by name, ignoring case: "E" returns a box named like groupBoxPortE.
        /// Returns null if there is none, and the compute callers would then fail on the next
        /// lookup.
        /// </summary>
        private GroupBox findPortGroupBox(string port)
        {
            foreach (Control control in this.Controls)
            {
                if (control is GroupBox && control.Name.ToLower().StartsWith("groupboxport") && 
                    control.Name.Substring(control.Name.Length - 1, 1).ToLower() == port.ToLower())
                {
                    return control as GroupBox;
                }
            }
            return null;
        }

        /// <summary>
        /// Returns the first TextBox in the group whose name ends in "Register". This test is
        /// case-sensitive, unlike findPortGroupBox.
        /// </summary>
        private TextBox findPortReg(GroupBox groupBox)
        {
            foreach (Control reg in groupBox.Controls)
            {
                if (reg is TextBox && reg.Name.EndsWith("Register"))
                {
                    return reg as TextBox;
                }
            }
            return null;
        }

        /// <summary>
        /// Matches on the "PullUp" suffix with case, so the first such TextBox in the group is
        /// returned.
        /// </summary>
        private TextBox findPortPullUp(GroupBox groupBox)
        {
            foreach (Control reg in groupBox.Controls)
            {
                if (reg is TextBox && reg.Name.EndsWith("PullUp"))
                {
                    return reg as TextBox;
                }
            }
            return null;
        }

        /// <summary>
        /// The "Direction" suffix picks out the data-direction box, for example
        /// textBoxEDataDirection.
        /// </summary>
        private TextBox findPortDataDirection(GroupBox groupBox)
        {
            foreach (Control reg in groupBox.Controls)
            {
                if (reg is TextBox && reg.Name.EndsWith("Direction"))
                {
                    return reg as TextBox;
                }
            }
            return null;
        }

        /// <summary>
        /// Sets every TextBox in each port group to "0x00", then overrides two of port E's boxes.
        /// The overrides must come after the loop, or the loop would reset them.
        /// </summary>
        private void initRegisters()
        {
            foreach (Control control in this.Controls)
            {
                if (control is GroupBox && control.Name.ToLower().StartsWith("groupboxport"))
                {
                    foreach (Control register in control.Controls)
                    {
                        if (register is TextBox)
                        {
                            (register as TextBox).Text = chooseSelectedRegister("0");
                        }
                    }
                }
            }
            // These are decimal-looking strings with a hex prefix, so chooseSelectedRegister keeps
            // their digits: the boxes read "0x14" and "0x1B".
            textBoxERegister.Text = chooseSelectedRegister("0x14");
            textBoxEDataDirection.Text = chooseSelectedRegister("0x1B");
        }

        /// <summary>
        /// Each step reads the register boxes as they currently stand and writes them back. Where
        /// two functions share a port, bits set by an earlier step stay set. A step that clears
        /// bits, such as computeAttnPorts on the data register or computeSwitchPorts on direction,
        /// can undo bits set earlier on the same port, so the call order affects the result.
        /// </summary>
        private void computePorts()
        {
            computeLedPorts();
            computeLed5Ports();
            computeSwitchPorts();
            computeResetPorts();
            computeRXTXPorts();
            computeAttnPorts();
            computeAntennaPorts();
            computeGpio1Ports();
            computeGpio2Ports();
            computeSci1CtsPorts();
            computeSci1RtsPorts();
            computeSci2RtsPorts();
            computeSci2CtsPorts();
        }

        /// <summary>
        /// ORs the four LED pin masks into both the data register and the direction register of the
        /// chosen port. For example, pins 0 and 2 give 1|4 = 5, and a register of 0x10 becomes
        /// 0x15. A register above 255 makes byte.Parse throw.
        /// </summary>
        private void computeLedPorts()
        {
            byte ledReg = 0;
            byte ledDir = 0;
            byte ledPins = 0;
            GroupBox ledGroupBox = null;
            ledPins = (byte)(byte.Parse(getSelectedPin(comboBoxLedPin1)) |
                            byte.Parse(getSelectedPin(comboBoxLedPin2)) |
                            byte.Parse(getSelectedPin(comboBoxLedPin3)) |
                            byte.Parse(getSelectedPin(comboBoxLedPin4)));
            // The group is found from the last letter of the selected item: "Port D" gives "D". A
            // combo with no selection throws here.
            ledGroupBox = findPortGroupBox((comboBoxLedPort.SelectedItem as string).Substring((comboBoxLedPort.SelectedItem as string).Length - 1, 1));
            ledReg = byte.Parse(getRegister(findPortReg(ledGroupBox)));
            ledReg |= ledPins;
            // The value is handed to chooseSelectedRegister as a decimal string, which writes it
            // back as hex text, such as "0x15".
            findPortReg(ledGroupBox).Text = chooseSelectedRegister(ledReg.ToString());
            ledDir = byte.Parse(getRegister(findPortDataDirection(ledGroupBox)));
            ledDir |= ledPins;
            findPortDataDirection(ledGroupBox).Text = chooseSelectedRegister(ledDir.ToString());
        }

        /// <summary>
        /// For the switch pins this sets the pull-up bits and clears the direction bits. With pins
        /// 0 to 3 the mask is 0x0F, so a direction of 0xFF becomes 0xF0 and a pull-up of 0x00
        /// becomes 0x0F.
        /// </summary>
        private void computeSwitchPorts()
        {
            byte switchReg = 0;
            byte switchDir = 0;
            byte switchPins = 0;

            GroupBox switchGroupBox = null;
            switchPins = (byte)(byte.Parse(getSelectedPin(comboBoxSwitchPin1)) | 
                                byte.Parse(getSelectedPin(comboBoxSwitchPin2)) |
                                byte.Parse(getSelectedPin(comboBoxSwitchPin3)) |
                                byte.Parse(getSelectedPin(comboBoxSwitchPin4)));
            switchGroupBox = findPortGroupBox((comboBoxSwitchPort.SelectedItem as string).Substring((comboBoxSwitchPort.SelectedItem as string).Length - 1, 1));
            switchReg = byte.Parse(getRegister(findPortPullUp(switchGroupBox)));
            switchReg |= switchPins;
            findPortPullUp(switchGroupBox).Text = chooseSelectedRegister(switchReg.ToString());
            switchDir = byte.Parse(getRegister(findPortDataDirection(switchGroupBox)));
            // ~switchPins is an int, so the cast to byte keeps only the low eight bits for the
            // AND.
            switchDir &= (byte)~switchPins;
            findPortDataDirection(switchGroupBox).Text = chooseSelectedRegister(switchDir.ToString());
        }

        /// <summary>
        /// Does the same as computeLedPorts, but for the single fifth LED on its own port. An "N/A"
        /// pin gives 0, so both registers are rewritten unchanged.
        /// </summary>
        private void computeLed5Ports()
        {
            byte ledReg = 0;
            byte ledDir = 0;
            byte ledPins = 0;
            GroupBox ledGroupBox = null;
            ledPins = byte.Parse(getSelectedPin(comboBoxLedPin5));
            ledGroupBox = findPortGroupBox((comboBoxLed5Port.SelectedItem as string).Substring((comboBoxLed5Port.SelectedItem as string).Length - 1, 1));
            ledReg = byte.Parse(getRegister(findPortReg(ledGroupBox)));
            ledReg |= ledPins;
            findPortReg(ledGroupBox).Text = chooseSelectedRegister(ledReg.ToString());
            ledDir = byte.Parse(getRegister(findPortDataDirection(ledGroupBox)));
            ledDir |= ledPins;
            findPortDataDirection(ledGroupBox).Text = chooseSelectedRegister(ledDir.ToString());
        }

        /// <summary>
        /// Clears the chosen pin's bit in the data register and sets it in the direction register.
        /// For pin 4 (mask 16), a register of 0x1F becomes 0x0F while the direction gains 0x10.
        /// </summary>
        private void computeAttnPorts()
        {
            byte attnReg = 0;
            byte attnDir = 0;
            byte attnPins = 0;
            GroupBox attnGroupBox = null;
            attnPins = byte.Parse(getSelectedPin(comboBoxATTNPin));
            attnGroupBox = findPortGroupBox((comboBoxATTNPort.SelectedItem as string).Substring((comboBoxATTNPort.SelectedItem as string).Length - 1, 1));
            attnReg = byte.Parse(getRegister(findPortReg(attnGroupBox)));
            attnReg &= (byte)~attnPins;
            findPortReg(attnGroupBox).Text = chooseSelectedRegister(attnReg.ToString());
            attnDir = byte.Parse(getRegister(findPortDataDirection(attnGroupBox)));
            attnDir |= attnPins;
            findPortDataDirection(attnGroupBox).Text = chooseSelectedRegister(attnDir.ToString());
        }
    }
}
