/*
 * A subclass of Entry whose constructor adds no behaviour.
 */
namespace VorbestellAPP.Controls;

public class MyEntryClass : Entry
{
    public MyEntryClass()
    {
    }
}
