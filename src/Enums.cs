/// <summary>
/// What the player is doing; PlayerController's Update moves the player by it.
/// </summary>
public enum PlayerStates
{
	Idle,
	Run,
	Jump,
	Parachute,
	Surf,
	Down,
	Dead
}

public enum ItemType
{
	None,
	Skateboard,
	Rhino,
	Protect,
	Magnet,
	FlyingCarpet,
	Bird,
	Apple
}

public enum Direction
{
	UP,
	DOWN,
	LEFT,
	RIGHT
}

public enum EnemyType
{
	Wave,
	RollingStone
}

public enum ObstacleType
{
	Rock,
	StoneColumn,
	Cliff,
	Fire,
	WoodBox,
	BridgeCollapsed,
	Vines,
	Springs,
	River
}

public enum GAME_FINISH
{
	None,
	Victory
}

/// <summary>
/// What a rewarded video grants, set in Modules.typeRewardVideo before it is shown.
/// </summary>
public enum type_RewardAds
{
	Reborn,
	Goldx200,
	spinMenu,
	spinMainGame
}
