namespace Ellemex.Recode.CommonContracts
{
    /// <summary>
    /// A DVD or Blu-ray title recorded in several angles; its children are the angles.
    /// </summary>
    public interface IMultiAngleTitle : IItem
    {
    }
}
