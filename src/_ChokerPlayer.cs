/// <summary>
/// An mPlayer that adds nothing, so it behaves exactly as mPlayer does.
/// </summary>
public class _ChokerPlayer : mPlayer {
}
