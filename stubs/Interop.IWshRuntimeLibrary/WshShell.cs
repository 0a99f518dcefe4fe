// Stand-in for the Windows Script Host COM library (IWshRuntimeLibrary, the interop normally made
// from wshom.ocx). This machine has no WSH: CreateShortcut returns a shortcut whose Save writes its
// target to the given path as a small text file.
using System.IO;

namespace IWshRuntimeLibrary
{
    public interface IWshShortcut
    {
        string TargetPath { get; set; }
        void Save();
    }

    public interface WshShell
    {
        object CreateShortcut(string PathLink);
    }

    public class WshShellClass : WshShell
    {
        public object CreateShortcut(string PathLink) { return new Shortcut(PathLink); }

        private class Shortcut : IWshShortcut
        {
            public Shortcut(string sPath) { FullName = sPath; }

            public string FullName { get; }
            public string TargetPath { get; set; }

            public void Save()
            {
                File.WriteAllText(FullName, "[Shortcut]\r\nTargetPath=" + TargetPath + "\r\n");
            }
        }
    }
}
