/// <summary>
/// Holds two string constants: an achievement event and a leaderboard identifier.
/// </summary>
public static class ZombieBlockadeConstants
{
	public const string event_kill_100_zombies_in_one_round = "YOUR_ACHIEVEMENT_ID";

	public const string leaderboard_top_zombie_blockader = "YOUR_LEADERBOARD_ID";
}
