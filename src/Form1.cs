/*
 * On a click of the start button, reads config.ini from the current directory and syncs each
 * configured Windows Media Player playlist (SMIL XML) with its music folder. Playlist entries and
 * folder files are compared by bare file name: entries whose file is gone are removed, folder
 * files not yet listed are appended, the head's ItemCount is set to the folder's file count, and
 * the playlist is saved over itself. Each pass also adds its folder's files to the ALL lists, so
 * the optional ALL playlist, handled last, is compared against every folder combined. Every step
 * is logged to LOG.txt, which is then opened.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using System.Xml;
using System.Xml.Serialization;
using System.Diagnostics;

namespace windows_media_player播放列表编辑器
{
    public partial class Form1 : Form
    {
        public Form1()
        {
            // Creates the three buttons and wires their Click events to the handlers below;
            // button3 is created hidden.
            InitializeComponent();

        }
        /// <summary>
        /// Filled from the '#'-separated Extension_Name value and compared with FileInfo.Extension
        /// using ==, so each entry needs the leading dot and the same case, e.g. ".mp3#.wma" gives
        /// { ".mp3", ".wma" }, which matches "a.mp3" but not "a.MP3".
        /// </summary>
        private string[] 有效歌曲扩展名;
        /// <summary>
        /// Per-playlist working lists. They are fields, so they keep their contents between loop
        /// passes and between clicks; they are emptied at the end of each playlist pass and at the
        /// start of each click.
        /// </summary>
        List<string> soundlist = new List<string>() { };//歌曲列表
        List<string> foldersoundlist = new List<string>() { };//文件夹中的歌曲
        List<string> soundfilenotexist = new List<string>() { };//文件不存在的歌曲
        List<string> newsoundfile = new List<string>() { };//文件不在wpl的歌曲
        /// <summary>
        /// Combined lists for the ALL playlist. The folder lists grow across every playlist's
        /// folder and are emptied after the ALL step and at the start of each click.
        /// </summary>
        List<string> ALLsoundlist = new List<string>(); //歌曲列表
        List<string> ALLfoldersoundlist = new List<string>() { };//文件夹中的歌曲
        /// <summary>
        /// Kept parallel to ALLfoldersoundlist: both get one item per matching file in the same
        /// order, so index j names the same file in both, which the ALL comparison relies on.
        /// </summary>
        List<string> ALLfoldersoundlistincludepath = new List<string>() { };//文件夹中的歌曲 有路径
        List<string> ALLsoundfilenotexist = new List<string>() { };//文件不存在的歌曲
        List<string> ALLnewsoundfile = new List<string>() { };//文件不在wpl的歌曲

        private void Form1_Load(object sender, EventArgs e)
        {

        }

        /// <summary>
        /// The per-playlist loop has to run before the ALL step, because the ALL folder lists are
        /// filled only inside that loop.
        /// </summary>
        private void button2_Click(object sender, EventArgs e)
        {
            // A click that failed part way left its names in the lists; start from empty ones.
            soundlist.Clear(); foldersoundlist.Clear(); soundfilenotexist.Clear(); newsoundfile.Clear();
            ALLsoundlist.Clear(); ALLfoldersoundlist.Clear(); ALLfoldersoundlistincludepath.Clear(); ALLsoundfilenotexist.Clear(); ALLnewsoundfile.Clear();



            // Both config.ini and the relative LOG.txt resolve against the current directory,
            // which is not necessarily the folder of the executable.
            string loadpath = Directory.GetCurrentDirectory();//当前配置文件路径


            //加载配置文件,歌曲扩展名,
            string extensionname = INI.ReadIni(loadpath + "\\config.ini", "Extension_Name", "Extension_Name");

            //找出当前文件夹的歌曲,用来判断wpl文件中哪些文件歌曲不在文件夹,哪些文件夹里的歌曲不再wpl中
            有效歌曲扩展名 = extensionname.Split('#');
            //找出当前文件夹的歌曲,用来判断wpl文件中哪些文件歌曲不在文件夹,哪些文件夹里的歌曲不再wpl中 -----结束

            //读取播放列表数据

            string playlistname = INI.ReadIni(loadpath + "\\config.ini", "playlist", "playlist");

            //写LOG

            using StreamWriter logstreamwriter = new StreamWriter(File.Open("LOG.txt", FileMode.Append));
            // The log is opened in append mode, so it grows across runs; the blank line and row of
            // # mark where this run starts. using closes it also when a playlist fails part way.
            logstreamwriter.WriteLine(" ");
            logstreamwriter.WriteLine("#######################################################");
            //写LOG--结束


            string[] playelistnamesplit = playlistname.Split('#');

            // Stays empty unless the [all] section has an ALL key; an empty value makes the click
            // skip the ALL step.
            string loadpathall = "";
            // Each '#'-separated name is used as a key in both the [playlistpath] and
            // [musicfolder] sections, so every name needs an entry in each.
            for (int i = 0; i < playelistnamesplit.Count(); i++)//读取播放列表数量
            {
                string playlistpath = INI.ReadIni(loadpath + "\\config.ini", "playlistpath", playelistnamesplit[i]);//读取播放列表具体路径

                XmlDocument xmldoc = new XmlDocument();
                // A missing or malformed playlist throws here and ends the click; playlists saved
                // in earlier passes stay saved.
                xmldoc.Load(playlistpath);
                // These are the children of the root smil element, normally head and body; the
                // later head and body loops all walk this same list.
                XmlNodeList nodelist = xmldoc.SelectSingleNode("smil").ChildNodes;//第一阶段 xml  head  body
                foreach (XmlNode node in nodelist)

                {
                    if (node.Name == "body")
                    {
                        // The body's first child holds the media entries; each child is cast to
                        // XmlElement, so that node may contain only elements.
                        foreach (XmlElement node2 in node.FirstChild)
                        {
                            string src = node2.GetAttribute("src");
                            // Keeps only the text after the last backslash, e.g. "D:\Music\a.mp3"
                            // gives "a.mp3"; with no backslash LastIndexOf gives -1 and the whole
                            // src is kept. Matching is therefore by name alone, whatever folder
                            // the entry points at.
                            string soundfilename = src.Substring(src.LastIndexOf('\\') + 1);
                            soundlist.Add(soundfilename);
                        }
                    }
                }



                //获取音乐文件夹下路径和歌曲名称
                string folder = INI.ReadIni(loadpath + "\\config.ini", "musicfolder", playelistnamesplit[i]);
                System.IO.DirectoryInfo path = new System.IO.DirectoryInfo(folder); // 实例化类。

                // Only the folder's top level is listed; files in subfolders are not found. A
                // missing folder throws here.
                foreach (System.IO.FileInfo file in path.GetFiles("*"))
                {
                    // Hidden files are skipped even when their extension matches.
                    if ((file.Attributes & System.IO.FileAttributes.Hidden) != System.IO.FileAttributes.Hidden)
                    {
                        foreach (string value in 有效歌曲扩展名)
                        {
                            if (file.Extension == value)

                            {
                                // Each matching file goes into this playlist's list and into both
                                // ALL lists, which keep growing across passes.
                                foldersoundlist.Add(file.Name);
                                ALLfoldersoundlist.Add(file.Name);
                                ALLfoldersoundlistincludepath.Add(folder + "\\" + file.Name);
                            }

                        }
                    }

                }

                ////获取音乐文件夹下路径和歌曲名称 ----结束

                //对比文件
                for (int j = 0; j < soundlist.Count; j++)
                {
                    // A playlist entry counts as missing when no matching folder file has its
                    // name.
                    if (!foldersoundlist.Contains(soundlist[j]))
                    {
                        soundfilenotexist.Add(soundlist[j]);
                    }

                }
                for (int j = 0; j < foldersoundlist.Count; j++)
                {
                    // A folder file counts as new when no playlist entry has its name; these are
                    // stored as bare names and joined with the folder when written.
                    if (!soundlist.Contains(foldersoundlist[j]))
                    {
                        newsoundfile.Add(foldersoundlist[j]);
                    }

                }
                //对比文件-----结束

                //写LOG
                logstreamwriter.WriteLine("  ");
                logstreamwriter.WriteLine("播放列表:" + playelistnamesplit[i] + "    歌曲路径：" + folder);
                // The "normal" message is written only when there is nothing to remove and nothing
                // to add.
                if (soundfilenotexist.Count > 0 || newsoundfile.Count > 0)
                {
                    if (soundfilenotexist.Count > 0)
                    {
                        logstreamwriter.WriteLine("下面的歌曲有播放列表,但是歌曲文件不存在,会把这些没有文件的播放列表删除");

                        for (int j = 0; j < soundfilenotexist.Count; j++)
                        {
                            logstreamwriter.WriteLine(soundfilenotexist[j]);
                        }
                    }
                    if (newsoundfile.Count > 0)
                    {
                        logstreamwriter.WriteLine("下面的文件不在播放列表里,会把这些歌曲文件添加进播放列表");
                        for (int j = 0; j < newsoundfile.Count; j++)
                        {
                            logstreamwriter.WriteLine(newsoundfile[j]);
                        }
                    }

                }
                else
                {
                    logstreamwriter.WriteLine("当前播放列表正常");
                }
                //写LOG--结束

                //修改播放列表数量
                foreach (XmlNode node in nodelist)
                {
                    if (node.Name == "head")
                    {
                        foreach (XmlElement node2 in node)
                        {
                            // ItemCount gets the number of matching folder files; head's children
                            // are cast to XmlElement, so head must hold only elements.
                            if (node2.GetAttribute("name") == "ItemCount")
                            { node2.SetAttribute("content", foldersoundlist.Count.ToString()); }
                        }
                    }
                }
                //修改播放列表数量----结束
                //删除播放列表没有歌曲文件的
                foreach (XmlNode node in nodelist)
                {
                    if (node.Name == "body")
                    {
                        // Matches to remove are collected first and removed afterwards, since
                        // removing children while enumerating the same node would disturb the
                        // enumeration; every entry with a missing name is dropped, duplicates
                        // included.
                        XmlNode NodeBody = node.FirstChild;
                        List<XmlNode> WaitRemoveList = new List<XmlNode>();
                        foreach (XmlNode NodeMedia in NodeBody)
                        {
                            string src = ((XmlElement)NodeMedia).GetAttribute("src");
                            string soundfilename = src.Substring(src.LastIndexOf('\\') + 1);
                            if (soundfilenotexist.Contains(soundfilename))
                            {
                                WaitRemoveList.Add(NodeMedia);
                            }
                        }
                        if (WaitRemoveList.Count > 0)
                        {
                            for (int a = 0; a < WaitRemoveList.Count; a++)
                            {
                                NodeBody.RemoveChild(WaitRemoveList[a]);
                            }
                        }
                    }
                }
                //删除播放列表没有歌曲文件的----结束

                //添加没有在播放列表里的歌曲文件
                foreach (XmlNode node in nodelist)
                {
                    if (node.Name == "body")
                    {

                        // New media elements are appended after the kept entries with src set to
                        // folder + "\" + name, e.g. folder "D:\Music" and "b.mp3" give
                        // "D:\Music\b.mp3"; the document is then saved over playlistpath.
                        XmlNode NodeBody = node.FirstChild;
                        for (int a = 0; a < newsoundfile.Count; a++)
                        {
                            XmlElement NodeNewMedia = xmldoc.CreateElement("media");
                            NodeNewMedia.SetAttribute("src", folder + "\\" + newsoundfile[a]);
                            NodeBody.AppendChild(NodeNewMedia);
                        }

                    }
                }

                //添加没有在播放列表里的歌曲文件-----结束
                //保存播放列表
                xmldoc.Save(playlistpath);
                //保存播放列表------结束

                //清理LIST,
                if (soundlist.Count > 0) { soundlist.RemoveRange(0, soundlist.Count); }
                // The working lists are emptied so the next pass starts clean; the ALL lists are
                // left to keep accumulating.
                if (foldersoundlist.Count > 0) { foldersoundlist.RemoveRange(0, foldersoundlist.Count); }
                if (soundfilenotexist.Count > 0) { soundfilenotexist.RemoveRange(0, soundfilenotexist.Count); }
                if (newsoundfile.Count > 0) { newsoundfile.RemoveRange(0, newsoundfile.Count); }
                //清理LIST ----结束

            }

            ////ALL 播放列表

            loadpathall = INI.ReadIni(loadpath + "\\config.ini", "all", "ALL");

            if (loadpathall.Length > 0)
            {

                XmlDocument xmldoc = new XmlDocument();
                // The ALL playlist is read the same way as the others, but compared against the
                // files of every configured folder.
                xmldoc.Load(loadpathall);
                XmlNodeList nodelist = xmldoc.SelectSingleNode("smil").ChildNodes;//第一阶段 xml  head  body
                foreach (XmlNode node in nodelist)

                {
                    if (node.Name == "body")
                    {
                        foreach (XmlElement node2 in node.FirstChild)
                        {
                            string src = node2.GetAttribute("src");
                            string soundfilename = src.Substring(src.LastIndexOf('\\') + 1);
                            ALLsoundlist.Add(soundfilename);
                        }
                    }
                }

                //对比文件
                for (int j = 0; j < ALLsoundlist.Count; j++)
                {
                    // An ALL entry is missing only when its name appears in none of the configured
                    // folders.
                    if (!ALLfoldersoundlist.Contains(ALLsoundlist[j]))
                    {
                        ALLsoundfilenotexist.Add(ALLsoundlist[j]);
                    }

                }
                for (int j = 0; j < ALLfoldersoundlist.Count; j++)
                {
                    if (!ALLsoundlist.Contains(ALLfoldersoundlist[j]))
                    {
                        // Takes the full path from the parallel list at the same index j, so
                        // unlike the per-playlist pass, ALLnewsoundfile and the log hold full
                        // paths, e.g. "D:\Music\b.mp3".
                        ALLnewsoundfile.Add(ALLfoldersoundlistincludepath[j]);
                    }

                }
                //对比文件-----结束

                //写LOG
                logstreamwriter.WriteLine("  ");
                logstreamwriter.WriteLine("播放列表:ALL");
                if (ALLsoundfilenotexist.Count > 0 || ALLnewsoundfile.Count > 0)
                {
                    if (ALLsoundfilenotexist.Count > 0)
                    {
                        logstreamwriter.WriteLine("下面的歌曲有播放列表,但是歌曲文件不存在,会把这些没有文件的播放列表删除");

                        for (int j = 0; j < ALLsoundfilenotexist.Count; j++)
                        {
                            logstreamwriter.WriteLine(ALLsoundfilenotexist[j]);
                        }
                    }
                    if (ALLnewsoundfile.Count > 0)
                    {
                        logstreamwriter.WriteLine("下面的文件不在播放列表里,会把这些歌曲文件添加进播放列表");
                        for (int j = 0; j < ALLnewsoundfile.Count; j++)
                        {
                            logstreamwriter.WriteLine(ALLnewsoundfile[j]);
                        }
                    }

                }
                else
                {
                    logstreamwriter.WriteLine("当前播放列表正常");
                }
                //写LOG--结束

                //修改播放列表数量
                foreach (XmlNode node in nodelist)
                {
                    if (node.Name == "head")
                    {
                        foreach (XmlElement node2 in node)
                        {
                            // ItemCount becomes the total number of matching files across all
                            // configured folders.
                            if (node2.GetAttribute("name") == "ItemCount")
                            { node2.SetAttribute("content", ALLfoldersoundlist.Count.ToString()); }
                        }
                    }
                }
                //修改播放列表数量----结束
                //删除播放列表没有歌曲文件的
                foreach (XmlNode node in nodelist)
                {
                    if (node.Name == "body")
                    {
                        // Same collect-then-remove step as in the per-playlist pass, driven by the
                        // ALL missing list.
                        XmlNode NodeBody = node.FirstChild;
                        List<XmlNode> WaitRemoveList = new List<XmlNode>();
                        foreach (XmlNode NodeMedia in NodeBody)
                        {
                            string src = ((XmlElement)NodeMedia).GetAttribute("src");
                            string soundfilename = src.Substring(src.LastIndexOf('\\') + 1);
                            if (ALLsoundfilenotexist.Contains(soundfilename))
                            {
                                WaitRemoveList.Add(NodeMedia);
                            }
                        }
                        if (WaitRemoveList.Count > 0)
                        {
                            for (int a = 0; a < WaitRemoveList.Count; a++)
                            {
                                NodeBody.RemoveChild(WaitRemoveList[a]);
                            }
                        }
                    }
                }
                //删除播放列表没有歌曲文件的----结束

                //添加没有在播放列表里的歌曲文件
                foreach (XmlNode node in nodelist)
                {
                    if (node.Name == "body")
                    {

                        XmlNode NodeBody = node.FirstChild;
                        for (int a = 0; a < ALLnewsoundfile.Count; a++)
                        {
                            XmlElement NodeNewMedia = xmldoc.CreateElement("media");
                            // The src is already a full path, so nothing is joined here.
                            NodeNewMedia.SetAttribute("src", ALLnewsoundfile[a]);
                            NodeBody.AppendChild(NodeNewMedia);
                        }

                    }
                }

                //添加没有在播放列表里的歌曲文件-----结束
                //保存播放列表
                xmldoc.Save(loadpathall);
                //保存播放列表------结束

                //清理LIST,
                if (ALLsoundlist.Count > 0) { ALLsoundlist.RemoveRange(0, ALLsoundlist.Count); }
                // All the ALL lists are emptied, so a later click rebuilds them from scratch.
                if (ALLfoldersoundlist.Count > 0) { ALLfoldersoundlist.RemoveRange(0, ALLfoldersoundlist.Count); }
                if (ALLfoldersoundlistincludepath.Count > 0) { ALLfoldersoundlistincludepath.RemoveRange(0, ALLfoldersoundlistincludepath.Count); }
                if (ALLsoundfilenotexist.Count > 0) { ALLsoundfilenotexist.RemoveRange(0, ALLsoundfilenotexist.Count); }
                if (ALLnewsoundfile.Count > 0) { ALLnewsoundfile.RemoveRange(0, ALLnewsoundfile.Count); }
                //清理LIST ----结束

            }
            ///ALL -----结束

            //关闭写LOG 并 打开
            logstreamwriter.Flush();
            // The writer is closed before LOG.txt is opened, so everything written in this run is
            // on disk when the file opens.
            logstreamwriter.Close();//最后打开LOG文档
            System.Diagnostics.Process.Start("LOG.txt");
        }

        private void button1_Click(object sender, EventArgs e)
        {
            // Opens config.ini from the current directory so the user can edit the extensions,
            // playlists and folders.
            System.Diagnostics.Process.Start("config.ini");//打开 ini
        }

        private void button3_Click(object sender, EventArgs e)
        {
            // Works on one fixed playlist path, shown in a message box before loading.
            string path = @"C:\Users\user\Music\Playlists\DJ2.wpl";
            MessageBox.Show(path);
            XmlDocument doc = new XmlDocument();
            doc.Load(path);
            XmlNodeList nodeList = doc.SelectSingleNode("smil").ChildNodes;
            foreach (XmlNode node in nodeList)

            {
                if (node.Name == "head")
                {

                    foreach (XmlElement element in node)
                    {
                        // Shows every head element's name attribute, one message box each.
                        MessageBox.Show(element.GetAttribute("name"));

                        // ItemCount is set to the fixed value "5" regardless of the body, and the
                        // file is saved at the end.
                        if (element.GetAttribute("name") == "ItemCount")
                        { element.SetAttribute("content", "5"); }
                    }
                }
                if (node.Name == "body")

                {


                    foreach (XmlElement node2 in node.FirstChild)
                    {
                        // Shows the src of each media entry in the body's first child, one message
                        // box each.
                        MessageBox.Show(node2.GetAttribute("src"));
                    }

                }
            }
            doc.Save(path);
        }
    }
}
