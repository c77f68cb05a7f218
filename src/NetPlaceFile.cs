/*
 * Describes one queued transfer as a mutable value struct. Ribbon1.AddUpLoadTask fills one in and
 * hands it to TaskMgr, whose monitor thread and lookup methods read it and whose SetNetFile and
 * TaskStart replace it. Because it is a struct, changing a property on a copy taken from a list
 * leaves the list entry unchanged, so TaskMgr reads an entry, edits the copy and writes it back at
 * the same index. A value made with the parameterless constructor has zero, false and null fields
 * instead of the defaults set by the name constructor.
 */
namespace MiviRo
{
    /// <summary>
    /// 传输任务信息
    /// </summary>
    public struct NetPlaceFile
    {
        /// <summary>
        /// TaskMgr treats -1 as not yet started and gives the task a sequential ID from zero when
        /// its monitor thread picks it; any value above -1 makes the monitor skip the entry.
        /// </summary>
        private long nTaskID;           //任务ID
        private string strName;         //文件名称
        private string strFilePath;     //本地文件路径
        private string strNetFilePath;  //网络保存路径
        private string strMD5;          //文件MD5
        private long longFileSize;      //文件大小
        private bool bIsFile;           //是否是文件
        private long longComplete;      //已完成大小
        /// <summary>
        /// For local uploads, AddUpLoadTask maps 3 to PublicDefine.UpLoadToPersonalFile and 4 to
        /// PublicDefine.UpLoadToCommonFile as the Tag; other values leave Tag unchanged.
        /// </summary>
        private byte belong;            //所属
        private long longFileDirID;     //网络目录ID
        private bool bReName;           //是否重命名
        private string strNewName;      //新名称
        private TransmissionState state; //传输状态
        private TaskFileType type;      //任务文件类型
        private object tag;             //附加数据

        public long TaskID
        {
            get
            {
                return nTaskID;
            }
            set
            {
                nTaskID = value;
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

        public string FilePath
        {
            get
            {
                return strFilePath;
            }
            set
            {
                strFilePath = value;
            }
        }

        public string NetFilePath
        {
            get
            {
                return strNetFilePath;
            }
            set
            {
                strNetFilePath = value;
            }
        }

        public string MD5
        {
            get
            {
                return strMD5;
            }
            set
            {
                strMD5 = value;
            }
        }

        public long FileSize
        {
            get
            {
                return longFileSize;
            }
            set
            {
                longFileSize = value;
            }
        }

        public bool IsFile
        {
            get
            {
                return bIsFile;
            }
            set
            {
                bIsFile = value;
            }
        }

        public long lComplete
        {
            get
            {
                return longComplete;
            }
            set
            {
                longComplete = value;
            }
        }

        public byte Belong
        {
            get
            {
                return belong;
            }
            set
            {
                belong = value;
            }
        }

        public long FileDirID
        {
            get
            {
                return longFileDirID;
            }
            set
            {
                longFileDirID = value;
            }
        }

        public bool IsReName
        {
            get
            {
                return bReName;
            }
            set
            {
                bReName = value;
            }
        }

        public string NewName
        {
            get
            {
                return strNewName;
            }
            set
            {
                strNewName = value;
            }
        }

        public TransmissionState State
        {
            get
            {
                return state;
            }
            set
            {
                state = value;
            }
        }

        public TaskFileType FileType
        {
            get
            {
                return type;
            }
            set
            {
                type = value;
            }
        }

        public object Tag
        {
            get
            {
                return tag;
            }
            set
            {
                tag = value;
            }
        }

        /// <summary>
        /// Sets TaskID to 0, which TaskMgr's monitor reads as already started, so a caller must set
        /// TaskID to -1 before queueing. FileDirID starts at -1, State at Wait, FileType at
        /// LocalMailAttachment and Belong at 3. Every string except the name is empty rather than
        /// null.
        /// </summary>
        public NetPlaceFile(string name)
        {
            nTaskID = 0;
            strName = name;
            strFilePath = string.Empty;
            strNetFilePath = string.Empty;
            strMD5 = string.Empty;
            longFileSize = 0;
            bIsFile = true;
            longComplete = 0;
            belong = 3;
            longFileDirID = -1;
            bReName = false;
            strNewName = string.Empty;
            state = TransmissionState.Wait;
            type = TaskFileType.LocalMailAttachment;
            tag = null;
        }
    }
}
