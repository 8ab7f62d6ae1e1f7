using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// One strand of the customer's hair: four control points in the strand's own space (root first,
/// at the origin), its length and how it is styled. The holder disables it after merging, so it
/// changes only when the holder or a tool calls it.
/// </summary>
public class Hair : MonoBehaviour {
	
	// A shaved stub is this long, and no strand gets shorter.
	public const float kMinimumLength = 0.08f;
	const float kHairWidth = 0.035f;
	const float kBeardWidth = 0.025f;
	const float kMustacheWidth = 0.02f;
	// Per frame left, times the point's index: the tip of a strand let go with 10 frames left
	// drops 0.021 at first, 0.115 in all.
	const float kFallSpeed = 0.0007f;
	const int kBounceFrames = 10;
	// Wetter than this, strands drip.
	const float kDripWetness = 0.1f;
	
	public Vector2[] p;
	public CustomLineRenderer customLineRenderer;
	public List<Accessory> accessories = new List<Accessory>();
	public List<ShampooParticle> shampooParticles = new List<ShampooParticle>();
	
	public bool isBackHair;
	public bool isShaved;
	public bool wasGrabbedLastFrame;
	
	public float length;
	public float curlFactor;
	public float frizzFactor;
	public float wetFactor;
	public float shampooFactor;
	public float shaveFactor;
	public float baseWidth;
	
	public int goDownFramesLeft;
	public int lengthOfLineRenderer;
	
	public Color32 baseColor;
	public Color32 tipColor;
	public Color32 centerColor1;
	public Color32 centerColor2;
	
	private Color32 rootColor;
	private float maximumLength;
	// This strand's brightness, so strands of one colour are not all alike.
	private float shade;
	private ParticleSystem hairParticles;
	
	/// <summary>
	/// Builds the strand on the model's strand object. Its mesh points from the root in the
	/// direction the strand grows, as long as the strand is before variance scales it.
	/// </summary>
	public void InstallInTarget(GameObject target, float maxLength, float variance, Color32 baseColor, Color32 tipColor, Color32 centerColor1, Color32 centerColor2, Color32 rootColor, float hairVariance, bool isBeard, bool isMustache) {
		this.baseColor = baseColor;
		this.tipColor = tipColor;
		this.centerColor1 = centerColor1;
		this.centerColor2 = centerColor2;
		this.rootColor = rootColor;
		maximumLength = maxLength;
		shade = 1 + (Random.value - 0.5f) * hairVariance;
		
		Vector3 tip = Vector3.zero;
		foreach (Vector3 vertex in target.GetComponent<MeshFilter>().mesh.vertices) {
			if (vertex.sqrMagnitude > tip.sqrMagnitude) {
				tip = vertex;
			}
		}
		length = tip.magnitude * variance;
		p = new Vector2[4];
		for (int i = 0; i < 4; i++) {
			p[i] = tip.normalized * length * i / 3;
		}
		
		baseWidth = kHairWidth;
		if (isMustache) {
			baseWidth = kMustacheWidth;
		}
		else if (isBeard) {
			baseWidth = kBeardWidth;
		}
		
		customLineRenderer = (CustomLineRenderer) target.AddComponent("CustomLineRenderer");
		customLineRenderer.width = baseWidth;
		customLineRenderer.Create(SharedGameState.Instance.numberOfPointsPerHair);
		ensureMinimumLength();
		limitLength();
		UpdatePositions();
		customLineRenderer.BuildMesh();
		
		// Drips, foam flecks and clippings; emitted in bursts only.
		GameObject particles = new GameObject("HairParticles");
		particles.transform.parent = target.transform;
		particles.transform.localPosition = Vector3.zero;
		hairParticles = particles.AddComponent<ParticleSystem>();
		hairParticles.emissionRate = 0;
	}
	
	/// <summary>
	/// Once the strand writes into the merged mesh: fills in its colours there.
	/// </summary>
	public void InitialCalculations() {
		lengthOfLineRenderer = customLineRenderer.vertexCount;
		UpdateColors();
	}
	
	public void UpdatePositions() {
		customLineRenderer.SetControlPoints(p);
	}
	
	public void updateCurlFactor() {
		customLineRenderer.setFrizzFrame((int) (frizzFactor * CustomLineRenderer.kNumberOfCurlFrames));
		customLineRenderer.setCurlFrame((int) (curlFactor * CustomLineRenderer.kNumberOfCurlFrames));
	}
	
	/// <summary>
	/// Root colour fading into the base colour, then the two centre colours and the tip. Wet hair
	/// is up to 45% darker, a shampooed strand 60% foam white.
	/// </summary>
	public void UpdateColors() {
		float light = shade * (1 - 0.45f * Mathf.Clamp01(wetFactor));
		float foam = 0.6f * Mathf.Clamp01(shampooFactor);
		int count = customLineRenderer.vertexCount;
		for (int i = 0; i < count; i++) {
			Color color = ColorAlong(i / (float) (count - 1));
			color = new Color(color.r * light, color.g * light, color.b * light, 1);
			customLineRenderer.SetPointColor(i, Color.Lerp(color, Color.white, foam));
		}
	}
	
	Color ColorAlong(float along) {
		if (along < 0.15f) {
			return Color.Lerp(rootColor, baseColor, along / 0.15f);
		}
		if (along < 0.5f) {
			return Color.Lerp(baseColor, centerColor1, (along - 0.15f) / 0.35f);
		}
		if (along < 0.75f) {
			return Color.Lerp(centerColor1, centerColor2, (along - 0.5f) / 0.25f);
		}
		return Color.Lerp(centerColor2, tipColor, (along - 0.75f) / 0.25f);
	}
	
	/// <summary>
	/// Caps the length at the strand's maximum and pulls in any point further than a third of the
	/// length from the one before it.
	/// </summary>
	public void limitLength() {
		if (length > maximumLength) {
			length = maximumLength;
		}
		float segment = length / 3;
		for (int i = 1; i < 4; i++) {
			Vector2 d = p[i] - p[i - 1];
			if (d.magnitude > segment) {
				p[i] = p[i - 1] + d.normalized * segment;
			}
		}
	}
	
	/// <summary>
	/// Keeps the length at least a shaved stub's and pushes out any point closer than a third of
	/// the length to the one before it.
	/// </summary>
	public void ensureMinimumLength() {
		if (length < kMinimumLength) {
			length = kMinimumLength;
		}
		float segment = length / 3;
		for (int i = 1; i < 4; i++) {
			Vector2 d = p[i] - p[i - 1];
			if (d.magnitude < segment) {
				p[i] = p[i - 1] + d.normalized * segment;
			}
		}
	}
	
	/// <summary>
	/// A let-go strand falls while goDownFramesLeft lasts, slower each frame, and wet hair falls
	/// faster.
	/// </summary>
	public void UpdateHair() {
		if (goDownFramesLeft <= 0) {
			return;
		}
		Vector2 fall = transform.InverseTransformDirection(Vector3.down) * kFallSpeed * goDownFramesLeft * (1 + Mathf.Clamp01(wetFactor));
		goDownFramesLeft--;
		for (int i = 1; i < 4; i++) {
			p[i] += fall * i;
		}
		ensureMinimumLength();
		limitLength();
		UpdatePositions();
	}
	
	/// <summary>
	/// A strand straightened all the way springs back down once let go.
	/// </summary>
	public void BounceHair() {
		goDownFramesLeft = kBounceFrames;
	}
	
	/// <summary>
	/// Cuts the strand at the line point index: the piece beyond it falls, accessories on it fall,
	/// and the strand keeps index/(points - 1) of its length.
	/// </summary>
	public void PlayHairCutoffFromIndex(int index) {
		customLineRenderer.DropPieceFromIndex(index);
		tryRemoveAccessoriesAboveIndex(index);
		length = length * index / (customLineRenderer.vertexCount - 1);
		ensureMinimumLength();
		limitLength();
		UpdatePositions();
	}
	
	public void tryRemoveAccessoriesAboveIndex(int index) {
		foreach (Accessory accessory in accessories.ToArray()) {
			if (accessory.pointIndex >= index) {
				accessory.StopFollowingHair(true);
				accessory.DestroyAccessory();
			}
		}
	}
	
	public void RemoveShampoo() {
		foreach (ShampooParticle particle in shampooParticles) {
			particle.Kill();
		}
		shampooParticles.Clear();
	}
	
	/// <summary>
	/// While shampooed, the foam shows on the strand's colours and a fleck flies off one of its
	/// bubbles.
	/// </summary>
	public void PlayShampooParticle() {
		if (shampooFactor <= 0 || shampooParticles.Count == 0) {
			return;
		}
		UpdateColors();
		int pointIndex = shampooParticles[Random.Range(0, shampooParticles.Count)].pointIndex;
		Emit(transform.TransformPoint(customLineRenderer.m_Points[pointIndex].position), Color.white, 1);
	}
	
	/// <summary>
	/// A wet strand lets a drop fall from its tip.
	/// </summary>
	public void UpdateWetParticle() {
		if (wetFactor < kDripWetness) {
			return;
		}
		Emit(transform.TransformPoint(customLineRenderer.m_Points[customLineRenderer.vertexCount - 1].position), new Color(0.7f, 0.85f, 1, 0.8f), 1);
	}
	
	/// <summary>
	/// Clippings in the strand's colour.
	/// </summary>
	public void playParticleSystemAtPosition(Vector3 position) {
		Emit(position, baseColor, 10);
	}
	
	void Emit(Vector3 position, Color color, int count) {
		hairParticles.transform.position = position;
		hairParticles.startColor = color;
		hairParticles.Emit(count);
	}
}
