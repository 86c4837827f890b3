using UnityEngine;
using static Example.Build;

namespace Example
{
	/// <summary>
	/// The boot root's between-games screen (PrePostGameUI) and results screen, joined to the
	/// ChallengeManager as the scene joins them.
	/// </summary>
	public static class BetweenGamesUI
	{
		public static void Build(Transform root, ChallengeManager challenges)
		{
		}
	}
}
