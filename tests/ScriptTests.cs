/*
 * Drives two scripts through SendMessage as the engine would, and checks how PosPrinter wraps
 * arrays in JSON.
 */
using System;
using CodeStage.AntiCheat.Examples;
using UnityEngine;
using Xunit;

public class ScriptTests
{
    [Fact]
    public void RotatorTurnsBySpeedTimesDeltaTimeAroundY()
    {
        var rotator = new ActRotatorExample { speed = 30 };
        Time.deltaTime = 0.5f;
        rotator.SendMessage("Update");
        // 30 degrees per second × 0.5 second = 15 degrees, turned about Y from zero.
        Assert.Equal(new Vector3(0, 15, 0), rotator.transform.eulerAngles);
    }

    [Fact]
    public void Alpha1AddsAMillionInstancesAndNoKeyAddsNone()
    {
        var scene = new test();
        // keysDown is static, so it is cleared before the test and again in finally, leaving no
        // key held for other tests.
        Input.keysDown.Clear();
        Assert.Equal("", Output.Of(() => scene.SendMessage("Update")));
        Input.keysDown.Add(KeyCode.Alpha1);
        try
        {
            Assert.Equal("1000000\n", Output.Of(() => scene.SendMessage("Update")));
        }
        finally
        {
            Input.keysDown.Clear();
        }
    }

    [Fact]
    public void DeviceInfoArraysRoundTripThroughJson()
    {
        var devices = new[] { new DeviceInfo("Receipt58", "00:11"), new DeviceInfo("Kitchen", "00:22") };
        string json = PosPrinter.ToJson(devices);
        // Arrays are wrapped under "Items", with fields in address-then-name order. Reading a list
        // throws when "Items" is absent, as with "Devices" here.
        Assert.Equal("{\"Items\":[{\"address\":\"00:11\",\"name\":\"Receipt58\"},{\"address\":\"00:22\",\"name\":\"Kitchen\"}]}", json);
        Assert.Equal("Kitchen", PosPrinter.FromJson<DeviceInfo>(json)[1].name);
        Assert.Equal("00:22", PosPrinter.FromJsonToList<DeviceInfo>(json)[1].address);
        Assert.Throws<ArgumentNullException>(() => PosPrinter.FromJsonToList<DeviceInfo>("{\"Devices\":[]}"));
    }
}
