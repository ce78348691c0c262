/*
 * Creates a new directory at FolderName, or at the first free variant with a numeric suffix, and
 * reports the outcome through TaskState and ErrorMessage. On success FolderName is replaced by the
 * path actually created; Stop does nothing.
 */
using Ellemex.Recode.CommonContracts.Encoding;
using Ellemex.Recode.Resources;
using System;
using System.IO;

namespace Ellemex.Recode.Helper.JobProcessing
{
    class CreateFolderTask : RecodeTask
    {
        public string FolderName { get; private set; }

        public CreateFolderTask(string folderName)
        {
            FolderName = folderName;
        }

        public override void Start()
        {
            string currentPath;
            int i = 0;
            string folder = Path.GetFileName(FolderName);
            string basePath = Path.GetDirectoryName(FolderName);
            do
            {
                string dir = folder;
                if (i > 0)
                {
                    // Suffixes are appended with no space, e.g. Video, Video(1), Video(2).
                    dir = dir + "(" + i + ")";
                }

                currentPath = Path.Combine(basePath, dir);
                if (false == Directory.Exists(currentPath))
                {
                    try
                    {
                        Directory.CreateDirectory(currentPath);
                        FolderName = currentPath;
                        TaskState = TaskState.Done;
                    }
                    catch (Exception ex)
                    {
                        ErrorMessage = ex.Message;
                        TaskState = TaskState.Failed;
                    }
                    // Leaves the loop at the first name that does not exist, whether creation then
                    // succeeded or failed; an existing directory is never reused.
                    break;
                }
            } while (i++ < 10000);
            // The post-increment leaves i at 10001 only after candidates 0 through 10000 all
            // existed; a break on the last candidate leaves i at 10000, so that case is not
            // reported as too many.
            if (i > 10000)
            {
                ErrorMessage = StringLoader.LoadString("idsCreateDirectoryErrorTooMany");
                TaskState = TaskState.Failed;
            }
        }

        public override void Stop()
        {
        }
    }
}
