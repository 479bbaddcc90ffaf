/*
 * Wait window whose FormClosing handler cancels every close, by the user or by code, until IsClose
 * is set true.
 */
using System;
using System.Windows.Forms;

namespace CyvaTor
{
    /// <summary>
    /// 连接更新服务器时的等待窗口，IsClose 置位后才能关闭
    /// </summary>
    public partial class Msg : Form
    {
        public bool IsClose = false;

        public Msg()
        {
            InitializeComponent();
        }

        private void Msg_FormClosing(object sender, FormClosingEventArgs e)
        {
            if (!IsClose)
                e.Cancel = true;
        }
    }
}
