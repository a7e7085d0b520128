/// <summary>
/// A subclass of mPlayer that adds no members of its own.
/// </summary>
public class ChokerPlayer : mPlayer {
}
