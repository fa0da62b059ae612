/*
 * Follows its target character's x and z on every Update, keeping its own height; does nothing
 * until setTarget is called.
 */
using UnityEngine;

public class Indicator : MonoBehaviour {

	private Character target;

	public void setTarget(Character character){
		target = character;
	}

	void Update(){
		if(target == null){
			return;
		}
		Vector3 pos = transform.position;
		pos.x = target.transform.position.x;
		pos.z = target.transform.position.z;
		transform.position = pos;
	}
}
