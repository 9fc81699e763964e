// Stand-in for Android.Graphics of .NET for Android (Bitmap, BitmapFactory): decoding, scaling and encoding are
// done by SkiaSharp.
using SkiaSharp;

namespace Android.Graphics
{
    public sealed class Bitmap : Java.Lang.Object
    {
        readonly SKBitmap pixels;

        internal Bitmap(SKBitmap pixels) => this.pixels = pixels;

        public int Width => pixels.Width;
        public int Height => pixels.Height;

        public static Bitmap CreateScaledBitmap(Bitmap src, int dstWidth, int dstHeight, bool filter)
        {
            var sampling = new SKSamplingOptions(filter ? SKFilterMode.Linear : SKFilterMode.Nearest);
            return new Bitmap(src.pixels.Resize(new SKImageInfo(dstWidth, dstHeight), sampling));
        }

        public bool Compress(CompressFormat format, int quality, Stream stream)
            => pixels.Encode(stream, format.Format, quality);

        public void Recycle() => pixels.Dispose();

        public sealed class CompressFormat
        {
            internal SKEncodedImageFormat Format { get; }

            CompressFormat(SKEncodedImageFormat format) => Format = format;

            public static CompressFormat Jpeg { get; } = new(SKEncodedImageFormat.Jpeg);
        }
    }

    public static class BitmapFactory
    {
        // Null when the bytes are no image, as on Android.
        public static Bitmap? DecodeByteArray(byte[]? data, int offset, int length)
        {
            if (data == null || length == 0)
                return null;
            // In this stub an offset or length outside the array throws
            // ArgumentOutOfRangeException from the span, where Android throws
            // ArrayIndexOutOfBoundsException.
            using var codec = SKCodec.Create(SKData.CreateCopy(new ReadOnlySpan<byte>(data, offset, length)));
            var pixels = codec == null ? null : SKBitmap.Decode(codec);
            return pixels == null ? null : new Bitmap(pixels);
        }
    }
}
