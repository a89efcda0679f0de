/*
 * Test helpers. Start opens a Session that gets a new temporary PlayerPrefs file, so tests never
 * share saved progress. Do runs commands in order and joins their printed lines. Has and Lacks
 * check those lines for a substring and print every line when the check fails.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Sessions of the example on fresh PlayerPrefs, commands in a row, and checks on what they print and show.
static class Common
{
    /// <summary>
    /// A new GUID name on each call; the file itself is not created here.
    /// </summary>
    public static string NewPrefs() => Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".json");

    /// <summary>
    /// --prefs is appended after the caller's own arguments.
    /// </summary>
    public static Session Start(params string[] args) => new Session(args.Concat(new[] { "--prefs", NewPrefs() }).ToArray());

    public static List<string> Do(Session s, params string[] commands) => commands.SelectMany(s.Run).ToList();

    /// <summary>
    /// Uses activeSelf, not activeInHierarchy, so an object under a hidden parent still counts as
    /// on.
    /// </summary>
    public static bool On(Session s, string name) => s.Find(name).activeSelf;

    public static void Has(IEnumerable<string> lines, string text) =>
        Assert.True(lines.Any(l => l.Contains(text)), "no line with \"" + text + "\" in:\n" + string.Join("\n", lines));

    public static void Lacks(IEnumerable<string> lines, string text) =>
        Assert.False(lines.Any(l => l.Contains(text)), "a line with \"" + text + "\" in:\n" + string.Join("\n", lines));
}
