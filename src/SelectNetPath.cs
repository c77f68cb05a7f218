/*
 * Loads the server's directory list when the dialog opens and records the chosen directory's ID
 * and path when OK is clicked. _listDirs and listDirs are filled in the same order, so the
 * selected index picks the matching pair.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace MiviRo
{
    /// <summary>
    /// 选择我的文件中的目录
    /// </summary>
    public partial class SelectNetPath : Form
    {
        private List<KeyValuePair<long, string>> _listDirs = new List<KeyValuePair<long, string>>(); //目录ID与路径
        /// <summary>
        /// -1 marks "nothing chosen", and Form1 refuses to upload with it.
        /// </summary>
        private long _lFileDirID = -1;              //选中的目录ID
        private string _strServerPath = string.Empty; //选中的目录路径

        public SelectNetPath()
        {
            InitializeComponent();
        }

        /// <summary>
        /// 选中的目录ID，未选择时为-1
        /// </summary>
        public long FileDirID
        {
            get { return _lFileDirID; }
        }

        /// <summary>
        /// 选中的目录路径
        /// </summary>
        public string ServerPath
        {
            get { return _strServerPath; }
        }

        private void SelectNetPath_Load(object sender, EventArgs e)
        {
            HttpClient httpClient = new HttpClient();
            httpClient.Init();
            if (!httpClient.GetDirList(_listDirs))
            {
                MessageBox.Show("获取目录失败：" + httpClient.GetLastError, "提示");
                // The list stays empty, so the user can only cancel or press OK with nothing
                // selected.
                return;
            }

            foreach (KeyValuePair<long, string> dir in _listDirs)
            {
                listDirs.Items.Add(dir.Value);
            }
        }

        private void btnOK_Click(object sender, EventArgs e)
        {
            int nIndex = listDirs.SelectedIndex;
            if (nIndex < 0)
            {
                // btnOK's DialogResult is OK, so the dialog still closes with OK here, and
                // FileDirID stays -1.
                return;
            }
            _lFileDirID = _listDirs[nIndex].Key;
            _strServerPath = _listDirs[nIndex].Value;
        }
    }
}
