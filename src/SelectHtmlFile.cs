/*
 * Builds a checklist of the mail's attachments and of the file links found in its HTML body, all
 * checked at first. It hands back the checked items as Attachment objects. _listFiles and the list
 * box are filled in the same order, so a checked index maps directly to its Attachment.
 */
using System.Collections.Generic;
using System.Net;
using System.Text.RegularExpressions;
using System.Windows.Forms;

namespace MiviRo
{
    /// <summary>
    /// 选择要保存的邮件附件和正文中的文件云链接
    /// </summary>
    public partial class SelectHtmlFile : Form
    {
        /// <summary>
        /// 文件云链接的class，Form1写入邮件正文的链接带有它
        /// </summary>
        public const string YunLinkClass = "YunFile";

        private List<Attachment> _listFiles = new List<Attachment>(); //列表中的文件

        public SelectHtmlFile(string strHtmlBody, List<string> listAttachmentName)
        {
            InitializeComponent();

            foreach (string strName in listAttachmentName)
            {
                AddFile(strName, AttachmentOrigin.LocalMailAttachment, null, "[附件] ");
            }

            //正文中的文件云链接
            string strPattern = "<a\\s[^>]*class=\"" + YunLinkClass + "\"[^>]*href=\"([^\"]*)\"[^>]*>(.*?)</a>";
            // The pattern needs class="YunFile" before href, as Form1 writes it, so an anchor with
            // href first is not found. Group 1 is the href, and group 2 is the inner text up to
            // the first closing anchor tag.
            foreach (Match match in Regex.Matches(strHtmlBody ?? string.Empty, strPattern, RegexOptions.IgnoreCase | RegexOptions.Singleline))
            {
                // Inner tags are stripped, entities decoded and spaces trimmed, so
                // "<b>a&amp;b.txt</b>" yields "a&b.txt".
                string strName = WebUtility.HtmlDecode(Regex.Replace(match.Groups[2].Value, "<[^>]*>", string.Empty)).Trim();
                AddFile(strName, AttachmentOrigin.MailHtmlLink, WebUtility.HtmlDecode(match.Groups[1].Value), "[链接] ");
            }
        }

        /// <summary>
        /// 添加文件到列表，默认选中
        /// </summary>
        private void AddFile(string strName, AttachmentOrigin origin, object tag, string strKind)
        {
            Attachment aht = new Attachment();
            aht.Name = strName;
            aht.Origin = origin;
            aht.Tag = tag;
            _listFiles.Add(aht);
            // Added in step with _listFiles so the indices stay aligned.
            listFiles.Items.Add(strKind + strName, true);
        }

        /// <summary>
        /// 获取选中的文件
        /// </summary>
        public void GetListFileName(List<Attachment> listLinks)
        {
            foreach (int nIndex in listFiles.CheckedIndices)
            {
                listLinks.Add(_listFiles[nIndex]);
            }
        }
    }
}
