/*
 * Lets the user queue local files, pick a server directory, upload the files through TaskMgr, and
 * then write links to the uploaded files into the current Outlook mail body. Added paths wait in
 * _listFilePath and as rows in listFiles until btnUpLoad_Click turns each one into a NetPlaceFile
 * task and starts the manager. The task monitor thread reports progress through the
 * IUpLoadCallback methods, which hand the work to the UI thread with BeginInvoke. ShowState maps a
 * task index to a list row through _nFirstRow, and UpLoadEnd builds the links only once no task is
 * waiting or running.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Text;
using System.Windows.Forms;

namespace MiviRo
{
    /// <summary>
    /// 上传本地文件到我的文件，并把文件链接写入正在编写的邮件
    /// </summary>
    public partial class Form1 : Form, IUpLoadCallback
    {
        /// <summary>
        /// Paths not yet turned into tasks. The list is cleared after queueing, so a later upload
        /// sends only files added since then.
        /// </summary>
        private List<string> _listFilePath = new List<string>(); //待上传的文件
        /// <summary>
        /// Set before _listFilePath is cleared. ShowState adds the task index to this row.
        /// </summary>
        private int _nFirstRow = 0; //本次上传的第一个文件在列表中的行

        public Form1()
        {
            InitializeComponent();
        }

        private void btnAdd_Click(object sender, EventArgs e)
        {
            if (openFileDialog1.ShowDialog() == DialogResult.OK)
            {
                AddFiles(openFileDialog1.FileNames);
            }
        }

        /// <summary>
        /// 添加文件到列表
        /// </summary>
        private void AddFiles(string[] arrFiles)
        {
            foreach (string strFile in arrFiles)
            {
                _listFilePath.Add(strFile);
                ListViewItem item = listFiles.Items.Add(Path.GetFileName(strFile));
                item.SubItems.Add(new FileInfo(strFile).Length.ToString());
                item.SubItems.Add(TaskProgress.GetStateName(TransmissionState.Wait));
            }
        }

        private void btnUpLoad_Click(object sender, EventArgs e)
        {
            if (_listFilePath.Count == 0)
            {
                MessageBox.Show("没有要上传的文件！");
                return;
            }

            SelectNetPath dialog = new SelectNetPath();
            //如果没有选择目录
            if (dialog.ShowDialog() != DialogResult.OK)
            {
                MessageBox.Show("已取消上传！", "提示");
                return;
            }
            if (dialog.FileDirID < 0 || string.IsNullOrEmpty(dialog.ServerPath))
            {
                MessageBox.Show("参数错误，执行失败！");
                return;
            }

            TaskMgr mgr = TaskMgr.GetTaskMgr();
            // The callback is registered before Start so that the first notifications reach this
            // form.
            mgr.SetUpLoadCallback(this);
            // Rows from earlier uploads stay in the list, so the new files are the last rows. With
            // 5 rows and 2 pending paths this gives 3, and task index 0 maps to row 3.
            _nFirstRow = listFiles.Items.Count - _listFilePath.Count;
            foreach (string strFile in _listFilePath)
            {
                NetPlaceFile netPlace = new NetPlaceFile(Path.GetFileName(strFile));
                netPlace.FileType = TaskFileType.LocalUpLoadMakeYunAttachment;
                netPlace.FilePath = strFile;
                netPlace.FileSize = new FileInfo(strFile).Length;
                netPlace.FileDirID = dialog.FileDirID;
                netPlace.NetFilePath = dialog.ServerPath;
                netPlace.Belong = 3;
                // HttpClient.UpNetFile puts this path after the server address. After a successful
                // upload, Tag is replaced by the server's reply, which UpLoadEnd uses as the link
                // href.
                netPlace.Tag = PublicDefine.UpLoadToPersonalFile;
                netPlace.TaskID = -1;
                mgr.AddTask(netPlace);
            }
            _listFilePath.Clear();
            // The button is enabled again only by UpLoadEnd, after every task has finished.
            btnUpLoad.Enabled = false;
            mgr.Start();
        }

        #region 上传回调，来自任务监视线程

        public void Start(int nIndex)
        {
            // BeginInvoke runs ShowState on the UI thread without blocking the calling thread.
            BeginInvoke(new Action<int>(ShowState), nIndex);
        }

        public void ReturnTransmissionResult(int nIndex)
        {
            BeginInvoke(new Action<int>(ShowState), nIndex);
        }

        public void TaskEnd()
        {
            BeginInvoke(new Action(UpLoadEnd));
        }

        #endregion

        /// <summary>
        /// 显示任务状态
        /// </summary>
        private void ShowState(int nIndex)
        {
            List<NetPlaceFile> listTask = TaskMgr.GetTaskMgr().TransmissionInfo;
            // Skips indices that fall outside the current task list.
            if (nIndex < 0 || nIndex >= listTask.Count)
            {
                return;
            }
            listFiles.Items[_nFirstRow + nIndex].SubItems[2].Text = TaskProgress.GetStateName(listTask[nIndex].State);
        }

        /// <summary>
        /// 全部任务结束后，把文件链接写入邮件正文，清空任务队列
        /// </summary>
        private void UpLoadEnd()
        {
            TaskMgr mgr = TaskMgr.GetTaskMgr();
            // With no tasks there is nothing to write, and the upload button stays disabled.
            if (mgr.CurTaskCount == 0)
            {
                return;
            }

            StringBuilder sbLinks = new StringBuilder();
            StringBuilder sbFailure = new StringBuilder();
            //监视线程可能正在改写下一个任务，按索引读取
            for (int i = 0; i < mgr.CurTaskCount; i++)
            {
                NetPlaceFile netFile = mgr.TransmissionInfo[i];
                //还有任务未完成
                if (netFile.State == TransmissionState.Wait || netFile.State == TransmissionState.In)
                {
                    // One unfinished task stops the whole pass before the mail is touched, so a
                    // partial set of links is never written.
                    return;
                }
                if (netFile.State == TransmissionState.Completed)
                {
                    // The link carries YunLinkClass so that SelectHtmlFile's pattern can find it
                    // again. The href and the text are HTML-encoded.
                    sbLinks.AppendFormat("<p><a class=\"{0}\" href=\"{1}\">{2}</a></p>", SelectHtmlFile.YunLinkClass,
                        WebUtility.HtmlEncode(netFile.Tag as string), WebUtility.HtmlEncode(netFile.Name));
                }
                else
                {
                    // Reached for any finished state other than Completed.
                    sbFailure.Append("\r\n" + netFile.Name);
                }
            }

            Microsoft.Office.Interop.Outlook.MailItem item = Ribbon1.GetCurMailItem();
            if (item != null)
            {
                string strBody = item.HTMLBody ?? string.Empty;
                int nIndex = strBody.LastIndexOf("</body>", StringComparison.OrdinalIgnoreCase);
                // Links go before the last closing body tag, matched case-insensitively. For
                // "<body>x</body>" they land right after x. Without such a tag they are appended.
                item.HTMLBody = nIndex < 0 ? strBody + sbLinks.ToString() : strBody.Insert(nIndex, sbLinks.ToString());
            }
            mgr.StopTask();
            btnUpLoad.Enabled = true;

            MessageBox.Show(sbFailure.Length == 0 ? "上传完成，文件链接已写入邮件。" : "以下文件上传失败：" + sbFailure.ToString(), "提示");
        }
    }
}
