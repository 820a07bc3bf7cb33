using System.Drawing;
using System.Windows.Forms;

namespace ConfigCSharpDemo
{
    partial class ConfigCSharpDemo
    {
        /// <summary>
        /// 必需的设计器变量。
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        private static ComboBox NewComboBox(params string[] items)
        {
            ComboBox comboBox = new ComboBox();
            comboBox.Items.AddRange(items);
            return comboBox;
        }

        private static Button NewButton(string text, System.EventHandler click)
        {
            Button button = new Button { Text = text, AutoSize = true };
            button.Click += click;
            return button;
        }

        /// <summary>
        /// 设计器支持所需的方法
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.colorDialog1 = new ColorDialog();
            this.listView1 = new ListView { View = View.Details, FullRowSelect = true, Dock = DockStyle.Fill };
            foreach (string header in "序号,IP,用户名,密码,设备名称,设备型号,新IP,子网掩码,网关,通道名称,通道名X,通道名Y,字体大小,OSD1,OSD1X,OSD1Y,登录,Y偏移".Split(','))
            {
                this.listView1.Columns.Add(header, 70);
            }
            this.listView1.ColumnClick += this.listView1_ColumnClick;
            this.listView2 = new ListView { View = View.Details, BackColor = Color.Silver, Dock = DockStyle.Bottom, Height = 160 };
            this.listView2.Columns.Add("日志", 900);

            TableLayoutPanel tableInputs = new TableLayoutPanel { Dock = DockStyle.Top, AutoSize = true, ColumnCount = 8 };
            Control[] inputs = {
                this.IPtextBox = new TextBox(),
                this.textBoxUserName = new TextBox(),
                this.textBoxPassword = new TextBox { PasswordChar = '*' },
                this.textBox2 = new TextBox { Text = "3000" },
                this.textBoxDevName = new TextBox(),
                this.textBoxDevType = new TextBox(),
                this.textBoxIPAddr = new TextBox(),
                this.textBoxSubMask = new TextBox(),
                this.textBoxGateWay = new TextBox(),
                this.textBoxChanName = new TextBox(),
                this.textBoxXName = new TextBox(),
                this.textBoxYName = new TextBox(),
                this.comboBoxSize = NewComboBox("16*16", "32*32", "48*48", "64*64"),
                this.textBoxOSD1 = new TextBox(),
                this.textBoxOSD1X = new TextBox(),
                this.textBoxOSD1Y = new TextBox(),
                this.comboBox_BMFS = NewComboBox("H.264", "H.265"),
                this.comboBox_MLSX = NewComboBox("640", "1024", "1280", "1536", "1792", "2048", "3072", "4096", "8192", "16384"),
                this.comboBox_FBL = NewComboBox("1280*720", "1280*960", "1600*900", "1920*1080", "2560*1920"),
                this.textBoxFBL_W = new TextBox(),
                this.textBoxFBL_H = new TextBox(),
                this.comboBox_ZL = NewComboBox("25"),
                this.textBox_IZJG = new TextBox(),
                this.comboBox_MLLX = NewComboBox("定码流", "变码流"),
                this.comboBox_TXZL = NewComboBox("最高", "较高", "中", "低", "较低", "最低"),
                this.comboBox_BMFZD = NewComboBox("低", "中", "高"),
                this.textBox_MLPH = new TextBox() };
            string[] labels = "IP地址,用户名,密码,等待(ms),设备名称,设备型号,新IP,子网掩码,网关,通道名称,通道名X,通道名Y,字体大小,OSD1,OSD1X,OSD1Y,编码方式,码流上限,分辨率,宽,高,帧率,I帧间隔,码流类型,图像质量,编码复杂度,平滑度".Split(',');
            for (int n = 0; n < inputs.Length; n++)
            {
                tableInputs.Controls.Add(new Label { Text = labels[n], AutoSize = true, Anchor = AnchorStyles.Left });
                tableInputs.Controls.Add(inputs[n]);
            }
            this.textBoxPassword.MouseEnter += this.textBoxPassword_MouseEnter;
            this.textBoxPassword.MouseLeave += this.textBoxPassword_MouseLeave;
            this.comboBox_FBL.SelectedValueChanged += this.comboBox_FBL_SelectedValueChanged;
            this.comboBox_MLLX.SelectedValueChanged += this.comboBox_MLLX_SelectedValueChanged;

            FlowLayoutPanel panelButtons = new FlowLayoutPanel { Dock = DockStyle.Top, AutoSize = true };
            panelButtons.Controls.AddRange(new Control[] {
                this.btnLogin = NewButton("登录设备 Login", this.btnLogin_Click),
                this.button18 = NewButton("上一个IP", this.button18_Click),
                this.button19 = NewButton("下一个IP", this.button19_Click),
                this.button20 = NewButton("在线检测", this.button20_Click_1),
                this.label77 = new Label { AutoSize = true, Anchor = AnchorStyles.Left },
                this.button23 = NewButton("扫描IP", this.button23_Click),
                this.button21 = NewButton("Ping", this.button21_Click),
                this.button25 = NewButton("网页登录", this.button25_Click),
                this.button26 = NewButton("网络连接", this.button26_Click),
                this.button24 = NewButton("SADP信息", this.button24_Click_1),
                this.button_DQFX = NewButton("读取主码流", this.button_DQFX_Click),
                this.button_SCMB = NewButton("生成模板", this.button_SCMB_Click),
                this.button_COPYP = NewButton("复制模板", this.button_COPYP_Click),
                this.button_COPYCMD = NewButton("复制命令", this.button_COPYCMD_Click),
                this.button_KSSZ = NewButton("开始设置", this.button_KSSZ_Click),
                this.button27 = NewButton("停止设置", this.button27_Click),
                this.button12 = NewButton("摄像机表", this.button12_Click_1),
                this.button4 = NewButton("打开目录", this.button4_Click_1),
                this.button3 = NewButton("清空日志", this.button3_Click_1),
                this.button16 = NewButton("颜色", this.button16_Click),
                this.pictureBox1 = new PictureBox { BorderStyle = BorderStyle.FixedSingle, Size = new Size(60, 23) } });
            this.pictureBox1.MouseEnter += this.pictureBox1_MouseEnter;
            this.pictureBox1.MouseLeave += this.pictureBox1_MouseLeave;
            this.pictureBox1.MouseClick += this.pictureBox1_MouseClick;

            this.ClientSize = new Size(1200, 720);
            this.Controls.AddRange(new Control[] { this.listView1, this.listView2, panelButtons, tableInputs });
            this.Text = "IP摄像机配置";
        }

        private ColorDialog colorDialog1;
        private ListView listView1, listView2;
        private PictureBox pictureBox1;
        public TextBox IPtextBox;
        private TextBox textBoxUserName, textBoxPassword, textBox2, textBoxDevName, textBoxDevType, textBoxIPAddr, textBoxSubMask, textBoxGateWay,
            textBoxChanName, textBoxXName, textBoxYName, textBoxOSD1, textBoxOSD1X, textBoxOSD1Y, textBoxFBL_W, textBoxFBL_H, textBox_IZJG, textBox_MLPH;
        private ComboBox comboBoxSize, comboBox_BMFS, comboBox_MLSX, comboBox_FBL, comboBox_ZL, comboBox_MLLX, comboBox_TXZL, comboBox_BMFZD;
        private Label label77;
        private Button btnLogin, button3, button4, button12, button16, button18, button19, button20, button21, button23, button24, button25, button26,
            button27, button_DQFX, button_SCMB, button_COPYP, button_COPYCMD, button_KSSZ;
    }
}
