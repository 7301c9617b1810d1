/// <summary>
/// A subject that is touched through a TouchableComponent.
/// </summary>
public class BaseTouchable : Subject
{
}
