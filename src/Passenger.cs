/*
 * Drives a passenger character made of a Spine skeleton and sprite parts: it picks skeleton
 * animations, swaps the face to match each animation's mood, and tints the skin. The face comes
 * from three saved photos when all of them load, and otherwise from host sprites with the hat
 * hidden. Update cycles random idle animations while idle mode is on, and setting any non-idle
 * animation turns idle mode off. PlayHappy and PlaySad escalate through numbered variants using a
 * shared happiness counter that idle animations reset, while demo mode chains animations from the
 * Spine completion event.
 */
using UnityEngine;
using UnityEngine.SocialPlatforms;
using Spine.Unity;

public class Passenger : MonoBehaviour
{
	public enum PassengerAnimation {
		Idle,
		Idle2,
		Idle3,
		Idle4,
		Idle5,
		Happy,
		Happy2,
		Happy3,
		Happy4,
		Happy5,
		Sad,
		Sad2,
		Sad3,
		Sad4,
		Anxious,
		Distraught,
		Excited,
		JumpHigh,
		PreGameIdle,
	}

	public enum PassengerFaces {
		Neutral,
		Happy,
		Sad,
	}

	private PassengerAnimation currentAnimation;
	public PassengerAnimation CurrentAnimation {
		get {
			return currentAnimation;
		}
		// Besides storing the value, the setter chooses the face. Happy, excited and jump
		// animations show the happy face, sad, anxious and distraught animations show the sad
		// face, and PreGameIdle shows the neutral face; these three groups also stop the idle
		// cycle. Every other value, the Idle variants, shows neutral or happy at even odds and
		// resets happinessLevel, so a happy or sad streak restarts after idling.
		private set {
			currentAnimation = value;
			if (currentAnimation == PassengerAnimation.Happy || currentAnimation == PassengerAnimation.Happy2 || currentAnimation == PassengerAnimation.Happy3 || currentAnimation == PassengerAnimation.Happy4 || currentAnimation == PassengerAnimation.Happy5 || currentAnimation == PassengerAnimation.Excited || currentAnimation == PassengerAnimation.JumpHigh) {
				if (useHostFace)
					faceHolder.sprite = hostHappy;
				else
					facePicMaterial.mainTexture = happyFace;

				doIdleMode = false;
			} else if (currentAnimation == PassengerAnimation.Sad || currentAnimation == PassengerAnimation.Sad2 || currentAnimation == PassengerAnimation.Sad3 || currentAnimation == PassengerAnimation.Sad4 || currentAnimation == PassengerAnimation.Distraught || currentAnimation == PassengerAnimation.Anxious) {
				if (useHostFace)
					faceHolder.sprite = hostSad;
				else
					facePicMaterial.mainTexture = sadFace;
				doIdleMode = false;
			} else if (currentAnimation == PassengerAnimation.PreGameIdle) {
				if (useHostFace)
					faceHolder.sprite = hostNeutral;
				else
					facePicMaterial.mainTexture = neutralFace;

				doIdleMode = false;
			} else {
				float r = Random.Range(0.0f, 1.0f);
				if (useHostFace) {
					if (r < 0.5f)
						faceHolder.sprite = hostNeutral; 
					else
						faceHolder.sprite = hostHappy;
				} else {
					if	(r < 0.5f)
						facePicMaterial.mainTexture = neutralFace;
					else
						facePicMaterial.mainTexture = happyFace;
				}
				happinessLevel = 0;
			}
		}
	}
	public SkeletonAnimation skeleton;
	/// <summary>
	/// The face renderer's own material, taken in Start; photo textures are assigned to its
	/// mainTexture.
	/// </summary>
	private Material facePicMaterial;
	public MeshRenderer skeletonSkin;
	public MeshRenderer face;

	[Space(15)]
	public SpriteRenderer faceHolder;
	public SpriteRenderer hair;
	public SpriteRenderer hat;
	public SpriteRenderer body;
	public SpriteRenderer waist;
	public SpriteRenderer holdable;

	public SpriteRenderer rightForearm;
	public SpriteRenderer leftForearm;
	public SpriteRenderer rightUpperarm;
	public SpriteRenderer leftUpperarm;
	public SpriteRenderer rightThigh;
	public SpriteRenderer leftThigh;
	public SpriteRenderer rightLeg;
	public SpriteRenderer leftLeg;
	public SpriteRenderer rightFoot;
	public SpriteRenderer leftFoot;

	[Space(15)]
	public SpriteRenderer baseHandLeft;
	public SpriteRenderer baseHandRight;
	public SpriteRenderer baseForearmLeft;
	public SpriteRenderer baseForearmRight;
	public SpriteRenderer baseUpperarmLeft;
	public SpriteRenderer baseUpperarmRight;

	[Space(15)]
	public Sprite hostHappy;
	public Sprite hostSad;
	public Sprite hostNeutral;

	[Space(15)]
	public float minIdleAnimTime = 3.0f;
	public float maxIdleAnimTime = 6.0f;

	[Space(15)]
	public Color[] skinTones;
	/// <summary>
	/// Index into skinTones that SetHostSkinTone applies whenever the host face is shown.
	/// </summary>
	public int hostSkinToneIndex = 0;
	public int bonusSkinTonesStartIndex = 0;

	private Texture2D happyFace;
	private Texture2D sadFace;
	private Texture2D neutralFace;
	private string filePathRoot;
	private float faceAspectRatio;

	private bool useHostFace = false;
	private bool hasPlayerHappyFace = false;
	private bool hasPlayerSadFace = false;
	private bool hasPlayerNeutralFace = false;

	/// <summary>
	/// Positive values count consecutive PlayHappy calls, negative values count consecutive PlaySad
	/// calls, and 0 means no streak.
	/// </summary>
	private int happinessLevel = 0;

	private bool doIdleMode = true;
	/// <summary>
	/// A value of 0 means no idle animation is running, so Update picks a new one.
	/// </summary>
	private float idleStartTime = 0.0f;
	private float idleRandDuration;
	private int randIdleAnim = 0;

	private bool doDemo = false;
	private int demoAnimationCounter = 0;

	void Start() {
		filePathRoot = Application.persistentDataPath + "/";
		// Renderer.material gives this renderer its own material copy, so photo textures assigned
		// to it stay on this face.
		facePicMaterial = face.material;
		LoadFaceTextures ();
		if (GameSave.Instance != null) {
			if (GameSave.Instance.Data.PassengerSave.IsPassengerCreated) {
				// A saved passenger gets its saved skin tone, and otherwise the host tone.
				// LoadFaceTextures, called just above, may already have changed the saved flag.
				UpdateSkinTone(GameSave.Instance.Data.PassengerSave.SkinToneIndex);
			} else {
				SetHostSkinTone();
			}
		} else {
			SetHostSkinTone();
		}
		// Subscribes once here; OnAnimationComplete only acts while demo mode is on.
		skeleton.state.Complete += OnAnimationComplete;
	}

	void Update() {
		if (doIdleMode) {
			if (idleStartTime == 0.0f) {
				idleStartTime = Time.time;
				// The float duration lies between the min and max idle times. The integer
				// Random.Range excludes its upper bound, so it returns 0 to 4, one value for each
				// of the five idle animations.
				idleRandDuration = Random.Range(minIdleAnimTime, maxIdleAnimTime);
				randIdleAnim = Random.Range(0, 5);
				switch (randIdleAnim) {
				case 0:
					PlayAnimation(PassengerAnimation.Idle);
					break;
				case 1:
					PlayAnimation(PassengerAnimation.Idle2);
					break;
				case 2:
					PlayAnimation(PassengerAnimation.Idle3);
					break;
				case 3:
					PlayAnimation(PassengerAnimation.Idle4);
					break;
				default:
					PlayAnimation(PassengerAnimation.Idle5);
					break;
				}
			}

			if (Time.time - idleStartTime >= idleRandDuration) {
				// Resetting to 0 makes the next frame choose another idle animation and duration.
				idleStartTime = 0;
			}
		}
	}

	public void LoadFaceTextures()
	{
		// The 2x2 textures are placeholders; LoadImage replaces their size and contents with the
		// decoded photo.
		if (happyFace == null)
			happyFace = new Texture2D(2, 2);
		if (sadFace == null)
			sadFace = new Texture2D(2, 2);
		if (neutralFace == null)
			neutralFace = new Texture2D(2, 2);

		// Happy
		byte[] photoBytes = SimplePhotoTaker.LoadPhoto(filePathRoot +  "happy.jpg");
		// A null result counts as no photo for that expression and clears its flag.
		if (photoBytes != null) {
			happyFace.LoadImage(photoBytes);
			hasPlayerHappyFace = true;
		} else {
			hasPlayerHappyFace = false;
		}
		
		// Sad
		photoBytes = SimplePhotoTaker.LoadPhoto(filePathRoot + "sad.jpg");
		if (photoBytes != null) {
			sadFace.LoadImage (photoBytes);
			hasPlayerSadFace = true;
		} else {
			hasPlayerSadFace = false;
		}

		// Neutral
		photoBytes = SimplePhotoTaker.LoadPhoto(filePathRoot +  "neutral.jpg");
		if (photoBytes != null) {
			neutralFace.LoadImage(photoBytes);
			hasPlayerNeutralFace = true;
		} else {
			hasPlayerNeutralFace = false;
		}

		// If any of the face pics are missing, revert to host face for all faces
		if (hasPlayerHappyFace == false || hasPlayerSadFace == false || hasPlayerNeutralFace == false) {
			useHostFace = true;
			face.enabled = false;
			faceHolder.enabled = true;
			hat.enabled = false;
			SetHostSkinTone();

			if (GameSave.Instance != null) {
				// Clearing IsPassengerCreated makes the next Start use the host skin tone.
				GameSave.Instance.Data.PassengerSave.IsPassengerCreated = false;
			}
		} else {
			useHostFace = false;
			face.enabled = true;
			faceHolder.enabled = false;
			hat.enabled = true;

			if (GameSave.Instance != null) {
				// Reapplies the saved tone index, which UpdateSkinTone clamps to 0 if it is out of
				// range and then writes back.
				UpdateSkinTone(GameSave.Instance.Data.PassengerSave.SkinToneIndex);
				GameSave.Instance.Data.PassengerSave.IsPassengerCreated = true;
			}
		}
	}

	public void LoadFaceTexture(PassengerFaces expression)
	{
		if (happyFace == null)
			happyFace = new Texture2D(2, 2);
		if (sadFace == null)
			sadFace = new Texture2D(2, 2);
		if (neutralFace == null)
			neutralFace = new Texture2D(2, 2);

		// Happy
		if (expression == PassengerFaces.Happy) {
			byte[] photoBytes = SimplePhotoTaker.LoadPhoto(filePathRoot +  "happy.jpg");
			// Flags are only set here and never cleared, so a photo loaded earlier still counts
			// when this call finds none.
			if (photoBytes != null) {
				happyFace.LoadImage(photoBytes);
				hasPlayerHappyFace = true;
			}
		} else if (expression == PassengerFaces.Sad) {
			byte[] photoBytes = SimplePhotoTaker.LoadPhoto(filePathRoot +  "sad.jpg");
			if (photoBytes != null) {
				sadFace.LoadImage(photoBytes);
				hasPlayerSadFace = true;
			}
		} else if (expression == PassengerFaces.Neutral) {
			// Neutral
			byte[] photoBytes = SimplePhotoTaker.LoadPhoto(filePathRoot +  "neutral.jpg");
			if (photoBytes != null) {
				neutralFace.LoadImage(photoBytes);
				hasPlayerNeutralFace = true;
			}
		}

		if (hasPlayerHappyFace == false || hasPlayerSadFace == false || hasPlayerNeutralFace == false) {
			useHostFace = true;
			face.enabled = false;
			faceHolder.enabled = true;
			hat.enabled = false;
			SetHostSkinTone();

			if (GameSave.Instance != null) {
				GameSave.Instance.Data.PassengerSave.IsPassengerCreated = false;
			}
		} else {
			useHostFace = false;
			face.enabled = true;
			faceHolder.enabled = false;
			hat.enabled = true;

			if (GameSave.Instance != null) {
				UpdateSkinTone(GameSave.Instance.Data.PassengerSave.SkinToneIndex);
				GameSave.Instance.Data.PassengerSave.IsPassengerCreated = true;

				if (LeaderboardManager.Instance != null) {
					// Sent on every call that finds all three photos present, not only the first.
					LeaderboardManager.Instance.SubmitAchievement(LeaderboardManager.AchievementName.CreateAPassenger, 100.0f);
				}
			}
		}
		// Reassigning the current animation reruns the setter, so the visible face switches to the
		// new source at once. For an Idle value, this also rerolls neutral or happy and resets
		// happinessLevel.
		CurrentAnimation = currentAnimation;
	}

	public void UpdateSkinTone(int skinToneIndex) {
		if (skinToneIndex < 0 || skinToneIndex >= skinTones.Length) {
			skinToneIndex = 0;						// default to first tone in case of out of range value.	
			Debug.Log("Trying to set a skin tone out of range. Setting to 0.");
		}

		// sharedMaterial changes the material asset itself, so every renderer using that material
		// takes this tint.
		skeletonSkin.sharedMaterial.SetColor("_Color", skinTones[skinToneIndex]);

		baseHandLeft.color = skinTones [skinToneIndex];
		baseHandRight.color = skinTones [skinToneIndex];
		baseForearmLeft.color = skinTones [skinToneIndex];
		baseForearmRight.color = skinTones [skinToneIndex];
		baseUpperarmLeft.color = skinTones [skinToneIndex];
		baseUpperarmRight.color = skinTones [skinToneIndex];

		if (GameSave.Instance != null) {
			// Stores the clamped index, so an out-of-range request is saved as 0.
			GameSave.Instance.Data.PassengerSave.SkinToneIndex = skinToneIndex;
		}
	}

	public void SetHostSkinTone() {
		// Unlike UpdateSkinTone, this leaves the saved skin tone index unchanged.
		skeletonSkin.sharedMaterial.SetColor("_Color", skinTones[hostSkinToneIndex]);
		
		baseHandLeft.color = skinTones [hostSkinToneIndex];
		baseHandRight.color = skinTones [hostSkinToneIndex];
		baseForearmLeft.color = skinTones [hostSkinToneIndex];
		baseForearmRight.color = skinTones [hostSkinToneIndex];
		baseUpperarmLeft.color = skinTones [hostSkinToneIndex];
		baseUpperarmRight.color = skinTones [hostSkinToneIndex];
	}

	void OnAnimationComplete(Spine.TrackEntry entry) {
		if (doDemo) {
			// Each completion advances the sequence Happy, Happy, Sad, PreGameIdle and then starts
			// again from the beginning.
			if (demoAnimationCounter == 0) {
				PlayAnimation(PassengerAnimation.Happy);
			} else if (demoAnimationCounter == 1) {
				PlayAnimation(PassengerAnimation.Happy);
			} else if (demoAnimationCounter == 2) {
				PlayAnimation(PassengerAnimation.Sad);
			} else if (demoAnimationCounter == 3) {
				PlayAnimation(PassengerAnimation.PreGameIdle);
			}

			demoAnimationCounter++;
			if (demoAnimationCounter > 3) {
				demoAnimationCounter = 0;
			}
		}
	}

	public void PlayAnimation(PassengerAnimation anim) {
		if (anim == PassengerAnimation.Happy) {
			skeleton.AnimationName = "happy1_anim";
			CurrentAnimation = PassengerAnimation.Happy;
		} else if (anim == PassengerAnimation.Happy2) {
			skeleton.AnimationName = "happy2_anim";
			CurrentAnimation = PassengerAnimation.Happy2;
		} else if (anim == PassengerAnimation.Happy3) {
			skeleton.AnimationName = "happy3_anim";
			CurrentAnimation = PassengerAnimation.Happy3;
		} else if (anim == PassengerAnimation.Happy4) {
			skeleton.AnimationName = "happy4_anim";
			CurrentAnimation = PassengerAnimation.Happy4;
		} else if (anim == PassengerAnimation.Happy5) {
			skeleton.AnimationName = "happy5_anim";
			CurrentAnimation = PassengerAnimation.Happy5;
		} else if (anim == PassengerAnimation.Sad) {
			skeleton.AnimationName = "sad1_anim";
			CurrentAnimation = PassengerAnimation.Sad;
		} else if (anim == PassengerAnimation.Sad2) {
			skeleton.AnimationName = "sad2_anim";
			CurrentAnimation = PassengerAnimation.Sad2;
		} else if (anim == PassengerAnimation.Sad3) {
			skeleton.AnimationName = "sad3_anim";
			CurrentAnimation = PassengerAnimation.Sad3;
		} else if (anim == PassengerAnimation.Sad4) {
			skeleton.AnimationName = "sad4_anim";
			CurrentAnimation = PassengerAnimation.Sad4;
		} else if (anim == PassengerAnimation.Idle) {
			skeleton.AnimationName = "idle1_anim";
			CurrentAnimation = PassengerAnimation.Idle;
		} else if (anim == PassengerAnimation.Idle2) {
			skeleton.AnimationName = "idle2_anim";
			CurrentAnimation = PassengerAnimation.Idle2;
		} else if (anim == PassengerAnimation.Idle3) {
			skeleton.AnimationName = "idle3_anim";
			CurrentAnimation = PassengerAnimation.Idle3;
		} else if (anim == PassengerAnimation.Idle4) {
			skeleton.AnimationName = "idle4_anim";
			CurrentAnimation = PassengerAnimation.Idle4;
		} else if (anim == PassengerAnimation.Idle5) {
			skeleton.AnimationName = "idle5_anim";
			CurrentAnimation = PassengerAnimation.Idle5;
		} else if (anim == PassengerAnimation.Excited) {
			skeleton.AnimationName = "excited_anim";
			CurrentAnimation = PassengerAnimation.Excited;
		} else if (anim == PassengerAnimation.Anxious) {
			skeleton.AnimationName = "anxious_anim";
			CurrentAnimation = PassengerAnimation.Anxious;
		} else if (anim == PassengerAnimation.Distraught) {
			skeleton.AnimationName = "distraught_anim";
			CurrentAnimation = PassengerAnimation.Distraught;
		} else if (anim == PassengerAnimation.JumpHigh) {
			skeleton.AnimationName = "jumphigh_anim";
			CurrentAnimation = PassengerAnimation.JumpHigh;
		} else if (anim == PassengerAnimation.PreGameIdle) {
			// PreGameIdle reuses the idle1 skeleton animation; only the face and the stopped idle
			// cycle differ from Idle.
			skeleton.AnimationName = "idle1_anim";
			CurrentAnimation = PassengerAnimation.PreGameIdle;
		}
	}

	public void PlayHappy() {
		// Example: from 0 or any sad level, the first call gives 1 and plays Happy, and the next
		// gives 2 and plays Happy2. At 5 and above, every call plays Happy5.
		if (happinessLevel <= 0)
			happinessLevel = 1;
		else
			happinessLevel++;

		switch (happinessLevel) {
		case 1:
			PlayAnimation (PassengerAnimation.Happy);
			break;
		case 2:
			PlayAnimation (PassengerAnimation.Happy2);
			break;
		case 3:
			PlayAnimation (PassengerAnimation.Happy3);
			break;
		case 4:
			PlayAnimation (PassengerAnimation.Happy4);
			break;
		default:
			PlayAnimation (PassengerAnimation.Happy5);
			break;
		}
	}

	public void PlaySad() {
		// Example: from 0 or any happy level, the first call gives -1 and plays Sad. Levels of -4
		// and below all play Sad4.
		if (happinessLevel >= 0) {
			happinessLevel = -1;
		} else {
			happinessLevel--;
		}

		switch(happinessLevel) {
		case -1:
			PlayAnimation (PassengerAnimation.Sad);
			break;
		case -2:
			PlayAnimation (PassengerAnimation.Sad2);
			break;
		case -3:
			PlayAnimation (PassengerAnimation.Sad3);
			break;
		default:
			PlayAnimation (PassengerAnimation.Sad4);
			break;
		}
	}

	public void IdleMode(bool isActive) {
		doIdleMode = isActive;
		// Turning either mode on turns the other off. The nested call passes false, so IdleMode
		// and DemoMode never call each other more than once.
		if (isActive) {
			DemoMode(false);
		}
	}

	public void DemoMode(bool isActive) {
		doDemo = isActive;
		if (isActive) {
			IdleMode(false);
		}
	}
}
