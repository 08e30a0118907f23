using System.Runtime.InteropServices;
using DotZLib;
using Xunit;

public class DotZLibTests
{
    [Fact]
    public void NativeBindingReachesZlibForVersionAndCompileFlags()
    {
        IZlibNative zlib = new ZlibNativeWin();

        string version = Marshal.PtrToStringAnsi(zlib.Native_zlibVersion());
        uint flags = zlib.Native_zlibCompileFlags();

        Assert.StartsWith("1.", version);
        Assert.Equal(1u, flags & 3u);          // uInt is 32 bits
        Assert.Equal(2u, (flags >> 4) & 3u);   // pointers are 64 bits
    }
}
