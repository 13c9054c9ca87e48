// Windows Forms under Mono serves one UI thread at a time well: the test classes, many of which open forms, run one after another.
[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]
