/*
 * Reads required values from appSettings and appends time-stamped lines to a daily log file whose
 * folder and level come from the RegHandle store under regBase.
 */
using System;
using System.Windows.Forms; 
using System.Configuration; 
using FenleRo.Utils; 

internal sealed class AppSupport
{
    /// <summary>
    /// MemberSearchForm sets its own RegHandle sub key from the same encoded number.
    /// </summary>
    static string regBase = StringDecoder.DecodeString(-1405982636);

    /// <summary>
    /// 获取AppSettings中的配置数据
    /// </summary>
    /// <param name="key">键名</param>
    /// <returns>获取的配置数据</returns>
    public static string GetSetting(string key)
    {
        // A null or empty key throws, and so does a key missing from appSettings; a key set to an
        // empty value returns empty.
        if (key == null || key.Length < 1)
        {
            throw (new Exception(key + "单词不存在。"));
        }
        string regValue = ConfigurationManager.AppSettings.Get(key);
        if (regValue == null)
        {
            throw (new Exception(key + "没有配置。"));
        }
        return regValue;
    }

    /// <summary>
    /// 根据需求，执行记录日志服务
    /// </summary>
    public static void WriteLog(string LI_info, string LI_RowId)//日志的主动记录函数
    {
        try
        {
            RegHandle rh;
            rh = new RegHandle();
            rh.SubKey = regBase;
            rh.ShowError = true;
            string strLogPath = string.Format("{0}", rh.Read("LogPath"));
            string strLogLevel = rh.Read(StringDecoder.DecodeString(-1405985308)).Trim();
            string strTempDir = "TempDir";
            // Only a trimmed level of exactly "1" writes anything. The file name is TempDir_ plus
            // the day's yyyy_MM_dd stamp, and the catch below swallows any exception.
            if (strLogLevel == "1")
            {
                LI_info = String.Format("Time = {0} ---> {1}\r\n", DateTime.Now.ToString("yyyy-MM-ddTHH:mm:ssZ"), LI_info);
                FileHandler.checkDirectory(strLogPath, true);
                FileHandler.SaveToFile(strLogPath, string.Format("{0}_{1}.log", strTempDir, DateTime.Now.ToString( "yyyy_MM_dd" )), LI_info, false);
            }

            return;
        }
        catch
        { }

    }
}
