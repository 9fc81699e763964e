/*
 * Android-side bridge class with one method that takes a Rechtliches view object.
 */
using VorbestellAPP.Models;

namespace VorbestellAPP.Android
{
    public class BrowserJavaScriptNativeBridge
    {
        public void LoadDocumentURLFromBrowser(Views.Rechtliches objLegal)
        {
        }
    }
}
