// Replacement for the maker's it.seneca.ui library: a folder dialog and an error message box.
using System.Windows;
using System.Windows.Forms;
using MessageBox = System.Windows.MessageBox;

namespace it.seneca.ui
{
    public static class HelperDialog
    {
        public static string SelectFolder(string folder)
        {
            using (var dialog = new FolderBrowserDialog { SelectedPath = folder })
            {
                return dialog.ShowDialog() == DialogResult.OK ? dialog.SelectedPath : null;
            }
        }

        public static void ErrorDialog(string message, string title)
        {
            MessageBox.Show(message, title ?? "Error", MessageBoxButton.OK, MessageBoxImage.Error);
        }
    }
}
