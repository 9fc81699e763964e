/*
 * Contract of a service that switches full-screen mode on or off.
 */
namespace VorbestellAPP
{
    public interface IHasFullscreenModeService
    {
        void FullscreenModeOnOff();
    }
}
