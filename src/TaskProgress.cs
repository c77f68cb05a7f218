using System.Windows.Forms;

namespace MiviRo
{
    /// <summary>
    /// 显示传输队列中每个任务的结果
    /// </summary>
    public partial class TaskProgress : Form
    {
        public TaskProgress()
        {
            InitializeComponent();

            TaskMgr mgr = TaskMgr.GetTaskMgr();
            foreach (NetPlaceFile netFile in mgr.TransmissionInfo)
            {
                ListViewItem item = listTasks.Items.Add(netFile.Name);
                item.SubItems.Add(GetStateName(netFile.State));
            }

            string strErrorMsg;
            mgr.GetTaskErrorInfo(out strErrorMsg);
            txtError.Text = strErrorMsg;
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
