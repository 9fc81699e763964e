/*
 * Button subclass that adds no behavior of its own.
 */
using Microsoft.Maui.Controls;
using Microsoft.Maui.Graphics;

namespace VorbestellAPP
{
    public class WrappedButtonClass : Button
    {
        public WrappedButtonClass()
        {
        }
    }
}
