// Stand-in for Windows Script Host's IWshShortcut (COM, "Windows Script Host Object Model"), which
// Mono lacks. It carries the members that Install sets on a desktop shortcut; no WScript.Shell
// is there to hand one out, so the installer's own catch takes the shortcut as not made.
namespace IWshRuntimeLibrary
{
    /// <summary>
    /// 桌面快捷方式 (.lnk)
    /// </summary>
    public interface IWshShortcut
    {
        string TargetPath { get; set; }
        string WorkingDirectory { get; set; }
        int WindowStyle { get; set; }
        string Description { get; set; }
        string IconLocation { get; set; }
        void Save();
    }
}
