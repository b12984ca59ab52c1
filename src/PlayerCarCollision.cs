/*
 * Turns the player car's trigger and collision messages into Player calls. Jump triggers switch
 * the view, slow time and mute sound, and a water trigger causes defeat. Any body contact other
 * than a wheel or a PlayerCar-layer object reports a crash, ongoing contact or separation. Each
 * collision check reads only the first contact point and skips Nocollision objects.
 */
using UnityEngine;

public class PlayerCarCollision : MonoBehaviour {

	void OnTriggerEnter (Collider collider){
		if(collider.gameObject.name.Contains("JumpTriggerIn")){
			
			Player.Instance().ChangeView(ViewState.LEFT);
			
			Time.timeScale = 0.2f;
			GameConfig.GameSoundOpen = false;

			// Invoke counts scaled time, so multiplying by the new 0.2 scale gives real-time
			// delays: 3 × 0.2 = 0.6 game seconds, which is 3 real seconds. A name holding several
			// of these digits schedules several restores.
			if(collider.gameObject.name.Contains("0"))
			{
				Invoke("RestoreTimeFactor", 3.0f * Time.timeScale);
			}

			if(collider.gameObject.name.Contains("1"))
			{
				Invoke("RestoreTimeFactor", 2.0f * Time.timeScale);
			}

			if(collider.gameObject.name.Contains("2"))
			{
				Invoke("RestoreTimeFactor", 8.0f * Time.timeScale);
			}
			
		}
		
		// Leaving the jump restores the rear view, full speed and the saved sound setting;
		// RestoreTimeFactor on its own only resets the time scale.
		if(collider.gameObject.name.Contains("JumpTriggerOut")){
			Player.Instance().ChangeView(ViewState.REAR);
			Time.timeScale = 1f;
			GameConfig.GameSoundOpen = GameSave.instance.sound;
			
		}

		if(collider.gameObject.layer == LayerMask.NameToLayer("Water")){
			Player.Instance().OnPlayerDefeat();
			return;
		}
		
	}
	
	void RestoreTimeFactor()
	{
		Time.timeScale = 1.0f;
	}
	
	void OnCollisionEnter (Collision collision) {
		
		if (collision.contacts.Length > 0) {
			if (collision.contacts [0].otherCollider.gameObject.layer == LayerMask.NameToLayer ("Nocollision")) {
				return;
			}


			if ((collision.contacts [0].thisCollider.gameObject.layer != LayerMask.NameToLayer ("Wheel")) &&
                (collision.contacts[0].otherCollider.gameObject.layer != LayerMask.NameToLayer("PlayerCar")))
            {

				Player.Instance().OnPlayerCarCrash();
			}
			
			
		}
		
	} 
	
	void OnCollisionExit (Collision collision) {
		
		
		if (collision.contacts.Length > 0) {

			if (collision.contacts [0].otherCollider.gameObject.layer == LayerMask.NameToLayer ("Nocollision")) {
				return;
			}


			if ((collision.contacts [0].thisCollider.gameObject.layer != LayerMask.NameToLayer ("Wheel")) &&
                (collision.contacts[0].otherCollider.gameObject.layer != LayerMask.NameToLayer("PlayerCar")))
            {
				Player.Instance().OnPlayerCarCollisionExit();
			}
			
			
		}
		
	} 
	
	void OnCollisionStay (Collision collision) {
		
		
		if (collision.contacts.Length > 0) {
			if (collision.contacts [0].otherCollider.gameObject.layer == LayerMask.NameToLayer ("Nocollision")) {
				return;
			}
			if ((collision.contacts [0].thisCollider.gameObject.layer != LayerMask.NameToLayer ("Wheel")) && (collision.contacts [0].otherCollider.gameObject.layer != LayerMask.NameToLayer ("PlayerCar"))) {
				Player.Instance().OnPlayerCarCollisionStay();
			}
			
			
		}
		
	} 

}
