/*
 * Plain settable holder of a task's inputs. TransferTask's config constructor fills it from
 * ConfigFile, mapping Cookie to Cookies.
 */
namespace NetworkFileTransferLibrary
{
    public class TaskParameter
    {
        public string Tag { get; set; }

        public string Title { get; set; } 

        public string Description { get; set; }

        public string LocalPath { get; set; }

        public string ServerPath { get; set; }

        public string Cookies { get; set; }

        public string UserName { get; set; }

        public string Password { get; set; }
    }
}
