/*
 * Drives one car's Spine skeleton in the gacha carousel. When the scroller focuses this car's
 * GameObject it plays a peek and then a looping present animation; on any lost-focus event it
 * plays the closed pose; Open plays a rarity-specific open animation. It also follows
 * GachaRevealUI: the start of a reveal closes the car, and the end replays the peek and re-enables
 * the button that Open disabled. Animation names are chosen by carType, and a carType or rarity
 * with no matching branch leaves the current animation playing.
 */
using UnityEngine;
using Spine.Unity;

public class FakeScrollerCar : MonoBehaviour {

	public FakeScroller fakeScroller;
	public SkeletonGraphic skeleton;
	public GachaUI.GachaCarType carType;
	public UnityEngine.UI.Button myButton;

	private GachaRevealUI gachaRevealUI;


	private void OnEnable() {
		if(fakeScroller) {
			fakeScroller.OnNewObjectInFocus += HandleOnNewObjectInFocus;
			fakeScroller.OnObjectLostFocus += HandleOnObjectLostFocus;
		}

		// Looked up on every enable, unlike fakeScroller, which is assigned in the inspector. If
		// no GachaRevealUI is found, reveal events stay unhooked.
		gachaRevealUI = FindObjectOfType<GachaRevealUI>();
		if(gachaRevealUI != null) {
			gachaRevealUI.OnGachaRevealStateChanged += HandleOnGachaRevealStateChanged;
		}

	}

	private void OnDisable() {
		if(fakeScroller) {
			fakeScroller.OnNewObjectInFocus -= HandleOnNewObjectInFocus;
			fakeScroller.OnObjectLostFocus -= HandleOnObjectLostFocus;
		}

		if(gachaRevealUI != null) {
			gachaRevealUI.OnGachaRevealStateChanged -= HandleOnGachaRevealStateChanged;
		}

	}

	private void HandleOnNewObjectInFocus(GameObject go) {
		// Focus events carry the focused object, so only the matching car peeks.
		if(go == gameObject) {
			Peek();
		}
	}

	/// <summary>
	/// Ignores its argument: every car plays its closed animation on any lost-focus event.
	/// </summary>
	private void HandleOnObjectLostFocus(GameObject go) {
		Close();
	}

	public void Open(GachaAsset.Rarity rarity) {

		// The button stays off until HandleOnGachaRevealStateChanged(false) turns it back on,
		// which blocks further clicks during the reveal.
		myButton.interactable = false;
		if(carType == GachaUI.GachaCarType.LowRider) {

			if(rarity == GachaAsset.Rarity.Common){
				// Plays once on track 0 and replaces whatever was running there, including the
				// present loop.
				skeleton.AnimationState.SetAnimation(0, "open_lowrider1_common", false);
			}
			else if(rarity == GachaAsset.Rarity.Uncommon){
				skeleton.AnimationState.SetAnimation(0, "open_lowrider2_uncommon", false);
			}
			else if(rarity == GachaAsset.Rarity.Rare){
				skeleton.AnimationState.SetAnimation(0, "open_lowrider3_rare", false);
			}
			else if(rarity == GachaAsset.Rarity.VeryRare){
				skeleton.AnimationState.SetAnimation(0, "open_lowrider4_veryrare", false);
			}
			else if(rarity == GachaAsset.Rarity.Legendary){
				skeleton.AnimationState.SetAnimation(0, "open_lowrider5_legendary", false);
			}

		}
		else if(carType == GachaUI.GachaCarType.Convertible) {

			if(rarity == GachaAsset.Rarity.Common){
				skeleton.AnimationState.SetAnimation(0, "open_convertible1_common", false);
			}
			else if(rarity == GachaAsset.Rarity.Uncommon){
				skeleton.AnimationState.SetAnimation(0, "open_convertible2_uncommon", false);
			}
			else if(rarity == GachaAsset.Rarity.Rare){
				skeleton.AnimationState.SetAnimation(0, "open_convertible3_rare", false);
			}
			else if(rarity == GachaAsset.Rarity.VeryRare){
				skeleton.AnimationState.SetAnimation(0, "open_convertible4_veryrare", false);
			}
			else if(rarity == GachaAsset.Rarity.Legendary){
				skeleton.AnimationState.SetAnimation(0, "open_convertible5_legendary", false);
			}
		}
		else if(carType == GachaUI.GachaCarType.SportsCar) {

			if(rarity == GachaAsset.Rarity.Common){
				skeleton.AnimationState.SetAnimation(0, "open_sportscar1_common", false);
			}
			else if(rarity == GachaAsset.Rarity.Uncommon){
				skeleton.AnimationState.SetAnimation(0, "open_sportscar2_uncommon", false);
			}
			else if(rarity == GachaAsset.Rarity.Rare){
				skeleton.AnimationState.SetAnimation(0, "open_sportscar3_rare", false);
			}
			else if(rarity == GachaAsset.Rarity.VeryRare){
				skeleton.AnimationState.SetAnimation(0, "open_sportscar4_veryrare", false);
			}
			else if(rarity == GachaAsset.Rarity.Legendary){
				skeleton.AnimationState.SetAnimation(0, "open_sportscar5_legendary", false);
			}
		}

	}

	private void Close() {

		if(carType == GachaUI.GachaCarType.LowRider) {
			skeleton.AnimationState.SetAnimation(0, "open_lowrider_closed", false);
		}
		else if(carType == GachaUI.GachaCarType.Convertible) {
			skeleton.AnimationState.SetAnimation(0, "open_convertible_closed", false);
		}
		else if(carType == GachaUI.GachaCarType.SportsCar) {
			skeleton.AnimationState.SetAnimation(0, "open_sportscar_closed", false);
		}
	}

	private void Peek() {

		if(carType == GachaUI.GachaCarType.LowRider) {
			skeleton.AnimationState.SetAnimation(0, "open_lowrider_peek", false);
			// A delay of 0 queues the present loop on the same track, to begin when the peek ends.
			skeleton.AnimationState.AddAnimation(0, "open_lowrider_presentloop", true, 0f);
		}
		else if(carType == GachaUI.GachaCarType.Convertible) {
			skeleton.AnimationState.SetAnimation(0, "open_convertible_peek", false);
			skeleton.AnimationState.AddAnimation(0, "open_convertible_presentloop", true, 0f);
		}
		else if(carType == GachaUI.GachaCarType.SportsCar) {
			skeleton.AnimationState.SetAnimation(0, "open_sportscar_peek", false);
			skeleton.AnimationState.AddAnimation(0, "open_sportscar_presentloop", true, 0f);
		}

	}

	/// <summary>
	/// GachaRevealUI passes true once the results popup has grown, and false from its Hide.
	/// </summary>
	private void HandleOnGachaRevealStateChanged(bool isActive) {
		if(isActive) {
			Close();
		}
		else {
			Peek();
			myButton.interactable = true;
		}
	}

}
