/*
 * Android implementation of IHasFullscreenModeService. Init stores the context in a static,
 * nullable field that all instances share.
 */
using System;
using VorbestellAPP.Properties;
using VorbestellAPP.Resources;

namespace VorbestellAPP.Android
{
    public class HasFullscreenModeService : Java.Lang.Object, IHasFullscreenModeService
    {
        private static global::Android.Content.Context? _context;

        public static void Init(global::Android.Content.Context context)
        {
            _context = context;
        }


        public void FullscreenModeOnOff()
        {
        }
    }
}
