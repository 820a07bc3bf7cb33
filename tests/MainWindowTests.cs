/*
 * Drives the main window end to end against the stub SDK, much as a user would. Controls are found
 * by field name through reflection, filled in and clicked. Results are read from private fields,
 * the log list, the table, the clipboard and console output. xUnit makes a new instance for each
 * test, so each test gets a freshly shown window, which Dispose closes. Tests run one at a time
 * because the stub keeps static camera and login state and the tests share the clipboard and
 * Console.Out.
 */
using System;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using System.Xml.Linq;
using Xunit;
using MainWindow = ConfigCSharpDemo.ConfigCSharpDemo;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace ConfigCSharpDemo.Tests
{
    public class MainWindowTests : IDisposable
    {
        private readonly MainWindow form = new MainWindow();

        public MainWindowTests()
        {
            // The window must be shown: its handle has to exist for Invoke, and PerformClick only
            // clicks a button that can be selected, which needs it to be visible.
            form.Show();
        }

        public void Dispose()
        {
            form.Close();
        }

        /// <summary>
        /// Finds an instance field of any visibility by its exact name. A missing name makes
        /// GetField return null and the test fail with a NullReferenceException.
        /// </summary>
        private static T Field<T>(object owner, string name)
        {
            return (T)owner.GetType().GetField(name, BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance).GetValue(owner);
        }

        /// <summary>
        /// Calls the control's protected On... method, so its event fires as if the user had acted,
        /// without moving a mouse.
        /// </summary>
        private static void Raise(Control control, string onEvent, EventArgs args)
        {
            control.GetType().GetMethod(onEvent, BindingFlags.NonPublic | BindingFlags.Instance).Invoke(control, new object[] { args });
        }

        /// <summary>
        /// Polls up to 3000 times at 20 ms (about a minute), pumping messages so that worker
        /// threads' Invoke calls can run on this thread. It asserts at the end, so a timeout fails
        /// the test.
        /// </summary>
        private static void WaitFor(Func<bool> done)
        {
            for (int n = 0; n < 3000 && !done(); n++)
            {
                Application.DoEvents();
                Thread.Sleep(20);
            }
            Assert.True(done());
        }

        private T Get<T>(string name)
        {
            return Field<T>(form, name);
        }

        private string Text(string name)
        {
            return Get<Control>(name).Text;
        }

        private void Set(string name, string text)
        {
            Get<Control>(name).Text = text;
        }

        private void Click(string button)
        {
            Get<Button>(button).PerformClick();
        }

        private ListViewItem[] Log()
        {
            return Get<ListView>("listView2").Items.Cast<ListViewItem>().ToArray();
        }

        private string LogText()
        {
            return string.Join("\n", Log().Select(item => item.Text));
        }

        private void Login(string address, string user, string password)
        {
            Set("IPtextBox", address);
            Set("textBoxUserName", user);
            Set("textBoxPassword", password);
            Click("btnLogin");
        }

        private string[] StreamFields()
        {
            // The order is encoding, bitrate cap, resolution, frame rate, I-frame interval,
            // bitrate type, image quality and complexity, matching the expected arrays below.
            // Select(Text) uses this class's Text(string).
            return new[] { "comboBox_BMFS", "comboBox_MLSX", "comboBox_FBL", "comboBox_ZL", "textBox_IZJG", "comboBox_MLLX", "comboBox_TXZL", "comboBox_BMFZD" }.Select(Text).ToArray();
        }

        [Fact]
        public void StartInitialisesTheSdkAndCloseLogsOut()
        {
            // The SDK is already set up by the time the window is shown.
            Assert.True(Get<bool>("m_bInitSDK"));
            Login("127.0.0.64", "admin", "abc12345");
            int userID = Get<int>("m_lUserID");
            form.Close();
            // Closing the window logged this handle out, so the stub no longer knows the ID and a
            // second logout returns false.
            Assert.False(CHCNetSDK.NET_DVR_Logout(userID));
        }

        [Fact]
        public void LoginLogsTheResultAndTheSameButtonLogsOut()
        {
            Login("127.0.0.64", "admin", "wrong");
            Assert.Equal(-1, Get<int>("m_lUserID"));
            // A wrong password logs "<address>登录失败, error code= <code>" with the stub's password
            // error, and the user ID stays -1.
            Assert.Equal("127.0.0.64登录失败, error code= " + CHCNetSDK.NET_DVR_PASSWORD_ERROR, Log().Last().Text);

            Login("127.0.0.64", "admin", "abc12345");
            Assert.True(Get<int>("m_lUserID") >= 0);
            Assert.Equal("127.0.0.64登录成功", Log().Last().Text);
            Click("button_DQFX");
            Assert.Equal("1920", Text("textBoxFBL_W"));

            // While logged in, the login button logs out, restores its caption and clears every
            // stream field.
            Click("btnLogin");
            Assert.Equal(-1, Get<int>("m_lUserID"));
            Assert.Equal("登录设备 Login", Text("btnLogin"));
            Assert.Equal("127.0.0.64已经注销", Log().Last().Text);
            Assert.All(StreamFields().Concat(new[] { Text("textBoxFBL_W"), Text("textBoxFBL_H") }), Assert.Empty);
        }

        [Fact]
        public void ReadingTheMainStreamFillsTheStreamFieldsOfEachCamera()
        {
            Login("127.0.0.64", "admin", "abc12345");
            Click("button_DQFX");
            Assert.Equal(new[] { "H.264", "2048", "1920*1080", "25", "50", "定码流", "中", "中" }, StreamFields());
            Click("btnLogin");

            Login("127.0.0.66", "operator", "pass4321");
            Click("button_DQFX");
            // Values of this camera that match no list entry are expected as these placeholder
            // texts or as an empty frame rate.
            Assert.Equal(new[] { "H.264", "自定义值", "不能识别", "", "100", "变码流", "最低", "低" }, StreamFields());
        }

        [Fact]
        public void ResolutionIsSplitIntoWidthAndHeight()
        {
            // Selecting an item fires SelectedValueChanged, whose handler splits "2560*1920" at
            // the star into width and height.
            Get<ComboBox>("comboBox_FBL").SelectedItem = "2560*1920";
            Assert.Equal("2560", Text("textBoxFBL_W"));
            Assert.Equal("1920", Text("textBoxFBL_H"));
        }

        [Fact]
        public void ImageQualityIsEnabledOnlyForVariableBitrate()
        {
            ComboBox bitrateType = Get<ComboBox>("comboBox_MLLX");
            // Constant bitrate disables the image-quality list; variable bitrate enables it again.
            bitrateType.SelectedItem = "定码流";
            Assert.False(Get<ComboBox>("comboBox_TXZL").Enabled);
            bitrateType.SelectedItem = "变码流";
            Assert.True(Get<ComboBox>("comboBox_TXZL").Enabled);
        }

        [Fact]
        public void TemplateIsWrittenFromTheStreamFieldsAndCopied()
        {
            Set("comboBox_BMFS", "H.265");
            // Resolution is selected rather than typed so that the split handler fills width 1280
            // and height 720, which reach the template.
            Get<ComboBox>("comboBox_FBL").SelectedItem = "1280*720";
            Set("comboBox_MLLX", "定码流");
            Set("comboBox_MLSX", "4096");
            Set("comboBox_TXZL", "较低");
            Set("comboBox_BMFZD", "中");
            Set("textBox_IZJG", "50");
            Set("textBox_MLPH", "60");
            Click("button_SCMB");
            // The template goes to the startup folder and is deleted at the end. An assertion that
            // fails earlier leaves the file behind.
            string file = Path.Combine(Application.StartupPath, "IPC_ISAPI_模板.xml");
            XElement video = XDocument.Load(file).Root.Elements().Single();
            // Compares the single child element's children in document order as name=value pairs,
            // so a reordered or renamed element fails too.
            Assert.Equal("enabled=true videoCodecType=H.265 videoScanType=progressive videoResolutionWidth=1280 videoResolutionHeight=720 " +
                "videoQualityControlType=CBR constantBitRate=4096 fixedQuality=20 maxFrameRate=2500 keyFrameInterval=2000 snapShotImageType=JPEG " +
                "H264Profile=Main GovLength=50 PacketType=PS PacketType=RTP smoothing=60",
                string.Join(" ", video.Elements().Select(e => e.Name.LocalName + "=" + e.Value)));

            Click("button_COPYP");
            Assert.Equal(File.ReadAllText(file), Clipboard.GetText());
            Click("button_COPYCMD");
            Assert.Equal("PUT /ISAPI/Streaming/channels/1", Clipboard.GetText());
            File.Delete(file);
        }

        [Fact]
        public void PreviousAndNextWrapAroundAndNextLogsOutAndAddsARow()
        {
            Set("IPtextBox", "127.0.0.1");
            // Previous from .1 wraps round to .254.
            Click("button18");
            Assert.Equal("127.0.0.254", Text("IPtextBox"));

            Login("127.0.0.64", "admin", "abc12345");
            Set("textBoxIPAddr", "127.0.0.74");
            // Next advances the address, logs out the open session and adds a table row. The
            // logout message already names the advanced address .65.
            Click("button19");
            Assert.Equal(-1, Get<int>("m_lUserID"));
            Assert.Equal("127.0.0.65已经注销", Log().Last().Text);
            Set("IPtextBox", "127.0.0.254");
            Click("button19");
            // Next from .254 wraps round to .1.
            Assert.Equal("127.0.0.1", Text("IPtextBox"));

            ListViewItem[] rows = Get<ListView>("listView1").Items.Cast<ListViewItem>().ToArray();
            Assert.Equal(new[] { "1", "2" }, rows.Select(row => row.Text));
            // Sub-items follow the table headers: 1 is the IP, 2 the user, 3 the password and 6
            // the new IP.
            Assert.Equal(new[] { "127.0.0.65", "admin", "abc12345" }, new[] { 1, 2, 3 }.Select(n => rows[0].SubItems[n].Text));
            Assert.Equal("127.0.0.74", rows[0].SubItems[6].Text);
            Assert.Equal("127.0.0.1", rows[1].SubItems[1].Text);
        }

        [Fact]
        public void ColumnClickRenumbersTheTableAndResetsTheLogColour()
        {
            Set("IPtextBox", "127.0.0.1");
            Click("button19");
            Click("button19");
            Click("button19");
            ListView table = Get<ListView>("listView1");
            // With three rows numbered 1 to 3, removing the first leaves "2" and "3". A column
            // click must renumber them to 1 and 2.
            table.Items.RemoveAt(0);
            Get<ListView>("listView2").Items.Add("x").BackColor = Color.Red;
            Raise(table, "OnColumnClick", new ColumnClickEventArgs(0));
            Assert.Equal(new[] { "1", "2" }, table.Items.Cast<ListViewItem>().Select(row => row.Text));
            Assert.Equal(Color.Silver, Log()[0].BackColor);
        }

        [Fact]
        public void BatchChangesTheAddressOfEachRowAndLogsFailures()
        {
            Set("textBoxUserName", "admin");
            Set("textBoxPassword", "abc12345");
            Set("textBoxIPAddr", "127.0.0.74");
            Set("textBoxSubMask", "255.0.0.0");
            Set("textBoxGateWay", "127.0.0.1");
            Set("IPtextBox", "127.0.0.63");
            // Builds two rows: .64 with the right password and .65 with a wrong one.
            Click("button19");
            Set("textBoxPassword", "wrong");
            Click("button19");
            Click("button_KSSZ");
            // The batch runs on the window's myThread; the test waits for that thread to end.
            WaitFor(() => !Get<Thread>("myThread").IsAlive);

            ListViewItem failure = Log().Last();
            Assert.Equal("127.0.0.65登录失败, error code= " + CHCNetSDK.NET_DVR_PASSWORD_ERROR, failure.Text);
            // Failures are highlighted with a colour other than the default silver.
            Assert.NotEqual(Color.Silver, failure.BackColor);
            Login("127.0.0.64", "admin", "abc12345");
            // Camera .64 was moved to .74, so logging in at the old address fails and at the new
            // one succeeds.
            Assert.Equal(-1, Get<int>("m_lUserID"));
            Login("127.0.0.74", "admin", "abc12345");
            Assert.True(Get<int>("m_lUserID") >= 0);

            // the reboot ends the handle: the next read fails and nothing is written
            form.Set_tarIP("127.0.0.74", "127.0.0.75", "255.0.0.0", "127.0.0.1");
            form.Set_tarIP("127.0.0.75", "127.0.0.76", "255.0.0.0", "127.0.0.1");
            // The message carries the stub's not-logged-in code.
            Assert.Equal("获取网络参数失败(请先登录）, error code= " + CHCNetSDK.NET_DVR_USER_NOT_LOGIN, Log().Last().Text);
        }

        [Fact]
        public void StopAbortsTheRunningBatch()
        {
            Click("button27");
            Set("IPtextBox", "127.0.0.1");
            // Three hundred presses from .1 give 300 rows. Most have no camera in the stub, so a
            // finished batch would log at least one line for each row.
            for (int n = 0; n < 300; n++)
            {
                Click("button19");
            }
            Click("button_KSSZ");
            Click("button27");
            WaitFor(() => !Get<Thread>("myThread").IsAlive);
            // Stopping straight after the start must end the thread before every row has logged.
            Assert.True(Log().Length < 300);
        }

        [Fact]
        public void OnlineCheckPingsTheAddress()
        {
            Set("IPtextBox", "127.0.0.1");
            Click("button20");
            WaitFor(() => Text("label77") != "");
            Assert.Equal("设备在线", Text("label77"));

            // A malformed address is reported as offline.
            Set("IPtextBox", "127.0.0..1");
            Set("label77", "");
            Click("button20");
            WaitFor(() => Text("label77") != "");
            Assert.Equal("设备不在线", Text("label77"));
        }

        [Fact]
        public void ScanListsAnsweringAddressesAndReturnsTheChosenOne()
        {
            Set("IPtextBox", "127.0.0.1");
            Click("button23");
            FormScanIP scan = Application.OpenForms.OfType<FormScanIP>().Single();
            // Loopback addresses answer pings, so the stub camera's .64 is among the results once
            // the label reports the end of the scan.
            WaitFor(() => Field<Label>(scan, "label1").Text.StartsWith("扫描结束"));
            ListBox found = Field<ListBox>(scan, "listBox1");
            Assert.Contains("127.0.0.64", found.Items.Cast<string>());
            found.SelectedItem = "127.0.0.64";
            Raise(found, "OnDoubleClick", EventArgs.Empty);
            Assert.Equal("127.0.0.64", Text("IPtextBox"));
            scan.Close();

            // An empty address is refused without scanning, and the list stays empty.
            Set("IPtextBox", "");
            Click("button23");
            scan = Application.OpenForms.OfType<FormScanIP>().Single();
            WaitFor(() => Field<Label>(scan, "label1").Text != "");
            Assert.Equal("IP地址无效，未扫描", Field<Label>(scan, "label1").Text);
            Assert.Empty(Field<ListBox>(scan, "listBox1").Items);
            scan.Close();
        }

        [Fact]
        public void SadpInformationIsPrintedOrItsErrorLogged()
        {
            StringWriter console = new StringWriter();
            Console.SetOut(console);
            // Clicked before any login, so the stub's not-logged-in error becomes the first log
            // line.
            Click("button24");
            Login("127.0.0.64", "admin", "abc12345");
            Click("button24");
            // Restores standard output before asserting, so a failure does not leave later output
            // captured.
            Console.SetOut(new StreamWriter(Console.OpenStandardOutput()) { AutoFlush = true });
            Assert.Equal("获取IPC参数错误, error code= " + CHCNetSDK.NET_DVR_USER_NOT_LOGIN, Log()[0].Text);
            // Expects blank lines, then the first camera's serial, version, address, DNS server
            // and gateway, one per line; carriage returns are removed so the line endings do not
            // matter.
            Assert.Equal("\n\n\n\n\nSN20260001\nV5.5.0\n127.0.0.64\n127.0.0.53\n127.0.0.1\n", console.ToString().Replace("\r", ""));
        }

        [Fact]
        public void ClearLogEmptiesTheLog()
        {
            // The failed login adds a log line that the clear button must remove.
            Login("127.0.0.64", "admin", "wrong");
            Click("button3");
            Assert.Empty(Log());
        }

        [Fact]
        public void HoverShowsThePasswordAndThePicture()
        {
            TextBox password = Get<TextBox>("textBoxPassword");
            Raise(password, "OnMouseEnter", EventArgs.Empty);
            // Hovering sets PasswordChar to '\0', which shows the password as plain text; leaving
            // masks it with '*' again.
            Assert.Equal('\0', password.PasswordChar);
            Raise(password, "OnMouseLeave", EventArgs.Empty);
            Assert.Equal('*', password.PasswordChar);
            PictureBox picture = Get<PictureBox>("pictureBox1");
            Raise(picture, "OnMouseLeave", EventArgs.Empty);
            // The picture hides when the mouse leaves it and shows again when the mouse enters.
            Assert.False(picture.Visible);
            Raise(picture, "OnMouseEnter", EventArgs.Empty);
            Assert.True(picture.Visible);
        }
    }
}
