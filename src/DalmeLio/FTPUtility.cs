using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.IO;
using System.Net;
using System.Net.Sockets;

namespace DalmeLio
{
    public class FTPUtility
    {
        private string ftpServerIP;
        private string ftpUserID;
        private string ftpPassword;
        /// <summary>
        /// Kept as a string and concatenated straight into every URI, so whatever text is passed
        /// appears verbatim after the colon.
        /// </summary>
        private string ftpPort;
        /// <summary>
        /// The constructor overwrites this with true, so every instance built through it runs in
        /// passive mode; DeleteFTP is the one request that never applies this field.
        /// </summary>
        private bool usePassive = false;
        public FTPUtility(string ip, string id, string pw, string port)
        {
            this.ftpServerIP = ip;
            this.ftpUserID = id;
            this.ftpPassword = pw;
            this.ftpPort = port;
            this.usePassive = true;
        }

        /// <summary>
        /// Raised once per Download, before any bytes are read, with the response's ContentLength;
        /// no handler means no call.
        /// </summary>
        public event FTPDownloadTotalSizeHandle ftpDNTotalSizeEvt;
        /// <summary>
        /// Raised once per chunk written during Download with that chunk's byte count, not a
        /// running total, so a listener must add the values up itself.
        /// </summary>
        public event FTPDownloadReceivedSizeHandle ftpDNRcvSizeEvt;
        #region 上傳
        /// 上传
        public bool Upload(string folder, string filename)
        {
            // Only the file's Name is used on the server side, so the local directory part of
            // filename is dropped.
            FileInfo fileInfo = new FileInfo(filename);
            string target = "ftp://" + this.ftpServerIP + ":" + this.ftpPort + "/" + folder + "/" + fileInfo.Name;
            FtpWebRequest reqFTP;
            //根据uri创建FtpWebRequest对象 
            reqFTP = (FtpWebRequest)FtpWebRequest.Create(new Uri(target));
            //ftp用户名和密码 
            reqFTP.Credentials = new NetworkCredential(this.ftpUserID, this.ftpPassword);
            //默认为true，连接不会被关闭 
            // 在一个命令之后被执行
            reqFTP.KeepAlive = false;
            //指定执行什么命令 
            reqFTP.Method = WebRequestMethods.Ftp.UploadFile;
            //指定数据传输类型 
            reqFTP.UseBinary = true;
            reqFTP.UsePassive = this.usePassive;
            //上传文件时通知服务器文件的大小 
            reqFTP.ContentLength = fileInfo.Length;
            // 缓冲大小设置为2kb 
            int buffLength = 2048;
            // Chunks are at most 2048 bytes; the whole file is never held in memory.
            byte[] buffer = new byte[buffLength];
            int contentLen;
            // 打开一个文件流 (System.IO.FileStream) 去读上传的文件 
            FileStream fs = fileInfo.OpenRead();
            // The FileInfo and OpenRead calls above sit outside this try, so a missing or locked
            // local file throws to the caller instead of returning false.
            try
            {
                // 把上传的文件写入流
                Stream strm = reqFTP.GetRequestStream();
                // 每次读文件流的2kb 
                contentLen = fs.Read(buffer, 0, buffLength);
                // 流内容没有结束
                while (contentLen != 0)
                {
                    // 把内容从file stream 写入 upload stream 
                    strm.Write(buffer, 0, contentLen);
                    // The loop ends when Read returns 0, which is the end of the local file; a
                    // short read smaller than 2048 is still written in full.
                    contentLen = fs.Read(buffer, 0, buffLength);
                }
                // 关闭两个流
                strm.Close(); 
                fs.Close();
                // True means every byte was handed to the request stream and both streams were
                // closed without an exception.
                return true;
            }
            catch
            {
                fs.Close();
                return false;
            }

        }
        #endregion


        #region 刪除
        /// 删除文件 
        public bool DeleteFTP(string fileName)
        {
            try
            {
                string uri = "ftp://" + this.ftpServerIP + ":" + this.ftpPort + "/" + fileName;
                FtpWebRequest ftpWebRequest = (FtpWebRequest)FtpWebRequest.Create(new Uri(uri));
                ftpWebRequest.Credentials = new NetworkCredential(this.ftpUserID, this.ftpPassword);
                ftpWebRequest.KeepAlive = false;
                ftpWebRequest.Method = WebRequestMethods.Ftp.DeleteFile;
                // DeleteFTP sets neither UsePassive nor UseBinary, so the request keeps
                // FtpWebRequest's own defaults for both.
                FtpWebResponse response = (FtpWebResponse)ftpWebRequest.GetResponse();
                Stream datastream = response.GetResponseStream();
                StreamReader sr = new StreamReader(datastream);
                // The response body is read and discarded before closing; the result depends only
                // on whether GetResponse and the reads throw.
                sr.ReadToEnd();
                sr.Close();
                datastream.Close();
                response.Close();
                return true;
            }
            catch
            {
                // Any failure, such as a missing file, refused login or server error, collapses
                // into false with no detail.
                return false;
            }
        }
        #endregion

        #region 獲取服務器指定文件信息
        //获取指定文件获取时间
        public bool GetFilesInfo(string filename,ref DateTime dt)
        {
            try
            {
                FtpWebRequest reqFTP;
                reqFTP = (FtpWebRequest)FtpWebRequest.Create(new Uri("ftp://" + this.ftpServerIP + ":" + this.ftpPort + "/" + filename));
                reqFTP.UseBinary = true;
                reqFTP.UsePassive = this.usePassive;
                reqFTP.Credentials = new NetworkCredential(this.ftpUserID, this.ftpPassword);
                // GetDateTimestamp asks the server for the file's last-modified time, which the
                // response exposes as LastModified.
                reqFTP.Method = WebRequestMethods.Ftp.GetDateTimestamp;

                //获取服务器中文件的最后修改时间
                FtpWebResponse resFTP = (FtpWebResponse)reqFTP.GetResponse();
                // dt is assigned only here, so on failure the caller's DateTime keeps whatever
                // value it had before the call.
                dt = resFTP.LastModified;
                resFTP.Close();
                return true;
            }
            catch
            {
                return false;
            }
        }
        /// 列出FTP服务器上面当前目录的所有文件和目录
        public List<string> GetFilesDetailList(string subFolder)
        {
            List<string> files = new List<string>();
            string line=null;

            try
            {
                FtpWebRequest reqFTP;
                reqFTP = (FtpWebRequest)FtpWebRequest.Create(new Uri("ftp://" + this.ftpServerIP + ":" + this.ftpPort + "/" + subFolder));
                reqFTP.UseBinary = true;
                reqFTP.UsePassive = this.usePassive;
                reqFTP.Credentials = new NetworkCredential(this.ftpUserID, this.ftpPassword);
                // ListDirectoryDetails returns one server-formatted text line per entry; the lines
                // are stored raw and never parsed.
                reqFTP.Method = WebRequestMethods.Ftp.ListDirectoryDetails;

                WebResponse response = reqFTP.GetResponse();
                // Encoding.Default is the platform's default encoding, unlike GetFileList, whose
                // reader uses the StreamReader default.
                StreamReader reader = new StreamReader(response.GetResponseStream(),Encoding.Default);

                while ((line = reader.ReadLine()) != null)
                {
                    files.Add(line);
                }
                reader.Close();
                response.Close();
                return files;
            }
            catch
            {
                // On failure the caller gets whatever lines were added before the exception, which
                // may be an empty list, so an empty result does not prove the folder is empty.
                return files;
            }
        }
        #endregion
        /// 列出FTP服务器上面当前目录的所有文件和目录
        public String[] GetFileList(string subFolder)
        {
            StringBuilder result = new StringBuilder();
            try
            {
                FtpWebRequest reqFTP;
                reqFTP = (FtpWebRequest)FtpWebRequest.Create(new Uri("ftp://" + this.ftpServerIP + ":" + this.ftpPort + "/" + subFolder ));
                reqFTP.UseBinary = true;
                reqFTP.UsePassive = this.usePassive;
                reqFTP.Credentials = new NetworkCredential(this.ftpUserID, this.ftpPassword);
                // ListDirectory returns bare names, one per line, unlike the detailed lines of
                // GetFilesDetailList.
                reqFTP.Method = WebRequestMethods.Ftp.ListDirectory;
                WebResponse response = reqFTP.GetResponse();
                StreamReader reader = new StreamReader(response.GetResponseStream());

                string line = reader.ReadLine();
                while (line != null)
                {
                    // Lines are joined with '\n', the trailing one is removed, and the text is
                    // split again; example: lines "a" and "b" give "a\nb\n", then "a\nb", then
                    // ["a","b"].
                    result.Append(line);
                    result.Append("\n");
                    line = reader.ReadLine();
                }
                // to remove the trailing '\n'
                if (result.Length > 0)
                    result.Remove(result.ToString().LastIndexOf('\n'), 1);
                reader.Close();
                response.Close();
                // An empty listing yields a zero-length array, never null.
                return result.Length > 0 ? result.ToString().Split('\n') : new string[0];
            }
            catch
            {
                // Null is reserved for failure, so callers can tell an error apart from an empty
                // folder.
                return null;
            }
        }
        // check the path exist
        public bool checkDir(string localFullPathFile)
        {
            // Nothing happens when the file already exists; otherwise its parent directory is
            // created if absent, so a later FileStream on this path can open.
            FileInfo fileInf = new FileInfo(localFullPathFile);
            if (!fileInf.Exists)
            {
                DirectoryInfo dirInfo = new DirectoryInfo(fileInf.DirectoryName);
                if (!dirInfo.Exists)
                {
                    // DirectoryInfo.Create also creates any missing intermediate directories, e.g.
                    // both "a" and "b" for "C:\a\b\c.txt".
                    dirInfo.Create();
                }
            }
            // Always returns true; a failed directory creation throws instead.
            return true;
        }
        #region 下載
        // 从ftp服务器下载文件,并保存到指定路径,filename带全路径
        public bool Download(string localFullPathFile, string serverFullPathFile)
        {
            FileStream outputStream = null;
            try
            {
                // The local folder must exist before the FileStream below opens the path.
                checkDir(localFullPathFile);
                FtpWebRequest reqFTP;
                // write the file 
                outputStream = new FileStream(localFullPathFile, System.IO.FileMode.Create);
                reqFTP = (FtpWebRequest)FtpWebRequest.Create(new Uri("ftp://" + this.ftpServerIP + ":" + this.ftpPort + "/" + serverFullPathFile));
                reqFTP.Method = WebRequestMethods.Ftp.DownloadFile;
                reqFTP.UseBinary = true;
                reqFTP.UsePassive = this.usePassive;
                reqFTP.Credentials = new NetworkCredential(this.ftpUserID, this.ftpPassword);
                FtpWebResponse response = (FtpWebResponse)reqFTP.GetResponse();
                Stream ftpStream = response.GetResponseStream();
                // The total size is announced before the first chunk so a listener can size a
                // progress display.
                if(ftpDNTotalSizeEvt != null)
                    ftpDNTotalSizeEvt(response.ContentLength);

                int bufferSize = 2048;
                int readCount;
                byte[] buffer = new byte[bufferSize];


                readCount = ftpStream.Read(buffer, 0, bufferSize);
                while (readCount > 0)
                {
                    // Example: a 5000-byte file read in full chunks fires 2048, 2048 and 904,
                    // which sum to the total passed to the other event.
                    if (ftpDNRcvSizeEvt != null)
                        ftpDNRcvSizeEvt(readCount);
                    outputStream.Write(buffer, 0, readCount);
                    readCount = ftpStream.Read(buffer, 0, bufferSize);
                }

                ftpStream.Close();
                outputStream.Close();
                response.Close();
                return true;
            }
            catch
            {
                // The local file is created before the request, so it is closed and deleted on
                // failure; outputStream stays null only if opening it threw.
                if (outputStream != null)
                {
                    outputStream.Close();
                    // The partial file is deleted, and any earlier file at this path was already
                    // truncated, so after a failure nothing remains at localFullPathFile.
                    File.Delete(localFullPathFile);
                }
                return false;
            }
        }
        #endregion

        #region 獲取文件信息

        //获取文件大小
        private long GetFileSize(string filename)
        {
            FtpWebRequest reqFTP;
            // Starts at zero so that any failure returns 0, which a caller cannot tell apart from
            // an empty remote file.
            Int64 fileSize=0;
            try
            {
                reqFTP = (FtpWebRequest)FtpWebRequest.Create(new Uri("ftp://" + this.ftpServerIP + ":" + this.ftpPort + "/" + filename));
                reqFTP.Method = WebRequestMethods.Ftp.GetFileSize;
                reqFTP.UseBinary = true;
                reqFTP.UsePassive = this.usePassive;
                reqFTP.Credentials = new NetworkCredential(this.ftpUserID, this.ftpPassword);
                FtpWebResponse response = (FtpWebResponse)reqFTP.GetResponse();
                Stream ftpStream = response.GetResponseStream();

                // For the GetFileSize command, the size the server reports is exposed through
                // ContentLength rather than through the response stream.
                fileSize = response.ContentLength;

                ftpStream.Close();
                response.Close();
                return fileSize;
            }
            catch
            {
                return fileSize;
            }
        }
        #endregion

        /// 改名
        public bool Rename(string currentFilename, string newFilename)
        {
            try
            {
                FtpWebRequest reqFTP;
                reqFTP = (FtpWebRequest)FtpWebRequest.Create(new Uri("ftp://" + this.ftpServerIP + ":" + this.ftpPort + "/" + currentFilename));
                reqFTP.Method = WebRequestMethods.Ftp.Rename;
                // RenameTo holds the new name exactly as given, without the server prefix that is
                // added to currentFilename.
                reqFTP.RenameTo = newFilename;
                reqFTP.UseBinary = true;
                reqFTP.UsePassive = this.usePassive;
                reqFTP.Credentials = new NetworkCredential(this.ftpUserID, this.ftpPassword);
                FtpWebResponse response = (FtpWebResponse)reqFTP.GetResponse();
                Stream ftpStream = response.GetResponseStream();
                ftpStream.Close();
                response.Close();
                return true;
            }
            catch
            {
                return false;
            }
        }

        /// 创建目录
        public bool MakeDir(string dirName)
        {
            try
            {
                // dirName = name of the directory to create.
                FtpWebRequest reqFTP;
                reqFTP = (FtpWebRequest)FtpWebRequest.Create(new Uri("ftp://" + this.ftpServerIP + ":" + this.ftpPort + "/" + dirName));
                reqFTP.Method = WebRequestMethods.Ftp.MakeDirectory;
                reqFTP.UseBinary = true;
                reqFTP.UsePassive = this.usePassive;
                reqFTP.Credentials = new NetworkCredential(this.ftpUserID, this.ftpPassword);
                FtpWebResponse response = (FtpWebResponse)reqFTP.GetResponse();
                Stream ftpStream = response.GetResponseStream();
                ftpStream.Close();
                response.Close();
                return true;
            }
            catch
            {
                // A server error, such as the directory already existing, also ends up as false.
                return false;
            }
        }
    }
}
