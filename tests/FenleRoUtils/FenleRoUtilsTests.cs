using System;
using System.IO;
using System.Linq;
using System.Threading;
using FenleRo.Utils;
using Xunit;

namespace Security.Tests
{
    public class FenleRoUtilsTests : IDisposable
    {
        public void Dispose()
        {
            Microsoft.Win32.Registry.LocalMachine.DeleteSubKeyTree("SOFTWARE\\FenleRo\\Tests", false);
        }

        private static RegHandle Reg(string subKey)
        {
            RegHandle reg = new RegHandle();
            reg.SubKey = subKey;
            reg.ShowError = true;
            return reg;
        }

        [Fact]
        public void RegHandle_WritesAndReadsBack()
        {
            RegHandle reg = Reg("SOFTWARE\\FenleRo\\Tests\\" + Guid.NewGuid().ToString("N"));
            reg.WriteEx("EndPoint", "net.tcp://localhost:8002/PWSyncContact");
            reg.WriteEx("Enabled", 1);
            Assert.Equal("net.tcp://localhost:8002/PWSyncContact", reg.Read("EndPoint"));
            Assert.Equal("1", reg.Read("Enabled"));
        }

        [Fact]
        public void RegHandle_ReadOfMissingValueGivesEmpty()
        {
            RegHandle reg = Reg("SOFTWARE\\FenleRo\\Tests\\" + Guid.NewGuid().ToString("N"));
            Assert.Equal("", reg.Read("Missing"));
            reg.WriteEx("Other", "x");
            Assert.Equal("", reg.Read("Missing"));
        }

        [Fact]
        public void EncryptHandle_RoundTrip()
        {
            string secret = new EncryptHandle("a").Encrypt("pa:ss wörd", "key1");
            Assert.NotEqual("pa:ss wörd", secret);
            Assert.Equal("pa:ss wörd", new EncryptHandle("b").Decrypt(secret, "key1"));
        }

        [Fact]
        public void EncryptHandle_DecryptOfTextItDidNotMakeThrows()
        {
            EncryptHandle handle = new EncryptHandle("a");
            Assert.ThrowsAny<Exception>(() => handle.Decrypt("plainPassword", "key1"));
            Assert.ThrowsAny<Exception>(() => handle.Decrypt(handle.Encrypt("x", "key1"), "key2"));
        }

        [Fact]
        public void FileHandler_CreatesDirectoryAndAppends()
        {
            string dir = Path.Combine(Path.GetTempPath(), "fenlero-" + Guid.NewGuid().ToString("N"));
            Assert.False(FileHandler.checkDirectory(dir, false));
            Assert.True(FileHandler.checkDirectory(dir, true));
            FileHandler.SaveToFile(dir, "a.log", "one\n", false);
            FileHandler.SaveToFile(dir, "a.log", "two\n", false);
            Assert.Equal("one\ntwo\n", File.ReadAllText(Path.Combine(dir, "a.log")));
        }

        [Fact]
        public void LogHandler_WritesToLogFileWhenLogTypeIsFile()
        {
            string dir = Path.Combine(Path.GetTempPath(), "fenlero-" + Guid.NewGuid().ToString("N"));
            RegHandle reg = Reg("SOFTWARE\\FenleRo\\Log");
            reg.WriteEx("LogPath", dir);
            reg.WriteEx("LogType", "File");
            try
            {
                LogHandler.WriteToEventLog("agent started", "error");
            }
            finally
            {
                Microsoft.Win32.Registry.LocalMachine.DeleteSubKeyTree("SOFTWARE\\FenleRo\\Log", false);
            }
            string file = Path.Combine(dir, "evlogError_" + DateTime.Now.ToString("yyyy_MM_dd") + ".log");
            Assert.Contains("agent started", File.ReadAllText(file));
        }

        [Fact]
        public void MailServer_SendsThroughSmtp()
        {
            string dir = Environment.GetEnvironmentVariable("PWSYNC_SMTP_DIR") ?? "/tmp/pwsync-smtp";
            string subject = "FenleRo test " + Guid.NewGuid().ToString("N");
            MailServer mail = new MailServer();
            mail.SMTPServer = "127.0.0.1";
            mail.Port = 2525;
            mail.From = "pwsync@pwsync.local";
            mail.ID = "pwsync";
            mail.PW = "secret";
            mail.SendMessage("body text", subject, "admin@pwsync.local;user@pwsync.local", string.Empty);
            string found = null;
            for (int i = 0; i < 20 && found == null; i++)
            {
                found = Directory.GetFiles(dir, "*.eml").Select(File.ReadAllText).FirstOrDefault(t => t.Contains(subject));
                if (found == null) Thread.Sleep(100);
            }
            Assert.NotNull(found);
            Assert.Contains("user@pwsync.local", found);
        }
    }
}
