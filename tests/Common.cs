using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Sessions of the example on fresh PlayerPrefs, and a check on the lines they print.
static class Common
{
    public static Session Start(params string[] args) =>
        new Session(args.Concat(new[] { "--prefs", Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".json") }).ToArray());

    public static void Has(IEnumerable<string> lines, string text) =>
        Assert.True(lines.Any(l => l.Contains(text)), "no line with \"" + text + "\" in:\n" + string.Join("\n", lines));

    public static void Lacks(IEnumerable<string> lines, string text) =>
        Assert.False(lines.Any(l => l.Contains(text)), "a line with \"" + text + "\" in:\n" + string.Join("\n", lines));
}
