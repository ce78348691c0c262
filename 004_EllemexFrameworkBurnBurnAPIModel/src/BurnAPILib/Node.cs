// Stands in for the native burn engine (BurnAPILib): a file or folder of a data compilation, kept in
// memory. A file node remembers its source file and size; the content is read when it is burned.
namespace BurnAPILib
{
    using System;
    using System.Collections.Generic;
    using System.IO;

    public class Node : INode
    {
        // The fill mode, numbered as in the view model's DirectoryFillMode, that renames a colliding name.
        private const int FillAutoRename = 1;

        private readonly List<Node> children = new List<Node>();
        private readonly long length;
        private Node parent;

        /// <summary>
        /// A folder node; the root of a compilation has no name.
        /// </summary>
        internal Node(string name)
        {
            Name = name;
            IsFolder = true;
        }

        private Node(string name, string sourcePath, long length)
        {
            Name = name;
            SourcePath = sourcePath;
            this.length = length;
        }

        public string Name { get; set; }

        /// <summary>
        /// A file's size in bytes; 0 for a folder.
        /// </summary>
        public ulong Size
        {
            get { return (ulong)length; }
        }

        public bool IsFolder { get; private set; }

        public string SourcePath { get; private set; }

        public INode FirstChild
        {
            get { return children.Count > 0 ? children[0] : null; }
        }

        public INode Next
        {
            get
            {
                if (parent == null)
                    return null;
                int index = parent.children.IndexOf(this) + 1;
                return index < parent.children.Count ? parent.children[index] : null;
            }
        }

        public INode AddFolder(string Name, int FillMode)
        {
            return Add(new Node(Name), FillMode);
        }

        public INode AddFile(string SourcePath, int FillMode)
        {
            FileInfo file = new FileInfo(SourcePath);
            return Add(new Node(file.Name, file.FullName, file.Length), FillMode);
        }

        public void Remove()
        {
            if (parent != null)
                parent.children.Remove(this);
            parent = null;
        }

        /// <summary>
        /// The files under this node, in the order they are written.
        /// </summary>
        internal IEnumerable<Node> Files()
        {
            foreach (Node child in children)
            {
                if (!child.IsFolder)
                    yield return child;
                foreach (Node file in child.Files())
                    yield return file;
            }
        }

        /// <summary>
        /// A name already in this folder gets a free name "name_(n).ext" when the fill mode renames;
        /// otherwise it aborts.
        /// </summary>
        private Node Add(Node node, int fillMode)
        {
            if (Find(node.Name) != null)
            {
                if (fillMode != FillAutoRename)
                    throw new InvalidOperationException("\"" + node.Name + "\" is already in the folder.");
                string baseName = node.IsFolder ? node.Name : Path.GetFileNameWithoutExtension(node.Name);
                string extension = node.IsFolder ? "" : Path.GetExtension(node.Name);
                for (int number = 0; Find(node.Name) != null; number++)
                    node.Name = baseName + "_(" + number + ")" + extension;
            }
            node.parent = this;
            children.Add(node);
            return node;
        }

        private Node Find(string name)
        {
            return children.Find(child => string.Equals(child.Name, name, StringComparison.OrdinalIgnoreCase));
        }
    }
}
