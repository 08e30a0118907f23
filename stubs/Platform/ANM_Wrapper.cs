// Stand-in for the platform SDK's push notification wrapper. There is no push service here, so the
// device's registration id is made from the device's own id: the same on every call.
using System;
using System.Security.Cryptography;
using System.Text;
using UnityEngine;

public class ANM_Wrapper
{
    public static ANM_Wrapper Instance { get; } = new ANM_Wrapper();

    public string GetRegistrationId()
    {
        byte[] hash = SHA256.HashData(Encoding.UTF8.GetBytes("push/" + SystemInfo.deviceUniqueIdentifier));
        return Convert.ToHexString(hash).ToLowerInvariant();
    }
}
