// Replacement for the maker's it.seneca.helpers library: the user's folders and an assembly's version.
using System;
using System.Reflection;

namespace it.seneca.helpers
{
    public enum WorkspaceDirectory
    {
        Documents = Environment.SpecialFolder.MyDocuments
    }

    public static class HelperWorkspace
    {
        public static string Folder(WorkspaceDirectory directory) => Environment.GetFolderPath((Environment.SpecialFolder)directory);

        public static string Version(Assembly assembly) => assembly.GetName().Version.ToString();
    }
}
