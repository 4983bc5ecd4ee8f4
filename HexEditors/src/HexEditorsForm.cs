/*
 * Edits a ValueProperty's value as one two-digit hex text box per byte, either in this dialog or
 * inside another control passed in as the parent. The value is read as decimal or as "0x" hex with
 * optional commas, then split into byte pairs laid out in rows between LSB and MSB labels. Key
 * handlers keep the boxes hex-only and move focus on once two digits are typed. OK_Click joins the
 * boxes back and keeps the stored text's separators and number base.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using System.Runtime.InteropServices;
using Galmevan.BeeKit.CodeBaseAdaptation;

namespace HexEditors
{
	public class HexEditorsForm : Form
	{
		[DllImport ("user32.dll", SetLastError = true)]
		public static extern bool MessageBeep(int uType);
		
		private ValueProperty property;
		private Control parent;
		private bool littleendian = true;
		private int numitems;
		public char VK0;
		public char VK_SPACE = (char)32;
		private System.ComponentModel.IContainer components;
		private System.Windows.Forms.Panel panel1;
		private System.Windows.Forms.Button OK;
		private System.Windows.Forms.Panel panel2;
		private System.Windows.Forms.Button Cancel;
		
		public HexEditorsForm(ComponentPropertyBase propertyBase, bool littleendianBase) : base()
		{
			this.InitializeComponent();
			this.InitializeComponent(propertyBase, littleendianBase, this);
		}
		
		/// <summary>
		/// Boxes are named textBox1 upward, which ReInitializeComponent and OK_Click look up by
		/// name; the value "300" becomes "012C", giving two boxes. If the property is not a
		/// ValueProperty, a standalone dialog closes itself and an embedded parent gets no
		/// controls.
		/// </summary>
		public void InitializeComponent(ComponentPropertyBase propertyBase, bool littleendianBase, Control parentBase)
		{
			if (propertyBase is ValueProperty)
	        {
				this.property = (ValueProperty)propertyBase;
				this.parent = parentBase;
				this.littleendian = littleendianBase;
				
				Label arrow1 = new Label();
				Label arrow2 = new Label();
				if (this.littleendian) {
					arrow1.Text = "LSB";
					arrow2.Text = "MSB";
				}
				else {
					arrow1.Text = "MSB";
					arrow2.Text = "LSB";
				}
				
				Graphics graphics = this.CreateGraphics();
				float w1 = graphics.MeasureString(arrow1.Text, arrow1.Font).Width;
				float w2 = graphics.MeasureString(arrow2.Text, arrow2.Font).Width;
				arrow1.Width = (int)(w1 + 2);
				arrow2.Width = (int)(w2 + 2);
				
				if (this.parent == this) {
					this.Text = this.Text + this.property.DisplayName;

					float length = graphics.MeasureString(this.Text, SystemFonts.CaptionFont).Width;
					length += SystemInformation.CaptionButtonSize.Width * 3;
					length += SystemInformation.FrameBorderSize.Width * 2;
					this.Width = (int)Math.Max(this.Width, length);
				}
				graphics.Dispose();
				
				string s = this.property.Value;
				if (!s.StartsWith("0x")) {
					int value = int.Parse(this.property.Value);
					s = value.ToString("x2");
					// An odd digit count gets a leading zero, so that every box holds a whole byte.
					s = s.Length % 2 == 0 ? s : "0" + s;
				}
				else {
					s = s.Replace("0x", "");
                   	s = s.Replace(",", "");
				}
				
                this.numitems = s.Length / 2;
				
				Point p1 = new Point(0,0);
				if (this.parent == this) {
					float length = this.numitems * 28 + 22 + arrow1.Width + arrow2.Width;
					this.parent.Width = (int)Math.Max(this.parent.Width, length);

					Size size = new Size(0,105);
					size.Width = Math.Max(this.parent.Width, this.parent.MinimumSize.Width);
					this.parent.MinimumSize = size;
					
					float slush = this.parent.Width - this.numitems * 28 - (arrow1.Width + arrow2.Width);
					p1.X = (int)Math.Round(slush / 2) - 1;
				}
				
                arrow1.Left = p1.X;
				arrow1.Top = p1.Y + 14;
			    TextBox lastBox = null;
				this.parent.Controls.Add(arrow1);
				for (int i=0; i < this.numitems; i++)
                {
					if (i * 28 + p1.X + 22 + arrow1.Width > this.parent.Width) {
						p1 = new Point(i * -28, p1.Y + 22);
					}
                    TextBox box = new TextBox();
                    box.Enter += new EventHandler(this.textBox_Enter);
                    box.KeyPress += new KeyPressEventHandler(this.textBox_KeyPress);
					box.Leave += new EventHandler(this.textBox_Leave);
					box.MaxLength = 2;
                    box.Name = "textBox" + (i+1).ToString("d");
                    box.SetBounds(i * 28 + p1.X + arrow1.Width, 11 + p1.Y, 22, 11);
					box.TabIndex = this.parent == this ? i : box.TabIndex;
					box.Text = s.Substring(this.littleendian ? i * 2 :
						                   this.numitems * 2 - i  * 2 - 2, 2).ToUpper();
                    box.TextChanged += new EventHandler(this.textBox_TextChanged);
					if (i == this.numitems - 1) {
						lastBox = box;
					}
                    this.parent.Controls.Add(box);
                }
				
				arrow2.Left = lastBox.Right + 1;
				arrow2.Top = lastBox.Top + 3;
                this.parent.Controls.Add(arrow2);
				if (this.parent == this) {
					this.panel1.TabIndex = this.numitems;
					this.OK.TabIndex = this.numitems + 1;
					this.panel2.TabIndex = this.numitems + 2;
					this.Cancel.TabIndex = this.numitems + 3;
	                if (this.Parent == null)
					{
	                    base.StartPosition = FormStartPosition.CenterScreen;
					}
				}
	        }
			else if (this.parent == this)
			{
				this.Close();
			}
		}

		/// <summary>
		/// Refills the existing boxes from ValueDefault, parsed the same way as Value, and expects
		/// as many bytes as there are boxes.
		/// </summary>
		public void ReInitializeComponent()
		{
			string s = this.property.ValueDefault;
			if (!s.StartsWith("0x")) {
				int value = int.Parse(this.property.ValueDefault);
				s = value.ToString("x2");
				s = s.Length % 2 == 0 ? s : "0" + s;
			}
			else {
				s = s.Replace("0x", "");
               	s = s.Replace(",", "");
			}
			for (int i=0; i < this.numitems; i++)
            {
				TextBox box = this.parent.Controls["textBox" + (i+1).ToString("d")] as TextBox;
				box.Text = s.Substring(this.littleendian ? i * 2 :
						                   this.numitems * 2 - i  * 2 - 2, 2).ToUpper();
			}
		}
		
		private void textBox_Enter(object sender, EventArgs e)
        {
            (sender as TextBox).SelectAll();           
        }
		
		private void textBox_KeyPress(object sender, KeyPressEventArgs e)
		{
			// Lower-case a to f is shifted down by VK_SPACE (32) to upper case.
			if (e.KeyChar >= 'a' && e.KeyChar <= 'f') {
				e.KeyChar = (char)(e.KeyChar - this.VK_SPACE);
			}
			if (e.KeyChar >= '0' && e.KeyChar <= '9') {
				return;
			}
			if (e.KeyChar >= 'A' && e.KeyChar <= 'F') {
                return;
            }
            // Characters from VK0 up to space, such as Backspace, pass through unchanged.
            if (e.KeyChar >= this.VK0 && e.KeyChar <= ' ') {
                return;
            }
            HexEditorsForm.MessageBeep(-1);
            // Any other key beeps and is replaced by VK0.
            e.KeyChar = this.VK0;
		}
		
		private void textBox_Leave(object sender, EventArgs e)
		{
			// Pads a short entry with leading zeros so the box still holds a whole byte.
			while ((sender as TextBox).Text.Length < 2) {
				(sender as TextBox).Text = "0" + (sender as TextBox).Text;
			}
		}
		
		private void textBox_TextChanged(object sender, EventArgs e)
        {
            if ((sender as TextBox).TextLength == 2) {
				// A full box hands a Tab key message to PreProcessMessage, so focus moves to the
				// next control.
				Message msg = Message.Create((sender as TextBox).Handle, 0x0100, (IntPtr)Keys.Tab, IntPtr.Zero);
                (sender as TextBox).PreProcessMessage(ref msg);
            }
        }
		
		/// <summary>
		/// Rebuilds the separators of the stored value. When it has ",0" or "0x" at the current
		/// output position, that text is appended; each flag tells the current position only.
		/// Example: "0x12,0x34" is rebuilt as "0x12,0x34", and "0x1AAA" as "0x1AAA".
		/// </summary>
		private void Format(ref string result, string storedValue, ref bool commaFollows, ref bool prefixFollows)
		{			
			// A separator in the last two characters is not copied, because the check needs more
			// text after it.
			commaFollows = result.Length + 2 < storedValue.Length && storedValue.Substring(result.Length,2) == ",0";
			if (commaFollows) {
				result = result + ",";
			}
			
			prefixFollows = result.Length + 2 < storedValue.Length && storedValue.Substring(result.Length,2) == "0x";
			if (prefixFollows) {
				result = result + "0x";
			}
		}
		
		public void OK_Click(object sender, EventArgs e)
		{
			string result = "";
			bool commaFollows = false;
			bool prefixFollows = false;
			// Boxes are read back in the order they were filled, so "012C" rebuilds as "012C".
			for (int i=1; i <= this.numitems; i++)
			{
				Format(ref result,this.property.Value,ref commaFollows,ref prefixFollows);
				TextBox box = this.parent.Controls["textBox" + 
                      (this.littleendian ? (i) : (this.numitems - i+1) ).ToString("d")] as TextBox;
				result = result + box.Text;
			}
			// A value first given as decimal is stored back as decimal, so "012C" becomes "300".
			this.property.Value = this.property.Value.StartsWith("0x") ? result :
			            int.Parse(result,System.Globalization.NumberStyles.HexNumber).ToString("d");
			if (this.parent == this)
			{
				this.Close();
			}
		}
		
		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null)) {
				components.Dispose();
			}
			base.Dispose(disposing);
		}
		
		/// <summary>
		/// Builds the OK and Cancel bar; when the form is its own parent, its tab order is later
		/// moved after the byte boxes.
		/// </summary>
		private void InitializeComponent()
		{
			this.panel1 = new System.Windows.Forms.Panel();
			this.OK = new System.Windows.Forms.Button();
			this.panel2 = new System.Windows.Forms.Panel();
			this.Cancel = new System.Windows.Forms.Button();
			this.panel1.SuspendLayout();
			this.SuspendLayout();
			// 
			// panel1
			// 
			this.panel1.Controls.Add(this.OK);
			this.panel1.Controls.Add(this.panel2);
			this.panel1.Controls.Add(this.Cancel);
			this.panel1.Dock = System.Windows.Forms.DockStyle.Bottom;
			this.panel1.Location = new System.Drawing.Point(10, 43);
			this.panel1.Margin = new System.Windows.Forms.Padding(0);
			this.panel1.Name = "panel1";
			this.panel1.Size = new System.Drawing.Size(156, 24);
			this.panel1.TabIndex = 0;
			// 
			// OK
			// 
			this.OK.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.OK.Dock = System.Windows.Forms.DockStyle.Right;
			this.OK.Location = new System.Drawing.Point(0, 0);
			this.OK.Name = "OK";
			this.OK.Size = new System.Drawing.Size(75, 24);
			this.OK.TabIndex = 1;
			this.OK.Text = "OK";
			this.OK.UseVisualStyleBackColor = true;
			this.OK.Click += new System.EventHandler(this.OK_Click);
			// 
			// panel2
			// 
			this.panel2.Dock = System.Windows.Forms.DockStyle.Right;
			this.panel2.Location = new System.Drawing.Point(75, 0);
			this.panel2.Name = "panel2";
			this.panel2.Size = new System.Drawing.Size(6, 24);
			this.panel2.TabIndex = 2;
			// 
			// Cancel
			// 
			this.Cancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.Cancel.Dock = System.Windows.Forms.DockStyle.Right;
			this.Cancel.Location = new System.Drawing.Point(81, 0);
			this.Cancel.Name = "Cancel";
			this.Cancel.Size = new System.Drawing.Size(75, 24);
			this.Cancel.TabIndex = 2;
			this.Cancel.Text = "Cancel";
			this.Cancel.UseVisualStyleBackColor = true;
			// 
			// HexEditorsForm
			// 
			this.AcceptButton = this.OK;
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.CancelButton = this.Cancel;
			this.ClientSize = new System.Drawing.Size(176, 77);
			this.Controls.Add(this.panel1);
			this.MaximizeBox = false;
			this.MinimumSize = new System.Drawing.Size(184, 105);
			this.Name = "HexEditorsForm";
			this.Padding = new System.Windows.Forms.Padding(10, 11, 10, 10);
			this.ShowIcon = false;
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "Enter ";
			this.panel1.ResumeLayout(false);
			this.ResumeLayout(false);
		}
	}
}
