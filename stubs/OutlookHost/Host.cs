// 替身：Outlook 宿主程序的替身，只做 Outlook 对外接程序做的事：
// 像 Outlook 一样加载外接程序集，通过它的 ThisAddIn 启动，创建功能区、设置 Context 并引发 Load；
// 显示一个窗口：功能区选项卡的标签与按钮（按下即引发按钮的 Click），旁边是一封打开的邮件，
// 正文读自命令行给出的 HTML 文件，附件读自其后的文件。关闭窗口即关闭外接程序。
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using Microsoft.Office.Interop.Outlook;
using Microsoft.Office.Tools.Outlook;
using Microsoft.Office.Tools.Ribbon;

namespace OutlookHost
{
    public static class Program
    {
        [STAThread]
        public static int Main(string[] args)
        {
            if (args.Length < 2)
            {
                Console.Error.WriteLine("用法: OutlookHost.exe 外接程序.dll 邮件正文.html [附件 ...]");
                return 2;
            }

            MailItem mail = new MailItem();
            mail.HTMLBody = File.ReadAllText(args[1]);
            for (int i = 2; i < args.Length; i++)
            {
                mail.Attachments.Add(new Microsoft.Office.Interop.Outlook.Attachment(Path.GetFileName(args[i]), File.ReadAllBytes(args[i])));
            }

            OutlookAddInBase addIn;
            List<RibbonBase> listRibbons = LoadAddIn(Assembly.LoadFrom(args[0]), new Inspector(mail), out addIn);
            System.Windows.Forms.Application.Run(new HostForm(listRibbons, mail));
            addIn.PerformShutdown();
            return 0;
        }

        /// <summary>
        /// 加载外接程序：创建并启动 ThisAddIn，再创建功能区，Context 为邮件的检查器，引发 Load
        /// </summary>
        public static List<RibbonBase> LoadAddIn(Assembly assembly, Inspector inspector, out OutlookAddInBase addIn)
        {
            addIn = null;
            Type[] arrTypes = assembly.GetTypes();
            foreach (Type type in arrTypes)
            {
                if (typeof(OutlookAddInBase).IsAssignableFrom(type))
                {
                    addIn = (OutlookAddInBase)Activator.CreateInstance(type, new Factory(), new Microsoft.Office.Interop.Outlook.Application(inspector));
                }
            }
            addIn.PerformStartup();

            List<RibbonBase> listRibbons = new List<RibbonBase>();
            foreach (Type type in arrTypes)
            {
                if (typeof(RibbonBase).IsAssignableFrom(type))
                {
                    RibbonBase ribbon = (RibbonBase)Activator.CreateInstance(type);
                    ribbon.Context = inspector;
                    ribbon.PerformLoad();
                    listRibbons.Add(ribbon);
                }
            }
            return listRibbons;
        }
    }

    /// <summary>
    /// 宿主窗口：功能区与打开的邮件
    /// </summary>
    public class HostForm : Form
    {
        private MailItem _mail;
        private TextBox _txtBody = new TextBox();
        private ListBox _listAttachments = new ListBox();

        public HostForm(List<RibbonBase> listRibbons, MailItem mail)
        {
            _mail = mail;
            Text = "邮件 - Outlook 替身";
            ClientSize = new Size(760, 420);

            FlowLayoutPanel panelRibbon = new FlowLayoutPanel();
            panelRibbon.Dock = DockStyle.Top;
            panelRibbon.Height = 40;
            foreach (RibbonBase ribbon in listRibbons)
            {
                foreach (RibbonTab tab in ribbon.Tabs)
                {
                    Label labelTab = new Label();
                    labelTab.Text = tab.Label;
                    labelTab.AutoSize = true;
                    labelTab.Margin = new Padding(6, 10, 12, 0);
                    panelRibbon.Controls.Add(labelTab);
                    foreach (RibbonGroup group in tab.Groups)
                    {
                        // Only RibbonButton items get a control here. Any other kind of ribbon
                        // control is skipped, unlike Outlook, which displays all of them.
                        foreach (RibbonControl control in group.Items)
                        {
                            RibbonButton ribbonButton = control as RibbonButton;
                            if (ribbonButton == null)
                            {
                                continue;
                            }
                            Button button = new Button();
                            button.Text = ribbonButton.Label;
                            button.AutoSize = true;
                            button.Click += delegate { ribbonButton.PerformClick(); };
                            panelRibbon.Controls.Add(button);
                        }
                    }
                }
            }

            _txtBody.Multiline = true;
            _txtBody.ReadOnly = true;
            _txtBody.ScrollBars = ScrollBars.Both;
            _txtBody.Dock = DockStyle.Fill;
            _listAttachments.Dock = DockStyle.Right;
            _listAttachments.Width = 220;
            Controls.Add(_txtBody);
            Controls.Add(_listAttachments);
            Controls.Add(panelRibbon);

            Activated += delegate { ShowMail(); };
            ShowMail();
        }

        /// <summary>
        /// 显示邮件正文与附件名称
        /// </summary>
        private void ShowMail()
        {
            // The HTML body is shown as raw markup text, unlike Outlook, which renders it.
            _txtBody.Text = _mail.HTMLBody;
            _listAttachments.Items.Clear();
            foreach (Microsoft.Office.Interop.Outlook.Attachment attachment in _mail.Attachments)
            {
                _listAttachments.Items.Add(attachment.FileName);
            }
        }
    }
}
