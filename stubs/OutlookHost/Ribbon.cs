// 替身：VSTO 运行时（Microsoft.Office.Tools.Ribbon 与 Microsoft.Office.Tools.Outlook）的替身，
// 只有外接程序与宿主替身调用的成员。
using System;
using System.Collections.Generic;
using System.ComponentModel;
using Microsoft.Office.Tools.Ribbon;

namespace Microsoft.Office.Tools.Ribbon
{
    /// <summary>
    /// Both event-args classes carry nothing in this stub. In VSTO, RibbonUIEventArgs exposes
    /// RibbonUI, and RibbonControlEventArgs exposes the Control that raised the event.
    /// </summary>
    public class RibbonUIEventArgs : EventArgs
    {
    }

    public class RibbonControlEventArgs : EventArgs
    {
    }

    public delegate void RibbonUIEventHandler(object sender, RibbonUIEventArgs e);

    public delegate void RibbonControlEventHandler(object sender, RibbonControlEventArgs e);

    /// <summary>
    /// 创建功能区控件
    /// </summary>
    public class RibbonFactory
    {
        public RibbonTab CreateRibbonTab() => new RibbonTab();

        public RibbonGroup CreateRibbonGroup() => new RibbonGroup();

        public RibbonButton CreateRibbonButton() => new RibbonButton();
    }

    public class RibbonControl
    {
        public string Label { get; set; }

        public string Name { get; set; }
    }

    public class RibbonTab : RibbonControl
    {
        public List<RibbonGroup> Groups { get; } = new List<RibbonGroup>();
    }

    public class RibbonGroup : RibbonControl
    {
        public List<RibbonControl> Items { get; } = new List<RibbonControl>();
    }

    public class RibbonButton : RibbonControl
    {
        public event RibbonControlEventHandler Click;

        /// <summary>
        /// 宿主按下按钮时引发 Click
        /// </summary>
        public void PerformClick() => Click?.Invoke(this, new RibbonControlEventArgs());
    }

    /// <summary>
    /// 功能区基类：宿主创建功能区后设置 Context 并引发 Load
    /// </summary>
    public class RibbonBase : Component
    {
        public RibbonBase(RibbonFactory factory)
        {
            Factory = factory;
        }

        public RibbonFactory Factory { get; }

        public List<RibbonTab> Tabs { get; } = new List<RibbonTab>();

        /// <summary>
        /// 功能区所在的窗口（Inspector 或 Explorer）
        /// </summary>
        public object Context { get; set; }

        public event RibbonUIEventHandler Load;

        public void PerformLoad() => Load?.Invoke(this, new RibbonUIEventArgs());
    }
}

namespace Microsoft.Office.Tools.Outlook
{
    /// <summary>
    /// Globals.Factory 保存的工厂
    /// </summary>
    public class Factory
    {
        private RibbonFactory _ribbonFactory = new RibbonFactory();

        public RibbonFactory GetRibbonFactory() => _ribbonFactory;
    }

    /// <summary>
    /// 外接程序基类：宿主加载时引发 Startup，关闭时引发 Shutdown
    /// </summary>
    public abstract class OutlookAddInBase
    {
        public event EventHandler Startup;

        public event EventHandler Shutdown;

        public void PerformStartup() => Startup?.Invoke(this, EventArgs.Empty);

        public void PerformShutdown() => Shutdown?.Invoke(this, EventArgs.Empty);
    }
}
