using System.Collections.Generic;
using System.IO;
using Xunit;

namespace TagIt
{
    /// <summary>
    /// The jobs of the main window, on a temporary folder and database as Program joins them
    /// </summary>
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

        /// <summary>
        /// The names of the files in the File pane, sorted
        /// </summary>
        private string listed()
        {
            List<string> names = new List<string>();
            foreach (FileListElement el in form.file_list.Items)
                names.Add(Path.GetFileName(el.filename));
            names.Sort();
            return string.Join(" ", names.ToArray());
        }

        public void Dispose()
        {
            form.Dispose();
            Directory.Delete(app_data, true);
        }

        [Fact]
        public void openFolderListsEachFileOnceAndShortensLongNames()
        {
            string long_name = new string('n', 60);
            files("x", "b/y", long_name);
            Assert.Equal(long_name + " x y", listed());
            foreach (FileListElement el in form.file_list.Items)
                Assert.Equal(el.filename.EndsWith(long_name) ? "..." + new string('n', 55) : el.filename, el.Text);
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
            files("x", "b/y", "b/c/z");
            string b = Path.Combine(dir, "b");
            form.ignoreFolder(b, false);
            form.openFolder(dir);
            Assert.Equal("x z", listed());
            form.unignore();
            form.ignore_list.SelectedIndex = 0;
            form.unignore();
            form.ignoreFolder(b, true);
            form.ignoreFolder(b, true);
            start();
            Assert.Single(form.ignore_list.Items);
            form.openFolder(dir);
            Assert.Equal("x", listed());
            form.ignore_list.SelectedIndex = 0;
            form.unignore();
            form.openFolder(dir);
            Assert.Equal("x y z", listed());
        }
    }
}
