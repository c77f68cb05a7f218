// 替身：文件云服务器的替身。在 127.0.0.1 上以命令行给出的端口服务"我的文件"：
// 数据目录下的每个文件夹是我的一个目录，编号由其路径算出，不随启动而变。
// 只有外接程序 HttpClient 发出的请求：目录列表、上传、转存链接、下载链接。
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Text;
using System.Threading;

namespace YunServer
{
    public class Program
    {
        private HttpListener _listener = new HttpListener();
        private string _strData;    //数据目录
        private string _strBase;    //服务器地址

        public static int Main(string[] args)
        {
            if (args.Length < 2)
            {
                Console.Error.WriteLine("用法: YunServer.exe 端口 数据目录");
                return 2;
            }
            Start(int.Parse(args[0]), args[1]);
            Console.WriteLine("文件云服务器替身：http://127.0.0.1:" + args[0] + "/ 数据目录 " + args[1]);
            Thread.Sleep(Timeout.Infinite);
            return 0;
        }

        /// <summary>
        /// 开始服务，返回监听器（Stop 即停止）
        /// </summary>
        public static HttpListener Start(int nPort, string strData)
        {
            Program server = new Program();
            server._strData = Path.GetFullPath(strData).TrimEnd('/');
            server._strBase = "http://127.0.0.1:" + nPort + "/";
            server._listener.Prefixes.Add(server._strBase);
            server._listener.Start();
            Thread thread = new Thread(server.Serve);
            thread.IsBackground = true;
            thread.Start();
            return server._listener;
        }

        private void Serve()
        {
            while (_listener.IsListening)
            {
                HttpListenerContext context;
                try
                {
                    context = _listener.GetContext();
                }
                catch (Exception)
                {
                    return;
                }
                Handle(context);
            }
        }

        private void Handle(HttpListenerContext context)
        {
            HttpListenerRequest request = context.Request;
            int nStatus = 200;
            byte[] arrOut;
            try
            {
                string strPath = request.Url.AbsolutePath;
                if (strPath == "/dirs")
                {
                    StringBuilder sb = new StringBuilder();
                    foreach (string strDir in Directory.GetDirectories(_strData, "*", SearchOption.AllDirectories))
                    {
                        sb.Append(GetDirID(strDir) + "\t" + strDir.Substring(_strData.Length) + "\n");
                    }
                    arrOut = Encoding.UTF8.GetBytes(sb.ToString());
                }
                else if (strPath == "/personal/upload")
                {
                    string strDir = FindDir(request.QueryString["dir"]);
                    string strName = Path.GetFileName(request.QueryString["name"]);
                    using (FileStream file = File.Create(Path.Combine(strDir, strName)))
                    {
                        request.InputStream.CopyTo(file);
                    }
                    arrOut = Encoding.UTF8.GetBytes(_strBase + "download/" + GetDirID(strDir) + "/" + Uri.EscapeDataString(strName));
                }
                else if (strPath == "/dump")
                {
                    string strDir = FindDir(request.QueryString["dir"]);
                    string strLink = new StreamReader(request.InputStream, Encoding.UTF8).ReadToEnd();
                    if (!strLink.StartsWith(_strBase + "download/"))
                    {
                        throw new KeyNotFoundException("链接无效");
                    }
                    string strFile = FindLinkedFile(strLink.Substring(_strBase.Length + "download/".Length));
                    File.Copy(strFile, Path.Combine(strDir, Path.GetFileName(strFile)), true);
                    arrOut = Encoding.UTF8.GetBytes("OK");
                }
                else if (request.RawUrl.StartsWith("/download/"))
                {
                    arrOut = File.ReadAllBytes(FindLinkedFile(request.RawUrl.Substring("/download/".Length)));
                }
                else
                {
                    throw new KeyNotFoundException("不支持的请求");
                }
            }
            catch (KeyNotFoundException ex)
            {
                nStatus = 404;
                arrOut = Encoding.UTF8.GetBytes(ex.Message);
            }
            catch (Exception ex)
            {
                nStatus = 500;
                arrOut = Encoding.UTF8.GetBytes("服务器错误：" + ex.Message);
            }
            context.Response.StatusCode = nStatus;
            context.Response.ContentType = "text/plain; charset=utf-8";
            context.Response.OutputStream.Write(arrOut, 0, arrOut.Length);
            context.Response.Close();
        }

        /// <summary>
        /// 由目录的相对路径算出目录编号
        /// </summary>
        private long GetDirID(string strDir)
        {
            long lID = 17;
            foreach (char c in strDir.Substring(_strData.Length))
            {
                lID = (lID * 31 + c) % 1000000007;
            }
            return lID;
        }

        private string FindDir(string strID)
        {
            foreach (string strDir in Directory.GetDirectories(_strData, "*", SearchOption.AllDirectories))
            {
                if (GetDirID(strDir).ToString() == strID)
                {
                    return strDir;
                }
            }
            throw new KeyNotFoundException("目录不存在");
        }

        /// <summary>
        /// 找到链接所指的文件，链接的路径为 目录编号/文件名
        /// </summary>
        private string FindLinkedFile(string strLinkPath)
        {
            string[] arrParts = strLinkPath.Split('/');
            string strFile = arrParts.Length != 2 ? null : Path.Combine(FindDir(arrParts[0]), Path.GetFileName(Uri.UnescapeDataString(arrParts[1])));
            if (strFile == null || !File.Exists(strFile))
            {
                throw new KeyNotFoundException("文件不存在");
            }
            return strFile;
        }
    }
}
