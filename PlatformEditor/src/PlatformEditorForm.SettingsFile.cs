/*
 * Saves the form's platform settings to a .bkudp XML file and loads them back into the same
 * controls. The two button handlers share the dialogDirectory field so that each dialog opens
 * where the previous one left off. Saving goes through buildXML, which writes one child element
 * per control under a fixed root element. Loading goes through loadXML, which looks each value up
 * by tag name and pushes it back through updateFormElement and its variants. Both directions pick
 * a conversion from the control's name (port, pin, plain combo box or register text box), so the
 * save mapping and the load mapping must stay paired.
 */
using System;
using System.IO;
using System.Windows.Forms;
using System.Xml;
using Galmevan.BeeKit.CodeBaseAdaptation;

#region Window Form
namespace PlatformEditor
{
    public partial class PlatformEditorForm : Form
    {
        #region Windows and Control event handlers

        /// <summary>
        /// Lets the user pick one .bkudp file and fills the form from it; cancelling the dialog
        /// leaves the form unchanged.
        /// </summary>
        private void buttonLoadSettings_Click(System.Object sender, System.EventArgs e)
        {
            OpenFileDialog openFileDialog1 = new OpenFileDialog();

         
			// On first use, dialogDirectory starts from the code base directory when that
			// directory exists; after that it starts from the last folder the user picked, as long
			// as that folder still exists.
			if (dialogDirectory==null)
			{
				if (Directory.Exists(component.CodeBase.DirectoryPath))
				{
					dialogDirectory = component.CodeBase.DirectoryPath;
					openFileDialog1.InitialDirectory=dialogDirectory;
				}
				else
				{
					// With no usable code base directory, the field takes the dialog's own default
					// InitialDirectory, so it is no longer null and later clicks skip this
					// first-use branch.
					dialogDirectory = openFileDialog1.InitialDirectory;
				}
			}			             
			else if (Directory.Exists(dialogDirectory))
			{
				openFileDialog1.InitialDirectory=dialogDirectory;
			}
			else
			{
				dialogDirectory = openFileDialog1.InitialDirectory;
			}
            
            // Unlike the save dialog, this one leaves the process's current directory wherever the
            // user navigated.
            openFileDialog1.RestoreDirectory = false;
            openFileDialog1.Multiselect = false;
            openFileDialog1.Filter = "BeeKit User-Defined Platform (*.bkudp)|*.bkudp";
            openFileDialog1.DefaultExt = "bkudp";

            if (openFileDialog1.ShowDialog(this) == DialogResult.OK)
            {
                try
                {
					// The folder is stored before loadXML runs, so it is remembered even when the
					// load then throws.
					dialogDirectory = Path.GetDirectoryName(openFileDialog1.FileName);
					loadXML(openFileDialog1.FileName);
                }
                catch (Exception ex)
                {
                    // Any exception from reading or applying the file ends up here; values already
                    // applied to the form stay as they are.
                    MessageBox.Show(this, "File Load Error: " + ex.Message, "File Load Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
            }
        }

        /// <summary>
        /// Appends one element named elementName under the root, holding the control's value
        /// converted according to its name. The name test lower-cases the name and checks it both
        /// whole and without its last character, so a trailing digit is allowed: "comboBoxLedPin1"
        /// becomes "comboboxledpin", which ends in "pin". The "port" test comes first, so a name
        /// that matches both is treated as a port. Any control that matches neither test and is not
        /// a ComboBox is cast to TextBox.
        /// </summary>
        private void addParam(Control control, string elementName, XmlDocument document)
        {
            XmlNode mParam = document.CreateElement(elementName);

            if
                (control.Name.ToLower().EndsWith("port") ||
                 control.Name.ToLower().Substring(0, control.Name.Length - 1).EndsWith("port")
                )
            {
                // Port combo boxes are converted through getSelectedPort, and loading reverses
                // this through chooseSelectedPort.
                mParam.InnerText = getSelectedPort((ComboBox)control);
            }
            else if
                 (control.Name.ToLower().EndsWith("pin") ||
                 control.Name.ToLower().Substring(0, control.Name.Length - 1).EndsWith("pin")
                 )
            {
                // Pin combo boxes are converted through getSelectedPin, and loading reverses this
                // through chooseSelectedPin.
                mParam.InnerText = getSelectedPin((ComboBox)control);
            }
            else if (control is ComboBox)
            {
                // A plain combo box such as the transceiver list is saved as its selected item
                // text, with no conversion.
                mParam.InnerText = ((ComboBox)control).SelectedItem as string;
            }
            else
            {
                // Register text boxes (data, pull-up and data-direction values) are converted
                // through getRegister, and loading reverses this through chooseSelectedRegister.
                mParam.InnerText = getRegister((TextBox)control);
            }

            XmlNode root = document.DocumentElement;
            root.AppendChild(mParam);
        }

        /// <summary>
        /// Stores the amplifier text with surrounding whitespace trimmed and does no other
        /// conversion.
        /// </summary>
        private void addParamAmplifier(TextBox textBox, string elementName, XmlDocument document)
        {
            XmlNode mParam = document.CreateElement(elementName);
            mParam.InnerText = textBox.Text.Trim();

            XmlNode root = document.DocumentElement;
            root.AppendChild(mParam);
        }

        /// <summary>
        /// Asks for a target .bkudp file, suggesting platform.bkudp, and writes the current form
        /// settings to it.
        /// </summary>
        private void buttonSaveSettings_Click(System.Object sender, System.EventArgs e)
        {
            SaveFileDialog saveFileDialog1 = new System.Windows.Forms.SaveFileDialog();

			// Uses the same dialogDirectory rules as buttonLoadSettings_Click, so the load and
			// save dialogs share one remembered folder.
			if (dialogDirectory==null)
			{
				if (Directory.Exists(component.CodeBase.DirectoryPath))
				{
					dialogDirectory = component.CodeBase.DirectoryPath;
					saveFileDialog1.InitialDirectory=dialogDirectory;
				}
				else
				{
					dialogDirectory = saveFileDialog1.InitialDirectory;
				}
			}			             
			else if (Directory.Exists(dialogDirectory))
			{
				saveFileDialog1.InitialDirectory=dialogDirectory;
			}
			else
			{
				dialogDirectory = saveFileDialog1.InitialDirectory;
			}


            saveFileDialog1.FileName = "platform.bkudp";
            saveFileDialog1.DefaultExt = "bkudp";
            // Restores the process's current directory after the dialog closes, unlike the load
            // dialog.
            saveFileDialog1.RestoreDirectory = true;
            saveFileDialog1.Filter = "BeeKit User-Defined Platform (*.bkudp)|*.bkudp";

            if (saveFileDialog1.ShowDialog(this) == DialogResult.OK)
            {
                try
                {
					// The chosen folder is remembered before buildXML runs, so it persists even if
					// writing fails.
					dialogDirectory = Path.GetDirectoryName(saveFileDialog1.FileName);

                    buildXML(saveFileDialog1.FileName);
                }
                catch (Exception ex)
                {
                    // A failure while the document is being built or written is reported here, and
                    // nothing propagates to the caller.
                    MessageBox.Show(this, "File Save Error: " + ex.Message, "File Save Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
            }
        }

        /// <summary>
        /// Builds the whole settings document in memory and only then replaces the target file.
        /// Each element name written here must match the tag that loadXML reads for the same
        /// control.
        /// </summary>
        private void buildXML(string fileName)
        {
            // Starts from an empty root element; each add call below appends one child to it, in
            // call order.
            string baseXmlString = "<?xml version=\"1.0\"?>\r\n<BeeKitUserDefinedPlatformSettings>\r\n</BeeKitUserDefinedPlatformSettings>";
            XmlDocument xmlDoc = new XmlDocument();

            xmlDoc.LoadXml(baseXmlString);

            // The transceiver combo box matches neither the port test nor the pin test, so it is
            // saved as plain selected text.
            addParam(comboBoxTransceiver, "plm:gUserTransceiverType_d", xmlDoc);

            addParam(comboBoxLedPort, "plm:LED_PORT", xmlDoc);
            addParam(comboBoxLed5Port, "plm:LED5_PORT", xmlDoc);
            addParam(comboBoxDebugPort, "plm:PORT_PINS", xmlDoc);
            addParam(comboBoxSwitchPort, "plm:SWITCH_PORT", xmlDoc);
            addParam(comboBoxATTNPort, "plm:gMC1319xAttnPort", xmlDoc);
            addParam(comboBoxRXTXPort, "plm:gMC1319xRxTxPort", xmlDoc);
            addParam(comboBoxResetPort, "plm:gMC1319xResetPort", xmlDoc);
            addParam(comboBoxAntennaPort, "plm:gMC1319xAntSwPort", xmlDoc);
            addParam(comboBoxGPIOPort1, "plm:gMC1319xGPIO1Port", xmlDoc);
            addParam(comboBoxGPIOPort2, "plm:gMC1319xGPIO2Port", xmlDoc);
            addParam(comboBoxSCI1RTSPort, "plm:gSCI1RTSPort_c", xmlDoc);
            addParam(comboBoxSCI1CTSPort, "plm:gSCI1CTSPort_c", xmlDoc);
            addParam(comboBoxSCI2RTSPort, "plm:gSCI2RTSPort_c", xmlDoc);
            addParam(comboBoxSCI2CTSPort, "plm:gSCI2CTSPort_c", xmlDoc);
            addParam(comboBoxLedPin1, "plm:LED1_PIN", xmlDoc);
            addParam(comboBoxLedPin2, "plm:LED2_PIN", xmlDoc);
            addParam(comboBoxLedPin3, "plm:LED3_PIN", xmlDoc);
            addParam(comboBoxLedPin4, "plm:LED4_PIN", xmlDoc);
            addParam(comboBoxLedPin5, "plm:LED5_PIN", xmlDoc);
            addParam(comboBoxDebugPin1, "plm:PORT1_PIN", xmlDoc);
            addParam(comboBoxDebugPin2, "plm:PORT2_PIN", xmlDoc);
            addParam(comboBoxDebugPin3, "plm:PORT3_PIN", xmlDoc);
            addParam(comboBoxDebugPin4, "plm:PORT4_PIN", xmlDoc);
            addParam(comboBoxSwitchPin1, "plm:mSWITCH1_MASK", xmlDoc);
            addParam(comboBoxSwitchPin2, "plm:mSWITCH2_MASK", xmlDoc);
            addParam(comboBoxSwitchPin3, "plm:mSWITCH3_MASK", xmlDoc);
            addParam(comboBoxSwitchPin4, "plm:mSWITCH4_MASK", xmlDoc);
            addParam(comboBoxATTNPin, "plm:gMC1319xAttnMask_c", xmlDoc);
            addParam(comboBoxRXTXPin, "plm:gMC1319xRxTxMask_c", xmlDoc);
            addParam(comboBoxResetPin, "plm:gMC1319xResetMask_c", xmlDoc);
            addParam(comboBoxAntennaPin, "plm:gMC1319xAntSwMask_c", xmlDoc);
            addParam(comboBoxGPIOPin1, "plm:gMC1319xGPIO1Mask_c", xmlDoc);
            addParam(comboBoxGPIOPin2, "plm:gMC1319xGPIO2Mask_c", xmlDoc);
            addParam(comboBoxSCI1RTSPin, "plm:gSCI1RTSPin_c", xmlDoc);
            addParam(comboBoxSCI1CTSPin, "plm:gSCI1CTSPin_c", xmlDoc);
            addParam(comboBoxSCI2RTSPin, "plm:gSCI2RTSPin_c", xmlDoc);
            addParam(comboBoxSCI2CTSPin, "plm:gSCI2CTSPin_c", xmlDoc);
            addParam(textBoxARegister, "plm:gPTADValue_c", xmlDoc);
            addParam(textBoxAPullUp, "plm:gPTAPEValue_c", xmlDoc);
            addParam(textBoxADataDirection, "plm:gPTADDValue_c", xmlDoc);
            addParam(textBoxBRegister, "plm:gPTBDValue_c", xmlDoc);
            addParam(textBoxBPullUp, "plm:gPTBPEValue_c", xmlDoc);
            addParam(textBoxBDataDirection, "plm:gPTBDDValue_c", xmlDoc);
            addParam(textBoxCRegister, "plm:gPTCDValue_c", xmlDoc);
            addParam(textBoxCPullUp, "plm:gPTCPEValue_c", xmlDoc);
            addParam(textBoxCDataDirection, "plm:gPTCDDValue_c", xmlDoc);
            addParam(textBoxDRegister, "plm:gPTDDValue_c", xmlDoc);
            addParam(textBoxDPullUp, "plm:gPTDPEValue_c", xmlDoc);
            addParam(textBoxDDataDirection, "plm:gPTDDDValue_c", xmlDoc);
            addParam(textBoxERegister, "plm:gPTEDValue_c", xmlDoc);
            addParam(textBoxEPullUp, "plm:gPTEPEValue_c", xmlDoc);
            addParam(textBoxEDataDirection, "plm:gPTEDDValue_c", xmlDoc);
            addParam(textBoxFRegister, "plm:gPTFDValue_c", xmlDoc);
            addParam(textBoxFPullUp, "plm:gPTFPEValue_c", xmlDoc);
            addParam(textBoxFDataDirection, "plm:gPTFDDValue_c", xmlDoc);
            addParam(textBoxGRegister, "plm:gPTGDValue_c", xmlDoc);
            addParam(textBoxGPullUp, "plm:gPTGPEValue_c", xmlDoc);
            addParam(textBoxGDataDirection, "plm:gPTGDDValue_c", xmlDoc);
            // Amplifier boxes bypass addParam because they hold free text and need no register
            // conversion.
            addParamAmplifier(textBoxEnableLowNoiseAmplifier, "plm:EnableLNA", xmlDoc);
            addParamAmplifier(textBoxDisableLowNoiseAmplifier, "plm:DisableLNA", xmlDoc);
            addParamAmplifier(textBoxEnablePowerAmplifier, "plm:EnablePA", xmlDoc);
            addParamAmplifier(textBoxDisablePowerAmplifier, "plm:DisablePA", xmlDoc);
            // The check box is written last as a literal "true" or "false" string.
            addParamAntennaSwitch(checkBoxExternalAntenna, "plm:UseExternalAntennaSwitch", xmlDoc);

            // The existing file is deleted only once the whole document is built, so a value that
            // fails to convert leaves the old file as it was.
            if (File.Exists(fileName))
            {
                File.Delete(fileName);
            }
            xmlDoc.Save(fileName);
        }

        /// <summary>
        /// Writes the lowercase strings "true" and "false", the exact values that
        /// updateFormElementAntennaSwitch recognises when loading.
        /// </summary>
        private void addParamAntennaSwitch(CheckBox checkBoxExternalAntenna, string elementName, XmlDocument document)
        {

            XmlNode mParam = document.CreateElement(elementName);

            if (checkBoxExternalAntenna.Checked)
            {
                mParam.InnerText = "true";
            }
            else
            {
                mParam.InnerText = "false";
            }

            XmlNode root = document.DocumentElement;
            root.AppendChild(mParam);
        }

        /// <summary>
        /// Reads the file and pushes each saved value into its control. If the file cannot be
        /// parsed, Load throws before any control changes; if a later step throws, the controls
        /// already updated keep their new values.
        /// </summary>
        private void loadXML(string fileName)
        {
            XmlDocument doc = new XmlDocument();
            // With no resolver, external resources referenced by the file, such as a DTD, are not
            // fetched during Load.
            doc.XmlResolver = null;

            doc.Load(fileName);

            updateFormElement(comboBoxTransceiver, "gUserTransceiverType_d", doc);
            // Resets the board selector after the transceiver is set.
            comboBoxUserDefined.SelectedItem = "Select board";

            updateFormElement(comboBoxLedPort, "LED_PORT", doc);
            updateFormElement(comboBoxLed5Port, "LED5_PORT", doc);
            updateFormElement(comboBoxDebugPort, "PORT_PINS", doc);
            updateFormElement(comboBoxSwitchPort, "SWITCH_PORT", doc);
            updateFormElement(comboBoxATTNPort, "gMC1319xAttnPort", doc);
            updateFormElement(comboBoxRXTXPort, "gMC1319xRxTxPort", doc);
            updateFormElement(comboBoxResetPort, "gMC1319xResetPort", doc);
            updateFormElement(comboBoxAntennaPort, "gMC1319xAntSwPort", doc);
            updateFormElement(comboBoxGPIOPort1, "gMC1319xGPIO1Port", doc);
            updateFormElement(comboBoxGPIOPort2, "gMC1319xGPIO2Port", doc);
            updateFormElement(comboBoxSCI1RTSPort, "gSCI1RTSPort_c", doc);
            updateFormElement(comboBoxSCI1CTSPort, "gSCI1CTSPort_c", doc);
            updateFormElement(comboBoxSCI2RTSPort, "gSCI2RTSPort_c", doc);
            updateFormElement(comboBoxSCI2CTSPort, "gSCI2CTSPort_c", doc);
            updateFormElement(comboBoxLedPin1, "LED1_PIN", doc);
            updateFormElement(comboBoxLedPin2, "LED2_PIN", doc);
            updateFormElement(comboBoxLedPin3, "LED3_PIN", doc);
            updateFormElement(comboBoxLedPin4, "LED4_PIN", doc);
            updateFormElement(comboBoxLedPin5, "LED5_PIN", doc);
            updateFormElement(comboBoxDebugPin1, "PORT1_PIN", doc);
            updateFormElement(comboBoxDebugPin2, "PORT2_PIN", doc);
            updateFormElement(comboBoxDebugPin3, "PORT3_PIN", doc);
            updateFormElement(comboBoxDebugPin4, "PORT4_PIN", doc);
            updateFormElement(comboBoxSwitchPin1, "mSWITCH1_MASK", doc);
            updateFormElement(comboBoxSwitchPin2, "mSWITCH2_MASK", doc);
            updateFormElement(comboBoxSwitchPin3, "mSWITCH3_MASK", doc);
            updateFormElement(comboBoxSwitchPin4, "mSWITCH4_MASK", doc);
            updateFormElement(comboBoxATTNPin, "gMC1319xAttnMask_c", doc);
            updateFormElement(comboBoxRXTXPin, "gMC1319xRxTxMask_c", doc);
            updateFormElement(comboBoxResetPin, "gMC1319xResetMask_c", doc);
            updateFormElement(comboBoxAntennaPin, "gMC1319xAntSwMask_c", doc);
            updateFormElement(comboBoxGPIOPin1, "gMC1319xGPIO1Mask_c", doc);
            updateFormElement(comboBoxGPIOPin2, "gMC1319xGPIO2Mask_c", doc);
            updateFormElement(comboBoxSCI1RTSPin, "gSCI1RTSPin_c", doc);
            updateFormElement(comboBoxSCI1CTSPin, "gSCI1CTSPin_c", doc);
            updateFormElement(comboBoxSCI2RTSPin, "gSCI2RTSPin_c", doc);
            updateFormElement(comboBoxSCI2CTSPin, "gSCI2CTSPin_c", doc);
            updateFormElement(textBoxARegister, "gPTADValue_c", doc);
            updateFormElement(textBoxAPullUp, "gPTAPEValue_c", doc);
            updateFormElement(textBoxADataDirection, "gPTADDValue_c", doc);
            updateFormElement(textBoxBRegister, "gPTBDValue_c", doc);
            updateFormElement(textBoxBPullUp, "gPTBPEValue_c", doc);
            updateFormElement(textBoxBDataDirection, "gPTBDDValue_c", doc);
            updateFormElement(textBoxCRegister, "gPTCDValue_c", doc);
            updateFormElement(textBoxCPullUp, "gPTCPEValue_c", doc);
            updateFormElement(textBoxCDataDirection, "gPTCDDValue_c", doc);
            updateFormElement(textBoxDRegister, "gPTDDValue_c", doc);
            updateFormElement(textBoxDPullUp, "gPTDPEValue_c", doc);
            updateFormElement(textBoxDDataDirection, "gPTDDDValue_c", doc);
            updateFormElement(textBoxERegister, "gPTEDValue_c", doc);
            updateFormElement(textBoxEPullUp, "gPTEPEValue_c", doc);
            updateFormElement(textBoxEDataDirection, "gPTEDDValue_c", doc);
            updateFormElement(textBoxFRegister, "gPTFDValue_c", doc);
            updateFormElement(textBoxFPullUp, "gPTFPEValue_c", doc);
            updateFormElement(textBoxFDataDirection, "gPTFDDValue_c", doc);
            updateFormElement(textBoxGRegister, "gPTGDValue_c", doc);
            updateFormElement(textBoxGPullUp, "gPTGPEValue_c", doc);
            updateFormElement(textBoxGDataDirection, "gPTGDDValue_c", doc);
            // This order differs from buildXML, which does no harm because every value is found by
            // tag name and not by position.
            updateFormElementAmplifier(textBoxEnableLowNoiseAmplifier, "EnableLNA", doc);
            updateFormElementAmplifier(textBoxEnablePowerAmplifier, "EnablePA", doc);
            updateFormElementAmplifier(textBoxDisableLowNoiseAmplifier, "DisableLNA", doc);
            updateFormElementAmplifier(textBoxDisablePowerAmplifier, "DisablePA", doc);
            updateFormElementAntennaSwitch(checkBoxExternalAntenna, "UseExternalAntennaSwitch", doc);
        }

        /// <summary>
        /// Only the exact strings "true" and "false" change the check box; a missing tag or any
        /// other text leaves it as it was.
        /// </summary>
        private void updateFormElementAntennaSwitch(CheckBox checkBoxExternalAntenna, string tagName, XmlDocument document)
        {
            string savedXMLValue = getSavedXMLValue(tagName, document);
            if (savedXMLValue == "true")
            {
                checkBoxExternalAntenna.Checked = true;
            }
            else if (savedXMLValue == "false")
            {
                checkBoxExternalAntenna.Checked = false;
            }
        }

        /// <summary>
        /// Applies the same name-based dispatch as addParam, in reverse. In every branch, an empty
        /// result from getSavedXMLValue (a missing tag or an element with no text) leaves the
        /// control untouched, so an older file without some tags keeps the current form values for
        /// them.
        /// </summary>
        private void updateFormElement(Control control, string tagName, XmlDocument document)
        {
            if
            (control.Name.ToLower().EndsWith("port") ||
             control.Name.ToLower().Substring(0, control.Name.Length - 1).EndsWith("port")
            )
            {
                string savedXMLValue = getSavedXMLValue(tagName, document);

                // The saved text is mapped back to a list item through chooseSelectedPort before
                // it is selected.
                if (savedXMLValue != "")
                {
                    ((ComboBox)control).SelectedItem = chooseSelectedPort((ComboBox)control, savedXMLValue);
                }
            }
            else if
             (control.Name.ToLower().EndsWith("pin") ||
             control.Name.ToLower().Substring(0, control.Name.Length - 1).EndsWith("pin")
             )
            {
                string savedXMLValue = getSavedXMLValue(tagName, document);

                if (savedXMLValue != "")
                {
                    ((ComboBox)control).SelectedItem = chooseSelectedPin((ComboBox)control, savedXMLValue);
                }
            }
            else if (control is ComboBox)
            {
                string savedXMLValue = getSavedXMLValue(tagName, document);

                // The saved text is assigned directly as the selected item, the inverse of the
                // plain combo box case in addParam.
                if (savedXMLValue != "")
                {
                    ((ComboBox)control).SelectedItem = savedXMLValue;
                }
            }
            else
            {
                // Text boxes that reach this branch get their text from chooseSelectedRegister,
                // the inverse of getRegister.
                string savedXMLValue = getSavedXMLValue(tagName, document);

                if (savedXMLValue != "")
                {
                    ((TextBox)control).Text = chooseSelectedRegister(savedXMLValue);
                }
            }
        }

        /// <summary>
        /// Unlike updateFormElement, this always assigns, so a missing tag clears the text box.
        /// </summary>
        private void updateFormElementAmplifier(TextBox textBox, string tagName, XmlDocument document)
        {
            string savedXMLValue = getSavedXMLValue(tagName, document);

            textBox.Text = savedXMLValue;
        }

        /// <summary>
        /// Returns the inner text of the first element with the given tag, or an empty string when
        /// there is none; callers treat an empty result as no saved value.
        /// </summary>
        private string getSavedXMLValue(string tagName, XmlDocument document)
        {
            // Matches on the qualified name. The "plm:X" elements that buildXML makes have no
            // namespace, so they are saved without the prefix and found by the unprefixed name.
            XmlNodeList nodeList = document.GetElementsByTagName(tagName);

            // If the tag appears more than once, only the first occurrence in document order is
            // used.
            if (nodeList.Count >= 1)
            {
                XmlNode item = nodeList.Item(0);
                return item.InnerText;
            }
            return "";
        }

        #endregion
    }
    #endregion
}
