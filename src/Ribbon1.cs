/*
 * Adds two Outlook ribbon buttons that act on mail attachments once a running desktop client and
 * its login-status file are found. One button opens a file-picking form. The other saves the
 * current mail's attachments to a temporary folder and lets the user pick entries through
 * SelectHtmlFile. It then either copies or downloads them to a local folder, or queues them as
 * uploads in the shared TaskMgr and shows a progress dialog. The folder
 * PublicDefine.LocalTempFileSavePath links the steps: GetFileNameList writes attachments there by
 * file name, and SaveAsLocal and AddUpLoadTask read them back under the same name. LoginXmlPath is
 * static and is set as a side effect of IsLocalLogin.
 */
using System;
using System.Collections.Generic;
using Microsoft.Office.Tools.Ribbon;
using Microsoft.Office.Interop.Outlook;
using System.Windows.Forms;
using System.Diagnostics;
using System.IO;
using System.Text;
using System.Threading;

namespace MiviRo
{
    public partial class Ribbon1
    { 
        private static string _strLoginXmlPath;
        /// <summary>
        /// 登录状态文件路径
        /// </summary>
        public static string LoginXmlPath
        {
            get { return _strLoginXmlPath; }
            set { _strLoginXmlPath = value; }
        }

        #region Ribbon1 加载

        private void Ribbon1_Load(object sender, RibbonUIEventArgs e)
        {
            TalleRelTab.Label = "文件云";
        }

        //模拟按下 发送文件链接
        private void upAttchFile_Click(object sender, RibbonControlEventArgs e)
        {
            if (!IsLocalLogin())
            {
                MessageBox.Show("请登录 DorveTro Box 客户端！");
                return;
            }

            // The form is shown modeless, so the click returns at once and several such forms can
            // be open together.
            Form1 form = new Form1();
            form.Text = "选择文件";
            form.StartPosition = FormStartPosition.CenterScreen;

            form.Show();
        }

        #endregion

        #region 文件操作相关函数

        /// <summary>
        /// 判断登录状态是否为登录
        /// </summary>
        /// <returns></returns>
        public static bool IsLocalLogin()
        {
            // Checks two process-name prefixes in order and builds LoginXmlPath from whichever is
            // found first. The method returns true only when a process matches and the file at
            // that path exists. When neither prefix matches, LoginXmlPath keeps its earlier value.
            string dorvetro = "DorveTro Box";
            string lfsclient = "LFSClient";
            string strLocalPath;
            bool beValid = false;
            //获取dorvetro进程是否存活
            if (ProcessExists(lfsclient, out strLocalPath))
            {
                // For the first prefix the process path is discarded and replaced by the AppData
                // environment variable, so the status file is looked up under the user's roaming
                // profile.
                strLocalPath = Environment.GetEnvironmentVariable("AppData");

                LoginXmlPath = strLocalPath + @"\Linkapp\LinkBoxLogStatus.xml";
                
                beValid = true;
            }
            else if (ProcessExists(dorvetro, out strLocalPath))
            {
                // Keeps the executable's folder with its trailing backslash: for
                // C:\App\client.exe, LastIndexOf gives 6 and the result is C:\App\, then
                // data\LinkBoxLogStatus.xml is appended. If ProcessExists returned an empty path,
                // LastIndexOf gives -1 and the substring is empty, so the relative path
                // data\LinkBoxLogStatus.xml is checked against the current directory.
                LoginXmlPath = strLocalPath.Substring(0, strLocalPath.LastIndexOf("\\") + 1);
                LoginXmlPath += @"data\LinkBoxLogStatus.xml";
                beValid = true;
            }

            if (!beValid)
            {
                return false;
            }

            if (!File.Exists(LoginXmlPath))
            {
                return false;
            }

            return beValid;
        }
        /// <summary>
        /// 判断指定进程是否存在
        /// </summary>
        /// <param name="strPrefix">进程名，不包含exe名和-</param>
        /// <param name="strFileName">返回进程文件路径</param>
        /// <returns>如果进程存在则返回true，否则返回false</returns>
        private static bool ProcessExists(string strPrefix, out string strFileName)
        {
            strFileName = string.Empty;
            bool beHave = false;
            //获取一组进程
            Process[] vProcess = Process.GetProcesses();
            // Matches by case-sensitive substring of the process name, not by exact name, and
            // stops at the first match in the order Process.GetProcesses returns. Exceptions other
            // than Win32Exception from MainModule are not caught here.
            foreach (Process p in vProcess)
            {
                if (p.ProcessName.Contains(strPrefix))
                {
                    // MainModule throws Win32Exception when the process cannot be inspected; the
                    // process still counts as found, with an empty path.
                    try
                    {
                        strFileName = p.MainModule.FileName;
                    }
                    catch (System.ComponentModel.Win32Exception)
                    {
                    }
                    beHave = true;
                    break;
                }
            }
            return beHave;
        }

       
        /// <summary>
        /// 创建临时文件目录，存放邮件附件
        /// </summary>
        private bool CreateTempDirAndOperated(out string strPath)
        {
            // Returns false only when the folder still does not exist after the create attempt. On
            // success it also deletes expired files, writes the explanation file if absent and
            // marks PublicDefine.LocalTempExplain hidden. Exceptions from the create, write or
            // attribute calls are not caught here.
            strPath = PublicDefine.LocalTempFileSavePath;
            if (!Directory.Exists(strPath))
            {
                Directory.CreateDirectory(strPath);
            }

            //执行文件清理
            if (!Directory.Exists(strPath))
            {
                return false;
            }

            //清理文件
            CleanOutExpiredFiles(strPath, 30);

            //创建说明文件
            string strExplainPath = PublicDefine.LocalTempExplain + @"\" + "说明.txt";
            // The explanation file goes into PublicDefine.LocalTempExplain, not into strPath, and
            // is written only once; an existing file is left as it is.
            if (!File.Exists(strExplainPath))
            {
                StringBuilder sb = new StringBuilder();
                sb.Append("temp目录为Outlook插件附件临时文件存放目录。\r\n");
                sb.Append("\r\n如无必要请不要删除temp目录文件,如果上传过程中删除，这将导致文件保存到我的网盘操作失败！");
                sb.Append("\r\n\r\n========================================");
                sb.Append("\r\ntemp目录文件过期时间30天，超期文件将自动删除。");
                File.WriteAllText(strExplainPath, sb.ToString());
            }

            //设置目录为隐藏
            DirectoryInfo dirInfo = new DirectoryInfo(PublicDefine.LocalTempExplain);
            // Setting Attributes to Hidden alone replaces every other attribute flag of the
            // folder; Refresh reloads the cached values afterwards.
            if (dirInfo.Attributes != FileAttributes.Hidden)
            {
                dirInfo.Attributes = FileAttributes.Hidden;
            }
            dirInfo.Refresh();

            return true;
        }
        /// <summary>
        /// 清理临时文件夹
        /// </summary>
        /// <param name="strPath"></param>
        /// <param name="nEffectiveDay"></param>
        private void CleanOutExpiredFiles(string strPath, uint nEffectiveDay)
        {
            // Only files directly in strPath are considered; subfolders and their files are left
            // alone.
            string[] filesName = Directory.GetFiles(strPath);
            if (filesName == null || filesName.Length == 0)
            {
                return;
            }

            DateTime curTime = DateTime.Now;
            
            // The limit is in seconds: 30 days gives 30 * 24 * 60 * 60 = 2,592,000. The product is
            // computed in uint before conversion, so it holds for day counts up to 49,710.
            double dEffective = nEffectiveDay * 24 * 60 * 60;
            // Any exception ends the whole sweep without a message, so files after the failing one
            // wait for the next call.
            try
            {
                foreach(string strFileName in filesName)
                {
                    FileInfo info = new FileInfo(strFileName);

                    //判断文件的创建时间
                    TimeSpan ts = curTime - info.CreationTime;
                    // A file is deleted only when both its creation time and its last write time
                    // are older than the limit; either one within the limit keeps it.
                    if (ts.TotalSeconds <= dEffective)
                    {
                        continue;
                    }
                    //判断文件的修改时间
                    ts = curTime - info.LastWriteTime;
                    if (ts.TotalSeconds <= dEffective)
                    {
                        continue;
                    }
                    //删除文件
                    info.Delete();
                }
            }
            catch (System.Exception)
            {
 
            }
        }

        /// <summary>
        /// 获取当前邮件项
        /// </summary>
        /// <returns></returns>
        internal static MailItem GetCurMailItem()
        {
            // Returns null when no Inspector window is active or when its item is not a MailItem.
            Microsoft.Office.Interop.Outlook.Application app = Globals.ThisAddIn.Application;
            Inspector inspector = app.ActiveInspector();
            if (inspector == null)
            {
                return null;
            }

            MailItem item = inspector.CurrentItem as MailItem;
            return item;
        }
        #endregion

        #region 类似之前发送文件链接 
        /// <summary>
        /// 类似之前发送文件链接 
        /// </summary>
        private void sendFileLink_Click(object sender, RibbonControlEventArgs e)
        {
        }
        #endregion
        /// <summary>
        /// 保存附件到个人文件或公共文件
        /// </summary>
        private void btnSaveAttachment_Click(object sender, RibbonControlEventArgs e)
        {
            if (!IsLocalLogin())
            {
                MessageBox.Show("请登录 DorveTro Box 客户端！");
                return;
            }

            MailItem curMailItem = GetCurMailItem();
            if (curMailItem == null)
            {
                return;
            }

            //得到正文，邮件正文是重点，所有文件都会在这里做处理
            string strHtmlBody = curMailItem.HTMLBody;
            // GetFileNameList saves the attachments into the temporary folder before the dialog
            // opens, and SelectHtmlFile receives the HTML body and those names. The entries the
            // dialog returns are read even when the user cancels.
            List<string> listAttachmentName = GetFileNameList();

            SelectHtmlFile formHtml = new SelectHtmlFile(strHtmlBody, listAttachmentName);
            DialogResult eRes = formHtml.ShowDialog();

            List<Attachment> listLinks = new List<Attachment>(); 
            formHtml.GetListFileName(listLinks);

            //如果按下取消按钮则返回
            if (eRes == System.Windows.Forms.DialogResult.Cancel)
            {
                return;
            }
            //如果点击本地附件转存文件云，会返回 忽略按钮状态
            else if (eRes == DialogResult.Ignore)
            {
                // Ignore selects uploading and OK selects saving to a local folder; any other
                // dialog result does nothing.
                DownLoadOrUpLoad(listLinks, false);
            }
            //如果点击下载文件链接,会返回OK状态
            else if (eRes == DialogResult.OK)
            {
                DownLoadOrUpLoad(listLinks,true);
            }
        }
        /// <summary>
        /// 获取文件名称列;
        /// </summary>
        /// <returns></returns>
        private List<string> GetFileNameList()
        {
            // Returns the names of the attachments it saved, in attachment order. The list is
            // empty when the temporary folder cannot be prepared, when no window is available, or
            // when the ribbon's Context is neither an Explorer nor an Inspector.
            List<string> listNames = new List<string>();
            //创建临时文件路径
            string strTempPath;
            if (!CreateTempDirAndOperated(out strTempPath))
            {
                return listNames;
            }

            Microsoft.Office.Interop.Outlook.Application app = Globals.ThisAddIn.Application;
            Explorer explorer;
            AttachmentSelection attachSelect;
            Inspector inspector;
            MailItem curMailItem;
            // In an Explorer window the attachments selected there are used; in an Inspector all
            // attachments of the open mail are used.
            if (Context is Explorer)
            {
                explorer = app.ActiveExplorer();
                if (explorer == null)
                {
                    return listNames;
                }

                attachSelect = explorer.AttachmentSelection;
                if (attachSelect == null)
                {
                    return listNames;
                }

                foreach (Microsoft.Office.Interop.Outlook.Attachment attachment in attachSelect)
                {
                    // Entries without a usable file name are skipped. Two attachments with the
                    // same name are saved under one path, and the name appears twice in the list.
                    string strName = GetAttachmentFileName(attachment.FileName);
                    if (strName == null)
                    {
                        continue;
                    }
                    //附件名称可能冲突,[如果文件名称相同时]
                    attachment.SaveAsFile(strTempPath + @"\" + strName);

                    listNames.Add(strName);
                }
            }
            else if (Context is Inspector)
            {
                inspector = app.ActiveInspector();
                if (inspector == null)
                {
                    return listNames;
                }

                curMailItem = inspector.CurrentItem as MailItem;
                if (curMailItem == null || curMailItem.Attachments == null)
                {
                    return listNames;
                }

                foreach (Microsoft.Office.Interop.Outlook.Attachment attachment in curMailItem.Attachments)
                {
                    string strName = GetAttachmentFileName(attachment.FileName);
                    if (strName == null)
                    {
                        continue;
                    }
                    //附件名称可能冲突,[如果文件名称相同时]
                    attachment.SaveAsFile(strTempPath + @"\" + strName);
                    listNames.Add(strName);
                }
            }

            return listNames;
        }
        /// <summary>
        /// 获取附件的文件名部分（不含目录）
        /// </summary>
        /// <param name="strFileName"></param>
        /// <returns></returns>
        private static string GetAttachmentFileName(string strFileName)
        {
            // Path.GetFileName drops any folder part; a name that is empty or made only of dots
            // and spaces, such as ".." or " . ", yields null.
            string strName = Path.GetFileName(strFileName);
            if (string.IsNullOrEmpty(strName) || strName.Trim('.', ' ').Length == 0)
            {
                return null;
            }
            return strName;
        }
        /// <summary>
        /// 下载或者转存到个人文件
        /// </summary>
        /// <param name="listLinks"></param>
        private void DownLoadOrUpLoad(List<Attachment> listLinks, bool bDownLoad)
        {
            //如果是下载文件
            if (bDownLoad)
            {
                // Saving needs a local folder from FolderBrowserDialog. Uploading needs a server
                // folder from SelectNetPath and always queues with Belong 3, which AddUpLoadTask
                // maps to the personal-file tag.
                FolderBrowserDialog dialog = new FolderBrowserDialog();
                //如果没有选择目录
                if (dialog.ShowDialog() != DialogResult.OK)
                {
                    MessageBox.Show("已取消保存！", "提示");
                    return;
                }

                SaveAsLocal(listLinks, dialog.SelectedPath);
            }
            //上传文件
            else
            {
                SelectNetPath dialog = new SelectNetPath();
                //如果没有选择目录
                if (dialog.ShowDialog() != DialogResult.OK)
                {
                    MessageBox.Show("已取消上传！", "提示");
                    return;
                }

                UpLoadTaskHandle(listLinks, dialog.FileDirID, dialog.ServerPath, 3);
            }
        }
        /// <summary>
        /// 保存文件到本地
        /// </summary>
        /// <param name="listLinks"></param>
        private void SaveAsLocal(List<Attachment> listLinks, string strPath)
        {
            // Counts successes and lists failures by name: with three entries where one copy
            // fails, the message reports 2 saved files, then the failed name on its own line.
            int nSaved = 0;
            StringBuilder sbFailure = new StringBuilder();
            HttpClient httpClient = new HttpClient();
            foreach (Attachment aht in listLinks)
            {
                // The saved file keeps only the file-name part of Attachment.Name, the same name
                // GetFileNameList used in the temporary folder; copying overwrites an existing
                // file at the target.
                string strSavePath = strPath + @"\" + Path.GetFileName(aht.Name);
                bool bSaved = false;
                //邮件附件从临时目录复制
                if (aht.Origin == AttachmentOrigin.LocalMailAttachment)
                {
                    try
                    {
                        File.Copy(PublicDefine.LocalTempFileSavePath + @"\" + Path.GetFileName(aht.Name), strSavePath, true);
                        bSaved = true;
                    }
                    catch (System.Exception)
                    {
                    }
                }
                //文件云链接下载
                else if (aht.Origin == AttachmentOrigin.MailHtmlLink)
                {
                    // Tag is passed as the download address for link entries. Entries of any other
                    // origin, such as LocalUpLoadMakeYunAttachment, match neither branch and are
                    // reported as failed.
                    bSaved = httpClient.DownLoadFile(aht.Tag as string, strSavePath);
                }

                if (bSaved)
                {
                    nSaved++;
                }
                else
                {
                    sbFailure.Append("\r\n" + aht.Name);
                }
            }

            string strMsg = "已保存 " + nSaved + " 个文件。";
            if (sbFailure.Length > 0)
            {
                strMsg += "\r\n以下文件保存失败：" + sbFailure.ToString();
            }
            MessageBox.Show(strMsg, "提示");
        }
        /// <summary>
        /// 添加网络保存任务
        /// </summary>
        /// <param name="listLinks"></param>
        /// <param name="longDirID"></param>
        /// <param name="strNetPath"></param>
        /// <param name="byteBelong"></param>
        private void UpLoadTaskHandle(List<Attachment> listLinks, long longDirID, string strNetPath, byte byteBelong)
        {
            // A negative folder ID or an empty server path stops the method before any task is
            // queued.
            if (longDirID < 0 || string.IsNullOrEmpty(strNetPath))
            {
                MessageBox.Show("参数错误，执行失败！");
                return;
            }

            bool isTempPathCreated = true;
            // Local mail attachments are skipped when the temporary folder is missing, while link
            // entries are still queued; one warning covers all skipped entries.
            foreach (Attachment aht in listLinks)
            {
                //如果是附件本但是不存在
                if (aht.Origin == AttachmentOrigin.LocalMailAttachment
                    && !Directory.Exists(PublicDefine.LocalTempFileSavePath))
                {
                    isTempPathCreated = false;
                    continue;
                }

                AddUpLoadTask( aht,longDirID, strNetPath, byteBelong);
            }
            if (!isTempPathCreated)
            {
                MessageBox.Show("本地临时文件夹创建失败，邮件附件无法保存！这将导致文件保存到我的网盘操作失败！");
            }


            //如果没有任务
            if (TaskMgr.GetTaskMgr().CurTaskCount == 0)
            {
                // CurTaskCount counts the whole shared queue, so tasks left from an earlier run
                // keep this branch from being taken.
                MessageBox.Show("没有要上传的文件！");
                return;
            }
            else
            {
                // Start resumes the monitor thread if it is paused; the modal progress window then
                // blocks until it is closed while the thread works through the queue.
                TaskMgr.GetTaskMgr().Start();
                //显示状态窗口，窗口中定时刷新任务状态
                TaskProgress form = new TaskProgress();
                form.ShowDialog();
            }
        }
        /// <summary>
        /// 增加上传任务
        /// </summary>
        /// <param name="aht"></param>
        private void AddUpLoadTask(Attachment aht, long longFileDirID, string strNetPath, byte byteBelong)
        {
            // The name constructor sets TaskID to 0 and FileType to LocalMailAttachment. TaskID is
            // set to -1 further down so TaskMgr's monitor treats the task as not started. An
            // origin outside the three handled ones keeps the default FileType with a null Tag.
            NetPlaceFile netPlace = new MiviRo.NetPlaceFile(string.Empty);
            // Only local mail attachments get a file path, pointing at their copy in the temporary
            // folder; other origins keep an empty path.
            netPlace.FilePath = aht.Origin == AttachmentOrigin.LocalMailAttachment ?
                       PublicDefine.LocalTempFileSavePath + @"\" + Path.GetFileName(aht.Name) : string.Empty;
            
            netPlace.Name = aht.Name;
            netPlace.FileDirID = longFileDirID;
            netPlace.NetFilePath = strNetPath;
            netPlace.Belong = byteBelong;
            //如果是本地上传
            if ((aht.Origin == AttachmentOrigin.LocalMailAttachment || aht.Origin == AttachmentOrigin.LocalUpLoadMakeYunAttachment))
            {
                if (aht.Origin == AttachmentOrigin.LocalMailAttachment)
                {
                    netPlace.FileType = TaskFileType.LocalMailAttachment;
                }
                else if (aht.Origin == AttachmentOrigin.LocalUpLoadMakeYunAttachment)
                {
                    netPlace.FileType = TaskFileType.LocalUpLoadMakeYunAttachment;
                }

                if (netPlace.Belong == 3)
                {
                    netPlace.Tag = PublicDefine.UpLoadToPersonalFile;
                }
                else if (netPlace.Belong == 4)
                {
                    netPlace.Tag = PublicDefine.UpLoadToCommonFile;
                }
            }
            //如果是网络上传
            else if (aht.Origin == AttachmentOrigin.MailHtmlLink)
            {
                netPlace.FileType = TaskFileType.MailHtmlYunAttachment;
                netPlace.Tag = aht.Tag;
            }
            netPlace.TaskID = -1;
           
            TaskMgr mgr = TaskMgr.GetTaskMgr();
            mgr.AddTask(netPlace);

        }


    }
}
