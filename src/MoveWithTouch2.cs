/*
 * Drags the object to the world point under the first touch while that touch moves. With no
 * touches, it follows the mouse while the left button is held. The object keeps its own z, and its
 * starting local x is added as an offset.
 */
using UnityEngine;

public class MoveWithTouch2 : MonoBehaviour {
	
	Transform myTransform;
	Vector3 target;
	Vector3 xOffset;
  // Use this for initialization
  void Start () {
  
   myTransform = GetComponent<Transform>();
   
   // Only x is kept here; the y and z of the offset are zero.
   xOffset = new Vector3(myTransform.localPosition.x, 0.0f);
   
  }
  
  // Update is called once per frame
  void Update () {
    if(Input.touchCount > 0) 
      {
         Touch touch = Input.touches[0];
         if(touch.phase == TouchPhase.Moved)
         {
             target = Camera.main.ScreenToWorldPoint(touch.position);
             target.z = myTransform.position.z;
             
             myTransform.position = target + xOffset;
         
         }
      }
      else if(Input.touchCount == 0)
      {
     	if(Input.GetMouseButtonDown(0))
     	{
     		
     	}
     	else if(Input.GetMouseButton(0))
     	{
     		 target = Camera.main.ScreenToWorldPoint(Input.mousePosition);
             target.z = myTransform.position.z;
             
             myTransform.position = target + xOffset;
     	}
      }
  }
}
