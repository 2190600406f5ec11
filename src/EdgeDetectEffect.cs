/*
 * Camera image effect that copies each rendered frame through the shader material from
 * ImageEffectBase, passing it the squared threshold.
 */
using UnityEngine;

[ExecuteInEditMode]
[AddComponentMenu("Image Effects/Edge Detection (Color)")]
public class EdgeDetectEffect : ImageEffectBase {


  public float threshold = 0.2f;

  void OnRenderImage (RenderTexture source, RenderTexture destination) {
    // The threshold is squared before it is sent, so 0.2 reaches the shader as 0.04.
    material.SetFloat("_Treshold", threshold*threshold);
    Graphics.Blit (source, destination, material);
  }

}
