using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using Example;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Game.Tests
{
	/// <summary>A booted game in its own temporary data folder, driven by typed commands.</summary>
	public sealed class Play : IDisposable
	{
		public readonly StringWriter Output = new StringWriter();
		public readonly Host Host;
		public readonly string DataPath = Path.Combine(Path.GetTempPath(), "game-tests-" + Guid.NewGuid().ToString("N"), "data");

		/// <summary>Each finished microgame's result, as ChallengeManager reports it.</summary>
		public readonly List<bool> Results = new List<bool>();

		public Play()
		{
			// The same random draws on every run, so that a test plays the same sets and waves each time.
			UnityEngine.Random.InitState(12345);
			Host = new Host(DataPath, Output);
			Host.Boot();
			ChallengeManager.Instance.OnEndMicrogame += Results.Add;
		}

		/// <summary>Picks a microgame in the debug menu and returns once its play has started (one frame in).</summary>
		public Play StartMicrogame(string scene)
		{
			Do("load DebugMicrogames", "click " + scene);
			Assert.True(WaitForStart(), scene + " did not start");
			return this;
		}

		/// <summary>Runs frames until the next microgame starts (the between-games screen has hidden), at most 20 s.</summary>
		public bool WaitForStart()
		{
			bool started = false;
			ChallengeManager.VoidDelegate handler = () => started = true;
			ChallengeManager.Instance.OnStartMicrogame += handler;
			for (int i = 0; i < 1200 && !started; i++) Engine.Step();
			ChallengeManager.Instance.OnStartMicrogame -= handler;
			Engine.Step();
			return started;
		}

		/// <summary>Runs commands, one a line, as a person types them.</summary>
		public Play Do(params string[] lines)
		{
			foreach (string line in lines) Host.Execute(line);
			return this;
		}

		public string Log { get { return Output.ToString(); } }

		public void Dispose()
		{
			Directory.Delete(Path.GetDirectoryName(DataPath), true);
		}
	}
}
