/*
 * Keeps one foam blob on a point of a Hair strand. Start creates the ShampooPlane child with a
 * random size. LateUpdate moves the plane to point pointIndex after the hair has updated. Paint
 * tints it, Bounce plays a bounce, and Kill plays a destroy animation after a random delay,
 * sometimes with a splash, then destroys the plane and the blob.
 */
using UnityEngine;
using System.Collections;

public class ShampooParticle : MonoBehaviour {
	public Hair objectToFollow;
	public GameObject shampooParticleSystem;
	public int pointIndex = 1;
	bool killed;
	bool willBeKilled;
	float zOffset;
	
	// Use this for initialization
	void Start () {
		shampooParticleSystem = Instantiate(Resources.Load("Hair/ShampooPlane", typeof(GameObject))) as GameObject;
		shampooParticleSystem.transform.parent = gameObject.transform;
		// Gives a scale between 0.4 and 1.1 on x and y.
		float r = UnityEngine.Random.value*0.7f+0.4f;
		transform.localScale = new Vector3(r, r, 1);
		// The tiny random extra depth keeps overlapping blobs from sharing exactly the same z.
		zOffset = 0.009f+UnityEngine.Random.value*0.0001f;
	}
	
	public void Paint(Color color)
	{
		MeshFilter meshFilter = ((MeshFilter)shampooParticleSystem.GetComponent("MeshFilter"));
		// The target is 70% of the way to white, so pure red gives (1, 0.7, 0.7). Each call moves
		// the first four vertex colours 10% closer, so repeated painting blends in gradually.
		Color targetColor = Color.Lerp(color, Color.white, 0.7f);
		Color[] colors = meshFilter.mesh.colors;
		for (int i = 0; i < 4; i++) {
			colors[i] = Color.Lerp(colors[i], targetColor, 0.1f);
		}
		meshFilter.mesh.colors = colors;
	}
	
	public void Bounce()
	{
		if (!shampooParticleSystem.animation.isPlaying) {
			shampooParticleSystem.animation.Play("shampoo_bounce");
		}
	}
	
	public void Kill()
	{
		// Later calls do nothing once a removal is under way.
		if (willBeKilled) return;
		willBeKilled = true;
		StartCoroutine(ScaleDown());
	}
	
	IEnumerator ScaleDown()
	{
		yield return new WaitForSeconds(UnityEngine.Random.value*0.5f);
		// About a 10% chance of a splash, which destroys itself after 2 seconds.
		if (UnityEngine.Random.value > 0.9f)
		{
			ParticleSystem splash = Instantiate(Resources.Load("Particles/ShampooParticle", typeof(ParticleSystem))) as ParticleSystem;
			splash.transform.position = shampooParticleSystem.transform.position;
			Destroy(splash.gameObject, 2);
		}
		shampooParticleSystem.animation.Play("shampoo_destroy");
		StartCoroutine(RemoveMe());
	}
	
	IEnumerator RemoveMe()
	{
		yield return new WaitForSeconds(0.35f);
		// killed stops LateUpdate before the plane is destroyed, so it never moves a destroyed
		// object.
		killed = true;
		Destroy(shampooParticleSystem);
		Destroy(this.gameObject);
	}
	
	void LateUpdate () {
		if (killed) return;
		
		Vector3 p = objectToFollow.customLineRenderer.transform.TransformPoint(objectToFollow.customLineRenderer.m_Points[pointIndex].position);
		// The world point keeps x and y but gets a fixed depth. Front hair sits near 0.0995 and
		// back hair 0.13 lower, near -0.0305.
		p.z = 0.09f+zOffset;
		if (objectToFollow.isBackHair)
		{
			p.z -= 0.13f;
		}
		shampooParticleSystem.transform.position = p;
	}
}
