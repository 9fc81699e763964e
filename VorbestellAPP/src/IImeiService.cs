using System.Threading.Tasks;

namespace VorbestellAPP
{
    /// <summary>
    /// IImeiService.cs
    /// Platform services for camera permission, app version and build number, and screen size. The
    /// async members can show a system prompt, so they are awaited.
    /// </summary>
    public interface IImeiService
    {
        /// <summary>
        /// build in IImeiService
        /// </summary>
        void ShowRequestAccessForMediaTypeVideo();

        /// <summary>
        /// build in IImeiService
        /// </summary>
        /// <returns></returns>
        Task<bool> CameraRightsNotDetermined();

        /// <summary>
        /// build in IImeiService
        /// </summary>
        /// <returns></returns>
        Task<bool> AskForCameraRightsIfNeeded();

        /// <summary>
        /// build in IImeiService
        /// </summary>
        /// <returns></returns>
        bool HasCameraRights();

        /// <summary>
        /// build in IImeiService
        /// </summary>
        /// <returns></returns>
        string GetVersion();

        /// <summary>
        /// build in IImeiService
        /// </summary>
        /// <returns></returns>
        int GetBuild();

        /// <summary>
        /// build in IImeiService
        /// </summary>
        void SetStatusBarColors();

        /// <summary>
        /// build in IImeiService
        /// </summary>
        void ChangeScreenSize();

    }
}
