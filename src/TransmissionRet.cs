/*
 * Holds the outcome of one transfer as a value struct. TaskMgr.RecordTaskRet fills it from the
 * queue entry and keeps one per task ID, and GetTaskErrorInfo reads Message only from records
 * whose Completed is false.
 */
namespace MiviRo
{
    /// <summary>
    /// 传输任务结果
    /// </summary>
    public struct TransmissionRet
    {
        private string strName;      //文件名称
        private string strSavePath;  //保存路径
        private long lTaskID;        //任务ID
        /// <summary>
        /// Set true only when the task's State was Completed at the time it was recorded.
        /// </summary>
        private bool bCompleted;     //是否完成
        /// <summary>
        /// Null when the task was still waiting or running when it was recorded.
        /// </summary>
        private string strMsg;       //结果信息

        public long TaskID
        {
            get
            {
                return lTaskID;
            }
            set
            {
                lTaskID = value;
            }
        }

        public string Name
        {
            get
            {
                return strName;
            }
            set
            {
                strName = value;
            }
        }

        public string SavePath
        {
            get
            {
                return strSavePath;
            }
            set
            {
                strSavePath = value;
            }
        }

        public bool Completed
        {
            get
            {
                return bCompleted;
            }
            set
            {
                bCompleted = value;
            }
        }

        public string Message
        {
            get
            {
                return strMsg;
            }
            set
            {
                strMsg = value;
            }
        }
    }
}
