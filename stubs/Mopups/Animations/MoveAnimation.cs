// Stand-in for Mopups' MoveAnimation: where a popup moves in from and out to.
namespace Mopups.Animations;

public enum MoveAnimationOptions
{
    Top,
}

public class MoveAnimation
{
    public MoveAnimationOptions PositionIn { get; set; }
    public MoveAnimationOptions PositionOut { get; set; }
}
