namespace Example
{
	/// <summary>M22 Back up, second take: faster, with a parked car behind and the OK 0.1 s sooner.</summary>
	public static class BackUpv2Scene
	{
		[MicrogameScene("0006_BackUpv2", Microgame.Category.Parking, "Back up!")]
		static void Build()
		{
			BackUpv1Scene.BackUp("ParkedCar", 2f, 0.1f);
		}
	}
}
