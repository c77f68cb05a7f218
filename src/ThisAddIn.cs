/*
 * Attaches the add-in's Startup and Shutdown handlers. Startup does nothing, and shutdown stops
 * TaskMgr's monitor thread.
 */
namespace MiviRo
{
    public partial class ThisAddIn
    {
        private void ThisAddIn_Startup(object sender, System.EventArgs e)
        {
        }

        private void ThisAddIn_Shutdown(object sender, System.EventArgs e)
        {
            //停止任务监视线程，否则宿主进程无法退出
            TaskMgr.GetTaskMgr().Stop();
        }

        #region VSTO 生成的代码

        /// <summary>
        /// 设计器支持所需的方法 - 不要修改
        /// 使用代码编辑器修改此方法的内容。
        /// </summary>
        private void InternalStartup()
        {
            // InternalStartup runs from the ThisAddIn constructor, so both handlers are attached
            // before the host can raise either event.
            this.Startup += new System.EventHandler(ThisAddIn_Startup);
            this.Shutdown += new System.EventHandler(ThisAddIn_Shutdown);
        }

        #endregion
    }
}
