using System;
using System.IO;
using System.Net;
using System.Threading;
using com.game.manager;
using UnityEngine;

namespace Assets.Plugins
{
    /// <summary>
    /// 断点续传下载：在自己的线程上把 updatePatchUrl 下载到 localPatchUrl，
    /// 从本地已有的字节处续传，下载完成后调用 updateCallback
    /// </summary>
    public class ThreadDownloadPoint
    {
        public string updatePatchUrl;

        public string localPatchUrl;

        public UpdateFinish updateCallback;

        public Thread downloadThread;

        public bool needAbort;

        public long totalSize;

        public long downloadSize;

        /// <summary>
        /// 出错时界面要显示的信息
        /// </summary>
        public string UpdateInfo;

        public void DownloadFileBreakPoint()
        {
            try
            {
                using (FileStream file = new FileStream(localPatchUrl, FileMode.OpenOrCreate, FileAccess.Write))
                {
                    long start = file.Length;
                    HttpWebRequest request = (HttpWebRequest)WebRequest.Create(updatePatchUrl);
                    if (start > 0)
                    {
                        request.AddRange(start);
                    }
                    using (HttpWebResponse response = (HttpWebResponse)request.GetResponse())
                    using (Stream stream = response.GetResponseStream())
                    {
                        if (response.StatusCode != HttpStatusCode.PartialContent)
                        {
                            start = 0;
                        }
                        file.SetLength(start);
                        file.Position = start;
                        downloadSize = start;
                        totalSize = start + response.ContentLength;
                        byte[] buffer = new byte[4096];
                        int size;
                        while (!needAbort && (size = stream.Read(buffer, 0, buffer.Length)) > 0)
                        {
                            file.Write(buffer, 0, size);
                            downloadSize += size;
                        }
                    }
                }
                if (!needAbort && updateCallback != null)
                {
                    updateCallback();
                }
            }
            catch (Exception e)
            {
                Debug.LogError("下载失败:" + updatePatchUrl + " " + e.Message);
                UpdateInfo = LanguageManager.GetWord("UpdateView.DownloadFail");
            }
        }
    }
}
