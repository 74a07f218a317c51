/*
 * Exercises the shared utility library against the real registry, a temp folder and the encryption
 * helper. Registry values are written under a per-test subkey and read back. Missing values and
 * settings come back as empty strings, and decrypting the wrong input throws. A log line lands in
 * a dated file when the log type setting is File. Dispose removes the whole test subtree after
 * each test, so the random subkeys do not pile up.
 */
using System;
using System.IO;
using FenleRo.Utils;
using Xunit;

namespace Security.Tests
{
    // The log settings are read by every service that logs: with them, in the services' collection.
    [Collection("Services")]
    public class FenleRoUtilsTests : IDisposable
    {
        public void Dispose()
        {
            // The false argument keeps the delete from throwing when no test wrote anything and
            // the subtree is absent.
            Microsoft.Win32.Registry.LocalMachine.DeleteSubKeyTree("SOFTWARE\\FenleRo\\Tests", false);
        }

        /// <summary>
        /// Each test passes a fresh GUID-named key below the test subtree, so tests do not share
        /// values.
        /// </summary>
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
            // The integer is read back as the string "1", so Read returns text whatever type was
            // written.
            reg.WriteEx("Enabled", 1);
            Assert.Equal("net.tcp://localhost:8002/PWSyncContact", reg.Read("EndPoint"));
            Assert.Equal("1", reg.Read("Enabled"));
        }

        [Fact]
        public void RegHandle_ReadOfMissingValueGivesEmpty()
        {
            RegHandle reg = Reg("SOFTWARE\\FenleRo\\Tests\\" + Guid.NewGuid().ToString("N"));
            Assert.Equal("", reg.Read("Missing"));
            // Writing another value creates the subkey, so the second check covers a missing value
            // in an existing key as well as in a missing key.
            reg.WriteEx("Other", "x");
            Assert.Equal("", reg.Read("Missing"));
        }

        [Fact]
        public void Utils_GetConfigItemOfMissingSettingGivesEmpty()
        {
            Assert.Equal("", FenleRo.Utils.Utils.GetConfigItem("Missing"));
        }

        [Fact]
        public void EncryptHandle_DecryptOfTextItDidNotMakeThrows()
        {
            EncryptHandle handle = new EncryptHandle("a");
            Assert.ThrowsAny<Exception>(() => handle.Decrypt("plainPassword", "key1"));
            // The second call pairs a real ciphertext with a different key, so the failure comes
            // from the key and not from the input format.
            Assert.ThrowsAny<Exception>(() => handle.Decrypt(handle.Encrypt("x", "key1"), "key2"));
        }

        [Fact]
        public void LogHandler_WritesToLogFileWhenLogTypeIsFile()
        {
            string dir = Path.Combine(Path.GetTempPath(), "fenlero-" + Guid.NewGuid().ToString("N"));
            // Both settings are in force only inside the nested using blocks, so the single write
            // sees both the folder and the File log type.
            using (ServiceRun.Setting("SOFTWARE\\FenleRo\\Log", "LogPath", dir))
            using (ServiceRun.Setting("SOFTWARE\\FenleRo\\Log", "LogType", "File"))
                LogHandler.WriteToEventLog("agent started", "error");
            // The expected name is built from the "error" level passed above and the current date
            // in year_month_day order.
            string file = Path.Combine(dir, "evlogError_" + DateTime.Now.ToString("yyyy_MM_dd") + ".log");
            Assert.Contains("agent started", File.ReadAllText(file));
            Directory.Delete(dir, true);
        }
    }
}
