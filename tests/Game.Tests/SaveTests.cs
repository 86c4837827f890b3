/*
 * Checks that a save writes SaveData.dat into the play's folder and that a reboot restores its
 * values.
 */
using System.IO;
using Xunit;

namespace Game.Tests
{
	public class SaveTests
	{
		[Fact]
		public void SaveLandsInTheDataFolderAndTheNextBootLoadsIt()
		{
			using (var play = new Play())
			{
				GameSave.Instance.Data.PlayerSave.Coins = 1234;
				GameSave.Instance.Data.PassengerSave.SkinToneIndex = 2;
				GameSave.Instance.Save();
				Assert.True(File.Exists(Path.Combine(play.DataPath, "SaveData.dat")));

				// Booting again in the same folder reads the file back.
				play.Host.Boot();
				Assert.Equal(1234, GameSave.Instance.Data.PlayerSave.Coins);
				Assert.Equal(2, GameSave.Instance.Data.PassengerSave.SkinToneIndex);
			}
		}
	}
}
