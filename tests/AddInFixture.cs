/*
 * Builds one environment that all add-in tests share. It creates a temporary root with server
 * folders A and B, redirects AppData and XDG_CONFIG_HOME there, runs the file-server stub on a
 * free loopback port, loads the add-in through the host stub with Mail as the inspector item, and
 * starts the client script with bash. Wait and Run drive WinForms from the test thread by pumping
 * messages, so dialogs can be handled while the code under test blocks. Parallel test runs are
 * disabled because these objects are shared.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using Microsoft.Office.Tools.Outlook;
using Microsoft.Office.Tools.Ribbon;
using MiviRo;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// 外接程序在宿主替身中启动，文件云服务器替身与桌面客户端替身在运行，各测试共用
/// </summary>
public class AddInFixture : IDisposable
{
    public string Root = Path.Combine(Path.GetTempPath(), "MiviRoTests" + Guid.NewGuid().ToString("N"));
    public Microsoft.Office.Interop.Outlook.MailItem Mail = new Microsoft.Office.Interop.Outlook.MailItem();
    public RibbonBase Ribbon;
    public bool LoginBeforeClient;
    private OutlookAddInBase _addIn;
    private HttpListener _server;
    private Process _client;

    public AddInFixture()
    {
        Directory.CreateDirectory(Root + "/data/A");
        Directory.CreateDirectory(Root + "/data/B");
        Environment.SetEnvironmentVariable("AppData", Root + "/AppData");
        Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", Root + "/config");
        // Binding to port 0 lets the OS pick a free port. The listener is stopped at once so the
        // server stub can listen on that port.
        TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
        listener.Start();
        int nPort = ((IPEndPoint)listener.LocalEndpoint).Port;
        listener.Stop();
        _server = YunServer.Program.Start(nPort, Root + "/data");

        // Single() makes setup fail unless the add-in assembly yields exactly one ribbon type.
        Ribbon = OutlookHost.Program.LoadAddIn(typeof(Ribbon1).Assembly, new Microsoft.Office.Interop.Outlook.Inspector(Mail), out _addIn).Single();
        // Captured before the client script starts, so a test can check that login is not detected
        // without the client.
        LoginBeforeClient = Ribbon1.IsLocalLogin();
        string strScript = AppDomain.CurrentDomain.BaseDirectory + "/../../../../stubs/lfsclient.sh";
        _client = Process.Start(new ProcessStartInfo("bash", "\"" + strScript + "\" http://127.0.0.1:" + nPort) { UseShellExecute = false });
        Wait(() => Ribbon1.IsLocalLogin());
    }

    public void Dispose()
    {
        _addIn.PerformShutdown();
        _client.Kill();
        _server.Stop();
        Directory.Delete(Root, true);
    }

    // 处理消息直到条件成立，最多 20 秒
    public static void Wait(Func<bool> condition)
    {
        DateTime end = DateTime.Now.AddSeconds(20);
        while (!condition())
        {
            // The assertion fails the test once the deadline passes. DoEvents lets WinForms timers
            // and dialogs run on this thread meanwhile.
            Assert.True(DateTime.Now < end, "等待超时");
            Application.DoEvents();
            Thread.Sleep(20);
        }
    }

    // 执行操作，其间出现的窗口依次交给各步骤（返回 true 即已处理）
    public static void Run(Action action, params Func<Form, bool>[] arrSteps)
    {
        int nStep = 0;
        using (System.Windows.Forms.Timer timer = new System.Windows.Forms.Timer())
        {
            timer.Interval = 100;
            timer.Tick += delegate
            {
                // Forms are tried in reverse of Application.OpenForms order, and at most one step
                // advances per tick. A step that returns false leaves its form for a later tick.
                foreach (Form form in Application.OpenForms.Cast<Form>().Reverse().ToList())
                {
                    if (nStep < arrSteps.Length && form.Visible && arrSteps[nStep](form))
                    {
                        nStep++;
                        return;
                    }
                }
            };
            timer.Start();
            // The action may block inside a modal dialog. The timer still ticks in that dialog's
            // message loop, which is how the steps reach the dialog.
            action();
            Wait(() => nStep == arrSteps.Length);
        }
    }

    public static T Find<T>(Form form, string strName) where T : Control
    {
        return (T)form.Controls.Find(strName, true)[0];
    }

    public static bool Click(Form form, string strName)
    {
        Find<Button>(form, strName).PerformClick();
        return true;
    }

    // 关闭消息框，记下其文字
    public static Func<Form, bool> Message(List<string> listMessages)
    {
        return form =>
        {
            // Only forms whose type has a private instance field named msgbox_text count as
            // message boxes. Any other form returns false.
            FieldInfo field = form.GetType().GetField("msgbox_text", BindingFlags.NonPublic | BindingFlags.Instance);
            if (field != null)
            {
                listMessages.Add((string)field.GetValue(form));
                form.Close();
            }
            return field != null;
        };
    }

    // 在选择目录对话框中选中目录（没有该目录则不选）并确定
    public static Func<Form, bool> ChooseDir(string strPath)
    {
        return form =>
        {
            ListBox list = form is SelectNetPath ? Find<ListBox>(form, "listDirs") : null;
            if (list != null)
            {
                // IndexOf gives -1 when the path is absent, which leaves nothing selected before
                // OK is pressed.
                list.SelectedIndex = list.Items.IndexOf(strPath);
                Click(form, "btnOK");
            }
            return list != null;
        };
    }

    public static object Call(object target, string strMethod, params object[] arrArgs)
    {
        // GetMethod looks the name up among non-public instance methods, so an overloaded name
        // throws AmbiguousMatchException.
        return target.GetType().GetMethod(strMethod, BindingFlags.NonPublic | BindingFlags.Instance).Invoke(target, arrArgs);
    }
}

[CollectionDefinition("AddIn")]
public class AddInCollection : ICollectionFixture<AddInFixture>
{
}
