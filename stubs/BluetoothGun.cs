// Stand-in for the Bluetooth toy gun the app talks to: a device these machines lack. It records
// the commands sent to it, in order.
using System.Collections.Generic;

public static class BluetoothGun
{
    public static readonly List<string> sent = new List<string>();

    public static void Send(string command)
    {
        sent.Add(command);
    }
}
