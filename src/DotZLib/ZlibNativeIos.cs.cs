/*
 * Binds zlib's C functions as static externs resolved from "__Internal", which means symbols
 * linked into the app's own binary rather than loaded from a separate library. Each public Native_
 * method passes its arguments unchanged to one extern, so the class satisfies IZlibNative with no
 * logic of its own. No state is kept here: gzip handles and ZStream structs belong to the caller.
 * A stream must be initialised before inflate or deflate is called and ended afterwards to free
 * zlib's memory. Reset lets a stream be reused between those two calls.
 */
using System;
using System.Runtime.InteropServices;

namespace DotZLib {

    public class ZlibNativeIos : IZlibNative {

        /// <summary>
        /// Returns a bit field describing the options the linked zlib was built with; every import
        /// here uses Cdecl to match zlib's C exports.
        /// </summary>
        [DllImport("__Internal", CallingConvention = CallingConvention.Cdecl)]
        static extern uint zlibCompileFlags();

        /// <summary>
        /// The returned pointer refers to zlib's own static C string; it must be read as ANSI text
        /// and never freed.
        /// </summary>
        [DllImport("__Internal", CallingConvention = CallingConvention.Cdecl)]
        static extern IntPtr zlibVersion();

        // GZip routines
        [DllImport("__Internal", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Ansi)]
        static extern IntPtr gzopen(string name, string mode);

        /// <summary>
        /// Flushes and closes a handle from gzopen; the handle is invalid afterwards, even if an
        /// error code is returned.
        /// </summary>
        [DllImport("__Internal", CallingConvention = CallingConvention.Cdecl)]
        static extern int gzclose(IntPtr gzFile);

        /// <summary>
        /// The buffer is passed as a raw address that must stay pinned for the call.
        /// </summary>
        [DllImport("__Internal", CallingConvention = CallingConvention.Cdecl)]
        static extern int gzwrite(IntPtr gzFile, IntPtr data, int length);

        /// <summary>
        /// Fills the pinned buffer with up to length uncompressed bytes and returns the count read,
        /// 0 at end of file, or -1 on error.
        /// </summary>
        [DllImport("__Internal", CallingConvention = CallingConvention.Cdecl)]
        static extern int gzread(IntPtr gzFile, IntPtr data, int length);

        /// <summary>
        /// Returns the next uncompressed byte as 0–255, or -1 at end of file or on error.
        /// </summary>
        [DllImport("__Internal", CallingConvention = CallingConvention.Cdecl)]
        static extern int gzgetc(IntPtr gzFile);

        [DllImport("__Internal", CallingConvention = CallingConvention.Cdecl)]
        static extern int gzputc(IntPtr gzFile, int c);

        // Inflate
        [DllImport("__Internal", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Ansi)]
        static extern int inflateInit_(ref ZStream sz, string vs, int size);

        [DllImport("__Internal", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Ansi)]
        static extern int inflateInit2_(ref ZStream sz, int winBits, string vs, int size);

        /// <summary>
        /// Works on the struct in place: zlib consumes input and fills output through the struct's
        /// pointers and counters, and passing by ref carries those updates back to the caller's
        /// copy.
        /// </summary>
        [DllImport("__Internal", CallingConvention = CallingConvention.Cdecl)]
        static extern int inflate(ref ZStream sz, int flush);

        /// <summary>
        /// Clears decompression state but keeps allocated memory, so the next input can be decoded
        /// without a new init.
        /// </summary>
        [DllImport("__Internal", CallingConvention = CallingConvention.Cdecl)]
        static extern int inflateReset(ref ZStream sz);

        /// <summary>
        /// Frees zlib's internal allocations for the stream; call it exactly once per successful
        /// init.
        /// </summary>
        [DllImport("__Internal", CallingConvention = CallingConvention.Cdecl)]
        static extern int inflateEnd(ref ZStream sz);

        // Deflate
        [DllImport("__Internal", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Ansi)]
        static extern int deflateInit_(ref ZStream sz, int level, string vs, int size);

        [DllImport("__Internal", CallingConvention = CallingConvention.Cdecl)]
        static extern int deflate(ref ZStream sz, int flush);

        [DllImport("__Internal", CallingConvention = CallingConvention.Cdecl)]
        static extern int deflateReset(ref ZStream sz);

        [DllImport("__Internal", CallingConvention = CallingConvention.Cdecl)]
        static extern int deflateEnd(ref ZStream sz);

        // CRC

        [DllImport("__Internal", CallingConvention = CallingConvention.Cdecl)]
        static extern UInt32 crc32(UInt32 crc, IntPtr data, UInt32 length);

        // adler32
        [DllImport("__Internal", CallingConvention = CallingConvention.Cdecl)]
        static extern UInt32 adler32(UInt32 adler, IntPtr data, UInt32 length);


        public uint Native_zlibCompileFlags() {
            return zlibCompileFlags();
        }
        public IntPtr Native_zlibVersion() {
            return zlibVersion();
        }

        /// <summary>
        /// Returns IntPtr.Zero if the file cannot be opened; mode follows fopen style, such as "rb"
        /// or "wb9" with a compression level.
        /// </summary>
        public IntPtr Native_gzopen(string name, string mode) {
            return gzopen(name, mode);
        }
        public int Native_gzclose(IntPtr gzFile) {
            return gzclose(gzFile);
        }
        public int Native_gzwrite(IntPtr gzFile, IntPtr data, int length) {
            return gzwrite(gzFile, data, length);
        }
        public int Native_gzread(IntPtr gzFile, IntPtr data, int length) {
            return gzread(gzFile, data, length);
        }
        public int Native_gzgetc(IntPtr gzFile) {
            return gzgetc(gzFile);
        }
        public int Native_gzputc(IntPtr gzFile, int c) {
            return gzputc(gzFile, c);
        }

        /// <summary>
        /// inflateInit_ is what zlib's inflateInit macro expands to: vs and size describe the
        /// version string and ZStream size the caller expects, and zlib returns an error instead of
        /// touching a struct whose layout does not match.
        /// </summary>
        public int Native_inflateInit_(ref ZStream sz, string vs, int size) {
            return inflateInit_(ref sz, vs, size);
        }
        /// <summary>
        /// winBits of 8–15 expects a zlib header, a negative value means raw deflate data, and
        /// adding 16 expects gzip, so 31 reads gzip with a 32 KB window.
        /// </summary>
        public int Native_inflateInit2_(ref ZStream sz, int winBits, string vs, int size) {
            return inflateInit2_(ref sz, winBits, vs, size);
        }
        public int Native_inflate(ref ZStream sz, int flush) {
            return inflate(ref sz, flush);
        }
        public int Native_inflateReset(ref ZStream sz) {
            return inflateReset(ref sz);
        }
        public int Native_inflateEnd(ref ZStream sz) {
            return inflateEnd(ref sz);
        }

        /// <summary>
        /// level runs from 0 (store only) to 9 (smallest output), and -1 selects zlib's default.
        /// </summary>
        public int Native_deflateInit_(ref ZStream sz, int level, string vs, int size) {
            return deflateInit_(ref sz, level, vs, size);
        }
        public int Native_deflate(ref ZStream sz, int flush) {
            return deflate(ref sz, flush);
        }
        public int Native_deflateReset(ref ZStream sz) {
            return deflateReset(ref sz);
        }
        public int Native_deflateEnd(ref ZStream sz) {
            return deflateEnd(ref sz);
        }

        /// <summary>
        /// Checksums are chained: pass 0 for the first block, then feed each result back as crc for
        /// the next block.
        /// </summary>
        public uint Native_crc32(uint crc, IntPtr data, uint length) {
            return crc32(crc, data, length);
        }
        /// <summary>
        /// Chains like crc32, except that the starting value for the first block is 1, not 0.
        /// </summary>
        public uint Native_adler32(uint adler, IntPtr data, uint length) {
            return adler32(adler, data, length);
        }
    }
}
