using UnityEngine;
using Spine.Unity;
using static Example.Build;

namespace Example
{
	/// <summary>
	/// The passenger of the boot root: its own camera, the rigged body (blank art) and the mover that
	/// places it for the menu, the between-games screen and the results.
	/// </summary>
	public static class PassengerRig
	{
		public static (Passenger passenger, GameObject root) Build(Transform parent)
		{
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
				p.skinTones = new[]
				{
					new Color(0.96f, 0.80f, 0.69f), new Color(0.88f, 0.67f, 0.52f), new Color(0.76f, 0.55f, 0.40f),
					new Color(0.55f, 0.38f, 0.26f), new Color(0.36f, 0.24f, 0.16f),
					new Color(0.60f, 0.85f, 0.55f), new Color(0.55f, 0.70f, 0.95f), new Color(0.85f, 0.60f, 0.90f)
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
	}
}
