using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using static Example.Build;

namespace Example
{
	/// <summary>
	/// M10 Mega freeway, the boss game of a mega set. Seen from above, z is height (the camera looks down
	/// along +z): four lanes (x -9, -3, 3, 9), the player's car near the bottom (y -18) follows the pointer
	/// lane by lane. Fifteen waves of cars come down the road; then a truck, whose side lanes fill with
	/// cars, throws the car up its ramp into the sky (z -250), where twenty waves of planes, birds and
	/// parachutes come down. The car falls through the cloud (z -100) while the truck changes lanes; the
	/// truck stops when the car passes z -30, and the car lands on the truck (win) or on the road beside
	/// it (lose). Any hit on the way is a crash (lose).
	/// </summary>
	public static class FreewayPark
	{
		public const int PlayerLayer = 8, EnemyLayer = 9, RampLayer = 10, LandingLayer = 11, GroundLayer = 12, StopLineLayer = 13, AlignLayer = 14;
		public static readonly float[] Lanes = { -9f, -3f, 3f, 9f };

		[MicrogameScene("M001_FreewayPark", Microgame.Category.Steering, "Land on the truck!", Mega = true)]
		static void Build()
		{
			GameObject game = Go("Microgame");
			Add<ToggleMicrogameDisableables>(game);
			Transform sounds = Go("Sounds", game.transform).transform;
			AudioSource Sound(string name) { return Add<AudioSource>(name, sounds, s => { s.clip = Clip(name); s.playOnAwake = false; }); }
			GameObject Box(string name, Vector3 at, Vector3 size, int layer, Transform parent, bool active = true)
			{
				GameObject go = Go(name, at, parent, active);
				go.layer = layer;
				Add<BoxCollider>(go, b => { b.size = size; b.isTrigger = true; });
				return go;
			}
			MoveForward Mover(GameObject go, float speed = 0f) { return Add<MoveForward>(go, m => { m.speed = speed; m.forwardDirection = Vector3.down; }); }
			GameObject Enemy(string name, Transform parent) { GameObject e = Box(name, Vector3.zero, new Vector3(2f, 3f, 2f), EnemyLayer, parent); Mover(e); return e; }
			Transform Pool(string name, Vector3 at, int count)
			{
				Transform pool = Go(name, at, game.transform).transform;
				for (int i = 0; i < count; i++) Enemy(name + "Car" + i, pool);
				return pool;
			}
			Transform canvas = Ui("MegaCanvas", game.transform).transform;
			CanvasScaler scaler = Add<CanvasScaler>(canvas.gameObject, s => s.referenceResolution = new Vector2(750f, 1334f));
			AnimatedRectTransform Slide(string name, string text)
			{
				return Add<AnimatedRectTransform>(Tmp(name, canvas, text).gameObject, a => { a.canvasScaler = scaler; a.startOffScreen = true; });
			}

			ManuallyTriggeredCondition landed = Add<ManuallyTriggeredCondition>(game);
			ManuallyTriggeredCondition missed = Add<ManuallyTriggeredCondition>(game);

			// The player's car; the camera rides with it into the sky.
			GameObject player = Go("PlayerCar", game.transform);
			Add<Rigidbody>(player, r => r.isKinematic = true);
			Transform camera = Add<Camera>(Go("Main Camera", new Vector3(0f, 0f, -60f), player.transform), c => { c.tag = "MainCamera"; c.orthographicSize = 25f; }).transform;
			GameObject car = Box("Car", new Vector3(Lanes[1], -18f, 0f), new Vector3(2f, 3f, 2f), PlayerLayer, player.transform);
			CollideWithObjCondition crash = Add<CollideWithObjCondition>(car, c => c.collisionLayers = 1 << EnemyLayer);
			FollowMouseToMoveLeftRight steer = Add<FollowMouseToMoveLeftRight>(car, f =>
			{
				f.leftTriggerName = "IsLeft";
				f.rightTriggerName = "IsRight";
				f.moveTime = 0.1f;
				f.totalNumOfLanes = 4;
				f.startingLane = 2;
				f.moveAmount = new Vector3(6f, 0f, 0f);
				f.touchOffset = 3f;
				f.boundary = car.transform;
				f.animator = Add<Animator>(car);
			});
			GameObject carAnim = Go("CarAnim", car.transform, false);
			Add<ChangeCarSpriteOrderWhenAnimator>(carAnim, c => c.carBack = Add<SpriteRenderer>("CarBack", carAnim.transform));
			Add<Animator>(carAnim, a => { a.defaultState = "Flip"; a.events["Flip"] = "ChangeSpriteOrder"; });
			GameObject thorn = Go("CrashThorn", car.transform, false);

			// Ground traffic: a pool a lane, at the spawn line 43 ahead of the car; sky traffic at the car's height
			// (three pools, and a fourth spawn point).
			Transform usingPool = Go("UsingPool", game.transform).transform;
			Transform[] ground = Lanes.Select((x, i) => Pool("GroundPool" + i, new Vector3(x, 25f, 0f), 3)).ToArray();
			int[] sky = { 5, 10, 5 };
			Transform[] skyPoints = Lanes.Select((x, i) => Pool("SkyPool" + i, new Vector3(x, 25f, -250f), i < 3 ? sky[i] : 0)).ToArray();

			// The truck comes down the road, changing lanes until the stop line; then the cars beside it are let go.
			GameObject stopLine = Box("StopLine", new Vector3(0f, 10f, 0f), new Vector3(40f, 1f, 2f), StopLineLayer, game.transform);
			GameObject truck = Box("Truck", new Vector3(0f, 40f, 0f), new Vector3(1f, 1f, 2f), 0, game.transform, false);
			Add<Rigidbody>(truck, r => r.isKinematic = true);
			MoveForward truckMove = Mover(truck, 12f);
			GameObject body = Go("TruckBody", new Vector3(Lanes[2], 0f, 0f), truck.transform);
			TapToMoveLeftRight2 truckLanes = Add<TapToMoveLeftRight2>(body, t =>
			{
				t.totalNumOfLanes = 4;
				t.startingLane = 3;
				t.moveAmount = new Vector3(6f, 0f, 0f);
				t.isAIControlled = true;
			});
			GameObject truckSprite = Go("TruckSprite", body.transform);
			Animator truckAnim = Add<Animator>(truckSprite);
			GameObject ramp = Box("Ramp", new Vector3(0f, -6f, 0f), new Vector3(3f, 2f, 2f), RampLayer, body.transform);
			GameObject landing = Box("LandingCollider", new Vector3(0f, -4f, -3f), new Vector3(3f, 16f, 2f), LandingLayer, body.transform, false);
			GameObject sign = Go("TriangleSign", body.transform);
			Add<PlayAlertSoundWithIndicatorSign>(sign, p => p.alertSound = Sound("Alert"));
			Transform beside = Go("CarsBesideTruck", truck.transform).transform;
			for (int i = 0; i < 4; i++)
			{
				GameObject side = Enemy("SideCar" + i, beside);
				side.transform.localPosition = new Vector3(Lanes[i], 40f, 0f);
				side.SetActive(false);
				Add<Rigidbody>(side, r => r.isKinematic = true);
				Add<CarsAlineWithTruck>(side, c => c.collisionLayers = 1 << AlignLayer);
			}
			Box("AlignLine", Vector3.zero, new Vector3(40f, 1f, 2f), AlignLayer, truck.transform);
			TruckController truckController = Add<TruckController>(truck, t =>
			{
				t.crashCondition = crash;
				t.animatedRectText = Slide("TruckText", "Get on the truck!");
				t.AIInputing = truckLanes;
				t.collisionLayers = 1 << StopLineLayer;
				t.truckAnim = truckAnim;
				t.truckSprite = truckSprite.transform;
				t.carsBesideTruck = beside;
			});
			Add<CarShadowRemainOnGround>(Go("CarShadow", car.transform), s => { s.myCarTransform = car.transform; s.truckTransform = truck.transform; });

			// Heights the car passes: the sky trigger going up; the cloud, the truck stop and the road coming down.
			Vector3 wide = new Vector3(60f, 200f, 4f);
			GameObject skyTrigger = Box("SkyTrigger", new Vector3(0f, 0f, -200f), wide, 0, game.transform);
			GameObject cloud = Box("Cloud", new Vector3(0f, 0f, -100f), wide, 0, game.transform);
			GameObject truckStop = Box("TruckStop", new Vector3(0f, 0f, -30f), wide, 0, game.transform);
			cloud.GetComponent<BoxCollider>().enabled = truckStop.GetComponent<BoxCollider>().enabled = false;
			// The road on both sides of the stopped truck's lane.
			GameObject road = Go("Road", new Vector3(0f, 0f, 1.5f), body.transform, false);
			road.layer = GroundLayer;
			foreach (float x in new[] { -21f, 21f }) Add<BoxCollider>(road, b => { b.center = new Vector3(x, 0f, 0f); b.size = new Vector3(38f, 200f, 2f); b.isTrigger = true; });
			CloudDisappearAndTruckMove cloudMove = Add<CloudDisappearAndTruckMove>(cloud, c =>
			{
				c.animatedRectText = Slide("LandText", "Land on the truck!");
				c.collisionLayers = 1 << PlayerLayer;
				c.triangleSign = sign;
				c.truckController = truckController;
				c.truckChangeLane = truckLanes;
				c.truckAnim = truckAnim;
				c.cloudDisappearAnim = Add<Animator>(cloud, a => a.enabled = false);
				c.playerCarTransform = player.transform;
			});
			Add<StopTruckAfterFallingDown>(truckStop, s =>
			{
				s.triangleSign = sign;
				s.failCollider = road;
				s.collisionLayers = 1 << PlayerLayer;
				s.AIInputing = truckLanes;
				s.truckController = truckController;
				s.truckAnim = truckAnim;
				s.truckSprite = truckSprite.transform;
			});
			AudioSource wind = Sound("Wind");
			MegaController mega = Add<MegaController>(game, m =>
			{
				m.crashCondition = crash;
				m.carPassSound = Sound("CarPass");
				m.birdFlySound = Sound("BirdFly");
				m.birdFlySound2 = Sound("BirdFly2");
				m.planeFlySound = Sound("PlaneFly");
				m.parachuteFlappingSound = Sound("ParachuteFlapping");
				m.truck = truck;
				m.carAnim = carAnim;
				m.usingPool = usingPool;
				m.objectsPoolsGround = ground;
				m.objectsPoolsSky = skyPoints;
			});
			mega.carFalling = cloudMove.playerCarFallingDown = Add<PlayerCarDownToGround>(skyTrigger, p =>
			{
				p.windSound = wind;
				p.fallingSound = Sound("Falling");
				p.collisionLayers = 1 << PlayerLayer;
				p.animatedRectText = Slide("DodgeText", "Dodge!");
				p.gameController = mega;
				p.cloudDisappear = cloudMove;
				p.colliderForLanding = landing;
				p.playerCarTransform = player.transform;
				p.carsBesideTruck = beside;
				p.cloudCollider = cloud.GetComponent<BoxCollider>();
				p.truckStopCollider1 = stopLine.GetComponent<BoxCollider>();
				p.truckStopCollider2 = truckStop.GetComponent<BoxCollider>();
			});

			// The car's own reactions: up the ramp, onto the truck, onto the road.
			Add<ShootCarToSky>(car, s =>
			{
				s.crashCondition = crash;
				s.pageFlip2Sound = Sound("PageFlip2");
				s.windSound = wind;
				s.triangleSign = sign;
				s.carAnim = carAnim;
				s.collisionLayers = 1 << RampLayer;
				s.tapOfMyCar = steer;
				s.truckMove = truckMove;
				s.truckController = truckController;
				s.shootToSkyCollider = ramp.GetComponent<BoxCollider>();
				s.playerCarTransform = player.transform;
				s.mainCameraTransform = camera;
				s.carSpriteTransform = car.transform;
			});
			CarLandingForSuccess success = Add<CarLandingForSuccess>(car, s =>
			{
				s.winCondition = landed;
				s.collisionLayers = 1 << LandingLayer;
				s.truckMove = truckMove;
				s.tapOfMyCar = steer;
				s.carSpriteTransform = car.transform;
				s.mainCameraTransform = camera;
			});
			success.carFail = Add<CarLandingFail>(car, f =>
			{
				f.loseCondition = missed;
				f.collisionLayers = 1 << GroundLayer;
				f.carSuccess = success;
				f.tapOfMyCar = steer;
				f.crashThorn = thorn;
				f.crash2Sound = Sound("Crash2");
			});

			Add<MicrogamePlayer>(game, p =>
			{
				p.isMegaChallenge = true;
				p.winGameEndDelay = 2f;
				p.loseGameEndDelay = 2f;
				p.winConditions = new List<MicrogameCondition> { landed };
				p.loseConditions = new List<MicrogameCondition> { crash, missed };
			});
		}
	}
}
