using System.Reflection;
using UnityEngine;
using UnityEngine.UI;
using Spine.Unity;
using static Example.Build;

namespace Example
{
	/// <summary>
	/// The passenger of the boot root: its own camera, the rigged body (blank art) and the mover that
	/// places it for the menu, the between-games screen and the results; the host's talk box and the
	/// age gate sit here too, as the talker and the mover look for the gate when the boot root wakes.
	/// </summary>
	public static class PassengerRig
	{
		public static (Passenger passenger, GameObject root) Build(Transform parent)
		{
			// The talk box (a tap on it turns the page) wakes before the mover, which hooks its events.
			Transform canvas = Ui("PassengerCanvas", parent).transform;
			Button box = Button("PassengerTalker", canvas);
			PassengerTalker talker = Add<PassengerTalker>(box.gameObject, t => { t.anim = Add<Animator>(box.gameObject); t.text = Tmp("TalkText", box.transform); });
			box.onClick.AddListener(talker.NextPage);
			AgeGate(canvas);
			GameObject root = Go("PassengerRoot", parent);
			Camera camera = Add<Camera>(Go("PassengerCamera", new Vector3(0f, 0f, -10f), root.transform), c => c.depth = 1f);
			GameObject body = Go("Passenger", root.transform);
			SpriteRenderer Part(string name) { return Add<SpriteRenderer>(name, body.transform); }
			Passenger passenger = Add<Passenger>(body, p =>
			{
				p.skeleton = Add<SkeletonAnimation>(body);
				p.skeletonSkin = Add<MeshRenderer>("SkeletonSkin", body.transform, r => r.sharedMaterial = new Material());
				p.face = Add<MeshRenderer>("Face", body.transform, r => r.material = new Material());
				p.faceHolder = Part("FaceHolder");
				p.hair = Part("Hair");
				p.hat = Part("Hat");
				p.body = Part("Body");
				p.waist = Part("Waist");
				p.holdable = Part("Holdable");
				p.rightForearm = Part("RightForearm");
				p.leftForearm = Part("LeftForearm");
				p.rightUpperarm = Part("RightUpperarm");
				p.leftUpperarm = Part("LeftUpperarm");
				p.rightThigh = Part("RightThigh");
				p.leftThigh = Part("LeftThigh");
				p.rightLeg = Part("RightLeg");
				p.leftLeg = Part("LeftLeg");
				p.rightFoot = Part("RightFoot");
				p.leftFoot = Part("LeftFoot");
				p.baseHandLeft = Part("BaseHandLeft");
				p.baseHandRight = Part("BaseHandRight");
				p.baseForearmLeft = Part("BaseForearmLeft");
				p.baseForearmRight = Part("BaseForearmRight");
				p.baseUpperarmLeft = Part("BaseUpperarmLeft");
				p.baseUpperarmRight = Part("BaseUpperarmRight");
				p.hostHappy = Sprite("HostHappy");
				p.hostSad = Sprite("HostSad");
				p.hostNeutral = Sprite("HostNeutral");
				// Five tones, then as many bonus tones: the selector makes one swatch a bonus tone.
				p.skinTones = new[]
				{
					new Color(0.96f, 0.80f, 0.69f), new Color(0.88f, 0.67f, 0.52f), new Color(0.76f, 0.55f, 0.40f),
					new Color(0.55f, 0.38f, 0.26f), new Color(0.36f, 0.24f, 0.16f),
					new Color(0.60f, 0.85f, 0.55f), new Color(0.55f, 0.70f, 0.95f), new Color(0.85f, 0.60f, 0.90f),
					new Color(0.95f, 0.45f, 0.40f), new Color(0.95f, 0.85f, 0.35f)
				};
				p.hostSkinToneIndex = 1;
				p.bonusSkinTonesStartIndex = 5;
			});
			Add<PassengerMover>(root, m =>
			{
				m.passenger = passenger;
				m.passengerPosition = Add<PositionObjectRelativeToCamera>(body, p => { p.myCamera = camera; p.myObject = body; });
				m.mainMenuOffset = new Vector3(0f, -2f, 0f);
				m.prePostOffset = new Vector3(0f, -1f, 0f);
				m.resultsOffset = new Vector3(0f, -2.5f, 0f);
				m.offScreenMenuOffset = new Vector3(-8f, -2f, 0f);
				m.talkingOffset = new Vector3(0f, -3f, 0f);
				m.passengerPreviewOffset = new Vector3(0f, 0f, 0f);
			});
			return (passenger, root);
		}

		/// <summary>The age question with its number field, accept button and error popup.</summary>
		static void AgeGate(Transform canvas)
		{
			GameObject gate = Ui("AgeGate", canvas);
			Text("AgeGateTitle", gate.transform, "How old are you?");
			InputField age = Add<InputField>(Ui("AgeInput", gate.transform));
			GameObject error = Ui("AgeGateError", gate.transform, false);
			Text("AgeGateErrorText", error.transform, "Please enter a valid age.");
			Add<CloseButton>(Button("AgeGateErrorClose", error.transform, "OK").gameObject, c => c.toBeClosed = error);
			Button accept = Button("AgeGateAccept", gate.transform, "Done");
			AgeGateMenuUI menu = Add<AgeGateMenuUI>(accept.gameObject, a => { a.ageGateMenu = gate; a.errorPopUp = error; a.acceptButton = accept; });
			typeof(AgeGateMenuUI).GetField("inputAgeText", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(menu, age);
		}
	}
}
