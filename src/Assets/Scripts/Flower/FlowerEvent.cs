/*
 * Relays two parameterless notifications, bloom finished and disappear finished, to any attached
 * handlers; each relay does nothing while no handler is set.
 */
using UnityEngine;

public class FlowerEvent : MonoBehaviour {

	public delegate void FlowerCommonEvent();
	public FlowerCommonEvent onFlowerBloomFinishEvent;
	public FlowerCommonEvent onFlowerDisappearFinishEvent;

	public void onFlowerBloomFinish(){
		if (onFlowerBloomFinishEvent != null) {
			onFlowerBloomFinishEvent();
		}
	}

	public void onFlowerDisappearFinish(){
		if (onFlowerDisappearFinishEvent != null) {
			onFlowerDisappearFinishEvent();
		}
	}


}
