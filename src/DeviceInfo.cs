/*
 * Holds one Bluetooth device's name and address, serializable so JsonUtility can fill it.
 */
using UnityEngine;

[System.Serializable]
public class DeviceInfo {

    public string address;
    public string name;

    /// <summary>
    /// Name comes first and address second, the reverse of the field order.
    /// </summary>
    public DeviceInfo(string printer,string myaddress)
    {
        address = myaddress;
        name = printer;
    }
}
