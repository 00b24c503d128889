// Stand-ins for the Android plug-ins that src/ reaches through AndroidJavaClass, under the full names
// that it asks for: com.unity3d.player.UnityPlayer (the running activity), com.printer.Posbt
// (Bluetooth receipt printer), com.printer.Posusb (USB receipt printer), com.printer.poslocal (the
// terminal's own printer and customer display), com.printer.epos.Csprinter (notices) and
// com.ixnovex.ImagePicker (the phone's gallery). The devices are not here: each stand-in shows on
// standard output what its device would do.
using System;
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json;
using UnityEngine;

namespace com.unity3d.player
{
    public class UnityPlayer
    {
        /// <summary>
        /// In Unity, currentActivity is read from the Java class and is the running activity. This
        /// stub holds one fixed object, whose text, as shown in notices, is just the activity class
        /// name.
        /// </summary>
        public static AndroidJavaObject currentActivity = new AndroidJavaObject("com.unity3d.player.UnityPlayerActivity");
    }
}

namespace com.printer
{
    /// <summary>What the devices show: notices on the activity's screen, and the printers' paper.</summary>
    static class Paper
    {
        public static void Notice(AndroidJavaObject activity, string text) { Console.WriteLine("[notice on " + activity + "] " + text); }

        public static void Print(string printer, string text) { Console.WriteLine("[" + printer + "] " + text); }

        public static void Receipt(string printer, byte[] logo, string logopos, int papersize, string content, string header, string headalign, string headsize, string foot, string footalign, string footsize)
        {
            Console.Write("[" + printer + "] receipt on " + papersize + " mm paper, logo of " + logo.Length + " bytes at " + logopos + "\n[header " + headalign + " " + headsize + "]\n" + header
                + "[body]\n" + content + "[footer " + footalign + " " + footsize + "]\n" + foot + "[cut]\n");
        }
    }

    public class Posbt
    {
        const string Name = "Bluetooth printer";
        public static bool showconnectedinfo = true;
        public static string mConnectedDeviceName;
        public static string mConnectedDeviceAddress;
        static AndroidJavaObject activity;
        static Dictionary<string, string> devices = new Dictionary<string, string>();

        public static void Init(AndroidJavaObject context) { activity = context; Paper.Print(Name, "ready"); }

        public static void StartBluetoothService() { Paper.Print(Name, "Bluetooth service started"); }

        public static void StopBluetoothService() { Paper.Print(Name, "Bluetooth service stopped"); }

        /// <summary>The phone's pairing list, here POSBT_DEVICES: address=name pairs separated by ';'.</summary>
        static Dictionary<string, string> Bonded()
        {
            return (Environment.GetEnvironmentVariable("POSBT_DEVICES") ?? "").Split(new[] { ';' }, StringSplitOptions.RemoveEmptyEntries)
                .Select(pair => pair.Split(new[] { '=' }, 2)).ToDictionary(pair => pair[0], pair => pair[1]);
        }

        public static void GetBluetoothDevice() { devices = Bonded(); }

        public static string GetJsonDeviceList()
        {
            return JsonConvert.SerializeObject(devices.Select(device => new { address = device.Key, name = device.Value }));
        }

        public static void ConnectBluetooth(string address)
        {
            string name;
            if (!Bonded().TryGetValue(address, out name))
            {
                Paper.Print(Name, "no bonded device at " + address + ", nothing connected");
                return;
            }
            mConnectedDeviceName = name;
            mConnectedDeviceAddress = address;
            Paper.Print(Name, "connected to " + name + " at " + address);
            if (showconnectedinfo)
                Paper.Notice(activity, "Connected to " + name);
        }

        public static void TestPrint(string text) { Paper.Print(Name, text); }

        public static void TestPrintLogo(byte[] logo) { Paper.Print(Name, "logo of " + logo.Length + " bytes"); }

        public static void TestPrintReceipt(byte[] receipt) { Paper.Print(Name, "receipt picture of " + receipt.Length + " bytes"); }

        public static void TestPrintReceipt(byte[] logo, string logopos, int papersize, string content, string header, string headalign, string headsize, string foot, string footalign, string footsize)
        {
            Paper.Receipt(Name, logo, logopos, papersize, content, header, headalign, headsize, foot, footalign, footsize);
        }

        public static void OpenCashDrawer() { Paper.Print(Name, "cash drawer opened"); }
    }

    public class Posusb
    {
        const string Name = "USB printer";
        static AndroidJavaObject activity;

        public static void Init(AndroidJavaObject context) { activity = context; Paper.Print(Name, "ready"); }

        /// <summary>Its notice follows the Bluetooth plug-in's flag.</summary>
        public static void ConnectUsb()
        {
            Paper.Print(Name, "connected");
            if (Posbt.showconnectedinfo)
                Paper.Notice(activity, "USB printer connected");
        }

        public static void DisconnectUsb() { Paper.Print(Name, "disconnected"); }

        public static void TestPrint(string text) { Paper.Print(Name, text); }

        public static void TestPrintReceipt(byte[] receipt) { Paper.Print(Name, "receipt picture of " + receipt.Length + " bytes"); }

        public static void TestPrintReceipt(byte[] logo, string logopos, int papersize, string content, string header, string headalign, string headsize, string foot, string footalign, string footsize)
        {
            Paper.Receipt(Name, logo, logopos, papersize, content, header, headalign, headsize, foot, footalign, footsize);
        }

        public static void OpenCashDrawer() { Paper.Print(Name, "cash drawer opened"); }
    }

    public class poslocal
    {
        const string Name = "terminal printer";
        public static bool hasinit;
        static bool backlight;
        static string display = "", lamp = "none";

        public static void Init(AndroidJavaObject context) { hasinit = true; }

        public static void TestPrintReceipt(byte[] logo, string logopos, int papersize, string content, string header, string headalign, string headsize, string foot, string footalign, string footsize)
        {
            Paper.Receipt(Name, logo, logopos, papersize, content, header, headalign, headsize, foot, footalign, footsize);
        }

        public static void OpenCashDrawer() { Paper.Print(Name, "cash drawer opened"); }

        /// <summary>Shows the text on the customer display, with the named lamp lit, if any.</summary>
        static void Show(string text, string lit = "none")
        {
            display = text;
            lamp = lit;
            Console.WriteLine("[customer display] \"" + text + "\" lamp " + lamp + ", backlight " + (backlight ? "on" : "off"));
        }

        public static void ClearDisplay() { Show(""); }

        public static void ResetDisplay() { backlight = false; Show(""); }

        public static void DisplayValue(string value) { Show(value); }

        public static void DisplayBackLight() { backlight = !backlight; Show(display, lamp); }

        public static void DisplaySample() { Show("8.8.8.8.8.8.8.8"); }

        public static void ledDisplayPrice(string value) { Show(value, "price"); }

        public static void ledDisplayTotal(string value) { Show(value, "total"); }

        public static void ledDisplayPayment(string value) { Show(value, "payment"); }

        public static void ledDisplayChange(string value) { Show(value, "change"); }
    }
}

namespace com.printer.epos
{
    public class Csprinter
    {
        public static void ShowText(AndroidJavaObject activity, string text) { com.printer.Paper.Notice(activity, text); }
    }
}

namespace com.ixnovex
{
    public class ImagePicker
    {
        public static void Hello(AndroidJavaObject activity) { com.printer.Paper.Notice(activity, "Hello"); }

        public static void ShowText(AndroidJavaObject activity, string text) { com.printer.Paper.Notice(activity, text); }

        public static void FromLibrary(AndroidJavaObject activity) { Console.WriteLine("[gallery] opened on " + activity + "; no picture is picked here"); }
    }
}
