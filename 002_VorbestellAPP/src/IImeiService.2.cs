using System.Threading.Tasks;

namespace VorbestellAPP
{
    /// <summary>
    /// Platform services for camera permission, app version and build number, and screen size. The
    /// async members can show a system prompt, so they are awaited.
    /// </summary>
    public interface IImeiService
    {
        void ShowRequestAccessForMediaTypeVideo();
        Task<bool> CameraRightsNotDetermined();
        Task<bool> AskForCameraRightsIfNeeded();
        bool HasCameraRights();
        string GetVersion();
        int GetBuild();
        void ChangeScreenSize();
    }
}
