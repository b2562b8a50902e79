// Stand-in for Xamarin.Essentials' FilePicker and the types it takes, which the served package only
// declares off-device. The open panel is the console: the picker's title is written, then one path
// a line is read from standard input up to an empty line. As on the macOS host, only existing files
// of the macOS types are picked, and null means nothing was picked.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;

namespace Xamarin.Essentials
{
    /// <summary>
    /// The platforms that a FilePickerFileType names its types for.
    /// </summary>
    public sealed class DevicePlatform
    {
        public static DevicePlatform Android { get; } = new DevicePlatform();
        public static DevicePlatform iOS { get; } = new DevicePlatform();
        public static DevicePlatform macOS { get; } = new DevicePlatform();
    }

    /// <summary>
    /// The file types to accept, per platform.
    /// </summary>
    public class FilePickerFileType
    {
        readonly IDictionary<DevicePlatform, IEnumerable<string>> _fileTypes;

        public FilePickerFileType(IDictionary<DevicePlatform, IEnumerable<string>> fileTypes)
        {
            _fileTypes = fileTypes;
        }

        /// <summary>
        /// The types of the platform the app runs on, macOS here: extensions without the dot.
        /// </summary>
        public IEnumerable<string> Value => _fileTypes[DevicePlatform.macOS];
    }

    public class PickOptions
    {
        public string PickerTitle { get; set; }
        public FilePickerFileType FileTypes { get; set; }
    }

    /// <summary>
    /// A picked file.
    /// </summary>
    public class FileResult
    {
        public FileResult(string fullPath)
        {
            FullPath = fullPath;
        }

        public string FullPath { get; }
        public string FileName => Path.GetFileName(FullPath);
    }

    public static class FilePicker
    {
        /// <summary>
        /// Shows the open panel and returns the picked files, or null when none is picked.
        /// </summary>
        public static Task<IEnumerable<FileResult>> PickMultipleAsync(PickOptions options = null)
        {
            Console.WriteLine(options?.PickerTitle);
            var types = options?.FileTypes?.Value;
            var picked = new List<FileResult>();
            string line;
            while (!string.IsNullOrEmpty(line = Console.ReadLine()))
            {
                if (File.Exists(line) && (types == null || types.Contains(Path.GetExtension(line).TrimStart('.'))))
                {
                    picked.Add(new FileResult(Path.GetFullPath(line)));
                }
            }
            return Task.FromResult(picked.Count > 0 ? picked : (IEnumerable<FileResult>)null);
        }
    }
}
