/*
 * Talks to the file server over HTTP with WebClient. It reads the server base address from the
 * login XML, posts uploads and dumps for TaskMgr tasks, lists directories and downloads links.
 * Init must run first, because every request URL is _strServer followed by a path. The task
 * methods go through RunTask, which starts the task, runs the transfer, writes the state and Tag
 * back into TaskMgr, and then ends the task. Transfer and request errors are caught and stored in
 * _strLastError, using the server's response body when an HTTP error carries one.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Text;
using System.Xml;

namespace MiviRo
{
    /// <summary>
    /// 文件云服务器客户端：执行传输任务，获取我的目录，下载链接
    /// </summary>
    public class HttpClient
    {
        private string _strServer = string.Empty;      //服务器地址
        private string _strLastError = string.Empty;   //最后的错误信息

        /// <summary>
        /// 最后的错误信息
        /// </summary>
        public string GetLastError
        {
            get { return _strLastError; }
        }

        /// <summary>
        /// 从客户端写的登录状态文件中读取服务器地址
        /// </summary>
        public void Init()
        {
            try
            {
                XmlDocument doc = new XmlDocument();
                doc.LoadXml(File.ReadAllText(Ribbon1.LoginXmlPath));
                _strServer = doc.SelectSingleNode("//Server").InnerText.Trim().TrimEnd('/');
            }
            catch (Exception ex)
            {
                // _strServer then stays empty, so later request URLs start with the path alone.
                _strLastError = "读取登录状态失败：" + ex.Message;
            }
        }

        /// <summary>
        /// 上传文件到任务Tag指定的位置，成功后Tag保存服务器返回的文件链接
        /// </summary>
        /// <param name="lTaskID"></param>
        public void UpNetFile(long lTaskID)
        {
            // For Tag "/personal/upload", directory 7 and name "a b.txt", the URL ends in
            // "/personal/upload?dir=7&name=a%20b.txt". The whole file is read into memory, and the
            // response text becomes the new Tag.
            RunTask(lTaskID, netFile => Post(netFile.Tag + "?dir=" + netFile.FileDirID + "&name=" + Uri.EscapeDataString(netFile.Name),
                File.ReadAllBytes(netFile.FilePath)));
        }

        /// <summary>
        /// 把Tag中链接的文件转存到我的文件
        /// </summary>
        /// <param name="lTaskID"></param>
        public void DumpToMyFile(long lTaskID)
        {
            RunTask(lTaskID, netFile =>
            {
                // The link goes as the UTF-8 body. A Tag that is not a string gives null, which
                // GetBytes rejects, so the task ends as Failure.
                Post("/dump?dir=" + netFile.FileDirID, Encoding.UTF8.GetBytes(netFile.Tag as string));
                // The server's response is discarded, and Tag keeps the link.
                return netFile.Tag;
            });
        }

        /// <summary>
        /// 执行任务：开始任务，传输（返回新的Tag），写回结果并结束任务
        /// </summary>
        private void RunTask(long lTaskID, Func<NetPlaceFile, object> transfer)
        {
            TaskMgr mgr = TaskMgr.GetTaskMgr();
            mgr.TaskStart(lTaskID);
            // The task is fetched after TaskStart and stored back with SetNetFile before TaskEnd
            // is called.
            NetPlaceFile netFile = mgr.GetNetFile(lTaskID);
            try
            {
                netFile.Tag = transfer(netFile);
                // On success, progress is set to the full size.
                netFile.lComplete = netFile.FileSize;
                netFile.State = TransmissionState.Completed;
            }
            catch (Exception ex)
            {
                _strLastError = GetErrorMessage(ex);
                // On failure, Tag and lComplete keep their earlier values.
                netFile.State = TransmissionState.Failure;
            }
            mgr.SetNetFile(lTaskID, netFile);
            mgr.TaskEnd(lTaskID);
        }

        /// <summary>
        /// 获取我的目录列表（目录ID，目录路径）
        /// </summary>
        public bool GetDirList(List<KeyValuePair<long, string>> listDirs)
        {
            try
            {
                using (WebClient client = new WebClient())
                {
                    client.Encoding = Encoding.UTF8;
                    // Each response line is "id\tpath", and blank lines are skipped. A malformed
                    // line throws and the method returns false, but entries already added stay in
                    // listDirs.
                    foreach (string strLine in client.DownloadString(_strServer + "/dirs").Split(new char[] { '\n' }, StringSplitOptions.RemoveEmptyEntries))
                    {
                        string[] arrParts = strLine.Split('\t');
                        listDirs.Add(new KeyValuePair<long, string>(long.Parse(arrParts[0]), arrParts[1]));
                    }
                }
                return true;
            }
            catch (Exception ex)
            {
                _strLastError = GetErrorMessage(ex);
                return false;
            }
        }

        /// <summary>
        /// 下载链接的文件到本地
        /// </summary>
        public bool DownLoadFile(string strLink, string strSavePath)
        {
            try
            {
                using (WebClient client = new WebClient())
                {
                    // The file is written only after the whole download has succeeded, so a failed
                    // download leaves no file.
                    File.WriteAllBytes(strSavePath, client.DownloadData(strLink));
                }
                return true;
            }
            catch (Exception ex)
            {
                _strLastError = GetErrorMessage(ex);
                return false;
            }
        }

        /// <summary>
        /// 向服务器发送数据，返回服务器的应答
        /// </summary>
        private string Post(string strPath, byte[] arrData)
        {
            using (WebClient client = new WebClient())
            {
                return Encoding.UTF8.GetString(client.UploadData(_strServer + strPath, "POST", arrData));
            }
        }

        /// <summary>
        /// 取得错误信息，服务器应答错误时为服务器的信息
        /// </summary>
        private static string GetErrorMessage(Exception ex)
        {
            WebException webEx = ex as WebException;
            if (webEx != null && webEx.Response != null)
            {
                // When the server answered with an error status, its body text becomes the
                // message.
                using (StreamReader reader = new StreamReader(webEx.Response.GetResponseStream(), Encoding.UTF8))
                {
                    return reader.ReadToEnd();
                }
            }
            return ex.Message;
        }
    }
}
