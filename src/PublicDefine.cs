using System;

namespace MiviRo
{
    /// <summary>
    /// 公共定义
    /// </summary>
    public static class PublicDefine
    {
        /// <summary>
        /// 插件目录，存放说明文件，目录隐藏
        /// </summary>
        public static string LocalTempExplain
        {
            // This is under the roaming application data folder; the temp folder sits beneath it.
            get { return Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData) + @"\MiviRo"; }
        }

        /// <summary>
        /// 邮件附件临时保存目录
        /// </summary>
        public static string LocalTempFileSavePath
        {
            get { return LocalTempExplain + @"\temp"; }
        }

        /// <summary>
        /// 上传到个人文件
        /// </summary>
        public const string UpLoadToPersonalFile = "/personal/upload";

        /// <summary>
        /// 上传到公共文件
        /// </summary>
        public const string UpLoadToCommonFile = "/common/upload";
    }

    /// <summary>
    /// 传输状态
    /// </summary>
    public enum TransmissionState
    {
        /// <summary>
        /// Form1 treats Wait and In as unfinished. Any other state except Completed counts as a
        /// failure.
        /// </summary>
        Wait,       //等待
        In,         //传输中
        Completed,  //完成
        Failure     //失败
    }

    /// <summary>
    /// 任务文件类型
    /// </summary>
    public enum TaskFileType
    {
        LocalMailAttachment,            //邮件附件上传
        LocalUpLoadMakeYunAttachment,   //本地文件上传生成文件云链接
        MailHtmlYunAttachment           //邮件正文中的文件云链接
    }

    /// <summary>
    /// 文件来源
    /// </summary>
    public enum AttachmentOrigin
    {
        LocalMailAttachment,            //邮件附件
        LocalUpLoadMakeYunAttachment,   //本地上传的文件
        MailHtmlLink                    //邮件正文中的链接
    }
}
