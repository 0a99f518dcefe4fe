using Xunit;

// WinForms, appSettings and the library's static caches are process-wide: test classes run one at a time
[assembly: CollectionBehavior(DisableTestParallelization = true)]
