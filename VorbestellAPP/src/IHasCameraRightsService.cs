/*
 * Answers synchronously, as a bool, whether camera rights are currently held.
 */
namespace VorbestellAPP
{
    public interface IHasCameraRightsService
    {
        bool HasCameraRights();
    }
}
