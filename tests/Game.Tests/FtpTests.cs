/*
 * Round-trip tests against a running local FTP server. One test uploads a file into a fresh remote
 * folder, lists it, reads its date, downloads it while counting progress events, then renames and
 * deletes it. The other checks that downloading a missing path fails.
 */
using System;
using System.IO;
using DalmeLio;
using Xunit;

// Needs the FTP server that .ci/run starts: 127.0.0.1 port 2121, user and password "lobby".
public class FtpTests
{
    readonly FTPUtility ftp = new FTPUtility("127.0.0.1", "lobby", "lobby", "2121");
    /// <summary>
    /// xUnit builds a new class instance for every test, so each test gets its own local temp
    /// directory.
    /// </summary>
    readonly string local = Directory.CreateTempSubdirectory().FullName;

    [Fact]
    public void FilesGoUpAndComeBackThroughTheServer()
    {
        // The "N" format gives 32 hex digits with no hyphens. Each run therefore works in a remote
        // folder no earlier run has used.
        string folder = "t" + Guid.NewGuid().ToString("N");
        string file = Path.Combine(local, "stage.txt");
        File.WriteAllText(file, new string('x', 5000));
        ftp.MakeDir(folder);
        Assert.True(ftp.Upload(folder, file));

        Assert.Equal(new[] { "stage.txt" }, ftp.GetFileList(folder));
        Assert.Contains(ftp.GetFilesDetailList(folder), line => line.EndsWith("stage.txt"));
        DateTime modified = DateTime.MinValue;
        Assert.True(ftp.GetFilesInfo(folder + "/stage.txt", ref modified));
        // The one-day window on either side absorbs any time-zone or clock difference between the
        // server's timestamp and the local clock.
        Assert.InRange(modified, DateTime.Now.AddDays(-1), DateTime.Now.AddDays(1));

        long total = 0, received = 0;
        ftp.ftpDNTotalSizeEvt += size => total = size;
        // Received byte counts are summed across events and must add up to the full 5000-byte
        // file.
        ftp.ftpDNRcvSizeEvt += count => received += count;
        // The test never creates the "down" folder, so a passing Download has created it.
        string copy = Path.Combine(local, "down", "stage.txt");
        Assert.True(ftp.Download(copy, folder + "/stage.txt"));
        Assert.Equal(File.ReadAllText(file), File.ReadAllText(copy));
        Assert.Equal(5000, received);
        Assert.NotEqual(0, total);

        // The second argument is a bare file name, and the file stays in the same folder.
        ftp.Rename(folder + "/stage.txt", "renamed.txt");
        Assert.Equal(new[] { "renamed.txt" }, ftp.GetFileList(folder));
        ftp.DeleteFTP(folder + "/renamed.txt");
        Assert.Empty(ftp.GetFileList(folder));
    }

    [Fact]
    public void DownloadOfAMissingFileFails()
    {
        // A missing remote file gives false rather than an exception.
        Assert.False(ftp.Download(Path.Combine(local, "none.txt"), "missing/none.txt"));
    }
}
