/*
 * A pooled drop item that Spawn attaches to the truck. It leaves in one of two ways: a physics
 * throw (DropWithForces) or a scripted rise-and-turn tween (DropWithScript). Both end the same
 * way: despawn particles start 0.3 seconds before the drop time is up, the mesh hides, and after
 * the particle duration plus 0.2 seconds the item goes back to CoinManager. Inactivate parks it
 * under CoinManager again.
 */
using UnityEngine;
using System.Collections;

public class GameDropItem : MonoBehaviour {

	public CoinManager.DropItemType key;
	public Renderer mainObjRenderer;
	public ParticleSystem despawnParticles;
	
	private Transform myTransform;
	
	private float dropPlayTime = 2f;
	private float nonGravityDropPlayTime = 1f;

	/// <summary>
	/// Each throw picks one random entry from each of these arrays for its impulse.
	/// </summary>
	private float[] yForces = new float[] {5f, 6f, 7f, 8.0f, 9f};
	private float[] zForces = new float[] {-0.5f, -0.2f, 0f, 0.2f, 0.5f};
	private float xForce = 20f;
	
	void Awake() {
		myTransform = this.transform;
	}
	
	public void Inactivate() {
		// Making the body kinematic stops physics from moving the parked item.
		if (this.rigidbody != null)
			this.rigidbody.isKinematic = true;
		
		if (this.collider != null)
			this.collider.enabled = false;
		
		if (mainObjRenderer != null)
			mainObjRenderer.enabled = false;
		
		myTransform.parent = CoinManager.instance.transform;
		this.gameObject.SetActiveRecursively(false);
	}
	
	public void DropWithForces()
	{
		if (despawnParticles != null)
			despawnParticles.startSize = 0.8f;
		StartCoroutine(PlayDropWithForce());
	}

	public void DropWithScript()
	{
		if (despawnParticles != null)
			despawnParticles.startSize = 0.4f;
		StartCoroutine(PlayDropWithScript());
	}

	private IEnumerator PlayDropWithScript() {
		// PlayDropRoutine returns 1 second, so the particles start at 0.7 seconds and the mesh
		// hides at 1.0 second.
		yield return new WaitForSeconds(PlayDropRoutine() - 0.3f);
		
		float despawnTime = PlayDespawnParticles();
		yield return new WaitForSeconds(0.3f);
		
		if (mainObjRenderer != null)
			mainObjRenderer.enabled = false;
		
		yield return new WaitForSeconds(despawnTime);
		
		yield return new WaitForSeconds(0.2f);
		CoinManager.instance.CollectDropItem(this);
	}
	
	private IEnumerator PlayDropWithForce() {
		ApplyDropForce();
		
		// With dropPlayTime at 2, the particles start at 1.7 seconds and the mesh hides at 2.0
		// seconds.
		yield return new WaitForSeconds(dropPlayTime - 0.3f);
		
		float despawnTime = PlayDespawnParticles();
		yield return new WaitForSeconds(0.3f);
		
		if (mainObjRenderer != null)
			mainObjRenderer.enabled = false;
		
		yield return new WaitForSeconds(despawnTime);
		
		yield return new WaitForSeconds(0.2f);
		CoinManager.instance.CollectDropItem(this);
	}
	
	public float ApplyDropForce() {
		// Unparenting lets the body fly freely instead of following the truck.
		myTransform.parent = null;
		this.collider.enabled = true;
		this.rigidbody.isKinematic = false;
		Vector3 dropForce = new Vector3(xForce, RandomUtil.Rnd(yForces), RandomUtil.Rnd(zForces));
		// The force and the torque share one random delay of 0 to 0.3 seconds. The torque comes
		// one frame later.
		float waitTime = Random.value * 0.3f;
		StartCoroutine(AddForce(dropForce, waitTime));
		StartCoroutine(AddTorque(waitTime));
		
		return dropPlayTime;
	}
	
	public void Spawn(float scale, Vector3 pos) {
		myTransform.parent = Truck.instance.gameObject.transform;
		myTransform.localScale = new Vector3(scale, scale, scale);
		myTransform.position = pos;
		myTransform.localEulerAngles = new Vector3(0, 0, 0);
		this.gameObject.SetActiveRecursively(true);
		
		if (mainObjRenderer != null)
			mainObjRenderer.enabled = true;
	}
	
	public float PlayDespawnParticles() {
		if (despawnParticles != null) {
			despawnParticles.Play();
			return despawnParticles.duration;
		}
		return 0f;
	}
	
	private IEnumerator AddForce(Vector3 force, float delay) {
		yield return new WaitForSeconds(delay);
		this.rigidbody.AddForce(force, ForceMode.Impulse);
	}
	
	private IEnumerator AddTorque(float delay) {
		yield return new WaitForSeconds(delay);
		yield return null;
		// With int arguments, Random.Range returns an integer from -5 to 4.
		this.rigidbody.AddTorque(new Vector3(Random.Range(-5, 5), Random.Range(-5, 5), 5f));
	}
	
	public float PlayDropRoutine() {
		// Rises 2.2 units over nonGravityDropPlayTime while turning to a y angle of 270.
		Go.to(myTransform, nonGravityDropPlayTime, new TweenConfig()
			.localPosition(myTransform.localPosition + new Vector3(0, 2.2f, 0))
			.localRotation(new Vector3(0, 270, 0)));
		return nonGravityDropPlayTime;
	}
}
