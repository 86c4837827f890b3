using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;

namespace Example
{
	/// <summary>
	/// Marks a static, parameterless method that builds one microgame scene, and the data of its
	/// MicrogameDefinition. Mega games go into the starting mega list instead of the microgame lists.
	/// </summary>
	[AttributeUsage(AttributeTargets.Method)]
	public sealed class MicrogameSceneAttribute : Attribute
	{
		public readonly string Scene;
		public readonly Microgame.Category Category;
		public readonly string Instruction;
		public bool Mega;

		public MicrogameSceneAttribute(string scene, Microgame.Category category, string instruction)
		{
			Scene = scene;
			Category = category;
			Instruction = instruction;
		}
	}

	/// <summary>
	/// The build settings: every scene by name in build order, and the data assets the scenes share
	/// (made anew at each boot, as the engine loads them).
	/// </summary>
	public static class Scenes
	{
		public const string Boot = "Boot";
		public const string MainMenu = "MainMenu";
		public const string Empty = "EmptyScene";
		public const string DebugMicrogames = "DebugMicrogames";

		/// <summary>Every microgame definition, sorted by scene name (ChallengeManager.MicrogameList).</summary>
		public static MicrogameDefinitionList MicrogameList { get; private set; }

		public static MicrogameDefinitionList MegagameList { get; private set; }

		public static ChallengeSetDefinition TutorialSet { get; private set; }

		/// <summary>The microgames a new player has: the tutorial set's and a few more; trunks give the rest.</summary>
		public static MicrogameDefinitionList StartingMicrogameList { get; private set; }

		public static Dictionary<string, MicrogameDefinition> Definitions { get; private set; }

		static IEnumerable<(MethodInfo build, MicrogameSceneAttribute info)> Microgames()
		{
			return typeof(Scenes).Assembly.GetTypes()
				.SelectMany(t => t.GetMethods(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic))
				.Select(m => (m, m.GetCustomAttribute<MicrogameSceneAttribute>()))
				.Where(x => x.Item2 != null)
				.OrderBy(x => x.Item2.Scene, StringComparer.Ordinal);
		}

		public static void Register()
		{
			Engine.RegisterScene(Boot, BootScene.Build);
			Engine.RegisterScene(MainMenu, MainMenuScene.Build);
			Engine.RegisterScene(Empty, () => { });
			Engine.RegisterScene(DebugMicrogames, DebugMicrogamesScene.Build);
			Engine.RegisterScene("DebugTools", DebugToolsScene.Build);
			Definitions = new Dictionary<string, MicrogameDefinition>();
			foreach (var (build, info) in Microgames())
			{
				Engine.RegisterScene(info.Scene, () => build.Invoke(null, null));
				Definitions[info.Scene] = Build.Asset<MicrogameDefinition>(info.Scene, d =>
				{
					d.GameCategory = info.Category;
					d.Instruction = info.Instruction;
					d.UnlocalizedName = info.Instruction;
				});
			}
			var normal = Microgames().Where(x => !x.info.Mega).Select(x => Definitions[x.info.Scene]).ToList();
			var mega = Microgames().Where(x => x.info.Mega).Select(x => Definitions[x.info.Scene]).ToList();
			MicrogameList = Build.Asset<MicrogameDefinitionList>("MicrogameList", l => l.Microgames = normal);
			MegagameList = Build.Asset<MicrogameDefinitionList>("MegagameList", l => l.Microgames = mega);
			// The first set a new player meets: four games, no events, so that the game trimmer a new
			// player holds (it starts a set at game 3) leaves one to play.
			TutorialSet = Build.Asset<ChallengeSetDefinition>("TutorialChallengeSet", s =>
			{
				s.Microgames = normal.Take(4).ToList();
				s.Events = s.Microgames.Select(m => ChallengeSet.ChallengeEvent.None).ToList();
				s.StartingLives = 3;
			});
			// Nine games: the tutorial set's, then the next by name; three in each trunk's pool.
			StartingMicrogameList = Build.Asset<MicrogameDefinitionList>("StartingMicrogameList", l =>
				l.Microgames = TutorialSet.Microgames.Union(normal).Take(9).ToList());
		}
	}
}
