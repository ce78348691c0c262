/*
 * Marks a class as a MEF export under the IStartPageGroup contract. It attaches a Priority, fixed
 * at construction, and a settable Precedence as export metadata. Importers can read these values
 * without creating the group.
 */
namespace Elnolin.StartPage.Contracts
{
    using System;
    using System.ComponentModel.Composition;
    using Elnolin.Sdk.Attributes;

    [MetadataAttribute]
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = false)]
    public sealed class ExportStartPageGroupAttribute : ExportAttribute, Elnolin.Sdk.Attributes.IExportPriorityMetadata
    {
        private readonly double priority;

        public ExportStartPageGroupAttribute(double priority)
            : base(typeof(IStartPageGroup))
        {
            this.priority = priority;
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
