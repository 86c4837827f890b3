/*
 * Tests for the passenger and the first-run flow: the age gate, the three face photos, the camera
 * feed, the skin-tone swatches, and the tutorials the passenger talker starts. Each test boots its
 * own Play. Created walks a new player through the age gate and the three photos, so later steps
 * begin with a passenger already made. Results are read from scene components, from photo files in
 * the play's data folder, and from the reloaded save.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
	public class PassengerTests
	{
		static GameObject Named(string name) { return Engine.Objects.First(g => g.name == name); }

		/// <summary>
		/// The paths are returned in the order neutral, happy, sad, under the play's own data
		/// folder.
		/// </summary>
		static string[] Faces(Play play) { return new[] { "neutral", "happy", "sad" }.Select(f => Path.Combine(play.DataPath, f + ".jpg")).ToArray(); }

		/// <summary>A new player: past the age gate, then three photos in the passenger tab.</summary>
		static Play Created(Play play)
		{
			// Each photo click is followed by a 1 s wait; the three clicks produce the three files
			// Faces lists.
			return play.Do("type AgeInput 25", "click AgeGateAccept", "click Passenger", "wait 2",
				"click Take photo", "wait 1", "click Take photo", "wait 1", "click Take photo", "wait 1");
		}

		[Fact]
		public void ThreePhotosMakeThePassengerAndDeleteRemovesThem()
		{
			using (var play = Created(new Play()))
			{
				var passenger = Object.FindObjectOfType<Passenger>();
				// FF D8 is the JPEG start-of-image marker, so each photo was written as a JPEG.
				foreach (string file in Faces(play)) Assert.Equal(new byte[] { 0xFF, 0xD8 }, File.ReadAllBytes(file).Take(2));
				// Once the photos exist, the face renderer is on, the placeholder holder is off,
				// and the face texture is 480 wide.
				Assert.True(passenger.face.enabled);
				Assert.False(passenger.faceHolder.enabled);
				Assert.Equal(480, passenger.face.material.mainTexture.width);

				play.Do("click Preview", "wait 1", "click Challenge", "wait 1"); // the preview saves as it hides
				// Reloading shows that the created flag and the full achievement progress were
				// written to disk.
				GameSave.Instance.Load();
				Assert.True(GameSave.Instance.Data.PassengerSave.IsPassengerCreated);
				Assert.Equal(100f, GameSave.Instance.Data.AchievementSave.CreateAPassenger);

				// Deleting removes all three files, clears the flag and turns the placeholder back
				// on.
				play.Do("click Passenger", "wait 1", "click Photos", "wait 1", "click DeleteButton", "click Yes, delete");
				Assert.All(Faces(play), f => Assert.False(File.Exists(f)));
				Assert.False(GameSave.Instance.Data.PassengerSave.IsPassengerCreated);
				Assert.True(passenger.faceHolder.enabled);
			}
		}

		[Fact]
		public void ADoubleTapOnPhotosLeavesOnlyTheNewCameraPlaying()
		{
			using (var play = Created(new Play()))
			{
				var feed = Named("CameraFeed").GetComponent<UIWebCamFeed>();
				// The second Photos click comes 0.05 s after the first; afterwards the feed must
				// hold a different texture, with only that one playing.
				play.Do("click Preview", "wait 1", "click Photos", "wait 0.05");
				WebCamTexture first = feed.webCamTexture;
				play.Do("click Photos", "wait 2");
				Assert.NotSame(first, feed.webCamTexture);
				Assert.False(first.isPlaying);
				Assert.True(feed.webCamTexture.isPlaying);
			}
		}

		[Fact]
		public void SwatchesTintTheSkinAndAShakeShowsTheBonusPalette()
		{
			using (var play = Created(new Play()))
			{
				var passenger = Object.FindObjectOfType<Passenger>();
				// The swatch index is saved, and the skin material takes the matching entry of
				// skinTones.
				play.Do("click Preview", "wait 1", "click SkinTone3");
				Assert.Equal(3, GameSave.Instance.Data.PassengerSave.SkinToneIndex);
				Assert.Equal(passenger.skinTones[3], passenger.skeletonSkin.sharedMaterial.color);

				// One shake of a second (one toggle each 1.5 s) swaps the swatches to the bonus tones.
				play.Do("tilt 3 0 -1", "wait 0.5", "tilt -3 0 -1", "wait 0.5", "tilt 0 0 -1");
				// The bonus palette shifts each swatch by 5: the first swatch shows tone 5, and
				// SkinTone2 then saves and applies tone 7.
				Assert.Equal(passenger.skinTones[5], Named("SkinTone").GetComponent<PassengerSkinToneButton>().mySkinImage.color);
				play.Do("click SkinTone2");
				Assert.Equal(7, GameSave.Instance.Data.PassengerSave.SkinToneIndex);
				Assert.Equal(passenger.skinTones[7], passenger.baseHandLeft.color);
			}
		}

		[Fact]
		public void FirstBootStartsTheFirstTutorialOnceTheAgeGateCloses()
		{
			using (var play = new Play())
			{
				var talker = PassengerTalker.Instance;
				Camera camera = Named("PassengerCamera").GetComponent<Camera>();
				play.Do("wait 1");
				// The passenger camera sits at depth 1 behind the gate, rises to 16 while the
				// talker speaks, and drops back to 1 when it closes.
				Assert.Equal(1f, camera.depth);
				play.Do("type AgeInput 25", "click AgeGateAccept", "wait 1");
				Assert.StartsWith("Hi, I", talker.text.text);
				Assert.True(talker.anim.GetBool("TurnOn"));
				Assert.Equal(16f, camera.depth);
				// Exactly one entry equal to 0: the first tutorial was recorded once.
				Assert.Single(GameSave.Instance.Data.PlayerSave.TutorialsPerformed, 0);

				// Five clicks step the talker through its lines until it turns off.
				for (int i = 0; i < 5; i++) play.Do("click PassengerTalker");
				Assert.False(talker.anim.GetBool("TurnOn"));
				Assert.Equal(1f, camera.depth);
				// Starting tutorial 0 again adds no second record, and the analytics line is still
				// logged only once.
				talker.StartTutorial(0);
				Assert.Single(GameSave.Instance.Data.PlayerSave.TutorialsPerformed, 0);
				Assert.Single(play.Log.Split('\n'), l => l.StartsWith("Analytics: T1 - Challenge Menu"));
			}
		}

		[Fact]
		public void TheWinThatUnlocksTheMegaSetStartsItsTutorialAndASwipeToItsButtonTheNext()
		{
			using (var play = new Play())
			{
				var talker = PassengerTalker.Instance;
				// With one set left until unlock, finishing this set unlocks the mega set.
				GameSave.Instance.Data.MegaChallengeSetSave.ChallengeSetsUntilUnlock = 1;
				GameSave.Instance.Data.ChallengeSetSave.CurrentChallengeSet = new ChallengeSet(3, new[] { new Microgame(Example.Scenes.Definitions["0014_Eat"]) });
				play.Do("click Normal", "wait 1", "click Play", "click Let's go");
				Assert.True(play.WaitForStart());
				// Three Food clicks play the Eat game; the 8 s wait lets the set end before
				// Continue returns to the menu.
				play.Do("click Food", "click Food", "click Food", "wait 8", "click Continue", "wait 1");
				Assert.StartsWith("Hey look! Because you finished", talker.text.text);
				play.Do("press 375 667", "move 300 667", "release", "wait 1");
				Assert.StartsWith("Mega Challenges are tougher", talker.text.text);
				// The swipe moved on to the next tutorial, recorded as 5.
				Assert.Contains(5, GameSave.Instance.Data.PlayerSave.TutorialsPerformed);
			}
		}

		[Fact]
		public void TheAgeGateTakesOnlyAgesFrom1To129()
		{
			using (var play = new Play())
			{
				// The empty string, 0 and 130 all fall outside 1 to 129; each shows the error and
				// leaves the age at 0, and the error is closed before the next try.
				foreach (string age in new[] { "", "0", "130" })
				{
					play.Do("type AgeInput " + age, "click AgeGateAccept");
					Assert.True(Named("AgeGateError").activeSelf, "age '" + age + "'");
					Assert.Equal(0, GameSave.Instance.Data.PlayerSave.PlayerAge);
					play.Do("click AgeGateErrorClose");
				}
				Assert.True(Named("AgeGate").activeSelf);
				play.Do("type AgeInput 25", "click AgeGateAccept");
				Assert.False(Named("AgeGate").activeSelf);
				// Reloading shows that the accepted age reached disk.
				GameSave.Instance.Load();
				Assert.Equal(25, GameSave.Instance.Data.PlayerSave.PlayerAge);
			}
		}
	}
}
