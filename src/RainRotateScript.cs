using UnityEngine;

public class RainRotateScript : MonoBehaviour {

	// Use this for initialization
	void Start () {
		float angle=-13f;
		Quaternion rotation=Quaternion.Euler(0,0,angle);
		// The tilt and the 0.5 shift are applied after a 0.2 s delay rather than straight away.
		TaskUtil.Instance.Execute(()=>{transform.rotation=rotation;
			//left wall not overlap on the left screen so that need fix
			Vector3 adjustPos=new Vector3(this.transform.position.x-0.5f,this.transform.position.y,this.transform.position.z);
			this.transform.position=adjustPos;
		},0.2f,false);

	}
}
