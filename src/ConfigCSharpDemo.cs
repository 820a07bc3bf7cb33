/*
 * A WinForms tool that drives network cameras through CHCNetSDK. It can log in to one device, read
 * that device's main-stream compression settings into the form, write an XML streaming template
 * from those settings, and batch-change the network address of every camera listed in listView1.
 * The SDK login handle m_lUserID is shared by all of these paths; a negative value means no device
 * is logged in. NET_DVR_Init runs in the constructor before any other SDK call, and Dispose logs
 * out and cleans up. listView2 acts as a running log, and each handler scrolls it to its last
 * entry.
 */
using System;
using System.Drawing;
using System.Text;
using System.Windows.Forms;
using System.Runtime.InteropServices;

namespace ConfigCSharpDemo
{
    public partial class ConfigCSharpDemo : System.Windows.Forms.Form
    {
        /// <summary>
        /// True only when NET_DVR_Init succeeded. Dispose calls NET_DVR_Cleanup only in that case.
        /// </summary>
        private bool m_bInitSDK = false;
        /// <summary>
        /// Handle returned by NET_DVR_Login_V30; a negative value means not logged in. The manual
        /// login button and the batch loop both write it, and the batch loop sets it back to -1
        /// after each logged-in row.
        /// </summary>
        private Int32 m_lUserID = -1;
        /// <summary>
        /// Read from NET_DVR_GetLastError right after a failed SDK call, so it reports that call's
        /// error.
        /// </summary>
        private uint iLastErr = 0;
        private string strErr;
        /// <summary>
        /// Used as the renumbering counter in listView1_ColumnClick.
        /// </summary>
        private int i = 0;
        /// <summary>
        /// Holds only the thread started by button_KSSZ_Click, so button27_Click can reach it. The
        /// ping thread uses a local variable of the same name instead.
        /// </summary>
        private System.Threading.Thread myThread;//批量设置线程
        /// <summary>
        /// Refilled from the device in Set_tarIP before it is edited and written back.
        /// </summary>
        private CHCNetSDK.NET_DVR_NETCFG_V30 m_struNetCfg;
        /// <summary>
        /// Holds the last channel-1 compression settings read by button_DQFX_Click.
        /// </summary>
        private CHCNetSDK.NET_DVR_COMPRESSIONCFG_V30 m_struCompressCfg;
        private CHCNetSDK.NET_DVR_SADPINFO_LIST m_sadpcfg;

        public ConfigCSharpDemo()
        {
            InitializeComponent();
            // The array fields are allocated here, with MAX_ETHERNET and MAX_SADP_NUM entries, so
            // they exist before the structures are copied to unmanaged memory in Set_tarIP and
            // button24_Click_1.
            m_struNetCfg.struEtherNet = new CHCNetSDK.NET_DVR_ETHERNET[CHCNetSDK.MAX_ETHERNET];
            m_sadpcfg.struSadpInfo = new CHCNetSDK.NET_DVR_SADPINFO[CHCNetSDK.MAX_SADP_NUM];
            // Runs once for the form's lifetime. On failure only a message is shown, and the form
            // still opens.
            m_bInitSDK = CHCNetSDK.NET_DVR_Init();
            if (m_bInitSDK == false)
            {
                MessageBox.Show("NET_DVR_Init error!");
            }
        }

        /// <summary>
        /// Toggles the login state. With no handle it logs in using the text boxes. With a handle
        /// it logs out and clears the read-back fields. If logout fails, the handle and the button
        /// text stay as they were.
        /// </summary>
        private void btnLogin_Click(object sender, EventArgs e)
        {
            if (m_lUserID < 0)
            {
                CHCNetSDK.NET_DVR_DEVICEINFO_V30 DeviceInfo = new CHCNetSDK.NET_DVR_DEVICEINFO_V30();
                // The port is fixed at 8000. DeviceInfo is filled by the SDK but not read
                // afterwards.
                m_lUserID = CHCNetSDK.NET_DVR_Login_V30(IPtextBox.Text, 8000, textBoxUserName.Text, textBoxPassword.Text, ref DeviceInfo);
                if (m_lUserID < 0)
                {
                    iLastErr = CHCNetSDK.NET_DVR_GetLastError();
                    listView2.Items.Add(new ListViewItem(IPtextBox.Text + "登录失败, error code= " + iLastErr));
                }
                else
                {
                    listView2.Items.Add(new ListViewItem(IPtextBox.Text + "登录成功"));
                    btnLogin.Text = "注销设备 Logout";
                }
            }
            else if (CHCNetSDK.NET_DVR_Logout(m_lUserID))
            {
                // Cleared on logout so the boxes do not keep showing settings of a device that is
                // no longer connected.
                ParameterClear();
                btnLogin.Text = "登录设备 Login";
                listView2.Items.Add(new ListViewItem(IPtextBox.Text + "已经注销"));
                m_lUserID = -1;
            }
            listView2.EnsureVisible(listView2.Items.Count - 1);//适应文本字符串大小
        }

        /// <summary>
        /// 清除从设备读取的码流参数
        /// </summary>
        private void ParameterClear()
        {
            // Empties the fields filled by button_DQFX_Click and
            // comboBox_FBL_SelectedValueChanged. If button_SCMB_Click runs right after this, it
            // writes an empty videoCodecType and constantBitRate, VBR, Baseline, and no resolution
            // or fixedQuality elements.
            comboBox_BMFS.Text = "";
            comboBox_MLSX.Text = "";
            comboBox_FBL.Text = "";
            textBoxFBL_W.Text = "";
            textBoxFBL_H.Text = "";
            comboBox_ZL.Text = "";
            textBox_IZJG.Text = "";
            comboBox_MLLX.Text = "";
            comboBox_TXZL.Text = "";
            comboBox_BMFZD.Text = "";
        }

        /// <summary>
        /// 批量设置：逐行登录表中的摄像机，修改地址后注销
        /// </summary>
        public void IPC_SET_Function()
        {
            CheckForIllegalCrossThreadCalls = false;
            // Each row is read by column index in the order button19_Click builds it: 1 current
            // IP, 2 user, 3 password, 6 new IP, 7 mask, 8 gateway.
            foreach (ListViewItem row in listView1.Items)
            {
                // 每行在界面线程上执行：Mono下从工作线程滚动listView2会卡死；停止在两行之间生效
                Invoke(new MethodInvoker(delegate
                {
                    CHCNetSDK.NET_DVR_DEVICEINFO_V30 DeviceInfo = new CHCNetSDK.NET_DVR_DEVICEINFO_V30();
                    // Each row reuses the shared m_lUserID. Whatever the row's outcome, the value
                    // is negative again before the next row starts.
                    m_lUserID = CHCNetSDK.NET_DVR_Login_V30(row.SubItems[1].Text, 8000, row.SubItems[2].Text, row.SubItems[3].Text, ref DeviceInfo);
                    if (m_lUserID < 0)
                    {
                        iLastErr = CHCNetSDK.NET_DVR_GetLastError();
                        // Failed rows are shown in red in the log. listView1_ColumnClick later
                        // repaints every other log entry silver.
                        listView2.Items.Add(new ListViewItem(row.SubItems[1].Text + "登录失败, error code= " + iLastErr)).BackColor = Color.Red;
                    }
                    else
                    {
                        // The row's current address is passed along so Set_tarIP can skip rows
                        // whose target address equals it.
                        Set_tarIP(row.SubItems[1].Text, row.SubItems[6].Text, row.SubItems[7].Text, row.SubItems[8].Text);
                        // Logout follows at once. On success, Set_tarIP has already sent the
                        // reboot.
                        CHCNetSDK.NET_DVR_Logout(m_lUserID);
                        m_lUserID = -1;
                    }
                    listView2.EnsureVisible(listView2.Items.Count - 1);//适应文本字符串大小
                }));
            }
        }

        private void button_KSSZ_Click(object sender, EventArgs e)
        {
            // A new thread is made on every click, and only the latest one is stored in myThread.
            myThread = new System.Threading.Thread(new System.Threading.ThreadStart(IPC_SET_Function));
            myThread.Start();
        }

        /// <summary>
        /// Changes the device's network settings only when a target is given, it differs from the
        /// current address after trimming, and a login handle exists. A target that differs only by
        /// surrounding spaces counts as unchanged. The method reads the full network config,
        /// replaces the first Ethernet port's IP and mask and the gateway, turns off DHCP and
        /// PPPoE, writes the config back, and reboots the device on success.
        /// </summary>
        public void Set_tarIP(string IPaddressS, string TagIPaddr, string TagMaskadd, string GateIPaddr)
        {
            if (TagIPaddr != ""&&IPaddressS.Trim() != TagIPaddr.Trim()&&m_lUserID >= 0)//当设置IP和修改的不一致时，说明要改地址
            {
                uint dwReturned = 0;
                // One unmanaged buffer of the marshaled size is used for both the read and the
                // write. It is freed on the early-return path and at the end.
                int dwSize = Marshal.SizeOf(m_struNetCfg);
                IntPtr ptrNetcfg = Marshal.AllocHGlobal(dwSize);
                if(!CHCNetSDK.NET_DVR_GetDVRConfig(m_lUserID, CHCNetSDK.NET_DVR_GET_NETCFG_V30, -1, ptrNetcfg, (uint)dwSize, ref dwReturned))
                 {
                    // When the read fails, nothing is written: m_struNetCfg does not hold this
                    // device's settings, so writing it back would overwrite them.
                    iLastErr = CHCNetSDK.NET_DVR_GetLastError();
                    strErr = "获取网络参数失败(请先登录）, error code= " + iLastErr;
                    listView2.Items.Add(new ListViewItem(strErr));
                    listView2.EnsureVisible(listView2.Items.Count - 1);//适应文本字符串大小
                    Marshal.FreeHGlobal(ptrNetcfg);
                    return;
                 }
                else
                {
                    // The device's current values are copied in first, so every field not changed
                    // below is written back exactly as it was read.
                    m_struNetCfg = (CHCNetSDK.NET_DVR_NETCFG_V30)Marshal.PtrToStructure(ptrNetcfg, typeof(CHCNetSDK.NET_DVR_NETCFG_V30));
                }
                //IP先改地址
                m_struNetCfg.struEtherNet[0].struDVRIP.sIpV4 = TagIPaddr;
                m_struNetCfg.struGatewayIpAddr.sIpV4 = GateIPaddr;
                m_struNetCfg.struEtherNet[0].struDVRIPMask.sIpV4 = TagMaskadd;

                m_struNetCfg.byUseDhcp = 0;
                m_struNetCfg.struPPPoE.dwPPPOE = 0;
                // The edited structure goes back into the same buffer. fDeleteOld is false because
                // nothing in the buffer was allocated by an earlier StructureToPtr.
                Marshal.StructureToPtr(m_struNetCfg, ptrNetcfg, false);
                if (!CHCNetSDK.NET_DVR_SetDVRConfig(m_lUserID, CHCNetSDK.NET_DVR_SET_NETCFG_V30, -1, ptrNetcfg, (uint)dwSize))
                {
                    iLastErr = CHCNetSDK.NET_DVR_GetLastError();
                    strErr = "设置网络参数失败code= " + iLastErr;
                    listView2.Items.Add(new ListViewItem(strErr));
                    listView2.EnsureVisible(listView2.Items.Count - 1);//适应文本字符串大小
                }
                else
                {
                    listView2.Items.Add(new ListViewItem("设置网络参数成功！"));
                    // The reboot call's return value is not checked. The log line that follows
                    // names the new target address.
                    CHCNetSDK.NET_DVR_RebootDVR(m_lUserID);
                    listView2.Items.Add(new ListViewItem(TagIPaddr + "的摄像机重启中..."));//重启设备
                    listView2.EnsureVisible(listView2.Items.Count - 1);//适应文本字符串大小
                }
                Marshal.FreeHGlobal(ptrNetcfg);
            }
        }

        private void button12_Click(object sender, EventArgs e)
        {
            
        }

        private void listView2_MouseClick(object sender, MouseEventArgs e)
        {

        }


        private void button3_Click_1(object sender, EventArgs e)
        {
            // Clears only the log; the camera table in listView1 is untouched.
            listView2.Items.Clear();
        }

        //打开目录：
        private void button4_Click_1(object sender, EventArgs e)
        {
            // Opens the program's startup folder through the shell.
            System.Diagnostics.Process.Start(Application.StartupPath);
        }

        private void ConfigCSharpDemo_MouseEnter(object sender, EventArgs e)
        {
            
        }

        private void pictureBox1_MouseLeave(object sender, EventArgs e)
        {
            // Together with the MouseEnter handler below, this shows pictureBox1 only while the
            // pointer is over it, and hides it on click.
            pictureBox1.Visible = false;
        }

        private void pictureBox1_MouseClick(object sender, MouseEventArgs e)
        {
            pictureBox1.Visible = false;
        }

        private void pictureBox1_MouseEnter(object sender, EventArgs e)
        {
            pictureBox1.Visible = true;

        }

        private void button12_Click_1(object sender, EventArgs e)
        {
            try
            {
                // Opens the CSV with whatever program is associated with the file type. Any
                // failure to start, a missing file included, shows the same message.
                System.Diagnostics.Process.Start(Application.StartupPath + "\\IP摄像机表.csv");
            }
            catch
            {
                System.Windows.Forms.MessageBox.Show("没有安装Office或者WPS");
            }
           
        }

        private void ConfigCSharpDemo_Resize(object sender, EventArgs e)
        {
            
        }

        private void ConfigCSharpDemo_SizeChanged(object sender, EventArgs e)
        {

        }

        private void pictureBox2_Click(object sender, EventArgs e)
        {
            
        }

        private void button20_Click(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Reads the compression config of channel 1 and turns its numeric codes into the labels
        /// shown in the combo boxes. Does nothing when not logged in.
        /// </summary>
        private void button_DQFX_Click(object sender, EventArgs e)
        {
            //获取IPC主码流的码流大小：
            if (m_lUserID >=0)
            {
                uint dwReturned = 0;
                int dwSize = Marshal.SizeOf(m_struCompressCfg);
                IntPtr ptrCompresscfg = Marshal.AllocHGlobal(dwSize);
                // The current managed copy is placed in the buffer before the read. dwReturned is
                // not checked afterwards.
                Marshal.StructureToPtr(m_struCompressCfg, ptrCompresscfg, false);
                if(!CHCNetSDK.NET_DVR_GetDVRConfig(m_lUserID, CHCNetSDK.NET_DVR_GET_COMPRESSCFG_V30, 1, ptrCompresscfg, (uint)dwSize, ref dwReturned))
                {
                    // On failure the error box is shown and the fields keep what they hold.
                    iLastErr = CHCNetSDK.NET_DVR_GetLastError();
                    strErr = "NET_DVR_GET_DEVICECFG_V40 failed, error code= " + iLastErr;
                    System.Windows.Forms.MessageBox.Show(strErr);
                    Marshal.FreeHGlobal(ptrCompresscfg);
                    return;
                }
                else
                {
                    m_struCompressCfg = (CHCNetSDK.NET_DVR_COMPRESSIONCFG_V30)Marshal.PtrToStructure(ptrCompresscfg, typeof(CHCNetSDK.NET_DVR_COMPRESSIONCFG_V30));    
                }
                // The buffer is freed here, and everything below works on the managed copy.
                Marshal.FreeHGlobal(ptrCompresscfg);
                //编码方式：
                if(m_struCompressCfg.struNormHighRecordPara.byVideoEncType == 1)
                {
                    this.comboBox_BMFS.Text = "H.264";
                }
                else
                {
                    this.comboBox_BMFS.Text = "H.265";
                }
                //码流大小：
                switch(m_struCompressCfg.struNormHighRecordPara.dwVideoBitrate)
               {
                    case 16: this.comboBox_MLSX.Text = "640"; break;
                    case 19: this.comboBox_MLSX.Text = "1024"; break;
                    case 20: this.comboBox_MLSX.Text = "1280"; break;
                    case 21: this.comboBox_MLSX.Text = "1536"; break;
                    case 22: this.comboBox_MLSX.Text = "1792"; break;
                    case 23: this.comboBox_MLSX.Text = "2048"; break;
                    case 24: this.comboBox_MLSX.Text = "3072"; break;
                    case 25: this.comboBox_MLSX.Text = "4096"; break;
                    case 26: this.comboBox_MLSX.Text = "8192"; break;
                    case 27: this.comboBox_MLSX.Text = "16384"; break;
                    default:this.comboBox_MLSX.Text = "自定义值"; break;
                }
                //分辨率：
                switch(m_struCompressCfg.struNormHighRecordPara.byResolution)
                {
                    case 19: this.comboBox_FBL.Text = "1280*720"; break;
                    case 20: this.comboBox_FBL.Text = "1280*960"; break;
                    case 21: this.comboBox_FBL.Text = "1600*900"; break;
                    case 27: this.comboBox_FBL.Text = "1920*1080"; break;
                    case 28: this.comboBox_FBL.Text = "2560*1920"; break;
                    default: this.comboBox_FBL.Text = "不能识别";break;
                }
                //帧率
                if (m_struCompressCfg.struNormHighRecordPara.dwVideoFrameRate == 0)
                {
                    this.comboBox_ZL.Text = "25";
                }
                //I帧间隔：
                 this.textBox_IZJG.Text = m_struCompressCfg.struNormHighRecordPara.wIntervalFrameI.ToString();               
                //码流类型：
                if (m_struCompressCfg.struNormHighRecordPara.byBitrateType == 1)
                {
                    this.comboBox_MLLX.Text = "定码流";
                }
                else
                {
                    this.comboBox_MLLX.Text = "变码流";
                }
                //图像质量：
                if(m_struCompressCfg.struNormHighRecordPara.byPicQuality == 5)
                {
                    this.comboBox_TXZL.Text = "最低";
                }
                if(m_struCompressCfg.struNormHighRecordPara.byPicQuality == 4)
                {
                    this.comboBox_TXZL.Text = "较低";
                }
                if(m_struCompressCfg.struNormHighRecordPara.byPicQuality == 3)
                {
                    this.comboBox_TXZL.Text = "低";
                }
                if(m_struCompressCfg.struNormHighRecordPara.byPicQuality == 2)
                {
                    this.comboBox_TXZL.Text = "中";
                }
                if(m_struCompressCfg.struNormHighRecordPara.byPicQuality == 1)
                {
                    this.comboBox_TXZL.Text = "较高";
                }
                if (m_struCompressCfg.struNormHighRecordPara.byPicQuality == 0)
                {
                    this.comboBox_TXZL.Text = "最高";
                }
                //编码复杂度
                if (m_struCompressCfg.struNormHighRecordPara.byVideoEncComplexity == 0)
                {
                    this.comboBox_BMFZD.Text = "低";
                }
                else if (m_struCompressCfg.struNormHighRecordPara.byVideoEncComplexity == 1)
                {
                    this.comboBox_BMFZD.Text = "中";
                }
                else
                {
                    this.comboBox_BMFZD.Text = "高";
                }
                
            }

        }
        /// <summary>
        /// 生成模板
        /// </summary>
        private void button_SCMB_Click(object sender, EventArgs e)
        {
            // The template is written next to the executable, and an existing file is replaced.
            // Each element is built from the current text of the form fields.
            string filename = Application.StartupPath + "\\IPC_ISAPI_模板.xml";
            System.Xml.XmlTextWriter textWriter = new System.Xml.XmlTextWriter(filename, System.Text.Encoding.UTF8);
            textWriter.Formatting = System.Xml.Formatting.Indented;
            // Passing false writes standalone="no" in the XML declaration.
            textWriter.WriteStartDocument(false); //写Xml文件头部
            textWriter.WriteStartElement("StreamingChannel");
            textWriter.WriteAttributeString("version", "2.0");
            textWriter.WriteAttributeString("xmlns", "http://www.hikvision.com/ver20/XMLSchema");
            textWriter.WriteStartElement("Video");
            textWriter.WriteElementString("enabled","true");//是否启动主码流
            //编码方式
            if (comboBox_BMFS.Text == "H.264")
            {
                textWriter.WriteElementString("videoCodecType", "H.264");
            }
            else if(comboBox_BMFS.Text == "H.265")
            {
                textWriter.WriteElementString("videoCodecType", "H.265");
            }
            else
            {
                textWriter.WriteElementString("videoCodecType",comboBox_BMFS.Text);//编码方式
            }
            textWriter.WriteElementString("videoScanType", "progressive");//扫描方式
            //分辨率
            if (textBoxFBL_W.Text != "" && textBoxFBL_H.Text != "")
            {
                textWriter.WriteElementString("videoResolutionWidth", textBoxFBL_W.Text);//宽
                textWriter.WriteElementString("videoResolutionHeight", textBoxFBL_H.Text);//高
            }
            //码流类型
            if(comboBox_MLLX.Text == "定码流")
            {
                textWriter.WriteElementString("videoQualityControlType", "CBR");
            }
            else
            {
                textWriter.WriteElementString("videoQualityControlType", "VBR");
            }
              // The bitrate box text is written as it is, for example "2048".
              textWriter.WriteElementString("constantBitRate", comboBox_MLSX.Text);//码流上线
             //图像质量
             if(comboBox_TXZL.Text == "最低")
             {
                textWriter.WriteElementString("fixedQuality", "1");//图像质量
             }
            if (comboBox_TXZL.Text == "较低")
            {
                textWriter.WriteElementString("fixedQuality", "20");//图像质量
            }
            if (comboBox_TXZL.Text == "低")
            {
                textWriter.WriteElementString("fixedQuality", "40");//图像质量
            }
            if (comboBox_TXZL.Text == "中")
            {
                textWriter.WriteElementString("fixedQuality", "60");//图像质量
            }
            if (comboBox_TXZL.Text == "较高")
            {
                textWriter.WriteElementString("fixedQuality", "80");//图像质量
            }
            if (comboBox_TXZL.Text == "最高")
            {
                textWriter.WriteElementString("fixedQuality", "100");//图像质量
             }

            // The frame-rate and key-frame values are constants here.
            textWriter.WriteElementString("maxFrameRate", "2500");  //帧率
            textWriter.WriteElementString("keyFrameInterval", "2000");//I帧间隔
            textWriter.WriteElementString("snapShotImageType", "JPEG");//抓图类型
            //编码复杂度
            if (comboBox_BMFZD.Text == "中")
            {
                textWriter.WriteElementString("H264Profile", "Main");
            }
            else
            {
                textWriter.WriteElementString("H264Profile", "Baseline");
            }
               // GovLength takes the I-frame interval that button_DQFX_Click read from
               // wIntervalFrameI.
               textWriter.WriteElementString("GovLength", textBox_IZJG.Text);//GOP大小
               textWriter.WriteElementString("PacketType", "PS");//打包格式
               textWriter.WriteElementString("PacketType", "RTP");//打包格式
               textWriter.WriteElementString("smoothing", textBox_MLPH.Text);//平滑度
            textWriter.WriteEndElement();

            //结束
            textWriter.Flush();
            textWriter.Close();
        }

        private void button_SZIPC_Click(object sender, EventArgs e)
        {

        }

        private void button_COPYP_Click(object sender, EventArgs e)
        {
            string wSource;
            try
            {
                // Reads the file button_SCMB_Click writes. Only a missing file is turned into the
                // prompt to generate the template first.
                wSource = System.IO.File.ReadAllText(Application.StartupPath + "\\IPC_ISAPI_模板.xml");
            }
            catch (System.IO.FileNotFoundException)
            {
                System.Windows.Forms.MessageBox.Show("请先生成模板");
                return;
            }
            Clipboard.SetDataObject(wSource);
        }

        private void button_COPYCMD_Click(object sender, EventArgs e)
        {
            // This request line targets channel 1, the same channel button_DQFX_Click reads.
            Clipboard.SetDataObject("PUT /ISAPI/Streaming/channels/1");
        }

        private void comboBox_FBL_SelectedValueChanged(object sender, EventArgs e)
        {
            // Splits at the last '*'. For "1920*1080" the '*' is at index 4, so the width is
            // "1920". The height starts at index 4+1=5 with length 9-4-1=4, which gives "1080".
            this.textBoxFBL_W.Text = comboBox_FBL.Text.Substring(0, comboBox_FBL.Text.LastIndexOf("*"));//第0位开始，到"*"所在位置      
            this.textBoxFBL_H.Text = comboBox_FBL.Text.Substring((textBoxFBL_W.Text.Length + 1), (comboBox_FBL.Text.Length - textBoxFBL_W.Text.Length - 1));//首先获取长度，然后从"*"开始+1        
        }

        private void comboBox_MLLX_SelectedValueChanged(object sender, EventArgs e)
        {
            // The quality box is enabled only for the VBR label.
            if (comboBox_MLLX.Text == "变码流")
            {
                comboBox_TXZL.Enabled = true;
            }
            else
            {
                comboBox_TXZL.Enabled = false;
            }
        }

        private void textBoxPassword_MouseEnter(object sender, EventArgs e)
        {
            // The password is shown in plain text while the pointer is over the box and masked
            // again when it leaves.
            textBoxPassword.PasswordChar = '\0';
        }

        private void textBoxPassword_MouseLeave(object sender, EventArgs e)
        {
            textBoxPassword.PasswordChar = '*'; 
        }



        /// <summary>
        /// Steps the last octet of the IP box down by one and wraps 1 to 254: j becomes 255, and
        /// 255-1 is written. It also clears the online-status label.
        /// </summary>
        private void button18_Click(object sender, EventArgs e)
        {
            int i = IPtextBox.Text.LastIndexOf(".");
            int j = Convert.ToInt32(IPtextBox.Text.Substring(i + 1, IPtextBox.Text.Length - i - 1));
            if (j == 1)
            {
                j = 255;
            }
            string s = IPtextBox.Text.Substring(0, i + 1) + (j - 1);
            IPtextBox.Text = s;
            label77.Text = "";
        }

        /// <summary>
        /// Steps the last octet up by one and wraps 254 to 1, because j is set to 0 and then 1 is
        /// written. It then logs out any current device and appends a listView1 row that holds the
        /// new address and the form's current field values.
        /// </summary>
        private void button19_Click(object sender, EventArgs e)
        {
            int i = IPtextBox.Text.LastIndexOf(".");
            int j = Convert.ToInt32(IPtextBox.Text.Substring(i + 1, IPtextBox.Text.Length - i - 1));
            if (j == 254)
            {
                j = 0;
            }
            string s = IPtextBox.Text.Substring(0, i + 1) + (j + 1);
            IPtextBox.Text = s;
            label77.Text = "";
            // The cleanup runs only when the logout call returns true.
            if (CHCNetSDK.NET_DVR_Logout(m_lUserID) == true)
            {
                // 设置相关信息
                ParameterClear();
                btnLogin.Text = "登录设备 Login";
                listView2.Items.Add(new ListViewItem(IPtextBox.Text + "已经注销"));//IP注销信息
                listView2.EnsureVisible(listView2.Items.Count - 1);//适应文本字符串大小
                m_lUserID = -1;
            }           
            ListViewItem item = new ListViewItem();
            item.ImageIndex = i;
            // The row number is count+1, so it runs 1..n while rows are only added.
            // listView1_ColumnClick renumbers the rows after a reorder.
            item.Text = (listView1.Items.Count + 1).ToString();
            // Column order here must match the indexes IPC_SET_Function reads: 1 address, 2 user,
            // 3 password, 6 to 8 new IP, mask and gateway.
            item.SubItems.Add(s);
            item.SubItems.Add(textBoxUserName.Text);
            item.SubItems.Add(textBoxPassword.Text);
            item.SubItems.Add(textBoxDevName.Text);
            item.SubItems.Add(textBoxDevType.Text);
            item.SubItems.Add(textBoxIPAddr.Text);
            item.SubItems.Add(textBoxSubMask.Text);
            item.SubItems.Add(textBoxGateWay.Text);
            item.SubItems.Add(textBoxChanName.Text);
            item.SubItems.Add(textBoxXName.Text);
            item.SubItems.Add(textBoxYName.Text);
            item.SubItems.Add(comboBoxSize.SelectedIndex.ToString());
            item.SubItems.Add(textBoxOSD1.Text);
            item.SubItems.Add(textBoxOSD1X.Text);
            item.SubItems.Add(textBoxOSD1Y.Text);
            item.SubItems.Add("1");//成功登录标记位
            item.SubItems.Add("1");//Y通道y偏移标记位
            listView1.Items.Add(item);           
        }

        private void button25_Click(object sender, EventArgs e)
        {
            // Opens the device's web page, waits the number of milliseconds given in textBox2,
            // then types the user name, Tab, the password and Enter into whichever window has
            // focus.
            System.Diagnostics.Process.Start("http://"+ IPtextBox.Text);
            System.Threading.Thread.Sleep(Int32.Parse(textBox2.Text));
            // SendKeys reads + ^ % ~ ( ) { } [ ] as key codes, so each is sent in braces to be
            // typed as it is.
            System.Windows.Forms.SendKeys.Send(System.Text.RegularExpressions.Regex.Replace(textBoxUserName.Text, "[+^%~(){}\\[\\]]", "{$0}"));
            System.Windows.Forms.SendKeys.SendWait("{TAB}");
            // A short pause after Tab before the password is typed.
            System.Threading.Thread.Sleep(500);
            System.Windows.Forms.SendKeys.Send(System.Text.RegularExpressions.Regex.Replace(textBoxPassword.Text, "[+^%~(){}\\[\\]]", "{$0}"));
            System.Windows.Forms.SendKeys.SendWait("{ENTER}");
        }

        /// <summary>
        /// Renumbers column 0 of every listView1 row as 1..n, then paints log entries 0, 2, 4 and
        /// so on silver. With five entries, that means entries 0, 2 and 4.
        /// </summary>
        private void listView1_ColumnClick(object sender, ColumnClickEventArgs e)
        {
            //序号复位
            for (i = 0; i < listView1.Items.Count; i++)
            {
               listView1.Items[i].SubItems[0].Text = (i+1).ToString();
            }
            //清除listview2里面错配ip的背景颜色
            for (int m = 0; m < listView2.Items.Count; m = m + 2)
            {
                listView2.Items[m].BackColor = Color.Silver;
            }
        }

        private void button26_Click(object sender, EventArgs e)
        {
            // Opens the Windows network connections panel.
            System.Diagnostics.Process.Start("ncpa.cpl");
        }

        private void button27_Click(object sender, EventArgs e)
        {
            // Only the thread from the most recent button_KSSZ_Click is reachable here.
            if (myThread != null)
            {
                myThread.Abort();
            }
        }

        private void panel9_Paint(object sender, PaintEventArgs e)
        {

        }

        private void splitContainer1_SplitterMoved(object sender, SplitterEventArgs e)
        {

        }

        private void button16_Click(object sender, EventArgs e)
        {
            // The dialog result is not checked, so a cancelled dialog still applies
            // colorDialog1.Color, which keeps its previous value.
            this.colorDialog1.ShowDialog();
            this.button16.BackColor = colorDialog1.Color;           
        }

        private void button20_Click_1(object sender, EventArgs e)
        {
            // Runs ping_IP on its own thread so the blocking Ping.Send does not freeze the form.
            System.Threading.Thread myThread = new System.Threading.Thread(new System.Threading.ThreadStart(ping_IP));
            myThread.Start();

        }

        public void ping_IP()
        {
            CheckForIllegalCrossThreadCalls=false; 
            System.Net.NetworkInformation.Ping ping = new System.Net.NetworkInformation.Ping();
            // Send blocks until a reply arrives or it times out, which is why this runs off the UI
            // thread. It throws for a host name that cannot be resolved, which counts as offline.
            try
            {
                if (ping.Send(IPtextBox.Text).Status == System.Net.NetworkInformation.IPStatus.Success)
                {
                    label77.ForeColor = Color.LightSeaGreen;
                    label77.Text = "设备在线";
                }
                else
                {
                    label77.ForeColor = Color.Red;
                    label77.Text = "设备不在线";
                }

                Console.WriteLine(ping.Send(IPtextBox.Text).Status);
            }
            catch (Exception)
            {
                label77.ForeColor = Color.Red;
                label77.Text = "设备不在线";
            }
        }

        private void button21_Click(object sender, EventArgs e)
        {
            System.Net.IPAddress address;
            // Continues only for text that parses as an IP address.
            if (!System.Net.IPAddress.TryParse(IPtextBox.Text, out address))
            {
                return;
            }
            // Opens a console, waits 300 ms, then types a continuous ping for the address into the
            // window that has focus.
            System.Diagnostics.Process.Start("cmd.exe");
            System.Threading.Thread.Sleep(300);
            System.Windows.Forms.SendKeys.Send("ping " + IPtextBox.Text + " -t");
            System.Windows.Forms.SendKeys.SendWait("{ENTER}");
        }

        private void button23_Click(object sender, EventArgs e)
        {
            // The scan form gets this form and the current IP box text.
            FormScanIP myFormScanIP = new FormScanIP(this);//将本窗体作为参数传递过去，所以FormScanIP构造函数需要传递参数
            myFormScanIP.form1_CIP = IPtextBox.Text;
            myFormScanIP.Show();
        }

        private void button24_Click(object sender, EventArgs e)
        {

        }
        //获取SADP信息
        private void button24_Click_1(object sender, EventArgs e)
        {
            // Copies m_sadpcfg into unmanaged memory, asks the SDK to fill it with the SADP list
            // for the current login, reads it back, and prints fields of the first entry to the
            // console.
            IntPtr ptrTmp1 = Marshal.AllocHGlobal(Marshal.SizeOf(m_sadpcfg));
            //NET_DVR_SADPINFO_LIST结构体转内存
            Marshal.StructureToPtr(m_sadpcfg, ptrTmp1, false);
            if (!CHCNetSDK.NET_DVR_GetSadpInfoList(m_lUserID, ptrTmp1))
            {
                iLastErr = CHCNetSDK.NET_DVR_GetLastError();
                strErr = "获取IPC参数错误, error code= " + iLastErr;
                listView2.Items.Add(new ListViewItem(strErr));
                listView2.EnsureVisible(listView2.Items.Count - 1);//适应文本字符串大小
            }
            // This runs on both paths. After a failure the buffer holds only what StructureToPtr
            // copied, so m_sadpcfg keeps its earlier content.
            m_sadpcfg = (CHCNetSDK.NET_DVR_SADPINFO_LIST)Marshal.PtrToStructure(ptrTmp1, typeof(CHCNetSDK.NET_DVR_SADPINFO_LIST));
            Marshal.FreeHGlobal(ptrTmp1);

            Console.WriteLine(m_sadpcfg.struSadpInfo[0].chSerialNo);
            Console.WriteLine(m_sadpcfg.struSadpInfo[0].chSoftwareVersion);
            Console.WriteLine(m_sadpcfg.struSadpInfo[0].struIP.sIpV4);
            Console.WriteLine(m_sadpcfg.struSadpInfo[0].struDnsServer1IpAddr.sIpV4);
            Console.WriteLine(m_sadpcfg.struSadpInfo[0].struGatewayIpAddr.sIpV4);
        }

        private void textBox2_TextChanged(object sender, EventArgs e)
        {

        }

        private void label60_Click(object sender, EventArgs e)
        {

        }
        /// <summary>
        /// An open device is logged out before NET_DVR_Cleanup, and cleanup runs only if init
        /// succeeded. The designer components are disposed afterwards.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (m_lUserID >= 0)
            {
                CHCNetSDK.NET_DVR_Logout(m_lUserID);
            }
            if (m_bInitSDK == true)
            {
                CHCNetSDK.NET_DVR_Cleanup();
            }
            if (disposing && (components != null))
            { 
                components.Dispose(); 
            } 
            base.Dispose(disposing); 
        }
    }
}
