/// <summary>
/// StageDB firstAttack: 0 is the player, 1 the enemy.
/// </summary>
public enum ATTACK_SIDE
{
	_OUR = 0,
	_ENEMY = 1,
}
