/*
 * Prompts for one line of text in a modal dialog. Show builds a fresh box, fills its caption,
 * prompt label and text box from the arguments, and runs it with ShowDialog. It reads the result
 * before the using block disposes the form. button1 closes the dialog with OK and is the accept
 * button (Enter). button2 closes it with Cancel and is the cancel button (Escape).
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace Modules
{
    /// <summary>
    /// Asks for one line of text. Show returns OK with the typed text in value, or Cancel leaving
    /// value as it was.
    /// </summary>
    public class TextInputBox : Form
    {
        private IContainer components;
        private Label label1;
        private TextBox textBox1;
        private Button button1;
        private Button button2;

        public TextInputBox()
        {
            InitializeComponent();
        }

        public static DialogResult Show(string title, string prompt, ref string value)
        {
            using (TextInputBox textInputBox = new TextInputBox())
            {
                textInputBox.Text = title;
                textInputBox.label1.Text = prompt;
                textInputBox.textBox1.Text = value;

                DialogResult result = textInputBox.ShowDialog();
                // Only OK copies the edited text back, so any other result leaves the caller's
                // string as it was passed in.
                if (DialogResult.OK == result)
                {
                    value = textInputBox.textBox1.Text;
                }
                return result;
            }
        }

        #region DESIGNER_PART

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.label1 = new System.Windows.Forms.Label();
            this.textBox1 = new System.Windows.Forms.TextBox();
            this.button1 = new System.Windows.Forms.Button();
            this.button2 = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(12, 12);
            this.label1.Name = "label1";
            this.label1.TabIndex = 0;
            // 
            // textBox1
            // 
            this.textBox1.Location = new System.Drawing.Point(12, 32);
            this.textBox1.Name = "textBox1";
            this.textBox1.Size = new System.Drawing.Size(300, 20);
            this.textBox1.TabIndex = 1;
            // 
            // button1
            // 
            this.button1.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.button1.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.button1.Location = new System.Drawing.Point(126, 62);
            this.button1.Name = "button1";
            this.button1.Size = new System.Drawing.Size(90, 23);
            this.button1.TabIndex = 2;
            this.button1.Text = "OK";
            this.button1.UseVisualStyleBackColor = true;
            // 
            // button2
            // 
            this.button2.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.button2.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.button2.Location = new System.Drawing.Point(222, 62);
            this.button2.Name = "button2";
            this.button2.Size = new System.Drawing.Size(90, 23);
            this.button2.TabIndex = 3;
            this.button2.Text = "Mégse";
            this.button2.UseVisualStyleBackColor = true;
            // 
            // TextInputBox
            // 
            this.AcceptButton = this.button1;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.button2;
            this.ClientSize = new System.Drawing.Size(324, 97);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.textBox1);
            this.Controls.Add(this.button1);
            this.Controls.Add(this.button2);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "TextInputBox";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        #endregion
    }
}
