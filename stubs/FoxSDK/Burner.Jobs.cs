// Stand-in for the FoxSDK burning SDK (a plain stand-in recorder), written from the program's
// callers (App/Burning/DiscBurner.cs, DVDBurner/FormEraseCDRW.cs, DVDBurner/FormMain*.cs).
// The jobs: burning a project or an ISO image, aborting a burn, erasing a medium.

using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace FoxSDK
{
    public partial class Burner
    {
        private readonly object jobLock = new object();
        private volatile bool burning;
        private volatile bool erasing;
        private volatile bool abortRequested;
        private Process imageTool;

        /// <summary>
        /// Burns the project onto the medium in the burn device. Returns at once: false (with
        /// GetLastError) when it cannot start, true when the worker thread has started; that
        /// thread raises ProcessEvent, BurnFileEvent, FinalizeEvent, BurnDoneEvent and
        /// JobDoneEvent. The image comes from genisoimage, as Prepare lays it out (the last Prepare's
        /// layout serves when the project has not changed since).
        /// </summary>
        public bool Burn()
        {
            if (!CheckIdle() || !CheckWritableMedium())
            {
                return false;
            }
            if (imageSize == 0 && !Prepare())
            {
                return false;
            }
            if (!CheckFits(imageSize))
            {
                return false;
            }
            BurnJob job = NewJob(Options);
            job.ListFile = WritePathList();
            job.ToolArguments = ImageArguments(job.ListFile, "-o -");
            job.Size = imageSize;
            job.Files = entries.Select(entry => new KeyValuePair<string, long>(entry.Source, new FileInfo(entry.Source).Length)).ToList();
            return StartBurn(job);
        }

        /// <summary>
        /// Burns an ISO image file as it is, like Burn.
        /// </summary>
        public bool BurnISO(string path, BurnIsoOptions options)
        {
            if (!CheckIdle() || !CheckWritableMedium())
            {
                return false;
            }
            if (!File.Exists(path))
            {
                return Fail(ErrorFileNotFound, "The image " + path + " does not exist.");
            }
            long size = new FileInfo(path).Length;
            if (!CheckFits(size))
            {
                return false;
            }
            BurnJob job = NewJob(options ?? new BurnIsoOptions());
            job.ImagePath = path;
            job.Size = size;
            job.Files = new List<KeyValuePair<string, long>> { new KeyValuePair<string, long>(path, size) };
            return StartBurn(job);
        }

        /// <summary>
        /// Stops the running burn; its BurnDoneEvent then carries an error text. False when no
        /// burn is running.
        /// </summary>
        public bool Abort()
        {
            lock (jobLock)
            {
                if (!burning)
                {
                    return Fail(ErrorNotRunning, "No burn is running.");
                }
                abortRequested = true;
                StopImageTool();
            }
            return Succeed();
        }

        /// <summary>
        /// Erases the rewritable medium in the burn device, the whole medium whether quick or not.
        /// Returns at once: false (with GetLastError) when the medium cannot be erased, true when
        /// the worker thread has started; that thread raises EraseDoneEvent.
        /// </summary>
        public bool Erase(bool quick, bool reinit)
        {
            Medium medium;
            if (!CheckIdle() || !CheckMedium(out medium))
            {
                return false;
            }
            string device = BurnDevice;
            if (!IsRewritable(medium.Type))
            {
                return Fail(ErrorMediumNotRewritable, "The medium in " + device + " is not rewritable, so it cannot be erased.");
            }
            erasing = true;
            StartWorker(() => RunErase(device, medium));
            return Succeed();
        }

        private bool CheckIdle()
        {
            if (burning || erasing)
            {
                return Fail(ErrorBusy, "The recorder is busy.");
            }
            return true;
        }

        /// <summary>
        /// A known burn device holding a medium.
        /// </summary>
        private bool CheckMedium(out Medium medium)
        {
            medium = null;
            if (!CheckDevice())
            {
                return false;
            }
            medium = MediumOf(BurnDevice);
            return HasMedium(medium) || Fail(ErrorNoMedium, "There is no medium in " + BurnDevice + ".");
        }

        /// <summary>
        /// A known burn device holding a medium that is blank, or rewritable (then overwritten).
        /// </summary>
        private bool CheckWritableMedium()
        {
            Medium medium;
            if (!CheckMedium(out medium))
            {
                return false;
            }
            if (medium.Status != MediumStatus.Empty && !IsRewritable(medium.Type))
            {
                return Fail(ErrorMediumNotWritable, "The medium in " + BurnDevice + " is not blank and cannot be rewritten.");
            }
            return true;
        }

        private bool CheckFits(long size)
        {
            long capacity = CapacityOf(MediumOf(BurnDevice).Type);
            if (size > capacity)
            {
                return Fail(ErrorImageTooLarge, "The image (" + size + " bytes) does not fit on the medium (" + capacity + " bytes).");
            }
            return true;
        }

        private BurnJob NewJob(BurnIsoOptions options)
        {
            BurnJob job = new BurnJob();
            job.Device = BurnDevice;
            job.TestBurn = options.TestBurn;
            job.FinalizeDisk = options.FinalizeDisk;
            return job;
        }

        private bool StartBurn(BurnJob job)
        {
            abortRequested = false;
            burning = true;
            StartWorker(() => RunBurn(job));
            return Succeed();
        }

        /// <summary>
        /// Kills genisoimage if it is still running; it may end on its own meanwhile.
        /// </summary>
        private void StopImageTool()
        {
            try
            {
                if (imageTool != null && !imageTool.HasExited)
                {
                    imageTool.Kill();
                }
            }
            catch (InvalidOperationException)
            {
            }
            catch (System.ComponentModel.Win32Exception)
            {
            }
        }

        private static void StartWorker(ThreadStart work)
        {
            Thread worker = new Thread(work);
            worker.IsBackground = true;
            worker.Name = "FoxSDK recorder";
            worker.Start();
        }

        /// <summary>
        /// Writes the image into "drive.iso.part" (nowhere for a test burn) and, when all went
        /// well, renames it to the drive's ISO file and marks the medium written.
        /// </summary>
        private void RunBurn(BurnJob job)
        {
            string target = ImagePath(job.Device);
            string partial = target + ".part";
            string error = string.Empty;
            try
            {
                Directory.CreateDirectory(Path.GetDirectoryName(target));
                Task<string> toolErrors = null;
                Stream source;
                if (job.ToolArguments != null)
                {
                    lock (jobLock)
                    {
                        imageTool = StartImageTool(job.ToolArguments);
                    }
                    toolErrors = imageTool.StandardError.ReadToEndAsync();
                    source = imageTool.StandardOutput.BaseStream;
                }
                else
                {
                    source = File.OpenRead(job.ImagePath);
                }
                long written;
                using (source)
                using (Stream output = job.TestBurn ? Stream.Null : File.Create(partial))
                {
                    written = Write(source, output, job);
                }
                if (imageTool != null)
                {
                    imageTool.WaitForExit();
                }
                if (abortRequested)
                {
                    error = "The burn was aborted.";
                }
                else if (imageTool != null && imageTool.ExitCode != 0)
                {
                    error = "genisoimage could not make the image: " + ToolMessage(toolErrors.Result);
                }
                else if (written != job.Size)
                {
                    error = "Wrote " + written + " bytes of an image of " + job.Size + " bytes.";
                }
                else if (!job.TestBurn)
                {
                    File.Delete(target);
                    File.Move(partial, target);
                    MediumOf(job.Device).Status = job.FinalizeDisk ? MediumStatus.Complete : MediumStatus.Appendable;
                }
            }
            catch (Exception ex)
            {
                // Anything that goes wrong on the worker thread ends the burn with its message.
                error = ex.Message;
            }
            finally
            {
                lock (jobLock)
                {
                    if (imageTool != null)
                    {
                        StopImageTool();
                        imageTool.Dispose();
                        imageTool = null;
                    }
                }
                if (File.Exists(partial))
                {
                    File.Delete(partial);
                }
                if (job.ListFile != null)
                {
                    File.Delete(job.ListFile);
                }
            }
            if (error.Length == 0 && job.FinalizeDisk && !job.TestBurn)
            {
                FinalizeEvent?.Invoke(this, EventArgs.Empty);
            }
            burning = false;
            BurnDoneEvent?.Invoke(this, new BurnDoneEventArgs { m_strError = error });
            JobDoneEvent?.Invoke(this, EventArgs.Empty);
        }

        /// <summary>
        /// Copies the image in 1 MiB blocks until the end or an abort. The files' data is taken
        /// to follow the file-system tables in project order: BurnFileEvent is raised for a file
        /// before the block where its data starts. ProcessEvent is raised when the whole percent
        /// changes. Returns the bytes written.
        /// </summary>
        private long Write(Stream source, Stream output, BurnJob job)
        {
            byte[] buffer = new byte[1 << 20];
            long written = 0;
            long fileStart = Math.Max(0, job.Size - job.Files.Sum(file => file.Value));
            int nextFile = 0;
            int percent = -1;
            int read;
            while (!abortRequested && (read = source.Read(buffer, 0, buffer.Length)) > 0)
            {
                while (nextFile < job.Files.Count && fileStart < written + read)
                {
                    BurnFileEvent?.Invoke(this, new BurnFileEventArgs { m_strFileName = job.Files[nextFile].Key });
                    fileStart += job.Files[nextFile].Value;
                    nextFile++;
                }
                output.Write(buffer, 0, read);
                written += read;
                int now = (int)(written * 100 / Math.Max(job.Size, 1));
                if (now != percent)
                {
                    percent = now;
                    ProcessEvent?.Invoke(this, new ProcessEventArgs { m_fPercent = Math.Min(now, 100), m_dBytesWritten = written, m_dImageSize = job.Size });
                }
            }
            return written;
        }

        /// <summary>
        /// Deletes the drive's ISO file and leaves the medium blank.
        /// </summary>
        private void RunErase(string device, Medium medium)
        {
            string error = string.Empty;
            try
            {
                string image = ImagePath(device);
                if (File.Exists(image))
                {
                    File.Delete(image);
                }
                medium.Status = MediumStatus.Empty;
            }
            catch (Exception ex)
            {
                // Anything that goes wrong on the worker thread ends the erase with its message.
                error = ex.Message;
            }
            erasing = false;
            EraseDoneEvent?.Invoke(this, new EraseDoneEventArgs { m_strError = error });
        }

        private class BurnJob
        {
            public string Device;
            public bool TestBurn;
            public bool FinalizeDisk;
            public string ToolArguments;
            public string ListFile;
            public string ImagePath;
            public long Size;
            public List<KeyValuePair<string, long>> Files;
        }
    }
}
