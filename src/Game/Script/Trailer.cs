/*
 * Couples a trailer to a vehicle through a hinge joint added at runtime. Entering the trigger of
 * an object named "Trailer_connector" stores the vehicle's rigidbody and allows connection. The T
 * key toggles through Connect. Connecting disables the supports and enables the wheel colliders,
 * and detaching reverses both.
 */
using UnityEngine;

public class Trailer : MonoBehaviour {
	public Collider[] support;
	public WheelCollider[] wheelColliders;
	public bool isConnect;
	public bool isCanConnect;
	public float trt = 1000;
	HingeJoint hingeJoint;
	Rigidbody carRB;
	// Use this for initialization
	void  Start () {
		for (int i = 0; i < wheelColliders.Length; i++)	{
			wheelColliders[i].enabled = false;
		}
	}
	
	// Update is called once per frame
	void  Update () {
		if (Input.GetKeyDown (KeyCode.T))	{
			Connect ();
		}
		if (isConnect)	{
			// If the joint is gone while still flagged as connected, Connect runs again: it
			// reconnects if a vehicle is in range and otherwise clears the flag.
			if (!hingeJoint)	{
				Connect ();
			}
		}
	}

	void  Connect ()	{
		if (isCanConnect)	{
			CreateHingleJoint ();
			hingeJoint.connectedBody = carRB;
			isCanConnect = false;
			isConnect = true;
			for (int i = 0; i < support.Length; i++)	{
				support[i].enabled = false;
			}
			for (int i = 0; i < wheelColliders.Length; i++)	{
				wheelColliders[i].enabled = true;
			}
		}	else	{
			isConnect = false;
			// After detaching, the trailer can reconnect at once if the connector is still inside
			// the trigger.
			isCanConnect = carRB != null;
			Destroy (hingeJoint);
			for (int i = 0; i < support.Length; i++)	{
				support[i].enabled = true;
			}
			for (int i = 0; i < wheelColliders.Length; i++)	{
				wheelColliders[i].enabled = false;
			}
		}
	}


	void  OnTriggerEnter ( Collider other)	{
		if (other.name == "Trailer_connector")	{
			carRB =  other.transform.parent.GetComponent<Rigidbody> ();
			isCanConnect = true;
		}
	}

	void  OnTriggerExit ( Collider other)	{
		if (other.name == "Trailer_connector")	{
			carRB = null;
			isCanConnect = false;
		}
	}

	void  CreateHingleJoint ()	{
		// Joint on the parent, anchored 3 units along local z, swinging about the vertical axis
		// within ±60 degrees with damping.
		hingeJoint = transform.parent.gameObject.AddComponent<HingeJoint>();
		JointSpring spring = hingeJoint.spring;
		JointLimits limits = hingeJoint.limits;
		hingeJoint.anchor = new Vector3(0, -0.27f, 3);
		hingeJoint.axis = new Vector3(0, 1, 0);
		hingeJoint.useSpring = true;
		spring.damper = 100;
		hingeJoint.spring = spring;
		hingeJoint.useLimits = true;
		limits.min = -60;
		limits.max = 60;
		hingeJoint.limits = limits;
		hingeJoint.enableCollision = true;
		
	}
}
