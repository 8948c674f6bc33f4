/*
 * Starts the Python stub server as a child process and points the game at it through
 * GAME_SERVER_URL. The test then checks that the first launch registers a player and that a later
 * launch reports the unlocked level instead. Server stdout lines are queued and read in order.
 */
using System;
using System.Collections.Concurrent;
using System.Diagnostics;
using System.IO;
using UnityEngine;
using Xunit;

public class ServerTests : Game
{
    [Fact]
    public void RegistersOnceThenReportsTheUnlockedLevelCount()
    {
        var root = AppContext.BaseDirectory;
        while (!Directory.Exists(Path.Combine(root, "stubs"))) root = Path.GetDirectoryName(root);
        var start = new ProcessStartInfo("python3", Path.Combine(root, "stubs", "game_server.py") + " 0") { RedirectStandardOutput = true };
        using var server = Process.Start(start);
        var heard = new BlockingCollection<string>();
        server.OutputDataReceived += (_, e) => heard.Add(e.Data ?? "");
        server.BeginOutputReadLine();
        // Waits up to ten seconds for each line and returns "nothing" on timeout, so an assertion
        // fails instead of the test hanging.
        string Next() => heard.TryTake(out var line, TimeSpan.FromSeconds(10)) ? line : "nothing";
        try
        {
            // The last word of the first server line is taken as the port.
            Environment.SetEnvironmentVariable("GAME_SERVER_URL", "http://127.0.0.1:" + Next().Split(' ')[^1]);
            Start();
            Do("");
            Assert.Equal("registered player 1", Next());
            Assert.Equal(1, PlayerPrefs.GetInt("id"));
            Save("Level2");
            Start();
            // The stored id makes the second launch report progress rather than register again.
            Assert.Equal("player 1 level 2", Next());
        }
        finally
        {
            // Cleared in finally so later tests don't contact a killed server.
            Environment.SetEnvironmentVariable("GAME_SERVER_URL", null);
            server.Kill();
        }
    }
}
