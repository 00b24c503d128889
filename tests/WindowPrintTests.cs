/*
 * Prints receipts through PosPrinter.WindowPrint to the default printer, then reads back the PDF
 * the CUPS-PDF queue leaves under ~/PDF, using pdftotext. The test therefore needs that queue and
 * pdftotext installed.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Threading;
using Xunit;

/// <summary>WindowPrint on the default printer, a CUPS-PDF queue that writes each job under ~/PDF.</summary>
public class WindowPrintTests
{
    /// <summary>The text of the PDF that the print leaves, waiting for it a minute at most.</summary>
    static string Printed(Action print)
    {
        string folder = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), "PDF");
        // The start time is taken before printing, so PDFs already in the folder are ignored.
        DateTime start = DateTime.Now;
        print();
        // Polls every half second for up to a minute. A PDF that pdftotext cannot read yet, or
        // that has no text yet, is tried again on the next pass while the queue finishes writing
        // it.
        for (var clock = Stopwatch.StartNew(); clock.Elapsed.TotalSeconds < 60; Thread.Sleep(500))
        {
            foreach (var pdf in Directory.Exists(folder) ? Directory.GetFiles(folder, "*.pdf").Where(file => File.GetLastWriteTime(file) >= start) : new string[0])
            {
                var pdftotext = Process.Start(new ProcessStartInfo("pdftotext", "\"" + pdf + "\" -") { RedirectStandardOutput = true, UseShellExecute = false });
                string text = pdftotext.StandardOutput.ReadToEnd();
                pdftotext.WaitForExit();
                if (pdftotext.ExitCode == 0 && text.Trim() != "")
                    return text;
            }
        }
        throw new TimeoutException("no PDF in " + folder);
    }

    [Fact]
    public void AnEmptyBodyPrintsTheWidthBlockOfThePaperSize()
    {
        string narrow = Printed(() => PosPrinter.WindowPrint(new byte[0], "center", 58, "", "Corner Shop", "center", "2", "Thank you", "center", "1"));
        Assert.Matches("Corner Shop\\s+=+\\s+item 58\\s+123456789012345678901234567890\\s+=+\\s+Thank you", narrow);
        // With an empty body, 58 mm paper should print a 30-digit width line and 80 mm paper a
        // 36-digit one, so the 36-digit line must not appear on the narrow receipt.
        Assert.DoesNotContain("123456789012345678901234567890123456", narrow);

        string wide = Printed(() => PosPrinter.WindowPrint(new byte[0], "center", 80, "", "Corner Shop", "center", "2", "Thank you", "center", "1"));
        Assert.Matches("Corner Shop\\s+=+\\s+item 80\\s+123456789012345678901234567890123456\\s+=+\\s+Thank you", wide);
    }
}
