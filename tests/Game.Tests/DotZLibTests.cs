/*
 * Checks that the native zlib binding computes CRC-32 and Adler-32 over a pinned managed buffer,
 * using the standard nine-digit check input.
 */
using System;
using System.Runtime.InteropServices;
using System.Text;
using DotZLib;
using Xunit;

public class DotZLibTests
{
    [Fact]
    public void NativeBindingChecksumsAPinnedBuffer()
    {
        IZlibNative zlib = new ZlibNativeWin();
        byte[] data = Encoding.ASCII.GetBytes("123456789");
        // Pinning keeps the array still while native code reads its address.
        GCHandle pinned = GCHandle.Alloc(data, GCHandleType.Pinned);
        try
        {
            IntPtr address = pinned.AddrOfPinnedObject();
            Assert.Equal(0xCBF43926u, zlib.Native_crc32(0u, address, (uint)data.Length));
            // Adler-32 starts from 1, CRC-32 from 0.
            Assert.Equal(0x091E01DEu, zlib.Native_adler32(1u, address, (uint)data.Length));
        }
        finally
        {
            pinned.Free();
        }
    }
}
