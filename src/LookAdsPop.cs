/// <summary>
/// The popup that offers a video for coins when there are too few for a hint.
/// </summary>
public class LookAdsPop : Popup
{
}
