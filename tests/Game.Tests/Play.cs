using System;
using System.IO;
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

		public Play(bool boot = true)
		{
			Host = new Host(DataPath, Output);
			if (boot) Host.Boot();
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
