using System.Runtime.CompilerServices;

[assembly: InternalsVisibleTo("Scheduler.Tests")]
