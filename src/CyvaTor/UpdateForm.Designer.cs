namespace CyvaTor
{
    partial class UpdateForm
    {
        private System.ComponentModel.IContainer components = null;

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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(UpdateForm));
            this.progressBar1 = new System.Windows.Forms.ProgressBar();
            this.btnDownload = new System.Windows.Forms.Button();
            this.FileSize = new System.Windows.Forms.Label();
            this.labCurrentVersion = new System.Windows.Forms.Label();
            this.labNewVersion = new System.Windows.Forms.Label();
            this.downfilename = new System.Windows.Forms.Label();
            this.dataGridView1 = new System.Windows.Forms.DataGridView();
            this.SPackID = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.Version = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.Grade = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.DateAndTime = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.Remark = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.Path = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.Type = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.Session = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.VersionTypeID = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.SN = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.State = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.folderBrowserDialog1 = new System.Windows.Forms.FolderBrowserDialog();
            ((System.ComponentModel.ISupportInitialize)(this.dataGridView1)).BeginInit();
            this.SuspendLayout();
            // 
            // progressBar1
            // 
            this.progressBar1.Location = new System.Drawing.Point(12, 239);
            this.progressBar1.Name = "progressBar1";
            this.progressBar1.Size = new System.Drawing.Size(454, 23);
            this.progressBar1.TabIndex = 0;
            // 
            // btnDownload
            // 
            this.btnDownload.Location = new System.Drawing.Point(472, 239);
            this.btnDownload.Name = "btnDownload";
            this.btnDownload.Size = new System.Drawing.Size(75, 23);
            this.btnDownload.TabIndex = 1;
            this.btnDownload.Text = "下载更新";
            this.btnDownload.UseVisualStyleBackColor = true;
            this.btnDownload.Click += new System.EventHandler(this.btnDownload_Click);
            // 
            // FileSize
            // 
            this.FileSize.AutoSize = true;
            this.FileSize.Font = new System.Drawing.Font("Tahoma", 8.25F);
            this.FileSize.Location = new System.Drawing.Point(378, 222);
            this.FileSize.Name = "FileSize";
            this.FileSize.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.FileSize.Size = new System.Drawing.Size(0, 13);
            this.FileSize.TabIndex = 3;
            // 
            // labCurrentVersion
            // 
            this.labCurrentVersion.AutoSize = true;
            this.labCurrentVersion.Font = new System.Drawing.Font("Tahoma", 8.25F);
            this.labCurrentVersion.Location = new System.Drawing.Point(17, 9);
            this.labCurrentVersion.Name = "labCurrentVersion";
            this.labCurrentVersion.Size = new System.Drawing.Size(11, 13);
            this.labCurrentVersion.TabIndex = 5;
            this.labCurrentVersion.Text = "-";
            // 
            // labNewVersion
            // 
            this.labNewVersion.AutoSize = true;
            this.labNewVersion.Font = new System.Drawing.Font("Tahoma", 8.25F);
            this.labNewVersion.Location = new System.Drawing.Point(169, 9);
            this.labNewVersion.Name = "labNewVersion";
            this.labNewVersion.Size = new System.Drawing.Size(11, 13);
            this.labNewVersion.TabIndex = 6;
            this.labNewVersion.Text = "-";
            // 
            // downfilename
            // 
            this.downfilename.AutoSize = true;
            this.downfilename.Font = new System.Drawing.Font("Tahoma", 8.25F);
            this.downfilename.Location = new System.Drawing.Point(12, 222);
            this.downfilename.Name = "downfilename";
            this.downfilename.Size = new System.Drawing.Size(0, 13);
            this.downfilename.TabIndex = 7;
            // 
            // dataGridView1
            // 
            this.dataGridView1.AllowUserToAddRows = false;
            this.dataGridView1.AllowUserToDeleteRows = false;
            this.dataGridView1.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.dataGridView1.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dataGridView1.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.SPackID,
            this.Version,
            this.Grade,
            this.DateAndTime,
            this.Remark,
            this.Path,
            this.Type,
            this.Session,
            this.VersionTypeID,
            this.SN,
            this.State});
            this.dataGridView1.EnableHeadersVisualStyles = false;
            this.dataGridView1.Location = new System.Drawing.Point(12, 24);
            this.dataGridView1.Name = "dataGridView1";
            this.dataGridView1.RowHeadersVisible = false;
            this.dataGridView1.RowHeadersWidth = 20;
            this.dataGridView1.RowTemplate.Height = 23;
            this.dataGridView1.Size = new System.Drawing.Size(533, 191);
            this.dataGridView1.TabIndex = 8;
            this.dataGridView1.RowHeightChanged += new System.Windows.Forms.DataGridViewRowEventHandler(this.dataGridView1_RowHeightChanged);
            // 
            // SPackID
            // 
            this.SPackID.DataPropertyName = "SPackID";
            this.SPackID.HeaderText = "编号";
            this.SPackID.Name = "SPackID";
            this.SPackID.Visible = false;
            // 
            // Version
            // 
            this.Version.DataPropertyName = "Version";
            this.Version.HeaderText = "版本";
            this.Version.Name = "Version";
            this.Version.Width = 60;
            // 
            // Grade
            // 
            this.Grade.DataPropertyName = "Grade";
            this.Grade.HeaderText = "警示等级";
            this.Grade.Name = "Grade";
            this.Grade.Width = 80;
            // 
            // DateAndTime
            // 
            this.DateAndTime.DataPropertyName = "DateAndTime";
            this.DateAndTime.HeaderText = "发布时间";
            this.DateAndTime.Name = "DateAndTime";
            this.DateAndTime.Width = 85;
            // 
            // Remark
            // 
            this.Remark.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            this.Remark.DataPropertyName = "Remark";
            this.Remark.HeaderText = "说明";
            this.Remark.Name = "Remark";
            // 
            // Path
            // 
            this.Path.DataPropertyName = "Path";
            this.Path.HeaderText = "下载地址";
            this.Path.Name = "Path";
            this.Path.Visible = false;
            // 
            // Type
            // 
            this.Type.DataPropertyName = "MostlyVersion";
            this.Type.HeaderText = "版键";
            this.Type.Name = "Type";
            this.Type.Visible = false;
            // 
            // Session
            // 
            this.Session.DataPropertyName = "Session";
            this.Session.HeaderText = "变量";
            this.Session.Name = "Session";
            this.Session.Visible = false;
            // 
            // VersionTypeID
            // 
            this.VersionTypeID.DataPropertyName = "VersionTypeID";
            this.VersionTypeID.HeaderText = "版本类型";
            this.VersionTypeID.Name = "VersionTypeID";
            this.VersionTypeID.Visible = false;
            // 
            // SN
            // 
            this.SN.DataPropertyName = "SN";
            this.SN.HeaderText = "授权码";
            this.SN.Name = "SN";
            this.SN.Visible = false;
            // 
            // State
            // 
            this.State.DataPropertyName = "State";
            this.State.HeaderText = "状态";
            this.State.Name = "State";
            this.State.Width = 55;
            // 
            // UpdateForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.SystemColors.Control;
            this.ClientSize = new System.Drawing.Size(559, 279);
            this.Controls.Add(this.dataGridView1);
            this.Controls.Add(this.downfilename);
            this.Controls.Add(this.labNewVersion);
            this.Controls.Add(this.labCurrentVersion);
            this.Controls.Add(this.FileSize);
            this.Controls.Add(this.btnDownload);
            this.Controls.Add(this.progressBar1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.Name = "UpdateForm";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "更新程序";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.UpdateForm_FormClosing);
            this.Load += new System.EventHandler(this.UpdateForm_Load);
            ((System.ComponentModel.ISupportInitialize)(this.dataGridView1)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private System.Windows.Forms.ProgressBar progressBar1;
        private System.Windows.Forms.Button btnDownload;
        private System.Windows.Forms.Label FileSize;
        private System.Windows.Forms.Label labCurrentVersion;
        private System.Windows.Forms.Label labNewVersion;
        private System.Windows.Forms.Label downfilename;
        private System.Windows.Forms.DataGridView dataGridView1;
        private System.Windows.Forms.FolderBrowserDialog folderBrowserDialog1;
        private System.Windows.Forms.DataGridViewTextBoxColumn SPackID;
        private System.Windows.Forms.DataGridViewTextBoxColumn Version;
        private System.Windows.Forms.DataGridViewTextBoxColumn Grade;
        private System.Windows.Forms.DataGridViewTextBoxColumn DateAndTime;
        private System.Windows.Forms.DataGridViewTextBoxColumn Remark;
        private System.Windows.Forms.DataGridViewTextBoxColumn Path;
        private System.Windows.Forms.DataGridViewTextBoxColumn Type;
        private System.Windows.Forms.DataGridViewTextBoxColumn Session;
        private System.Windows.Forms.DataGridViewTextBoxColumn VersionTypeID;
        private System.Windows.Forms.DataGridViewTextBoxColumn SN;
        private System.Windows.Forms.DataGridViewTextBoxColumn State;
    }
}
