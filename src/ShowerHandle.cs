/*
 * Simulates a shower handle hanging on a springy hose from an anchor and draws the hose as a curve
 * through three control points. While the handle is not active, Update steps a damped spring with
 * gravity for up to five seconds after the last MoveTo. Over the same period LateUpdate rebuilds
 * the 20-vertex line from those points. MoveTo pulls the handle toward a target and restarts that
 * timer. Shower and StopShower start and stop the water by restoring or zeroing the emission rates
 * cached in Start.
 */
using UnityEngine;

public class ShowerHandle : MonoBehaviour {
	
	public Vector3 springFixedPosition = new Vector3(0f, 5f, 0f);	

	LineRenderer lineRenderer;
	
	public ParticleSystem particleSystem1;
	public ParticleSystem particleSystem2;
	public ParticleSystem particleSystem3;
	public ParticleSystem particleSystem4;
	public ParticleSystem particleSystem5;
	
	public GameObject lineRendererHolder;
	public GameObject showerHandle;
	
	bool isActive = false;
	bool isSnapped = false;
	public bool isResting = false;
		
  	public  float  mass = 0.32f;
	public  float  k = 2.26f;
	public  float  b = 0.03f;
	public  float  R = 1.13f;
	
	Vector3 velocity;
	
	float updateTimeLeft;
	bool shouldUpdate;
	
	float emit1;
	float emit2;
	float emit3;
	float emit4;
	float emit5;
	
	/// <summary>
	/// Hose control points: 0 at the top of the handle, 2 at the anchor, 1 in between and smoothed
	/// toward the anchor's x.
	/// </summary>
	Vector2[] points = new Vector2[3];
	
	// Use this for initialization
	void Start () {
		lineRenderer = (LineRenderer)lineRendererHolder.transform.GetComponent("LineRenderer");
		lineRenderer.SetVertexCount(20);
		
		// Converting Vector3 to Vector2 drops z; point 1 starts 1.5 units above the handle and
		// point 2 at the anchor's height.
		points[2] = points[1] = points[0] = gameObject.transform.position;
		points[2].y = springFixedPosition.y;
		points[1].y += 1.5f;
		
		velocity = Vector3.zero;
		
		springFixedPosition.x = gameObject.transform.position.x;
		
		// The starting emission rates are cached so StopShower can zero them and Shower can
		// restore them.
		emit1 = particleSystem1.emissionRate;
		emit2 = particleSystem2.emissionRate;
		emit3 = particleSystem3.emissionRate;
		emit4 = particleSystem4.emissionRate;
		emit5 = particleSystem5.emissionRate;
		
		// Seconds of wire simulation left; Update counts this down, and simulation and redrawing
		// stop at zero.
		updateTimeLeft = 5;
		shouldUpdate = true;
	}
	
	public void SetInactive() {
		Tool tool = (Tool)gameObject.GetComponent("Tool");
		tool.playInactiveAnimation();
		
		isActive = false;
		
		// No sound plays if the spring has already settled.
		if (!isResting)
			SoundManager.SharedInstance.PlaySoundClip("Sounds/shower_action3_2");
	}
	
	public void SetActive() {
		Tool tool = (Tool)gameObject.GetComponent("Tool");
		tool.playActiveAnimation();
		
		isActive = true;
	}
	
	public void Shower() {
		if (!isActive)
			SetActive();
		
		particleSystem1.emissionRate = emit1;
		particleSystem2.emissionRate = emit2;
		particleSystem3.emissionRate = emit3;
		particleSystem4.emissionRate = emit4;
		particleSystem5.emissionRate = emit5;
		
		if(!particleSystem1.isPlaying)
			particleSystem1.Play();
		if(!particleSystem2.isPlaying)
			particleSystem2.Play();
		if(!particleSystem3.isPlaying)
			particleSystem3.Play();
		if(!particleSystem4.isPlaying)
			particleSystem4.Play();
		if(!particleSystem5.isPlaying)
			particleSystem5.Play();
	}
	
	public void StopShower() {
		isActive = false;
		isSnapped = false;
		
        // Emission is set to zero instead of stopping the systems, so particles already emitted
        // live out their lifetime.
        if(particleSystem1.isPlaying)
			particleSystem1.emissionRate = 0f;
        if(particleSystem2.isPlaying)
			particleSystem2.emissionRate = 0f;
        if(particleSystem3.isPlaying)
			particleSystem3.emissionRate = 0f;
        if(particleSystem4.isPlaying)
			particleSystem4.emissionRate = 0f;
        if(particleSystem5.isPlaying)
			particleSystem5.emissionRate = 0f;
	}
	
	public void UpdateWire() {
		// Update fixed position
		points[2].y = springFixedPosition.y;
		points[2].x = (points[2].x * 0.9f) + (springFixedPosition.x * 0.1f);
		
		points[1].x = (points[1].x * 0.96f) + (springFixedPosition.x * 0.04f);
		
		// Spring physics
		Vector3 acceleration;
  		acceleration = new Vector3();
		acceleration.z = 0;
		
		// The handle must not sit exactly on the anchor, because the unit direction below divides
		// by this distance.
		float tempDistance = Vector3.Distance(springFixedPosition, gameObject.transform.position);
		float distanceToStretch = tempDistance - R;
  
		float nX = (gameObject.transform.position.x - springFixedPosition.x) / tempDistance;
		float nY = (gameObject.transform.position.y - springFixedPosition.y) / tempDistance;
  
		// This is a Hooke spring along the anchor direction plus linear damping, with default
		// k/mass ≈ 7.06 and b/mass ≈ 0.094; y also gets gravity. Hanging straight below the
		// anchor, the forces balance when 7.06 × stretch = 9.82, a stretch of about 1.39, so the
		// handle rests about 2.52 units from the anchor.
		acceleration.x = -(k/mass) * (distanceToStretch) * nX  - (b/mass) * velocity.x;
		acceleration.y = -9.82f - (k/mass) * (distanceToStretch) * nY  - (b/mass) * velocity.y;
		
		// Acceleration is added to velocity with no time factor, and position then advances by
		// velocity/60, so each call is one fixed 1/60-second step.
		velocity += acceleration;
		
		// The handle counts as settled once net acceleration drops below 0.1; SetInactive reads
		// this flag.
		if (acceleration.magnitude < 0.1f) {
			isResting = true;
		} else {
			isResting = false;
		}
		
		Vector3 position = gameObject.transform.position;
		position += velocity * (1f / 60f);
		gameObject.transform.position = position;
		
		// Update hanging points' position
		points[0].x = position.x;
		points[0].y = position.y + 0.16f;
		
		points[1].x = (points[1].x * 0.95f) + (springFixedPosition.x * 0.05f) + (velocity.x * (0.5f / 60f));
		points[2].x = (points[2].x * 0.98f) + (springFixedPosition.x * 0.02f);
		
		UpdateAngle();
	}
	
	public void MoveTo(Vector3 position) {
		if (isSnapped)
			gameObject.transform.position = position;
		else {
			// Moves 20% of the remaining distance per call, so 1 unit away becomes 0.8. Once
			// within 0.03 units the handle snaps and follows the target exactly until StopShower
			// clears isSnapped.
			gameObject.transform.position = (gameObject.transform.position * 0.8f) + (position * 0.2f);
			
			if (Vector3.Distance(position, gameObject.transform.position) < 0.03f)
				isSnapped = true;
		}
		
		// Update position
		points[0].x = gameObject.transform.position.x;
		points[0].y = gameObject.transform.position.y + 0.16f;
		
		float tempX = gameObject.transform.position.x;
		
		points[1].x = (points[1].x * 0.9f) + (tempX * 0.1f);
		points[2].x = (points[2].x * 0.93f) + (tempX * 0.07f);
		
		isResting = false;
		
		UpdateAngle();
		
		// Restarts the five-second window so the wire keeps simulating after MoveTo stops being
		// called.
		shouldUpdate = true;
		updateTimeLeft = 5;
	}
	
	private void UpdateAngle() {
		// Calculate angle
		float angle = Mathf.Atan2(points[1].y - points[0].y, points[1].x - points[0].x) * 57.2958f - 90f;
		gameObject.transform.rotation = Quaternion.RotateTowards(gameObject.transform.rotation, Quaternion.AngleAxis(angle, Vector3.forward), 40.1f);
		
		// Calculate showerhandle offset
		showerHandle.transform.localPosition = new Vector3(angle * 0.002f, 0, 0);
	}
	
	// Wire Updating and shower animations
	void Update() {
		// No spring simulation while the handle is active.
		if (isActive)
			return;
		
		if (shouldUpdate) {
			updateTimeLeft -= Time.deltaTime;
			UpdateWire();
			
			if (updateTimeLeft <= 0)
				shouldUpdate = false;
		}
	}
	
	// UpdateLineRenderer
	void LateUpdate() {
		if (!shouldUpdate)
			return;
		
		// t runs from 0 to 0.95 in steps of 0.05. z starts at the handle's z minus 0.01 and rises
		// 0.01 per vertex.
		float t = 0f;
		float step = 1f / 20;
		
		float z = gameObject.transform.position.z - 0.01f;
		
		for (int i = 0; i < 20; i++) {
			Vector2 pos = LagrangeStep(t);
			
			Vector3 pos3d = new Vector3(pos.x, pos.y, z);
			
			lineRenderer.SetPosition(i, pos3d);
			
			z += 0.01f;
			t += step;
		}
	}
	
	/// <summary>
	/// Quadratic Lagrange interpolation through the three points at parameters 0, 0.5 and 1. Each
	/// weight is 1 at its own knot and 0 at the others, so t = 0 gives points[0] and t = 0.5 gives
	/// points[1]. For example, at t = 0, lambda0 = (0−0.5)(0−1)/((0−0.5)(0−1)) = 1.
	/// </summary>
	private Vector2 LagrangeStep(float t) {
		float[] knots = new float[4];
		knots[0] = 0;
		knots[1] = 0.5f;
		knots[2] = 1;
		knots[3] = 1;
		
		float[] lambda = new float[4];
		for (int i = 0; i < 3; i++) {
			float numerator = 1;
			
			for (int j = 0; j < 3; j++) {
				if (i != j) {
					numerator = (numerator * (t - knots[j])) / (knots[i] - knots[j]);
				}
			}
			
			lambda[i] = numerator;
			
		}
		
		Vector2 result = new Vector2(0, 0);
		
		for (int i = 0; i < 3; i++) {
			result = result + (points[i] * lambda[i]);
		}
		
		return result;
	}
}
