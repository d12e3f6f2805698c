// Stand-in for the FoxSDK burning SDK (a plain stand-in recorder), written from the program's
// callers (App/Burning/DiscBurner.cs, DVDBurner/FormEraseCDRW.cs, DVDBurner/FormMain*.cs).
// The project: the list of files that go on the disc, and its image laid out by genisoimage.

using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading.Tasks;

namespace FoxSDK
{
    public partial class Burner
    {
        private ProjectType? projectType;
        private readonly List<ProjectEntry> entries = new List<ProjectEntry>();
        private long imageSize;

        /// <summary>
        /// Index in the project of the first file added as a track (the count when there is none).
        /// </summary>
        public int FirstTrackIndex
        {
            get
            {
                int index = entries.FindIndex(entry => entry.IsTrack);
                return index < 0 ? entries.Count : index;
            }
        }

        /// <summary>
        /// Opens an empty project; fails while another one is open.
        /// </summary>
        public bool CreateProject(ProjectType type)
        {
            if (!Enum.IsDefined(typeof(ProjectType), type))
            {
                return Fail(ErrorBadProjectType, "There is no project type " + (int)type + ".");
            }
            if (projectType != null)
            {
                return Fail(ErrorProjectOpen, "A project is already open.");
            }
            projectType = type;
            entries.Clear();
            imageSize = 0;
            return Succeed();
        }

        public void DeleteProject()
        {
            projectType = null;
            entries.Clear();
            imageSize = 0;
        }

        /// <summary>
        /// Puts a file on the disc as discFolder/discName (the source's name when discName is
        /// empty; '\' and '/' both separate folders). A file already at that place is replaced.
        /// A track of a (S)VCD project is scanned at once (VideoScannerEvent, VideoScanDoneEvent).
        /// </summary>
        public bool AddFile(string sourcePath, string discFolder, string discName, bool isTrack, int flags)
        {
            if (!CheckProject())
            {
                return false;
            }
            if (!File.Exists(sourcePath))
            {
                return Fail(ErrorFileNotFound, "The file " + sourcePath + " does not exist.");
            }
            string name = string.IsNullOrEmpty(discName) ? Path.GetFileName(sourcePath) : discName;
            Add(sourcePath, DiscPath(discFolder, name), isTrack);
            if (isTrack && (projectType == ProjectType.VideoCd || projectType == ProjectType.SuperVideoCd))
            {
                // A video CD track is scanned as it is added; the stand-in takes it as it is.
                VideoScannerEvent?.Invoke(this, new VideoScannerEventArgs { m_fPercent = 100 });
                VideoScanDoneEvent?.Invoke(this, new VideoScanDoneEventArgs());
            }
            return Succeed();
        }

        /// <summary>
        /// Puts the files of a folder under discFolder. pattern filters the file names ("*" when
        /// empty); attributes says which files and whether sub-folders are taken (with recursive);
        /// savePath says where under discFolder they go.
        /// </summary>
        public bool AddDir(string sourceFolder, string discFolder, string pattern, FileAttributes attributes, bool recursive, SavePathOption savePath)
        {
            if (!CheckProject())
            {
                return false;
            }
            if (!Directory.Exists(sourceFolder))
            {
                return Fail(ErrorFileNotFound, "The folder " + sourceFolder + " does not exist.");
            }
            string root = Path.GetFullPath(sourceFolder).TrimEnd(Path.DirectorySeparatorChar);
            string baseFolder = savePath == SavePathOption.WithFolderName ? DiscPath(discFolder, Path.GetFileName(root)) : DiscPath(discFolder, string.Empty);
            bool enter = recursive && attributes.HasFlag(FileAttributes.Directory);
            string filter = string.IsNullOrEmpty(pattern) || pattern == "*.*" ? "*" : pattern;
            string[] files = Directory.GetFiles(root, filter, enter ? SearchOption.AllDirectories : SearchOption.TopDirectoryOnly);
            foreach (string file in files.OrderBy(file => file, StringComparer.Ordinal))
            {
                System.IO.FileAttributes actual = File.GetAttributes(file);
                if ((actual.HasFlag(System.IO.FileAttributes.Hidden) && !attributes.HasFlag(FileAttributes.Hidden)) ||
                    (actual.HasFlag(System.IO.FileAttributes.System) && !attributes.HasFlag(FileAttributes.System)))
                {
                    continue;
                }
                string relative = savePath == SavePathOption.NoPath ? Path.GetFileName(file) : file.Substring(root.Length + 1);
                Add(file, DiscPath(baseFolder, relative), false);
            }
            return Succeed();
        }

        /// <summary>
        /// Removes the track at an index of the project (see FirstTrackIndex).
        /// </summary>
        public bool EraseMpegByIndex(int index)
        {
            if (!CheckProject())
            {
                return false;
            }
            if (index < 0 || index >= entries.Count || !entries[index].IsTrack)
            {
                return Fail(ErrorBadIndex, "There is no track at index " + index + ".");
            }
            entries.RemoveAt(index);
            imageSize = 0;
            return Succeed();
        }

        public bool ClearAll()
        {
            if (!CheckProject())
            {
                return false;
            }
            entries.Clear();
            imageSize = 0;
            return Succeed();
        }

        /// <summary>
        /// Checks the project (open, not empty, every file still there) and has genisoimage lay
        /// it out, which gives the image size.
        /// </summary>
        public bool Prepare()
        {
            imageSize = 0;
            if (!CheckProject())
            {
                return false;
            }
            if (entries.Count == 0)
            {
                return Fail(ErrorEmptyProject, "The project holds no files.");
            }
            ProjectEntry missing = entries.FirstOrDefault(entry => !File.Exists(entry.Source));
            if (missing != null)
            {
                return Fail(ErrorFileNotFound, "The file " + missing.Source + " does not exist.");
            }
            string listFile = WritePathList();
            try
            {
                using (Process tool = StartImageTool(ImageArguments(listFile, "-print-size")))
                {
                    Task<string> errors = tool.StandardError.ReadToEndAsync();
                    string output = tool.StandardOutput.ReadToEnd();
                    tool.WaitForExit();
                    long sectors;
                    if (tool.ExitCode != 0 || !long.TryParse(LastLine(output), out sectors))
                    {
                        return Fail(ErrorImageTool, "genisoimage could not lay out the project: " + ToolMessage(errors.Result));
                    }
                    imageSize = sectors * 2048;
                }
            }
            catch (Win32Exception ex)
            {
                return Fail(ErrorImageTool, "genisoimage could not be started: " + ex.Message);
            }
            finally
            {
                File.Delete(listFile);
            }
            return Succeed();
        }

        /// <summary>
        /// The image size in bytes found by the last Prepare (0 when it failed or the project
        /// changed since).
        /// </summary>
        public long GetImageSize()
        {
            return imageSize;
        }

        private bool CheckProject()
        {
            return projectType != null || Fail(ErrorNoProject, "No project is open.");
        }

        private void Add(string source, string destination, bool isTrack)
        {
            ProjectEntry entry = new ProjectEntry { Source = Path.GetFullPath(source), Destination = destination, IsTrack = isTrack };
            int index = entries.FindIndex(other => string.Equals(other.Destination, destination, StringComparison.OrdinalIgnoreCase));
            if (index >= 0)
            {
                entries[index] = entry;
            }
            else
            {
                entries.Add(entry);
            }
            imageSize = 0;
            AddFileEvent?.Invoke(this, new AddFileEventArgs());
        }

        /// <summary>
        /// folder/name as a path on the disc, with '/' between the parts and none at either end.
        /// </summary>
        private static string DiscPath(string folder, string name)
        {
            string path = (folder ?? string.Empty) + "/" + (name ?? string.Empty);
            return string.Join("/", path.Replace('\\', '/').Split(new[] { '/' }, StringSplitOptions.RemoveEmptyEntries));
        }

        /// <summary>
        /// Writes the project as a genisoimage path list ("/destination=source" a line, with '\'
        /// and '=' escaped) to a temporary file.
        /// </summary>
        private string WritePathList()
        {
            string listFile = Path.GetTempFileName();
            IEnumerable<string> lines = entries.Select(entry => "/" + EscapeGraft(entry.Destination) + "=" + EscapeGraft(entry.Source));
            File.WriteAllLines(listFile, lines, new UTF8Encoding(false));
            return listFile;
        }

        private static string EscapeGraft(string path)
        {
            return path.Replace("\\", "\\\\").Replace("=", "\\=");
        }

        /// <summary>
        /// genisoimage arguments for the project: ISO 9660 level 3 (files over 4 GB), Joliet and
        /// Rock Ridge as Options say, UDF too for DVD and BD projects.
        /// </summary>
        private string ImageArguments(string listFile, string output)
        {
            StringBuilder arguments = new StringBuilder("-quiet -input-charset utf-8 -iso-level 3");
            if (Options.Joliet)
            {
                arguments.Append(" -J -joliet-long");
            }
            if (Options.RockRidge)
            {
                arguments.Append(" -R");
            }
            if (projectType == ProjectType.DvdVideo || projectType == ProjectType.BluRayVideo)
            {
                arguments.Append(" -udf");
            }
            arguments.Append(" -graft-points -path-list \"").Append(listFile).Append("\" ").Append(output);
            return arguments.ToString();
        }

        private static Process StartImageTool(string arguments)
        {
            ProcessStartInfo info = new ProcessStartInfo("genisoimage", arguments);
            info.UseShellExecute = false;
            info.CreateNoWindow = true;
            info.RedirectStandardOutput = true;
            info.RedirectStandardError = true;
            return Process.Start(info);
        }

        private static string LastLine(string text)
        {
            return text.Split('\n').Select(line => line.Trim()).LastOrDefault(line => line.Length > 0) ?? string.Empty;
        }

        /// <summary>
        /// The last of genisoimage's own messages on its error output.
        /// </summary>
        private static string ToolMessage(string errors)
        {
            string[] lines = errors.Split('\n').Select(line => line.Trim()).Where(line => line.Length > 0).ToArray();
            return lines.LastOrDefault(line => line.StartsWith("genisoimage:", StringComparison.Ordinal)) ?? lines.LastOrDefault() ?? "no message";
        }

        private class ProjectEntry
        {
            public string Source;
            public string Destination;
            public bool IsTrack;
        }
    }
}
