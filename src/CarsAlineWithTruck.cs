using UnityEngine;

public class CarsAlineWithTruck : MonoBehaviour, IMicrogameDisableable
{
	/*How to collide with Layer*/
	public LayerMask collisionLayers;

	private Transform myTransform;

	void Start()
	{
		myTransform = transform;
	}

	/*							The other GameObject that collided with the GameObject associated with this script					*/
	void OnTriggerEnter(Collider other)
	{
		// For example, layer 3 gives 1 << 3 = 8. A nonzero AND means the layer is in
		// collisionLayers.
		int layerBitMask = 1 << other.gameObject.layer;
		if((collisionLayers.value & layerBitMask) > 0)
		{
			myTransform.GetComponent<MoveForward>().speed = 0;
		}
		
		
	}

    public void EnableComponent(bool state)
    {
        enabled = state;
    }
}
