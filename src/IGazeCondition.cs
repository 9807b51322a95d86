/// <summary>
/// On a gaze target: says whether the gaze may select it now.
/// </summary>
public interface IGazeCondition
{
    bool CanGazeAt();
}
