using System.Runtime.InteropServices;
using System.Text;

namespace windows_media_player播放列表编辑器
{
    /// <summary>
    /// Thin wrapper over the kernel32 profile functions for reading and writing config.ini. Paths
    /// should be absolute; a bare file name is looked up in the Windows directory.
    /// </summary>
    class INI
    {

        [DllImport("kernel32")]
        private static extern long WritePrivateProfileString(string section, string key, string val, string filePath);
        [DllImport("kernel32")]
        private static extern int GetPrivateProfileString(string section, string key, string def, StringBuilder retVal, int size, string filePath);

        public static void WriteIni(string path, string section, string key, string val)
        {
            WritePrivateProfileString(section, key, val, path);
        }

        /// <summary>
        /// 读取INI文件的方法
        ///  
        ///  第一个参数：INI文件的完整路径
        ///  第二个参数：INI文件中的section节点
        ///  第三个参数：INI文件中的key节点
        ///  第四个参数：如果没有找到指定的键名，则返回的默认字符串
        ///  第五个参数：保存INI文件中对应于key的字符串的值
        ///  第六个参数：retVal字符串的长度
        /// </summary>
        public static string ReadIni(string filePath, string section, string key, string def, StringBuilder retVal, int size)
        {
            // size tells the API how many characters it may write and must not exceed retVal's
            // capacity.
            GetPrivateProfileString(section, key, def, retVal, size, filePath);
            return retVal.ToString();
        }

        /// <summary>
        /// 读取INI文件的方法
        /// 第一个参数：INI文件的完整路径
        ///  第二个参数：INI文件中的section节点
        ///  第三个参数：INI文件中的key节点
        ///  返回值： INI文件中对应于key的字符串的值。如果没有找到指定的键名，则返回空字符""
        /// </summary>
        public static string ReadIni(string filePath, string section, string key)
        {
            string def = "";
            // A value that fills the buffer (size - 1 characters, beside the terminating null) may
            // have been cut, so the buffer is doubled until the whole value fits; a long
            // '#'-separated playlist list keeps its tail.
            StringBuilder retVal = new StringBuilder(255);
            int size = 255;
            while (GetPrivateProfileString(section, key, def, retVal, size, filePath) == size - 1)
            {
                size *= 2;
                retVal = new StringBuilder(size);
            }
            return retVal.ToString();
        }

        /// <summary>
        /// 读取INI文件的方法
        /// 第一个参数：INI文件的完整路径
        ///  第二个参数：INI文件中的section节点
        ///  第三个参数：INI文件中的key节点
        ///  第四个参数：如果没有找到指定的键名，则返回的默认字符串
        ///  返回值：INI文件中对应于key的字符串的值，如果没有找到指定的键名，则返回def字符串
        /// </summary>
        public static string ReadIni(string filePath, string section, string key, string def)
        {
            StringBuilder retVal = new StringBuilder(255);
            int size = 255;
            while (GetPrivateProfileString(section, key, def, retVal, size, filePath) == size - 1)
            {
                size *= 2;
                retVal = new StringBuilder(size);
            }
            return retVal.ToString();
        }

        /// <summary>
        /// 删除INI文件中，section节点下某个key的值
        /// </summary>
        /// <param name="filePath">INI文件的完整路径</param>
        /// <param name="section">INI文件中的section节点</param>
        /// <param name="key">INI文件中的key节点</param>
        public static void DelIni(string filePath, string section, string key)
        {
            // A null value deletes the key.
            WritePrivateProfileString(section, key, null, filePath);
        }

        /// <summary>
        /// 删除INI文件下某个section节点下的所有数据
        /// </summary>
        /// <param name="filePath">INI文件的完整路径</param>
        /// <param name="section">INI文件中的section节点</param>
        public static void DelIni(string filePath, string section)
        {
            // A null key deletes the whole section.
            WritePrivateProfileString(section, null, null, filePath);
        }
    }
}
