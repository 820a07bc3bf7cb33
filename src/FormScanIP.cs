/*
 * Scans the /24 network of a given IPv4 address on a background thread, pinging .1 through .254,
 * and lists the addresses that answer. The caller sets form1_CIP before showing the window, and
 * the Shown handler starts the scan. All control updates go back to the UI thread through Invoke.
 * Double-clicking a listed address copies it into the main window's IP box.
 */
using System;
using System.Net;
using System.Net.NetworkInformation;
using System.Windows.Forms;

namespace ConfigCSharpDemo
{
    public partial class FormScanIP : Form
    {
        /// <summary>
        /// Address whose network is scanned; it must be set before the form is shown, because Shown
        /// starts the scan that reads it.
        /// </summary>
        public string form1_CIP;
        private ConfigCSharpDemo form1;

        public FormScanIP(ConfigCSharpDemo form1)
        {
            InitializeComponent();
            this.form1 = form1;
        }

        private void FormScanIP_Shown(object sender, EventArgs e)
        {
            System.Threading.Thread myThread = new System.Threading.Thread(new System.Threading.ThreadStart(ScanIP));
            // As a background thread, a scan still running does not keep the process alive after
            // the windows close.
            myThread.IsBackground = true;
            myThread.Start();
        }

        /// <summary>
        /// 逐个ping本网段的.1到.254，列出应答的地址
        /// </summary>
        public void ScanIP()
        {
            // 控件都在界面线程上更新（Invoke）：Mono下从工作线程改控件会卡住；
            // 扫描中关闭窗口时Invoke抛出InvalidOperationException，扫描随之结束
            IPAddress address;
            try
            {
                if (!IPAddress.TryParse(form1_CIP, out address))
                {
                    Invoke(new MethodInvoker(delegate { label1.Text = "IP地址无效，未扫描"; }));
                    return;
                }
                string net = form1_CIP.Substring(0, form1_CIP.LastIndexOf(".") + 1);
                Ping ping = new Ping();
                for (int n = 1; n <= 254; n++)
                {
                    string ip = net + n;
                    Invoke(new MethodInvoker(delegate { label1.Text = "正在扫描 " + ip; }));
                    // Each address gets one echo with a 200 ms timeout.
                    if (ping.Send(ip, 200).Status == IPStatus.Success)
                    {
                        Invoke(new MethodInvoker(delegate { listBox1.Items.Add(ip); }));
                    }
                }
                Invoke(new MethodInvoker(delegate { label1.Text = "扫描结束，在线 " + listBox1.Items.Count + " 个"; }));
            }
            catch (InvalidOperationException)
            {
            }
        }

        private void listBox1_DoubleClick(object sender, EventArgs e)
        {
            if (listBox1.SelectedItem != null)
            {
                // Hands the chosen address back to the main window, which this form got in its
                // constructor.
                form1.IPtextBox.Text = listBox1.SelectedItem.ToString();
            }
        }
    }
}
