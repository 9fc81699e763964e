// Each test starts a phone process; running them one at a time keeps the machine's two cores free for it.
[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]
