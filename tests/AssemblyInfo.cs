// WinForms and log4net state is shared by the whole test run.
[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]
