/*
 * Turns this component off while no camera renders the object and back on when one does.
 */
using UnityEngine;

public class WarsongBgMove : MonoBehaviour {
	
	void Start () {
	
	}

	void OnBecameInvisible(){//当摄像头看不见物体时
	   enabled=false;
	}
	void OnBecameVisible(){//当摄像头看的见物体时
		enabled=true;
	}
}
