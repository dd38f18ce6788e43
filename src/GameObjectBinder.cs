/// <summary>
/// The binder of a panel's objects.
/// </summary>
public class GameObjectBinder : DORBETOR.ObjectBinder
{
}
