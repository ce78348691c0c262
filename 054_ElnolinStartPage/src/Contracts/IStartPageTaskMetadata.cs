namespace Elnolin.StartPage.Contracts
{
    /// <summary>
    /// The export metadata of a start page task, as ExportStartPageTaskAttribute publishes it.
    /// </summary>
    public interface IStartPageTaskMetadata
    {
        string GroupContractName { get; }

        double Priority { get; }

        double Precedence { get; }
    }
}
