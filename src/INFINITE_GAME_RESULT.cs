// Endless game end conditions.
public static class INFINITE_GAME_RESULT
{
	public const int FULL_HERO_DEAD = 3;
}
