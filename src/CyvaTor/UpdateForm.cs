/*
 * Checks an update service for newer service packs, lists them in a grid, and on request downloads
 * and unpacks each one on a background thread. The constructor shows a waiting window on its own
 * thread, picks a server URL, probes it, and queries license and pack data, closing the waiting
 * window before rethrowing any failure. Load then fills the labels and grid and closes the waiting
 * window. The download thread walks the rows in order, reports progress and row state back through
 * Invoke, and passes each finished version to the owner form.
 */
using System;
using System.Windows.Forms;
using System.IO;
using System.Net;
using System.Threading;
using System.Data;
using System.Web;

namespace CyvaTor
{
    public partial class UpdateForm : Form
    {
        /*可用于当某一窗口mini以后使之变成normal*/
        public const int WS_SHOWNORMAL = 1;
        /// <summary>
        /// Used by _ShowMsg together with SetForegroundWindow to restore the waiting window with
        /// WS_SHOWNORMAL and bring it to the front.
        /// </summary>
        [System.Runtime.InteropServices.DllImport("User32.dll")]
        public static extern bool ShowWindowAsync(IntPtr hWnd, int cmdShow);

        [System.Runtime.InteropServices.DllImport("User32.dll")]
        public static extern bool SetForegroundWindow(IntPtr hWnd);
        
        private GetSysInfo sys;
        private softreg.UpdateService2012 ud;
        /// <summary>
        /// Result of GetServicePack. Load adds a State column, and the download code reads Path,
        /// Version, Session, VersionTypeID and SN from it and writes State, which updates the bound
        /// grid. If it is null, Load and DownFiles return early.
        /// </summary>
        private DataSet dsUpdates;
        /// <summary>
        /// Set by the constructor from the license query; it is read only when the pack table has
        /// no rows.
        /// </summary>
        private bool IsRegUser = true;
        private Thread msgThread;
        /// <summary>
        /// Waiting window shown by msgThread. Its IsClose flag lets a close request that arrives
        /// before the window is shown still take effect.
        /// </summary>
        private Msg msg = new Msg();
        private Thread down;
        /// <summary>
        /// Taken from Owner in Load; the download and closing code report versions to it.
        /// </summary>
        private Default mainForm;
        private string fastUrl = "";
        private string binPath = "";
        private string downTemp = Application.StartupPath + "\\Temp\\";
        /// <summary>
        /// The {0} placeholder is filled once in Load. For example, current 1.2 and newest 1.5 give
        /// "1_2to1_5", which yields StartupPath\ServicePackFiles\1_2to1_5\.
        /// </summary>
        private string servicePackFiles = Application.StartupPath + "\\ServicePackFiles\\{0}\\";

        public UpdateForm()
        {
            // Turns off the WinForms check that throws when a control is touched from a thread
            // other than its creator's.
            Control.CheckForIllegalCrossThreadCalls = false;
            InitializeComponent();
            this.dataGridView1.AutoGenerateColumns = false;
            this.Text = "麦田软件补丁包制作工具";
            // Started before the blocking network calls so the waiting window is visible while
            // they run.
            ShowMsg();
            
            
            this.binPath =  System.Windows.Forms.Application.StartupPath + "\\bin\\";
            sys = new GetSysInfo();
            try
            {             
                //获取更新服务连接地址
                SelectServer s = new SelectServer(swq.DefaultUrl, Application.StartupPath + "\\services.ini");
                // Falls back to swq.DefaultUrl when SelectServer reports no host.
                if (s.Found)
                    fastUrl = s.FastHostUrl;
                else
                    fastUrl = swq.DefaultUrl;

                // Probes the server with a 30-second timeout. The waiting window is closed before
                // throwing, because the exception leaves the constructor and no Load will run to
                // close it.
                if (!WebState(fastUrl, 30)){
                    CloseMsg();
                    throw new Exception("连接官方网站失败，请检查网络连接或稍候再试。");
                }
                ud = new CyvaTor.softreg.UpdateService2012();
                ud.Url = fastUrl; //指向更新服务器的地址

                //判断是否授权用户
                DataSet ds = ud.GetLicenseInfo(swq.SoftName, swq.GetMostlyVersion, swq.Version, swq.GetHashCode(sys.Adapter.MacAddress));

                // Any row in the first table counts as a registered user.
                if (ds != null && ds.Tables[0] != null && ds.Tables[0].Rows.Count > 0)
                {
                    IsRegUser = true;
                }
                else
                {
                    IsRegUser = false;
                }
                
                decimal nowVersion = swq.Version;
                string macAddress = swq.GetHashCode(sys.Adapter.MacAddress).ToString();
                dsUpdates = ud.GetServicePack(swq.SoftName, swq.GetMostlyVersion, sys.VersionTypeID, nowVersion, swq.GetHashCode(sys.Adapter.MacAddress));

                try
                {
                    WebConfig w = new WebConfig(System.Windows.Forms.Application.StartupPath + "\\web.config");
                    string RegType = w.GetAppSettings("RegType");
                    if (!string.IsNullOrEmpty(RegType))
                    {
                        int.Parse(RegType.Trim());
                    }
                }
                catch (Exception e) { }
            }
            catch (Exception e)
            {
                // Closes the waiting window, then passes the failure on to whoever created the
                // form.
                CloseMsg();
                throw e;
            }
        }

        /// <summary>
        /// 加载窗体信息
        /// </summary>
        private void UpdateForm_Load(object sender, EventArgs e)
        {           
            // Throws if Owner is some other form type and gives null if there is no owner.
            mainForm = (Default)this.Owner;

            if (dsUpdates == null)
                return;

            labCurrentVersion.Text = "当前版本：" + swq.Version.ToString();
            decimal version = 0;
            string temp = "";
            if (dsUpdates != null)
            {
                if (dsUpdates.Tables[0].Rows.Count > 0)
                {
                    //寻找最新的那个版本
                    version = decimal.Parse(dsUpdates.Tables[0].Select("Version = max(Version)")[0]["Version"].ToString());

                    labNewVersion.Text = "最新版本：" + version;

                    //生成服务包补丁下载目录

                    decimal nowVersion = swq.Version;
                    temp = nowVersion.ToString().Replace(".", "_") + "to" + version.ToString().Replace(".", "_");
                    this.servicePackFiles = string.Format(this.servicePackFiles, temp);
                    // Removes any earlier contents so unpacking starts in an empty folder.
                    if (Directory.Exists(servicePackFiles))
                        Directory.Delete(servicePackFiles, true);

                    if (mainForm != null)
                        mainForm.SetNewVersion(version);
                }
                else
                {
                    // With no rows, the newest version shown is the current one, and the folder is
                    // named from it alone, e.g. 1.2 gives "1_2".
                    labNewVersion.Text = "最新版本：" + swq.Version.ToString();
                    mainForm.SetNewVersion(swq.Version);
                    //生成服务包补丁下载目录
                    temp = swq.Version.ToString().Replace(".", "_");
                    this.servicePackFiles = string.Format(this.servicePackFiles, temp);
                    if (Directory.Exists(servicePackFiles))
                        Directory.Delete(servicePackFiles, true);               
                }
            }

            if (dsUpdates != null)
            {
                DataTable dt = dsUpdates.Tables[0];
                // Gives every row a "准备" status that the download code later overwrites. The
                // designer's State column binds to it by DataPropertyName.
                dt.Columns.Add("State");
                for (int i = 0; i < dt.Rows.Count; i++)
                    dt.Rows[i]["State"] = "准备";
                // AutoGenerateColumns is false, so only the designer's columns appear, and the
                // hidden ones still carry their values.
                this.dataGridView1.DataSource = dt;
                this.Activate();
            }

            CloseMsg();
        }

        /// <summary>
        /// Runs on the down thread. Each row blocks until its DownFile call returns, including any
        /// retries, so the rows finish strictly in order.
        /// </summary>
        private void DownFiles()
        {
            if (dsUpdates == null)
                return;
            DataTable dt = dsUpdates.Tables[0];
            for (int i = 0; i < dt.Rows.Count; i++)
            {
                Application.DoEvents();
                this.Invoke((MethodInvoker)delegate
                {
                    downfilename.Text = "正在下载：" + System.IO.Path.GetFileName(dt.Rows[i]["Path"].ToString());
                });
                string downloadPath = null;
                // A non-string value such as DBNull leaves the path null, which DownFile marks
                // "未提供".
                if (dt.Rows[i]["Path"] is String)
                {
                    downloadPath = dt.Rows[i]["Path"].ToString();
                }
                DownFile(downloadPath, dt.Rows[i]["Version"].ToString(), dt.Rows[i]["Session"].ToString(), Convert.ToInt16(dt.Rows[i]["VersionTypeID"]), dt.Rows[i]["SN"].ToString(), i);
            }
            // Reached after every row has returned. The message depends only on the row count, not
            // on the State values.
            if (dt.Rows.Count > 0)
            {
                MessageBox.Show("成功完成更新。", "提示：", MessageBoxButtons.OK, MessageBoxIcon.Information);
                this.Invoke((MethodInvoker)delegate
                {
                    this.progressBar1.Visible = false;
                    this.downfilename.Visible = false;
                    this.FileSize.Visible = false;
                });
                autoSet(false);
            }
            else
            {
                if (!IsRegUser)
                    MessageBox.Show("您的版本已是最新版本。", "提示：", MessageBoxButtons.OK, MessageBoxIcon.Information);
                else
                    autoSet(true);
            }
        }

        /// <summary>
        /// Makes one request to read Content-Length, then a second one to read the body into a
        /// buffer of exactly that size.
        /// </summary>
        private void DownFile(string Url, string ver, string Session, int VersionTypeID, string SN, int Index)
        {
            string tmpDownDir = this.downTemp;
            Directory.CreateDirectory(tmpDownDir);

            Directory.CreateDirectory(servicePackFiles);

            WebClient MyWebClient = new WebClient();
            if (string.IsNullOrEmpty(Url))
            {
                this.Invoke((MethodInvoker)delegate
                {
                    dsUpdates.Tables[0].Rows[Index]["State"] = "未提供";
                });
                return;
            }

            long fileSize;
            using (WebResponse myWebR = WebRequest.Create(Url).GetResponse())
            {
                fileSize = myWebR.ContentLength;
                // Content-Length is -1 when the server does not send it. Either that or zero marks
                // the row unavailable and skips the download.
                if (fileSize <= 0)
                {
                    this.Invoke((MethodInvoker)delegate
                    {
                        dsUpdates.Tables[0].Rows[Index]["State"] = "文件不可用…";
                    });
                    myWebR.Close();
                    return;
                }
            }
            this.Invoke((MethodInvoker)delegate
            {
                this.progressBar1.Minimum = 0;
                // The bar is measured in bytes, so Maximum equals the file length.
                this.progressBar1.Maximum = (int)fileSize;
                this.progressBar1.Step = 1;
            });
            int j = 0;

            this.Invoke((MethodInvoker)delegate
            {
                dsUpdates.Tables[0].Rows[Index]["State"] = "下载中…";
            });
            System.IO.Stream stream = MyWebClient.OpenRead(Url);
            Byte[] btArr = new byte[fileSize];
            int readSize = btArr.Length;
            int startPosition = 0;
            int length;
            bool DownSuccess = true;
            // Read may return fewer bytes than asked. For example, a 5000-byte file may arrive as
            // 4096 and then 904, and the loop ends when readSize reaches 0.
            while (readSize > 0)
            {
                length = stream.Read(btArr, startPosition, readSize);
                // A Read that returns 0 before the buffer is full means the stream ended early,
                // which sends control to the retry branch.
                if (length == 0)
                {
                    DownSuccess = false;
                    break;
                }
                startPosition += length;
                readSize -= length;
                j += length;
                this.Invoke((MethodInvoker)delegate
                {
                    // Keeps Value within Maximum, since setting it higher throws.
                    if (j <= fileSize)
                        this.progressBar1.Value = j;
                    // Integer KB. For example, 3000 of 5000 bytes shows "2/4Kb".
                    this.FileSize.Text = (startPosition / 1024) + "/" + (fileSize / 1024) + "Kb";
                });
            }
            if (DownSuccess)
            {
                FileStream fs = new FileStream(tmpDownDir + "\\" + System.IO.Path.GetFileName(Url), FileMode.Create, FileAccess.Write);
                // On success startPosition equals fileSize, so the whole buffer is written.
                fs.Write(btArr, 0, startPosition);
                stream.Close();
                fs.Close();
                
                /* 解压文件 */
                if (System.IO.Path.GetExtension(Url).ToLower() == ".telbenia")
                    TELBENIA.TELBENIACompress.DeCompress(tmpDownDir + "\\" + System.IO.Path.GetFileName(Url), servicePackFiles);
                else if (System.IO.Path.GetExtension(Url).ToLower() == ".rar")                    
                    RAR.WinRAR(this.downTemp, tmpDownDir + "\\" + System.IO.Path.GetFileName(Url), servicePackFiles);
                /* 解压文件结束 */

                this.Invoke((MethodInvoker)delegate
                {
                    // Only after unpacking are the row, the label and the owner form moved to this
                    // row's version.
                    this.progressBar1.Value = this.progressBar1.Maximum;
                    dsUpdates.Tables[0].Rows[Index]["State"] = "更新成功";
                    this.labCurrentVersion.Text = "当前版本：" + ver;

                    mainForm.SetVersion(decimal.Parse(ver));               
                });
            }
            else
            {
                // Shows "下载失败" for one second and "准备重试" for two, then calls itself with the same
                // arguments, which starts both requests again from scratch.
                stream.Close();
                this.Invoke((MethodInvoker)delegate
                {
                    dsUpdates.Tables[0].Rows[Index]["State"] = "下载失败";
                });
                Thread.Sleep(1000);
                this.Invoke((MethodInvoker)delegate
                {
                    dsUpdates.Tables[0].Rows[Index]["State"] = "准备重试";
                });
                Thread.Sleep(2000);
                this.DownFile(Url, ver, Session, VersionTypeID, SN, Index);
            }
        }

        /// <summary>
        /// Recursively deletes the Temp folder and the downloaded archives. The unpacked files in
        /// servicePackFiles remain.
        /// </summary>
        private void autoSet(bool Tip)
        {
            //删除临时文件
            if (Directory.Exists(this.downTemp))
                Directory.Delete(this.downTemp, true);
        }

        private void btnDownload_Click(object sender, EventArgs e)
        {
            try
            {
                // The download runs off the UI thread so the window keeps repainting. Its UI
                // updates go through Invoke.
                down = new Thread(DownFiles);
                down.Start();
            }
            catch (Exception err)
            {
                MessageBox.Show(err.Message, "出错：", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        private void UpdateForm_FormClosing(object sender, FormClosingEventArgs e)
        {
            if (down != null && down.IsAlive)
            {
                // Pauses the download while the question is shown. Yes aborts the thread; No
                // resumes it and cancels the close.
                down.Suspend();
                if (MessageBox.Show("正在下载更新，确定关闭？", "提示：", MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
                {
                    try
                    {
                        down.Abort();
                    }
                    catch { }
                    // Both closing paths notify the owner form and clear its UpdateWindow flag.
                    mainForm.SetVersion();
                    mainForm.UpdateWindow = false;
                }
                else
                {
                    down.Resume();
                    e.Cancel = true;
                }
            }
            else
            {
                mainForm.SetVersion();
                mainForm.UpdateWindow = false;
            }
        }

        /// <summary>  
        /// 判断RowHeightChanged事件来调整备注单元格自动换行  
        /// </summary>  
        /// <param name="sender"></param>  
        /// <param name="e"></param>  
        private void dataGridView1_RowHeightChanged(object sender, DataGridViewRowEventArgs e)
        {
            DataGridViewCell cel = dataGridView1.Rows[e.Row.Index].Cells["Remark"];
            // Wraps the Remark text only while the row is taller than the 23-pixel template
            // height.
            if (dataGridView1.Rows[e.Row.Index].Height > dataGridView1.RowTemplate.Height)
            {
                cel.Style.WrapMode = DataGridViewTriState.True;
            }
            else
            {
                cel.Style.WrapMode = DataGridViewTriState.False;
            }
        }

        /// <summary>
        /// Returns true only for HTTP 200. Timeout is in seconds, so 30 becomes 30000 ms, and any
        /// exception, including a timeout or an error status, gives false.
        /// </summary>
        public bool WebState(string Url, int Timeout)
        {
            try
            {
                HttpWebRequest req = (HttpWebRequest)WebRequest.Create(Url);
                req.Timeout = Timeout * 1000;
                req.CookieContainer = new CookieContainer();
                HttpWebResponse res = (HttpWebResponse)req.GetResponse();
                if(res.StatusCode == HttpStatusCode.OK)
                {
                    res.Close();
                    return true;
                }else{
                    res.Close();
                    return false;
                }
            }
            catch
            {
                return false;
            }
        }

        private void ShowMsg()
        {
            // ShowDialog blocks its thread in a modal loop, so it runs here rather than in the
            // constructor.
            this.msgThread = new Thread(this._ShowMsg);
            this.msgThread.Start();
        }

        private void _ShowMsg()
        {
            // 窗口显示后再还原、置前；CloseMsg 若在显示之前调用，窗口就不再显示或显示后即关闭
            msg.Shown += delegate
            {
                msg.WindowState = FormWindowState.Normal;
                ShowWindowAsync(msg.Handle, WS_SHOWNORMAL);
                SetForegroundWindow(msg.Handle);
                if (msg.IsClose)
                    msg.Close();
            };
            // Skips showing the window if CloseMsg already ran. The Shown handler covers a
            // CloseMsg that lands between this check and the window appearing.
            if (!msg.IsClose)
                msg.ShowDialog();
            // Runs once the waiting dialog has closed, returning focus to this form.
            this.Activate();
        }

        private void CloseMsg()
        {
            if(msg!=null){
                // The flag is set before Close so that a window not yet shown closes itself in its
                // Shown handler.
                msg.IsClose = true;
                msg.Close();
            }
        }
    }
}
