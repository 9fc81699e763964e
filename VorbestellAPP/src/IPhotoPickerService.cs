namespace VorbestellAPP
{
    /// <summary>
    /// IPhotoPickerService.cs
    /// Für Profilbild auf Konto Seite entfernt und neues erstellt
    /// </summary>
    public interface IPhotoPickerService
    {
        Task<Stream?> GetImageStreamAsync();

        /// <summary>
        /// The Android version returns JPEG bytes fitted within width × height.
        /// </summary>
        Task<byte[]?> ResizeImage(byte[]? imageData, float width, float height);
    }
}
