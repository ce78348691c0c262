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
        private readonly string groupContractName;
        private readonly double priority;

        public ExportStartPageTaskAttribute(string groupContractName, double priority)
            : base(typeof(IStartPageTask))
        {
            this.groupContractName = groupContractName;
            this.priority = priority;
        }

        public string GroupContractName
        {
            get
            {
                return this.groupContractName;
            }
        }

        public double Priority
        {
            get
            {
                return this.priority;
            }
        }

        public double Precedence
        {
            get;
            set;
        }
    }
}
