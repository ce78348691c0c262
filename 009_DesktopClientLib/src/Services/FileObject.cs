namespace DesktopClientLib.Services
{
    /// <summary>
    /// One entry handed to COM callers through FileObjectList; times are as the caller converted them.
    /// </summary>
    public class FileObject : IFileObject
    {
        public FileObject(string name, bool isDirectory, string path, long size, long createdTime, long modifiedTime)
        {
            Name = name;
            IsDirectory = isDirectory;
            Path = path;
            Size = size;
            CreatedTime = createdTime;
            ModifiedTime = modifiedTime;
        }

        public bool IsDirectory { get; private set; }
        public string Name { get; private set; }
        public string Path { get; private set; }
        public long Size { get; private set; }
        public long CreatedTime { get; private set; }
        public long ModifiedTime { get; private set; }
    }
}
