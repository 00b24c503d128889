/*
 * Wraps Android Java printer plugins over JNI, one section per link: Bluetooth, USB and a built-in
 * local printer with a customer display, plus a desktop path that draws a receipt through
 * System.Drawing. Each wrapper builds a fresh AndroidJavaClass and forwards its arguments, so
 * calls share only the static state kept on the Java side and in this class. The JSON helpers
 * exist because JsonUtility reads only objects, so device lists are wrapped in an Items object
 * first. InitLocal must run before the display methods, which do nothing while localinit is false;
 * WindowPrint fills the receipt statics that PrintReceiptPage then draws from.
 */
using System.Collections.Generic;
using System.Linq;
using System;
using UnityEngine;

using System.Drawing;
using System.Drawing.Printing;
// The engine has its own Font, FontStyle and Color; the receipt page draws with System.Drawing's.
using Font = System.Drawing.Font;
using FontStyle = System.Drawing.FontStyle;
using Color = System.Drawing.Color;



public class PosPrinter {

    /// <summary>
    /// JsonUtility can't read or write a bare top-level array, so arrays travel inside this object;
    /// the JSON key must be "Items" to match the field.
    /// </summary>
    [Serializable]
    private class Wrapper<T>
    {
        public T[] Items;
    }

    /// <summary>
    /// Set only by InitLocal from the Java flag hasinit; every display method checks it and
    /// silently skips its call while it is false.
    /// </summary>
    public static bool localinit = false;

    /// <summary>
    /// Expects text shaped as {"Items":[...]}, the form ToJson writes and GetDeviceList builds.
    /// </summary>
    public static T[] FromJson<T>(string json)
    {
        Wrapper<T> wrapper = JsonUtility.FromJson<Wrapper<T>>(json);
        return wrapper.Items;
    }

    public static List<T> FromJsonToList<T>(string json)
    {
        Wrapper<T> wrapper = JsonUtility.FromJson<Wrapper<T>>(json);
        // ToList copies the parsed array into a new list.
        return wrapper.Items.ToList();
    }

    public static string ToJson<T>(T[] array)
    {
        Wrapper<T> wrapper = new Wrapper<T>();
        wrapper.Items = array;
        // Produces {"Items":[...]}, so the result round-trips through FromJson and FromJsonToList.
        return JsonUtility.ToJson(wrapper);
    }

    //Receipt Printer

    public static void ShowText(string info)
    {
        AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity");
        AndroidJavaClass printer = new AndroidJavaClass("com.printer.epos.Csprinter");
        // The activity is passed so the Java side can show the text on the current screen.
        printer.CallStatic("ShowText", jo, info);
    }

    //Bluetooth
    public static void InitBluetooth()
    {
        AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity");
        AndroidJavaClass bluetooth = new AndroidJavaClass("com.printer.Posbt");
        // Only the Init calls pass the activity; the other Bluetooth methods call the Java class
        // without it.
        bluetooth.CallStatic("Init", jo);
    }

    public static void ConnectBluetooth(string address, bool debuginfo = true)
    {
        AndroidJavaClass bluetooth = new AndroidJavaClass("com.printer.Posbt");
        // The flag is set on the Java class before connecting, so it governs this connection
        // attempt; it stays set for later ones until changed.
        bluetooth.SetStatic<bool>("showconnectedinfo", debuginfo);
        bluetooth.CallStatic("ConnectBluetooth", address);
    }

    public static void LoadBluetoothDevice()
    {
        AndroidJavaClass bluetooth = new AndroidJavaClass("com.printer.Posbt");
        bluetooth.CallStatic("GetBluetoothDevice");
    }

    public static void StartBluetooth()
    {
        AndroidJavaClass bluetooth = new AndroidJavaClass("com.printer.Posbt");
        bluetooth.CallStatic("StartBluetoothService");
    }

    public static void StopBluetooth()
    {
        AndroidJavaClass bluetooth = new AndroidJavaClass("com.printer.Posbt");
        bluetooth.CallStatic("StopBluetoothService");
    }

    public static string GetConnectedDeviceName()
    {
        AndroidJavaClass bluetooth = new AndroidJavaClass("com.printer.Posbt");
        // Reads a Java static field directly, so the result is whatever the Java side last stored
        // there.
        return bluetooth.GetStatic<string>("mConnectedDeviceName");
    }

    public static string GetConnectedDeviceAddress()
    {
        AndroidJavaClass bluetooth = new AndroidJavaClass("com.printer.Posbt");
        return bluetooth.GetStatic<string>("mConnectedDeviceAddress");
    }

    public static List<DeviceInfo> GetDeviceList()
    {
        // Asks the Java side to load its device list before the JSON list is read from it.
        LoadBluetoothDevice();
        AndroidJavaClass bluetooth = new AndroidJavaClass("com.printer.Posbt");
        string items = bluetooth.CallStatic<string>("GetJsonDeviceList");
        Debug.Log(items);
        // Wraps the Java JSON array for the helper: [{"address":"A","name":"B"}] becomes
        // {"Items":[{"address":"A","name":"B"}]}, which parses to one DeviceInfo with address A
        // and name B.
        string newJson = "{\"Items\":" + items + "}";
        return PosPrinter.FromJsonToList<DeviceInfo>(newJson);
    }

    public static void TestPrintBluetooth(string msg)
    {
        AndroidJavaClass bluetooth = new AndroidJavaClass("com.printer.Posbt");
        bluetooth.CallStatic("TestPrint",msg); 
    }

    public static void TestPrintImage(byte[] imagedata)
    {
        AndroidJavaClass bluetooth = new AndroidJavaClass("com.printer.Posbt");
        bluetooth.CallStatic("TestPrintLogo", imagedata);
    }

    public static void TestPrintReceipt(byte[] imagedata)
    {
        AndroidJavaClass bluetooth = new AndroidJavaClass("com.printer.Posbt");
        // This overload and the ten-argument one call the same Java method name; JNI picks the
        // Java overload whose signature matches the arguments.
        bluetooth.CallStatic("TestPrintReceipt", imagedata);
    }

    public static string contentmsg;
    /// <summary>
    /// Receipt state filled by WindowPrint and read by PrintReceiptPage while printing; being
    /// static, it holds only one receipt at a time.
    /// </summary>
    public static byte[] logodata;
    public static string logoposition;
    public static int papersize;
    public static string content;
    public static string header;
    public static string headeralign;
    public static string headersize;
    public static string foot;
    public static string footeralign;
    public static string footersize;

    /// <summary>
    /// The papersize parameter hides the static field of the same name, so the static is left
    /// unchanged here.
    /// </summary>
    public static void TestPrintReceipt(byte[] imagedata, string logopos, int papersize, string contentdata, string headerdata, string headalign, string headsize, string footdata, string footalign, string footsize)
    {
        // Two newlines after header and footer leave blank lines after each block; "SHOP" becomes
        // "SHOP\n\n". Strings are immutable, so the caller's values are untouched.
        headerdata += "\n\n";
        footdata += "\n\n";
        Debug.Log("head data " + headerdata);
        Debug.Log("head align " + headalign);
        Debug.Log("head font " + headsize);
        Debug.Log("foot data " + footdata);
        Debug.Log("foot align " + footalign);
        Debug.Log("foot font " + footsize);
        AndroidJavaClass bluetooth = new AndroidJavaClass("com.printer.Posbt");
        // Arguments go positionally and must match the Java method's parameter order and types:
        // byte array, string, int, then seven strings.
        bluetooth.CallStatic("TestPrintReceipt", imagedata, logopos, papersize, contentdata, headerdata, headalign, headsize, footdata, footalign, footsize);
    }

    public static void OpenCashDrawerBluetooth()
    {
        AndroidJavaClass bluetooth = new AndroidJavaClass("com.printer.Posbt");
        bluetooth.CallStatic("OpenCashDrawer");
    }


    //USB

    public static void InitUsb()
    {
        AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity");
        AndroidJavaClass usb = new AndroidJavaClass("com.printer.Posusb");
        usb.CallStatic("Init", jo);
    }

    public static void ConnectUsb(bool debuginfo = true)
    {
        AndroidJavaClass bluetooth = new AndroidJavaClass("com.printer.Posbt");
        // The connection-info flag is written to the Bluetooth Java class before the USB connect
        // call.
        bluetooth.SetStatic<bool>("showconnectedinfo", debuginfo);
        AndroidJavaClass usb = new AndroidJavaClass("com.printer.Posusb");
        usb.CallStatic("ConnectUsb");
    }

    public static void DisconnectUsb()
    {
        AndroidJavaClass usb = new AndroidJavaClass("com.printer.Posusb");
        usb.CallStatic("DisconnectUsb");
    }

    public static void TestPrintUSB(string msg)
    {
        AndroidJavaClass usb = new AndroidJavaClass("com.printer.Posusb");
        usb.CallStatic("TestPrint", msg);
    }

    public static void TestPrintReceiptUSB(byte[] imagedata)
    {
        AndroidJavaClass usb = new AndroidJavaClass("com.printer.Posusb");
        usb.CallStatic("TestPrintReceipt", imagedata);
    }

    public static void TestPrintReceiptUSB(byte[] imagedata, string logopos, int papersize, string contentdata, string headerdata, string headalign, string headsize, string footdata, string footalign, string footsize)
    {
        // Same header and footer padding as the Bluetooth overload, but without the debug logging.
        headerdata += "\n\n";
        footdata += "\n\n";
        AndroidJavaClass usb = new AndroidJavaClass("com.printer.Posusb");
        // Forwards to the USB Java class with the same argument order as the Bluetooth receipt
        // call.
        usb.CallStatic("TestPrintReceipt", imagedata, logopos, papersize, contentdata, headerdata, headalign, headsize, footdata, footalign, footsize);
    }

    public static void OpenCashDrawerUsb()
    {
        AndroidJavaClass usb = new AndroidJavaClass("com.printer.Posusb");
        usb.CallStatic("OpenCashDrawer");
    }

    //window

    public static void WindowPrint(byte[] imagedata, string logopos, int mpapersize, string contentdata, string headerdata, string headalign, string headsize, string footdata, string footalign, string footsize)
    {

        // Stores the arguments in the statics that PrintReceiptPage draws from, then prints them.
        logodata = imagedata;
        logoposition = logopos;
        papersize = mpapersize;
        content = contentdata;
        header = headerdata;
        headeralign = headalign;
        headersize = headsize;
        foot = footdata;
        footeralign = footalign;
        footersize = footsize;

        // Only an exact empty string gets sample content; null fails this test and passes through
        // unchanged.
        if (content == string.Empty)
        {
            // A paper size of 58 gets the shorter sample lines; every other value, not only 80,
            // gets the longer one.
            if (papersize == 58)
            {
                content = "==============================\n";
                content += "item 58\n";
                content += "123456789012345678901234567890\n";
                content += "=============================\n";
            }
            else
            {
                content = "===================================\n";
                content += "item 80\n";
                content += "123456789012345678901234567890123456\n";
                content += "===================================\n";
            }
        }

        // Print sends to the default printer and raises PrintPage per page; the handler leaves
        // HasMorePages false, so just one page prints.
        PrintDocument document = new PrintDocument();
        document.PrintPage += PrintReceiptPage;
        document.Print();
    }

    private static void PrintReceiptPage(object sender, PrintPageEventArgs e)
    {
        float topmargin = 0;
        float leftmargin = 0;
        // Text is laid out in a box this wide, so longer lines wrap at it.
        float printwidth = 285;
        float maxheight = 0;

        Font titlefont = new Font("Arial", 12, FontStyle.Bold);
        Font regularfont = new Font("Consolas", 9, FontStyle.Regular);
        //Size the custom font used for the receipt and print a string with it
        Font receiptfont = new Font(regularfont.FontFamily, 6);

        SolidBrush drawBrush = new SolidBrush(Color.Black);
        StringFormat centeralign = new StringFormat();
        centeralign.Alignment = StringAlignment.Center;

        StringFormat leftalign = new StringFormat();
        leftalign.Alignment = StringAlignment.Near;

        StringFormat rightalign = new StringFormat();
        rightalign.Alignment = StringAlignment.Far;

        // Alignment is fixed here: header and foot centred, content left-aligned.
        e.Graphics.DrawString(header, receiptfont, drawBrush, new RectangleF(leftmargin, topmargin, printwidth, maxheight), centeralign);
        // Each block's height is measured with the 9-point font while the text is drawn at 6
        // points, so every block advances by its 9-point height and leaves space below the smaller
        // text.
        topmargin += e.Graphics.MeasureString(header, regularfont).Height;
        e.Graphics.DrawString(content, receiptfont, drawBrush, new RectangleF(leftmargin, topmargin, printwidth, maxheight), leftalign);
        // Content and foot follow the same draw-then-advance step, so the three blocks stack in
        // header, content, foot order.
        topmargin += e.Graphics.MeasureString(content, regularfont).Height;
        e.Graphics.DrawString(foot, receiptfont, drawBrush, new RectangleF(leftmargin, topmargin, printwidth, maxheight), centeralign);
        topmargin += e.Graphics.MeasureString(foot, regularfont).Height;

        // Releases the page's GDI handles.
        foreach (IDisposable handle in new IDisposable[] { titlefont, regularfont, receiptfont, drawBrush, centeralign, leftalign, rightalign })
            handle.Dispose();
    }

    //POS LOCAL

    public static void InitLocal()
    {
        AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity");
        AndroidJavaClass pos = new AndroidJavaClass("com.printer.poslocal");
        // Init gets the activity; the later local calls pass none.
        pos.CallStatic("Init", jo);

        // Read after Init so localinit reflects whether the Java side reports success; the display
        // methods depend on it.
        localinit = pos.GetStatic<bool>("hasinit");
        Debug.Log("local init " + localinit);
    }

    public static void TestPrintReceiptLocal(byte[] imagedata, string logopos, int papersize, string contentdata, string headerdata, string headalign, string headsize, string footdata, string footalign, string footsize)
    {
        headerdata += "\n\n";
        footdata += "\n\n";
        AndroidJavaClass pos = new AndroidJavaClass("com.printer.poslocal");
        // Unlike the display methods, this print call does not check localinit.
        pos.CallStatic("TestPrintReceipt", imagedata, logopos, papersize, contentdata, headerdata, headalign, headsize, footdata, footalign, footsize);
    }


    public static void OpenCashDrawerlocal()
    {
        AndroidJavaClass pos = new AndroidJavaClass("com.printer.poslocal");
        pos.CallStatic("OpenCashDrawer");
    }


    public static void ResetDisplay()
    {
        // Skipped silently until InitLocal has set localinit; the same guard appears in every
        // display method.
        if (localinit)
        {
            AndroidJavaClass pos = new AndroidJavaClass("com.printer.poslocal");
            pos.CallStatic("ResetDisplay");
        }
    }

    public static void DisplayValue(string value)
    {
        if (localinit)
        {
            AndroidJavaClass pos = new AndroidJavaClass("com.printer.poslocal");
            // Clearing first means the new value replaces what was shown rather than adding to it.
            pos.CallStatic("ClearDisplay");
            pos.CallStatic("DisplayValue", value);
        }
    }

    public static void DisplayValue(int integervalue)
    {
        // The numeric overloads all convert to text and reuse the string version, so they share
        // its localinit guard and clear-then-show order.
        DisplayValue(integervalue.ToString());
    }

    public static void DisplayValue(float floatvalue)
    {
        // ToString uses the current culture, so 1.5f may show as "1,5" where a comma is the
        // decimal mark.
        DisplayValue(floatvalue.ToString());
    }

    public static void DisplayValue(double doublevalue)
    {
        DisplayValue(doublevalue.ToString());
    }

    public static void DisplayBackLight()
    {
        if (localinit)
        {
            AndroidJavaClass pos = new AndroidJavaClass("com.printer.poslocal");
            pos.CallStatic("DisplayBackLight");
        }
    }

    public static void DisplaySample()
    {
        if (localinit)
        {
            AndroidJavaClass pos = new AndroidJavaClass("com.printer.poslocal");
            pos.CallStatic("DisplaySample");
        }
    }

    public static void DisplayValuePrice(string value)
    {
        if (localinit)
        {
            AndroidJavaClass pos = new AndroidJavaClass("com.printer.poslocal");
            // Each LED method sends its string to one Java routine (price, total, payment or
            // change) with no clearing step, unlike DisplayValue.
            pos.CallStatic("ledDisplayPrice", value);
        }
    }

    public static void DisplayValueTotal(string value)
    {
        if (localinit)
        {
            AndroidJavaClass pos = new AndroidJavaClass("com.printer.poslocal");
            pos.CallStatic("ledDisplayTotal", value);
        }
    }

    public static void DisplayValuePayment(string value)
    {
        if (localinit)
        {
            AndroidJavaClass pos = new AndroidJavaClass("com.printer.poslocal");
            pos.CallStatic("ledDisplayPayment", value);
        }
    }

    public static void DisplayValueChange(string value)
    {
        if (localinit)
        {
            AndroidJavaClass pos = new AndroidJavaClass("com.printer.poslocal");
            // Like the other LED calls, this does nothing unless InitLocal has succeeded.
            pos.CallStatic("ledDisplayChange", value);
        }
    }
}
