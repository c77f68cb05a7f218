namespace MiviRo
{
    partial class SelectHtmlFile
    {
        /// <summary>
        /// 必需的设计器变量。
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// 清理所有正在使用的资源。
        /// </summary>
        /// <param name="disposing">如果应释放托管资源，为 true；否则为 false。</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows 窗体设计器生成的代码

        /// <summary>
        /// 设计器支持所需的方法 - 不要修改
        /// 使用代码编辑器修改此方法的内容。
        /// </summary>
        private void InitializeComponent()
        {
            this.labelTip = new System.Windows.Forms.Label();
            this.listFiles = new System.Windows.Forms.CheckedListBox();
            this.btnSaveLocal = new System.Windows.Forms.Button();
            this.btnSaveNet = new System.Windows.Forms.Button();
            this.btnCancel = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // labelTip
            // 
            this.labelTip.AutoSize = true;
            this.labelTip.Location = new System.Drawing.Point(12, 9);
            this.labelTip.Name = "labelTip";
            this.labelTip.Size = new System.Drawing.Size(149, 12);
            this.labelTip.TabIndex = 0;
            this.labelTip.Text = "选择要保存的附件和文件链接：";
            // 
            // listFiles
            // 
            this.listFiles.CheckOnClick = true;
            this.listFiles.FormattingEnabled = true;
            this.listFiles.Location = new System.Drawing.Point(12, 28);
            this.listFiles.Name = "listFiles";
            this.listFiles.Size = new System.Drawing.Size(400, 180);
            this.listFiles.TabIndex = 1;
            // 
            // btnSaveLocal
            // 
            this.btnSaveLocal.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.btnSaveLocal.Location = new System.Drawing.Point(12, 218);
            this.btnSaveLocal.Name = "btnSaveLocal";
            this.btnSaveLocal.Size = new System.Drawing.Size(110, 27);
            this.btnSaveLocal.TabIndex = 2;
            this.btnSaveLocal.Text = "保存到本地";
            this.btnSaveLocal.UseVisualStyleBackColor = true;
            // 
            // btnSaveNet
            // 
            this.btnSaveNet.DialogResult = System.Windows.Forms.DialogResult.Ignore;
            this.btnSaveNet.Location = new System.Drawing.Point(128, 218);
            this.btnSaveNet.Name = "btnSaveNet";
            this.btnSaveNet.Size = new System.Drawing.Size(110, 27);
            this.btnSaveNet.TabIndex = 3;
            this.btnSaveNet.Text = "保存到我的文件";
            this.btnSaveNet.UseVisualStyleBackColor = true;
            // 
            // btnCancel
            // 
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.Location = new System.Drawing.Point(322, 218);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(90, 27);
            this.btnCancel.TabIndex = 4;
            this.btnCancel.Text = "取消";
            this.btnCancel.UseVisualStyleBackColor = true;
            // 
            // SelectHtmlFile
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.btnCancel;
            this.ClientSize = new System.Drawing.Size(424, 257);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.btnSaveNet);
            this.Controls.Add(this.btnSaveLocal);
            this.Controls.Add(this.listFiles);
            this.Controls.Add(this.labelTip);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "SelectHtmlFile";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "保存附件";
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.Label labelTip;
        private System.Windows.Forms.CheckedListBox listFiles;
        private System.Windows.Forms.Button btnSaveLocal;
        private System.Windows.Forms.Button btnSaveNet;
        private System.Windows.Forms.Button btnCancel;
    }
}
