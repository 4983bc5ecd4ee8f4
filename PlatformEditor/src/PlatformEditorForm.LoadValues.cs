/*
 * Fills the platform editor's port, pin, register and amplifier controls and wires up their change
 * tracking. loadValuesEVB puts a fixed set of defaults into every control. loadXmlValues fills the
 * same controls from the properties lookup, keyed by names with a plm: prefix. Both route ports,
 * pins and registers through chooseSelectedPort, chooseSelectedPin and chooseSelectedRegister, and
 * report any exception in a message box. addEventHandlers subscribes the focus, leave and
 * selection handlers and snapshots each combo box's current selection into its Tag, so it belongs
 * after a load. textBox_Enter records a box's text in the shared oldTextBoxText field when focus
 * arrives.
 */
using System;
using System.Windows.Forms;
using Galmevan.BeeKit.CodeBaseAdaptation;

namespace PlatformEditor
{
    public partial class PlatformEditorForm : Form
    {
        /// <summary>
        /// Sets every control to hard-coded defaults instead of reading properties. It assigns the
        /// same controls as loadXmlValues, in the same groups, so a control added to one list needs
        /// an entry in the other and, if it has change handling, in addEventHandlers too. If the
        /// handlers are already subscribed when this runs, any SelectedItem assignment that changes
        /// a combo box's index raises SelectedIndexChanged, so the port and pin handlers run during
        /// loading.
        /// </summary>
        private void loadValuesEVB()
        {
            // All assignments share one try. An exception from any chooser stops the remaining
            // lines, so controls before the failing one hold new defaults and those after keep
            // whatever they showed before; the user only sees the message box.
            try
            {
                // Each port box gets the item chooseSelectedPort returns for a name string, the
                // same kind of string loadXmlValues passes from properties, so both paths share
                // one chooser. Several boxes get the same name (four take PTAD after this line),
                // and nothing in this method checks for such repeats.
                comboBoxLedPort.SelectedItem = chooseSelectedPort(comboBoxLedPort,"PTDD");
                comboBoxLed5Port.SelectedItem = chooseSelectedPort(comboBoxLed5Port,"PTAD");
                comboBoxDebugPort.SelectedItem = chooseSelectedPort(comboBoxDebugPort,"PTAD");
                comboBoxSwitchPort.SelectedItem = chooseSelectedPort(comboBoxSwitchPort,"PTAD");
                comboBoxATTNPort.SelectedItem = chooseSelectedPort(comboBoxATTNPort,"PTCD");
                comboBoxRXTXPort.SelectedItem = chooseSelectedPort(comboBoxRXTXPort,"PTCD");
                comboBoxResetPort.SelectedItem = chooseSelectedPort(comboBoxResetPort,"PTCD");
                comboBoxAntennaPort.SelectedItem = chooseSelectedPort(comboBoxAntennaPort,"PTBD");
                comboBoxGPIOPort1.SelectedItem = chooseSelectedPort(comboBoxGPIOPort1,"PTBD");
                comboBoxGPIOPort2.SelectedItem = chooseSelectedPort(comboBoxGPIOPort2,"PTBD");
                comboBoxSCI1RTSPort.SelectedItem = chooseSelectedPort(comboBoxSCI1RTSPort,"PTAD");
                comboBoxSCI1CTSPort.SelectedItem = chooseSelectedPort(comboBoxSCI1CTSPort,"PTAD");
                comboBoxSCI2RTSPort.SelectedItem = chooseSelectedPort(comboBoxSCI2RTSPort,"PTAD");
                comboBoxSCI2CTSPort.SelectedItem = chooseSelectedPort(comboBoxSCI2CTSPort,"PTAD");

                // Pin defaults are strings too, matching what loadXmlValues reads from properties.
                // Repeats across boxes are allowed here: for example LedPin1, DebugPin1 and
                // SCI1CTSPin all get "1", and GPIOPin1, SwitchPin3, LedPin4 and ResetPin all get
                // "16".
                comboBoxLedPin1.SelectedItem = chooseSelectedPin(comboBoxLedPin1,"1");
                comboBoxLedPin2.SelectedItem = chooseSelectedPin(comboBoxLedPin2,"2");
                comboBoxLedPin3.SelectedItem = chooseSelectedPin(comboBoxLedPin3,"8");
                comboBoxLedPin4.SelectedItem = chooseSelectedPin(comboBoxLedPin4,"16");
                comboBoxLedPin5.SelectedItem = chooseSelectedPin(comboBoxLedPin5,"0");

                comboBoxDebugPin1.SelectedItem = chooseSelectedPin(comboBoxDebugPin1,"1");
                comboBoxDebugPin2.SelectedItem = chooseSelectedPin(comboBoxDebugPin2,"2");
                comboBoxDebugPin3.SelectedItem = chooseSelectedPin(comboBoxDebugPin3,"4");
                comboBoxDebugPin4.SelectedItem = chooseSelectedPin(comboBoxDebugPin4,"8");

                comboBoxSwitchPin1.SelectedItem = chooseSelectedPin(comboBoxSwitchPin1,"4");
                comboBoxSwitchPin2.SelectedItem = chooseSelectedPin(comboBoxSwitchPin2,"8");
                comboBoxSwitchPin3.SelectedItem = chooseSelectedPin(comboBoxSwitchPin3,"16");
                comboBoxSwitchPin4.SelectedItem = chooseSelectedPin(comboBoxSwitchPin4,"32");

                comboBoxATTNPin.SelectedItem = chooseSelectedPin(comboBoxATTNPin,"4");
                comboBoxRXTXPin.SelectedItem = chooseSelectedPin(comboBoxRXTXPin,"8");
                comboBoxResetPin.SelectedItem = chooseSelectedPin(comboBoxResetPin,"16");
                comboBoxAntennaPin.SelectedItem = chooseSelectedPin(comboBoxAntennaPin,"64");
                comboBoxGPIOPin1.SelectedItem = chooseSelectedPin(comboBoxGPIOPin1,"16");
                comboBoxGPIOPin2.SelectedItem = chooseSelectedPin(comboBoxGPIOPin2,"32");
                comboBoxSCI1RTSPin.SelectedItem = chooseSelectedPin(comboBoxSCI1RTSPin,"2");
                comboBoxSCI1CTSPin.SelectedItem = chooseSelectedPin(comboBoxSCI1CTSPin,"1");
                comboBoxSCI2RTSPin.SelectedItem = chooseSelectedPin(comboBoxSCI2RTSPin,"64");
                comboBoxSCI2CTSPin.SelectedItem = chooseSelectedPin(comboBoxSCI2CTSPin,"128");

                // Every register, pull-up and data-direction box for ports A through G starts from
                // the string "0" passed through chooseSelectedRegister, so the shown text is
                // whatever that method returns for it, not necessarily the literal "0".
                textBoxARegister.Text = chooseSelectedRegister("0");
                textBoxAPullUp.Text = chooseSelectedRegister("0");
                textBoxADataDirection.Text = chooseSelectedRegister("0");

                textBoxBRegister.Text = chooseSelectedRegister("0");
                textBoxBPullUp.Text = chooseSelectedRegister("0");
                textBoxBDataDirection.Text = chooseSelectedRegister("0");

                textBoxCRegister.Text = chooseSelectedRegister("0");
                textBoxCPullUp.Text = chooseSelectedRegister("0");
                textBoxCDataDirection.Text = chooseSelectedRegister("0");

                textBoxDRegister.Text =  chooseSelectedRegister("0");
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

                // Amplifier boxes are filled directly with the text NotDefined, without any
                // chooser; loadXmlValues likewise copies the amplifier properties as raw strings.
                textBoxEnablePowerAmplifier.Text = "NotDefined";
                textBoxEnableLowNoiseAmplifier.Text = "NotDefined";
                textBoxDisablePowerAmplifier.Text = "NotDefined";
                textBoxDisableLowNoiseAmplifier.Text = "NotDefined";

                // The external antenna box defaults to checked; loadXmlValues instead sets it from
                // the UseExternalAntennaSwitch property.
                checkBoxExternalAntenna.Checked = true;

            }
            catch (Exception e)
            {
                // Only the exception's message is shown and the method then returns normally, so a
                // caller cannot tell that loading stopped part way.
                MessageBox.Show("Load Error " + e.Message);
            }
        }
        /// <summary>
        /// Subscribes the change handlers and records baseline selections. Event subscriptions add
        /// to existing ones, so calling this twice makes each handler run twice per event. It reads
        /// SelectedItem and getPinMask at call time, so it should follow loadValuesEVB or
        /// loadXmlValues; the handlers subscribed here also fire if either load method runs
        /// afterwards and changes a selection.
        /// </summary>
        private void addEventHandlers()
        {
            //set the register event handlers
            textBoxARegister.Enter += new EventHandler(textBox_Enter);
            // Every register box pairs Enter, which stores its current text in oldTextBoxText,
            // with Leave, which calls textBoxChanged when focus moves away. Keeping the pair
            // together means the field holds that box's earlier text whenever its Leave handler
            // runs, since the field is only set on Enter.
            textBoxAPullUp.Enter += new EventHandler(textBox_Enter);
            textBoxADataDirection.Enter += new EventHandler(textBox_Enter);
            textBoxARegister.Leave +=new EventHandler(textBoxChanged);
            textBoxAPullUp.Leave +=new EventHandler(textBoxChanged);
            textBoxADataDirection.Leave +=new EventHandler(textBoxChanged);
            textBoxBRegister.Enter +=new EventHandler(textBox_Enter);
            textBoxBPullUp.Enter +=new EventHandler(textBox_Enter);
            textBoxBDataDirection.Enter +=new EventHandler(textBox_Enter);
            textBoxBRegister.Leave +=new EventHandler(textBoxChanged);
            textBoxBPullUp.Leave +=new EventHandler(textBoxChanged);
            textBoxBDataDirection.Leave +=new EventHandler(textBoxChanged);
            textBoxCRegister.Enter +=new EventHandler(textBox_Enter);
            textBoxCPullUp.Enter +=new EventHandler(textBox_Enter);
            textBoxCDataDirection.Enter +=new EventHandler(textBox_Enter);
            textBoxCRegister.Leave +=new EventHandler(textBoxChanged);
            textBoxCPullUp.Leave +=new EventHandler(textBoxChanged);
            textBoxCDataDirection.Leave +=new EventHandler(textBoxChanged);
            textBoxDRegister.Enter +=new EventHandler(textBox_Enter);
            textBoxDPullUp.Enter +=new EventHandler(textBox_Enter);
            textBoxDDataDirection.Enter +=new EventHandler(textBox_Enter);
            textBoxDRegister.Leave +=new EventHandler(textBoxChanged);
            textBoxDPullUp.Leave +=new EventHandler(textBoxChanged);
            textBoxDDataDirection.Leave +=new EventHandler(textBoxChanged);
            textBoxERegister.Enter +=new EventHandler(textBox_Enter);
            textBoxEPullUp.Enter +=new EventHandler(textBox_Enter);
            textBoxEDataDirection.Enter +=new EventHandler(textBox_Enter);
            textBoxERegister.Leave +=new EventHandler(textBoxChanged);
            textBoxEPullUp.Leave +=new EventHandler(textBoxChanged);
            textBoxEDataDirection.Leave +=new EventHandler(textBoxChanged);
            textBoxFRegister.Enter +=new EventHandler(textBox_Enter);
            textBoxFPullUp.Enter +=new EventHandler(textBox_Enter);
            textBoxFDataDirection.Enter +=new EventHandler(textBox_Enter);
            textBoxFRegister.Leave +=new EventHandler(textBoxChanged);
            textBoxFPullUp.Leave +=new EventHandler(textBoxChanged);
            textBoxFDataDirection.Leave +=new EventHandler(textBoxChanged);
            textBoxGRegister.Enter +=new EventHandler(textBox_Enter);
            textBoxGPullUp.Enter +=new EventHandler(textBox_Enter);
            textBoxGDataDirection.Enter +=new EventHandler(textBox_Enter);
            textBoxGRegister.Leave +=new EventHandler(textBoxChanged);
            textBoxGPullUp.Leave +=new EventHandler(textBoxChanged);
            textBoxGDataDirection.Leave +=new EventHandler(textBoxChanged);

            //Amplifiers
            textBoxEnableLowNoiseAmplifier.Enter += new EventHandler(textBox_Enter);
            // The four amplifier boxes share the Enter handler but use textBoxChangedAmplifier on
            // Leave, matching how they are loaded: as raw text rather than through
            // chooseSelectedRegister.
            textBoxEnableLowNoiseAmplifier.Leave +=new EventHandler(textBoxChangedAmplifier);
            textBoxDisableLowNoiseAmplifier.Enter +=new EventHandler(textBox_Enter);
            textBoxDisableLowNoiseAmplifier.Leave +=new EventHandler(textBoxChangedAmplifier);
            textBoxDisablePowerAmplifier.Enter +=new EventHandler(textBox_Enter);
            textBoxDisablePowerAmplifier.Leave +=new EventHandler(textBoxChangedAmplifier);
            textBoxEnablePowerAmplifier.Enter +=new EventHandler(textBox_Enter);
            textBoxEnablePowerAmplifier.Leave +=new EventHandler(textBoxChangedAmplifier);
            
            //combo boxes for ports and pins
            comboBoxLedPort.SelectedIndexChanged += new EventHandler(comboBoxPort_SelectedIndexChanged);
            // All fourteen port boxes share comboBoxPort_SelectedIndexChanged, so the sender
            // argument is the only thing identifying which box changed.
            comboBoxLed5Port.SelectedIndexChanged += new EventHandler(comboBoxPort_SelectedIndexChanged);
            comboBoxDebugPort.SelectedIndexChanged += new EventHandler(comboBoxPort_SelectedIndexChanged);
            comboBoxSwitchPort.SelectedIndexChanged += new EventHandler(comboBoxPort_SelectedIndexChanged);
            comboBoxATTNPort.SelectedIndexChanged += new EventHandler(comboBoxPort_SelectedIndexChanged);
            comboBoxRXTXPort.SelectedIndexChanged += new EventHandler(comboBoxPort_SelectedIndexChanged);
            comboBoxResetPort.SelectedIndexChanged += new EventHandler(comboBoxPort_SelectedIndexChanged);
            comboBoxAntennaPort.SelectedIndexChanged += new EventHandler(comboBoxPort_SelectedIndexChanged);
            comboBoxGPIOPort1.SelectedIndexChanged += new EventHandler(comboBoxPort_SelectedIndexChanged);
            comboBoxGPIOPort2.SelectedIndexChanged += new EventHandler(comboBoxPort_SelectedIndexChanged);
            comboBoxSCI1RTSPort.SelectedIndexChanged += new EventHandler(comboBoxPort_SelectedIndexChanged);
            comboBoxSCI1CTSPort.SelectedIndexChanged += new EventHandler(comboBoxPort_SelectedIndexChanged);
            comboBoxSCI2RTSPort.SelectedIndexChanged += new EventHandler(comboBoxPort_SelectedIndexChanged);
            comboBoxSCI2CTSPort.SelectedIndexChanged += new EventHandler(comboBoxPort_SelectedIndexChanged);

            // Each port box's Tag takes the item selected now, a stored value that stays put when
            // the selection later changes. Setting it after subscribing is harmless because
            // assigning Tag raises no SelectedIndexChanged.
            comboBoxLedPort.Tag = comboBoxLedPort.SelectedItem;
            comboBoxLed5Port.Tag = comboBoxLed5Port.SelectedItem;
            comboBoxDebugPort.Tag = comboBoxDebugPort.SelectedItem;
            comboBoxSwitchPort.Tag = comboBoxSwitchPort.SelectedItem;
            comboBoxATTNPort.Tag = comboBoxATTNPort.SelectedItem;
            comboBoxRXTXPort.Tag = comboBoxRXTXPort.SelectedItem;
            comboBoxResetPort.Tag = comboBoxResetPort.SelectedItem;
            comboBoxAntennaPort.Tag = comboBoxAntennaPort.SelectedItem;
            comboBoxGPIOPort1.Tag = comboBoxGPIOPort1.SelectedItem;
            comboBoxGPIOPort2.Tag = comboBoxGPIOPort2.SelectedItem;
            comboBoxSCI1RTSPort.Tag = comboBoxSCI1RTSPort.SelectedItem;
            comboBoxSCI1CTSPort.Tag = comboBoxSCI1CTSPort.SelectedItem;
            comboBoxSCI2RTSPort.Tag = comboBoxSCI2RTSPort.SelectedItem;
            comboBoxSCI2CTSPort.Tag = comboBoxSCI2CTSPort.SelectedItem;

            // All twenty-three pin boxes share comboBoxPin_SelectedIndexChanged, again with the
            // sender identifying the box.
            comboBoxLedPin1.SelectedIndexChanged += new EventHandler(comboBoxPin_SelectedIndexChanged);
            comboBoxLedPin2.SelectedIndexChanged += new EventHandler(comboBoxPin_SelectedIndexChanged);
            comboBoxLedPin3.SelectedIndexChanged += new EventHandler(comboBoxPin_SelectedIndexChanged);
            comboBoxLedPin4.SelectedIndexChanged += new EventHandler(comboBoxPin_SelectedIndexChanged);
            comboBoxLedPin5.SelectedIndexChanged += new EventHandler(comboBoxPin_SelectedIndexChanged);
            comboBoxDebugPin1.SelectedIndexChanged += new EventHandler(comboBoxPin_SelectedIndexChanged);
            comboBoxDebugPin2.SelectedIndexChanged += new EventHandler(comboBoxPin_SelectedIndexChanged);
            comboBoxDebugPin3.SelectedIndexChanged += new EventHandler(comboBoxPin_SelectedIndexChanged);
            comboBoxDebugPin4.SelectedIndexChanged += new EventHandler(comboBoxPin_SelectedIndexChanged);
            comboBoxSwitchPin1.SelectedIndexChanged += new EventHandler(comboBoxPin_SelectedIndexChanged);
            comboBoxSwitchPin2.SelectedIndexChanged += new EventHandler(comboBoxPin_SelectedIndexChanged);
            comboBoxSwitchPin3.SelectedIndexChanged += new EventHandler(comboBoxPin_SelectedIndexChanged);
            comboBoxSwitchPin4.SelectedIndexChanged += new EventHandler(comboBoxPin_SelectedIndexChanged);
            comboBoxATTNPin.SelectedIndexChanged += new EventHandler(comboBoxPin_SelectedIndexChanged);
            comboBoxRXTXPin.SelectedIndexChanged += new EventHandler(comboBoxPin_SelectedIndexChanged);
            comboBoxResetPin.SelectedIndexChanged += new EventHandler(comboBoxPin_SelectedIndexChanged);
            comboBoxAntennaPin.SelectedIndexChanged += new EventHandler(comboBoxPin_SelectedIndexChanged);
            comboBoxGPIOPin1.SelectedIndexChanged += new EventHandler(comboBoxPin_SelectedIndexChanged);
            comboBoxGPIOPin2.SelectedIndexChanged += new EventHandler(comboBoxPin_SelectedIndexChanged);
            comboBoxSCI1RTSPin.SelectedIndexChanged += new EventHandler(comboBoxPin_SelectedIndexChanged);
            comboBoxSCI1CTSPin.SelectedIndexChanged += new EventHandler(comboBoxPin_SelectedIndexChanged);
            comboBoxSCI2RTSPin.SelectedIndexChanged += new EventHandler(comboBoxPin_SelectedIndexChanged);
            comboBoxSCI2CTSPin.SelectedIndexChanged += new EventHandler(comboBoxPin_SelectedIndexChanged);

            // Pin boxes store getPinMask's result for their current selection in Tag, not the
            // selected item itself as the port boxes do, so a pin box's Tag holds whatever type
            // getPinMask returns.
            comboBoxLedPin1.Tag = getPinMask(comboBoxLedPin1);
            comboBoxLedPin2.Tag = getPinMask(comboBoxLedPin2);
            comboBoxLedPin3.Tag = getPinMask(comboBoxLedPin3);
            comboBoxLedPin4.Tag = getPinMask(comboBoxLedPin4);
            comboBoxLedPin5.Tag = getPinMask(comboBoxLedPin5);
            comboBoxDebugPin1.Tag = getPinMask(comboBoxDebugPin1);
            comboBoxDebugPin2.Tag = getPinMask(comboBoxDebugPin2);
            comboBoxDebugPin3.Tag = getPinMask(comboBoxDebugPin3);
            comboBoxDebugPin4.Tag = getPinMask(comboBoxDebugPin4);
            comboBoxSwitchPin1.Tag = getPinMask(comboBoxSwitchPin1);
            comboBoxSwitchPin2.Tag = getPinMask(comboBoxSwitchPin2);
            comboBoxSwitchPin3.Tag = getPinMask(comboBoxSwitchPin3);
            comboBoxSwitchPin4.Tag = getPinMask(comboBoxSwitchPin4);
            comboBoxATTNPin.Tag = getPinMask(comboBoxATTNPin);
            comboBoxRXTXPin.Tag = getPinMask(comboBoxRXTXPin);
            comboBoxResetPin.Tag = getPinMask(comboBoxResetPin);
            comboBoxAntennaPin.Tag = getPinMask(comboBoxAntennaPin);
            comboBoxGPIOPin1.Tag = getPinMask(comboBoxGPIOPin1);
            comboBoxGPIOPin2.Tag = getPinMask(comboBoxGPIOPin2);
            comboBoxSCI1RTSPin.Tag = getPinMask(comboBoxSCI1RTSPin);
            comboBoxSCI1CTSPin.Tag = getPinMask(comboBoxSCI1CTSPin);
            comboBoxSCI2RTSPin.Tag = getPinMask(comboBoxSCI2RTSPin);
            comboBoxSCI2CTSPin.Tag = getPinMask(comboBoxSCI2CTSPin);
        }

        private void checkBoxExternalAntenna_CheckedChanged(object sender, EventArgs e)
        {
            throw new Exception("The method or operation is not implemented.");
        }
        /// <summary>
        /// Runs when a register or amplifier text box gains focus. A single oldTextBoxText field
        /// serves all boxes, so it holds the text of whichever box was entered most recently. The
        /// cast uses as, so it relies on being subscribed only to TextBox controls, as
        /// addEventHandlers does.
        /// </summary>
        private void textBox_Enter(object sender, EventArgs e)
        {
            oldTextBoxText = (sender as TextBox).Text;

        }
        /// <summary>
        /// Loads the same controls as loadValuesEVB, but from properties indexed by names with a
        /// plm: prefix. Port and pin boxes go through the same choosers as the defaults, register
        /// boxes through chooseSelectedRegister, and amplifier boxes take the raw value.
        /// </summary>
        private void loadXmlValues()
        {
            // One try covers every lookup and assignment. The first exception, whether from an
            // indexer lookup, a chooser or the ToLower call below, ends loading there and leaves
            // the later controls unchanged.
            try
            {
                //Ports
                comboBoxLedPort.SelectedItem = chooseSelectedPort(comboBoxLedPort,properties["plm:LED_PORT"]);
                // Each port key feeds one box. The debug port box reads plm:PORT_PINS, while its
                // pin boxes read PORT1_PIN to PORT4_PIN.
                comboBoxLed5Port.SelectedItem = chooseSelectedPort(comboBoxLed5Port,properties["plm:LED5_PORT"]);
                comboBoxDebugPort.SelectedItem = chooseSelectedPort(comboBoxDebugPort,properties["plm:PORT_PINS"]);
                comboBoxSwitchPort.SelectedItem = chooseSelectedPort(comboBoxSwitchPort,properties["plm:SWITCH_PORT"]);
                comboBoxATTNPort.SelectedItem = chooseSelectedPort(comboBoxATTNPort,properties["plm:gMC1319xAttnPort"]);
                comboBoxRXTXPort.SelectedItem = chooseSelectedPort(comboBoxRXTXPort,properties["plm:gMC1319xRxTxPort"]);
                comboBoxResetPort.SelectedItem = chooseSelectedPort(comboBoxResetPort,properties["plm:gMC1319xResetPort"]);
                comboBoxAntennaPort.SelectedItem = chooseSelectedPort(comboBoxAntennaPort,properties["plm:gMC1319xAntSwPort"]);
                comboBoxGPIOPort1.SelectedItem = chooseSelectedPort(comboBoxGPIOPort1,properties["plm:gMC1319xGPIO1Port"]);
                comboBoxGPIOPort2.SelectedItem = chooseSelectedPort(comboBoxGPIOPort2,properties["plm:gMC1319xGPIO2Port"]);
                comboBoxSCI1RTSPort.SelectedItem = chooseSelectedPort(comboBoxSCI1RTSPort,properties["plm:gSCI1RTSPort_c"]);
                comboBoxSCI1CTSPort.SelectedItem = chooseSelectedPort(comboBoxSCI1CTSPort,properties["plm:gSCI1CTSPort_c"]);
                comboBoxSCI2RTSPort.SelectedItem = chooseSelectedPort(comboBoxSCI2RTSPort,properties["plm:gSCI2RTSPort_c"]);
                comboBoxSCI2CTSPort.SelectedItem = chooseSelectedPort(comboBoxSCI2CTSPort,properties["plm:gSCI2CTSPort_c"]);
                //Pins
                
                comboBoxLedPin1.SelectedItem = chooseSelectedPin(comboBoxLedPin1, properties["plm:LED1_PIN"]);
                // Pin values come from keys ending in _PIN, _MASK, Mask_c or Pin_c depending on
                // the group, but all of them go through chooseSelectedPin in the same way.
                comboBoxLedPin2.SelectedItem = chooseSelectedPin(comboBoxLedPin2, properties["plm:LED2_PIN"]);
                comboBoxLedPin3.SelectedItem = chooseSelectedPin(comboBoxLedPin3, properties["plm:LED3_PIN"]);
                comboBoxLedPin4.SelectedItem = chooseSelectedPin(comboBoxLedPin4, properties["plm:LED4_PIN"]);
                comboBoxLedPin5.SelectedItem = chooseSelectedPin(comboBoxLedPin5, properties["plm:LED5_PIN"]);

                comboBoxDebugPin1.SelectedItem = chooseSelectedPin(comboBoxDebugPin1,properties["plm:PORT1_PIN"]);
                comboBoxDebugPin2.SelectedItem = chooseSelectedPin(comboBoxDebugPin2,properties["plm:PORT2_PIN"]);
                comboBoxDebugPin3.SelectedItem = chooseSelectedPin(comboBoxDebugPin3,properties["plm:PORT3_PIN"]);
                comboBoxDebugPin4.SelectedItem = chooseSelectedPin(comboBoxDebugPin4,properties["plm:PORT4_PIN"]);

                comboBoxSwitchPin1.SelectedItem = chooseSelectedPin(comboBoxSwitchPin1,properties["plm:mSWITCH1_MASK"]);
                comboBoxSwitchPin2.SelectedItem = chooseSelectedPin(comboBoxSwitchPin2,properties["plm:mSWITCH2_MASK"]);
                comboBoxSwitchPin3.SelectedItem = chooseSelectedPin(comboBoxSwitchPin3,properties["plm:mSWITCH3_MASK"]);
                comboBoxSwitchPin4.SelectedItem = chooseSelectedPin(comboBoxSwitchPin4, properties["plm:mSWITCH4_MASK"]);

                comboBoxATTNPin.SelectedItem = chooseSelectedPin(comboBoxATTNPin,properties["plm:gMC1319xAttnMask_c"]);
                comboBoxRXTXPin.SelectedItem = chooseSelectedPin(comboBoxRXTXPin,properties["plm:gMC1319xRxTxMask_c"]);
                comboBoxResetPin.SelectedItem = chooseSelectedPin(comboBoxResetPin,properties["plm:gMC1319xResetMask_c"]);
                comboBoxAntennaPin.SelectedItem = chooseSelectedPin(comboBoxAntennaPin,properties["plm:gMC1319xAntSwMask_c"]);
                comboBoxGPIOPin1.SelectedItem = chooseSelectedPin(comboBoxGPIOPin1,properties["plm:gMC1319xGPIO1Mask_c"]);
                comboBoxGPIOPin2.SelectedItem = chooseSelectedPin(comboBoxGPIOPin2,properties["plm:gMC1319xGPIO2Mask_c"]);
                comboBoxSCI1RTSPin.SelectedItem = chooseSelectedPin(comboBoxSCI1RTSPin,properties["plm:gSCI1RTSPin_c"]);
                comboBoxSCI1CTSPin.SelectedItem = chooseSelectedPin(comboBoxSCI1CTSPin,properties["plm:gSCI1CTSPin_c"]);
                comboBoxSCI2RTSPin.SelectedItem = chooseSelectedPin(comboBoxSCI2RTSPin,properties["plm:gSCI2RTSPin_c"]);
                comboBoxSCI2CTSPin.SelectedItem = chooseSelectedPin(comboBoxSCI2CTSPin,properties["plm:gSCI2CTSPin_c"]);

                //Port Registers

                textBoxARegister.Text = chooseSelectedRegister(properties["plm:gPTADValue_c"]);
                // Register keys follow one pattern per port letter X: gPTXDValue_c for the
                // register box, gPTXPEValue_c for pull-up and gPTXDDValue_c for data direction.
                // For example, port B reads gPTBDValue_c, gPTBPEValue_c and gPTBDDValue_c.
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
                // Amplifier text is copied without conversion, so the property's content is shown
                // as is. Setting Text here raises no Enter event, so loading leaves oldTextBoxText
                // untouched.
                textBoxEnableLowNoiseAmplifier.Text = properties["plm:EnableLNA"];
                textBoxEnablePowerAmplifier.Text = properties["plm:EnablePA"];
                textBoxDisableLowNoiseAmplifier.Text = properties["plm:DisableLNA"];
                textBoxDisablePowerAmplifier.Text = properties["plm:DisablePA"];

                // The value is lowercased before the comparison, so True, TRUE and true all check
                // the box, while any other text, such as 1 or yes, unchecks it. A null value makes
                // ToLower throw; the catch reports it and the box keeps its previous state.
                if (properties["plm:UseExternalAntennaSwitch"].ToLower().Equals("true"))
                {
                    checkBoxExternalAntenna.Checked = true;
                }
                else
                {
                    checkBoxExternalAntenna.Checked = false;
                }

            }
            catch (Exception e)
            {
                // Reports errors the same way as loadValuesEVB: only the message is shown and the
                // method returns normally, so a partial load is not signalled to the caller.
                MessageBox.Show("Load Error " + e.Message);
            }
        }
    }
}
