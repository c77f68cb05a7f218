namespace MiviRo
{
    /// <summary>
    /// 上传任务回调，由任务监视线程调用；nIndex 为任务在传输队列中的索引
    /// </summary>
    public interface IUpLoadCallback
    {
        /// <summary>
        /// 任务开始
        /// </summary>
        void Start(int nIndex);

        /// <summary>
        /// 任务结果已写回
        /// </summary>
        void ReturnTransmissionResult(int nIndex);

        /// <summary>
        /// 任务结束
        /// </summary>
        void TaskEnd();
    }
}
