using UnityEngine;
using static Example.Build;

namespace Example
{
	/// <summary>The main menu: the quick-nav bar with its three tabs, the header and the footer.</summary>
	public static class MainMenuScene
	{
		public static void Build()
		{
			Transform canvas = Ui("Canvas").transform;
		}
	}
}
