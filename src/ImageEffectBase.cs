/*
 * Base for camera image effects. It disables itself when effects or its shader are unsupported,
 * and it lazily builds a hidden, unsaved material from the shader.
 */
using UnityEngine;

[AddComponentMenu("")]
[RequireComponent (typeof(Camera))]
public class ImageEffectBase : MonoBehaviour {
	
	public Shader shader;
	private Material m_Material;
	
	protected void Start() {
		if (!SystemInfo.supportsImageEffects) {
			enabled = false;
			return;
		}
		
		if (!shader || !shader.isSupported)
			enabled = false;
	}
	
	protected Material material {
		get {
			if (m_Material == null) {
				m_Material = new Material(shader);
				m_Material.hideFlags = HideFlags.HideAndDontSave;
			}
			return m_Material;
		}
	}
	
	/// <summary>
	/// Destroys the material on disable, and the material property rebuilds it on next use.
	/// </summary>
	protected void OnDisable() {
		if(m_Material)
			DestroyImmediate(m_Material);
	}
	
}
