/// <summary>
/// The second player, running the same code as the first.
/// </summary>
public class PlayerController2 : PlayerController
{
}
