namespace BrataLix.Framework.Components.FileManager.FileSystem.Settings;

/// <summary>
/// Bound from the "Files" configuration section; both paths are required by the file system
/// manager.
/// </summary>
public class FileSystemManagerOptions
{
    public const string FileSystemOptions = "Files";
    /// <summary>
    /// This is the path to the system where the files will be stored afterwards
    /// </summary>
    public string AbsolutePath { get; set; }
    /// <summary>
    /// This is the internal path to the system where temporary files will be stored.
    /// </summary>
    public string TempPath { get; set; }
}
