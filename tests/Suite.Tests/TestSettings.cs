// Several tests point the per-user folders (HOME, XDG_DATA_HOME, LOCALAPPDATA) at temporary ones: run them one at a time.
[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]
