/*
 * Formats job and exception details as text and writes timestamped lines to a per-session log
 * file. EncodingJobsLog only builds strings, while RecodeSimpleLogger owns the file. StartLogging
 * must succeed before WriteLine, WriteException or Flush write anything; until then each does
 * nothing. Exception text walks the whole inner-exception chain through two mutually recursive
 * methods.
 */
using System;
using System.Collections;
using System.IO;
using System.Text;
using Ellemex.Recode.JobManager;
using Ellemex.Recode.Utilities;
using Ellemex.Recode.ViewModels;

namespace Ellemex.Recode.Helper.Logs
{
    public static class EncodingJobsLog
    {
        public static string GetJobStateInfo(JobVMBase item)
        {
            var sb = new StringBuilder();
            sb.AppendFormat("[PerfTest] Job:'{0}' {1} {2}", item.Job.Title, item.Job.MediaType, item.State.ToString());
            return sb.ToString();
        }

        public static string GetJobTargetAndSourceInfo(JobVMBase item)
        {
            var sb = new StringBuilder();
            sb.AppendFormat("[PerfTest] Job:'{0}' Tgt:{1} SrcV:{2}", item.Job.Title, item.Job.TargetPath, item.Job.MediaSourcePath);
            return sb.ToString();
        }

        /// <summary>
        /// Two appends build one line. The first holds job, device, profile and hardware
        /// acceleration; the second holds container, video and audio format IDs and ends with the
        /// [PerfTest] tag.
        /// </summary>
        public static string GetJobDeviceAndProfileInfo(MediaContentJobVM item)
        {
            var sb = new StringBuilder();
            sb.AppendFormat("Job:'{0}' D:{1} P:{2} HWA:{3}", item.Job.Title, item.Job.Device.Name, item.CurrentBaseProfileInfo.ProfileName, item.CurrentBaseProfileInfo.HardwareAcceleration);
            sb.AppendFormat(" C:{0} V:{1} A:{2} [PerfTest]", item.CurrentBaseProfileInfo.ContainerID.ID.ToString(), item.CurrentBaseProfileInfo.VideoFormatID.ID.ToString(), item.CurrentBaseProfileInfo.Audio.AudioFormatID.ID.ToString());
            return sb.ToString();
        }

        /// <summary>
        /// Placeholders are out of argument order: {5}, the profile name, is printed after State
        /// and before the paths. A null job gives an empty string.
        /// </summary>
        public static string GetJobInfo(RecodeJob job)
        {
            if (job != null)
            {
                return string.Format("Title: '{0}', MediaType: {1}, State: '{2}', Profile: '{5}', Source path: '{3}', TargetPath: '{4}'",
                                    job.Title,
                                    job.MediaType,
                                    job.JobState.ToString(),
                                    job.MediaSourcePath,
                                    job.TargetPath,
                                    job.BaseProfile.ProfileName);
            }

            return string.Empty;
        }

        public static string GetJobBriefInfo(RecodeJob job)
        {
            if (job != null)
            {
                return string.Format("Title: '{0}', MediaType: {1}", job.Title, job.MediaType);
            }
            return string.Empty;
        }

        /// <summary>
        /// Calls GetNestedExceptionInfo, which calls back here for the inner exception. Each level
        /// is therefore prefixed with 'An unhandled exception:', and the chain ends with 'An
        /// unhandled exception: Not available' once InnerException is null.
        /// </summary>
        public static string GetExceptionInfo(Exception ex)
        {
            return string.Format("An unhandled exception: {0}", GetNestedExceptionInfo(ex));
            
        }

        /// <summary>
        /// Returns a 'Data:' block with one 'key: value' line per entry, or an empty string when
        /// the exception is null or carries no data.
        /// </summary>
        private static string GetExceptionDataInfo(Exception ex)
        {
            if (ex != null)
            {
                if (ex.Data != null && ex.Data.Count > 0)
                {
                    string dataString = "\nData:\n";

                    foreach (DictionaryEntry item in ex.Data)
                    {
                        dataString += string.Format("{0}: {1}\n", item.Key, item.Value);
                    }

                    return dataString;
                }
            }

            return string.Empty;
        }

        /// <summary>
        /// Output order is: type name, message, source, module path, stack trace, data block, then
        /// the inner exception's text. The module path reads 'Not available' when no target method
        /// or module is known.
        /// </summary>
        private static string GetNestedExceptionInfo(Exception ex)
        {
            if (ex != null)
            {
                var moduleName = (ex.TargetSite != null && ex.TargetSite.Module != null) ? ex.TargetSite.Module.FullyQualifiedName : "Not available";
                return string.Format("{2}\nMessage: {0}\nSource: {1}\nModule: {4}\nStack:\n{3}{5}\n\nInner exception: {6}",
                                    ex.Message,
                                    ex.Source,
                                    ex.GetType().ToString(),
                                    ex.StackTrace,
                                    moduleName,
                                    GetExceptionDataInfo(ex), GetExceptionInfo(ex.InnerException));
            }

            return "Not available";
        }
    }

    /// <summary>
    /// Writes to RecodeLastSession.log in the user log folder; lockObj serializes concurrent
    /// WriteLine calls.
    /// </summary>
    public class RecodeSimpleLogger
    {
        StreamWriter _textStream;

        object lockObj = new object();

        /// <summary>
        /// Deletes the previous session's log so each session starts a new file, then logs the
        /// arguments, each preceded by a space, e.g. {"-a", "b"} gives ' -a b'. Any exception
        /// leaves the stream null and returns false, making later writes do nothing.
        /// </summary>
        public bool StartLogging(string[] args)
        {
            try
            {
                string logFileName = System.IO.Path.Combine(Ellemex.Recode.Utilities.Utils.GetUserLogFolderPath(), "RecodeLastSession.log");

                if (System.IO.File.Exists(logFileName))
                    System.IO.File.Delete(logFileName);

                _textStream = File.CreateText(logFileName);

                bool isSucceed = (_textStream != null && System.IO.File.Exists(logFileName));
                if (isSucceed)
                {
                    string arguments = string.Empty;
                    foreach (var arg in args)
                    {
                        arguments += (" " + arg);
                    }

                    WriteLine(string.Format("Current Recode session has started with command line arguments: '{0}'", arguments), true);
                }

                return isSucceed;
            }
            catch (Exception)
            {
                _textStream = null;
                return false;
            }
        }

        /// <summary>
        /// Each line is prefixed with the local time. Flushing per line pushes it to the file right
        /// away, so earlier lines are already on disk if the process ends.
        /// </summary>
        public void WriteLine(string message, bool flushImmediately = true)
        {
            if (_textStream != null)
            {
                lock (lockObj)
                {
                    _textStream.WriteLine(string.Format("{0} {1}", DateTime.Now, message));
                    if (flushImmediately)
                        _textStream.Flush();                    
                }
            }
        }

        /// <summary>
        /// Frames the exception text between two lines of exclamation marks so it stands out in the
        /// log.
        /// </summary>
        public void WriteException(Exception ex)
        {
            if (_textStream != null)
            {
                WriteLine("!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!\n" + EncodingJobsLog.GetExceptionInfo(ex) + "\n!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!\n", true);
            }
        }

        /// <summary>
        /// Pushes out lines written with flushImmediately false; does nothing before a successful
        /// StartLogging.
        /// </summary>
        public void Flush()
        {
            if (_textStream != null)
                _textStream.Flush();
        }
    }
}
