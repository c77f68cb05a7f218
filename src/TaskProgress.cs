/*
 * Shows each queued transfer as a row with its state, refreshing states and the error text from
 * TaskMgr on a timer, and clears the queue when closed. Rows are created once from the tasks
 * present at opening. ShowState updates rows by index only, so tasks added later never appear, and
 * rows past the current task count keep their last text.
 */
using System.Windows.Forms;

namespace MiviRo
{
    /// <summary>
    /// 显示传输队列中每个任务的状态与结果，传输中定时刷新
    /// </summary>
    public partial class TaskProgress : Form
    {
        public TaskProgress()
        {
            InitializeComponent();

            TaskMgr mgr = TaskMgr.GetTaskMgr();
            //监视线程此时可能正在改写队列中的项，按索引读取；状态由ShowState填写
            for (int i = 0; i < mgr.CurTaskCount; i++)
            {
                // Each row gets an empty second subitem up front so ShowState can write
                // SubItems[1] without creating it.
                listTasks.Items.Add(mgr.TransmissionInfo[i].Name).SubItems.Add(string.Empty);
            }
            ShowState();
        }

        private void timerRefresh_Tick(object sender, System.EventArgs e)
        {
            ShowState();
        }

        /// <summary>
        /// 刷新任务状态与错误信息
        /// </summary>
        private void ShowState()
        {
            TaskMgr mgr = TaskMgr.GetTaskMgr();
            for (int i = 0; i < listTasks.Items.Count && i < mgr.CurTaskCount; i++)
            {
                listTasks.Items[i].SubItems[1].Text = GetStateName(mgr.TransmissionInfo[i].State);
            }

            string strErrorMsg;
            mgr.GetTaskErrorInfo(out strErrorMsg);
            txtError.Text = strErrorMsg;
            // The error box is hidden whenever GetTaskErrorInfo yields null or an empty string.
            txtError.Visible = !string.IsNullOrEmpty(strErrorMsg);
        }

        /// <summary>
        /// 传输状态的显示文字
        /// </summary>
        public static string GetStateName(TransmissionState state)
        {
            switch (state)
            {
                case TransmissionState.Wait:
                    return "等待";
                case TransmissionState.In:
                    return "传输中";
                case TransmissionState.Completed:
                    return "完成";
                // Every TransmissionState value other than the three named ones falls through to
                // the failure text.
                default:
                    return "失败";
            }
        }

        private void TaskProgress_FormClosing(object sender, FormClosingEventArgs e)
        {
            //清空任务队列，下次保存从空队列开始
            TaskMgr.GetTaskMgr().StopTask();
        }
    }
}
