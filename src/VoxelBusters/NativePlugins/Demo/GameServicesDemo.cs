/*
 * Declares the state of an NPDisabledFeatureDemo subclass. It holds a serialized leaderboard time
 * scope, the current leaderboard and its IDs, indices that start at -1 over empty GID lists, and a
 * serialized limit of 20 score results.
 */
using UnityEngine;
using VoxelBusters.Utility;

namespace VoxelBusters.NativePlugins.Demo
{
	public class GameServicesDemo : NPDisabledFeatureDemo 
	{
		#region Fields

		[SerializeField]
		[Header ("Leaderboard Properties")]
		private eLeaderboardTimeScope									m_timeScope;
		private Leaderboard											m_curLeaderboard				= null;
		private string 												m_curLeaderboardGID				= null;		
		private string 												m_curAchievementGID				= null;		

		private int 												m_curLeaderboardGIDIndex		= -1;
		private string[]											m_leaderboardGIDList			= new string[]{};
		
		private int 												m_curAchievementGIDIndex		= -1;
		private string[]											m_achievementGIDList			= new string[]{};
		
		[SerializeField]
		private int 												m_maxScoreResults				= 20;
		
		#endregion
	}
}
