/*
 * Lets the user edit one endpoint's simple descriptor, all through a SimpleDescriptionProperty_1_0
 * wrapper built in the constructor. The constructor sets a restore point before anything can
 * change, then fills the six text boxes and the cluster list from the wrapper. The Add and Remove
 * handlers call the wrapper at once and then rebuild the list with LoadClusters. The text fields
 * reach the wrapper only in OK_Click, and Cancel_Click returns the wrapper to the restore point.
 */
using System;
using System.Windows.Forms;
using Galmevan.BeeKit.CodeBaseAdaptation;
using Galmevan.BeeKit.Editors.SimpleDescriptorEditors.Properties;

namespace Galmevan.BeeKit.Editors.SimpleDescriptorEditors
{
    /// <summary>
    /// Edits an endpoint's simple descriptor: its fields and its input and output clusters.
    /// Clusters change the property's XML at once; OK sets the fields through their setters, and
    /// Cancel restores the XML to what it held when the dialog opened.
    /// </summary>
    public class SimpleDescriptor_2_0_EditorForm : Form
    {
        /// <summary>
        /// The one wrapper every handler goes through; it keeps the restore point that Cancel_Click
        /// returns to.
        /// </summary>
        private SimpleDescriptionProperty_1_0 simpleDescription;
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.Label labelEndpointNumber;
        private System.Windows.Forms.TextBox textBoxEndpointNumber;
        private System.Windows.Forms.Label labelApplicationId;
        private System.Windows.Forms.TextBox textBoxApplicationId;
        private System.Windows.Forms.Label labelApplicationVersion;
        private System.Windows.Forms.TextBox textBoxApplicationVersion;
        private System.Windows.Forms.Label labelApplicationName;
        private System.Windows.Forms.TextBox textBoxApplicationName;
        private System.Windows.Forms.Label labelProfileId;
        private System.Windows.Forms.TextBox textBoxProfileId;
        private System.Windows.Forms.Label labelProfileName;
        private System.Windows.Forms.TextBox textBoxProfileName;
        private System.Windows.Forms.GroupBox groupBoxClusters;
        private System.Windows.Forms.ListView listViewClusters;
        private System.Windows.Forms.ColumnHeader columnHeaderId;
        private System.Windows.Forms.ColumnHeader columnHeaderName;
        private System.Windows.Forms.ColumnHeader columnHeaderDirection;
        private System.Windows.Forms.ColumnHeader columnHeaderMandatory;
        private System.Windows.Forms.TextBox textBoxClusterId;
        private System.Windows.Forms.TextBox textBoxClusterName;
        private System.Windows.Forms.ComboBox comboBoxClusterDirection;
        private System.Windows.Forms.CheckBox checkBoxClusterMandatory;
        private System.Windows.Forms.Button buttonAddCluster;
        private System.Windows.Forms.Button buttonRemoveCluster;
        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.Button OK;
        private System.Windows.Forms.Panel panel2;
        private System.Windows.Forms.Button Cancel;

        public SimpleDescriptor_2_0_EditorForm(ComponentPropertyBase property)
        {
            this.InitializeComponent();
            // The cast throws InvalidCastException when the editor is given any
            // ComponentPropertyBase that is not a ComplexValueProperty.
            this.simpleDescription = new SimpleDescriptionProperty_1_0((ComplexValueProperty)property);
            // Must run before LoadClusters and before any handler can fire, so the restore point
            // holds the state from when the dialog opened; set later, Restore would keep edits
            // made before it.
            this.simpleDescription.SetRestorePoint();

            // Index 0 must stay input and index 1 output: buttonAddCluster_Click maps
            // SelectedIndex 0 to Input and every other index to Output. The DropDownList style
            // keeps the user to these two entries.
            this.comboBoxClusterDirection.Items.Add(Resources.GuiInput);
            this.comboBoxClusterDirection.Items.Add(Resources.GuiOutput);
            this.comboBoxClusterDirection.SelectedIndex = 0;

            // The boxes are filled once here; edits typed into them stay in the form until
            // OK_Click passes them to the setters.
            this.textBoxEndpointNumber.Text = this.simpleDescription.EndpointNumber;
            this.textBoxApplicationId.Text = this.simpleDescription.ApplicationId;
            this.textBoxApplicationVersion.Text = this.simpleDescription.ApplicationVersion;
            this.textBoxApplicationName.Text = this.simpleDescription.ApplicationName;
            this.textBoxProfileId.Text = this.simpleDescription.ProfileId;
            this.textBoxProfileName.Text = this.simpleDescription.ProfileName;
            this.LoadClusters();
        }

        private void LoadClusters()
        {
            // The list is rebuilt from the wrapper on each call rather than patched item by item,
            // so it shows the clusters the wrapper holds now.
            this.listViewClusters.Items.Clear();
            foreach (SimpleDescriptionProperty_1_0.Cluster cluster in this.simpleDescription.Clusters)
            {
                // The four strings fill the columns in header order: Id, Name, Direction,
                // Mandatory. An Input cluster shows Resources.GuiInput, and any other type shows
                // GuiOutput.
                ListViewItem item = new ListViewItem(new string[] {
                    cluster.Id,
                    cluster.Name,
                    cluster.Type == SimpleDescriptionProperty_1_0.Cluster.ClusterType.Input ? Resources.GuiInput : Resources.GuiOutput,
                    cluster.IsMandatory ? "Mandatory" : "Optional" });
                // The Tag keeps the cluster object itself, which buttonRemoveCluster_Click hands
                // back to RemoveCluster.
                item.Tag = cluster;
                this.listViewClusters.Items.Add(item);
            }
        }

        private void buttonAddCluster_Click(object sender, EventArgs e)
        {
            try
            {
                // The entry boxes are not cleared, either after a success or after an error.
                this.simpleDescription.AddCluster(this.textBoxClusterId.Text, this.textBoxClusterName.Text,
                    this.comboBoxClusterDirection.SelectedIndex == 0 ? SimpleDescriptionProperty_1_0.Cluster.ClusterType.Input : SimpleDescriptionProperty_1_0.Cluster.ClusterType.Output,
                    this.checkBoxClusterMandatory.Checked);
            }
            catch (ArgumentException ex)
            {
                // An ArgumentException from AddCluster shows its own message and returns before
                // LoadClusters. Other exception types are not caught here.
                MessageBox.Show(this, ex.Message, this.Text, MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }
            this.LoadClusters();
        }

        private void buttonRemoveCluster_Click(object sender, EventArgs e)
        {
            // Each selected row gets one RemoveCluster call; with nothing selected the list is
            // just rebuilt. The list view changes only after the loop, so SelectedItems is not
            // altered while it is being enumerated.
            foreach (ListViewItem item in this.listViewClusters.SelectedItems)
            {
                this.simpleDescription.RemoveCluster((SimpleDescriptionProperty_1_0.Cluster)item.Tag);
            }
            this.LoadClusters();
        }

        /// <summary>
        /// Sets every field through its setter; a value the schema refuses keeps the dialog open.
        /// </summary>
        private void OK_Click(object sender, EventArgs e)
        {
            // The setters run in box order. If one throws, the ones before it have already been
            // called and the rest are skipped, and the dialog stays open for another try.
            try
            {
                this.simpleDescription.EndpointNumber = this.textBoxEndpointNumber.Text;
                this.simpleDescription.ApplicationId = this.textBoxApplicationId.Text;
                this.simpleDescription.ApplicationVersion = this.textBoxApplicationVersion.Text;
                this.simpleDescription.ApplicationName = this.textBoxApplicationName.Text;
                this.simpleDescription.ProfileId = this.textBoxProfileId.Text;
                this.simpleDescription.ProfileName = this.textBoxProfileName.Text;
            }
            catch (PropertyInvalidValueException)
            {
                // Only the fixed Resources.MsgFormError text is shown, not the exception's
                // message, so the user is not told which field was refused.
                MessageBox.Show(this, Resources.MsgFormError, this.Text, MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }
            // The OK button has no DialogResult of its own, so only this line closes the modal
            // dialog with OK, and only after all six setters succeed.
            this.DialogResult = DialogResult.OK;
        }

        private void Cancel_Click(object sender, EventArgs e)
        {
            // The button's DialogResult of Cancel closes the dialog after this handler runs.
            // Pressing Escape runs it too, because the form's CancelButton is this button.
            this.simpleDescription.Restore();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null)) {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.labelEndpointNumber = new System.Windows.Forms.Label();
            this.textBoxEndpointNumber = new System.Windows.Forms.TextBox();
            this.labelApplicationId = new System.Windows.Forms.Label();
            this.textBoxApplicationId = new System.Windows.Forms.TextBox();
            this.labelApplicationVersion = new System.Windows.Forms.Label();
            this.textBoxApplicationVersion = new System.Windows.Forms.TextBox();
            this.labelApplicationName = new System.Windows.Forms.Label();
            this.textBoxApplicationName = new System.Windows.Forms.TextBox();
            this.labelProfileId = new System.Windows.Forms.Label();
            this.textBoxProfileId = new System.Windows.Forms.TextBox();
            this.labelProfileName = new System.Windows.Forms.Label();
            this.textBoxProfileName = new System.Windows.Forms.TextBox();
            this.groupBoxClusters = new System.Windows.Forms.GroupBox();
            this.listViewClusters = new System.Windows.Forms.ListView();
            this.columnHeaderId = new System.Windows.Forms.ColumnHeader();
            this.columnHeaderName = new System.Windows.Forms.ColumnHeader();
            this.columnHeaderDirection = new System.Windows.Forms.ColumnHeader();
            this.columnHeaderMandatory = new System.Windows.Forms.ColumnHeader();
            this.textBoxClusterId = new System.Windows.Forms.TextBox();
            this.textBoxClusterName = new System.Windows.Forms.TextBox();
            this.comboBoxClusterDirection = new System.Windows.Forms.ComboBox();
            this.checkBoxClusterMandatory = new System.Windows.Forms.CheckBox();
            this.buttonAddCluster = new System.Windows.Forms.Button();
            this.buttonRemoveCluster = new System.Windows.Forms.Button();
            this.panel1 = new System.Windows.Forms.Panel();
            this.OK = new System.Windows.Forms.Button();
            this.panel2 = new System.Windows.Forms.Panel();
            this.Cancel = new System.Windows.Forms.Button();
            this.groupBoxClusters.SuspendLayout();
            this.panel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // labelEndpointNumber
            // 
            this.labelEndpointNumber.Location = new System.Drawing.Point(10, 14);
            this.labelEndpointNumber.Name = "labelEndpointNumber";
            this.labelEndpointNumber.Size = new System.Drawing.Size(190, 20);
            this.labelEndpointNumber.Text = "Endpoint number:";
            // 
            // textBoxEndpointNumber
            // 
            this.textBoxEndpointNumber.Location = new System.Drawing.Point(200, 11);
            this.textBoxEndpointNumber.Name = "textBoxEndpointNumber";
            this.textBoxEndpointNumber.Size = new System.Drawing.Size(260, 20);
            this.textBoxEndpointNumber.TabIndex = 0;
            // 
            // labelApplicationId
            // 
            this.labelApplicationId.Location = new System.Drawing.Point(10, 40);
            this.labelApplicationId.Name = "labelApplicationId";
            this.labelApplicationId.Size = new System.Drawing.Size(190, 20);
            this.labelApplicationId.Text = "Application device ID (hex):";
            // 
            // textBoxApplicationId
            // 
            this.textBoxApplicationId.Location = new System.Drawing.Point(200, 37);
            this.textBoxApplicationId.Name = "textBoxApplicationId";
            this.textBoxApplicationId.Size = new System.Drawing.Size(260, 20);
            this.textBoxApplicationId.TabIndex = 1;
            // 
            // labelApplicationVersion
            // 
            this.labelApplicationVersion.Location = new System.Drawing.Point(10, 66);
            this.labelApplicationVersion.Name = "labelApplicationVersion";
            this.labelApplicationVersion.Size = new System.Drawing.Size(190, 20);
            this.labelApplicationVersion.Text = "Application device version (hex):";
            // 
            // textBoxApplicationVersion
            // 
            this.textBoxApplicationVersion.Location = new System.Drawing.Point(200, 63);
            this.textBoxApplicationVersion.Name = "textBoxApplicationVersion";
            this.textBoxApplicationVersion.Size = new System.Drawing.Size(260, 20);
            this.textBoxApplicationVersion.TabIndex = 2;
            // 
            // labelApplicationName
            // 
            this.labelApplicationName.Location = new System.Drawing.Point(10, 92);
            this.labelApplicationName.Name = "labelApplicationName";
            this.labelApplicationName.Size = new System.Drawing.Size(190, 20);
            this.labelApplicationName.Text = "Application name:";
            // 
            // textBoxApplicationName
            // 
            this.textBoxApplicationName.Location = new System.Drawing.Point(200, 89);
            this.textBoxApplicationName.Name = "textBoxApplicationName";
            this.textBoxApplicationName.Size = new System.Drawing.Size(260, 20);
            this.textBoxApplicationName.TabIndex = 3;
            // 
            // labelProfileId
            // 
            this.labelProfileId.Location = new System.Drawing.Point(10, 118);
            this.labelProfileId.Name = "labelProfileId";
            this.labelProfileId.Size = new System.Drawing.Size(190, 20);
            this.labelProfileId.Text = "Profile ID (hex):";
            // 
            // textBoxProfileId
            // 
            this.textBoxProfileId.Location = new System.Drawing.Point(200, 115);
            this.textBoxProfileId.Name = "textBoxProfileId";
            this.textBoxProfileId.Size = new System.Drawing.Size(260, 20);
            this.textBoxProfileId.TabIndex = 4;
            // 
            // labelProfileName
            // 
            this.labelProfileName.Location = new System.Drawing.Point(10, 144);
            this.labelProfileName.Name = "labelProfileName";
            this.labelProfileName.Size = new System.Drawing.Size(190, 20);
            this.labelProfileName.Text = "Profile name:";
            // 
            // textBoxProfileName
            // 
            this.textBoxProfileName.Location = new System.Drawing.Point(200, 141);
            this.textBoxProfileName.Name = "textBoxProfileName";
            this.textBoxProfileName.Size = new System.Drawing.Size(260, 20);
            this.textBoxProfileName.TabIndex = 5;
            // 
            // groupBoxClusters
            // 
            this.groupBoxClusters.Controls.Add(this.listViewClusters);
            this.groupBoxClusters.Controls.Add(this.textBoxClusterId);
            this.groupBoxClusters.Controls.Add(this.textBoxClusterName);
            this.groupBoxClusters.Controls.Add(this.comboBoxClusterDirection);
            this.groupBoxClusters.Controls.Add(this.checkBoxClusterMandatory);
            this.groupBoxClusters.Controls.Add(this.buttonAddCluster);
            this.groupBoxClusters.Controls.Add(this.buttonRemoveCluster);
            this.groupBoxClusters.Location = new System.Drawing.Point(10, 172);
            this.groupBoxClusters.Name = "groupBoxClusters";
            this.groupBoxClusters.Size = new System.Drawing.Size(450, 230);
            this.groupBoxClusters.TabIndex = 6;
            this.groupBoxClusters.TabStop = false;
            this.groupBoxClusters.Text = "Clusters";
            // 
            // listViewClusters
            // 
            this.listViewClusters.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.columnHeaderId,
            this.columnHeaderName,
            this.columnHeaderDirection,
            this.columnHeaderMandatory});
            this.listViewClusters.FullRowSelect = true;
            this.listViewClusters.HideSelection = false;
            this.listViewClusters.Location = new System.Drawing.Point(8, 18);
            this.listViewClusters.Name = "listViewClusters";
            this.listViewClusters.Size = new System.Drawing.Size(434, 140);
            this.listViewClusters.TabIndex = 0;
            this.listViewClusters.View = System.Windows.Forms.View.Details;
            // 
            // columnHeaderId
            // 
            this.columnHeaderId.Text = "Id";
            this.columnHeaderId.Width = 70;
            // 
            // columnHeaderName
            // 
            this.columnHeaderName.Text = "Name";
            this.columnHeaderName.Width = 170;
            // 
            // columnHeaderDirection
            // 
            this.columnHeaderDirection.Text = "Direction";
            this.columnHeaderDirection.Width = 80;
            // 
            // columnHeaderMandatory
            // 
            this.columnHeaderMandatory.Text = "Mandatory";
            this.columnHeaderMandatory.Width = 90;
            // 
            // textBoxClusterId
            // 
            this.textBoxClusterId.Location = new System.Drawing.Point(8, 166);
            this.textBoxClusterId.Name = "textBoxClusterId";
            this.textBoxClusterId.Size = new System.Drawing.Size(64, 20);
            this.textBoxClusterId.TabIndex = 1;
            // 
            // textBoxClusterName
            // 
            this.textBoxClusterName.Location = new System.Drawing.Point(78, 166);
            this.textBoxClusterName.Name = "textBoxClusterName";
            this.textBoxClusterName.Size = new System.Drawing.Size(160, 20);
            this.textBoxClusterName.TabIndex = 2;
            // 
            // comboBoxClusterDirection
            // 
            this.comboBoxClusterDirection.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxClusterDirection.Location = new System.Drawing.Point(244, 166);
            this.comboBoxClusterDirection.Name = "comboBoxClusterDirection";
            this.comboBoxClusterDirection.Size = new System.Drawing.Size(90, 21);
            this.comboBoxClusterDirection.TabIndex = 3;
            // 
            // checkBoxClusterMandatory
            // 
            this.checkBoxClusterMandatory.Location = new System.Drawing.Point(342, 166);
            this.checkBoxClusterMandatory.Name = "checkBoxClusterMandatory";
            this.checkBoxClusterMandatory.Size = new System.Drawing.Size(100, 20);
            this.checkBoxClusterMandatory.TabIndex = 4;
            this.checkBoxClusterMandatory.Text = "Mandatory";
            // 
            // buttonAddCluster
            // 
            this.buttonAddCluster.Location = new System.Drawing.Point(286, 196);
            this.buttonAddCluster.Name = "buttonAddCluster";
            this.buttonAddCluster.Size = new System.Drawing.Size(75, 24);
            this.buttonAddCluster.TabIndex = 5;
            this.buttonAddCluster.Text = "Add";
            this.buttonAddCluster.UseVisualStyleBackColor = true;
            this.buttonAddCluster.Click += new System.EventHandler(this.buttonAddCluster_Click);
            // 
            // buttonRemoveCluster
            // 
            this.buttonRemoveCluster.Location = new System.Drawing.Point(367, 196);
            this.buttonRemoveCluster.Name = "buttonRemoveCluster";
            this.buttonRemoveCluster.Size = new System.Drawing.Size(75, 24);
            this.buttonRemoveCluster.TabIndex = 6;
            this.buttonRemoveCluster.Text = "Remove";
            this.buttonRemoveCluster.UseVisualStyleBackColor = true;
            this.buttonRemoveCluster.Click += new System.EventHandler(this.buttonRemoveCluster_Click);
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this.OK);
            this.panel1.Controls.Add(this.panel2);
            this.panel1.Controls.Add(this.Cancel);
            this.panel1.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.panel1.Location = new System.Drawing.Point(10, 412);
            this.panel1.Margin = new System.Windows.Forms.Padding(0);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(450, 24);
            this.panel1.TabIndex = 7;
            // 
            // OK
            // 
            this.OK.Dock = System.Windows.Forms.DockStyle.Right;
            this.OK.Location = new System.Drawing.Point(294, 0);
            this.OK.Name = "OK";
            this.OK.Size = new System.Drawing.Size(75, 24);
            this.OK.TabIndex = 0;
            this.OK.Text = "OK";
            this.OK.UseVisualStyleBackColor = true;
            this.OK.Click += new System.EventHandler(this.OK_Click);
            // 
            // panel2
            // 
            this.panel2.Dock = System.Windows.Forms.DockStyle.Right;
            this.panel2.Location = new System.Drawing.Point(369, 0);
            this.panel2.Name = "panel2";
            this.panel2.Size = new System.Drawing.Size(6, 24);
            this.panel2.TabIndex = 1;
            // 
            // Cancel
            // 
            this.Cancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.Cancel.Dock = System.Windows.Forms.DockStyle.Right;
            this.Cancel.Location = new System.Drawing.Point(375, 0);
            this.Cancel.Name = "Cancel";
            this.Cancel.Size = new System.Drawing.Size(75, 24);
            this.Cancel.TabIndex = 2;
            this.Cancel.Text = "Cancel";
            this.Cancel.UseVisualStyleBackColor = true;
            this.Cancel.Click += new System.EventHandler(this.Cancel_Click);
            // 
            // SimpleDescriptor_2_0_EditorForm
            // 
            this.AcceptButton = this.OK;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.Cancel;
            this.ClientSize = new System.Drawing.Size(470, 446);
            this.Controls.Add(this.labelEndpointNumber);
            this.Controls.Add(this.textBoxEndpointNumber);
            this.Controls.Add(this.labelApplicationId);
            this.Controls.Add(this.textBoxApplicationId);
            this.Controls.Add(this.labelApplicationVersion);
            this.Controls.Add(this.textBoxApplicationVersion);
            this.Controls.Add(this.labelApplicationName);
            this.Controls.Add(this.textBoxApplicationName);
            this.Controls.Add(this.labelProfileId);
            this.Controls.Add(this.textBoxProfileId);
            this.Controls.Add(this.labelProfileName);
            this.Controls.Add(this.textBoxProfileName);
            this.Controls.Add(this.groupBoxClusters);
            this.Controls.Add(this.panel1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "SimpleDescriptor_2_0_EditorForm";
            this.Padding = new System.Windows.Forms.Padding(10);
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Simple Descriptor";
            this.groupBoxClusters.ResumeLayout(false);
            this.groupBoxClusters.PerformLayout();
            this.panel1.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
