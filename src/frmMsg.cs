/*
 * A read-only message window, centered on screen and left out of the taskbar, whose only control
 * is a multiline, vertically scrolling text box filling the form; callers show text through
 * txtMsg.
 */
using System.ComponentModel;
using System.Drawing;
using System.Runtime.CompilerServices;
using System.Windows.Forms;

namespace nfec {
    public class frmMsg : Form
    {
        private IContainer components;

        public TextBox txtMsg;

        [MethodImpl(MethodImplOptions.NoInlining)]
        public frmMsg()
        {
            components = null;
            InitializeComponent();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        protected override void Dispose(bool disposing)
        {
            // Disposes the container only on explicit disposal, and skips it while it is null.
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// KeyPreview makes key presses reach the form before the text box.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void InitializeComponent()
        {
            txtMsg = new TextBox();
            this.SuspendLayout();
            txtMsg.Dock = DockStyle.Fill;
            txtMsg.Font = new Font(StringTable.Get(0), 8.25f, FontStyle.Regular, GraphicsUnit.Point, 0);
            txtMsg.Location = new Point(0, 0);
            txtMsg.Multiline = true;
            txtMsg.Name = StringTable.Get(26);
            txtMsg.ReadOnly = true;
            txtMsg.ScrollBars = ScrollBars.Vertical;
            txtMsg.Size = new Size(515, 378);
            txtMsg.TabIndex = 0;
            this.AutoScaleDimensions = new SizeF(6f, 13f);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.ClientSize = new Size(515, 378);
            this.Controls.Add(txtMsg);
            this.KeyPreview = true;
            this.MinimizeBox = false;
            this.Name = StringTable.Get(42);
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.StartPosition = FormStartPosition.CenterScreen;
            this.Text = StringTable.Get(58);
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
