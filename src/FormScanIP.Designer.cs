using System.Drawing;
using System.Windows.Forms;

namespace ConfigCSharpDemo
{
    partial class FormScanIP
    {
        /// <summary>
        /// 设计器支持所需的方法
        /// </summary>
        private void InitializeComponent()
        {
            this.label1 = new Label { Dock = DockStyle.Top };
            this.listBox1 = new ListBox { Dock = DockStyle.Fill };
            this.listBox1.DoubleClick += this.listBox1_DoubleClick;
            this.ClientSize = new Size(260, 400);
            this.Controls.AddRange(new Control[] { this.listBox1, this.label1 });
            this.Text = "扫描IP";
            this.Shown += this.FormScanIP_Shown;
        }

        private Label label1;
        private ListBox listBox1;
    }
}
