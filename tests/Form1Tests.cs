/*
 * Tests Form1 by clicking its private buttons, reached by reflection, inside a fresh temporary
 * working folder that the constructor creates and Dispose removes. Helpers build music folders and
 * minimal WPL playlists, then read back the media sources and the ItemCount meta by XPath. Each
 * Start test writes a config.ini that lists the extensions, the playlist names, each playlist's
 * path and music folder, and the combined list. It then clicks and checks the rewritten playlists
 * and LOG.txt. The last test calls INI.ReadIni directly against a handwritten profile file.
 */
using System;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Windows.Forms;
using System.Xml;
using Xunit;

namespace windows_media_player播放列表编辑器.Tests
{
    /// <summary>
    /// The form's jobs, clicked as a user would, in a temporary working folder. The tests change the
    /// working directory, so they share one class and never run side by side.
    /// </summary>
    public class Form1Tests : IDisposable
    {
        /// <summary>
        /// xUnit builds a new instance for each test, so every test gets its own randomly named
        /// folder under the temp path.
        /// </summary>
        private readonly string work = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
        /// <summary>
        /// Captured before the constructor moves into the work folder, so Dispose can step back out
        /// before deleting it.
        /// </summary>
        private readonly string startFolder = Directory.GetCurrentDirectory();

        public Form1Tests()
        {
            Directory.CreateDirectory(work);
            Directory.SetCurrentDirectory(work);
        }

        public void Dispose()
        {
            Directory.SetCurrentDirectory(startFolder);
            Directory.Delete(work, true);
        }

        private static Button ButtonOf(Form1 form, string name)
        {
            // GetField returns null for a wrong name, so a misspelled button name surfaces as a
            // NullReferenceException rather than a clean failure.
            return (Button)typeof(Form1).GetField(name, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(form);
        }

        /// <summary>
        /// Clicks a button of a shown Form1 and returns what ended the job: a Win32Exception when it
        /// got to the end, as Mono cannot shell-open the file that it opens last.
        /// </summary>
        private static T Click<T>(string name) where T : Exception
        {
            // The using block disposes the form even when Assert.Throws fails.
            using (Form1 form = new Form1())
            {
                form.Show();
                // Assert.Throws requires exactly T, not a derived type, so a job that stops early
                // with another exception fails the test.
                return Assert.Throws<T>(() => ButtonOf(form, name).PerformClick());
            }
        }

        private string Folder(string name, params string[] files)
        {
            string folder = Path.Combine(work, name);
            Directory.CreateDirectory(folder);
            foreach (string file in files)
            {
                File.WriteAllText(Path.Combine(folder, file), "");
            }
            return folder;
        }

        private string Playlist(string name, params string[] sources)
        {
            string path = Path.Combine(work, name + ".wpl");
            // Sources are inserted without XML escaping, so callers pass only paths free of
            // characters such as & or <.
            string media = string.Concat(sources.Select(s => "<media src=\"" + s + "\"/>"));
            // ItemCount is set from the number of sources, so Playlist("Rock") yields content "0"
            // and an empty seq.
            File.WriteAllText(path, "<?wpl version=\"1.0\"?><smil><head><meta name=\"ItemCount\" content=\"" + sources.Length
                + "\"/><title>" + name + "</title></head><body><seq>" + media + "</seq></body></smil>");
            return path;
        }

        private static string[] Sources(string playlist)
        {
            XmlDocument doc = new XmlDocument();
            doc.Load(playlist);
            // Nodes come back in document order, which lets the assertions check the order of
            // entries as well as membership.
            return doc.SelectNodes("/smil/body/seq/media").Cast<XmlElement>().Select(m => m.GetAttribute("src")).ToArray();
        }

        private static string ItemCount(string playlist)
        {
            XmlDocument doc = new XmlDocument();
            doc.Load(playlist);
            return ((XmlElement)doc.SelectSingleNode("/smil/head/meta[@name='ItemCount']")).GetAttribute("content");
        }

        [Fact]
        public void MainWindowOffersSettingsAndStart()
        {
            using (Form1 form = new Form1())
            {
                Assert.Equal("Windows Media Player 播放列表自动更新", form.Text);
                Assert.NotNull(form.Icon);
                form.Show();
                // Only visible buttons count, ordered by TabIndex, so the expected array also
                // fixes their order on screen.
                Assert.Equal(new[] { "设置", "开始" }, form.Controls.OfType<Button>().Where(b => b.Visible).OrderBy(b => b.TabIndex).Select(b => b.Text));
            }
        }

        [Fact]
        public void SettingsOpensConfigIni()
        {
            // An empty file is enough, since only its presence is needed.
            File.WriteAllText("config.ini", "");
            // 5: Mono found config.ini in the working folder but cannot shell-open it (2 would be a missing file).
            Assert.Equal(5, Click<Win32Exception>("button1").NativeErrorCode);
        }

        [Fact]
        public void StartSyncsEachPlaylistThenAll()
        {
            string pop = Folder("流行", "a.mp3", "b.wma", "c.txt", ".hidden.mp3");
            string rock = Folder("Rock", "e.mp3");
            File.SetAttributes(Path.Combine(pop, ".hidden.mp3"), FileAttributes.Hidden);
            // a.mp3 shares its name with a file in the pop folder, while both gone.mp3 entries
            // match nothing there.
            string popList = Playlist("流行", @"D:\Music\a.mp3", @"D:\Music\gone.mp3", @"E:\Old\gone.mp3");
            string rockList = Playlist("Rock");
            string allList = Playlist("All", @"D:\Music\a.mp3", @"D:\Music\zzz.mp3");
            // Multiple values inside one key are separated by '#', and the section and key names
            // are the ones the form reads.
            File.WriteAllText("config.ini", "[Extension_Name]\nExtension_Name=.mp3#.wma\n[playlist]\nplaylist=流行#Rock\n"
                + "[playlistpath]\n流行=" + popList + "\nRock=" + rockList + "\n"
                + "[musicfolder]\n流行=" + pop + "\nRock=" + rock + "\n[all]\nALL=" + allList + "\n");

            Click<Win32Exception>("button2");

            // D:\Music\a.mp3 does not exist yet is kept, so entries are expected to be matched by
            // file name against the folder. Missing names are dropped and new folder files are
            // appended with a backslash; c.txt is excluded by the extension list and .hidden.mp3
            // by its Hidden attribute.
            Assert.Equal(new[] { @"D:\Music\a.mp3", pop + @"\b.wma" }, Sources(popList));
            Assert.Equal("2", ItemCount(popList));
            Assert.Equal(new[] { rock + @"\e.mp3" }, Sources(rockList));
            Assert.Equal("1", ItemCount(rockList));
            // The combined list keeps a.mp3, drops zzz.mp3 and then holds pop's files followed by
            // rock's, giving an ItemCount of 3.
            Assert.Equal(new[] { @"D:\Music\a.mp3", pop + @"\b.wma", rock + @"\e.mp3" }, Sources(allList));
            Assert.Equal("3", ItemCount(allList));
            string log = File.ReadAllText("LOG.txt");
            foreach (string line in new[] { "播放列表:流行", "gone.mp3", "b.wma", "播放列表:Rock", "e.mp3", "播放列表:ALL", "zzz.mp3" })
            {
                Assert.Contains(line, log);
            }
            Assert.DoesNotContain("hidden", log);
        }

        [Fact]
        public void StartSkipsAnEmptyAllPlaylist()
        {
            string pop = Folder("Pop", "a.mp3");
            string popList = Playlist("Pop", @"D:\Music\a.mp3");
            string allList = Playlist("All", @"D:\Music\zzz.mp3");
            string allBefore = File.ReadAllText(allList);
            File.WriteAllText("config.ini", "[Extension_Name]\nExtension_Name=.mp3\n[playlist]\nplaylist=Pop\n"
                + "[playlistpath]\nPop=" + popList + "\n[musicfolder]\nPop=" + pop + "\n[all]\nALL=\n");

            Click<Win32Exception>("button2");

            Assert.Equal(new[] { @"D:\Music\a.mp3" }, Sources(popList));
            // With ALL left empty the combined playlist must stay byte for byte as it was.
            Assert.Equal(allBefore, File.ReadAllText(allList));
            string log = File.ReadAllText("LOG.txt");
            Assert.Contains("当前播放列表正常", log);
            Assert.DoesNotContain("播放列表:ALL", log);
        }

        [Fact]
        public void StartClosesTheLogWhenAPlaylistIsMissing()
        {
            // The configured path points at a Gone.wpl that is never created, and no musicfolder
            // section is given.
            File.WriteAllText("config.ini", "[Extension_Name]\nExtension_Name=.mp3\n[playlist]\nplaylist=Gone\n"
                + "[playlistpath]\nGone=" + Path.Combine(work, "Gone.wpl") + "\n");
            Click<FileNotFoundException>("button2");

            // The marker must still reach LOG.txt after the failure, showing the log is finished
            // before the exception escapes the click.
            Assert.Contains("#####", File.ReadAllText("LOG.txt"));
        }

        [Fact]
        public void ReadIniFollowsTheProfileRules()
        {
            string ini = Path.Combine(work, "rules.ini");
            string many = string.Join("#", Enumerable.Range(0, 60).Select(n => "Playlist" + n));
            // The profile mixes \n and \r\n endings, pads the section and key with spaces and
            // differs in case. A same-named key under [other] checks that lookups stay within
            // their section.
            File.WriteAllText(ini, "[other]\nkey=wrong\n[ Section ]\r\n  KEY =  value with spaces  \r\nlong=abcdefgh\nmany=" + many + "\n");

            Assert.Equal("value with spaces", INI.ReadIni(ini, "section", "key"));
            Assert.Equal("fallback", INI.ReadIni(ini, "section", "missing", "fallback"));
            Assert.Equal("fallback", INI.ReadIni(ini, "nosuch", "key", "fallback"));
            Assert.Equal("", INI.ReadIni(Path.Combine(work, "none.ini"), "section", "key"));
            // A buffer size of 4 leaves room for three characters, so abcdefgh comes back as abc.
            Assert.Equal("abc", INI.ReadIni(ini, "section", "long", "", new StringBuilder(4), 4));
            // The 60 joined names come to 649 characters: ten one-digit names of 9 characters,
            // fifty two-digit names of 10, and 59 separators. Both overloads must return the whole
            // value.
            Assert.Equal(many, INI.ReadIni(ini, "section", "many"));
            Assert.Equal(many, INI.ReadIni(ini, "section", "many", ""));
        }
    }
}
