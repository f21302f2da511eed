/*
 * Moves this object to a bent position driven by TurningManager's curve strength. Awake, OnEnable
 * and ExecArb capture the current local or world position as the base, then may call
 * UpdatePosition. Update can also run UpdatePosition every frame. OnDisable zeroes the local
 * position.
 */
using UnityEngine;

public class ParticlesBendUpdate : MonoBehaviour {
	
	Transform camTransform;
    public float modifier = 1;
    public Vector3 offset;
	public bool ExecOnAwake;
	public bool ExecOnEnable;
	public bool ExecOnUpdate;
	public bool localSpace;
	/// <summary>
	/// cachePosition is the base in the chosen space. globalCache is always the world position,
	/// used for camera distance.
	/// </summary>
	Vector3 cachePosition, globalCache, preEnable;
	

    void Awake(){
		//**setup relevencies
		camTransform = Camera.main.transform;
		if(localSpace == false){
			cachePosition = transform.position;
			globalCache = cachePosition;	
		}
		else{
			cachePosition = transform.localPosition;
			globalCache = transform.position;
		}
		
		if(ExecOnAwake == true){
			UpdatePosition();	
		}
    }
	
	public void OnEnable(){
		if(localSpace == false){
			cachePosition = transform.position;
			globalCache = cachePosition;	
		}
		else{
			cachePosition = transform.localPosition;
			globalCache = transform.position;
		}
		
		if(ExecOnEnable == true){
			UpdatePosition();
		}
	}
	
	public void OnDisable(){
		transform.localPosition = Vector3.zero;	
	}

    void Update()
    {
		if(ExecOnUpdate == true){
			UpdatePosition();
		}
    }
	
	public void ExecArb(){
		//**setup relevencies
		if(localSpace == false){
			cachePosition = transform.position;
			globalCache = cachePosition;	
		}
		else{
			cachePosition = transform.localPosition;
			globalCache = transform.position;
		}
		UpdatePosition();
	}
	
	public void UpdatePosition(){
		// When cStr is zero nothing is written, so the object stays where it last was.
		if(TurningManager.cStr != 0){
			var camPos = camTransform.position;
			var forward = transform.position;
			
			var dist = camPos.x - forward.x;
			
			Vector3 cache = Vector3.zero;
			
			// Only objects whose x is more than 3 below the camera's x get a bend. Otherwise, or
			// for any other action, cache stays zero and the object sits at offset alone.
			if(dist > 3){
				if(TurningManager.action == TurningManager.CurrentAction.Turn)
					cache = cachePosition + new Vector3(0, 0, TurningManager.cStr) * Vector3.Distance(globalCache, camTransform.position) * modifier;
			
				else if(TurningManager.action == TurningManager.CurrentAction.Hill)
					cache = cachePosition + new Vector3(0, TurningManager.cStr, 0) * dist * modifier;
			
				else if(TurningManager.action == TurningManager.CurrentAction.TurnAndHill)
					cache = cachePosition + new Vector3(0, TurningManager.cStr, TurningManager.cStr) * Vector3.Distance(globalCache, camTransform.position) * modifier;
			}
			//**update postion based on global or local
			if(localSpace == false){
				transform.position = cache;
				transform.position += offset;
			}
			
			else{
				transform.localPosition = cache;
				transform.localPosition += offset;
			}
		}
	}
}
