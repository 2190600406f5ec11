using UnityEngine;

[ExecuteInEditMode]
[AddComponentMenu("Image Effects/Grayscale")]
public class GrayscaleEffect : ImageEffectBase {

  /// <summary>
  /// Ramp texture and offset are pushed on every render, so inspector edits show up on the next
  /// frame.
  /// </summary>
  public Texture textureRamp;
  public float rampOffset;

  // Called by the camera to apply the image effect
  void OnRenderImage (RenderTexture source, RenderTexture destination)
  {
    material.SetTexture ("_RampTex", textureRamp);
    material.SetFloat ("_RampOffset", rampOffset);
    Graphics.Blit (source, destination, material);
  }
}
