/*
 * Builds a one-byte pin mask for a combo box by matching its name against known pin groups and
 * parsing the selected pin text of the matching box or boxes. It also releases the form's designer
 * components when the form is disposed.
 */
using System;
using System.Windows.Forms;

using Galmevan.BeeKit.CodeBaseAdaptation;



namespace PlatformEditor
{
    public partial class PlatformEditorForm : System.Windows.Forms.Form
    {
        /// <summary>
        /// Branches are tested in order, so the first name match wins. A name that matches no
        /// branch returns 0.
        /// </summary>
        private byte getPinMask(ComboBox comboBox)
        {
            byte mask=0;

            // The LedPin5 exclusion is needed because "comboBoxLedPin5" also contains "LedPin".
            // Any of the four other LED boxes yields the combined mask of all four; for example,
            // selections 1, 2, 4 and 8 give 15.
            if ( comboBox.Name.Contains("LedPin") && !(comboBox.Name.Contains("LedPin5")) )
            { 
                // A bitwise OR of bytes yields an int, so the cast back to byte is required.
                // byte.Parse throws on text that is not a whole number from 0 to 255.
                mask = (byte)(byte.Parse(getSelectedPin(comboBoxLedPin1)) | byte.Parse(getSelectedPin(comboBoxLedPin2)) | byte.Parse(getSelectedPin(comboBoxLedPin3)) | byte.Parse(getSelectedPin(comboBoxLedPin4)));
            }
            else if (comboBox.Name.Contains("LedPin5"))
            {
                mask = (byte.Parse(getSelectedPin(comboBoxLedPin5)));
            }
            else if (comboBox.Name.Contains("Switch"))
            {
                // As with the LED group, any switch box yields the OR of all four switch
                // selections.
                mask = (byte)(byte.Parse(getSelectedPin(comboBoxSwitchPin1)) | byte.Parse(getSelectedPin(comboBoxSwitchPin2)) | byte.Parse(getSelectedPin(comboBoxSwitchPin3)) | byte.Parse(getSelectedPin(comboBoxSwitchPin4)));
            }
            else if (comboBox.Name.Contains("ATTN")) 
            {
                mask = (byte.Parse(getSelectedPin(comboBoxATTNPin)));
            }
            else if (comboBox.Name.Contains("Reset"))
            {
                mask = (byte.Parse(getSelectedPin(comboBoxResetPin)));
            }
            else if (comboBox.Name.Contains("RXTX"))
            {
                mask =( byte.Parse(getSelectedPin(comboBoxRXTXPin)));
            }
            else if (comboBox.Name.Contains("comboBoxGPIOPin1"))
            {
                mask = (byte.Parse(getSelectedPin(comboBoxGPIOPin1)));
            }
            else if (comboBox.Name.Contains("comboBoxGPIOPin2"))
            {
                mask = (byte.Parse(getSelectedPin(comboBoxGPIOPin2)));
            }
            else if (comboBox.Name.Equals("comboBoxSCI1RTSPin"))
            {
                mask = (byte.Parse(getSelectedPin(comboBoxSCI1RTSPin)));
            }
            else if (comboBox.Name.Equals("comboBoxSCI1CTSPin"))
            {
                mask = (byte.Parse(getSelectedPin(comboBoxSCI1CTSPin))); 
            }
            else if (comboBox.Name.Equals("comboBoxSCI2RTSPin"))
            {
                mask = (byte.Parse(getSelectedPin(comboBoxSCI2RTSPin)));
            }
            else if (comboBox.Name.Equals("comboBoxSCI2CTSPin"))
            {
                mask = (byte.Parse(getSelectedPin(comboBoxSCI2CTSPin))); 
            }
            else if (comboBox.Name.Contains("Antenna"))
            {
                mask = (byte.Parse(getSelectedPin(comboBoxAntennaPin)));
            }

            return mask;
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // Managed components are released only on an explicit dispose, not when called from a
            // finalizer.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
    }
}
