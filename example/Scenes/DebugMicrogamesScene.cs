using UnityEngine;
using static Example.Build;

namespace Example
{
	/// <summary>The debug microgame menu: one button a microgame, played in a loop.</summary>
	public static class DebugMicrogamesScene
	{
		public static void Build()
		{
		}
	}
}
