// 替身：Outlook 互操作程序集（Microsoft.Office.Interop.Outlook）的替身，只有外接程序调用的成员。
// 宿主替身只打开一封邮件：一个检查器，没有资源管理器。
using System.Collections.Generic;
using System.IO;

namespace Microsoft.Office.Interop.Outlook
{
    /// <summary>
    /// Outlook 应用程序
    /// </summary>
    public class Application
    {
        private Inspector _inspector;

        public Application(Inspector inspector)
        {
            _inspector = inspector;
        }

        public Inspector ActiveInspector() => _inspector;

        /// <summary>
        /// 替身不显示资源管理器，总是返回 null
        /// </summary>
        public Explorer ActiveExplorer() => null;
    }

    /// <summary>
    /// 邮件窗口
    /// </summary>
    public class Inspector
    {
        public Inspector(object item)
        {
            CurrentItem = item;
        }

        public object CurrentItem { get; }
    }

    /// <summary>
    /// 资源管理器窗口
    /// </summary>
    public class Explorer
    {
        public AttachmentSelection AttachmentSelection { get; set; }
    }

    public class AttachmentSelection : List<Attachment>
    {
    }

    /// <summary>
    /// 邮件：HTML 正文与附件
    /// </summary>
    public class MailItem
    {
        public string HTMLBody { get; set; }

        /// <summary>
        /// Attachments is a plain zero-based List in this stub. In Outlook it is a COM collection
        /// indexed from 1, and its Add takes a source such as a file path.
        /// </summary>
        public List<Attachment> Attachments { get; } = new List<Attachment>();
    }

    /// <summary>
    /// 邮件附件，内容保存在邮件中
    /// </summary>
    public class Attachment
    {
        private byte[] _arrData;

        public Attachment(string strFileName, byte[] arrData)
        {
            FileName = strFileName;
            _arrData = arrData;
        }

        public string FileName { get; }

        /// <summary>
        /// 把附件内容写到指定文件
        /// </summary>
        public void SaveAsFile(string strPath) => File.WriteAllBytes(strPath, _arrData);
    }
}
