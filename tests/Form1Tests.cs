using System;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Xunit;

namespace windows_media_player播放列表编辑器.Tests
{
    /// <summary>
    /// The form's jobs, clicked as a user would, in a temporary working folder. The tests change the
    /// working directory, so they share one class and never run side by side.
    /// </summary>
    public class Form1Tests : IDisposable
    {
        private readonly string work = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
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
            return (Button)typeof(Form1).GetField(name, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(form);
        }

        /// <summary>Clicks a button of a shown Form1; Mono cannot shell-open the file that ends the job.</summary>
        private static Win32Exception Click(string name)
        {
            using (Form1 form = new Form1())
            {
                form.Show();
                return Assert.Throws<Win32Exception>(() => ButtonOf(form, name).PerformClick());
            }
        }

        [Fact]
        public void MainWindowOffersSettingsAndStart()
        {
            using (Form1 form = new Form1())
            {
                Assert.Equal("Windows Media Player 播放列表自动更新", form.Text);
                Assert.NotNull(form.Icon);
                form.Show();
                Assert.Equal(new[] { "设置", "开始" }, form.Controls.OfType<Button>().Where(b => b.Visible).OrderBy(b => b.TabIndex).Select(b => b.Text));
            }
        }

        [Fact]
        public void SettingsOpensConfigIni()
        {
            File.WriteAllText("config.ini", "");
            // 5: Mono found config.ini in the working folder but cannot shell-open it (2 would be a missing file).
            Assert.Equal(5, Click("button1").NativeErrorCode);
        }
    }
}
