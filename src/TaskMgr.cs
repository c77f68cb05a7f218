/*
 * Runs queued transfers one at a time on a background thread. Callers add NetPlaceFile entries
 * with AddTask and then call Start. Each 200 ms pass of TaskMonitor takes the first entry whose
 * TaskID is -1, gives it the next ID and marks it as current. It then runs HttpClient.UpNetFile or
 * DumpToMyFile for that entry and records a TransmissionRet. No new entry is taken while
 * _lCurTaskID is set; TaskEnd, or Start after a stop, sets it back to -1. TaskStart, SetNetFile
 * and TaskEnd update the queue by task ID and forward changes to the registered IUpLoadCallback.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

using System.IO;
using System.Threading;

namespace MiviRo
{
    /// <summary>
    /// Process-wide upload queue, reached through GetTaskMgr. One monitor thread runs at most one
    /// task at a time. The fields below are read and written from both that thread and the caller's
    /// thread; adding, clearing and indexing the lists take _objLock.
    /// </summary>
    public class TaskMgr
    {
        #region Implement

        /// <summary>
        /// Created by the first GetTaskMgr call and kept for the life of the process.
        /// </summary>
        private static TaskMgr _taskMgr = null;  //实体

        private Thread _taskMonitor = null;     //任务状态监视线程
        private List<NetPlaceFile> _listTaskInfo = null;

        private List<TransmissionRet> _listTaskRet = null; //保存任务结果

        private object _objLock = new object(); //任务列表锁
        
        private IUpLoadCallback _iUpLoadCallback = null; //保存回调

        /// <summary>
        /// True while no monitor thread runs. It is cleared when StartTaskMonitor creates a thread
        /// and set again when TaskMonitor's loop exits, so Start knows to create a new thread.
        /// </summary>
        private bool _bStopMonitor = true;  //是否停止监视。

        /// <summary>
        /// Ends TaskMonitor's loop at its next check; set by Stop and cleared by Start.
        /// </summary>
        private bool _bStop = false;   //停止监视线程；

        /// <summary>
        /// Pauses task selection without ending the thread; it starts true, so a new monitor idles
        /// until Start is called.
        /// </summary>
        private bool _bCurStop = true;  //停止当前任务

        /// <summary>
        /// -1 means no task is running; any other value keeps TaskMonitor from taking a new task.
        /// </summary>
        private long _lCurTaskID = -1;  //当前任务ID

        /// <summary>
        /// Next task ID; it is never reset, so IDs stay unique across StopTask clears.
        /// </summary>
        private long _lMaxTaskCount = 0; //计数 

        private int _nCurIndex = -1;  //当前任务索引

        /// <summary>
        /// Index of the last task started while a callback was set, or -1 after StopTask.
        /// </summary>
        private int _nLastIndex = -1; //上个任务的索引

        public TaskMgr()
        {
            //初始化
            _listTaskInfo = new List<NetPlaceFile>();
            _listTaskRet = new List<TransmissionRet>();
            _iUpLoadCallback = null;
            _bStopMonitor = true;
            _bStop = false;
            _bCurStop = true;
            _lCurTaskID = -1;
            _lMaxTaskCount = 0;
            _nCurIndex = -1;
            _nLastIndex = -1;

        }

        /// <summary>
        /// The first call both creates the instance and starts its monitor thread, which stays idle
        /// until Start because _bCurStop begins true.
        /// </summary>
        public static TaskMgr GetTaskMgr()
        {
            if (_taskMgr == null)
            {
                _taskMgr = new TaskMgr();
                _taskMgr.StartTaskMonitor();
            }

            return _taskMgr;
        }
        /// <summary>
        /// 传输是否停止
        /// </summary>
        public bool IsStop
        {
            get
            {
                return _bCurStop;
            }
        }
        /// <summary>
        /// 返回传输对列
        /// </summary>
        public List<NetPlaceFile> TransmissionInfo
        {
            get
            {
                // Returns the list itself, not a copy, so changes made through it change the
                // queue.
                return _listTaskInfo;
            }
        }

        public int CurTaskIndex
        {
            get
            {
                return _nCurIndex;
            }
        }

        public int LastIndex
        {
            get
            {
                return _nLastIndex;
            }
        }
        /// <summary>
        /// 获取当前任务的数量
        /// </summary>
        public int CurTaskCount
        {
            get
            {
                return _listTaskInfo.Count;
            }
        }

        /// <summary>
        ///当前传输时增加
        /// </summary>
        /// <returns></returns>
        private long GetTaskCode()
        {
            // Post-increment: the first task gets 0, the next 1, and so on.
            return _lMaxTaskCount++;
        }
        /// <summary>
        /// 开启任务监视器
        /// </summary>
        private void StartTaskMonitor()
        {
            _bStopMonitor = false;
            _taskMonitor = new Thread(new ThreadStart(TaskMonitor));
            //后台线程，不阻止程序退出
            _taskMonitor.IsBackground = true;
            _taskMonitor.Start();
        }
        /// <summary>
        /// 传入回调
        /// </summary>
        /// <param name="callback"></param>
        public void SetUpLoadCallback(IUpLoadCallback callback)
        {
            // Keeps the first callback; later calls are ignored until StopTask clears it.
            if (_iUpLoadCallback == null)
            {
                _iUpLoadCallback = callback;
            }
        }


        /// <summary>
        /// 添加到传输列表中
        /// </summary>
        public void AddTask(NetPlaceFile netFile)
        {
            //如果是本地文件，则获取文件的大小
            if (netFile.FileType == TaskFileType.LocalMailAttachment)
            {
                // For local mail attachments, FileSize comes from the file on disk; if reading
                // fails, for example because the file is missing, it stays 0. netFile is a copy,
                // so this change reaches the queue only through the Add below.
                try
                {
                    FileInfo f = new FileInfo(netFile.FilePath);
                    netFile.FileSize = f.Length;
                }
                catch
                { 
                }
            }
            lock (_objLock)
            {
                _listTaskInfo.Add(netFile);
            }
        }
        /// <summary>
        /// 单线程执行任务
        /// </summary>
        private void TaskMonitor()
        {
            while (!_bStop)
            {
                // Polls every 200 ms; while paused, or while a task is current, the pass does
                // nothing.
                Thread.Sleep(200);
                //如果任务停止
                if (_bCurStop)
                {
                    continue;
                }
                //如果当前有任务在执行
                if (_lCurTaskID != -1)
                {
                    continue;
                }

                // Scans from the start each time: with entries having IDs 0 and 1 and a third at
                // -1, the first two are skipped and the third gets ID 2. The conditions are
                // checked again under the lock because StopTask can clear the list between steps.
                for (int i = 0; i < _listTaskInfo.Count; i++)
                {
                    NetPlaceFile netFile;
                    HttpClient httpClient = null;

                    lock (_objLock)
                    {
                        //找到第一个任务，未开始的任务；任务停止或队列已清空则退出
                        if (_lCurTaskID != -1 || _bCurStop || i >= _listTaskInfo.Count)
                        {
                            break;
                        }

                        netFile = _listTaskInfo[i];

                        if (netFile.TaskID > -1)
                        {
                            continue;
                        }

                        //如果是文件，则判断是否文件可读
                        if (netFile.FileType == TaskFileType.LocalMailAttachment && IsFileOccupied(netFile.FilePath))
                        {
                            // A local file that is missing or held open elsewhere is skipped for
                            // this pass and retried on later ones, so its task stays waiting until
                            // the file can be opened.
                            continue;
                        }

                        //先给个任务id代码
                        netFile.TaskID = GetTaskCode();
                        // The ID was set on a copy, so it is written back to the list; otherwise
                        // the entry would stay at -1 and be picked again.
                        _listTaskInfo[i] = netFile;
                        // From here on no other task is taken until _lCurTaskID returns to -1.
                        _lCurTaskID = netFile.TaskID;
                    }
                    //执行任务
                    httpClient = new HttpClient();
                    // The transfer runs outside the lock, so TaskStart, SetNetFile and TaskEnd can
                    // take the lock meanwhile; the client receives only the task ID.
                    httpClient.Init();
                    //如果是上传文件
                    if (netFile.FileType == TaskFileType.LocalMailAttachment
                        || netFile.FileType == TaskFileType.LocalUpLoadMakeYunAttachment)
                    {
                        httpClient.UpNetFile(netFile.TaskID);
                    }
                    else if (netFile.FileType == TaskFileType.MailHtmlYunAttachment)
                    {
                        httpClient.DumpToMyFile(netFile.TaskID);
                    }
                    //登记任务结果
                    lock (_objLock)
                    {
                        // RecordTaskRet reads the entry's current State from the list, which may
                        // have changed during the transfer, rather than the local copy.
                        RecordTaskRet(netFile.TaskID, httpClient.GetLastError);
                    }
                
                }
            }
            //线程结束
            _bStopMonitor = true;
        }
        /// <summary>
        /// 开始传输线程
        /// </summary>
        public  void Start()
        {
            // Resuming after a pause also clears _lCurTaskID, so a task that never reached TaskEnd
            // no longer blocks the queue.
            if (_bCurStop)
            {
                _bCurStop = false;
                _lCurTaskID = -1;
            }

            //恢复Stop结束的监视
            _bStop = false;
            //如果未启动监视线程
            if (_bStopMonitor)
            {
                StartTaskMonitor();
            }
        }
        /// <summary>
        /// 结束传输线程
        /// </summary>
        public  void Stop()
        {
               // StopTask clears the queue after waiting for the current task, then the monitor
               // loop is told to end. A later Start creates a new thread once the loop has exited.
               StopTask();
                _bStop = true;
        }
        /// <summary>
        /// 停止当前任务
        /// </summary>
        public  void StopTask()
        {
                StopTask(true);
        }
        /// <summary>
        /// 停止当前任务，有值数据是否删除
        /// </summary>
        /// <param name="bCleanData"></param>
        public  void StopTask(bool bCleanData)
        {
                // Also clears the callback, so SetUpLoadCallback must be called again after a
                // stop. With bCleanData and a non-empty queue, it polls every 20 ms on the
                // caller's thread until _lCurTaskID returns to -1, then clears both lists.
                if (!_bCurStop)
                {
                    _bCurStop = true;
                }

                if (_iUpLoadCallback != null)
                {
                    _iUpLoadCallback = null;
                }
                _nLastIndex = -1;
                //清除数据
                if (bCleanData && _listTaskInfo.Count > 0)
                {
                    //等待当前任务结束
                    while (_lCurTaskID != -1)
                    {
                        Thread.Sleep(20);
                    }
                    lock (_objLock)
                    {
                        _listTaskInfo.Clear();
                        _listTaskRet.Clear();
                    }
                }
        }


        /// <summary>
        /// 判断文件是否被占用
        /// </summary>
        /// <param name="strFileName">文件名称</param>
        /// <returns></returns>
        private bool IsFileOccupied(string strFileName)
        {
            // A missing file counts as occupied, so its task is never started and stays waiting.
            if (!File.Exists(strFileName))
            {
                return true;
            }

            FileStream pReadingfile = null;

            #region 文件读写

            try
            {
                // Opening with no sharing serves as an exclusivity test: it fails while another
                // process holds the file. Read access lets a read-only file pass. The handle is
                // closed at once.
                pReadingfile = File.Open(strFileName, FileMode.Open, FileAccess.Read);
            }
            catch (IOException)
            {
                return true;
            }
            catch (Exception)
            {
                return true;
            }
            finally
            {
                if (pReadingfile != null)
                {
                    pReadingfile.Close();
                }
            }
            #endregion

            return false;
        }
        /// <summary>
        /// 判断上传任务是否完成了
        /// </summary>
        /// <returns></returns>
        public bool IsCompleted()
        {
            // True only when no entry is in Wait or In and no task is current; an empty, idle
            // queue counts as complete.
            bool isFinish = true;
            for (int i = 0; i < _listTaskInfo.Count; i++)
            {
                NetPlaceFile placeFile = _listTaskInfo[i];
                
                //如果还有任务没完成
                  if (placeFile.State == TransmissionState.Wait 
                      || placeFile.State == TransmissionState.In)
                  {
                       isFinish = false;
                  }
            }

            if (_lCurTaskID != -1)
            {
                return false;
            }
            return isFinish;
        }
        /// <summary>
        /// 判断是否失败
        /// </summary>
        /// <returns></returns>
        public bool IsFailure()
        {
            // True when at least one entry is in the Failure state, whatever the states of the
            // others.
            bool isFailure = false;
            for (int i = 0; i < _listTaskInfo.Count; i++)
            {
                //如果有任务失败
                if (_listTaskInfo[i].State == TransmissionState.Failure)
                {
                    isFailure = true;
                }
            }
            return isFailure;
        }

        /// <summary>
        /// 查找任务
        /// </summary>
        /// <param name="lTaskID"></param>
        /// <returns></returns>
        private int FindTask(long lTaskID)
        {
            // Negative IDs never match, so entries not yet picked (TaskID -1) cannot be found by
            // ID; the first matching index is returned.
            if (lTaskID < 0)
            {
                return -1;
            }
            for (int i = 0; i < _listTaskInfo.Count; i++)
            {
                if (_listTaskInfo[i].TaskID == lTaskID)
                {
                    return i;
                }
            }
            return -1;
        }
        /// <summary>
        /// 查找任务记录
        /// </summary>
        /// <param name="lTaskID"></param>
        /// <returns></returns>
        private int FindTaskRecord(long lTaskID)
        {
            if (lTaskID < 0)
            {
                return -1;
            }
            for (int i = 0; i < _listTaskRet.Count; i++)
            {
                if (_listTaskRet[i].TaskID == lTaskID)
                {
                    return i;
                }
            }
            return -1;
        }
        /// <summary>
        /// 查找并返回指定任务id的数值
        /// </summary>
        /// <param name="lTaskID"></param>
        /// <returns></returns>
        public NetPlaceFile GetNetFile(long lTaskID)
        {
            lock (_objLock)
            {
                int nIndex = FindTask(lTaskID);
                if (nIndex != -1)
                {
                    return _listTaskInfo[nIndex];
                }
            }

            // An unknown ID returns default(NetPlaceFile), with TaskID 0 and null strings, not the
            // values the name constructor sets.
            return new NetPlaceFile();
        }
        /// <summary>
        /// 设置任务
        /// </summary>
        /// <param name="lTaskID"></param>
        /// <param name="netFile"></param>
        public void SetNetFile(long lTaskID, NetPlaceFile netFile)
        {
            lock (_objLock)
            {
                int nIndex = FindTask(lTaskID);
                if (nIndex != -1)
                {
                    // The callback runs while _objLock is held and receives the list index, not
                    // the task ID.
                    _listTaskInfo[nIndex] = netFile;
                    //如果任务回调不为null
                    if (_iUpLoadCallback != null)
                    {
                        _iUpLoadCallback.ReturnTransmissionResult(nIndex);
                    }
                }
            }
        }
        /// <summary>
        /// 任务开始运行
        /// </summary>
        /// <param name="lTaskID"></param>
        public void TaskStart(long lTaskID)
        {
            // Set before the callback check, so the task counts as current even when no callback
            // is registered; State becomes In only when one is. If the ID is not found, the
            // callback receives -1.
            _lCurTaskID = lTaskID;
            //如果任务回调不为null
            if (_iUpLoadCallback != null)
            {
                int nIndex;
                lock (_objLock)
                {
                    nIndex = FindTask(lTaskID);
                    if (nIndex > -1)
                    {
                        _nLastIndex = nIndex;
                        NetPlaceFile info = _listTaskInfo[nIndex];
                        info.State = TransmissionState.In;
                        _listTaskInfo[nIndex] = info;
                    }
                }
                _iUpLoadCallback.Start(nIndex);
            }
        }
        /// <summary>
        /// 任务结束
        /// </summary>
        /// <param name="lTaskID"></param>
        public void TaskEnd(long lTaskID)
        {
            //如果当前任务有效
            if (_lCurTaskID != -1)
            {
                //如果任务回调不为null
                if (_iUpLoadCallback != null)
                {
                    // The argument is not compared with _lCurTaskID; any call while a task is
                    // current ends it and notifies the callback.
                    _iUpLoadCallback.TaskEnd();
                }
                _lCurTaskID = -1;
            }
        }
        /// <summary>
        /// 记录任务执行情况
        /// </summary>
        /// <param name="lTaskID"></param>
        /// <param name="strMsg"></param>
        private void RecordTaskRet(long lTaskID, string strMsg)
        {
            // Called with _objLock held. An entry still in Wait or In gets a record with Completed
            // false and a null Message. A Failure with no error text gets one of two fixed
            // messages, chosen by FileType.
            int nIndex = FindTask(lTaskID);
            if (nIndex == -1)
            {
                return;
            }
            NetPlaceFile info = _listTaskInfo[nIndex];
            TransmissionRet curRet = new TransmissionRet();
            curRet.Name = info.Name;
            curRet.SavePath = info.NetFilePath;
            curRet.TaskID = lTaskID;
            curRet.Completed = false;
                
            if (info.State == TransmissionState.Failure)
            {
                if (string.IsNullOrEmpty(strMsg))
                {
                    if (info.FileType == TaskFileType.LocalMailAttachment)
                    {
                        curRet.Message = "邮件附件上传文件云失败！";
                    }
                    else
                    {
                        curRet.Message = "参数错误或文件不存在！";
                    }
                }
                else
                {
                    curRet.Message = strMsg;
                }
            }
            else if(info.State == TransmissionState.Completed)
            {
                curRet.Message = "上传成功";
                curRet.Completed = true;
            }
            // One record is kept per task ID: a second call for the same ID replaces the earlier
            // record.
            nIndex = FindTaskRecord(lTaskID);
            if (nIndex == -1)
            {
                _listTaskRet.Add(curRet);
            }
            else
            {
                _listTaskRet[nIndex] = curRet;
            }
        }
        /// <summary>
        /// 获取任务执行结果
        /// </summary>
        /// <param name="strErrorMsg"></param>
        public void GetTaskErrorInfo(out string strErrorMsg)
        {
            strErrorMsg = string.Empty;
            StringBuilder sb = new StringBuilder();
            lock (_objLock)
            {
                // Messages of all non-completed records are joined with no separator, so "A" and
                // "B" give "AB". Null messages add nothing, and an empty string is returned when
                // there is no such text.
                foreach (TransmissionRet ret in _listTaskRet)
                {
                    if (ret.Completed)
                    {
                        continue;
                    }
                    sb.Append(ret.Message);
                }
            }

            strErrorMsg = sb.ToString();
        }
        #endregion
    }
}
