/*
 * Tests the simple descriptor editor on endpoint.xml: field edits, adding and removing clusters,
 * refused input, and Cancel. Execute puts a step that captures the shown dialog in front of each
 * test's steps, and those steps fill boxes, click buttons and close message boxes. After Execute
 * returns, the test queries the component's XML by namespace to see what the dialog wrote.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using System.Xml;
using Galmevan.BeeKit.CodeBaseAdaptation;
using Galmevan.BeeKit.Editors.SimpleDescriptorEditors;
using Xunit;

namespace EditorTests
{
    public class SimpleDescriptorEditorTests
    {
        private const string MsgFormError = "Form has errors, correct the errors to continue";
        /// <summary>
        /// xUnit makes a new instance for each test, so every test starts from a fresh load of
        /// endpoint.xml.
        /// </summary>
        private readonly ComponentBase component = Ui.Load("endpoint.xml");
        /// <summary>
        /// The first step of Execute sets this once the dialog is visible, and the later steps read
        /// it.
        /// </summary>
        private SimpleDescriptor_2_0_EditorForm form;

        /// <summary>Runs the editor's Execute; the steps drive its dialog once it is shown.</summary>
        private bool Execute(params Func<bool>[] steps)
        {
            Ui.Messages.Clear();
            // The step placed first returns false, and is retried, until the dialog is visible, so
            // no test step runs before the form field is set.
            Ui.Answer(new Func<bool>[] { () => (form = Ui.Shown<SimpleDescriptor_2_0_EditorForm>()) != null }.Concat(steps).ToArray());
            return new SimpleDescriptor_2_0_Editor().Execute(component.GetProperty("simpleDescriptor"));
        }

        private static Func<bool> Do(Action action)
        {
            // The action is wrapped as a step that always succeeds, so it runs exactly once.
            return () => { action(); return true; };
        }

        private void Set(string name, string text)
        {
            Ui.Get<TextBox>(form, name).Text = text;
        }

        private void Click(string name)
        {
            Ui.Get<Button>(form, name).PerformClick();
        }

        private void AddCluster(string id, string name, int direction, bool mandatory)
        {
            Set("textBoxClusterId", id);
            Set("textBoxClusterName", name);
            Ui.Get<ComboBox>(form, "comboBoxClusterDirection").SelectedIndex = direction;
            Ui.Get<CheckBox>(form, "checkBoxClusterMandatory").Checked = mandatory;
            Click("buttonAddCluster");
        }

        private XmlElement Node(string path)
        {
            XmlNamespaceManager names = new XmlNamespaceManager(component.Document.NameTable);
            // XPath needs a prefix bound to the document's namespace to match its elements; "temp"
            // is the prefix used in every query here.
            names.AddNamespace("temp", "urn:sample:simple-descriptor");
            return (XmlElement)component.Document.DocumentElement.SelectSingleNode(path, names);
        }

        [Fact]
        public void OkAfterEditsAndAnAddedClusterWritesTheXml()
        {
            string shownId = null;
            string[] addedRow = null;
            Assert.True(Execute(Do(() =>
            {
                shownId = Ui.Get<TextBox>(form, "textBoxApplicationId").Text;
                Set("textBoxEndpointNumber", "10");
                Set("textBoxApplicationId", "0105");
                Set("textBoxApplicationVersion", "A");
                Set("textBoxApplicationName", "Dimmer");
                Set("textBoxProfileId", "260");
                Set("textBoxProfileName", "HA");
                AddCluster("8", "Level", 1, true);
                addedRow = Ui.Get<ListView>(form, "listViewClusters").Items.Cast<ListViewItem>().Last()
                    .SubItems.Cast<ListViewItem.ListViewSubItem>().Select(s => s.Text).ToArray();
                Click("OK");
            })));
            Assert.Empty(Ui.Messages);
            // The application ID box showed 0100 before it was edited.
            Assert.Equal("0100", shownId);
            Assert.Equal(new[] { "8", "Level", "OUTPUT", "Mandatory" }, addedRow);
            // The endpoint number is stored as typed.
            Assert.Equal("10", Node("//temp:value").GetAttribute("endpointNumber"));
            XmlElement application = Node("//temp:application");
            // The hex fields are stored in decimal: 0105 becomes 261, A becomes 10 and 260 becomes
            // 608.
            Assert.Equal(new[] { "261", "10", "Dimmer", "608", "HA" },
                new[] { "appDevId", "appDevVer", "name", "profileid", "profileName" }.Select(application.GetAttribute));
            // Direction index 1 shows as OUTPUT in the list and is written as type Output under
            // the mandatory element, because the box was checked.
            Assert.Equal("Output", Node("//temp:mandatory/temp:cluster[@id='8']").GetAttribute("type"));
        }

        [Fact]
        public void OutOfRangeValuesKeepTheDialogOpenAndCancelRestoresTheXml()
        {
            string before = component.Document.OuterXml;
            bool open = false;
            string[] endpoints = new string[2];
            Assert.False(Execute(
                Do(() =>
                {
                    AddCluster("768", "Color", 0, false);
                    Set("textBoxApplicationName", "Renamed");
                    // 241 is refused at OK: a form error is shown, the dialog stays open, and the
                    // document still has endpoint 8.
                    Set("textBoxEndpointNumber", "241");
                    Click("OK");
                }),
                Ui.DismissMessage(),
                Do(() =>
                {
                    open = form.Visible;
                    endpoints[0] = Node("//temp:value").GetAttribute("endpointNumber");
                    // With 9 and version 1F, OK writes 9 into the document but still refuses the
                    // form, so Cancel has to restore the whole document, including the added
                    // cluster and the new name.
                    Set("textBoxEndpointNumber", "9");
                    Set("textBoxApplicationVersion", "1F");
                    Click("OK");
                }),
                Ui.DismissMessage(),
                Do(() =>
                {
                    endpoints[1] = Node("//temp:value").GetAttribute("endpointNumber");
                    Click("Cancel");
                })));
            // Exactly two messages are shown, both with the form error text.
            Assert.Equal(new[] { MsgFormError, MsgFormError }, Ui.Messages);
            Assert.True(open);
            Assert.Equal(new[] { "8", "9" }, endpoints);
            Assert.Equal(before, component.Document.OuterXml);
        }

        [Fact]
        public void DuplicateAndNonNumericClustersAreRefusedAndARemovedClusterLeavesTheXml()
        {
            int[] counts = new int[2];
            // Adding id 6 again is refused as malformed and the non-numeric x1 as invalid; neither
            // adds a row, so the list still holds 3 rows before Identify is removed.
            Assert.True(Execute(
                Do(() => AddCluster("6", "OnOff again", 0, true)),
                Ui.DismissMessage(),
                Do(() => AddCluster("x1", "Bad", 0, true)),
                Ui.DismissMessage(),
                Do(() =>
                {
                    ListView clusters = Ui.Get<ListView>(form, "listViewClusters");
                    counts[0] = clusters.Items.Count;
                    clusters.Items.Cast<ListViewItem>().Single(i => i.SubItems[1].Text == "Identify").Selected = true;
                    Click("buttonRemoveCluster");
                    counts[1] = clusters.Items.Count;
                    Click("OK");
                })));
            Assert.Equal(2, Ui.Messages.Count);
            Assert.StartsWith("Malformed cluster element exception", Ui.Messages[0]);
            Assert.StartsWith("invalid cluster element exception", Ui.Messages[1]);
            Assert.Equal(new[] { 3, 2 }, counts);
            // Removing the row deletes the element for cluster 3. GetElementsByTagName matches the
            // qualified name, so the count includes only elements written with the temp prefix.
            Assert.Null(Node("//temp:cluster[@id='3']"));
            Assert.Equal(2, component.Document.GetElementsByTagName("temp:cluster").Count);
        }

        [Fact]
        public void AClusterWithANewIdOrTypeIsRemovedAndFreesItsOldKey()
        {
            Assert.True(Execute(Do(() =>
            {
                // The Cluster objects in the rows' Tags are changed directly, without going
                // through the edit boxes.
                Func<string, ListViewItem> row = name => Ui.Get<ListView>(form, "listViewClusters").Items.Cast<ListViewItem>().Single(i => i.SubItems[1].Text == name);
                ((SimpleDescriptionProperty_1_0.Cluster)row("Identify").Tag).Id = "4";
                ((SimpleDescriptionProperty_1_0.Cluster)row("OnOff").Tag).Type = SimpleDescriptionProperty_1_0.Cluster.ClusterType.Output;
                // Once OnOff has become Output, a new input cluster with id 6 no longer clashes
                // and is accepted without a message; it is written under optional with type Input.
                AddCluster("6", "OnOff client", 0, false);
                row("Identify").Selected = true;
                Click("buttonRemoveCluster");
                Click("OK");
            })));
            Assert.Empty(Ui.Messages);
            // Identify is removed from the XML even though its Id was changed to 4 after the
            // dialog showed it.
            Assert.Null(Node("//temp:cluster[@name='Identify']"));
            Assert.Equal("Output", Node("//temp:cluster[@name='OnOff']").GetAttribute("type"));
            Assert.Equal("Input", Node("//temp:optional/temp:cluster[@id='6']").GetAttribute("type"));
        }
    }
}
