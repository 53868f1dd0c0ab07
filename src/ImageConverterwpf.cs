using BelbeRio.Base;
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Runtime.CompilerServices;

/// <summary>
/// Converts between WPF BitmapImage, byte arrays, Base64 text and GDI+ Bitmap. Most methods log
/// failures and return null, false or an empty image rather than throwing.
/// </summary>
public class ImageConverterwpf
{
    [MethodImpl(MethodImplOptions.NoInlining)]
    public ImageConverterwpf()
    {
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    public byte[] imageToByteArray(System.Windows.Media.Imaging.BitmapImage imageIn)
    {
        MemoryStream memoryStream = null;
        try
        {
            System.Windows.Media.Imaging.JpegBitmapEncoder jpegBitmapEncoder = new System.Windows.Media.Imaging.JpegBitmapEncoder();
            // The encoder writes nothing unless it holds at least one frame, so the image is
            // wrapped as a single frame.
            jpegBitmapEncoder.Frames.Add(System.Windows.Media.Imaging.BitmapFrame.Create(imageIn));
            memoryStream
            = new MemoryStream();
            jpegBitmapEncoder.Save(memoryStream);
            return memoryStream.ToArray();
        }
        catch (Exception ex)
        {
            BelbeRio.Base.GlobalObjects.AppLogger.LogException("unreadable-586", ex);
            return null;
        }
        finally
        {
            memoryStream = null;

        }
    }

    /// <summary>
    /// Null or empty input returns null without logging.
    /// </summary>
    [MethodImpl(MethodImplOptions.NoInlining)]
    public System.Windows.Media.Imaging.BitmapImage byteArrayToImage(byte[] byteArrayIn)
    {
        MemoryStream memoryStream = null;
        System.Windows.Media.Imaging.BitmapImage bitmapimage = null;
        try
        {
            if (byteArrayIn == null || byteArrayIn.Length == 0)
                return null;
            bitmapimage = new System.Windows.Media.Imaging.BitmapImage();
            using (memoryStream = new MemoryStream(byteArrayIn))
            {
                memoryStream.Position = 0;
                bitmapimage.BeginInit();
                bitmapimage.CreateOptions
                = System.Windows.Media.Imaging.BitmapCreateOptions.PreservePixelFormat;
                // OnLoad decodes all pixels during EndInit, so the stream can be disposed when the
                // using block ends. Without it, decoding would read a closed stream later.
                bitmapimage.CacheOption
                = System.Windows.Media.Imaging.BitmapCacheOption.OnLoad;
                bitmapimage.UriSource
                = null;
                bitmapimage.StreamSource = memoryStream;
                bitmapimage.EndInit();
            }
            // Freezing makes the image read-only and usable from threads other than the one that
            // created it.
            bitmapimage.Freeze();
            return bitmapimage;
        }
        catch (Exception ex)
        {
            BelbeRio.Base.GlobalObjects.AppLogger.LogException("unreadable-660", ex);
            return null;
        }
        finally
        {
            memoryStream = null;
            bitmapimage = null;
        }
    }

    /// <summary>
    /// Compares the JPEG re-encodings byte by byte, not the source files. If either conversion
    /// returns null, the Length access throws and the method returns false.
    /// </summary>
    [MethodImpl(MethodImplOptions.NoInlining)]
    public bool IsEqualImage(System.Windows.Media.Imaging.BitmapImage objImage1, System.Windows.Media.Imaging.BitmapImage objImage2)
    {
        byte[] bImage1 = null;

        byte[] bImage2 = null;
        try
        {
            bImage1 = imageToByteArray(objImage1);
            bImage2 = imageToByteArray(objImage2);

            if (bImage1.Length != bImage2.Length)
                return false;

            for (long i = 0; i < bImage1.Length; i++)
            {
                if (bImage1[i] != bImage2[i])
                    return false;
            }

            return true;
        }
        catch (Exception ex)
        {
            BelbeRio.Base.GlobalObjects.AppLogger.LogException("unreadable-734", ex);
            return false;
        }
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    public System.Windows.Media.Imaging.BitmapImage GetImage(bool p)
    {
        try
        {
            System.Windows.Media.Imaging.BitmapImage objImage = new System.Windows.Media.Imaging.BitmapImage();

            return objImage;
        }
        catch (Exception ex)
        {
            BelbeRio.Base.GlobalObjects.AppLogger.LogException("unreadable-800", ex);
            return null;
        }
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    public byte[] BufferFromImage(System.Windows.Media.Imaging.BitmapImage imageSource)
    {
        Stream stream = imageSource.StreamSource;
        byte[] Buffer = null;
        if (stream != null && stream.CanRead && stream.Length > 0)
        {
            long position = stream.Position;
            stream.Position = 0;
            // leaveOpen keeps the image's own stream open when the reader is disposed.
            using (BinaryReader br = new BinaryReader(stream, System.Text.Encoding.UTF8, true))
            {
                Buffer = br.ReadBytes((Int32)stream.Length);
            }
            // Restores the caller's read position so anyone else reading the stream sees no
            // change.
            stream.Position = position;
        }

        return Buffer;
    }

    /// <summary>
    /// PNG is lossless and keeps transparency. On failure the partly built image is still returned,
    /// not null.
    /// </summary>
    [MethodImpl(MethodImplOptions.NoInlining)]
    public System.Windows.Media.Imaging.BitmapImage ConvertBitMapToBitmapImage(Bitmap objBitmap)
    {
        MemoryStream ms = new MemoryStream();
        System.Windows.Media.Imaging.BitmapImage bi = new System.Windows.Media.Imaging.BitmapImage();
        try
        {
            objBitmap.Save(ms, ImageFormat.Png);
            bi.BeginInit();
            // A separate copy is handed over without the OnLoad cache option, so the image may
            // still read from this stream after EndInit.
            bi.StreamSource = new MemoryStream(ms.ToArray());
            bi.EndInit();
        }
        catch (Exception ex)
        {
            BelbeRio.Base.GlobalObjects.AppLogger.LogException("unreadable-858", ex);
        }
        return bi;
    }

    /// <summary>
    /// This functions is used to convert base 64 string to image
    /// </summary>
    /// <param name="base64EncodedImage">Base64 encoded image</param>
    /// <returns>Returns bitmapimage from the base 64 string</returns>
    [MethodImpl(MethodImplOptions.NoInlining)]
    public System.Windows.Media.Imaging.BitmapImage Base64StringToImage(string base64EncodedImage)
    {
        // Nothing here is caught: null input, a marker-only string or invalid Base64 throws to the
        // caller.
        if (base64EncodedImage.StartsWith("unreadable-952"))
        {
            base64EncodedImage = base64EncodedImage.Replace("unreadable-962", "");
            // Drops the final character left after the marker is removed.
            base64EncodedImage = base64EncodedImage.Remove(base64EncodedImage.Length - 1);
        }
        var bytes = Convert.FromBase64String(base64EncodedImage);
        System.Windows.Media.Imaging.BitmapImage image = new System.Windows.Media.Imaging.BitmapImage();
        using (MemoryStream ms = new MemoryStream(bytes))
        {
            image.BeginInit();
            image.CacheOption = System.Windows.Media.Imaging.BitmapCacheOption.OnLoad;
            image.StreamSource = ms;
            image.EndInit();
        }
        return image;
    }
}
