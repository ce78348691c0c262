namespace Elnolin.StartPage.Contracts
{
    using System;
    using System.ComponentModel.Composition;

    /// <summary>
    /// Exports the class as an IStartPageTask of the group with the given contract name; as a
    /// metadata attribute, it also publishes GroupContractName, Priority and Precedence in the
    /// export metadata.
    /// </summary>
    [MetadataAttribute]
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = false)]
    public sealed class ExportStartPageTaskAttribute : ExportAttribute, IStartPageTaskMetadata
    {
        public ExportStartPageTaskAttribute(string groupContractName, double priority)
            : base(typeof(IStartPageTask))
        {
            this.GroupContractName = groupContractName;
            this.Priority = priority;
        }

        public string GroupContractName { get; private set; }

        public double Priority { get; private set; }

        public double Precedence { get; set; }
    }
}
