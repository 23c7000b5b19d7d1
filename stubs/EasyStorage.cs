// Stand-in for the EasyStorage library (XNA save devices), which no package registry serves.
// Only what the game uses: the IAsyncSaveDevice interface that Global.SaveDevice holds, and the one
// device the game creates, which writes and reads real files under the user's data folder.

using System;
using System.IO;

namespace EasyStorage
{
    /// <summary>
    /// Reads or writes one open save file.
    /// </summary>
    public delegate void FileAction(Stream stream);

    /// <summary>
    /// A device that saves and loads named files inside named containers.
    /// </summary>
    public interface IAsyncSaveDevice
    {
        void Save(string containerName, string fileName, FileAction saveAction);
        void Load(string containerName, string fileName, FileAction loadAction);
        bool FileExists(string containerName, string fileName);
    }

    /// <summary>
    /// Keeps each container as a folder under the user's data folder
    /// (XDG_DATA_HOME, else ~/.local/share on Linux).
    /// </summary>
    public class SharedSaveDevice : IAsyncSaveDevice
    {
        public string RootPath { get; private set; }

        public SharedSaveDevice()
            : this(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData, Environment.SpecialFolderOption.Create))
        {
        }

        public SharedSaveDevice(string rootPath)
        {
            RootPath = rootPath;
        }

        private string GetPath(string containerName, string fileName)
        {
            return Path.Combine(RootPath, containerName, fileName);
        }

        public void Save(string containerName, string fileName, FileAction saveAction)
        {
            string path = GetPath(containerName, fileName);
            Directory.CreateDirectory(Path.GetDirectoryName(path));

            // Written beside the old file first, so a failed save leaves the last good one in place.
            string tempPath = path + ".tmp";
            using (FileStream stream = File.Create(tempPath))
            {
                saveAction(stream);
            }
            File.Move(tempPath, path, true);
        }

        public void Load(string containerName, string fileName, FileAction loadAction)
        {
            using (FileStream stream = File.OpenRead(GetPath(containerName, fileName)))
            {
                loadAction(stream);
            }
        }

        public bool FileExists(string containerName, string fileName)
        {
            return File.Exists(GetPath(containerName, fileName));
        }
    }
}
