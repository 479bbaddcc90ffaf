/*
 * Main update window. The constructor minimises the window when swq.MinWindow is set and shows
 * swq.Version. SetVersion(decimal) stores a newly installed version in swq.Version before
 * redrawing. The button opens an UpdateForm while UpdateWindow is false.
 */
using System;
using System.Windows.Forms;

namespace CyvaTor
{
    /// <summary>
    /// 主窗口
    /// </summary>
    public partial class Default : Form
    {
        /// <summary>
        /// 更新窗口是否已打开
        /// </summary>
        public bool UpdateWindow = false;

        public Default()
        {
            InitializeComponent();
            if (swq.MinWindow)
                this.WindowState = FormWindowState.Minimized;
            SetVersion();
        }

        /// <summary>
        /// 显示当前版本
        /// </summary>
        public void SetVersion()
        {
            labVersion.Text = "当前版本：" + swq.Version.ToString();
        }

        /// <summary>
        /// 更新到新版本后，设为当前版本并显示
        /// </summary>
        public void SetVersion(decimal version)
        {
            swq.Version = version;
            SetVersion();
        }

        /// <summary>
        /// 显示最新版本
        /// </summary>
        public void SetNewVersion(decimal version)
        {
            labNewVersion.Text = "最新版本：" + version.ToString();
        }

        private void btnUpdate_Click(object sender, EventArgs e)
        {
            // This class only ever sets UpdateWindow and never clears it; while it is true, clicks
            // do nothing.
            if (UpdateWindow)
                return;
            try
            {
                UpdateForm f = new UpdateForm();
                f.Show(this);
                // The flag is set only after Show succeeds, so a failure is reported in a message
                // box and leaves the button usable.
                UpdateWindow = true;
            }
            catch (Exception err)
            {
                MessageBox.Show(err.Message, "出错：", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }
    }
}
