using UnityEngine;

/// <summary>
/// Requires a Camera because Unity only calls OnRenderImage on camera objects.
/// </summary>
[RequireComponent (typeof(Camera))]
[AddComponentMenu ("")]
public class ImageEffectBase : MonoBehaviour {

  public Shader shader;
  private Material m_Material;

  // Called when start
  protected virtual void Start()
  {
    // Disable if we don't support image effects
    if (!SystemInfo.supportsImageEffects) {
      enabled = false;
      return;
    }

    // Disable the image effect if the shader can't run on the users graphics card
    if (!shader || !shader.isSupported)
      enabled = false;
  }

  /// <summary>
  /// Created on first use. HideAndDontSave keeps it out of the hierarchy and out of saved scenes,
  /// so OnDisable must destroy it by hand.
  /// </summary>
  protected Material material {
    get {
      if (m_Material == null) {
        m_Material = new Material (shader);
        m_Material.hideFlags = HideFlags.HideAndDontSave;
      }
      return m_Material;
    }
  } 

  /// <summary>
  /// Frees the material when disabled; the next access to the material property builds a fresh one.
  /// </summary>
  protected virtual void OnDisable() {
    if( m_Material ) {
      DestroyImmediate( m_Material );
    }
  }
}
