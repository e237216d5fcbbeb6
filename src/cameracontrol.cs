using UnityEngine;

public class cameracontrol : MonoBehaviour {
	public Transform obj;
	public float distance;
	public float damp;
	float _height;
	Transform controller;
	public float maxmumY = 89;
	public float minimumY;
	float rotationY = 0;
	
	void Start(){
		// Pitch is capped at 89 degrees so the controller never reaches vertical, where LookAt
		// would flip the camera.
		maxmumY = Mathf.Min(89, maxmumY);
		transform.position = obj.position;
		GameObject go = GameObject.CreatePrimitive(PrimitiveType.Cube);
		go.name = "controller";
		go.GetComponent<MeshRenderer>().enabled = false;
		// The hidden helper cube's collider is disabled so the view ray never hits it.
		go.GetComponent<BoxCollider>().enabled = false;
		controller = go.transform;
	}
	
	void Update () {
		controller.position = obj.transform.position;
		
		RaycastHit hit;
		if (Physics.Raycast(controller.position, transform.position - controller.position, out hit)){
			Vector3 distv = hit.point - controller.position;
			// The camera stops 3 units short of the blocker, e.g. a hit at 10 units with distance
			// 12 gives 7; a blocker nearer than 3 units brings it to the object, not past it.
			float _distance = Mathf.Clamp(distv.magnitude - 3, 0, distance);
			transform.position = controller.position + controller.forward * _distance;
		}else{
			transform.position = controller.position + controller.forward * distance;
		}
		
		float yaw = controller.localEulerAngles.y + Input.GetAxis ("Mouse X") * 2f;
		rotationY -= Input.GetAxis ("Mouse Y") * 2f;
		rotationY = Mathf.Clamp(rotationY, minimumY, maxmumY);
		// Pitch is negated so that a larger rotationY tilts the view upward.
		controller.localEulerAngles = new Vector3(-rotationY, yaw,0);
		transform.LookAt(obj.position);
	}
}
