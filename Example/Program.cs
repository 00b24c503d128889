// Plays the engine's part: sets up the one scene that the scripts in src/ need, then runs one frame
// for each line of standard input (empty, a key held down, or a call; see README.md).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using CodeStage.AntiCheat.Examples;
using Newtonsoft.Json;
using UnityEngine;
using UnityEngine.UI;

static class Program
{
    /// <summary>
    /// Builds the scene once and starts both scripts, then runs one frame for each line read until
    /// standard input ends. Each frame clears held keys, applies the line, updates both scripts and
    /// prints the rotator's Y angle.
    /// </summary>
    static void Main()
    {
        // This is the same scene the database tests build: two images, the first with a sprite
        // made from a blank 4×4 texture and the second with none.
        var scene = new test { tex2d = new List<Texture2D>() };
        scene.images = new[] { new Image { sprite = test.TexturetoSprite(new Texture2D(4, 4)) }, new Image() };
        var rotator = new ActRotatorExample();
        // Start is sent before the loop, so both scripts set themselves up before their first
        // Update.
        scene.SendMessage("Start");
        rotator.SendMessage("Start");
        // A fixed frame time: a rotator with speed 30 would turn 30 / 60 = 0.5 degree each frame.
        Time.deltaTime = 1f / 60;
        string line;
        for (int frame = 1; (line = Console.ReadLine()) != null; frame++)
        {
            // A key is held for one frame only, the frame whose line named it.
            Input.keysDown.Clear();
            try
            {
                Run(scene, line.Trim());
            }
            catch (Exception e)
            {
                // Invoke wraps the called method's exception in a TargetInvocationException, so
                // the inner message is the script's own. The frame still advances after an error.
                Console.WriteLine("error: " + (e.InnerException ?? e).Message);
            }
            scene.SendMessage("Update");
            rotator.SendMessage("Update");
            Console.WriteLine("frame " + frame + ": rotator at Y " + rotator.transform.eulerAngles.y);
        }
    }

    /// <summary>
    /// Empty lines do nothing. A KeyCode name holds that key. "test.Name" presses a scene button.
    /// "Script.Method a|b" calls a static method of one of two scripts.
    /// </summary>
    static void Run(test scene, string line)
    {
        if (line == "")
            return;
        // Names match the enum exactly, as in "Alpha1".
        if (Enum.IsDefined(typeof(KeyCode), line))
        {
            Input.keysDown.Add((KeyCode)Enum.Parse(typeof(KeyCode), line));
            return;
        }
        // The line is split at the first space only, so "PosPrinter.TestPrint hello world" passes
        // the single argument "hello world".
        string[] call = line.Split(new[] { ' ' }, 2);
        string[] name = call[0].Split('.');
        // Buttons are public parameterless instance methods, invoked on the one scene object.
        if (name[0] == "test")
        {
            (typeof(test).GetMethod(name[1]) ?? throw new ArgumentException("no button " + line)).Invoke(scene, null);
            return;
        }
        Type type = name[0] == "PosPrinter" ? typeof(PosPrinter) : name[0] == "ImagePicker" ? typeof(ImagePicker) : throw new ArgumentException("no script " + name[0]);
        // Arguments are separated by '|', and a literal \n becomes a newline, so multi-line
        // receipt text fits on one input line.
        string[] args = call.Length > 1 ? call[1].Split('|').Select(arg => arg.Replace("\\n", "\n")).ToArray() : new string[0];
        // If no overload fits, the reported error is from the last conversion that failed.
        string error = "no call " + line;
        // Of several overloads, the first that takes these arguments, with strings tried last.
        foreach (var method in type.GetMethods().Where(m => m.Name == name[1] && !m.IsGenericMethod)
            .OrderBy(m => m.GetParameters().Count(p => p.ParameterType == typeof(string))))
        {
            var parameters = method.GetParameters();
            // An overload fits when every argument has a parameter and every parameter past the
            // arguments is optional; those take their default values.
            if (args.Length > parameters.Length || parameters.Skip(args.Length).Any(p => !p.IsOptional))
                continue;
            object[] values;
            try
            {
                // A byte[] parameter takes a file path, and the file's bytes are passed. Other
                // parameters are converted with the invariant culture, so "12.5" reads as a double
                // whatever the locale. A failed conversion moves on to the next overload.
                values = parameters.Select((p, i) => i >= args.Length ? p.DefaultValue
                    : p.ParameterType == typeof(byte[]) ? File.ReadAllBytes(args[i])
                    : Convert.ChangeType(args[i], p.ParameterType, CultureInfo.InvariantCulture)).ToArray();
            }
            catch (Exception e)
            {
                error = e.Message;
                continue;
            }
            object result = method.Invoke(null, values);
            // Results are printed as JSON, so a string comes out in quotes.
            if (method.ReturnType != typeof(void))
                Console.WriteLine(JsonConvert.SerializeObject(result));
            return;
        }
        throw new ArgumentException(error);
    }
}
