/*
 * Tests the add-in end to end through the shared fixture. It covers the ribbon layout, login
 * detection, the TaskMgr upload queue, how SelectHtmlFile reads attachments and YunFile links,
 * saving to cloud folders and to a local folder, and Form1 uploading files and writing links into
 * the mail. Helpers build mail bodies from YunFile anchors, create temp files under the add-in's
 * temp path, and run the queue to completion before emptying it with StopTask.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using Microsoft.Office.Tools.Ribbon;
using MiviRo;
using Xunit;

[Collection("AddIn")]
public class AddInTests
{
    private AddInFixture _fixture;

    public AddInTests(AddInFixture fixture)
    {
        _fixture = fixture;
    }

    [Fact]
    public void AddInStartsAndLoadsRibbon()
    {
        RibbonTab tab = _fixture.Ribbon.Tabs.Single();
        Assert.Equal("文件云", tab.Label);
        // Buttons from all groups are flattened in order, so their order is asserted too.
        Assert.Equal(new[] { "发送文件链接", "保存附件" }, tab.Groups.SelectMany(g => g.Items).Select(b => b.Label));
    }

    [Fact]
    public void LoginNeedsRunningClient()
    {
        Assert.False(_fixture.LoginBeforeClient);
        Assert.True(Ribbon1.IsLocalLogin());
    }

    [Fact]
    public void QueueUploadsAttachmentAndReportsServerError()
    {
        TempFile("上传.txt");
        //Stop 结束监视线程之后，Start 恢复队列
        TaskMgr.GetTaskMgr().Stop();
        // The pause gives the stopped monitor thread time to end before RunTasks starts the queue
        // again.
        Thread.Sleep(300);
        string strError;
        // The second task targets a directory ID expected not to exist on the server. That yields
        // a Failure state and 目录不存在 as the error, while the first task completes.
        List<NetPlaceFile> listDone = RunTasks(out strError, Upload("上传.txt", DirID("/A")), Upload("上传.txt", 12345));

        Assert.Equal(new[] { TransmissionState.Completed, TransmissionState.Failure }, listDone.Select(t => t.State).ToArray());
        Assert.Equal("上传内容", File.ReadAllText(_fixture.Root + "/data/A/上传.txt"));
        Assert.Equal("目录不存在", strError);
    }

    [Fact]
    public void SelectHtmlFileListsAttachmentsAndCloudLinks()
    {
        // Only anchors with class YunFile count, so the plain link is ignored. Names come from the
        // anchor text, with entities decoded (a &amp; b gives a & b) and nested markup dropped
        // (c). Tag keeps the raw href.
        string strBody = "<a href=\"http://h/x\">普通链接</a><a class=\"YunFile\" href=\"http://h/1/a%20b\">a &amp; b</a>"
            + "<p><a class=\"YunFile\" href=\"http://h/1/c\"><span>c</span></a></p>";
        SelectHtmlFile form = new SelectHtmlFile(strBody, new List<string> { "附件.doc" });
        List<MiviRo.Attachment> listAll = new List<MiviRo.Attachment>();
        form.GetListFileName(listAll);
        // Row 0 is the mail attachment. Unchecking it leaves only the two links in the second
        // result.
        AddInFixture.Find<CheckedListBox>(form, "listFiles").SetItemChecked(0, false);
        List<MiviRo.Attachment> listChecked = new List<MiviRo.Attachment>();
        form.GetListFileName(listChecked);

        Assert.Equal(new[] { "附件.doc", "a & b", "c" }, listAll.Select(a => a.Name));
        Assert.Equal(new[] { AttachmentOrigin.LocalMailAttachment, AttachmentOrigin.MailHtmlLink, AttachmentOrigin.MailHtmlLink },
            listAll.Select(a => a.Origin).ToArray());
        Assert.Equal("http://h/1/a%20b", listAll[1].Tag);
        Assert.Equal(listAll.Skip(1), listChecked);
    }

    [Fact]
    public void SaveAttachmentsAndLinksToMyFiles()
    {
        string strLink = UploadLink("链接一.txt");
        // The third link keeps the real directory part but names 没有.txt, which the server lacks.
        // That produces the 文件不存在 error and the 失败 row.
        SetMail(new[] { strLink, UploadLink("链接二.txt"), MissingLink(strLink) }, "附件一.txt", "附件二.txt");

        // Steps run in order: press btnSaveNet in SelectHtmlFile, choose /B, then check the
        // progress window and close it. Attachments are listed before links.
        AddInFixture.Run(() => ClickRibbon("保存附件"), form => form is SelectHtmlFile && AddInFixture.Click(form, "btnSaveNet"), AddInFixture.ChooseDir("/B"),
            Progress("文件不存在", "附件一.txt 完成", "附件二.txt 完成", "链接一.txt 完成", "链接二.txt 完成", "没有.txt 失败"));

        foreach (string strName in new[] { "附件一", "附件二", "链接一", "链接二" })
        {
            Assert.Equal(strName + "内容", File.ReadAllText(_fixture.Root + "/data/B/" + strName + ".txt"));
        }
        Assert.True(File.Exists(PublicDefine.LocalTempExplain + "/说明.txt"));

        //再次保存，不选失败的链接：结果中没有上次的错误；临时文件被删的附件一直等待，进度窗口照常显示
        AddInFixture.Run(() => ClickRibbon("保存附件"), form =>
        {
            if (form is SelectHtmlFile)
            {
                // Rows are 附件一, 附件二, 链接一, 链接二 and 没有.txt, so index 4 unchecks the missing link.
                AddInFixture.Find<CheckedListBox>(form, "listFiles").SetItemChecked(4, false);
                File.Delete(PublicDefine.LocalTempFileSavePath + "/附件二.txt");
                AddInFixture.Click(form, "btnSaveNet");
            }
            return form is SelectHtmlFile;
        }, AddInFixture.ChooseDir("/B"), Progress(string.Empty, "附件一.txt 完成", "附件二.txt 等待", "链接一.txt 完成", "链接二.txt 完成"));
    }

    // 进度窗口显示这些行与错误信息后关闭它
    private static Func<Form, bool> Progress(string strError, params string[] arrRows)
    {
        return form =>
        {
            // A false result keeps this step pending, so Run retries it on later ticks until the
            // rows and error text match. This is what makes the test wait for every task to
            // finish.
            bool bShown = form is TaskProgress && AddInFixture.Find<TextBox>(form, "txtError").Text == strError
                && AddInFixture.Find<ListView>(form, "listTasks").Items.Cast<ListViewItem>().Select(i => i.Text + " " + i.SubItems[1].Text).SequenceEqual(arrRows);
            return bShown && AddInFixture.Click(form, "btnClose");
        };
    }

    [Fact]
    public void SaveAttachmentsAndLinksToLocalFolder()
    {
        string strLink = UploadLink("本地链接.txt");
        SetMail(new[] { strLink, MissingLink(strLink) }, "本地附件.txt");
        // The ribbon's private GetFileNameList is reached by reflection, and its names are passed
        // to SelectHtmlFile as the attachment list.
        List<string> listNames = (List<string>)AddInFixture.Call(_fixture.Ribbon, "GetFileNameList");
        List<MiviRo.Attachment> listLinks = new List<MiviRo.Attachment>();
        new SelectHtmlFile(_fixture.Mail.HTMLBody, listNames).GetListFileName(listLinks);
        string strDir = Directory.CreateDirectory(_fixture.Root + "/local").FullName;
        List<string> listMessages = new List<string>();

        AddInFixture.Run(() => AddInFixture.Call(_fixture.Ribbon, "SaveAsLocal", listLinks, strDir), AddInFixture.Message(listMessages));

        // Two of the three entries are saved. The message uses \r\n line breaks and names the
        // failed file.
        Assert.Equal("已保存 2 个文件。\r\n以下文件保存失败：\r\n没有.txt", listMessages.Single());
        Assert.Equal(2, Directory.GetFiles(strDir).Length);
        Assert.Equal("本地附件内容", File.ReadAllText(strDir + "/本地附件.txt"));
        Assert.Equal("本地链接内容", File.ReadAllText(strDir + "/本地链接.txt"));
    }

    [Fact]
    public void Form1UploadsFilesAndLinksThemIntoMail()
    {
        _fixture.Mail.HTMLBody = "<html><body><p>正文</p></body></html>";
        string[] arrFiles = { _fixture.Root + "/大文件一.bin", _fixture.Root + "/大文件二.bin" };
        // 70000 bytes cycling through 0..255 make a binary file; after upload it is compared byte
        // for byte.
        File.WriteAllBytes(arrFiles[0], Enumerable.Range(0, 70000).Select(i => (byte)i).ToArray());
        File.WriteAllText(arrFiles[1], "第二个文件");
        List<string> listMessages = new List<string>();
        Form1 form1 = null;

        AddInFixture.Run(() =>
        {
            ClickRibbon("发送文件链接");
            form1 = Application.OpenForms.OfType<Form1>().Single();
            // The array is cast to object so Call passes it as one argument instead of expanding
            // it into params.
            AddInFixture.Call(form1, "AddFiles", (object)arrFiles);
            AddInFixture.Click(form1, "btnUpLoad");
        }, AddInFixture.ChooseDir("/A"), AddInFixture.Message(listMessages));

        Assert.Equal(new[] { "上传完成，文件链接已写入邮件。" }, listMessages);
        Assert.Equal(new[] { "完成", "完成" }, AddInFixture.Find<ListView>(form1, "listFiles").Items.Cast<ListViewItem>().Select(i => i.SubItems[2].Text));
        form1.Close();
        foreach (string strFile in arrFiles)
        {
            Assert.Equal(File.ReadAllBytes(strFile), File.ReadAllBytes(_fixture.Root + "/data/A/" + Path.GetFileName(strFile)));
        }
        //正文中的链接可被保存附件识别
        List<MiviRo.Attachment> listLinks = new List<MiviRo.Attachment>();
        new SelectHtmlFile(_fixture.Mail.HTMLBody, new List<string>()).GetListFileName(listLinks);
        Assert.Equal(new[] { "大文件一.bin", "大文件二.bin" }, listLinks.Select(a => a.Name));
        // Whatever links are written, the body must still end with </body></html>.
        Assert.EndsWith("</body></html>", _fixture.Mail.HTMLBody);
    }

    private void ClickRibbon(string strLabel)
    {
        _fixture.Ribbon.Tabs[0].Groups[0].Items.OfType<RibbonButton>().Single(b => b.Label == strLabel).PerformClick();
    }

    // 邮件正文为这些文件云链接，附件 X.txt 的内容为"X内容"
    private void SetMail(string[] arrLinks, params string[] arrAttachments)
    {
        _fixture.Mail.HTMLBody = string.Concat(arrLinks.Select(s => "<a class=\"YunFile\" href=\"" + s + "\">" + Uri.UnescapeDataString(s.Substring(s.LastIndexOf('/') + 1)) + "</a>"));
        _fixture.Mail.Attachments.Clear();
        foreach (string strName in arrAttachments)
        {
            _fixture.Mail.Attachments.Add(new Microsoft.Office.Interop.Outlook.Attachment(strName, Encoding.UTF8.GetBytes(Path.GetFileNameWithoutExtension(strName) + "内容")));
        }
    }

    private static string MissingLink(string strLink)
    {
        return strLink.Substring(0, strLink.LastIndexOf('/') + 1) + "没有.txt";
    }

    private static void TempFile(string strName)
    {
        Directory.CreateDirectory(PublicDefine.LocalTempFileSavePath);
        File.WriteAllText(PublicDefine.LocalTempFileSavePath + "/" + strName, Path.GetFileNameWithoutExtension(strName) + "内容");
    }

    // 与 AddUpLoadTask 一样的邮件附件上传任务
    private static NetPlaceFile Upload(string strName, long lDirID)
    {
        NetPlaceFile netFile = new NetPlaceFile(strName);
        netFile.FilePath = PublicDefine.LocalTempFileSavePath + @"\" + strName;
        netFile.FileDirID = lDirID;
        netFile.Tag = PublicDefine.UpLoadToPersonalFile;
        netFile.TaskID = -1;
        return netFile;
    }

    // 上传到 /A，返回服务器给的链接
    private static string UploadLink(string strName)
    {
        TempFile(strName);
        string strError;
        // Tag starts as PublicDefine.UpLoadToPersonalFile. After the upload it is read as the link
        // string.
        return (string)RunTasks(out strError, Upload(strName, DirID("/A")))[0].Tag;
    }

    // 运行任务队列，返回任务与错误信息，然后清空队列
    private static List<NetPlaceFile> RunTasks(out string strError, params NetPlaceFile[] arrTasks)
    {
        TaskMgr mgr = TaskMgr.GetTaskMgr();
        foreach (NetPlaceFile netFile in arrTasks)
        {
            mgr.AddTask(netFile);
        }
        mgr.Start();
        AddInFixture.Wait(() => mgr.IsCompleted());
        Thread.Sleep(100);
        mgr.GetTaskErrorInfo(out strError);
        // The list is copied before StopTask clears the queue, so callers still see each task's
        // final state.
        List<NetPlaceFile> listDone = new List<NetPlaceFile>(mgr.TransmissionInfo);
        mgr.StopTask();
        return listDone;
    }

    private static long DirID(string strPath)
    {
        HttpClient httpClient = new HttpClient();
        httpClient.Init();
        List<KeyValuePair<long, string>> listDirs = new List<KeyValuePair<long, string>>();
        httpClient.GetDirList(listDirs);
        // Asks the server for its directory list and takes the one entry whose path is exactly
        // strPath, such as /A. Single throws if none or several match.
        return listDirs.Single(d => d.Value == strPath).Key;
    }
}
