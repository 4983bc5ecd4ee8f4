/*
 * Hosts a Windows Forms dialog that edits a component's platform settings: port and pin choices in
 * combo boxes, port register values in text boxes, a transceiver type, four amplifier strings and
 * an external antenna switch flag. On construction the component's property values are copied into
 * a name-keyed dictionary, the combo boxes are populated, and the selected board entry decides
 * whether a fixed board preset or the stored values are loaded. Event handlers are attached only
 * after that load. The control bound to the property that opened the dialog is then given focus.
 * loadValuesAxiom and loadValuesSRB each write every port, pin, register, amplifier and antenna
 * field inside one try block and report a failure in a message box.
 */
using System;
using System.Windows.Forms;
using Galmevan.BeeKit.CodeBaseAdaptation;
using System.Drawing.Design;
using System.ComponentModel;
using System.Windows.Forms.Design;
using Galmevan.BeeKit.CodeBaseAdaptation.Interfaces;
using System.Collections.Generic;

namespace PlatformEditor
{
	public partial class PlatformEditorForm : System.Windows.Forms.Form
	{
        /// <summary>
        /// Set only when the property passed to InitializeComponent is a ValueProperty; otherwise
        /// it stays null.
        /// </summary>
        private ValueProperty property;
        /// <summary>
        /// Component that owns the property being edited; its Properties collection is copied into
        /// the properties dictionary once, during setup.
        /// </summary>
        private ComponentBase component;
        public string dialogDirectory;
        /// <summary>
        /// Snapshot of every component property value, keyed by element name such as
        /// plm:gUserTransceiverType_d. It is filled once, so later changes to the component's
        /// properties do not appear here unless it is rebuilt.
        /// </summary>
        private System.Collections.Generic.Dictionary<String, String> properties;
        /// <summary>
        /// Assigned together with property, and only in the ValueProperty case; when the
        /// constructor runs, it is this form.
        /// </summary>
        private Control parent;
		private System.ComponentModel.IContainer components;
		private System.Windows.Forms.Panel panel1;
		private System.Windows.Forms.Button OK;
		private System.Windows.Forms.Panel panel2;
		private System.Windows.Forms.Button Cancel;
		private System.Windows.Forms.Label label59;
		/// <summary>
		/// Its selected item chooses the value source in loadValuesFromBoardCombo: EVB, NCB, SRB,
		/// SARD and AXIOM GB60 pick a preset, and anything else, including no selection, loads the
		/// stored values.
		/// </summary>
		private System.Windows.Forms.ComboBox comboBoxUserDefined;
		private System.Windows.Forms.GroupBox groupBoxLeds;
		private System.Windows.Forms.ComboBox comboBoxLedPin5;
		private System.Windows.Forms.Label label60;
		private System.Windows.Forms.ComboBox comboBoxLed5Port;
		private System.Windows.Forms.Label label61;
		private System.Windows.Forms.ComboBox comboBoxLedPin4;
		private System.Windows.Forms.Label label62;
		private System.Windows.Forms.ComboBox comboBoxLedPin3;
		private System.Windows.Forms.Label label63;
		private System.Windows.Forms.ComboBox comboBoxLedPin2;
		private System.Windows.Forms.Label label64;
		private System.Windows.Forms.ComboBox comboBoxLedPin1;
		private System.Windows.Forms.Label label65;
		private System.Windows.Forms.ComboBox comboBoxLedPort;
		private System.Windows.Forms.Label label66;
		private System.Windows.Forms.GroupBox groupBoxDebug;
		private System.Windows.Forms.ComboBox comboBoxDebugPin4;
		private System.Windows.Forms.Label label67;
		private System.Windows.Forms.ComboBox comboBoxDebugPin3;
		private System.Windows.Forms.Label label68;
		private System.Windows.Forms.ComboBox comboBoxDebugPin2;
		private System.Windows.Forms.Label label69;
		private System.Windows.Forms.ComboBox comboBoxDebugPin1;
		private System.Windows.Forms.Label label70;
		private System.Windows.Forms.ComboBox comboBoxDebugPort;
		private System.Windows.Forms.Label label71;
		private System.Windows.Forms.GroupBox groupBoxSwitch;
		private System.Windows.Forms.ComboBox comboBoxSwitchPin4;
		private System.Windows.Forms.Label label72;
		private System.Windows.Forms.ComboBox comboBoxSwitchPin3;
		private System.Windows.Forms.Label label73;
		private System.Windows.Forms.ComboBox comboBoxSwitchPin2;
		private System.Windows.Forms.Label label74;
		private System.Windows.Forms.ComboBox comboBoxSwitchPin1;
		private System.Windows.Forms.Label label75;
		private System.Windows.Forms.ComboBox comboBoxSwitchPort;
		private System.Windows.Forms.Label label76;
		private System.Windows.Forms.GroupBox groupBoxGPIO;
		private System.Windows.Forms.GroupBox groupBoxSCI;
		private System.Windows.Forms.ComboBox comboBoxSCI2CTSPin;
		private System.Windows.Forms.Label label89;
		private System.Windows.Forms.ComboBox comboBoxSCI2CTSPort;
		private System.Windows.Forms.Label label90;
		private System.Windows.Forms.ComboBox comboBoxSCI2RTSPin;
		private System.Windows.Forms.Label label91;
		private System.Windows.Forms.ComboBox comboBoxSCI2RTSPort;
		private System.Windows.Forms.Label label92;
		private System.Windows.Forms.ComboBox comboBoxSCI1CTSPin;
		private System.Windows.Forms.Label label93;
		private System.Windows.Forms.ComboBox comboBoxSCI1CTSPort;
		private System.Windows.Forms.Label label94;
		private System.Windows.Forms.ComboBox comboBoxSCI1RTSPin;
		private System.Windows.Forms.Label label95;
		private System.Windows.Forms.ComboBox comboBoxSCI1RTSPort;
		private System.Windows.Forms.Label label96;
		private System.Windows.Forms.GroupBox groupBoxPortA;
		/// <summary>
		/// For each port letter A to G there are three text boxes: Register, PullUp and
		/// DataDirection. selectPropertyBase binds them to the D, PE and DD suffixed register
		/// elements.
		/// </summary>
		private System.Windows.Forms.TextBox textBoxADataDirection;
		private System.Windows.Forms.TextBox textBoxAPullUp;
		private System.Windows.Forms.TextBox textBoxARegister;
		private System.Windows.Forms.Label label97;
		private System.Windows.Forms.Label label98;
		private System.Windows.Forms.Label label99;
		private System.Windows.Forms.GroupBox groupBoxPortB;
		private System.Windows.Forms.TextBox textBoxBDataDirection;
		private System.Windows.Forms.TextBox textBoxBPullUp;
		private System.Windows.Forms.TextBox textBoxBRegister;
		private System.Windows.Forms.Label label100;
		private System.Windows.Forms.Label label101;
		private System.Windows.Forms.Label label102;
		private System.Windows.Forms.GroupBox groupBoxPortC;
		private System.Windows.Forms.TextBox textBoxCDataDirection;
		private System.Windows.Forms.TextBox textBoxCPullUp;
		private System.Windows.Forms.TextBox textBoxCRegister;
		private System.Windows.Forms.Label label103;
		private System.Windows.Forms.Label label104;
		private System.Windows.Forms.Label label105;
		private System.Windows.Forms.GroupBox groupBoxPortD;
		private System.Windows.Forms.TextBox textBoxDDataDirection;
		private System.Windows.Forms.TextBox textBoxDPullUp;
		private System.Windows.Forms.TextBox textBoxDRegister;
		private System.Windows.Forms.Label label106;
		private System.Windows.Forms.Label label107;
		private System.Windows.Forms.Label label108;
		private System.Windows.Forms.GroupBox groupBoxPortE;
		private System.Windows.Forms.TextBox textBoxEDataDirection;
		private System.Windows.Forms.TextBox textBoxEPullUp;
		private System.Windows.Forms.TextBox textBoxERegister;
		private System.Windows.Forms.Label label109;
		private System.Windows.Forms.Label label110;
		private System.Windows.Forms.Label label111;
		private System.Windows.Forms.GroupBox groupBoxPortF;
		private System.Windows.Forms.TextBox textBoxFDataDirection;
		private System.Windows.Forms.TextBox textBoxFPullUp;
		private System.Windows.Forms.TextBox textBoxFRegister;
		private System.Windows.Forms.Label label112;
		private System.Windows.Forms.Label label113;
		private System.Windows.Forms.Label label114;
		private System.Windows.Forms.GroupBox groupBoxPortG;
		private System.Windows.Forms.TextBox textBoxGDataDirection;
		private System.Windows.Forms.TextBox textBoxGPullUp;
		private System.Windows.Forms.TextBox textBoxGRegister;
		private System.Windows.Forms.Label label115;
		private System.Windows.Forms.Label label116;
		private System.Windows.Forms.Label label117;
		private System.Windows.Forms.Button buttonLoadSettings;
		private System.Windows.Forms.Button buttonSaveSettings;

		private string lastComboBoxItem = "";
		private String oldTextBoxText = "";
		/// <summary>
		/// Gets its two items and its initial selection from populateTransCombo, based on the
		/// stored plm:gUserTransceiverType_d value.
		/// </summary>
		private System.Windows.Forms.ComboBox comboBoxTransceiver;
		private System.Windows.Forms.Label label1;
        private ComboBox comboBoxAntennaPin;
        private Label label77;
        private ComboBox comboBoxAntennaPort;
        private Label label78;
        private ComboBox comboBoxResetPin;
        private Label label79;
        private ComboBox comboBoxResetPort;
        private Label label80;
        private ComboBox comboBoxRXTXPin;
        private Label label81;
        private ComboBox comboBoxRXTXPort;
        private Label label82;
        private ComboBox comboBoxATTNPin;
        private Label label83;
        private ComboBox comboBoxATTNPort;
        private Label label84;
        private ComboBox comboBoxGPIOPin2;
        private Label label85;
        private ComboBox comboBoxGPIOPort2;
        private Label label86;
        private ComboBox comboBoxGPIOPin1;
        private Label label87;
        private ComboBox comboBoxGPIOPort1;
        private Label label88;
        private GroupBox groupBox1;
        private Label label3;
        private Label label4;
        private Label label5;
        private Label label6;
        /// <summary>
        /// These four amplifier boxes receive the literal text NotDefined from both board presets
        /// shown below.
        /// </summary>
        private TextBox textBoxDisablePowerAmplifier;
        private TextBox textBoxDisableLowNoiseAmplifier;
        private TextBox textBoxEnablePowerAmplifier;
        private TextBox textBoxEnableLowNoiseAmplifier;
        private GroupBox groupBox2;
        private Label label2;
        /// <summary>
        /// Both board presets set this to checked. selectPropertyBase binds it to
        /// plm:UseExternalAntennaSwitch.
        /// </summary>
        private CheckBox checkBoxExternalAntenna;
	public PlatformEditorForm(ComponentPropertyBase propertyBase)
		{
			//
			// Required for Windows Form Designer support
			//

			InitializeComponent();
			// Runs after the designer call above because it reads and fills the control fields
			// directly. Passing this form as parentBase means parent becomes the dialog itself
			// when the property is a ValueProperty.
			InitializeComponent(propertyBase, this);
		}

		/// <summary>
		/// Copies each property into the dictionary, calls the populate methods, loads preset or
		/// stored values, attaches handlers and focuses the matching control, in that order.
		/// Dictionary.Add throws ArgumentException if two properties share an element name, which
		/// aborts setup before any combo is populated. The populate calls must come before
		/// loadValuesFromBoardCombo, because that method branches on the board combo's selection
		/// and assigns items to the other combos. Since handlers are attached afterwards, the
		/// SelectedItem and Text assignments made during loading never reach them.
		/// </summary>
		public void InitializeComponent(ComponentPropertyBase propertyBase, Control parentBase)
		{
            component = propertyBase.Component;

            properties = new Dictionary<string, string>();

            foreach (IValueProperty valueProperty in component.Properties)
            {
                properties.Add(valueProperty.PropertyElement.Name, valueProperty.Value);
            }

            populatePortCombos();
            populatePinCombos();
            populateBoardCombo();
            populateTransCombo();
            loadValuesFromBoardCombo();
            addEventHandlers();
            selectPropertyBase(propertyBase);

           

            if (propertyBase is ValueProperty)
            {
                property = (ValueProperty)propertyBase;
                parent = parentBase;
            }
		}

        /// <summary>
        /// Offers each editable field's element name to focusProperty, so the control bound to the
        /// property that opened the dialog receives focus. Every call runs even after one matches.
        /// A property whose name is not listed, such as plm:gUserTransceiverType_d, leaves focus
        /// unchanged. A new bound control needs its own line here, or it can never be focused this
        /// way.
        /// </summary>
        private void selectPropertyBase(ComponentPropertyBase propertyBase)
        {
            // The fourteen port combo boxes come first; each element name ends in PORT or Port.
            focusProperty(comboBoxLedPort, "plm:LED_PORT", propertyBase);
            focusProperty(comboBoxLed5Port, "plm:LED5_PORT", propertyBase);
            focusProperty(comboBoxDebugPort, "plm:PORT_PINS", propertyBase);
            focusProperty(comboBoxSwitchPort, "plm:SWITCH_PORT", propertyBase);
            focusProperty(comboBoxATTNPort, "plm:gMC1319xAttnPort", propertyBase);
            focusProperty(comboBoxRXTXPort, "plm:gMC1319xRxTxPort", propertyBase);
            focusProperty(comboBoxResetPort, "plm:gMC1319xResetPort", propertyBase);
            focusProperty(comboBoxAntennaPort, "plm:gMC1319xAntSwPort", propertyBase);
            focusProperty(comboBoxGPIOPort1, "plm:gMC1319xGPIO1Port", propertyBase);
            focusProperty(comboBoxGPIOPort2, "plm:gMC1319xGPIO2Port", propertyBase);
            focusProperty(comboBoxSCI1RTSPort, "plm:gSCI1RTSPort_c", propertyBase);
            focusProperty(comboBoxSCI1CTSPort, "plm:gSCI1CTSPort_c", propertyBase);
            focusProperty(comboBoxSCI2RTSPort, "plm:gSCI2RTSPort_c", propertyBase);
            focusProperty(comboBoxSCI2CTSPort, "plm:gSCI2CTSPort_c", propertyBase);
            // The pin combo boxes follow. The switch pins are bound to the mSWITCH..._MASK names,
            // and the transceiver and GPIO pins to the ..._Mask_c names.
            focusProperty(comboBoxLedPin1, "plm:LED1_PIN", propertyBase);
            focusProperty(comboBoxLedPin2, "plm:LED2_PIN", propertyBase);
            focusProperty(comboBoxLedPin3, "plm:LED3_PIN", propertyBase);
            focusProperty(comboBoxLedPin4, "plm:LED4_PIN", propertyBase);
            focusProperty(comboBoxLedPin5, "plm:LED5_PIN", propertyBase);
            focusProperty(comboBoxDebugPin1, "plm:PORT1_PIN", propertyBase);
            focusProperty(comboBoxDebugPin2, "plm:PORT2_PIN", propertyBase);
            focusProperty(comboBoxDebugPin3, "plm:PORT3_PIN", propertyBase);
            focusProperty(comboBoxDebugPin4, "plm:PORT4_PIN", propertyBase);
            focusProperty(comboBoxSwitchPin1, "plm:mSWITCH1_MASK", propertyBase);
            focusProperty(comboBoxSwitchPin2, "plm:mSWITCH2_MASK", propertyBase);
            focusProperty(comboBoxSwitchPin3, "plm:mSWITCH3_MASK", propertyBase);
            focusProperty(comboBoxSwitchPin4, "plm:mSWITCH4_MASK", propertyBase);
            focusProperty(comboBoxATTNPin, "plm:gMC1319xAttnMask_c", propertyBase);
            focusProperty(comboBoxRXTXPin, "plm:gMC1319xRxTxMask_c", propertyBase);
            focusProperty(comboBoxResetPin, "plm:gMC1319xResetMask_c", propertyBase);
            focusProperty(comboBoxAntennaPin, "plm:gMC1319xAntSwMask_c", propertyBase);
            focusProperty(comboBoxGPIOPin1, "plm:gMC1319xGPIO1Mask_c", propertyBase);
            focusProperty(comboBoxGPIOPin2, "plm:gMC1319xGPIO2Mask_c", propertyBase);
            focusProperty(comboBoxSCI1RTSPin, "plm:gSCI1RTSPin_c", propertyBase);
            focusProperty(comboBoxSCI1CTSPin, "plm:gSCI1CTSPin_c", propertyBase);
            focusProperty(comboBoxSCI2RTSPin, "plm:gSCI2RTSPin_c", propertyBase);
            focusProperty(comboBoxSCI2CTSPin, "plm:gSCI2CTSPin_c", propertyBase);
            // For a port letter X, gPTXDValue_c binds to the Register box, gPTXPEValue_c to PullUp
            // and gPTXDDValue_c to DataDirection. For port D this gives gPTDDValue_c for the
            // register and gPTDDDValue_c for the direction, names that differ by one letter.
            focusProperty(textBoxARegister, "plm:gPTADValue_c", propertyBase);
            focusProperty(textBoxAPullUp, "plm:gPTAPEValue_c", propertyBase);
            focusProperty(textBoxADataDirection, "plm:gPTADDValue_c", propertyBase);
            focusProperty(textBoxBRegister, "plm:gPTBDValue_c", propertyBase);
            focusProperty(textBoxBPullUp, "plm:gPTBPEValue_c", propertyBase);
            focusProperty(textBoxBDataDirection, "plm:gPTBDDValue_c", propertyBase);
            focusProperty(textBoxCRegister, "plm:gPTCDValue_c", propertyBase);
            focusProperty(textBoxCPullUp, "plm:gPTCPEValue_c", propertyBase);
            focusProperty(textBoxCDataDirection, "plm:gPTCDDValue_c", propertyBase);
            focusProperty(textBoxDRegister, "plm:gPTDDValue_c", propertyBase);
            focusProperty(textBoxDPullUp, "plm:gPTDPEValue_c", propertyBase);
            focusProperty(textBoxDDataDirection, "plm:gPTDDDValue_c", propertyBase);
            focusProperty(textBoxERegister, "plm:gPTEDValue_c", propertyBase);
            focusProperty(textBoxEPullUp, "plm:gPTEPEValue_c", propertyBase);
            focusProperty(textBoxEDataDirection, "plm:gPTEDDValue_c", propertyBase);
            focusProperty(textBoxFRegister, "plm:gPTFDValue_c", propertyBase);
            focusProperty(textBoxFPullUp, "plm:gPTFPEValue_c", propertyBase);
            focusProperty(textBoxFDataDirection, "plm:gPTFDDValue_c", propertyBase);
            focusProperty(textBoxGRegister, "plm:gPTGDValue_c", propertyBase);
            focusProperty(textBoxGPullUp, "plm:gPTGPEValue_c", propertyBase);
            focusProperty(textBoxGDataDirection, "plm:gPTGDDValue_c", propertyBase);
            // The amplifier strings and the antenna check box close the list.
            focusProperty(textBoxEnableLowNoiseAmplifier, "plm:EnableLNA", propertyBase);
            focusProperty(textBoxEnablePowerAmplifier, "plm:EnablePA", propertyBase);
            focusProperty(textBoxDisableLowNoiseAmplifier, "plm:DisableLNA", propertyBase);
            focusProperty(textBoxDisablePowerAmplifier, "plm:DisablePA", propertyBase);
            focusProperty(checkBoxExternalAntenna, "plm:UseExternalAntennaSwitch", propertyBase);
        }

        /// <summary>
        /// Calls Select on control only when the property's element name equals name, using C#'s
        /// ordinal, case-sensitive string equality. Select is defined on Control, so the same
        /// helper works for combo boxes, text boxes and the check box. If two calls ever matched,
        /// the later Select would take focus.
        /// </summary>
        private void focusProperty(Control control, string name, ComponentPropertyBase propertyBase)
        {
            if (propertyBase.PropertyElement.Name == name)
            {
                control.Select();
            }
        }

        /// <summary>
        /// Adds the two transceiver names and selects the one equal to the stored
        /// plm:gUserTransceiverType_d value. The dictionary indexer throws KeyNotFoundException if
        /// the component has no such property. Any value other than these two strings leaves the
        /// combo with no selection.
        /// </summary>
        private void populateTransCombo()
        {
            // Insertion order makes MC1321x item 0 and MC1319x item 1.
            comboBoxTransceiver.Items.Add("MC1321x");
            comboBoxTransceiver.Items.Add("MC1319x");

            if (properties["plm:gUserTransceiverType_d"] == "MC1321x")
            {
                comboBoxTransceiver.SelectedItem = "MC1321x";
            }
            else if (properties["plm:gUserTransceiverType_d"] == "MC1319x")
            {
                comboBoxTransceiver.SelectedItem = "MC1319x";
            }
        }

        /// <summary>
        /// Picks the value source from the board combo's selected item, then always runs
        /// initRegisters followed by computePorts, whichever branch was taken. Board names map
        /// many-to-one onto loaders: EVB and SARD use loadValuesEVB, while NCB and SRB use
        /// loadValuesSRB.
        /// </summary>
        private void loadValuesFromBoardCombo()
        {
            // A null selection or a non-string item fails every is String test in this chain and
            // falls through to loadXmlValues.
            if (comboBoxUserDefined.SelectedItem is String && (String)comboBoxUserDefined.SelectedItem == "EVB")
            {
                loadValuesEVB();
            }
            else if (comboBoxUserDefined.SelectedItem is String && (String)comboBoxUserDefined.SelectedItem == "NCB")
            {
                // NCB uses the same preset as SRB.
                loadValuesSRB();
            }
            else if (comboBoxUserDefined.SelectedItem is String && (String)comboBoxUserDefined.SelectedItem == "SRB")
            {
                loadValuesSRB();
            }
            else if (comboBoxUserDefined.SelectedItem is String && (String)comboBoxUserDefined.SelectedItem == "SARD")
            {
                // SARD uses the same preset as EVB.
                loadValuesEVB();
            }
            else if (comboBoxUserDefined.SelectedItem is String && (String)comboBoxUserDefined.SelectedItem == "AXIOM GB60")
            {
                // The comparison is exact, so AXIOM GB60 must match including its space and case.
                loadValuesAxiom();
            }
            else
            {
                // Used when no recognised board string is selected, so the fields come from stored
                // values rather than a preset.
                loadXmlValues();
            }
            // Runs after every branch, including one whose loader caught an exception and left
            // some fields unchanged.
            initRegisters();
            computePorts();
        }

        /// <summary>
        /// Applies the preset for the AXIOM GB60 entry. Each port and pin combo receives whatever
        /// chooseSelectedPort or chooseSelectedPin returns for that combo and a preset string. All
        /// assignments share one try, so an exception stops at the failing line: fields before it
        /// keep the preset, and fields after it keep their earlier values.
        /// </summary>
        private void loadValuesAxiom()
        {
            try
            {
                // Port presets: the LED port on PTFD; LED5, debug, switch and all four SCI RTS/CTS
                // ports on PTAD; ATTN, RXTX and Reset on PTDD; Antenna and both GPIO ports on
                // PTBD.
                comboBoxLedPort.SelectedItem = chooseSelectedPort(comboBoxLedPort, "PTFD");
                comboBoxLed5Port.SelectedItem = chooseSelectedPort(comboBoxLed5Port, "PTAD");
                comboBoxDebugPort.SelectedItem = chooseSelectedPort(comboBoxDebugPort, "PTAD");
                comboBoxSwitchPort.SelectedItem = chooseSelectedPort(comboBoxSwitchPort, "PTAD");
                comboBoxATTNPort.SelectedItem = chooseSelectedPort(comboBoxATTNPort, "PTDD"); 
                comboBoxRXTXPort.SelectedItem = chooseSelectedPort(comboBoxRXTXPort, "PTDD");  
                comboBoxResetPort.SelectedItem = chooseSelectedPort(comboBoxResetPort, "PTDD");
                comboBoxAntennaPort.SelectedItem = chooseSelectedPort(comboBoxAntennaPort, "PTBD");
                comboBoxGPIOPort1.SelectedItem = chooseSelectedPort(comboBoxGPIOPort1, "PTBD");
                comboBoxGPIOPort2.SelectedItem = chooseSelectedPort(comboBoxGPIOPort2, "PTBD");
                comboBoxSCI1RTSPort.SelectedItem = chooseSelectedPort(comboBoxSCI1RTSPort, "PTAD");
                comboBoxSCI1CTSPort.SelectedItem = chooseSelectedPort(comboBoxSCI1CTSPort, "PTAD");
                comboBoxSCI2RTSPort.SelectedItem = chooseSelectedPort(comboBoxSCI2RTSPort, "PTAD");
                comboBoxSCI2CTSPort.SelectedItem = chooseSelectedPort(comboBoxSCI2CTSPort, "PTAD");

                // Pin presets are strings holding a power of two from 1 to 128, or 0. On PTAD the
                // debug pins take 1, 2, 4 and 8 (sum 15) and the switch pins take 16, 32, 64 and
                // 128 (sum 240), so together they cover 255 with no value repeated.
                comboBoxLedPin1.SelectedItem = chooseSelectedPin(comboBoxLedPin1, "1"); 
                comboBoxLedPin2.SelectedItem = chooseSelectedPin(comboBoxLedPin2, "2");
                comboBoxLedPin3.SelectedItem = chooseSelectedPin(comboBoxLedPin3, "4"); 
                comboBoxLedPin4.SelectedItem = chooseSelectedPin(comboBoxLedPin4, "8");
                comboBoxLedPin5.SelectedItem = chooseSelectedPin(comboBoxLedPin5, "0"); 
                comboBoxDebugPin1.SelectedItem = chooseSelectedPin(comboBoxDebugPin1, "1");
                comboBoxDebugPin2.SelectedItem = chooseSelectedPin(comboBoxDebugPin2, "2");
                comboBoxDebugPin3.SelectedItem = chooseSelectedPin(comboBoxDebugPin3, "4");
                comboBoxDebugPin4.SelectedItem = chooseSelectedPin(comboBoxDebugPin4, "8"); 
                comboBoxSwitchPin1.SelectedItem = chooseSelectedPin(comboBoxSwitchPin1, "16");
                comboBoxSwitchPin2.SelectedItem = chooseSelectedPin(comboBoxSwitchPin2, "32");
                comboBoxSwitchPin3.SelectedItem = chooseSelectedPin(comboBoxSwitchPin3, "64"); 
                comboBoxSwitchPin4.SelectedItem = chooseSelectedPin(comboBoxSwitchPin4, "128");  
                // ATTN, RXTX and Reset share PTDD with 32, 64 and 128. GPIO1 and GPIO2 share PTBD
                // with 16 and 32, while Antenna, also on PTBD, is 0, as are LED5 and all four SCI
                // pins.
                comboBoxATTNPin.SelectedItem = chooseSelectedPin(comboBoxATTNPin, "32"); 
                comboBoxRXTXPin.SelectedItem = chooseSelectedPin(comboBoxRXTXPin, "64");
                comboBoxResetPin.SelectedItem = chooseSelectedPin(comboBoxResetPin, "128");
                comboBoxAntennaPin.SelectedItem = chooseSelectedPin(comboBoxAntennaPin, "0"); 
                comboBoxGPIOPin1.SelectedItem = chooseSelectedPin(comboBoxGPIOPin1, "16");
                comboBoxGPIOPin2.SelectedItem = chooseSelectedPin(comboBoxGPIOPin2, "32"); 
                comboBoxSCI1RTSPin.SelectedItem = chooseSelectedPin(comboBoxSCI1RTSPin, "0");
                comboBoxSCI1CTSPin.SelectedItem = chooseSelectedPin(comboBoxSCI1CTSPin, "0"); 
                comboBoxSCI2RTSPin.SelectedItem = chooseSelectedPin(comboBoxSCI2RTSPin, "0");
                comboBoxSCI2CTSPin.SelectedItem = chooseSelectedPin(comboBoxSCI2CTSPin, "0"); 

                // Every one of the 21 register boxes for ports A to G gets
                // chooseSelectedRegister("0") in this preset.
                textBoxARegister.Text = chooseSelectedRegister("0");
                textBoxAPullUp.Text = chooseSelectedRegister("0"); 
                textBoxADataDirection.Text = chooseSelectedRegister("0"); 
                textBoxBRegister.Text = chooseSelectedRegister("0");
                textBoxBPullUp.Text = chooseSelectedRegister("0");
                textBoxBDataDirection.Text = chooseSelectedRegister("0");
                textBoxCRegister.Text = chooseSelectedRegister("0");
                textBoxCPullUp.Text = chooseSelectedRegister("0");
                textBoxCDataDirection.Text = chooseSelectedRegister("0");
                textBoxDRegister.Text = chooseSelectedRegister("0");
                textBoxDPullUp.Text = chooseSelectedRegister("0");
                textBoxDDataDirection.Text = chooseSelectedRegister("0");
                textBoxERegister.Text = chooseSelectedRegister("0");
                textBoxEPullUp.Text = chooseSelectedRegister("0");
                textBoxEDataDirection.Text = chooseSelectedRegister("0");
                textBoxFRegister.Text = chooseSelectedRegister("0");
                textBoxFPullUp.Text = chooseSelectedRegister("0");
                textBoxFDataDirection.Text = chooseSelectedRegister("0");
                textBoxGRegister.Text = chooseSelectedRegister("0");
                textBoxGPullUp.Text = chooseSelectedRegister("0");
                textBoxGDataDirection.Text = chooseSelectedRegister("0");


                // Same amplifier and antenna values as the SRB preset: the literal NotDefined in
                // all four boxes, and the external antenna switch checked.
                textBoxEnablePowerAmplifier.Text = "NotDefined";
                textBoxEnableLowNoiseAmplifier.Text = "NotDefined";
                textBoxDisablePowerAmplifier.Text = "NotDefined";
                textBoxDisableLowNoiseAmplifier.Text = "NotDefined";
                checkBoxExternalAntenna.Checked = true;
            }
            catch (Exception ex)
            {
                // The exception is shown but not rethrown, so loadValuesFromBoardCombo goes on to
                // initRegisters and computePorts with partly loaded fields.
                MessageBox.Show("Load Error " + ex.Message);
            }
        }

        /// <summary>
        /// Applies the preset shared by the NCB and SRB entries. It uses the same order, the same
        /// single try block and the same register, amplifier and antenna values as loadValuesAxiom,
        /// with different port and pin choices.
        /// </summary>
        private void loadValuesSRB()
        {
            try
            {
                // The LED port is PTDD and LED5 is PTCD; debug, switch, Antenna and all four SCI
                // ports are on PTAD; ATTN, RXTX and Reset are on PTDD; GPIO1 and GPIO2 are on
                // PTED.
                comboBoxLedPort.SelectedItem = chooseSelectedPort(comboBoxLedPort, "PTDD");
                comboBoxLed5Port.SelectedItem = chooseSelectedPort(comboBoxLed5Port, "PTCD");
                comboBoxDebugPort.SelectedItem = chooseSelectedPort(comboBoxDebugPort, "PTAD");
                comboBoxSwitchPort.SelectedItem = chooseSelectedPort(comboBoxSwitchPort, "PTAD");
                comboBoxATTNPort.SelectedItem = chooseSelectedPort(comboBoxATTNPort, "PTDD");
                comboBoxRXTXPort.SelectedItem = chooseSelectedPort(comboBoxRXTXPort, "PTDD");
                comboBoxResetPort.SelectedItem = chooseSelectedPort(comboBoxResetPort, "PTDD");
                comboBoxAntennaPort.SelectedItem = chooseSelectedPort(comboBoxAntennaPort, "PTAD");
                comboBoxGPIOPort1.SelectedItem = chooseSelectedPort(comboBoxGPIOPort1, "PTED");
                comboBoxGPIOPort2.SelectedItem = chooseSelectedPort(comboBoxGPIOPort2, "PTED");
                comboBoxSCI1RTSPort.SelectedItem = chooseSelectedPort(comboBoxSCI1RTSPort, "PTAD");
                comboBoxSCI1CTSPort.SelectedItem = chooseSelectedPort(comboBoxSCI1CTSPort, "PTAD");
                comboBoxSCI2RTSPort.SelectedItem = chooseSelectedPort(comboBoxSCI2RTSPort, "PTAD");
                comboBoxSCI2CTSPort.SelectedItem = chooseSelectedPort(comboBoxSCI2CTSPort, "PTAD");

                // The LED pins 1 to 4 take 16, 32, 64 and 128 on PTDD (sum 240), next to ATTN 1,
                // RXTX 2 and Reset 8 on the same port (sum 11). LED5 takes 16 on its own port,
                // PTCD.
                comboBoxLedPin1.SelectedItem = chooseSelectedPin(comboBoxLedPin1, "16");
                comboBoxLedPin2.SelectedItem = chooseSelectedPin(comboBoxLedPin2, "32");
                comboBoxLedPin3.SelectedItem = chooseSelectedPin(comboBoxLedPin3, "64");
                comboBoxLedPin4.SelectedItem = chooseSelectedPin(comboBoxLedPin4, "128");
                comboBoxLedPin5.SelectedItem = chooseSelectedPin(comboBoxLedPin5, "16");
                // The debug pins take 1, 2, 4 and 8 and the switch pins take 4, 8, 16 and 32, all
                // on PTAD.
                comboBoxDebugPin1.SelectedItem = chooseSelectedPin(comboBoxDebugPin1, "1");
                comboBoxDebugPin2.SelectedItem = chooseSelectedPin(comboBoxDebugPin2, "2");
                comboBoxDebugPin3.SelectedItem = chooseSelectedPin(comboBoxDebugPin3, "4");
                comboBoxDebugPin4.SelectedItem = chooseSelectedPin(comboBoxDebugPin4, "8");
                comboBoxSwitchPin1.SelectedItem = chooseSelectedPin(comboBoxSwitchPin1, "4");
                comboBoxSwitchPin2.SelectedItem = chooseSelectedPin(comboBoxSwitchPin2, "8");
                comboBoxSwitchPin3.SelectedItem = chooseSelectedPin(comboBoxSwitchPin3, "16");
                comboBoxSwitchPin4.SelectedItem = chooseSelectedPin(comboBoxSwitchPin4, "32");
                // Antenna is 0, and GPIO1 and GPIO2 on PTED take 128 and 64.
                comboBoxATTNPin.SelectedItem = chooseSelectedPin(comboBoxATTNPin, "1");
                comboBoxRXTXPin.SelectedItem = chooseSelectedPin(comboBoxRXTXPin, "2");
                comboBoxResetPin.SelectedItem = chooseSelectedPin(comboBoxResetPin, "8");
                comboBoxAntennaPin.SelectedItem = chooseSelectedPin(comboBoxAntennaPin, "0");
                comboBoxGPIOPin1.SelectedItem = chooseSelectedPin(comboBoxGPIOPin1, "128");
                comboBoxGPIOPin2.SelectedItem = chooseSelectedPin(comboBoxGPIOPin2, "64");
                // SCI1 uses RTS 2 and CTS 1; SCI2 uses RTS 64 and CTS 128; all four are on PTAD.
                comboBoxSCI1RTSPin.SelectedItem = chooseSelectedPin(comboBoxSCI1RTSPin, "2");
                comboBoxSCI1CTSPin.SelectedItem = chooseSelectedPin(comboBoxSCI1CTSPin, "1");
                comboBoxSCI2RTSPin.SelectedItem = chooseSelectedPin(comboBoxSCI2RTSPin, "64");
                comboBoxSCI2CTSPin.SelectedItem = chooseSelectedPin(comboBoxSCI2CTSPin, "128");


                // As in the Axiom preset, each register box gets chooseSelectedRegister("0").
                textBoxARegister.Text = chooseSelectedRegister("0");
                textBoxAPullUp.Text = chooseSelectedRegister("0");
                textBoxADataDirection.Text = chooseSelectedRegister("0");
                textBoxBRegister.Text = chooseSelectedRegister("0");
                textBoxBPullUp.Text = chooseSelectedRegister("0");
                textBoxBDataDirection.Text = chooseSelectedRegister("0");
                textBoxCRegister.Text = chooseSelectedRegister("0");
                textBoxCPullUp.Text = chooseSelectedRegister("0");
                textBoxCDataDirection.Text = chooseSelectedRegister("0");
                textBoxDRegister.Text = chooseSelectedRegister("0");
                textBoxDPullUp.Text = chooseSelectedRegister("0");
                textBoxDDataDirection.Text = chooseSelectedRegister("0");
                textBoxERegister.Text = chooseSelectedRegister("0");
                textBoxEPullUp.Text = chooseSelectedRegister("0");
                textBoxEDataDirection.Text = chooseSelectedRegister("0");
                textBoxFRegister.Text = chooseSelectedRegister("0");
                textBoxFPullUp.Text = chooseSelectedRegister("0");
                textBoxFDataDirection.Text = chooseSelectedRegister("0");
                textBoxGRegister.Text = chooseSelectedRegister("0");
                textBoxGPullUp.Text = chooseSelectedRegister("0");
                textBoxGDataDirection.Text = chooseSelectedRegister("0");


                // Amplifier boxes get NotDefined and the external antenna switch is checked.
                textBoxEnablePowerAmplifier.Text = "NotDefined";
                textBoxEnableLowNoiseAmplifier.Text = "NotDefined";
                textBoxDisablePowerAmplifier.Text = "NotDefined";
                textBoxDisableLowNoiseAmplifier.Text = "NotDefined";
                checkBoxExternalAntenna.Checked = true;
            }
            catch (Exception ex)
            {
                // Unlike the Axiom loader, this message box also shows the stack trace, appended
                // straight after the message with no separator.
                MessageBox.Show("Load Error " + ex.Message + ex.StackTrace);
            }
        }
	}
}
