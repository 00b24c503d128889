using System;
using System.IO;
using Xunit;

// The scripts share statics and standard output.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

static class Output
{
    /// <summary>What the action writes to standard output.</summary>
    public static string Of(Action action)
    {
        TextWriter previous = Console.Out;
        var writer = new StringWriter();
        Console.SetOut(writer);
        try
        {
            action();
        }
        finally
        {
            Console.SetOut(previous);
        }
        return writer.ToString();
    }
}
