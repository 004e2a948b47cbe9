/// <summary>
/// Two enemy states; Status counts any enemy not in Death as alive.
/// </summary>
public enum EnemyState
{
	Idel,
	Death
}
