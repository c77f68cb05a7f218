namespace MiviRo
{
    partial class Ribbon1 : Microsoft.Office.Tools.Ribbon.RibbonBase
    {
        /// <summary>
        /// 必需的设计器变量。
        /// </summary>
        private System.ComponentModel.IContainer components;

        public Ribbon1()
            : base(Globals.Factory.GetRibbonFactory())
        {
            InitializeComponent();
        }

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

        #region 组件设计器生成的代码

        /// <summary>
        /// 设计器支持所需的方法 - 不要修改
        /// 使用代码编辑器修改此方法的内容。
        /// </summary>
        private void InitializeComponent()
        {
            this.TalleRelTab = this.Factory.CreateRibbonTab();
            this.group1 = this.Factory.CreateRibbonGroup();
            this.upAttchFile = this.Factory.CreateRibbonButton();
            this.btnSaveAttachment = this.Factory.CreateRibbonButton();
            // 
            // TalleRelTab
            // 
            this.TalleRelTab.Groups.Add(this.group1);
            this.TalleRelTab.Label = "TalleRelTab";
            this.TalleRelTab.Name = "TalleRelTab";
            // 
            // group1
            // 
            this.group1.Items.Add(this.upAttchFile);
            this.group1.Items.Add(this.btnSaveAttachment);
            this.group1.Label = "附件";
            this.group1.Name = "group1";
            // 
            // upAttchFile
            // 
            this.upAttchFile.Label = "发送文件链接";
            this.upAttchFile.Name = "upAttchFile";
            this.upAttchFile.Click += new Microsoft.Office.Tools.Ribbon.RibbonControlEventHandler(this.upAttchFile_Click);
            // 
            // btnSaveAttachment
            // 
            this.btnSaveAttachment.Label = "保存附件";
            this.btnSaveAttachment.Name = "btnSaveAttachment";
            this.btnSaveAttachment.Click += new Microsoft.Office.Tools.Ribbon.RibbonControlEventHandler(this.btnSaveAttachment_Click);
            // 
            // Ribbon1
            // 
            this.Tabs.Add(this.TalleRelTab);
            this.Load += new Microsoft.Office.Tools.Ribbon.RibbonUIEventHandler(this.Ribbon1_Load);
        }

        #endregion

        internal Microsoft.Office.Tools.Ribbon.RibbonTab TalleRelTab;
        internal Microsoft.Office.Tools.Ribbon.RibbonGroup group1;
        internal Microsoft.Office.Tools.Ribbon.RibbonButton upAttchFile;
        internal Microsoft.Office.Tools.Ribbon.RibbonButton btnSaveAttachment;
    }
}
