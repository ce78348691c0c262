/*
 * Holds file objects for a single forward pass: Add appends, and MoveNext moves a cursor that
 * starts before the first item.
 */
using System.Collections.Generic;

namespace DesktopClientLib.Services
{
    public class FileObjectList : IFileObjectList
    {
        private int index = -1;
        private System.Collections.Generic.IList<IFileObject> files = new List<IFileObject>();

        public FileObjectList()
        {

        }

        public void Add(FileObject obj)
        {
            files.Add(obj);
        }
        public IFileObject CurrentFileObject
        {
            // Reading this before the first MoveNext, or after MoveNext has returned false,
            // indexes out of range and throws.
            get { return files[index]; }
        }

        public bool MoveNext()
        {
            return ++index < files.Count;
        }
    }
}
