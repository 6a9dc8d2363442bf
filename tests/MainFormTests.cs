using System;
using System.Collections.Generic;
using System.IO;
using Xunit;

namespace TagIt
{
    /// <summary>
    /// The jobs of the main window, on a temporary folder and database as Program joins them
    /// </summary>
    public class MainFormTests : IDisposable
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
            if (form != null)
                form.Dispose();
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

        private FileListElement select(int index)
        {
            FileListElement el = (FileListElement)form.file_list.Items[index];
            el.Selected = true;
            return el;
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
            form.openFolder(dir);
            Assert.Equal(long_name + " x y", listed());
            foreach (FileListElement el in form.file_list.Items)
                Assert.Equal(el.filename == Path.Combine(dir, long_name) ? "..." + new string('n', 55) : el.filename, el.Text);
        }

        [Fact]
        public void addTagShowsSortedTagsOnceAndKeepsThem()
        {
            files("x");
            form.openFolder(dir);
            FileListElement el = select(0);
            form.addTag("b");
            form.addTag("a");
            form.addTag("a");
            form.addTag("");
            Assert.Equal("a b", el.SubItems[1].Text);
            start();
            form.openFolder(dir);
            Assert.Equal("a b", form.file_list.Items[0].SubItems[1].Text);
        }

        [Fact]
        public void findListsOnlyTheTaggedFiles()
        {
            files("x", "y");
            form.openFolder(dir);
            string tagged = select(1).filename;
            form.addTag("a");
            form.find("a");
            Assert.Equal(Path.GetFileName(tagged), listed());
        }
    }
}
