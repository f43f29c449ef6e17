// The game keeps its state in statics and one PlayerPrefs file: tests run one at a time.
[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]
