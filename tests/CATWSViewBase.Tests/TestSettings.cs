using Xunit;

// The extension's services are process-wide singletons (CatToolServices.Instance, CatwsViewTools.Instance()):
// the test classes run one after the other.
[assembly: CollectionBehavior(DisableTestParallelization = true)]
