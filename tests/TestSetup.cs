using Xunit;

// The programs keep process-wide state (HOME, the shared application, the service locator),
// so tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]
