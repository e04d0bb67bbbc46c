/*
 * Main window that collects cloud credentials, device identifiers, an APN and a target folder,
 * then builds the card on a BackgroundWorker. Run calls MkCard's steps in order and reports each
 * step as progress 1 to 5 with a status text, which Progress copies into the view model. A failure
 * is not rethrown. Run stores the exception in the result, and Complete shows it and resets the
 * status. The view model is shared between the UI bindings and the worker thread, which reads its
 * fields during Run.
 */
using System;
using System.ComponentModel;
using System.IO;
using System.Runtime.CompilerServices;
using System.Windows;
using it.seneca.ui;
using it.seneca.cloud;
using MahApps.Metro.Controls;
using it.seneca.cloud.Responses;
using it.seneca.helpers;
using System.Reflection;

namespace My3SCD
{
    /// <summary>
    /// Logica di interazione per MainWindow.xaml
    /// </summary>
    public partial class MainWindow : MetroWindow
    {
        private const string DOCUMENTS = @"Vendor\SD Card Content Generator";
        private string source;
        private ViewModel view;
        private BackgroundWorker worker;

        public MainWindow()
        {
            InitializeComponent();

            var home = HelperWorkspace.Folder(WorkspaceDirectory.Documents);
            var path = Path.Combine(home, "New MyAlarm Card");

            // Folder holding the template files that MkCard copies and fills in, under the user's
            // Documents folder.
            source = Path.Combine(home, DOCUMENTS);

            view = new ViewModel();
            DataContext = view;

            // The default target folder need not exist yet, because Prepare creates it.
            view.Path = path;
            view.Ready = "Ready";

            worker = new BackgroundWorker();
            worker.WorkerReportsProgress = true;
            worker.DoWork += Run;
            worker.ProgressChanged += Progress;
            worker.RunWorkerCompleted += Complete;

            version.Content = $"Version {HelperWorkspace.Version(Assembly.GetExecutingAssembly())}";
        }

        private void Create_Click(object sender, RoutedEventArgs e)
        {
            // Ignores clicks while a build is running, since RunWorkerAsync throws on a busy
            // worker.
            if (worker.IsBusy) return;
            // The password box value is copied into the view model on the UI thread before the
            // worker starts, because Run reads it from view.Password.
            view.Password = password.Password;
            worker.RunWorkerAsync();
        }

        private void Close_Click(object sender, RoutedEventArgs e)
        {
            Close();
        }

        private void Select_Click(object sender, RoutedEventArgs e)
        {
            var path = HelperDialog.SelectFolder(HelperWorkspace.Folder(WorkspaceDirectory.Documents));
            if (path == null) return;
            // Only files directly in the folder are counted, so a folder that holds only
            // subfolders is accepted.
            if (Directory.GetFiles(path).Length!=0)
            {
                HelperDialog.ErrorDialog("The folder must be empty!", null);
                return;
            }

            view.Path = path;
        }

        private void Run(object sender, DoWorkEventArgs e)
        {
            try
            {
                var mk = new MkCard(source);
                worker.ReportProgress(1, "Prepare...");
                // Prepare runs first so that the folder exists before GetFiles checks it, which
                // also covers the default path that Select_Click never checked.
                mk.Prepare(view.Path);
                if (Directory.GetFiles(view.Path).Length != 0) throw new Exception("The folder must be empty!");
                worker.ReportProgress(2, "Login...");
                mk.Credentials(view.Username, view.Password, view.IMEI, view.Code);
                worker.ReportProgress(3, "Content...");
                mk.Content();
                worker.ReportProgress(4, "Configuration...");
                mk.Configuration(view.Apn);
                worker.ReportProgress(5, "Done.");
            }
            catch (Exception ex)
            {
                // The exception is kept as the result so that Complete can show its message on the
                // UI thread.
                e.Result = ex;
            }
        }

        private void Progress(object sender, ProgressChangedEventArgs e)
        {
            view.Progress = e.ProgressPercentage;
            view.Ready = e.UserState as string;
        }

        private void Complete(object sender, RunWorkerCompletedEventArgs e)
        {
            // A null result means success, and the status stays at "Done." with progress 5.
            if (e.Result == null) return;
            HelperDialog.ErrorDialog((e.Result as Exception).Message, null);
            // Progress is set to the last step after a failure, and the status goes back to
            // "Ready" so that another attempt can be made.
            view.Progress = 5;
            view.Ready = "Ready";
        }

        private class ViewModel : INotifyPropertyChanged
        {
            private string username;
            private string password;
            private string imei;
            private string code;
            private string path;
            private int progress;
            private string ready;
            private string apn;

            public string Username { get => username; set { username = value; OnPropertyChanged(nameof(Username)); } }
            public string Password { get => password; set { password = value; OnPropertyChanged(nameof(Password)); } }
            public string IMEI { get => imei; set { imei = value; OnPropertyChanged(nameof(IMEI)); } }
            public string Code { get => code; set { code = value; OnPropertyChanged(nameof(Code)); } }
            public string Path { get => path; set { path = value; OnPropertyChanged(nameof(Path)); } }
            public int Progress { get => progress; set { progress = value; OnPropertyChanged(nameof(Progress)); } }
            public string Ready { get => ready; set { ready = value; OnPropertyChanged(nameof(Ready)); } }
            public string Apn { get => apn; set { apn = value; OnPropertyChanged(nameof(Apn)); } }

            public event PropertyChangedEventHandler PropertyChanged;

            protected void OnPropertyChanged([CallerMemberName] string name = null) => PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(name));
        }
    }
}
