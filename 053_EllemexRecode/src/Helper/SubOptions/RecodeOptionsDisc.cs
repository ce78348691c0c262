namespace Ellemex.Recode.Helper.SubOptions
{
    /// <summary>
    /// Options of the DVDs written: the default volume label, and whether the user operation
    /// prohibitions and the layer break are removed.
    /// </summary>
    public class RecodeOptionsDisc
    {
        public RecodeOptionsDisc()
        {
            DefaultDiscLabel = "DVD";
        }

        public string DefaultDiscLabel { get; set; }
        public bool RemovePUOPs { get; set; }
        public bool RemoveLayerBreak { get; set; }
    }
}
