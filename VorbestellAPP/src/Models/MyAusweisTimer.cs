/*
 * Binds a dispatcher timer to the guid string that AusweisTimerList looks it up by.
 */
using Microsoft.Maui.Dispatching;

namespace VorbestellAPP.Models;

public class MyAusweisTimer
{
    public string guid;
    public Microsoft.Maui.Dispatching.IDispatcherTimer ausweistimer;
}
