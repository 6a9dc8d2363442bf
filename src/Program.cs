using System;
using System.IO;
using System.Windows.Forms;

namespace TagIt
{
    static class Program
    {
        [STAThread]
        static void Main()
        {
            Application.Run(createMainForm(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData)));
        }

        /// <summary>
        /// Reads the config, opens the database and makes the main window
        /// </summary>
        internal static MainForm createMainForm(string app_data)
        {
            GlobalConfig.initConfig(new System.Resources.ResourceManager("TagIt.Resources", typeof(Program).Assembly));
            string dir = Directory.CreateDirectory(Path.Combine(app_data, GlobalConfig.product_name)).FullName;
            return new MainForm(new DbEngine(Path.Combine(dir, "tags.db")));
        }
    }
}
