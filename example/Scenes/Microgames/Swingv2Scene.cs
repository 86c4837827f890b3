namespace Example
{
	/// <summary>M23 Swing into the space, second version: from the right, the tap checked by a BoundsChecker.</summary>
	public static class Swingv2Scene
	{
		[MicrogameScene("0094_Swingv2", Microgame.Category.Parking, "Stop in the space!")]
		static void Build()
		{
			SwingScene.Car(true);
		}
	}
}
