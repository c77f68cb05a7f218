/*
 * Holds one item chosen for saving: its name, where it came from, and an untyped extra value that
 * SelectHtmlFile fills with the decoded href for body links.
 */
namespace MiviRo
{
    /// <summary>
    /// 要保存的文件：邮件附件或正文中的文件云链接
    /// </summary>
    public class Attachment
    {
        private string strName;         //文件名称
        private AttachmentOrigin origin; //文件来源
        /// <summary>
        /// Null for mail attachments. For body links it holds a string, so readers must cast it.
        /// </summary>
        private object tag;             //附加数据，链接时为链接地址

        public string Name
        {
            get
            {
                return strName;
            }
            set
            {
                strName = value;
            }
        }

        public AttachmentOrigin Origin
        {
            get
            {
                return origin;
            }
            set
            {
                origin = value;
            }
        }

        public object Tag
        {
            get
            {
                return tag;
            }
            set
            {
                tag = value;
            }
        }
    }
}
