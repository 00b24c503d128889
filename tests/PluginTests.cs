using System;
using UnityEngine;
using Xunit;

/// <summary>PosPrinter and ImagePicker as game code calls them, on the plug-ins' stand-ins.</summary>
public class PluginTests
{
    const string Activity = "[notice on com.unity3d.player.UnityPlayerActivity] ";

    public PluginTests()
    {
        Environment.SetEnvironmentVariable("POSBT_DEVICES", "00:11=Receipt58;00:22=Kitchen");
    }

    [Fact]
    public void GetDeviceListGivesTheBondedDevices()
    {
        var devices = PosPrinter.GetDeviceList();
        // The order follows the variable: Receipt58, then Kitchen. After the variable is cleared,
        // an empty list is expected, so each call must read the pairing list afresh.
        Assert.Equal(new[] { "Receipt58", "Kitchen" }, devices.ConvertAll(device => device.name));
        Assert.Equal(new[] { "00:11", "00:22" }, devices.ConvertAll(device => device.address));
        Environment.SetEnvironmentVariable("POSBT_DEVICES", null);
        Assert.Empty(PosPrinter.GetDeviceList());
    }

    [Fact]
    public void ConnectionsAndTheirNoticesFollowTheBluetoothFlag()
    {
        Output.Of(PosPrinter.InitBluetooth);
        Output.Of(PosPrinter.InitUsb);
        Assert.Contains(Activity + "Connected to Receipt58", Output.Of(() => PosPrinter.ConnectBluetooth("00:11")));
        // With false, no notice is shown, yet the connection still replaces the stored name and
        // address.
        Assert.DoesNotContain(Activity, Output.Of(() => PosPrinter.ConnectBluetooth("00:22", false)));
        Assert.Equal("Kitchen", PosPrinter.GetConnectedDeviceName());
        Assert.Equal("00:22", PosPrinter.GetConnectedDeviceAddress());
        // An address that is not bonded connects nothing, so the earlier device, 00:22, stays
        // current.
        Output.Of(() => PosPrinter.ConnectBluetooth("00:99"));
        Assert.Equal("00:22", PosPrinter.GetConnectedDeviceAddress());

        // The USB notice is expected to follow the same flag: hidden with false, shown by default.
        Assert.DoesNotContain(Activity, Output.Of(() => PosPrinter.ConnectUsb(false)));
        Assert.Contains(Activity + "USB printer connected", Output.Of(() => PosPrinter.ConnectUsb()));
    }

    [Theory]
    [InlineData("Bluetooth printer")]
    [InlineData("USB printer")]
    [InlineData("terminal printer")]
    public void ReceiptsGetHeaderAndFooterSetOffByTwoNewLines(string printer)
    {
        // All three receipt methods share one signature. Casting the last branch gives the
        // conditional a delegate type that the method groups alone lack.
        var print = printer == "Bluetooth printer" ? PosPrinter.TestPrintReceipt
            : printer == "USB printer" ? PosPrinter.TestPrintReceiptUSB : (Action<byte[], string, int, string, string, string, string, string, string, string>)PosPrinter.TestPrintReceiptLocal;
        string output = Output.Of(() => print(new byte[7], "center", 80, "tea 2.50\n", "Shop", "center", "2", "Thanks", "left", "1"));
        // The header and footer are each expected to get two newlines after them ("Shop\n\n"),
        // while the body is printed exactly as given.
        Assert.EndsWith("[" + printer + "] receipt on 80 mm paper, logo of 7 bytes at center\n[header center 2]\nShop\n\n"
            + "[body]\ntea 2.50\n[footer left 1]\nThanks\n\n[cut]\n", output);
    }

    [Fact]
    public void TheDisplayIsReachedOnlyAfterInitLocalAndClearedBeforeEachValue()
    {
        // Resetting the flag keeps the test from depending on whether another test already ran
        // InitLocal.
        PosPrinter.localinit = false;
        Assert.Equal("", Output.Of(() => PosPrinter.DisplayValue(12.5)));
        Output.Of(PosPrinter.InitLocal);
        // Two display lines are expected: a clear, then the value 12.5.
        Assert.Equal("[customer display] \"\" lamp none, backlight off\n[customer display] \"12.5\" lamp none, backlight off\n",
            Output.Of(() => PosPrinter.DisplayValue(12.5)));
    }

    [Fact]
    public void ImagePickerShowTextReachesTheGalleryPlugin()
    {
        Assert.Equal(Activity + "hello\n", Output.Of(() => ImagePicker.ShowText("hello")));
    }
}
