using System;
using System.Runtime.InteropServices;
using System.Text;

namespace DotZLib
{
  public interface ChecksumGenerator
  {
    uint Value { get; }
    void Reset();
    void Update(byte[] data);
    void Update(byte[] data, int offset, int count);
    void Update(string data);
    void Update(string data, Encoding encoding);
  }

  /// <summary>
  /// Receivers get a view into a buffer through startIndex and count and should copy any bytes they
  /// keep.
  /// </summary>
  public delegate void DataAvailableHandler(byte[] data, int startIndex, int count);

  public interface Codec
  {
    event DataAvailableHandler DataAvailable;
    void Add(byte[] data);
    void Add(byte[] data, int offset, int count);
    void Finish();
    /// <summary>
    /// Holds the running checksum of the data passed through the codec.
    /// </summary>
    uint Checksum { get; }
  }

  /// <summary>
  /// These values match zlib's compression levels: -1 lets the library choose, 0 stores only, 1 to
  /// 9 trade speed for size.
  /// </summary>
  public enum CompressLevel
  {
    Default = -1,
    None = 0,
    Best = 9,
    Fastest = 1
  };

  /// <summary>
  /// Member order gives values 0 to 5, which must line up with zlib's flush constants passed to
  /// inflate and deflate.
  /// </summary>
  internal enum FlushTypes
  {
    None,
    Partial,
    Sync,
    Full,
    Finish,
    Block
  };

  public interface IZlibNative
  {
    uint Native_zlibCompileFlags();
    IntPtr Native_zlibVersion();
    IntPtr Native_gzopen(string name, string mode);
    int Native_gzclose(IntPtr gzFile);
    int Native_gzwrite(IntPtr gzFile, IntPtr data, int length);
    int Native_gzread(IntPtr gzFile, IntPtr data, int length);
    int Native_gzgetc(IntPtr gzFile);
    int Native_gzputc(IntPtr gzFile, int c);
    /// <summary>
    /// The version string and struct size let the native side reject a ZStream whose layout differs
    /// from its own.
    /// </summary>
    int Native_inflateInit_(ref ZStream sz, string vs, int size);
    int Native_inflateInit2_(ref ZStream sz, int winBits, string vs, int size);
    int Native_inflate(ref ZStream sz, int flush);
    int Native_inflateReset(ref ZStream sz);
    int Native_inflateEnd(ref ZStream sz);
    int Native_deflateInit_(ref ZStream sz, int level, string vs, int size);
    int Native_deflate(ref ZStream sz, int flush);
    int Native_deflateReset(ref ZStream sz);
    int Native_deflateEnd(ref ZStream sz);
    uint Native_crc32(uint crc, IntPtr data, uint length);
    uint Native_adler32(uint adler, IntPtr data, uint length);
  }

  /// <summary>
  /// This layout must match the native z_stream field for field, with its natural alignment: each
  /// pointer is an IntPtr, each uInt or int 32 bits and each uLong a CULong (C's unsigned long, whose
  /// size is the platform's), so private members stay in place even if unused here and no field may
  /// be moved.
  /// </summary>
  [StructLayout(LayoutKind.Sequential)]
  public struct ZStream
  {
    public IntPtr next_in;
    public uint avail_in;
    public CULong total_in;
    public IntPtr next_out;
    public uint avail_out;
    public CULong total_out;
    private IntPtr msg;
    private IntPtr state;
    private IntPtr zalloc;
    private IntPtr zfree;
    private IntPtr opaque;
    private int data_type;
    public CULong adler;
    private CULong reserved;
  }
}
