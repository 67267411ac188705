// The programs keep their connection in static Settings and all tests drive forms: one at a time.
[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]
