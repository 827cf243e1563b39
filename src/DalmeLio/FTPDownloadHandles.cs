namespace DalmeLio
{
    /// 下载开始时通知文件总大小
    public delegate void FTPDownloadTotalSizeHandle(long totalSize);
    /// 每次读取后通知本次收到的大小
    public delegate void FTPDownloadReceivedSizeHandle(int receivedSize);
}
