// Stand-in for Mono.Android's Android.Graphics, Java.Nio and Java.IO: bitmaps, canvases and
// drawables drawn for real with SkiaSharp (ARGB_8888 is kept as Android keeps it in memory: R, G,
// B, A bytes, premultiplied).
using System;
using System.IO;
using Android.Graphics.Drawables;
using SkiaSharp;

namespace Android.Graphics
{
    public class Bitmap : Java.Lang.Object
    {
        internal Bitmap(SKBitmap bitmap, string source)
        {
            Skia = bitmap;
            Source = source;
        }

        internal SKBitmap Skia { get; }

        /// <summary>The file the bitmap was decoded from, for the screen.</summary>
        internal string Source { get; }

        public int Width => Skia.Width;

        public int Height => Skia.Height;

        public int ByteCount => Skia.ByteCount;

        public static Bitmap CreateBitmap(int width, int height, Config config) => new Bitmap(new SKBitmap(new SKImageInfo(width, height, SKColorType.Rgba8888, SKAlphaType.Premul)), null);

        public void CopyPixelsToBuffer(Java.Nio.Buffer dst) => dst.Put(Skia.Bytes);

        public sealed class Config
        {
            public static readonly Config Argb8888 = new Config();
        }
    }

    public static class BitmapFactory
    {
        /// <summary>
        /// Null where the file is no image; an image larger than the app's heap throws
        /// OutOfMemoryError, as on a phone.
        /// </summary>
        public static Bitmap DecodeFile(string pathName)
        {
            using var codec = SKCodec.Create(pathName);
            if (codec == null) return null;
            // The heap limit is fixed at 256 MiB here, so a 10000 by 8000 image (320,000,000
            // bytes) throws; on a phone the limit depends on the device.
            if ((long)codec.Info.Width * codec.Info.Height * 4 > 256L * 1024 * 1024)
                throw new Java.Lang.OutOfMemoryError($"Failed to allocate a {(long)codec.Info.Width * codec.Info.Height * 4} byte allocation");
            var bitmap = SKBitmap.Decode(codec, codec.Info.WithColorType(SKColorType.Rgba8888).WithAlphaType(SKAlphaType.Premul));
            return bitmap == null ? null : new Bitmap(bitmap, "file:" + Path.GetFileName(pathName));
        }
    }

    public class Canvas : Java.Lang.Object
    {
        public Canvas(Bitmap bitmap)
        {
            Skia = new SKCanvas(bitmap.Skia);
            Width = bitmap.Width;
            Height = bitmap.Height;
        }

        internal SKCanvas Skia { get; }

        public int Width { get; }

        public int Height { get; }
    }
}

namespace Android.Graphics.Drawables
{
    public abstract class Drawable : Java.Lang.Object
    {
        SKRectI bounds;

        public abstract int IntrinsicWidth { get; }

        public abstract int IntrinsicHeight { get; }

        /// <summary>The drawable resource's name or file:name, for the screen.</summary>
        internal abstract string Source { get; }

        internal SKRectI Bounds => bounds;

        public void SetBounds(int left, int top, int right, int bottom) => bounds = new SKRectI(left, top, right, bottom);

        public abstract void Draw(Canvas canvas);

        public virtual Drawable Mutate() => this;
    }

    public class BitmapDrawable : Drawable
    {
        readonly Bitmap bitmap;
        readonly string name;

        internal BitmapDrawable(Bitmap bitmap, string name = null)
        {
            this.bitmap = bitmap;
            this.name = name;
        }

        public override int IntrinsicWidth => bitmap.Width;

        public override int IntrinsicHeight => bitmap.Height;

        internal override string Source => name ?? bitmap.Source ?? "bitmap";

        public override void Draw(Canvas canvas)
        {
            canvas.Skia.DrawBitmap(bitmap.Skia, new SKRect(Bounds.Left, Bounds.Top, Bounds.Right, Bounds.Bottom));
            canvas.Skia.Flush();
        }
    }
}

namespace Java.Lang
{
    public class OutOfMemoryError : Exception
    {
        public OutOfMemoryError(string message) : base(message)
        {
        }
    }
}

namespace Java.Nio
{
    public abstract class Buffer : Java.Lang.Object
    {
        internal abstract void Put(ReadOnlySpan<byte> bytes);
    }

    public class ByteBuffer : Buffer
    {
        readonly byte[] data;
        int position;

        ByteBuffer(int capacity) { data = new byte[capacity]; }

        public static ByteBuffer Allocate(int capacity) => new ByteBuffer(capacity);

        internal override void Put(ReadOnlySpan<byte> bytes)
        {
            if (bytes.Length > data.Length - position) throw new BufferOverflowException();
            bytes.CopyTo(data.AsSpan(position));
            position += bytes.Length;
        }

        public Buffer Rewind()
        {
            position = 0;
            return this;
        }

        public ByteBuffer Get(byte[] dst)
        {
            if (dst.Length > data.Length - position) throw new BufferUnderflowException();
            Array.Copy(data, position, dst, 0, dst.Length);
            position += dst.Length;
            return this;
        }
    }

    public class BufferOverflowException : Exception
    {
    }

    public class BufferUnderflowException : Exception
    {
    }
}

namespace Java.IO
{
    public class File : Java.Lang.Object
    {
        public File(string path)
        {
            // Creates the directory at once, unlike java.io.File, which only holds a path until a
            // method such as mkdirs touches the file system.
            Directory.CreateDirectory(path);
            AbsolutePath = Path.GetFullPath(path);
        }

        public string AbsolutePath { get; }
    }
}
