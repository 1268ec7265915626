/// <summary>
/// Holds five achievement identifiers and one leaderboard identifier as compile-time string
/// constants, letting other code use them by name instead of literals.
/// </summary>
public static class GPGConstants
{
		public const string achievement_score_10 = "ACHIEVEMENT_SCORE_10_ID";
	
		public const string achievement_get_score_50 = "ACHIEVEMENT_GET_SCORE_50_ID";
	
		public const string achievement_get_score_30 = "ACHIEVEMENT_GET_SCORE_30_ID";
	
		public const string achievement_get_score_20 = "ACHIEVEMENT_GET_SCORE_20_ID";
	
		public const string achievement_get_score_100 = "ACHIEVEMENT_GET_SCORE_100_ID";
	
		public const string leaderboard_leaderboard = "LEADERBOARD_ID";
}
