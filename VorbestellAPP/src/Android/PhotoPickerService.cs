/*
 * Opens Android's content chooser to pick an image, and scales image bytes to fit a box while
 * keeping the aspect ratio. GetImageStreamAsync returns the task of a new TaskCompletionSource
 * stored on MainActivity.Instance, so the caller waits until that source is completed.
 */
using VorbestellAPP.Models;
using global::Android.Graphics;
using global::Android.Content;

namespace VorbestellAPP.Android
{
    /// <summary>
    /// Für das Profilbild auf der Konto Seite.
    /// </summary>
    public class PhotoPickerService : IPhotoPickerService
    {
        public Task<Stream?> GetImageStreamAsync()
        {
            Intent intent = new Intent();
            intent.SetType("image/*");
            intent.SetAction(Intent.ActionGetContent);
            // The source is created after the chooser starts. Each call replaces any earlier
            // source on the shared instance.
            MainActivity.Instance!.StartActivityForResult(Intent.CreateChooser(intent, "Select Photo"), MainActivity.PickImageId);

            MainActivity.Instance.PickImageTaskCompletionSource = new TaskCompletionSource<Stream?>();
            return MainActivity.Instance.PickImageTaskCompletionSource.Task;
        }

        public async Task<byte[]?> ResizeImage(byte[]? imageData, float width, float height)
        {
            return ResizeImageAndroid(imageData, width, height);
        }

        public void SetScaleFactor(Bitmap image, ref float maxH, ref float maxW)
        {
            float scaleFactorW = maxW / image.Width;
            float scaleFactorH = maxH / image.Height;
            // Takes the smaller factor so both sides fit. For example, a 2000x1000 image in a
            // 500x500 box gives factors 0.25 and 0.5, so the scale is 0.25 and the result is
            // 500x250. Small images are enlarged.
            float scale = (scaleFactorH > scaleFactorW) ? scaleFactorW : scaleFactorH;

            maxW = image.Width * scale;
            maxH = image.Height * scale;
        }

        public byte[]? ResizeImageAndroid(byte[]? imageData, float width, float height)
        {
            // Load the bitmap
            Bitmap? originalImage = imageData == null ? null : BitmapFactory.DecodeByteArray(imageData, 0, imageData.Length);
            // Data that is no decodable image gives no resized image.
            if (originalImage == null) return null;

            // height is passed as maxH and width as maxW, and both are overwritten with the scaled
            // size.
            SetScaleFactor(image: originalImage!, ref height, ref width);

            // The float sizes are truncated to int, and filtering is off.
            Bitmap resizedImage = Bitmap.CreateScaledBitmap(originalImage!, (int)width, (int)height, false);

            // Save the resized bitmap to a byte[]
            using (MemoryStream ms = new MemoryStream())
            {
                // Always writes JPEG at quality 100, so any transparency is dropped.
                resizedImage.Compress(Bitmap.CompressFormat.Jpeg, 100, ms);
                // Both bitmaps hold native memory until they are recycled.
                originalImage.Recycle();
                resizedImage.Recycle();
                return ms.ToArray();
            }
        }

    }
}
