/*
 * Reports whether the Android camera permission is granted. Init stores the context in a static
 * field, so every instance shares it. Before Init runs, the check is skipped and the method
 * returns true.
 */
using VorbestellAPP.Models;

namespace VorbestellAPP.Android
{
    public class HasCameraRightsService : Java.Lang.Object, IHasCameraRightsService
    {
        private static global::Android.Content.Context _context;

        public static void Init(global::Android.Content.Context context)
        {
            _context = context;
        }

        public bool HasCameraRights()
        {
            bool bSuccess = true;
            if (_context != null)
            {
                try
                {
                    // If the check throws, the message is passed as both arguments to ShowError
                    // and the result stays true.
                    bSuccess = AndroidX.Core.Content.ContextCompat.CheckSelfPermission(_context, global::Android.Manifest.Permission.Camera) == global::Android.Content.PM.Permission.Granted;
                }
                catch (Exception ex)
                {
                    ErrorLogger.ShowError(ex.Message, ex.Message);
                }
            }

            return bSuccess;
        }
    }
}
