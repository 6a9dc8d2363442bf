using System.Collections.Generic;
using System.IO;
using Xunit;

namespace TagIt
{
    public class MainFormTests : System.IDisposable
    {
        private string app_data = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
        private string dir;
        private MainForm form;

        public MainFormTests()
        {
            dir = Path.Combine(app_data, "t");
            start();
        }

        private void start()
        {
            form = Program.createMainForm(app_data);
            form.Show();
        }

        private void files(params string[] names)
        {
            foreach (string name in names)
            {
                Directory.CreateDirectory(Path.GetDirectoryName(Path.Combine(dir, name)));
                File.WriteAllText(Path.Combine(dir, name), name);
            }
            form.openFolder(dir);
        }

        private string listed()
        {
            List<string> names = new List<string>();
            foreach (FileListElement el in form.file_list.Items)
                names.Add(Path.GetFileName(el.Text));
            names.Sort();
            return string.Join(" ", names.ToArray());
        }

        public void Dispose()
        {
            Directory.Delete(app_data, true);
        }

        [Fact]
        public void openFolderListsEachFileOnceAndShortensLongNames()
        {
            files("x", "b/y", new string('n', 60));
            Assert.Equal("..." + new string('n', 55) + " x y", listed());
            Assert.Equal(2, form.file_list.Items[0].SubItems.Count);
        }

        [Fact]
        public void addTagShowsSortedTagsOnceAndFindListsTheTaggedFile()
        {
            files("x", "y");
            FileListElement el = (FileListElement)form.file_list.Items[1];
            el.Selected = true;
            form.addTag("b");
            form.addTag("a");
            form.addTag("a");
            form.addTag("");
            Assert.Equal("a b", el.SubItems[1].Text);
            start();
            form.find("a");
            Assert.Equal(Path.GetFileName(el.filename), listed());
            Assert.Equal("a b", form.file_list.Items[0].SubItems[1].Text);
        }

        [Fact]
        public void openFolderSkipsIgnoredFoldersUntilUnignored()
        {
            files("x", "b/y", "b/c/z", "d/e/w");
            form.ignoreFolder(Path.Combine(dir, "b"), false);
            form.ignoreFolder(Path.Combine(dir, "d"), true);
            form.ignoreFolder(Path.Combine(dir, "d"), false);
            start();
            form.openFolder(dir);
            Assert.Equal("x z", listed());
            form.unignore();
            form.ignore_list.SelectedIndex = 1;
            form.unignore();
            Assert.Single(form.ignore_list.Items);
            start();
            form.openFolder(dir);
            Assert.Equal("w x z", listed());
        }

        [Fact]
        public void registerRefusesWrongAndEmptyKeys()
        {
            AboutForm about = new AboutForm();
            about.register("me", "01-23-45-67-89-AB-CD-EF");
            about.register("me", "");
            Assert.False(GlobalConfig.is_registered);
            Assert.Equal("Invalid key", about.state.Text);
        }

        [Fact]
        public void blowfishDecryptsTheZeroKeyVector()
        {
            byte[] block = { 0x4E, 0xF9, 0x97, 0x45, 0x61, 0x98, 0xDD, 0x78 };
            new Blowfish(new byte[8]).Decrypt(block, block, 0, 0, 8);
            Assert.Equal(new byte[8], block);
        }
    }
}
