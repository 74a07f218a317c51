using System;
using System.IO;

namespace FenleRo.Utils
{
    public class FileHandler
    {
        /// <summary>
        /// Tells whether the directory exists; when it does not and create is true, creates it.
        /// </summary>
        public static bool checkDirectory(string dir, bool create)
        {
            if (Directory.Exists(dir))
            {
                return true;
            }
            if (create)
            {
                Directory.CreateDirectory(dir);
                return true;
            }
            return false;
        }

        /// <summary>
        /// Appends text to dir/file, or replaces the file's text when overwrite is true.
        /// </summary>
        public static void SaveToFile(string dir, string file, string text, bool overwrite)
        {
            string path = Path.Combine(dir, file);
            if (overwrite)
            {
                File.WriteAllText(path, text);
            }
            else
            {
                File.AppendAllText(path, text);
            }
        }
    }
}
