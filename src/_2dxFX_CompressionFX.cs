/*
 * Puts the CompressionFX shader on the SpriteRenderer, or failing that the Image, of its
 * GameObject and feeds it an alpha and a distortion value. The material is either ForceMaterial,
 * whose shader is overwritten, or a private temporary one. ShaderChange is 1 after ForceMaterial
 * is applied and 0 otherwise, so XUpdate can switch materials when ForceMaterial is assigned or
 * cleared. OnEnable installs the material, XUpdate runs from Start, from CallUpdate and every
 * frame while ActiveUpdate is set, and OnDisable and OnDestroy put a Sprites/Default material
 * back.
 */
using UnityEngine;
using UnityEngine.UI;

[System.Serializable]
[ExecuteInEditMode]
[AddComponentMenu("2DxFX/Standard/CompressionFX")]
public class _2dxFX_CompressionFX : MonoBehaviour
{

	private string shader = "2DxFX/Standard/CompressionFX";
	[HideInInspector] public bool ActiveChange = true;
	[HideInInspector] public Material ForceMaterial;
	[HideInInspector] public int ShaderChange;
    [HideInInspector]
    [Range(0, 1)]
    public float _Alpha = 1f;
    [HideInInspector]
    [Range(1, 128)]
    public float Parasite = 64f;
    [HideInInspector] public bool ActiveUpdate = true;
	private Material tempMaterial;
	private Material defaultMaterial;
	private Image CanvasImage;
	private SpriteRenderer CanvasSpriteRenderer;

	void Awake() {
		if (gameObject.GetComponent<Image> ()) {
			CanvasImage = gameObject.GetComponent<Image> ();
		}
		if (gameObject.GetComponent<SpriteRenderer> ()) {
			CanvasSpriteRenderer = gameObject.GetComponent<SpriteRenderer> ();
		}
	}
	// Use this for initialization
	void Start ()
	{
		ShaderChange = 0;
		XUpdate ();
	}

	public void CallUpdate ()
	{
		XUpdate ();
	}
	// Update is called once per frame
	void Update ()
	{
		if (ActiveUpdate) {
			XUpdate ();
		}
	}
	/// <summary>
	/// The component lookups are repeated here so that an Image or SpriteRenderer added after Awake
	/// is still picked up.
	/// </summary>
	void XUpdate ()
	{
		if (CanvasImage == null && gameObject.GetComponent<Image> ()) {
			CanvasImage = gameObject.GetComponent<Image> ();
		}

        if (CanvasSpriteRenderer == null && gameObject.GetComponent<SpriteRenderer>())
        {
            CanvasSpriteRenderer = gameObject.GetComponent<SpriteRenderer>();
        }
		// Assigning ForceMaterial takes effect on the next call: the temporary material is
		// destroyed and ForceMaterial gets this shader. Clearing ForceMaterial makes the next
		// block build a fresh temporary material.
		if (ShaderChange == 0 && ForceMaterial != null) {
			ShaderChange = 1;
			if (tempMaterial != null) {
				DestroyImmediate (tempMaterial);
			}
			if (CanvasSpriteRenderer != null) {
				CanvasSpriteRenderer.sharedMaterial = ForceMaterial;
			} else {
				if (CanvasImage != null) {
					CanvasImage.material = ForceMaterial;
				}
			}
            ForceMaterial.hideFlags = HideFlags.None;
            ForceMaterial.shader = Shader.Find (shader);
		}

		if (ForceMaterial == null && ShaderChange == 1) {
			if (tempMaterial != null) {
				DestroyImmediate (tempMaterial);
			}
			tempMaterial = new Material (Shader.Find (shader));
            tempMaterial.hideFlags = HideFlags.None;
            if (CanvasSpriteRenderer != null) {
				CanvasSpriteRenderer.sharedMaterial = tempMaterial;
			} else {
				if (CanvasImage != null) {

					CanvasImage.material = tempMaterial;
				}
			}
			ShaderChange = 0;
		}

		// The shader receives 1 - _Alpha, so an _Alpha of 1 sends 0 and 0.25 sends 0.75, and
		// Parasite goes to _Distortion. On a SpriteRenderer this edits the shared material, so
		// every renderer using ForceMaterial sees the change.
		if (ActiveChange) {
			if (CanvasSpriteRenderer != null) {
				CanvasSpriteRenderer.sharedMaterial.SetFloat ("_Alpha", 1f - _Alpha);
				CanvasSpriteRenderer.sharedMaterial.SetFloat ("_Distortion",Parasite);
			} else {
				if (CanvasImage != null) {
					CanvasImage.material.SetFloat ("_Alpha", 1f - _Alpha);
					CanvasImage.material.SetFloat ("_Distortion",Parasite);
				}
			}
		}
	}
	void OnDestroy() {
		// Only in the editor outside play mode is the temporary material destroyed and the default
		// restored.
		if (!Application.isPlaying && Application.isEditor) {
			if (tempMaterial != null) {
				DestroyImmediate (tempMaterial);
			}
			if (gameObject.activeSelf && defaultMaterial != null) {
				if (CanvasSpriteRenderer != null) {
					CanvasSpriteRenderer.sharedMaterial = defaultMaterial;
					CanvasSpriteRenderer.sharedMaterial.hideFlags = HideFlags.None;
				} else {
					if (CanvasImage != null) {
						CanvasImage.material = defaultMaterial;
						CanvasImage.material.hideFlags = HideFlags.None;
					}
				}
			}
		}
	}
	void OnDisable ()
	{
		// activeSelf is still true when only this component is disabled, so the default material
		// is restored then, but not when this GameObject itself is deactivated.
		if (gameObject.activeSelf && defaultMaterial != null) {
			if (CanvasSpriteRenderer != null) {
				CanvasSpriteRenderer.sharedMaterial = defaultMaterial;
				CanvasSpriteRenderer.sharedMaterial.hideFlags = HideFlags.None;
			} else {
				if (CanvasImage != null) {
					CanvasImage.material = defaultMaterial;
					CanvasImage.material.hideFlags = HideFlags.None;
				}
			}
		}
	}
	void OnEnable ()
	{
		// The default material is built once and kept for OnDisable and OnDestroy to restore.
		if (defaultMaterial == null) {

			defaultMaterial = new Material (Shader.Find ("Sprites/Default"));
		}
		// Without ForceMaterial, ActiveChange is forced on and a new temporary material replaces
		// any earlier one, which is destroyed first so it is not left behind. With ForceMaterial,
		// its shader is replaced by the CompressionFX one.
		if (ForceMaterial == null) {
			ActiveChange = true;
			if (tempMaterial != null) {
				DestroyImmediate (tempMaterial);
			}
			tempMaterial = new Material (Shader.Find (shader));
			tempMaterial.hideFlags = HideFlags.None;
			if (CanvasSpriteRenderer != null) {
				CanvasSpriteRenderer.sharedMaterial = tempMaterial;
			} else {
				if (CanvasImage != null) {
					CanvasImage.material = tempMaterial;
				}
			}
		} else {
			ForceMaterial.shader = Shader.Find (shader);
			ForceMaterial.hideFlags = HideFlags.None;
			if (CanvasSpriteRenderer != null) {
				CanvasSpriteRenderer.sharedMaterial = ForceMaterial;
			} else {
				if (CanvasImage != null) {
					CanvasImage.material = ForceMaterial;
				}
			}
		}
	}
}
