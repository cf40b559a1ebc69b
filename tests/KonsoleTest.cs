/*
 * Runs the console programs under mono inside a detached tmux session and sends them key presses
 * as a user would. Start sets ROBOTX_DEVICES, sends stderr to stub.log, prints the exit code after
 * "Ende" and keeps the pane alive; Warte polls the pane until an expected text appears. Dispose
 * kills the session after each test, so the fixed session name robotx can be reused.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Threading;
using Xunit;

// Die Konsolenprogramme in einem Terminal (tmux), die Tasten wie von einem Benutzer
public class KonsoleTest : IDisposable
{
    private static readonly string Ordner = AppDomain.CurrentDomain.BaseDirectory;

    private static string Tmux(string args)
    {
        var p = Process.Start(new ProcessStartInfo("tmux", args) { UseShellExecute = false, RedirectStandardOutput = true });
        string s = p.StandardOutput.ReadToEnd();
        p.WaitForExit();
        return s;
    }

    private static void Start(string exe, string devices) =>
        Tmux($"new-session -d -s robotx -x 80 -y 20 -c \"{Ordner}\" \"ROBOTX_DEVICES='{devices}' mono {exe} 2>stub.log; echo Ende $?; sleep 60\"");

    private static string Warte(string text)
    {
        // 200 polls of 100 ms give roughly 20 seconds before the test fails with the missing text.
        for (int i = 0; i < 200; i++)
        {
            string s = Tmux("capture-pane -p -t robotx");
            if (s.Contains(text)) return s;
            Thread.Sleep(100);
        }
        throw new Exception(text + " fehlt");
    }

    public void Dispose() => Tmux("kill-session -t robotx");

    [Fact]
    public void AmpelBeendetDenZyklusNachEscape()
    {
        Start("StartAmpel.exe", "COM4:USB");
        Warte("Gestartet");
        Tmux("send-keys -t robotx Escape");
        Assert.Contains("--- Beendet ---\nEnde 0", Warte("\nEnde "));
        Assert.Equal(new[] { "COM4 M2 512 0", "COM4 M1 512 0", "COM4 M2 0 0", "COM4 M1 0 0", "COM4 M3 512 0", "COM4 M3 0 0" },
            File.ReadAllLines(Path.Combine(Ordner, "stub.log")));
    }

    [Fact]
    public void ConsoleWartetAufEscapeDannReturn()
    {
        Start("FishTXConsole.exe", "COM4:USB");
        Warte("Escape-Taste");
        // The wait gives the program time to show a RETURN prompt too early, so its absence shows
        // the program really waits for Escape first.
        Thread.Sleep(500);
        Assert.DoesNotContain("RETURN", Tmux("capture-pane -p -t robotx"));
        Tmux("send-keys -t robotx Escape");
        Warte("--- RETURN Taste");
        Tmux("send-keys -t robotx Enter");
        Warte("Ende 0");
    }

    [Fact]
    public void OhneControllerMeldungUndEnde()
    {
        // With an empty device list no controller is found, yet the program must name COM4, print
        // the end line and exit with 0.
        Start("StartAmpel.exe", "");
        Assert.Matches("COM4.*\n--- Beendet ---\nEnde 0", Warte("\nEnde "));
    }
}
