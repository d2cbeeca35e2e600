using Xunit;

// The data folder and the server addresses are process-wide settings, and Mono's WinForms runs
// one message loop at a time: the test classes run one after another.
[assembly: CollectionBehavior(DisableTestParallelization = true)]
