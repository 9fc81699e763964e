namespace VorbestellAPP
{
    public interface IPhotoPickerService
    {
        Task<Stream> GetImageStreamAsync();

        /// <summary>
        /// The default body returns null. Implementations that resize images override it.
        /// </summary>
        Task<byte[]> ResizeImage(byte[] imageData, float width, float height)
        {
            return null;
        }
    }
}
